// Stands in for the Java maps-utils data layer base types (com.google.maps.android.data) that the binding's GeoJson and Kml classes derive from; like the binding, they only forward to Java.
using System;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Data
{
    public interface IGeometry : IJavaObject { }
    public interface IDataPolygon : IGeometry { }

    public class Feature : Java.Lang.Object
    {
        protected Feature(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class MultiGeometry : Java.Lang.Object, IGeometry
    {
        protected MultiGeometry(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Style : Java.Lang.Object
    {
        protected Style(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Renderer : Java.Lang.Object
    {
        protected Renderer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class Layer : Java.Lang.Object
    {
        protected Layer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Only AddLayerToMap is declared, while the library's Layer also offers removal from the
        /// map, access to features and a feature-click listener setter.
        /// </summary>
        public abstract void AddLayerToMap();

        public interface IOnFeatureClickListener : IJavaObject { void OnFeatureClick(Feature feature); }
    }
}

namespace Android.Gms.Maps.Utils.Data.GeoJson
{
    public interface IGeoJsonStyle : IJavaObject
    {
        bool Visible { get; set; }
        string[] GetGeometryType();
    }

    public class GeoJsonFeature : Feature
    {
        protected GeoJsonFeature(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Gms.Maps.Utils.Data.Kml
{
    public class KmlLineString : Java.Lang.Object, IGeometry
    {
        protected KmlLineString(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
