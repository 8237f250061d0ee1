/*
 * Adapts CustomPin objects for the Google Maps clustering utility and draws their markers. Each
 * pin becomes a MyClusterItem carrying its position and its Id as snippet. MyClusterRenderer then
 * decides per group whether to draw a single cluster icon or individual markers, and picks each
 * marker icon from the pin's location type or tints a generic pin with its hex colour.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.Graphics;
using Android.Support.V4.Content.Res;
using obsaVel.Droid.Extensions;
using obsaVel.Models;
using obsaVel.Views.Controls;
using Xamarin.Forms.Platform.Android;

namespace obsaVel.Droid.Renderers
{
    /// <summary>
    /// Java.Lang.Object lets the Java clustering library hold and call these C# items.
    /// </summary>
    public class MyClusterItem : Java.Lang.Object, IClusterItem
    {
        LatLng _position;
        string _snippet;
        string _title;
        public CustomPin Pin { get; }

        /// <summary>
        /// The pin's Id is stored as the snippet, so a tapped marker can be traced back to its pin.
        /// </summary>
        public MyClusterItem(CustomPin customPin)
        {
            Pin = customPin;
            _position = new LatLng(customPin.Latitude, customPin.Longitude);
            _snippet = customPin.Id;
        }
        public LatLng Position
        {
            get { return _position; }
        }

        public string Snippet
        {
            get { return _snippet; }
        }

        public string Title
        {
            get { return _title; }
        }
    }
    public class MyClusterRenderer : DefaultClusterRenderer
    {
        Context _context;
        GoogleMap _map;
        public MyClusterRenderer(Context context, GoogleMap map,
        ClusterManager manager) : base(context, map, manager)
        {
            _context = context;
            _map = map;
        }

        /// <summary>
        /// Every drawn cluster gets the same icon, and the snippet "CLUSTER" marks it apart from
        /// single pins, whose snippet is an Id.
        /// </summary>
        protected override void OnBeforeClusterRendered(ICluster p0, MarkerOptions p1)
        {
            p1.SetSnippet("CLUSTER");
            BitmapDescriptor markerIcon = BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_cluster);

            p1.SetIcon(markerIcon);
        }

        /// <summary>
        /// Only MyClusterItem instances get a snippet and icon. Other objects keep the default
        /// marker options.
        /// </summary>
        protected override void OnBeforeClusterItemRendered(Java.Lang.Object p0, MarkerOptions p1)
        {
            var item = p0 as MyClusterItem;
            if(item != null)
            {
                //0 Snippet is the item options carried to the on marker click
                p1.SetSnippet(item.Snippet);

                //1 Custom marker based on location type
                p1.SetIcon(CreateMarkerBitmap(_context,item.Pin));
            }
        }

        /// <summary>
        /// Groups of 4 or more are drawn as one cluster icon. A group of 3 shows three separate
        /// markers.
        /// </summary>
        protected override bool ShouldRenderAsCluster(ICluster p0)
        {
            return p0.Size >= 4;
        }

        /// <summary>
        /// A null pin gives null. Charging, Parking, Hotel and ListedBusiness each map to a fixed
        /// drawable. Any other type uses ic_pin, which is tinted when the pin has a hex colour.
        /// </summary>
        public static BitmapDescriptor CreateMarkerBitmap(Context contex, CustomPin pin)
        {
            if(pin is null)
            {
                return null;
            }

            switch (pin.LocationType)
            {
                case LocationType.Charging:
                    return BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_car_station);
                case LocationType.Parking:
                    return BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_parking_lot);
                case LocationType.Hotel:
                    return BitmapDescriptorFactory.FromResource(Resource.Drawable.hotelLocationIcon);
                case LocationType.ListedBusiness:
                    return BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_pin_business);
                default:
                    if (string.IsNullOrEmpty(pin.HexColor))
                    {
                        return BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_pin);
                    }
                    // The "0x" prefix is swapped for "#" because Color.ParseColor expects '#'. For
                    // example, "0xFF0000" becomes "#FF0000". The converted string is written back
                    // onto the pin.
                    if (pin.HexColor.Contains("0x"))
                    {
                        pin.HexColor = pin.HexColor.Replace("0x", "#");
                    }

                    var tintedBitmap = ResourcesCompat.GetDrawable(contex.Resources, Resource.Drawable.ic_pin, null).GetTintedBitmap(Color.ParseColor(pin.HexColor));
                    return BitmapDescriptorFactory.FromBitmap(tintedBitmap);
            }
        }
    }
}
