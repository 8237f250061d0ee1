/*
 * Replaces the native view of every Xamarin.Forms Switch with a switch inflated from the
 * custom_switch layout. The new switch is seeded from IsToggled, and each toggle the user makes is
 * written back to the element.
 */
using Android.Content;
using Android.Graphics;
using obsaVel.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Switch = Android.Widget.Switch;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Switch), typeof(obsaVel.Droid.Renderers.CustomSwitchRenderer))]

namespace obsaVel.Droid.Renderers
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
        public CustomSwitchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);

            // The cast requires the root view of custom_switch to be an Android Switch.
            Switch switchView = (Switch) Android.Views.View.Inflate(Context, Resource.Layout.custom_switch, null);
            // The inflated switch starts off, so it takes the element's state first.
            switchView.Checked = e.NewElement?.IsToggled ?? false;

            SetNativeControl(switchView);

            // This lambda is what keeps IsToggled, and anything bound to it, in step with taps on
            // the native switch.
            Control.CheckedChange += (sender, e1) => Element.IsToggled = e1.IsChecked; //Event Handlers are Defined
        }
    }
}
