// Stands in for Rg.Plugins.Popup's platform entry points, called by the Android head.
using System;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>Nothing to set up here; takes the activity and bundle the Android head has.</summary>
        public static void Init(object context, object bundle)
        {
        }

        /// <summary>
        /// The back button closes the top popup; with no popup shown it runs backPressedHandler.
        /// Returns whether a popup was closed.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return true;
            }
            backPressedHandler();
            return false;
        }
    }
}
