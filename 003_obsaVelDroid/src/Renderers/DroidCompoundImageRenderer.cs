/*
 * Shows a CompoundImage as a single picture made by drawing a list of drawable resources, named in
 * the element's Images, on top of each other. Loading runs as a background task whose cancellation
 * token comes from LifeCycleTCS. That source is cancelled on detach and replaced when the element
 * is first set or when the view attaches again with no picture shown. The nested
 * DrawableCacheHelper decodes each resource once into a process-wide LRU cache sized to a quarter
 * of the maximum memory. It then layers the bitmaps, and the result is posted back to the image
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using obsaVel.Droid.Extensions;
using obsaVel.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CompoundImage), typeof(obsaVel.Droid.Renderers.DroidCompoundImageRenderer))]

namespace obsaVel.Droid.Renderers
{
    public class DroidCompoundImageRenderer : Xamarin.Forms.Platform.Android.ImageRenderer
    {
        /// <summary>
        /// Each load captures this source's token when it starts, so a detach cancels loads already
        /// running, and a fresh source is created before the next load.
        /// </summary>
        CancellationTokenSource LifeCycleTCS;

        public DroidCompoundImageRenderer(Context context) : base(context)
        {

        }

        CompoundImage MyElement => Element as CompoundImage;

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            // Loads only when an element is first assigned; a swap from one element to another
            // does not load here.
            if (e.NewElement != null && e.OldElement == null)
            {
                if (LifeCycleTCS == null || LifeCycleTCS.IsCancellationRequested)
                    LifeCycleTCS = new CancellationTokenSource();

                LoadImages(MyElement?.Images?.ToList(), LifeCycleTCS.Token);
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            Log.Error("obsaVel", "Attached to window");

            // An empty Drawable means no picture was ever set, for example because an earlier load
            // was cancelled by a detach, so loading starts again.
            if (Control !=null && Control.Drawable == null)
            {
                Log.Error("obsaVel", "Cargando imagenes pendientes");
                // A detach cancelled the source, so a new one is made for the restarted load.
                if (LifeCycleTCS == null || LifeCycleTCS.IsCancellationRequested)
                    LifeCycleTCS = new CancellationTokenSource();
                LoadImages(MyElement?.Images?.ToList(), LifeCycleTCS.Token);
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // Cancelling here makes a composition still in progress throw when it checks its
            // token, so its result is never posted to a detached view.
            LifeCycleTCS?.Cancel();
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// Returns at once when there are no names or no native control. Otherwise it drops null
        /// names, composes the picture on a thread-pool thread and posts it to the view. The token
        /// is also given to Task.Run, so a load cancelled before it starts never runs.
        /// </summary>
        void LoadImages(List<string> images, CancellationToken cancellationToken)
        {
            if (images == null || Control == null)
            {
                Log.Error("obsaVel", "no hay imagenes que pintar");
                return;
            }

            Task.Run(() =>
            {
                Log.Error("obsaVel", "inicio carga imagenes");
                images = images.Where(x => x != null)?.ToList();

                if (images == null || images.Count == 0)
                {
                    Log.Error("obsaVel", "no hay imagenes que pintar");
                    return;
                }

                Log.Error("obsaVel", $"imagenes para composicion: {images.Count}");

                try
                {
                    var drawable = DrawableCacheHelper.GetDrawableForElement(Context,
                        this.Control.Width,
                        this.Control.Height,
                        MyElement.guid,
                        images);
                    // Checked only after composing, so cancellation discards the finished picture
                    // rather than stopping the work. The resulting OperationCanceledException is
                    // caught and logged below.
                    cancellationToken.ThrowIfCancellationRequested();

                    if (drawable != null)
                    {
                        // Post runs the assignment on the view's UI thread, since this code runs
                        // on a background thread.
                        Control?.Post(() =>
                        {
                            Log.Error("obsaVel", "drawable agregado");
                            Control?.SetImageDrawable(drawable);
                        });
                    }
                    else
                    {
                        Log.Error("obsaVel", "drawable is null");
                    }
                }
                catch (Exception e)
                {
                    Log.Error("obsaVel", "Error en la carga:" + e.Message);
                }
            }, cancellationToken);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CompoundImage.ImagesProperty.PropertyName)
            {
                // Reloads with the token of the current source whenever the Images list is
                // replaced.
                LoadImages(MyElement?.Images?.ToList(),LifeCycleTCS.Token);
                return;
            }
        }

        /// <summary>
        /// Its static fields are shared by every renderer instance and last for the life of the
        /// process.
        /// </summary>
        public static class DrawableCacheHelper
        {
            private static Dictionary<string, Drawable> _drawablesDictionary;
            static Dictionary<string, string> _imagesDirDictionary;
            static MemoryLimitedLruCache _memoryCache;

            public static Drawable GetDrawableForElement(Context context, int width, int height,
                string guid,
                List<string> images)
            {
                return GetCompounDrawable(context, width, height, images);
            }

            /// <summary>
            /// Creates the cache only once. Sizes are in KB to match MemoryLimitedLruCache.SizeOf.
            /// For example, a maximum memory of 256 MB is 262144 KB, which gives a 65536 KB cache.
            /// </summary>
            private static void InitCache()
            {
                if (_memoryCache != null)
                {
                    return;
                }

                var maxMemory = (int) (Java.Lang.Runtime.GetRuntime().MaxMemory() / 1024);

                // Use 1/4th of the available memory for this memory cache.
                var cacheSize = maxMemory / 4;

                _memoryCache = new MemoryLimitedLruCache(cacheSize);
            }

            /// <summary>
            /// Returns the cached bitmap for a resource name, or decodes it as RGB_565 (two bytes
            /// per pixel, no alpha) and caches it under that name. InitCache must have run first.
            /// </summary>
            static Bitmap GetBitmap(Context context, string name)
            {
                var resourceId = context.GetResourceIdentifierByName(name);

                var fromCacheBitmap = _memoryCache.Get(name);

                if (fromCacheBitmap != null)
                {
                    return (Bitmap) fromCacheBitmap;
                }

                var options = new Android.Graphics.BitmapFactory.Options
                {
                    InJustDecodeBounds = false,
                    InPreferredConfig = Bitmap.Config.Rgb565,
                    InDither = true,
                };

                var bitmap = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, resourceId, options);

                _memoryCache.Put(name, bitmap);

                return bitmap;
            }

            /// <summary>
            /// Returns null for no names. The first image sets the canvas size and pixel config;
            /// the width and height arguments are not used for this. Each image is drawn at the
            /// top-left corner in list order, so later names paint over earlier ones.
            /// </summary>
            static Bitmap GetLayeredBitmap(Context context, int width, int height, IList<string> images)
            {
                if (images == null || images.Count == 0)
                {
                    return null;
                }

                InitCache();

                var bTemp = GetBitmap(context, images[0]);

                var options = new Android.Graphics.BitmapFactory.Options
                {
                    InJustDecodeBounds = false,
                    InPreferredConfig = Bitmap.Config.Rgb565,
                    InDither = true,
                };

                Bitmap bitmap = null;
                Canvas canvas = null;

                for (var i = 0; i < images.Count; i++)
                {
                    var imageName = images[i];
                    var image = GetBitmap(context, imageName);

                    if (i == 0)
                    {
                        bitmap = Bitmap.CreateBitmap(image.Width, image.Height, image.GetConfig());
                        canvas = new Canvas(bitmap);
                    }

                    canvas.DrawBitmap(image, 0, 0, null);
                }

                return bitmap;
            }

            /// <summary>
            /// Any exception while decoding or drawing makes this return null, which LoadImages
            /// logs as a null drawable.
            /// </summary>
            static Drawable GetCompounDrawable(Context context, int width, int height, List<string> imageNames)
            {
                try
                {
                    var bitmap = GetLayeredBitmap(context, width, height, imageNames);

                    return new BitmapDrawable(bitmap);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }
    }
}
