/*
 * Exposes the Java class com/google/maps/android/PolyUtil to C# as static methods that call into
 * it through JNI. The wrappers share one path. On first use each one looks up and caches the Java
 * static method ID. It turns managed list or string arguments into temporary JNI local references
 * and packs every argument into a stack-allocated JValue array in signature order. It makes the
 * call, releases the temporaries in a finally block, and then keeps the managed argument objects
 * reachable until the call has returned. The only shared state is static: the class handle behind
 * class_ref and one cached method ID per overload, each filled lazily.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Gms.Maps.Model;
namespace Android.Gms.Maps.Utils
{
    /// <summary>
    /// Binds this managed type to the named Java class. DoNotGenerateAcw tells the build not to
    /// generate a Java wrapper class for it, because the Java class already exists.
    /// </summary>
    [Register("com/google/maps/android/PolyUtil", DoNotGenerateAcw = true)]
    public class PolyUtil : Java.Lang.Object
    {
        /// <summary>
        /// These two overrides tell the Java.Lang.Object base which managed type and which Java
        /// class this binding stands for.
        /// </summary>
        protected override System.Type ThresholdType => typeof(PolyUtil);
        protected override IntPtr ThresholdClass => PolyUtil.class_ref;

        /// <summary>
        /// Used when an existing Java reference has to be wrapped. The transfer value decides
        /// whether the new object takes over javaReference or makes its own reference to it.
        /// </summary>
        protected PolyUtil(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /// <summary>
        /// The string is the JNI signature: a LatLng, a java.util.List and a boolean in, a boolean
        /// out. It must match the string passed to GetStaticMethodID below, character for
        /// character.
        /// </summary>
        [Register("containsLocation", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
        public static unsafe bool ContainsLocation(LatLng p0, IList<LatLng> p1, bool p2)
        {
            // The method ID is looked up once and stored in a static field, so later calls skip
            // the reflective JNI lookup. The field stays IntPtr.Zero until the first call.
            if (id_containsLocation_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z == IntPtr.Zero)
                id_containsLocation_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z = JNIEnv.GetStaticMethodID(class_ref, "containsLocation", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z");
            // Builds a Java list from p1 and returns it as a local reference. Local references are
            // a limited per-thread resource, so the finally block below must free it, including
            // when this wrapper is called in a loop.
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            bool __rm;
            try
            {
                // The array lives on the stack for this call only. Its three slots follow the
                // order of the parameters in the JNI signature.
                JValue* __args = stackalloc JValue[3];
                // A JValue built from a Java-backed object such as LatLng carries that object's
                // existing handle. No new reference is created, so there is nothing extra to
                // delete.
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                // This call blocks until the Java method returns. A Java exception thrown here
                // still runs the finally block before it leaves this method.
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_containsLocation_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z, __args);
            }
            finally
            {
                // Runs on success and on failure alike, so the temporary list reference is never
                // leaked.
                JNIEnv.DeleteLocalRef(native_p1);
            }
            // Without these calls, p0 and p1 could be collected as soon as their handles were read
            // into __args, even though the native call was still using them.
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Takes the point as two separate doubles rather than a LatLng. Only the list needs
        /// converting and keeping alive, and the array has four slots in signature order (D, D,
        /// List, Z).
        /// </summary>
        [Register("containsLocation", "(DDLjava/util/List;Z)Z", "")]
        public static unsafe bool ContainsLocation(double p0, double p1, IList<LatLng> p2, bool p3)
        {
            if (id_containsLocation_DDLjava_util_List_Z == IntPtr.Zero)
                id_containsLocation_DDLjava_util_List_Z = JNIEnv.GetStaticMethodID(class_ref, "containsLocation", "(DDLjava/util/List;Z)Z");
            IntPtr native_p2 = JavaList<LatLng>.ToLocalJniHandle(p2);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(p1);
                __args[2] = new JValue(native_p2);
                __args[3] = new JValue(p3);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_containsLocation_DDLjava_util_List_Z, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p2);
            }
            GC.KeepAlive(p2);
            return __rm;
        }

        [Register("decode", "(Ljava/lang/String;)Ljava/util/List;", "")]
        public static unsafe IList<LatLng> Decode(string p0)
        {
            if (id_decode_Ljava_lang_String_ == IntPtr.Zero)
                id_decode_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "decode", "(Ljava/lang/String;)Ljava/util/List;");
            // Copies the managed string into a new Java string local reference, which the finally
            // block deletes once the call is over.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                // TransferLocalRef hands the returned local reference to the JavaList wrapper, so
                // it is not deleted here. The finally block still runs after this return and frees
                // only native_p0.
                var __rm = JavaList<LatLng>.FromJniHandle(JNIEnv.CallStaticObjectMethod(class_ref, id_decode_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
                return __rm;
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

        /// <summary>
        /// All three arguments are LatLng objects that pass their own handles, so no temporary
        /// references are created and nothing needs releasing afterwards.
        /// </summary>
        [Register("distanceToLine", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D", "")]
        public static unsafe double DistanceToLine(LatLng p0, LatLng p1, LatLng p2)
        {
            if (id_distanceToLine_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_ == IntPtr.Zero)
                id_distanceToLine_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_ = JNIEnv.GetStaticMethodID(class_ref, "distanceToLine", "(Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;Lcom/google/android/gms/maps/model/LatLng;)D");
            double __rm;
            try
            {
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(p1);
                __args[2] = new JValue(p2);
                // CallStaticDoubleMethod is chosen to match the trailing D in the signature. A JNI
                // call variant whose return type disagrees with the Java method would read the
                // wrong result.
                __rm = JNIEnv.CallStaticDoubleMethod(class_ref, id_distanceToLine_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_, __args);
            }
            finally
            {
            }
            // Keeps all three LatLng wrappers alive until the call has finished with their
            // handles.
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            GC.KeepAlive(p2);
            return __rm;
        }

        /// <summary>
        /// Sends one list and gets back a Java string.
        /// </summary>
        [Register("encode", "(Ljava/util/List;)Ljava/lang/String;", "")]
        public static unsafe string Encode(IList<LatLng> p0)
        {
            if (id_encode_Ljava_util_List_ == IntPtr.Zero)
                id_encode_Ljava_util_List_ = JNIEnv.GetStaticMethodID(class_ref, "encode", "(Ljava/util/List;)Ljava/lang/String;");
            IntPtr native_p0 = JavaList<LatLng>.ToLocalJniHandle(p0);
            string __rm;
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                // GetString copies the returned Java string into a managed string.
                // TransferLocalRef makes it release that returned local reference as well, so only
                // native_p0 is left for the finally block.
                __rm = JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_encode_Ljava_util_List_, __args), JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p0);
            }
            GC.KeepAlive(p0);
            return __rm;
        }

        /// <summary>
        /// Takes a single list argument and gets back a boolean, with the same convert, call and
        /// release pattern as the other list wrappers.
        /// </summary>
        [Register("isClosedPolygon", "(Ljava/util/List;)Z", "")]
        public static unsafe bool IsClosedPolygon(IList<LatLng> p0)
        {
            if (id_isClosedPolygon_Ljava_util_List_ == IntPtr.Zero)
                id_isClosedPolygon_Ljava_util_List_ = JNIEnv.GetStaticMethodID(class_ref, "isClosedPolygon", "(Ljava/util/List;)Z");
            IntPtr native_p0 = JavaList<LatLng>.ToLocalJniHandle(p0);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_isClosedPolygon_Ljava_util_List_, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p0);
            }
            GC.KeepAlive(p0);
            return __rm;
        }

        /// <summary>
        /// This overload and the one below call two different Java overloads. Their signatures end
        /// in Z and ZD, so each needs its own cached ID field.
        /// </summary>
        [Register("isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
        public static unsafe bool IsLocationOnEdge(LatLng p0, IList<LatLng> p1, bool p2)
        {
            if (id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z == IntPtr.Zero)
                id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z = JNIEnv.GetStaticMethodID(class_ref, "isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Same as the three-argument overload, plus the double p3 appended as the fourth JNI
        /// argument, which matches the D at the end of the signature.
        /// </summary>
        [Register("isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", "")]
        public static unsafe bool IsLocationOnEdge(LatLng p0, IList<LatLng> p1, bool p2, double p3)
        {
            if (id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD == IntPtr.Zero)
                id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD = JNIEnv.GetStaticMethodID(class_ref, "isLocationOnEdge", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                // The double goes last because the signature lists it after the boolean. Swapping
                // the order of slots would pass values to the wrong Java parameters.
                __args[3] = new JValue(p3);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Follows the same layout as IsLocationOnEdge: a LatLng, a list converted to a temporary
        /// Java list, and a boolean.
        /// </summary>
        [Register("isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z", "")]
        public static unsafe bool IsLocationOnPath(LatLng p0, IList<LatLng> p1, bool p2)
        {
            if (id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z == IntPtr.Zero)
                id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z = JNIEnv.GetStaticMethodID(class_ref, "isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)Z");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// The extra double p3 selects the Java overload whose signature ends in ZD. It has its own
        /// ID field, separate from the three-argument version.
        /// </summary>
        [Register("isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z", "")]
        public static unsafe bool IsLocationOnPath(LatLng p0, IList<LatLng> p1, bool p2, double p3)
        {
            if (id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD == IntPtr.Zero)
                id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD = JNIEnv.GetStaticMethodID(class_ref, "isLocationOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)Z");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            bool __rm;
            try
            {
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                __args[3] = new JValue(p3);
                __rm = JNIEnv.CallStaticBooleanMethod(class_ref, id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Returns a Java int, so the call goes through CallStaticIntMethod. The value is handed
        /// back to the caller unchanged.
        /// </summary>
        [Register("locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)I", "")]
        public static unsafe int LocationIndexOnPath(LatLng p0, IList<LatLng> p1, bool p2)
        {
            if (id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z == IntPtr.Zero)
                id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z = JNIEnv.GetStaticMethodID(class_ref, "locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;Z)I");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            int __rm;
            try
            {
                JValue* __args = stackalloc JValue[3];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                __rm = JNIEnv.CallStaticIntMethod(class_ref, id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Four-argument variant. p3 is passed as the trailing double in signature order.
        /// </summary>
        [Register("locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)I", "")]
        public static unsafe int LocationIndexOnPath(LatLng p0, IList<LatLng> p1, bool p2, double p3)
        {
            if (id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD == IntPtr.Zero)
                id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD = JNIEnv.GetStaticMethodID(class_ref, "locationIndexOnPath", "(Lcom/google/android/gms/maps/model/LatLng;Ljava/util/List;ZD)I");
            IntPtr native_p1 = JavaList<LatLng>.ToLocalJniHandle(p1);
            int __rm;
            try
            {
                JValue* __args = stackalloc JValue[4];
                __args[0] = new JValue(p0);
                __args[1] = new JValue(native_p1);
                __args[2] = new JValue(p2);
                __args[3] = new JValue(p3);
                __rm = JNIEnv.CallStaticIntMethod(class_ref, id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            return __rm;
        }

        /// <summary>
        /// Sends a list and a double and gets back a new Java list, which is then wrapped for C#.
        /// </summary>
        [Register("simplify", "(Ljava/util/List;D)Ljava/util/List;", "")]
        public static unsafe IList<LatLng> Simplify(IList<LatLng> p0, double p1)
        {
            if (id_simplify_Ljava_util_List_D == IntPtr.Zero)
                id_simplify_Ljava_util_List_D = JNIEnv.GetStaticMethodID(class_ref, "simplify", "(Ljava/util/List;D)Ljava/util/List;");
            IntPtr native_p0 = JavaList<LatLng>.ToLocalJniHandle(p0);
            IList<LatLng> __rm;
            try
            {
                JValue* __args = stackalloc JValue[2];
                __args[0] = new JValue(native_p0);
                __args[1] = new JValue(p1);
                // The returned list is wrapped with TransferLocalRef, so the JavaList owns that
                // reference. The caller receives an IList backed by the Java list rather than a
                // copy.
                __rm = JavaList<LatLng>.FromJniHandle(JNIEnv.CallStaticObjectMethod(class_ref, id_simplify_Ljava_util_List_D, __args), JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Frees only the input list's temporary reference. The result's reference now
                // belongs to __rm.
                JNIEnv.DeleteLocalRef(native_p0);
            }
            GC.KeepAlive(p0);
            return __rm;
        }

        /// <summary>
        /// Holds the class reference that FindClass stores here on first lookup. The new modifier
        /// hides the member of the same name inherited from Java.Lang.Object.
        /// </summary>
        internal static new IntPtr java_class_handle;
        /// <summary>
        /// Every wrapper passes this to JNI as the class for the static call. On the first read
        /// FindClass fills java_class_handle, and later reads reuse what is stored there.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return JNIEnv.FindClass("com/google/maps/android/PolyUtil", ref java_class_handle);
            }
        }

        /// <summary>
        /// Each field caches the method ID for the overload whose name and JNI signature it spells
        /// out. Each stays IntPtr.Zero until its wrapper first runs, and no wrapper ever resets it.
        /// </summary>
        private static IntPtr id_containsLocation_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z;
        private static IntPtr id_containsLocation_DDLjava_util_List_Z;
        private static IntPtr id_decode_Ljava_lang_String_;
        private static IntPtr id_distanceToLine_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_Lcom_google_android_gms_maps_model_LatLng_;
        private static IntPtr id_encode_Ljava_util_List_;
        private static IntPtr id_isClosedPolygon_Ljava_util_List_;
        private static IntPtr id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z;
        private static IntPtr id_isLocationOnEdge_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD;
        private static IntPtr id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z;
        private static IntPtr id_isLocationOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD;
        private static IntPtr id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_Z;
        private static IntPtr id_locationIndexOnPath_Lcom_google_android_gms_maps_model_LatLng_Ljava_util_List_ZD;
        /// <summary>
        /// Used only by Simplify. Like the other ID fields, it must be renamed together with its
        /// signature string if that signature ever changes, so overloads never share a slot.
        /// </summary>
        private static IntPtr id_simplify_Ljava_util_List_D;
    }
}
