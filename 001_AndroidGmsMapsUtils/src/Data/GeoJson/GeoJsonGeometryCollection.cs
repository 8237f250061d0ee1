/*
 * Wraps a Java GeoJSON geometry collection so managed code can build one from a list of geometries
 * and read back its geometries and its type string. Each Java method ID is looked up on first use
 * and kept in a static field. The class handle is cached through class_ref. When the instance is
 * exactly this type, calls go through a virtual JNI call. For a managed subclass they make a
 * nonvirtual call to this class's Java implementation, so an override can reach the Java method
 * instead of itself. The n_ callbacks, tied in through the handler names in the Register
 * attributes, route Java calls of the getters back into the managed properties.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Data.GeoJson
{
    [Register(JavaClassName, DoNotGenerateAcw = true)]
    public class GeoJsonGeometryCollection : MultiGeometry
    {
        const string JavaClassName = "com/google/maps/android/data/geojson/GeoJsonGeometryCollection";
        const string CtorSignature = "(Ljava/util/List;)V";
        const string GetGeometriesSignature = "()Ljava/util/List;";
        const string GetTypeSignature = "()Ljava/lang/String;";

        internal static IntPtr java_class_handle;
        static IntPtr id_ctor_Ljava_util_List_;
        static Delegate cb_getGeometries;
        static IntPtr id_getGeometries;
        static Delegate cb_getType;
        static IntPtr id_getType;

        internal static IntPtr class_ref => JNIEnv.FindClass(JavaClassName, ref java_class_handle);

        protected override IntPtr ThresholdClass => class_ref;

        protected override System.Type ThresholdType => typeof(GeoJsonGeometryCollection);

        /// <summary>
        /// The runtime uses this to wrap an existing Java object, and transfer decides whether the
        /// wrapper takes over that reference.
        /// </summary>
        protected GeoJsonGeometryCollection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", CtorSignature, "")]
        public GeoJsonGeometryCollection(IList<IGeometry> geometry) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound, so creating a second
            // instance must be skipped.
            if (Handle != IntPtr.Zero)
                return;

            // The managed list becomes a Java list local reference. The finally block deletes it
            // after construction, and KeepAlive keeps geometry reachable until then.
            var nativeGeometry = JavaList<IGeometry>.ToLocalJniHandle(geometry);
            try
            {
                var args = new[] { new JValue(nativeGeometry) };
                // A managed subclass needs its own Java peer, so it is created from the runtime
                // type rather than from the cached constructor ID.
                if (GetType() != typeof(GeoJsonGeometryCollection))
                {
                    SetHandle(JNIEnv.StartCreateInstance(GetType(), CtorSignature, args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, CtorSignature, args);
                    return;
                }

                // The constructor ID is resolved once and reused by every later instance of
                // exactly this type.
                if (id_ctor_Ljava_util_List_ == IntPtr.Zero)
                    id_ctor_Ljava_util_List_ = JNIEnv.GetMethodID(class_ref, "<init>", CtorSignature);
                SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Ljava_util_List_, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Ljava_util_List_, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeGeometry);
                GC.KeepAlive(geometry);
            }
        }

        static Delegate GetGetGeometriesHandler()
        {
            if (cb_getGeometries == null)
                cb_getGeometries = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetGeometries);
            return cb_getGeometries;
        }

        /// <summary>
        /// Java reaches this when getGeometries runs on a managed subclass peer. The managed list
        /// is converted to a new local reference that Java receives.
        /// </summary>
        static IntPtr n_GetGeometries(IntPtr jnienv, IntPtr native__this)
        {
            var collection = Java.Lang.Object.GetObject<GeoJsonGeometryCollection>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaList<IGeometry>.ToLocalJniHandle(collection.Geometries);
        }

        public virtual IList<IGeometry> Geometries
        {
            [Register("getGeometries", GetGeometriesSignature, "GetGetGeometriesHandler")]
            get
            {
                if (id_getGeometries == IntPtr.Zero)
                    id_getGeometries = JNIEnv.GetMethodID(class_ref, "getGeometries", GetGeometriesSignature);

                // A subclass takes the nonvirtual path, because a virtual call could dispatch back
                // into its managed override and loop.
                var result = GetType() == ThresholdType
                    ? JNIEnv.CallObjectMethod(Handle, id_getGeometries)
                    : JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getGeometries", GetGeometriesSignature));
                // TransferLocalRef hands the returned local reference to the resulting wrapper,
                // which becomes responsible for freeing it.
                return JavaList<IGeometry>.FromJniHandle(result, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetTypeHandler()
        {
            if (cb_getType == null)
                cb_getType = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetType);
            return cb_getType;
        }

        static IntPtr n_GetType(IntPtr jnienv, IntPtr native__this)
        {
            var collection = Java.Lang.Object.GetObject<GeoJsonGeometryCollection>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(collection.Type);
        }

        public virtual string Type
        {
            [Register("getType", GetTypeSignature, "GetGetTypeHandler")]
            get
            {
                if (id_getType == IntPtr.Zero)
                    id_getType = JNIEnv.GetMethodID(class_ref, "getType", GetTypeSignature);

                var result = GetType() == ThresholdType
                    ? JNIEnv.CallObjectMethod(Handle, id_getType)
                    : JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getType", GetTypeSignature));
                // The Java string's local reference is handed over and released once it is copied
                // into a managed string.
                return JNIEnv.GetString(result, JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
