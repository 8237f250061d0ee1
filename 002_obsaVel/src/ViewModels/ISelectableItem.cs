/*
 * Items that expose a read-only DisplayName for selection lists.
 */
namespace obsaVel.ViewModels
{
    public interface ISelectableItem
    {
        string DisplayName { get; }
    }
}
