/*
 * Four sides an anchor can point to; Top comes first and is the default.
 */
namespace obsaVel.ViewModels
{
    public enum AnchorDirection
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
