/*
 * Base for selectable entries, with a display name that only subclasses can set.
 */
namespace obsaVel.ViewModels
{
    public abstract class SelectableItem : ISelectableItem
    {
        public string DisplayName { get; protected set; }
    }
}
