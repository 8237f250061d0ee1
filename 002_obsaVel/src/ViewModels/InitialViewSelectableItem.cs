/*
 * Wraps an InitialView value as a selectable entry that shows its localized name and keeps the
 * value for the selection.
 */
using obsaVel.Extensions;
using obsaVel.Models;

namespace obsaVel.ViewModels
{
    public class InitialViewSelectableItem : SelectableItem
    {
        public InitialView InitialView { get; }

        public InitialViewSelectableItem(InitialView initialView)
        {
            InitialView = initialView;
            DisplayName = initialView.ToLocalString();
        }
    }
}
