// Stands in for FFImageLoading.Forms' CachedImage: a plain Xamarin.Forms image (no cache here).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }
    }
}
