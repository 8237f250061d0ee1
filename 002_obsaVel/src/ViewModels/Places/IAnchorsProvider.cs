/*
 * Returns Xamarin.Forms Points for named interface spots: favorites, notifications, and the more
 * and Aemet areas of the current state and predictions sections.
 */
using Xamarin.Forms;

namespace obsaVel.ViewModels.Places
{
    public interface IAnchorsProvider
    {
        Point GetFavoritesAnchor();

        Point GetCurrentStateMoreAnchor();

        Point GetPredictionsMoreAnchor();
        
        Point GetNotificationsAnchor();

        Point GetCurrentStateAemetAnchor();
        Point GetPredictionsAemetAnchor();
    }
}
