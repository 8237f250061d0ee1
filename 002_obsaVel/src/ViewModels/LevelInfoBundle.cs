/*
 * Carries the level info view type to LevelInfoViewModel.
 */
namespace obsaVel.ViewModels
{
    public class LevelInfoBundle : Bundle
    {
        public LevelInfoViewType InfoType { get; private set; }

        public LevelInfoBundle(LevelInfoViewType infoType)
        {
            InfoType = infoType;
        }
    }
}
