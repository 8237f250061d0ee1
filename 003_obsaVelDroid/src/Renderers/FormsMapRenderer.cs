using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using obsaVel.Views.Controls;
using Xamarin.Forms.Platform.Android;

namespace obsaVel.Droid.Renderers
{
    /// <summary>
    /// Base renderer for CustomMap: hosts a Google MapView, passes it the lifecycle calls it needs
    /// and hands the GoogleMap to OnMapReady. Xamarin.Forms.Maps' own renderer cannot be the base,
    /// since it renders Map and keeps MoveToRegion private.
    /// </summary>
    public class FormsMapRenderer : ViewRenderer<CustomMap, MapView>, IOnMapReadyCallback
    {
        /// <summary>
        /// Saved state for MapView.OnCreate; the activity that hosts Forms may set it.
        /// </summary>
        public static Bundle Bundle { get; set; }

        public FormsMapRenderer(Context context) : base(context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomMap> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && Control == null)
            {
                var mapView = new MapView(Context);
                mapView.OnCreate(Bundle);
                mapView.OnResume();
                SetNativeControl(mapView);
                // The map arrives later, on the UI thread, through OnMapReady.
                mapView.GetMapAsync(this);
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            OnMapReady(googleMap);
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            if (Element != null)
                NativeMap.MyLocationEnabled = Element.IsShowingUser;
        }

        /// <summary>
        /// Fits the camera to the span: its centre plus and minus half its degree extents.
        /// </summary>
        protected void MoveToRegion(MapSpan span, bool animate)
        {
            if (NativeMap == null || span == null)
                return;

            var northeast = new LatLng(span.Center.Latitude + span.LatitudeDegrees / 2, span.Center.Longitude + span.LongitudeDegrees / 2);
            var southwest = new LatLng(span.Center.Latitude - span.LatitudeDegrees / 2, span.Center.Longitude - span.LongitudeDegrees / 2);
            var update = CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(southwest, northeast), 0);
            if (animate)
                NativeMap.AnimateCamera(update);
            else
                NativeMap.MoveCamera(update);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Control?.OnDestroy();
            base.Dispose(disposing);
        }
    }
}
