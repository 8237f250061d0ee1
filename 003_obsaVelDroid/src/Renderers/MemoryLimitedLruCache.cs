/*
 * An LRU cache that weighs each entry by its bitmap's byte count in kilobytes, read through a JNI
 * call to Bitmap.getByteCount. The capacity passed to the constructor is therefore a kilobyte
 * budget.
 */
using Android.Graphics;
using Android.Support.V4.Util;
using static Android.Runtime.JNIEnv;

namespace obsaVel.Droid.Renderers
{
    public class MemoryLimitedLruCache : LruCache
    {
        public MemoryLimitedLruCache(int size) :base(size)
        {
        }

        /// <summary>
        /// Each value must be an Android Bitmap, since its handle is used to call getByteCount.
        /// </summary>
        protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value)
        {
            var classRef = FindClass("android/graphics/Bitmap");
            var method = GetMethodID(classRef, "getByteCount", "()I");
            // FindClass hands out a global reference, released here; the method id stays valid.
            DeleteGlobalRef(classRef);

            var bitmapSize = CallIntMethod(value.Handle, method);

            // Integer division rounds down. For example, a 100×100 RGB_565 bitmap is 20000 bytes
            // and weighs 19, while a bitmap under 1024 bytes weighs 0.
            return bitmapSize / 1024;
        }
    }
}
