/*
 * Wraps a SeaLevelReference value as a selectable entry that shows its localized name. The value
 * is kept as SeaLevelReferenceUnit to identify the chosen reference.
 */
using obsaVel.Extensions;
using obsaVel.Models;

namespace obsaVel.ViewModels
{
    public class SeaLevelReferenceSelectableItem : SelectableItem
    {
        public SeaLevelReference SeaLevelReferenceUnit { get; }

        public SeaLevelReferenceSelectableItem(SeaLevelReference seaLevelReference)
        {
            SeaLevelReferenceUnit = seaLevelReference;
            DisplayName = seaLevelReference.ToLocalString();
        }
    }
}
