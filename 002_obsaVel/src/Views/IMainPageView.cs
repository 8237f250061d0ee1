/*
 * Lets the main page answer a back request with a bool result.
 */
namespace obsaVel.Views
{
    public interface IMainPageView
    {
        bool OnBackRequested();
    }
}
