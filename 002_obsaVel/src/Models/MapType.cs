/*
 * Map display modes; Satellite is 0 and is therefore the default value.
 */
namespace obsaVel.Models
{
    public enum MapType
    {
        Satellite,
        Vectorial
    }
}
