// Stands in for the Java maps-utils clustering (com.google.maps.android.clustering and MarkerManager) that the binding lacks: clusters items by pixel distance at the map's zoom and puts their markers on the map.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering.Algorithm;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.Runtime;

namespace Android.Gms.Maps.Utils
{
    /// <summary>Groups markers into collections and hands a marker click to the listener of the collection holding it.</summary>
    public class MarkerManager : Java.Lang.Object, GoogleMap.IOnMarkerClickListener
    {
        readonly GoogleMap map;
        readonly Dictionary<Marker, Collection> owners = new Dictionary<Marker, Collection>();

        public MarkerManager(GoogleMap map) { this.map = map; }
        public Collection NewCollection() => new Collection(this);
        public bool OnMarkerClick(Marker marker) => owners.TryGetValue(marker, out var c) && c.Click != null && c.Click.OnMarkerClick(marker);

        public class Collection : Java.Lang.Object
        {
            readonly MarkerManager manager;
            readonly List<Marker> markers = new List<Marker>();
            internal GoogleMap.IOnMarkerClickListener Click;

            internal Collection(MarkerManager manager) { this.manager = manager; }
            public ICollection<Marker> Markers => markers.ToList();
            public void SetOnMarkerClickListener(GoogleMap.IOnMarkerClickListener listener) => Click = listener;

            public Marker AddMarker(MarkerOptions options)
            {
                var marker = manager.map.AddMarker(options);
                markers.Add(marker);
                manager.owners[marker] = this;
                return marker;
            }

            public bool Remove(Marker marker)
            {
                if (!markers.Remove(marker)) return false;
                manager.owners.Remove(marker);
                marker.Remove();
                return true;
            }

            public void Clear() { foreach (var m in markers.ToList()) Remove(m); }
        }
    }
}

namespace Android.Gms.Maps.Utils.Clustering
{
    public interface IClusterItem : IJavaObject
    {
        LatLng Position { get; }
        string Snippet { get; }
        string Title { get; }
    }

    public interface ICluster : IJavaObject
    {
        LatLng Position { get; }
        ICollection Items { get; }
        int Size { get; }
    }

    /// <summary>Keeps the items in an algorithm, clusters them at the camera's zoom and has the renderer show the clusters; takes the map's camera-idle and marker-click events.</summary>
    public class ClusterManager : Java.Lang.Object, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMarkerClickListener
    {
        readonly GoogleMap map;
        IAlgorithm algorithm = new NonHierarchicalViewBasedAlgorithm(0, 0);
        IClusterRenderer renderer;
        IOnClusterClickListener clusterClick;
        IOnClusterItemClickListener itemClick;
        bool animate = true;
        float? zoom;

        public ClusterManager(Context context, GoogleMap map) : this(context, map, new MarkerManager(map)) { }

        public ClusterManager(Context context, GoogleMap map, MarkerManager markerManager)
        {
            this.map = map;
            MarkerManager = markerManager;
            MarkerCollection = markerManager.NewCollection();
            ClusterMarkerCollection = markerManager.NewCollection();
            Renderer = new DefaultClusterRenderer(context, map, this);
        }

        public MarkerManager MarkerManager { get; }
        public MarkerManager.Collection MarkerCollection { get; }
        public MarkerManager.Collection ClusterMarkerCollection { get; }

        public IClusterRenderer Renderer
        {
            get => renderer;
            set
            {
                if (renderer != null)
                {
                    renderer.SetOnClusterClickListener(null);
                    renderer.SetOnClusterItemClickListener(null);
                    MarkerCollection.Clear();
                    ClusterMarkerCollection.Clear();
                    renderer.OnRemove();
                }
                renderer = value;
                renderer.OnAdd();
                renderer.SetOnClusterClickListener(clusterClick);
                renderer.SetOnClusterItemClickListener(itemClick);
                renderer.SetAnimation(animate);
                Cluster();
            }
        }

        public IAlgorithm Algorithm
        {
            get => algorithm;
            set
            {
                var items = algorithm.Items;
                algorithm = value;
                algorithm.AddItems(items);
                Cluster();
            }
        }

        public void SetAnimation(bool animate) { this.animate = animate; renderer.SetAnimation(animate); }
        public void SetOnClusterClickListener(IOnClusterClickListener listener) { clusterClick = listener; renderer.SetOnClusterClickListener(listener); }
        public void SetOnClusterItemClickListener(IOnClusterItemClickListener listener) { itemClick = listener; renderer.SetOnClusterItemClickListener(listener); }

        public void AddItem(Java.Lang.Object item) => algorithm.AddItem(item);
        public void AddItems(ICollection items) => algorithm.AddItems(items);
        public void RemoveItem(Java.Lang.Object item) => algorithm.RemoveItem(item);
        public void ClearItems() => algorithm.ClearItems();

        /// <summary>Clusters the items at the camera's zoom and renders the clusters (at once, on the calling thread).</summary>
        public void Cluster()
        {
            (algorithm as IScreenBasedAlgorithm)?.OnCameraChange(map.CameraPosition);
            // The library's ClusterManager runs GetClusters on a background task and renders when
            // it finishes, while this one blocks the caller until the markers are placed.
            renderer.OnClustersChanged(algorithm.GetClusters(map.CameraPosition.Zoom));
        }

        /// <summary>Clusters again when the zoom changed, or on any move for a screen-based algorithm that asks for it.</summary>
        public void OnCameraIdle()
        {
            var now = map.CameraPosition.Zoom;
            var screen = algorithm as IScreenBasedAlgorithm;
            screen?.OnCameraChange(map.CameraPosition);
            if (zoom == now && !(screen?.ShouldReclusterOnMapMovement() ?? false)) return;
            zoom = now;
            Cluster();
        }

        public bool OnMarkerClick(Marker marker) => MarkerManager.OnMarkerClick(marker);

        public interface IOnClusterClickListener : IJavaObject { bool OnClusterClick(ICluster cluster); }
        public interface IOnClusterItemClickListener : IJavaObject { bool OnClusterItemClick(Java.Lang.Object item); }
        public interface IOnClusterInfoWindowClickListener : IJavaObject { void OnClusterInfoWindowClick(ICluster cluster); }
        public interface IOnClusterItemInfoWindowClickListener : IJavaObject { void OnClusterItemInfoWindowClick(Java.Lang.Object item); }
    }

    sealed class StaticCluster : Java.Lang.Object, ICluster
    {
        readonly List<Java.Lang.Object> items;
        public StaticCluster(LatLng position, List<Java.Lang.Object> items) { Position = position; this.items = items; }
        public LatLng Position { get; }
        public ICollection Items => items;
        public int Size => items.Count;
    }
}

namespace Android.Gms.Maps.Utils.Clustering.Algorithm
{
    public interface IAlgorithm : IJavaObject
    {
        ICollection Items { get; }
        int MaxDistanceBetweenClusteredItems { get; set; }
        void AddItem(Java.Lang.Object item);
        void AddItems(ICollection items);
        void ClearItems();
        ICollection GetClusters(double zoom);
        void RemoveItem(Java.Lang.Object item);
    }

    public interface IScreenBasedAlgorithm : IAlgorithm, GoogleMap.IOnCameraChangeListener
    {
        bool ShouldReclusterOnMapMovement();
    }

    /// <summary>
    /// Greedy distance clustering: in the order added, each item not yet taken starts a cluster at its position, and every
    /// item not yet taken within MaxDistanceBetweenClusteredItems pixels of it (web mercator, 256 * 2^zoom pixels around
    /// the world at the whole zoom level) joins that cluster. All items are clustered, whatever part of the map is in view.
    /// </summary>
    public class NonHierarchicalViewBasedAlgorithm : Java.Lang.Object, IScreenBasedAlgorithm
    {
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();

        /// <summary>
        /// Both screen sizes are ignored, whereas the library's view-based algorithm uses them to
        /// limit clustering to the area around the visible region.
        /// </summary>
        public NonHierarchicalViewBasedAlgorithm(int screenWidth, int screenHeight) { }

        public ICollection Items => items.ToList();
        public int MaxDistanceBetweenClusteredItems { get; set; } = 100;
        public void AddItem(Java.Lang.Object item) => items.Add(item);
        public void AddItems(ICollection items) { foreach (Java.Lang.Object item in items) AddItem(item); }
        public void ClearItems() => items.Clear();
        public void RemoveItem(Java.Lang.Object item) => items.Remove(item);
        /// <summary>
        /// Camera changes are ignored and no reclustering on panning is requested; the library's
        /// view-based algorithm tracks the visible bounds and returns true from
        /// ShouldReclusterOnMapMovement.
        /// </summary>
        public void OnCameraChange(CameraPosition position) { }
        public bool ShouldReclusterOnMapMovement() => false;

        public ICollection GetClusters(double zoom)
        {
            var world = 256 * Math.Pow(2, Math.Floor(zoom));
            var points = items.Select(i => (item: i, at: Project(((IClusterItem)i).Position, world))).ToList();
            var taken = new HashSet<Java.Lang.Object>();
            var clusters = new List<ICluster>();
            foreach (var (item, at) in points)
            {
                if (taken.Contains(item)) continue;
                // An item joins the first cluster whose centre lies within range, even if a later
                // centre is nearer, whereas the library's distance-based clustering moves an item
                // to the closest centre.
                var members = points.Where(p => !taken.Contains(p.item) && Math.Sqrt(Math.Pow(p.at.x - at.x, 2) + Math.Pow(p.at.y - at.y, 2)) <= MaxDistanceBetweenClusteredItems)
                    .Select(p => p.item).ToList();
                taken.UnionWith(members);
                clusters.Add(new StaticCluster(((IClusterItem)item).Position, members));
            }
            return clusters;
        }

        static (double x, double y) Project(LatLng p, double world)
        {
            var s = Math.Sin(p.Latitude * Math.PI / 180);
            return ((p.Longitude + 180) / 360 * world, (0.5 - Math.Log((1 + s) / (1 - s)) / (4 * Math.PI)) * world);
        }
    }
}

namespace Android.Gms.Maps.Utils.Clustering.View
{
    /// <summary>Shows each cluster as one marker in the manager's cluster collection, or its items as markers in the item collection, after the OnBefore...Rendered hooks; routes marker clicks to the cluster listeners.</summary>
    public class DefaultClusterRenderer : Java.Lang.Object, IClusterRenderer
    {
        readonly ClusterManager manager;
        readonly Dictionary<Marker, ICluster> clusters = new Dictionary<Marker, ICluster>();
        readonly Dictionary<Marker, Java.Lang.Object> items = new Dictionary<Marker, Java.Lang.Object>();
        ClusterManager.IOnClusterClickListener clusterClick;
        ClusterManager.IOnClusterItemClickListener itemClick;

        public DefaultClusterRenderer(Context context, GoogleMap map, ClusterManager manager) { this.manager = manager; }

        public void OnAdd()
        {
            manager.ClusterMarkerCollection.SetOnMarkerClickListener(new MarkerClick(m => clusterClick != null && clusters.TryGetValue(m, out var c) && clusterClick.OnClusterClick(c)));
            manager.MarkerCollection.SetOnMarkerClickListener(new MarkerClick(m => itemClick != null && items.TryGetValue(m, out var i) && itemClick.OnClusterItemClick(i)));
        }

        public void OnRemove()
        {
            manager.ClusterMarkerCollection.SetOnMarkerClickListener(null);
            manager.MarkerCollection.SetOnMarkerClickListener(null);
        }

        /// <summary>
        /// Every marker is removed and added again on each call, with no animation and no
        /// restriction to the visible area, unlike the library's renderer, which reuses markers and
        /// animates the changes.
        /// </summary>
        public void OnClustersChanged(ICollection newClusters)
        {
            manager.ClusterMarkerCollection.Clear();
            manager.MarkerCollection.Clear();
            clusters.Clear();
            items.Clear();
            foreach (ICluster cluster in newClusters)
            {
                if (ShouldRenderAsCluster(cluster))
                {
                    var options = new MarkerOptions().SetPosition(cluster.Position);
                    OnBeforeClusterRendered(cluster, options);
                    clusters[manager.ClusterMarkerCollection.AddMarker(options)] = cluster;
                    continue;
                }
                foreach (Java.Lang.Object item in cluster.Items)
                {
                    var clusterItem = (IClusterItem)item;
                    var options = new MarkerOptions().SetPosition(clusterItem.Position).SetTitle(clusterItem.Title).SetSnippet(clusterItem.Snippet);
                    OnBeforeClusterItemRendered(item, options);
                    items[manager.MarkerCollection.AddMarker(options)] = item;
                }
            }
        }

        protected virtual bool ShouldRenderAsCluster(ICluster cluster) => cluster.Size >= 4;
        /// <summary>
        /// The default keeps the plain marker, while the library's renderer sets an icon showing
        /// the cluster's size at this point.
        /// </summary>
        protected virtual void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions) { }
        protected virtual void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions) { }

        /// <summary>
        /// Ignored, so markers never animate, whereas the library animates clusters splitting and
        /// merging when this is on.
        /// </summary>
        public void SetAnimation(bool animate) { }
        public void SetOnClusterClickListener(ClusterManager.IOnClusterClickListener listener) => clusterClick = listener;
        public void SetOnClusterItemClickListener(ClusterManager.IOnClusterItemClickListener listener) => itemClick = listener;
        /// <summary>
        /// Both info-window listeners are discarded, so clicks on info windows reach no listener,
        /// unlike the library, which calls them for clusters and items.
        /// </summary>
        public void SetOnClusterInfoWindowClickListener(ClusterManager.IOnClusterInfoWindowClickListener listener) { }
        public void SetOnClusterItemInfoWindowClickListener(ClusterManager.IOnClusterItemInfoWindowClickListener listener) { }

        sealed class MarkerClick : Java.Lang.Object, GoogleMap.IOnMarkerClickListener
        {
            readonly Func<Marker, bool> click;
            public MarkerClick(Func<Marker, bool> click) { this.click = click; }
            public bool OnMarkerClick(Marker marker) => click(marker);
        }
    }
}
