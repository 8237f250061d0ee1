/*
 * Wraps a DimUnit as a selectable entry that shows the unit's symbol and keeps its tag to identify
 * the choice.
 */
using obsaVel.Models;

namespace obsaVel.ViewModels
{
    public class DimUnitSelectableItem : SelectableItem, ISelectableItem
    {
        public string UnitTag { get; }

        public DimUnitSelectableItem(DimUnit unit)
        {
            UnitTag = unit.UnitTag;
            DisplayName = unit.Symbol;
        }
    }
}
