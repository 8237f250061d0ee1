/*
 * Shows a CustomMap on Android through Google Maps, either as pins grouped into clusters by a
 * ClusterManager or as plain markers. OnMapReady creates the cluster manager and routes
 * camera-idle events and marker taps to it. It then hides the built-in map controls, draws any
 * clustered pins and frames a 550 km span around a fixed center, and finally draws any plain pins.
 * Later changes to ClusteredPins, Pins or IsShowingUser redraw the map or toggle the user's
 * location. Both drawing paths call NativeMap.Clear, so whichever runs last removes the markers of
 * the other.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using obsaVel.Views.Controls;
using Android.Gms.Maps;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.Gms.Maps.Utils.Clustering.Algorithm;
using System.ComponentModel;
using Android.Gms.Common.Logging;
using Java.Util;
using System;
using System.Linq;
using obsaVel.Droid.Extensions;
using obsaVel.Helpers;
using obsaVel.Models;

[assembly: ExportRenderer(typeof(CustomMap), typeof(obsaVel.Droid.Renderers.CustomMapRenderer))]

namespace obsaVel.Droid.Renderers
{
	/// <summary>
	/// Registers itself with the ClusterManager in OnMapReady as both the cluster click listener
	/// and the single-item click listener.
	/// </summary>
	public class CustomMapRenderer : FormsMapRenderer,
								   ClusterManager.IOnClusterClickListener,
								   ClusterManager.IOnClusterItemClickListener
	{
		/// <summary>
		/// Stays null until OnMapReady runs, which is why AddClusteredMarkers reaches it through
		/// null-conditional calls.
		/// </summary>
		private ClusterManager mClusterManager;

		/// <summary>
		/// Holds the key of the last clustered draw, each pin's "label@lat,lon" joined by ";", and
		/// lets an unchanged list skip a redraw.
		/// </summary>
		private string _currentPinsOnMap;

		/// <summary>
		/// Holds the zoom reached after the first framing in OnMapReady and serves as the base for
		/// the 1.5× check in NativeMap_MarkerClick.
		/// </summary>
		private float _initialZoom;

		/// <summary>
		/// Handles the element's OnMapLocationSet event by animating the camera to the requested
		/// span.
		/// </summary>
		void Element_OnMapLocationSet(object sender, MapSpan e)
		{
			MoveToRegion(e, true);
		}

		public CustomMapRenderer(Context context) : base(context)
		{
			GoogleMapOptions mapOptions = new GoogleMapOptions();
			mapOptions.InvokeLiteMode(true);
		}

		/// <summary>
		/// Moves the event subscription from the old element to the new one, so a replaced element
		/// no longer drives this map.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<CustomMap> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				e.NewElement.OnMapLocationSet += Element_OnMapLocationSet;
			}
			if (e.OldElement != null)
			{
				e.OldElement.OnMapLocationSet -= Element_OnMapLocationSet;
			}
		}

		protected override void OnMapReady(GoogleMap map)
		{
			base.OnMapReady(map);

			// With no native map there is nothing to wire, so clustering and markers are skipped.
			if (NativeMap == null)
				return;

			#region clustered gmap

			mClusterManager = new ClusterManager(Context, NativeMap);
			mClusterManager.SetAnimation(true);
			mClusterManager.SetOnClusterClickListener(this);
			mClusterManager.SetOnClusterItemClickListener(this);
			mClusterManager.Renderer = new MyClusterRenderer(Context, NativeMap, mClusterManager);
			// The view-based algorithm is sized from the renderer's Width and Height in pixels as
			// they stand when the map becomes ready.
			mClusterManager.Algorithm = new NonHierarchicalViewBasedAlgorithm(Width, Height);
			// Each time the camera stops, the manager re-clusters, and it passes marker taps to
			// OnClusterClick or OnClusterItemClick.
			NativeMap.SetOnCameraIdleListener(mClusterManager);
			NativeMap.SetOnMarkerClickListener(mClusterManager);

			NativeMap.UiSettings.ZoomControlsEnabled = false;
			NativeMap.UiSettings.MyLocationButtonEnabled = false;
			NativeMap.UiSettings.RotateGesturesEnabled = false;
			NativeMap.UiSettings.CompassEnabled = false;
			NativeMap.UiSettings.MapToolbarEnabled = false;

			if (Element != null && Element.ClusteredPins != null)
			{
				AddClusteredMarkers(Element?.ClusteredPins?.ToList());

				MapSpan span = MapSpan.FromCenterAndRadius(MapPositionHelper.Peninsula, Distance.FromKilometers(550));
				// The corners sit half the span's degrees either side of the center. For example,
				// a span 10 degrees tall puts the north edge 5 degrees above the center latitude
				// and the south edge 5 degrees below it.
				var northeast = new LatLng((span.Center.Latitude + span.LatitudeDegrees / 2), (span.Center.Longitude + span.LongitudeDegrees / 2));
				var southwest = new LatLng((span.Center.Latitude - span.LatitudeDegrees / 2), (span.Center.Longitude - span.LongitudeDegrees / 2));

				CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(southwest, northeast), 0);
				NativeMap.MoveCamera(cu);

				// Read after MoveCamera, so this holds the zoom that fits the 550 km span.
				_initialZoom = NativeMap.CameraPosition.Zoom;
			}

			#endregion

			#region single gmap
			// Runs after the clustered path, and AddMarkers clears the map first.
			if (Element != null && Element.Pins != null)
			{
				AddMarkers(Element.Pins?.ToList());
			}
			#endregion
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == CustomMap.ClusteredPinsProperty.PropertyName)
			{
				var newData = Element.ClusteredPins?.ToList();

				AddClusteredMarkers(newData?.ToList());
				return;
			}

			if (e.PropertyName == CustomMap.PinsProperty.PropertyName)
			{
				var newData = Element.Pins?.ToList();

				AddMarkers(newData?.ToList());
				return;
			}

			if (e.PropertyName == CustomMap.IsShowingUserProperty.PropertyName)
			{
				if (NativeMap == null)
					return;

				// Follows IsShowingUser for the blue location dot but keeps the map's own location
				// button hidden.
				NativeMap.MyLocationEnabled = Element.IsShowingUser;
				NativeMap.UiSettings.MyLocationButtonEnabled = false;
				return;
			}
		}

		/// <summary>
		/// Does nothing on a null list. Otherwise it clears the map, adds one marker per pin with
		/// the same bitmap the cluster renderer builds, fits the camera to all pins with 40 dp
		/// padding, then zooms to Element.Zoom and locks scrolling. Any failure is logged and not
		/// rethrown.
		/// </summary>
		void AddMarkers(List<CustomPin> pins)
		{
			try
			{
				if (pins == null)
					return;

				NativeMap?.Clear();

				var builder = new LatLngBounds.Builder();
				var padding = Context.GetPxFromDp(40);

				foreach (var pin in pins)
				{
					var marker = new MarkerOptions();
					marker.SetPosition(new LatLng(pin.Latitude, pin.Longitude));
					marker.SetIcon(MyClusterRenderer.CreateMarkerBitmap(Context, pin));

					NativeMap.AddMarker(marker);
					builder.Include(marker.Position);

				}

				// Build throws when no point was included, so an empty list ends in the catch
				// below, which logs it, with the camera unchanged.
				LatLngBounds bounds = builder.Build();
				CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
				NativeMap.MoveCamera(cu);

				// Keeps the center set by the bounds move but replaces its zoom. For example,
				// bounds that fit at zoom 12 with Element.Zoom 15 end at zoom 15 over the pins'
				// center.
				NativeMap.MoveCamera(CameraUpdateFactory.ZoomTo((float)Element.Zoom));

				NativeMap.UiSettings.ScrollGesturesEnabled = false;
			}
			catch (Exception e)
			{
				var val = e.Message;
				Android.Util.Log.Error("obsaVel", "Markers not shown: " + val);
			}
		}

		/// <summary>
		/// Returns on a null or empty list without clearing, so the clusters already drawn stay.
		/// Otherwise it replaces every cluster item, re-clusters, records the new key and pads the
		/// map 8 dp on three sides and 48 dp at the bottom.
		/// </summary>
		void AddClusteredMarkers(List<CustomPin> pins)
		{
			try
			{
				if (pins == null || pins.Count == 0)
					return;

				//if pins haven't change return if already there
				var pinsOnMap = string.Join(";", pins.Select(p => $"{p?.Label}@{p?.Latitude},{p?.Longitude}"));
				// A redraw is skipped only when the keys match and cluster markers are already on
				// the map.
				if (mClusterManager?.ClusterMarkerCollection?.Markers?.Count > 0 && pinsOnMap == _currentPinsOnMap)
					return;

				NativeMap?.Clear();
				mClusterManager?.ClearItems();
				// Null pins and ClosedActivity pins are left out, yet the stored pins below are
				// the full list, so the comparison above counts them too.
				mClusterManager?.AddItems(pins.Where(p => p != null && p.LocationType != LocationType.ClosedActivity).Select(x => new MyClusterItem(x))?.ToList());
				mClusterManager?.Cluster();

				_currentPinsOnMap = pinsOnMap;

				var padding = Context.GetPxFromDp(8);
				var paddingBottom = Context.GetPxFromDp(48);
				NativeMap.SetPadding(padding, padding, padding, paddingBottom);

			}
			catch (Exception e)
			{
				var val = e.Message;
				val = e.Message;
				Android.Util.Log.Error("obsaVel", "Clustered markers not shown: " + val);
			}
		}

		/// <summary>
		/// A marker whose Snippet is "CLUSTER" zooms in by multiplying the zoom: zoom 6 with
		/// ZoomOnCluster 1.5 targets 9. Any other marker's Snippet is looked up as a pin Id, which
		/// is then selected and passed to ItemTappedCommand.
		/// </summary>
		void NativeMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
		{
			Console.WriteLine("Marker tap {0}", e.Marker.Position);

			if (e.Marker.Snippet == "CLUSTER")
			{
				CameraUpdate cu = CameraUpdateFactory.NewLatLngZoom(e.Marker.Position, NativeMap.CameraPosition.Zoom * Element.ZoomOnCluster);
				NativeMap.AnimateCamera(cu);

				var newZoom = NativeMap.CameraPosition.Zoom;
				// With an initial zoom of 6, the tapped cluster marker is removed once the zoom
				// read here reaches 9.
				if (newZoom >= _initialZoom * 1.5)
				{
					mClusterManager.ClusterMarkerCollection.Remove(e.Marker);
				}

				return;
			}

			var pin = Element.ClusteredPins?.FirstOrDefault(x => x.Id == e.Marker.Snippet);
			if (pin != null)
			{
				Element.Selected = pin;
				Element.ItemTappedCommand?.Execute(pin);
			}
		}

		/// <summary>
		/// Animates the camera to the bounds of all items in the tapped cluster with 50 dp padding.
		/// Each item is cast to MyClusterItem. Returning true marks the tap as handled.
		/// </summary>
		public bool OnClusterClick(ICluster p0)
		{
			var currentZoom = NativeMap.CameraPosition.Zoom;

			var builder = new LatLngBounds.Builder();
			foreach (MyClusterItem item in p0.Items)
			{
				builder.Include(item.Position);
			}
			LatLngBounds bounds = builder.Build();
			var padding = Context.GetPxFromDp(50);
			CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
			NativeMap.AnimateCamera(cu);

			return true;
		}

		/// <summary>
		/// Selects the tapped item's pin and runs ItemTappedCommand with it. Returning true marks
		/// the tap as handled.
		/// </summary>
		public bool OnClusterItemClick(Java.Lang.Object p0)
		{
			var myPin = p0 as MyClusterItem;
			var customPin = myPin.Pin;

			if (customPin != null)
			{
				Element.Selected = customPin;
				Element.ItemTappedCommand?.Execute(customPin);
			}

			return true;
		}
	}
}
