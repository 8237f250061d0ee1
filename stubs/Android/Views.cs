// Stands in for Mono.Android's views, widgets and graphics (Android.Views, Android.Widget, Android.Webkit, Android.Graphics, Android.Text) and the Support utilities: they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Graphics
{
    /// <summary>
    /// These widgets record what is set on them and draw nothing. Views keep size, padding,
    /// background and parent, and view groups pass attachment down to their children. The inflater
    /// builds widgets from embedded layout XML and resource ids. Bitmaps list what a Canvas drew
    /// onto them and the last tint. Colours pack ARGB into one int, with alpha in the top byte.
    /// </summary>
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Transparent => new Color(0);
        public static Color Argb(int a, int r, int g, int b) => new Color((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255));
        public int ToArgb() => argb;
        public static explicit operator int(Color c) => c.argb;

        /// <summary>Accepts #RRGGBB and #AARRGGBB, as Android does for hex colours.</summary>
        public static Color ParseColor(string text)
        {
            // Only hex forms are accepted; Android's parseColor also takes colour names such as
            // red, which throw here.
            if (text != null && text.StartsWith("#") && (text.Length == 7 || text.Length == 9)
                && uint.TryParse(text.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out var v))
                return new Color(unchecked((int)(text.Length == 7 ? v | 0xFF000000 : v)));
            throw new ArgumentException("Unknown color");
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string asset) { Asset = asset; }
        public string Asset { get; }
        /// <summary>
        /// Any path gives a typeface here; Android fails when the asset cannot be loaded.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path);
    }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuffColorFilter : ColorFilter
    {
        /// <summary>
        /// The mode is ignored in this stub; Android blends the colour using it.
        /// </summary>
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; }
        public Color Color { get; }
    }

    public class PorterDuff : Java.Lang.Object { public enum Mode { SrcIn = 5 } }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill }
        public float TextSize { get; set; } = 12;
        public Typeface Typeface { get; private set; }
        public ColorFilter ColorFilter { get; private set; }
        public Style PaintStyle { get; private set; }
        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
        public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;
        public void SetStyle(Style style) { PaintStyle = style; }

        /// <summary>Glyph boxes of half the text size wide, as tall as the text size.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Left = 0; bounds.Top = -(int)TextSize; bounds.Bottom = 0;
            bounds.Right = (int)Math.Ceiling((end - start) * TextSize / 2);
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
            public static Config Rgb565 { get; } = new Config();
        }

        readonly Config config;
        Bitmap(int width, int height, Config config) { Width = width; Height = height; this.config = config; }
        public int Width { get; }
        public int Height { get; }
        /// <summary>The drawable resource it was decoded from, or 0.</summary>
        public int ResourceId { get; private set; }
        /// <summary>The bitmaps drawn onto it through a Canvas, in order.</summary>
        public IList<Bitmap> Drawn { get; } = new List<Bitmap>();
        /// <summary>The colour of the last PorterDuffColorFilter it was drawn with.</summary>
        public Color? Tint { get; internal set; }
        public Config GetConfig() => config;
        public static Bitmap CreateBitmap(int width, int height, Config config) =>
            width > 0 && height > 0 ? new Bitmap(width, height, config) : throw new ArgumentException("width and height must be > 0");
        /// <summary>
        /// isMutable is ignored and there are no pixels to copy: the copy carries only the size,
        /// the new config, the resource id, the tint and the drawn list.
        /// </summary>
        public Bitmap Copy(Config config, bool isMutable)
        {
            var copy = new Bitmap(Width, Height, config) { ResourceId = ResourceId, Tint = Tint };
            foreach (var b in Drawn) copy.Drawn.Add(b);
            return copy;
        }
        internal static Bitmap FromResource(int id) => new Bitmap(1, 1, Config.Argb8888) { ResourceId = id };
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        public void DrawBitmap(Bitmap source, float left, float top, Paint paint)
        {
            bitmap.Drawn.Add(source);
            if (paint?.ColorFilter is PorterDuffColorFilter f) bitmap.Tint = f.Color;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            /// <summary>
            /// Setting this changes nothing in this stub; in Android it makes DecodeResource return
            /// null and fill only the size fields.
            /// </summary>
            public bool InJustDecodeBounds { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public bool InDither { get; set; }
        }

        /// <summary>A 1x1 bitmap for a drawable of the app (its placeholder PNGs are 1x1); null when the id names none.</summary>
        public static Bitmap DecodeResource(Resources res, int id, Options opts = null) =>
            ResourceTable.Name(id)?.type == "drawable" ? Bitmap.FromResource(id) : null;
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType { Rectangle = 0 }

    public class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public int Alpha { get; private set; } = 255;
        public Drawable Mutate() => this;
        public void SetAlpha(int alpha) { Alpha = alpha; }
        /// <summary>
        /// Bounds are not stored here, unlike Android, where they are kept and used when drawing.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }
        /// <summary>A drawable without a bitmap leaves no trace on the canvas here.</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas) { }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { TopBottom, RightLeft, BottomTop, LeftRight }
        readonly Orientation orientation;
        readonly int[] colors;
        public GradientDrawable(Orientation orientation, int[] colors) { this.orientation = orientation; this.colors = colors; }
        public ShapeType Shape { get; private set; }
        public float CornerRadius { get; private set; }
        public Orientation GetOrientation() => orientation;
        public int[] GetColors() => colors;
        public void SetShape(ShapeType shape) { Shape = shape; }
        public void SetCornerRadius(float radius) { CornerRadius = radius; }
    }
}

namespace Android.Text
{
    public class TextPaint : Paint { }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment { AlignNormal }
        public abstract int Height { get; }
    }

    /// <summary>Wraps the text into lines of the given width, each glyph half the text size wide and each line 1.2 text sizes tall.</summary>
    public class StaticLayout : Layout
    {
        readonly int height;
        public StaticLayout(Java.Lang.ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            var text = source?.ToString() ?? "";
            var perLine = Math.Max(1, (int)(width / Math.Max(1, paint.TextSize / 2)));
            var lines = text.Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
            height = (int)Math.Ceiling(lines * paint.TextSize * 1.2 * spacingmult + (lines - 1) * spacingadd);
        }
        public override int Height => height;
    }
}

namespace Android.Text.Style { static class NamespaceMarker { } }

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IWindowManager : Runtime.IJavaObject { Display DefaultDisplay { get; } }

    public class Display : Java.Lang.Object
    {
        public void GetRealMetrics(DisplayMetrics outMetrics)
        {
            var d = new DisplayMetrics();
            outMetrics.WidthPixels = d.WidthPixels; outMetrics.HeightPixels = d.HeightPixels; outMetrics.Density = d.Density; outMetrics.ScaledDensity = d.ScaledDensity;
        }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public IViewParent Parent { get; internal set; }
        public Drawable Background { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsAttachedToWindow { get; private set; }
        /// <summary>
        /// Always null here; Android returns the window's token while the view is attached.
        /// </summary>
        public OS.IBinder WindowToken => null;
        public event EventHandler Click;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
        public void SetBackgroundDrawable(Drawable d) => Background = d;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        /// <summary>
        /// Focus is not tracked in this stub, so clearing it does nothing.
        /// </summary>
        public void ClearFocus() { }
        public bool Post(Action action) { App.Instrumentation.Post(action); return true; }
        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        /// <summary>
        /// Only the size is kept; Android also records the position relative to the parent.
        /// </summary>
        public virtual void Layout(int l, int t, int r, int b) { Width = r - l; Height = b - t; }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;

        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        internal void DispatchAttached(bool attached)
        {
            if (IsAttachedToWindow == attached) return;
            IsAttachedToWindow = attached;
            if (attached) OnAttachedToWindow(); else OnDetachedFromWindow();
            if (this is ViewGroup g) foreach (var c in g.Children) c.DispatchAttached(attached);
        }

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root, root != null);

        sealed class ColorDrawable : Drawable { internal ColorDrawable(Color c) { Color = c; } internal Color Color { get; } }
    }

    public interface IViewParent : Runtime.IJavaObject { }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        internal IList<View> Children => children;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        public void AddView(View child) { children.Add(child); child.Parent = this; if (IsAttachedToWindow) child.DispatchAttached(true); }
        public void RemoveView(View child) { if (children.Remove(child)) { child.Parent = null; child.DispatchAttached(false); } }
        public void RemoveAllViews() { foreach (var c in children.ToList()) RemoveView(c); }
        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    /// <summary>Builds the views of a layout of the app (embedded in its assembly as layout/NAME.xml): one widget per element, ids from the Resource class.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = ResourceTable.Name(resource);
            var stream = name?.type == "layout" ? ResourceTable.Assembly.GetManifestResourceStream($"layout/{name.Value.name}.xml") : null;
            if (stream == null) throw new Resources.NotFoundException(resource);
            View view;
            using (stream) view = Create(XDocument.Load(stream).Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Create(XElement e)
        {
            var tag = e.Name.LocalName;
            var type = typeof(View).Assembly.GetType(tag.Contains(".") ? tag : "Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag)
                ?? throw new InvalidOperationException("Binary XML: Error inflating class " + tag);
            var view = (View)Activator.CreateInstance(type, context);
            // Only android:id is read; Android also applies the element's other attributes, such
            // as text and layout parameters, which are dropped here.
            var id = (string)e.Attribute(android + "id");
            if (id != null) view.Id = ResourceTable.Id("id", id.Substring(id.IndexOf('/') + 1));
            foreach (var child in e.Elements()) ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }

    public class ImageView : View
    {
        public enum ScaleType { CenterInside }
        public ImageView(Context context) : base(context) { }
        public Drawable Drawable { get; private set; }
        public ScaleType ImageScaleType { get; private set; }
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Context.Resources.GetDrawable(resId);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
        public int CurrentTextColor { get; private set; }
        public bool SingleLine { get; private set; }
        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;
        public void SetTextColor(Color color) => CurrentTextColor = (int)color;
    }

    public class CompoundButton : TextView
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton { public Switch(Context context) : base(context) { } }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    /// <summary>Shows no page: it keeps the URL it loads and tells its client the page has finished.</summary>
    public class WebView : Views.View
    {
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public WebViewClient WebViewClient { get; private set; }
        public void LoadUrl(string url) { Url = url; WebViewClient?.OnPageFinished(this, url); }
        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        /// <summary>The user follows a link on the page: the client may take it, else the view loads it.</summary>
        public void ClickLink(string url) { if (WebViewClient?.ShouldOverrideUrlLoading(this, url) != true) LoadUrl(url); }
    }
}

namespace Android.Support.V4.Util
{
    /// <summary>Keeps entries up to maxSize (as measured by SizeOf), dropping the least recently used first.</summary>
    public class LruCache : Java.Lang.Object
    {
        readonly int maxSize;
        readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> order = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        readonly Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>> map = new Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>>();
        int size;

        public LruCache(int maxSize) { this.maxSize = maxSize; }
        protected virtual int SizeOf(Java.Lang.Object key, Java.Lang.Object value) => 1;

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (map)
            {
                if (!map.TryGetValue(key, out var node)) return null;
                order.Remove(node); order.AddFirst(node);
                return node.Value.Value;
            }
        }

        /// <summary>
        /// Android's LruCache throws for a null key or value; this stub stores a null value.
        /// </summary>
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            lock (map)
            {
                Java.Lang.Object previous = null;
                if (map.TryGetValue(key, out var old)) { previous = old.Value.Value; size -= SizeOf(key, previous); order.Remove(old); }
                map[key] = order.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                size += SizeOf(key, value);
                while (size > maxSize && order.Count > 0)
                {
                    var last = order.Last.Value;
                    // Android also calls entryRemoved for each evicted or replaced entry; no such
                    // hook runs here.
                    order.RemoveLast(); map.Remove(last.Key); size -= SizeOf(last.Key, last.Value);
                }
                return previous;
            }
        }
    }
}

namespace Android.Support.V4.Content.Res
{
    public static class ResourcesCompat
    {
        /// <summary>
        /// The theme is ignored in this stub; Android uses it to resolve themed attributes of the
        /// drawable.
        /// </summary>
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id);
    }
}
