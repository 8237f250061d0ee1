/*
 * Wraps a Java KML track, a KmlLineString subtype, so C# code can build one from managed
 * collections and read back its property map and timestamp list through JNI. The constructor
 * converts three lists and a string dictionary into Java ArrayList and HashMap local references,
 * creates the Java object with them and frees those references afterwards. The getters use the
 * same lazy method-ID caching and virtual or non-virtual dispatch as KmlStyle. Their n_ callbacks
 * let Java reach managed overrides.
 */
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Double = Java.Lang.Double;
using Long = Java.Lang.Long;

namespace Android.Gms.Maps.Utils.Data.Kml
{
    /// <summary>
    /// Binds to the existing Java class, so no Java callable wrapper is generated for this type.
    /// </summary>
    [Register("com/google/maps/android/data/kml/KmlTrack", DoNotGenerateAcw = true)]
    public class KmlTrack : KmlLineString
    {
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Cached ID of the four-argument Java constructor. It is used only when the runtime type
        /// is exactly KmlTrack.
        /// </summary>
        private static IntPtr id_ctor_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_HashMap_;
        private static Delegate cb_getProperties;
        private static IntPtr id_getProperties;
        private static Delegate cb_getTimestamps;
        private static IntPtr id_getTimestamps;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("com/google/maps/android/data/kml/KmlTrack", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(KmlTrack); }
        }

        /// <summary>
        /// Wraps an existing Java track reference, with transfer deciding who owns it.
        /// </summary>
        protected KmlTrack(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps to the Java constructor taking three ArrayLists and a HashMap. p0 (LatLng), p1
        /// (Double), p2 (Long) and p3 (string map) fill those slots in that order.
        /// </summary>
        [Register(".ctor", "(Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/HashMap;)V", "")]
        public KmlTrack(IList<LatLng> p0, IList<Double> p1, IList<Long> p2, IDictionary<string, string> p3)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base constructor is given IntPtr.Zero, so normally there is no handle yet. If a
            // Java peer is already attached, the method returns without creating a second Java
            // object.
            if (Handle != IntPtr.Zero)
                return;

            // Each collection becomes a new local JNI reference, and all four are deleted in the
            // finally block.
            var __a = JavaList<LatLng>.ToLocalJniHandle(p0);
            var __a1 = JavaList<Double>.ToLocalJniHandle(p1);
            var __a2 = JavaList<Long>.ToLocalJniHandle(p2);
            var __a3 = JavaDictionary<string, string>.ToLocalJniHandle(p3);
            try
            {
                var __args = new JValue[4];
                __args[0] = new JValue(__a);
                __args[1] = new JValue(__a1);
                __args[2] = new JValue(__a2);
                __args[3] = new JValue(__a3);
                // For a managed subclass, creating the instance from GetType() makes the Java
                // object belong to the subclass's own Java class, so its overrides are reachable.
                if (GetType() != typeof(KmlTrack))
                {
                    SetHandle(
                        JNIEnv.StartCreateInstance(GetType(), "(Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/HashMap;)V",
                            __args), JniHandleOwnership.TransferLocalRef);
                    // StartCreateInstance allocates the object, and FinishCreateInstance then runs
                    // the constructor with the same four arguments.
                    JNIEnv.FinishCreateInstance(Handle,
                        "(Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/HashMap;)V", __args);
                    return;
                }

                // For the exact type, the constructor is looked up once on the KmlTrack class and
                // cached.
                if (id_ctor_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_HashMap_ == IntPtr.Zero)
                    id_ctor_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_HashMap_ =
                        JNIEnv.GetMethodID(class_ref, "<init>",
                            "(Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/ArrayList;Ljava/util/HashMap;)V");
                SetHandle(
                    JNIEnv.StartCreateInstance(class_ref, id_ctor_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_HashMap_,
                        __args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref,
                    id_ctor_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_ArrayList_Ljava_util_HashMap_, __args);
            }
            finally
            {
                // Frees the four local references whether or not construction succeeded.
                JNIEnv.DeleteLocalRef(__a);
                JNIEnv.DeleteLocalRef(__a1);
                JNIEnv.DeleteLocalRef(__a2);
                JNIEnv.DeleteLocalRef(__a3);
                // Keeps the managed collections reachable until conversion and the JNI calls have
                // finished.
                GC.KeepAlive(p0);
                GC.KeepAlive(p1);
                GC.KeepAlive(p2);
                GC.KeepAlive(p3);
            }
        }

        private static Delegate GetGetPropertiesHandler()
        {
            if (cb_getProperties == null)
                cb_getProperties = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetProperties);
            return cb_getProperties;
        }

        /// <summary>
        /// Java calls this for a managed subclass. It converts the overridden dictionary into a new
        /// HashMap local reference.
        /// </summary>
        private static IntPtr n_GetProperties(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaDictionary<string, string>.ToLocalJniHandle(__this.Properties);
        }

        public virtual IDictionary<string, string> Properties
        {
            [Register("getProperties", "()Ljava/util/HashMap;", "GetGetPropertiesHandler")]
            get
            {
                if (id_getProperties == IntPtr.Zero)
                    id_getProperties = JNIEnv.GetMethodID(class_ref, "getProperties", "()Ljava/util/HashMap;");

                // Virtual call for the exact type, otherwise a non-virtual call to the Java class.
                // The result is a managed dictionary view that owns the returned reference.
                if (GetType() == ThresholdType)
                    return JavaDictionary<string, string>.FromJniHandle(
                        JNIEnv.CallObjectMethod(Handle, id_getProperties), JniHandleOwnership.TransferLocalRef);
                return JavaDictionary<string, string>.FromJniHandle(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getProperties", "()Ljava/util/HashMap;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetGetTimestampsHandler()
        {
            if (cb_getTimestamps == null)
                cb_getTimestamps = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetTimestamps);
            return cb_getTimestamps;
        }

        /// <summary>
        /// Returns the managed timestamp list to Java as a new ArrayList local reference.
        /// </summary>
        private static IntPtr n_GetTimestamps(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlTrack>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaList<Long>.ToLocalJniHandle(__this.Timestamps);
        }

        public virtual IList<Long> Timestamps
        {
            [Register("getTimestamps", "()Ljava/util/ArrayList;", "GetGetTimestampsHandler")]
            get
            {
                if (id_getTimestamps == IntPtr.Zero)
                    id_getTimestamps = JNIEnv.GetMethodID(class_ref, "getTimestamps", "()Ljava/util/ArrayList;");

                // Wraps the returned ArrayList as a managed list of Java Long values, taking
                // ownership of the local reference on either dispatch path.
                if (GetType() == ThresholdType)
                    return JavaList<Long>.FromJniHandle(
                        JNIEnv.CallObjectMethod(Handle, id_getTimestamps), JniHandleOwnership.TransferLocalRef);
                return JavaList<Long>.FromJniHandle(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getTimestamps", "()Ljava/util/ArrayList;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
