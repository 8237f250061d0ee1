/*
 * Exposes an image name, a tint switch and padding as bindable properties of a clickable view, and
 * turns a click into a command run plus a Clicked event.
 */
using System;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    public class SimpleImageButton : ClickableView
    {
        public static readonly BindableProperty ImageNameProperty = BindableProperty.Create("ImageName", typeof(string), typeof(SimpleImageButton), null);
        /// <summary>
        /// Defaults to true, so tinting is on unless a caller turns it off.
        /// </summary>
        public static readonly BindableProperty TintEnabledProperty = BindableProperty.Create("TintEnabled", typeof(bool), typeof(SimpleImageButton), true);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(SimpleImageButton), new Thickness());

        public event EventHandler Clicked;

        public string ImageName
        {
            get => (string)this.GetValue(ImageNameProperty);
            set => this.SetValue(ImageNameProperty, value);
        }

        public bool TintEnabled
        {
            get => (bool)this.GetValue(TintEnabledProperty);
            set => this.SetValue(TintEnabledProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)this.GetValue(PaddingProperty);
            set => this.SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// Executes the inherited Command with CommandParameter first, then raises Clicked; each is
        /// skipped when null, and CanExecute is not checked here.
        /// </summary>
        public void SendClicked()
        {
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
