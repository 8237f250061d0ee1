/*
 * Holds what the platform renderer needs to draw the map: bindable pins, map type, selection and
 * user display, plus plain settings. MoveToRegion stores nothing; it only raises OnMapLocationSet,
 * so the renderer must have subscribed before a region is asked for, or the request is lost.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using obsaVel.Models;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// The map's state; the platform renderer draws it. ClusteredPins are grouped when close,
    /// Pins are shown one by one at Zoom. MoveToRegion asks the renderer to show a region.
    /// </summary>
    public class CustomMap : View
    {
        /// <summary>
        /// Replacing the collection raises a property change for the renderer; adding or removing
        /// items in the same instance raises none from this property. Both pin sets start null.
        /// </summary>
        public static readonly BindableProperty ClusteredPinsProperty = BindableProperty.Create(nameof(ClusteredPins), typeof(IEnumerable<CustomPin>), typeof(CustomMap));
        public static readonly BindableProperty PinsProperty = BindableProperty.Create(nameof(Pins), typeof(IEnumerable<CustomPin>), typeof(CustomMap));
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(CustomMap), false);
        /// <summary>
        /// Vectorial until a binding or caller sets another type.
        /// </summary>
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(CustomMap), MapType.Vectorial);
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(nameof(Selected), typeof(CustomPin), typeof(CustomMap));

        public IEnumerable<CustomPin> ClusteredPins { get => (IEnumerable<CustomPin>)GetValue(ClusteredPinsProperty); set => SetValue(ClusteredPinsProperty, value); }
        public IEnumerable<CustomPin> Pins { get => (IEnumerable<CustomPin>)GetValue(PinsProperty); set => SetValue(PinsProperty, value); }
        public bool IsShowingUser { get => (bool)GetValue(IsShowingUserProperty); set => SetValue(IsShowingUserProperty, value); }
        public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }
        public CustomPin Selected { get => (CustomPin)GetValue(SelectedProperty); set => SetValue(SelectedProperty, value); }
        /// <summary>
        /// Zoom, ZoomOnCluster and ItemTappedCommand are plain properties, so setting them after
        /// the renderer reads them raises no change notification.
        /// </summary>
        public int Zoom { get; set; } = 10;
        /// <summary>Factor applied to the zoom when a cluster is tapped.</summary>
        public float ZoomOnCluster { get; set; } = 1.2f;
        public ICommand ItemTappedCommand { get; set; }

        public event EventHandler<MapSpan> OnMapLocationSet;

        public void MoveToRegion(MapSpan region)
        {
            // The null check means a call with no subscriber does nothing.
            OnMapLocationSet?.Invoke(this, region);
        }
    }
}
