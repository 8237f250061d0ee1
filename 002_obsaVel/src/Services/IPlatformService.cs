/*
 * Device-level actions for shared code: email, external and full-screen URLs, keyboard dismissal
 * and device width.
 */
namespace obsaVel.Services
{ 
    public interface IPlatformService
    {
        bool SendEmail(string emailAddress);
        void OpenExternalUrl(string url);
        void CloseKeyboard();
        double GetDeviceWidth();
        void ShowFullScreenUrl(string fullScreenUrl, string title);
    }
}
