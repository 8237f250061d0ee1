/*
 * Contexts for level info views, including three tutorial steps; SeaStatus is the default.
 */
namespace obsaVel.ViewModels
{
    public enum LevelInfoViewType
    {
        SeaStatus,
        PlaceDetail,
        Tutorial1,
        Tutorial2A,
        Tutorial2B
    }
}
