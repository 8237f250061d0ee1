/*
 * Renders a SimpleImageButton as a native Android ImageButton. The button shows the drawable
 * resource named by ImageName, uses the theme's selectable-item background for touch feedback, and
 * takes its padding from the element. A native click calls the element's SendClicked, and a later
 * change to ImageName swaps the image resource. The native button is built only when no control
 * exists yet, so a later element change reuses it.
 */
using System;
using System.ComponentModel;
using Android.Content;
using obsaVel.Views.Controls;
using Xamarin.Forms.Platform.Android;

using static Android.Text.Layout;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using obsaVel.Droid.Extensions;
using Android.Util;

[assembly: Xamarin.Forms.ExportRenderer(typeof(SimpleImageButton), typeof(obsaVel.Droid.Renderers.DroidSimpleImageButtonRenderer))]

namespace obsaVel.Droid.Renderers
{
    public class DroidSimpleImageButtonRenderer : Xamarin.Forms.Platform.Android.ViewRenderer
    {
        public DroidSimpleImageButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                var cntrl = new ImageButton(Context);

                // The click is wired only when the element is a SimpleImageButton.
                if (ImageButtonElement != null)
                {
                    cntrl.Click += (sender, ce) =>
                    {
                        ImageButtonElement.SendClicked();
                    };
                }

                int img_resource = Context.GetResourceIdentifierByName(ImageButtonElement.ImageName);
                // A resource id of zero means no drawable matched the name, so the button keeps no
                // image and its default scale type.
                if (img_resource != 0)
                {
                    cntrl.SetImageResource(img_resource);
                    // CenterInside shrinks a larger image to fit inside the button and leaves a
                    // smaller one at its own size.
                    cntrl.SetScaleType(ImageView.ScaleType.CenterInside);
                }

                TypedValue typedValue = new TypedValue();
                // With resolveRefs set to true, the theme's selectable-item background is resolved
                // to a resource id in typedValue.ResourceId, which is used on the next line.
                var resolved = Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, typedValue, true);

                cntrl.SetBackgroundResource(typedValue.ResourceId);
                
                cntrl.SetPadding(Context.GetPxFromDp(ImageButtonElement.Padding.Left),
                    Context.GetPxFromDp(ImageButtonElement.Padding.Top),
                    Context.GetPxFromDp(ImageButtonElement.Padding.Right),
                    Context.GetPxFromDp(ImageButtonElement.Padding.Bottom));

                SetNativeControl(cntrl);
            }
        }

        ImageButton MyControl => Control as ImageButton;

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == SimpleImageButton.ImageNameProperty.PropertyName)
            {
                var img_resource = Context.GetResourceIdentifierByName(ImageButtonElement.ImageName);
                MyControl.SetImageResource(img_resource);

                return;
            }
        }

        /// <summary>
        /// Returns null when there is no element or the element is not a SimpleImageButton.
        /// </summary>
        SimpleImageButton ImageButtonElement
        {
            get
            {
                if (Element != null)
                {
                    return Element as SimpleImageButton;
                }

                return null;
            }
        }
    }
}
