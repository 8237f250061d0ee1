// Stands in for CarouselView.FormsPlugin.Android's CarouselViewRenderer: its Init, which the Android head calls at start.
namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer
    {
        /// <summary>Nothing to set up: CarouselViewControl lays out its item in Forms here.</summary>
        public static void Init()
        {
        }
    }
}
