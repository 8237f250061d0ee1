// Stands in for Xamarin.Forms.Platform.Android's renderer bases: a renderer is an Android view group that follows its Forms element and holds one native control.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Xamarin.Forms.Platform.Android.WebViewRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Renderers pair a Forms element with one native control. SetElement moves the PropertyChanged
    /// and SizeChanged subscriptions to the new element and calls OnElementChanged, where each
    /// subclass creates its control once through SetNativeControl and copies state into it. It then
    /// lays the group out at the element's size times display density, and Layout passes that size
    /// down to the control. The web view renderer offers every requested URL to the element's
    /// Navigating event before loading it.
    /// </summary>
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            global::Android.Graphics.Color.Argb((int)(255 * self.A), (int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B));
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) { old.PropertyChanged -= OnElementPropertyChanged; old.SizeChanged -= OnSizeChanged; }
            Element = element;
            if (element != null) { element.PropertyChanged += OnElementPropertyChanged; element.SizeChanged += OnSizeChanged; }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            if (element != null) OnSizeChanged(element, EventArgs.Empty);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        /// <summary>Takes the element's laid-out size, in pixels.</summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            var density = Context.Resources.DisplayMetrics.Density;
            if (Element.Width >= 0 && Element.Height >= 0) Layout(0, 0, (int)(Element.Width * density), (int)(Element.Height * density));
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
            control.Layout(0, 0, Width, Height);
        }

        public override void Layout(int l, int t, int r, int b)
        {
            base.Layout(l, t, r, b);
            Control?.Layout(0, 0, r - l, b - t);
        }
    }

    public class ViewRenderer : ViewRenderer<View, AView>
    {
        public ViewRenderer(Context context) : base(context) { }
    }

    public class FormsImageView : ImageView { public FormsImageView(Context context) : base(context) { } }

    public class ImageRenderer : ViewRenderer<Image, FormsImageView>
    {
        public ImageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null) SetNativeControl(new FormsImageView(Context));
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new TextView(Context));
            Control.Text = e.NewElement.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only Text is followed here; the Xamarin.Forms label renderer also updates colour,
            // font and other properties.
            if (e.PropertyName == Label.TextProperty.PropertyName) Control.Text = Element.Text;
        }
    }

    public class SwitchRenderer : ViewRenderer<Switch, global::Android.Widget.Switch>
    {
        public SwitchRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new global::Android.Widget.Switch(Context));
            Control.Checked = e.NewElement.IsToggled;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Switch.IsToggledProperty.PropertyName) Control.Checked = Element.IsToggled;
        }
    }

    /// <summary>Loads the element's source into the native web view; each page asked for (source or followed link) is offered to Navigating, which may cancel it, and a loaded one is reported by Navigated.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) { SetNativeControl(new global::Android.Webkit.WebView(Context)); Control.SetWebViewClient(new Client(this)); }
            e.NewElement.Source?.Load(this);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName) Element.Source?.Load(this);
        }

        public void LoadUrl(string url) { if (!Cancelled(url)) Control.LoadUrl(url); }
        /// <summary>
        /// An HTML source loads nothing in this stub, unlike Xamarin.Forms, which hands the HTML
        /// and base URL to the native web view.
        /// </summary>
        public void LoadHtml(string html, string baseUrl) { }

        bool Cancelled(string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)Element).SendNavigating(args);
            return args.Cancel;
        }

        sealed class Client : global::Android.Webkit.WebViewClient
        {
            readonly WebViewRenderer renderer;
            public Client(WebViewRenderer renderer) { this.renderer = renderer; }
            public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url) => renderer.Cancelled(url);
            public override void OnPageFinished(global::Android.Webkit.WebView view, string url) => ((IWebViewController)renderer.Element)
                .SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
        }
    }
}
