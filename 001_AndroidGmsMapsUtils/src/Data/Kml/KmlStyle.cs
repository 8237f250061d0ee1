/*
 * Exposes a Java KML style object to C# through JNI. Each property or method calls the matching
 * Java method on the wrapped instance and converts Java maps, strings and map-option objects into
 * managed types. Class handles and method IDs are looked up on first use and kept in static fields
 * shared by every instance. Every member except ComputeRandomColor also has a static handler that
 * builds a delegate, plus an n_ callback that Java invokes to reach a managed override, so calls
 * can run from C# to Java and back. ComputeRandomColor is static and only calls into Java.
 */
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Data.Kml
{
    /// <summary>
    /// Binds this type to the named Java class. DoNotGenerateAcw stops the build from generating a
    /// Java callable wrapper for it, because the Java class already exists.
    /// </summary>
    [Register("com/google/maps/android/data/kml/KmlStyle", DoNotGenerateAcw = true)]
    public class KmlStyle : Style
    {
        /// <summary>
        /// Global reference to the Java class, filled by FindClass through class_ref on first
        /// access and IntPtr.Zero until then.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Each cb_ field holds the delegate its handler builds, so the delegate is created once.
        /// Each id_ field holds a JNI method ID, where IntPtr.Zero means the method has not been
        /// looked up yet.
        /// </summary>
        private static Delegate cb_getBalloonOptions;
        private static IntPtr id_getBalloonOptions;
        private static Delegate cb_hasBalloonStyle;
        private static IntPtr id_hasBalloonStyle;
        private static Delegate cb_hasFill;
        private static IntPtr id_hasFill;
        private static Delegate cb_hasOutline;
        private static IntPtr id_hasOutline;
        private static Delegate cb_getIconUrl;
        private static IntPtr id_getIconUrl;
        private static Delegate cb_isLineRandomColorMode;
        private static IntPtr id_isLineRandomColorMode;
        private static Delegate cb_isPolyRandomColorMode;
        private static IntPtr id_isPolyRandomColorMode;
        private static Delegate cb_getMarkerOptions;
        private static IntPtr id_getMarkerOptions;
        private static Delegate cb_getPolygonOptions;
        private static IntPtr id_getPolygonOptions;
        private static Delegate cb_getPolylineOptions;
        private static IntPtr id_getPolylineOptions;
        /// <summary>
        /// This is the only method ID without a matching delegate, because a static Java method
        /// cannot be overridden from a managed subclass.
        /// </summary>
        private static IntPtr id_computeRandomColor_I;
        private static Delegate cb_isStyleSet_Ljava_lang_String_;
        private static IntPtr id_isStyleSet_Ljava_lang_String_;
        private static Delegate cb_setFill_Z;
        private static IntPtr id_setFill_Z;

        internal static IntPtr class_ref
        {
            // Passing java_class_handle by ref lets FindClass store the handle on the first call
            // and reuse it on later calls.
            get { return JNIEnv.FindClass("com/google/maps/android/data/kml/KmlStyle", ref java_class_handle); }
        }

        /// <summary>
        /// Every member compares the runtime type against ThresholdType. When they differ, it calls
        /// this Java class's own implementation non-virtually.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(KmlStyle); }
        }

        /// <summary>
        /// Wraps an existing Java reference. The transfer argument says whether this wrapper takes
        /// ownership of that reference or leaves it with the caller.
        /// </summary>
        protected KmlStyle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The runtime looks this handler up by the name in the Register attribute below. It does
        /// so when registering natives for a managed subclass that overrides getBalloonOptions.
        /// </summary>
        private static Delegate GetGetBalloonOptionsHandler()
        {
            if (cb_getBalloonOptions == null)
                cb_getBalloonOptions = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetBalloonOptions);
            return cb_getBalloonOptions;
        }

        /// <summary>
        /// Java calls this for a managed subclass. The handle belongs to the JNI caller, so
        /// GetObject must not take ownership (DoNotTransfer).
        /// </summary>
        private static IntPtr n_GetBalloonOptions(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reads the managed property, which may be overridden, and converts the dictionary
            // into a new local HashMap reference that is returned to Java.
            return JavaDictionary<string, string>.ToLocalJniHandle(__this.BalloonOptions);
        }

        public virtual IDictionary<string, string> BalloonOptions
        {
            [Register("getBalloonOptions", "()Ljava/util/HashMap;", "GetGetBalloonOptionsHandler")]
            get
            {
                // The method ID is resolved once and then reused by every instance.
                if (id_getBalloonOptions == IntPtr.Zero)
                    id_getBalloonOptions = JNIEnv.GetMethodID(class_ref, "getBalloonOptions", "()Ljava/util/HashMap;");

                // When the runtime type is exactly KmlStyle, a normal virtual call lets Java
                // dispatch. For a managed subclass, the non-virtual call runs KmlStyle's Java
                // code, so an override that calls base reaches Java instead of looping back
                // through n_GetBalloonOptions.
                if (GetType() == ThresholdType)
                    return JavaDictionary<string, string>.FromJniHandle(
                        JNIEnv.CallObjectMethod(Handle, id_getBalloonOptions), JniHandleOwnership.TransferLocalRef);
                // On this path the method ID is looked up on each call rather than cached.
                // TransferLocalRef makes the wrapper take over and release the returned local
                // reference.
                return JavaDictionary<string, string>.FromJniHandle(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getBalloonOptions", "()Ljava/util/HashMap;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetHasBalloonStyleHandler()
        {
            if (cb_hasBalloonStyle == null)
                cb_hasBalloonStyle = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>) n_HasBalloonStyle);
            return cb_hasBalloonStyle;
        }

        /// <summary>
        /// The Java boolean result goes back unchanged, and no references need freeing.
        /// </summary>
        private static bool n_HasBalloonStyle(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.HasBalloonStyle;
        }

        public virtual bool HasBalloonStyle
        {
            [Register("hasBalloonStyle", "()Z", "GetHasBalloonStyleHandler")]
            get
            {
                if (id_hasBalloonStyle == IntPtr.Zero)
                    id_hasBalloonStyle = JNIEnv.GetMethodID(class_ref, "hasBalloonStyle", "()Z");

                // Same dispatch rule as BalloonOptions: a virtual call for the exact type, and a
                // non-virtual call into the Java class for subclasses.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_hasBalloonStyle);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "hasBalloonStyle", "()Z"));
            }
        }

        private static Delegate GetHasFillHandler()
        {
            if (cb_hasFill == null)
                cb_hasFill = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>) n_HasFill);
            return cb_hasFill;
        }

        /// <summary>
        /// Java invokes this to reach a managed override of HasFill.
        /// </summary>
        private static bool n_HasFill(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.HasFill;
        }

        public virtual bool HasFill
        {
            [Register("hasFill", "()Z", "GetHasFillHandler")]
            get
            {
                if (id_hasFill == IntPtr.Zero)
                    id_hasFill = JNIEnv.GetMethodID(class_ref, "hasFill", "()Z");

                // Chooses the call for the exact type or for a managed subclass, as the other
                // getters do.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_hasFill);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "hasFill", "()Z"));
            }
        }

        private static Delegate GetHasOutlineHandler()
        {
            if (cb_hasOutline == null)
                cb_hasOutline = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>) n_HasOutline);
            return cb_hasOutline;
        }

        private static bool n_HasOutline(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.HasOutline;
        }

        public virtual bool HasOutline
        {
            [Register("hasOutline", "()Z", "GetHasOutlineHandler")]
            get
            {
                if (id_hasOutline == IntPtr.Zero)
                    id_hasOutline = JNIEnv.GetMethodID(class_ref, "hasOutline", "()Z");

                // A managed subclass gets the Java implementation here, which keeps base calls
                // from re-entering n_HasOutline.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_hasOutline);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "hasOutline", "()Z"));
            }
        }

        private static Delegate GetGetIconUrlHandler()
        {
            if (cb_getIconUrl == null)
                cb_getIconUrl = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetIconUrl);
            return cb_getIconUrl;
        }

        private static IntPtr n_GetIconUrl(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // NewString turns the managed result into a new Java string local reference handed
            // back to the caller.
            return JNIEnv.NewString(__this.IconUrl);
        }

        public virtual string IconUrl
        {
            [Register("getIconUrl", "()Ljava/lang/String;", "GetGetIconUrlHandler")]
            get
            {
                if (id_getIconUrl == IntPtr.Zero)
                    id_getIconUrl = JNIEnv.GetMethodID(class_ref, "getIconUrl", "()Ljava/lang/String;");

                // GetString copies the Java string into a managed string. TransferLocalRef then
                // releases the local reference that the call returned.
                if (GetType() == ThresholdType)
                    return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_getIconUrl),
                        JniHandleOwnership.TransferLocalRef);
                return JNIEnv.GetString(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getIconUrl", "()Ljava/lang/String;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetIsLineRandomColorModeHandler()
        {
            if (cb_isLineRandomColorMode == null)
                cb_isLineRandomColorMode = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>) n_IsLineRandomColorMode);
            return cb_isLineRandomColorMode;
        }

        private static bool n_IsLineRandomColorMode(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsLineRandomColorMode;
        }

        public virtual bool IsLineRandomColorMode
        {
            [Register("isLineRandomColorMode", "()Z", "GetIsLineRandomColorModeHandler")]
            get
            {
                if (id_isLineRandomColorMode == IntPtr.Zero)
                    id_isLineRandomColorMode = JNIEnv.GetMethodID(class_ref, "isLineRandomColorMode", "()Z");

                // Virtual call for the exact type. The non-virtual branch below serves managed
                // subclasses.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_isLineRandomColorMode);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "isLineRandomColorMode", "()Z"));
            }
        }

        private static Delegate GetIsPolyRandomColorModeHandler()
        {
            if (cb_isPolyRandomColorMode == null)
                cb_isPolyRandomColorMode = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>) n_IsPolyRandomColorMode);
            return cb_isPolyRandomColorMode;
        }

        private static bool n_IsPolyRandomColorMode(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsPolyRandomColorMode;
        }

        public virtual bool IsPolyRandomColorMode
        {
            [Register("isPolyRandomColorMode", "()Z", "GetIsPolyRandomColorModeHandler")]
            get
            {
                if (id_isPolyRandomColorMode == IntPtr.Zero)
                    id_isPolyRandomColorMode = JNIEnv.GetMethodID(class_ref, "isPolyRandomColorMode", "()Z");

                // Uses the same two-way dispatch as IsLineRandomColorMode.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_isPolyRandomColorMode);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "isPolyRandomColorMode", "()Z"));
            }
        }

        private static Delegate GetGetMarkerOptionsHandler()
        {
            if (cb_getMarkerOptions == null)
                cb_getMarkerOptions = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkerOptions);
            return cb_getMarkerOptions;
        }

        private static IntPtr n_GetMarkerOptions(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle gives Java a local reference to the Java object behind the managed
            // MarkerOptions.
            return JNIEnv.ToLocalJniHandle(__this.MarkerOptions);
        }

        public virtual MarkerOptions MarkerOptions
        {
            [Register("getMarkerOptions", "()Lcom/google/android/gms/maps/model/MarkerOptions;", "GetGetMarkerOptionsHandler")]
            get
            {
                if (id_getMarkerOptions == IntPtr.Zero)
                    id_getMarkerOptions = JNIEnv.GetMethodID(class_ref, "getMarkerOptions",
                        "()Lcom/google/android/gms/maps/model/MarkerOptions;");

                // GetObject wraps the returned reference as a MarkerOptions peer and takes
                // ownership of the local reference.
                if (GetType() == ThresholdType)
                    return GetObject<MarkerOptions>(JNIEnv.CallObjectMethod(Handle, id_getMarkerOptions),
                        JniHandleOwnership.TransferLocalRef);
                return GetObject<MarkerOptions>(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getMarkerOptions",
                            "()Lcom/google/android/gms/maps/model/MarkerOptions;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetGetPolygonOptionsHandler()
        {
            if (cb_getPolygonOptions == null)
                cb_getPolygonOptions = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetPolygonOptions);
            return cb_getPolygonOptions;
        }

        private static IntPtr n_GetPolygonOptions(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the managed PolygonOptions back into a local reference for the Java caller.
            return JNIEnv.ToLocalJniHandle(__this.PolygonOptions);
        }

        public virtual PolygonOptions PolygonOptions
        {
            [Register("getPolygonOptions", "()Lcom/google/android/gms/maps/model/PolygonOptions;", "GetGetPolygonOptionsHandler")]
            get
            {
                if (id_getPolygonOptions == IntPtr.Zero)
                    id_getPolygonOptions = JNIEnv.GetMethodID(class_ref, "getPolygonOptions",
                        "()Lcom/google/android/gms/maps/model/PolygonOptions;");

                // The result is wrapped as a PolygonOptions peer, whichever dispatch path produced
                // it.
                if (GetType() == ThresholdType)
                    return GetObject<PolygonOptions>(JNIEnv.CallObjectMethod(Handle, id_getPolygonOptions),
                        JniHandleOwnership.TransferLocalRef);
                return GetObject<PolygonOptions>(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getPolygonOptions",
                            "()Lcom/google/android/gms/maps/model/PolygonOptions;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetGetPolylineOptionsHandler()
        {
            if (cb_getPolylineOptions == null)
                cb_getPolylineOptions = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetPolylineOptions);
            return cb_getPolylineOptions;
        }

        private static IntPtr n_GetPolylineOptions(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.PolylineOptions);
        }

        public virtual PolylineOptions PolylineOptions
        {
            [Register("getPolylineOptions", "()Lcom/google/android/gms/maps/model/PolylineOptions;", "GetGetPolylineOptionsHandler")]
            get
            {
                if (id_getPolylineOptions == IntPtr.Zero)
                    id_getPolylineOptions = JNIEnv.GetMethodID(class_ref, "getPolylineOptions",
                        "()Lcom/google/android/gms/maps/model/PolylineOptions;");

                // The same pattern as MarkerOptions and PolygonOptions, returning a
                // PolylineOptions peer.
                if (GetType() == ThresholdType)
                    return GetObject<PolylineOptions>(JNIEnv.CallObjectMethod(Handle, id_getPolylineOptions),
                        JniHandleOwnership.TransferLocalRef);
                return GetObject<PolylineOptions>(
                    JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass,
                        JNIEnv.GetMethodID(ThresholdClass, "getPolylineOptions",
                            "()Lcom/google/android/gms/maps/model/PolylineOptions;")),
                    JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The connector name is empty because a static method has no managed override for Java to
        /// call back into.
        /// </summary>
        [Register("computeRandomColor", "(I)I", "")]
        public static int ComputeRandomColor(int p0)
        {
            if (id_computeRandomColor_I == IntPtr.Zero)
                id_computeRandomColor_I = JNIEnv.GetStaticMethodID(class_ref, "computeRandomColor", "(I)I");

            var __args = new JValue[1];
            __args[0] = new JValue(p0);
            // The call is made on the class reference rather than on Handle, so no instance is
            // needed, and the Java int result is returned directly.
            return JNIEnv.CallStaticIntMethod(class_ref, id_computeRandomColor_I, __args);
        }

        private static Delegate GetIsStyleSet_Ljava_lang_String_Handler()
        {
            if (cb_isStyleSet_Ljava_lang_String_ == null)
                cb_isStyleSet_Ljava_lang_String_ =
                    JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsStyleSet_Ljava_lang_String_);
            return cb_isStyleSet_Ljava_lang_String_;
        }

        /// <summary>
        /// Both the instance handle and the string argument belong to the Java caller, so neither
        /// is transferred.
        /// </summary>
        private static bool n_IsStyleSet_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            return __this.IsStyleSet(p0);
        }

        [Register("isStyleSet", "(Ljava/lang/String;)Z", "GetIsStyleSet_Ljava_lang_String_Handler")]
        public virtual bool IsStyleSet(string p0)
        {
            if (id_isStyleSet_Ljava_lang_String_ == IntPtr.Zero)
                id_isStyleSet_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "isStyleSet", "(Ljava/lang/String;)Z");

            // Creates a Java string local reference for the argument. That reference must be
            // deleted after the call.
            var __a = JNIEnv.NewString(p0);
            try
            {
                var __args = new JValue[1];
                __args[0] = new JValue(__a);
                // Uses the exact-type virtual call, or a non-virtual call for a managed subclass,
                // passing the same argument array on either path.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_isStyleSet_Ljava_lang_String_, __args);
                return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "isStyleSet", "(Ljava/lang/String;)Z"), __args);
            }
            finally
            {
                // Runs in finally, so the argument string's local reference is freed even if the
                // Java call throws.
                JNIEnv.DeleteLocalRef(__a);
            }
        }

        private static Delegate GetSetFill_ZHandler()
        {
            if (cb_setFill_Z == null)
                cb_setFill_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>) n_SetFill_Z);
            return cb_setFill_Z;
        }

        /// <summary>
        /// Java calls this when setFill is invoked on a managed subclass. It forwards the flag to
        /// the managed override.
        /// </summary>
        private static void n_SetFill_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = GetObject<KmlStyle>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetFill(p0);
        }

        [Register("setFill", "(Z)V", "GetSetFill_ZHandler")]
        public virtual void SetFill(bool p0)
        {
            if (id_setFill_Z == IntPtr.Zero)
                id_setFill_Z = JNIEnv.GetMethodID(class_ref, "setFill", "(Z)V");

            // The flag is packed as a JNI boolean to match the (Z)V signature.
            var __args = new JValue[1];
            __args[0] = new JValue(p0);
            // No value comes back. The branch only picks virtual dispatch for the exact type or
            // the Java implementation for subclasses.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_setFill_Z, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass,
                    JNIEnv.GetMethodID(ThresholdClass, "setFill", "(Z)V"), __args);
        }
    }
}
