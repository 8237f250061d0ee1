/*
 * Adds no members to BaseLocation, so it differs only by type.
 */
namespace obsaVel.Models
{
    public class Beach : BaseLocation
    {
    }
}
