// Stands in for FFImageLoading.Forms.Platform's CachedImageRenderer: its Init, which the Android head calls at start.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>Nothing to set up: CachedImage is a plain image here.</summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
