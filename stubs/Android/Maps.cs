// Stands in for Google Play Services Maps (Android.Gms.Maps, Android.Gms.Maps.Model): a map that keeps its camera, settings and markers, and calls its listeners on the main thread; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Android.Gms.Common.Logging { static class NamespaceMarker { } }

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LatLng> points = new List<LatLng>();
            public Builder Include(LatLng point) { points.Add(point); return this; }
            /// <summary>
            /// Takes the plain minimum and maximum longitude; the Play Services builder can choose
            /// bounds that cross the 180° meridian when those are narrower.
            /// </summary>
            public LatLngBounds Build() => points.Count == 0 ? throw new InvalidOperationException("no included points")
                : new LatLngBounds(new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)), new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
        }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId, Bitmap bitmap) { ResourceId = resourceId; Bitmap = bitmap; }
        public int ResourceId { get; }
        public Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId, null);
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(0, image ?? throw new ArgumentNullException(nameof(image)));
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public string Snippet { get; private set; }
        public string Title { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;
        internal Marker(GoogleMap map, MarkerOptions o)
        {
            this.map = map;
            Position = o.Position ?? throw new ArgumentException("no position"); Icon = o.Icon; Snippet = o.Snippet; Title = o.Title;
        }
        public LatLng Position { get; }
        public BitmapDescriptor Icon { get; }
        public string Snippet { get; }
        public string Title { get; }
        public void Remove() => map.Remove(this);
    }

    public class PolygonOptions : Java.Lang.Object { }
    public class PolylineOptions : Java.Lang.Object { }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject { void OnMapReady(GoogleMap googleMap); }

    public static class MapsInitializer { public static int Initialize(Context context) => 0; }

    public class GoogleMapOptions : Java.Lang.Object
    {
        public bool LiteMode { get; private set; }
        public GoogleMapOptions InvokeLiteMode(bool liteMode) { LiteMode = liteMode; return this; }
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; } = true;
        public bool ScrollGesturesEnabled { get; set; } = true;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal readonly Func<GoogleMap, CameraPosition> Apply;
        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply) { Apply = apply; }
    }

    /// <summary>Camera moves on a web-mercator world 256 dp wide at zoom 0, zoom kept within 2..21.</summary>
    public static class CameraUpdateFactory
    {
        static float Clamp(double zoom) => (float)Math.Max(2, Math.Min(21, zoom));

        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(m => new CameraPosition(m.CameraPosition.Target, Clamp(zoom)));
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(m => new CameraPosition(latLng, Clamp(zoom)));

        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(m =>
        {
            var (w, h, density) = m.Viewport;
            double pad = 2 * padding / density;
            if (w - pad <= 0 || h - pad <= 0) throw new InvalidOperationException("View size is too small after padding is applied.");
            var (x1, y1) = GoogleMap.World(bounds.Southwest);
            var (x2, y2) = GoogleMap.World(bounds.Northeast);
            var scale = Math.Min((w - pad) / Math.Max(Math.Abs(x2 - x1), 1e-9), (h - pad) / Math.Max(Math.Abs(y2 - y1), 1e-9));
            return new CameraPosition(GoogleMap.FromWorld((x1 + x2) / 2, (y1 + y2) / 2), Clamp(Math.Log(scale, 2)));
        });
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly MapView view;
        readonly List<Marker> markers = new List<Marker>();
        IOnCameraIdleListener cameraIdle;
        IOnMarkerClickListener markerClick;

        internal GoogleMap(MapView view) { this.view = view; }

        public UiSettings UiSettings { get; } = new UiSettings();
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);
        public bool MyLocationEnabled { get; set; }
        public int[] Padding { get; private set; } = new int[4];

        /// <summary>Stand-in only: the markers now on the map, in the order they were added.</summary>
        public IList<Marker> Markers => markers.ToList();

        /// <summary>Stand-in only: a tap on the marker, handed to the marker-click listener.</summary>
        public bool PerformMarkerClick(Marker marker) => markerClick?.OnMarkerClick(marker) ?? false;

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Apply(this);
            Instrumentation.Post(() => cameraIdle?.OnCameraIdle());
        }

        /// <summary>
        /// Moves at once, like MoveCamera, with no animation; Play Services changes the camera over
        /// time and calls the idle listener when the animation ends.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);
        public Marker AddMarker(MarkerOptions options) { var m = new Marker(this, options); markers.Add(m); return m; }
        public void Clear() => markers.Clear();
        public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => cameraIdle = listener;
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => markerClick = listener;
        internal void Remove(Marker marker) => markers.Remove(marker);

        /// <summary>The map's size in dp less its padding; a map not laid out takes the whole screen.</summary>
        internal (double w, double h, float density) Viewport
        {
            get
            {
                var d = view.Context.Resources.DisplayMetrics;
                double w = view.Width > 0 ? view.Width : d.WidthPixels, h = view.Height > 0 ? view.Height : d.HeightPixels;
                return ((w - Padding[0] - Padding[2]) / d.Density, (h - Padding[1] - Padding[3]) / d.Density, d.Density);
            }
        }

        internal static (double x, double y) World(LatLng p)
        {
            var s = Math.Sin(p.Latitude * Math.PI / 180);
            return ((p.Longitude + 180) / 360 * 256, (0.5 - Math.Log((1 + s) / (1 - s)) / (4 * Math.PI)) * 256);
        }

        internal static LatLng FromWorld(double x, double y) =>
            new LatLng(90 - 360 * Math.Atan(Math.Exp((y / 256 - 0.5) * 2 * Math.PI)) / Math.PI, x / 256 * 360 - 180);

        public interface IOnCameraChangeListener : IJavaObject { void OnCameraChange(CameraPosition position); }
        public interface IOnCameraIdleListener : IJavaObject { void OnCameraIdle(); }
        public interface IOnMarkerClickListener : IJavaObject { bool OnMarkerClick(Marker marker); }

        public class MarkerClickEventArgs : EventArgs
        {
            public Marker Marker { get; }
        }
    }

    /// <summary>Holds a GoogleMap, handed out through GetMapAsync on the main thread.</summary>
    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context) { Map = new GoogleMap(this); }

        /// <summary>Stand-in only: the map this view shows.</summary>
        public GoogleMap Map { get; }
        /// <summary>
        /// Empty here, and GetMapAsync answers whether or not these are called; the real MapView
        /// needs the activity's lifecycle calls passed on to it.
        /// </summary>
        public void OnCreate(Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnDestroy() { }
        public void GetMapAsync(IOnMapReadyCallback callback) => Instrumentation.Post(() => callback.OnMapReady(Map));
    }
}
