/*
 * Screens that have help content; PlaceDetail comes first and is the default.
 */
namespace obsaVel.ViewModels
{
    public enum HelpViewType
    {
        PlaceDetail,
        Places,
        Maps
    }
}
