/*
 * Binds two Java types from the GeoJSON data layer to managed code through JNI. GeoJsonRenderer is
 * a managed peer: each public method looks up and caches a Java method ID, then calls the Java
 * method either virtually or, for managed subclasses, non-virtually. The paired static n_
 * callbacks let Java reach managed overrides. IGeoJsonStyleInvoker wraps a Java object that
 * implements the style interface; it holds a global reference to that object's own runtime class
 * and uses it for per-instance method lookups. Arguments go into stack-allocated JValue arrays,
 * and GC.KeepAlive keeps managed arguments alive until each Java call returns.
 */
using System;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Data.GeoJson {
    
    
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']"
    [global::Android.Runtime.Register("com/google/maps/android/data/geojson/GeoJsonRenderer", DoNotGenerateAcw=true)]
    public class GeoJsonRenderer : global::Android.Gms.Maps.Utils.Data.Renderer, global::Java.Util.IObserver {
        /// <summary>
        /// Cache for the Java class reference. FindClass fills it through the ref parameter on
        /// first access and reuses it afterwards, so every method-ID lookup in this class shares
        /// one class handle.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return global::Android.Runtime.JNIEnv.FindClass ("com/google/maps/android/data/geojson/GeoJsonRenderer", ref java_class_handle);
            }
        }
        /// <summary>
        /// ThresholdClass and ThresholdType together decide how the instance methods dispatch. When
        /// the runtime type equals ThresholdType the call is virtual; otherwise the Java
        /// implementation in ThresholdClass is called non-virtually.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }
        protected override global::System.Type ThresholdType {
            get { return typeof (GeoJsonRenderer); }
        }
        /// <summary>
        /// Used when a managed wrapper is built around an existing Java object. transfer says
        /// whether this wrapper takes over the given reference or only borrows it.
        /// </summary>
        protected GeoJsonRenderer (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : 
                base (javaReference, transfer)
        {
        }
        /// <summary>
        /// Constructor method ID, cached after the first exact-type construction; zero means it has
        /// not been looked up yet.
        /// </summary>
        static IntPtr id_ctor_Lcom_google_android_gms_maps_GoogleMap_Ljava_util_HashMap_;
        [global::Android.Runtime.Register (".ctor", "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;)V", "")]
        public unsafe GeoJsonRenderer (global::Android.Gms.Maps.GoogleMap p0, global::System.Collections.Generic.IDictionary<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature, global::Java.Lang.Object> p1) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle here means the Java peer already exists and is bound to this
            // object. Returning early avoids creating a second Java instance.
            if (Handle != IntPtr.Zero)
                return;
            
            // The dictionary is converted to a Java map local reference before the try, so the
            // finally block always has a value to delete.
            IntPtr native_p1 = global::Android.Runtime.JavaDictionary<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature, global::Java.Lang.Object>.ToLocalJniHandle (p1);
            try {
                // Two slots in the Java signature's order: the GoogleMap at index 0 and the
                // converted map handle at index 1.
                global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
                __args [0] = new global::Android.Runtime.JValue (p0);
                __args [1] = new global::Android.Runtime.JValue (native_p1);
                // A managed subclass needs its own Java peer class. So the instance is created
                // from GetType() and the signature string, not from the cached constructor ID,
                // which belongs only to the base Java class.
                if (GetType () != typeof (GeoJsonRenderer)) {
                    SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;)V", __args),
                        global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    // Creation is split in two. StartCreateInstance allocates the object and
                    // SetHandle binds it, so callbacks made during the Java constructor already
                    // find this managed object; FinishCreateInstance then runs the constructor.
                    global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;)V", __args);
                    return;
                }

                // The ID is looked up once and kept in the static field for all later exact-type
                // constructions.
                if (id_ctor_Lcom_google_android_gms_maps_GoogleMap_Ljava_util_HashMap_ == IntPtr.Zero)
                    id_ctor_Lcom_google_android_gms_maps_GoogleMap_Ljava_util_HashMap_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/google/android/gms/maps/GoogleMap;Ljava/util/HashMap;)V");
                SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_Ljava_util_HashMap_, __args),
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_Ljava_util_HashMap_, __args);
            } finally {
                // Deleting the local map reference in finally stops local references from piling
                // up even when construction throws. The KeepAlive calls keep the managed arguments
                // from being collected while Java still reads their handles from __args.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
            }
        }
        
        /// <summary>
        /// Holds the delegate handed to the Java runtime for addFeature. It is created once, on the
        /// first request, and the static field keeps it reachable afterwards.
        /// </summary>
        static Delegate cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
#pragma warning disable 0169
#pragma warning restore 0169
        /// <summary>
        /// The Register attribute on AddFeature names this method. The runtime calls it when it
        /// registers native methods for a managed subclass.
        /// </summary>
        static Delegate GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler ()
        {
            if (cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
                cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
            return cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        }
        
        /// <summary>
        /// Entry point when Java calls addFeature on a managed subclass instance. Both handles are
        /// wrapped with DoNotTransfer because Java still owns those references. The call goes
        /// through the virtual AddFeature, so a managed override runs.
        /// </summary>
        static void n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.AddFeature (p0);
        }
        
        /// <summary>
        /// Cached addFeature method ID for the exact-type path; zero means it has not been looked
        /// up yet.
        /// </summary>
        static IntPtr id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']/method[@name='addFeature' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.data.geojson.GeoJsonFeature']]"
        [global::Android.Runtime.Register ("addFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", "GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
        public virtual unsafe void AddFeature (global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature p0)
        {
            if (id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == IntPtr.Zero)
                id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNIEnv.GetMethodID (class_ref, "addFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V");
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                // For the exact type this is a plain virtual call. For a subclass, a virtual call
                // would reach the Java subclass, come back into the managed override and, if that
                // override calls base, repeat without end. The non-virtual call goes straight to
                // ThresholdClass's implementation and looks its ID up again on every call.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V"), __args);
            } finally {
                // Keeps p0 alive until Java returns, so the handle copied into __args stays valid
                // for the whole call.
                GC.KeepAlive (p0);
            }
        }
        
        /// <summary>
        /// Delegate for Java's addLayerToMap, built once in the same way as the addFeature handler.
        /// </summary>
        static Delegate cb_addLayerToMap;
#pragma warning disable 0169
#pragma warning restore 0169
        static Delegate GetAddLayerToMapHandler ()
        {
            if (cb_addLayerToMap == null)
                cb_addLayerToMap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddLayerToMap);
            return cb_addLayerToMap;
        }
        
        /// <summary>
        /// Java passes only the environment and the instance, so there is no argument to wrap
        /// before the virtual call.
        /// </summary>
        static void n_AddLayerToMap (IntPtr jnienv, IntPtr native__this)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.AddLayerToMap ();
        }
        
        static IntPtr id_addLayerToMap;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']/method[@name='addLayerToMap' and count(parameter)=0]"
        [global::Android.Runtime.Register ("addLayerToMap", "()V", "GetAddLayerToMapHandler")]
        public virtual void AddLayerToMap ()
        {
            // With no arguments there is nothing to marshal or keep alive, so the finally block is
            // empty.
            if (id_addLayerToMap == IntPtr.Zero)
                id_addLayerToMap = JNIEnv.GetMethodID (class_ref, "addLayerToMap", "()V");
            try {
                // Same dispatch rule as AddFeature: virtual for the exact type, non-virtual
                // through ThresholdClass for subclasses.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_addLayerToMap);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addLayerToMap", "()V"));
            } finally {
            }
        }
        
        /// <summary>
        /// Delegate for Java's removeFeature callback, created on first request and then reused.
        /// </summary>
        static Delegate cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
#pragma warning disable 0169
#pragma warning restore 0169
        static Delegate GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler ()
        {
            if (cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
                cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
            return cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        }
        
        /// <summary>
        /// Mirrors the addFeature callback. The feature handle is wrapped without taking ownership
        /// and passed to the virtual RemoveFeature.
        /// </summary>
        static void n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.RemoveFeature (p0);
        }
        
        static IntPtr id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']/method[@name='removeFeature' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.data.geojson.GeoJsonFeature']]"
        [global::Android.Runtime.Register ("removeFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V", "GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
        public virtual unsafe void RemoveFeature (global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonFeature p0)
        {
            // The method ID is looked up lazily against the renderer class and cached for later
            // exact-type calls.
            if (id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == IntPtr.Zero)
                id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNIEnv.GetMethodID (class_ref, "removeFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V");
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                // Subclasses take the non-virtual branch so a managed override that calls base
                // reaches the Java code rather than itself.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeFeature", "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V"), __args);
            } finally {
                // Holds p0 until Java is done with its handle.
                GC.KeepAlive (p0);
            }
        }
        
        /// <summary>
        /// Delegate for Java's removeLayerFromMap, created once and kept in the static field.
        /// </summary>
        static Delegate cb_removeLayerFromMap;
#pragma warning disable 0169
#pragma warning restore 0169
        static Delegate GetRemoveLayerFromMapHandler ()
        {
            if (cb_removeLayerFromMap == null)
                cb_removeLayerFromMap = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveLayerFromMap);
            return cb_removeLayerFromMap;
        }
        
        /// <summary>
        /// Wraps the instance handle without ownership and calls the virtual managed method.
        /// </summary>
        static void n_RemoveLayerFromMap (IntPtr jnienv, IntPtr native__this)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.RemoveLayerFromMap ();
        }
        
        static IntPtr id_removeLayerFromMap;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']/method[@name='removeLayerFromMap' and count(parameter)=0]"
        [global::Android.Runtime.Register ("removeLayerFromMap", "()V", "GetRemoveLayerFromMapHandler")]
        public virtual void RemoveLayerFromMap ()
        {
            // Cached ID for removeLayerFromMap, looked up against the renderer class on first use.
            if (id_removeLayerFromMap == IntPtr.Zero)
                id_removeLayerFromMap = JNIEnv.GetMethodID (class_ref, "removeLayerFromMap", "()V");
            try {
                // No arguments, so there is no JValue array; the empty finally block has nothing
                // to release.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_removeLayerFromMap);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeLayerFromMap", "()V"));
            } finally {
            }
        }
        
        /// <summary>
        /// Delegate for java.util.Observer's update, which Java observables call because the class
        /// implements IObserver.
        /// </summary>
        static Delegate cb_update_Ljava_util_Observable_Ljava_lang_Object_;
#pragma warning disable 0169
#pragma warning restore 0169
        static Delegate GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler ()
        {
            if (cb_update_Ljava_util_Observable_Ljava_lang_Object_ == null)
                cb_update_Ljava_util_Observable_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Update_Ljava_util_Observable_Ljava_lang_Object_);
            return cb_update_Ljava_util_Observable_Ljava_lang_Object_;
        }
        
        /// <summary>
        /// Three handles arrive: the instance, the observable and the notification argument. Each
        /// is wrapped without ownership before Update is called.
        /// </summary>
        static void n_Update_Ljava_util_Observable_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.GeoJsonRenderer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            global::Java.Util.Observable p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Observable> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            __this.Update (p0, p1);
        }
        
        static IntPtr id_update_Ljava_util_Observable_Ljava_lang_Object_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonRenderer']/method[@name='update' and count(parameter)=2 and parameter[1][@type='java.util.Observable'] and parameter[2][@type='java.lang.Object']]"
        [global::Android.Runtime.Register ("update", "(Ljava/util/Observable;Ljava/lang/Object;)V", "GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler")]
        public virtual unsafe void Update (global::Java.Util.Observable p0, global::Java.Lang.Object p1)
        {
            // The ID is resolved against the renderer class, so the exact-type path calls the
            // renderer's update.
            if (id_update_Ljava_util_Observable_Ljava_lang_Object_ == IntPtr.Zero)
                id_update_Ljava_util_Observable_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "update", "(Ljava/util/Observable;Ljava/lang/Object;)V");
            try {
                // The observable goes in slot 0 and the argument object in slot 1, matching the
                // signature order.
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (p1);
                // Same virtual or non-virtual choice as the other renderer methods.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_update_Ljava_util_Observable_Ljava_lang_Object_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "update", "(Ljava/util/Observable;Ljava/lang/Object;)V"), __args);
            } finally {
                // Both arguments are kept alive until the Java call returns.
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
            }
        }
        
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.data.geojson']/interface[@name='GeoJsonStyle']"
    [global::Android.Runtime.Register("com/google/maps/android/data/geojson/GeoJsonStyle", DoNotGenerateAcw=true)]
    internal class IGeoJsonStyleInvoker : global::Java.Lang.Object, IGeoJsonStyle {
        
        /// <summary>
        /// Resolved when the type is initialized. Only Validate uses it, to check that a handle
        /// implements the interface.
        /// </summary>
        static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/maps/android/data/geojson/GeoJsonStyle");
        
        /// <summary>
        /// Global reference to the runtime class of this particular Java object, not to the
        /// interface. Method IDs are looked up on it, and Dispose releases it.
        /// </summary>
        IntPtr class_ref;
        
        /// <summary>
        /// Returns the managed object that the runtime maps to the handle; transfer decides who
        /// owns the reference.
        /// </summary>
        public static global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle> (handle, transfer);
        }
        
        /// <summary>
        /// Runs before the base constructor. A handle whose object does not implement the interface
        /// throws InvalidCastException, naming the object's actual Java class, and no wrapper is
        /// made.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
                            JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.data.geojson.GeoJsonStyle"));
            return handle;
        }
        
        /// <summary>
        /// The global class reference is deleted only when it is set, and is then zeroed so a
        /// second Dispose cannot delete it twice. The base then releases the object handle.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }
        
        /// <summary>
        /// The object's class comes back as a local reference. It is promoted to a global one so it
        /// outlives the current JNI frame, and the local reference is deleted at once.
        /// </summary>
        public IGeoJsonStyleInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }
        
        /// <summary>
        /// The threshold is the object's own class, so lookups find the concrete implementation.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return this.class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (IGeoJsonStyleInvoker); }
        }
        
        #pragma warning disable 0169
        /// <summary>
        /// Handler for Java calls to isVisible on a managed implementation of the interface. The
        /// managed Visible value is returned to Java directly.
        /// </summary>
        static Delegate cb_isVisible;
        static Delegate GetIsVisibleHandler ()
        {
            if (cb_isVisible == null)
                cb_isVisible = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVisible);
            return cb_isVisible;
        }
        
        static bool n_IsVisible (IntPtr jnienv, IntPtr native__this)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Visible;
        }
        #pragma warning restore 0169
        
        #pragma warning disable 0169
        static Delegate cb_setVisible_Z;
        static Delegate GetSetVisible_ZHandler ()
        {
            if (cb_setVisible_Z == null)
                cb_setVisible_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetVisible_Z);
            return cb_setVisible_Z;
        }
        
        /// <summary>
        /// Java's setVisible on a managed implementation ends up in the managed Visible setter with
        /// the given bool.
        /// </summary>
        static void n_SetVisible_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Visible = p0;
        }
        #pragma warning restore 0169
        
        /// <summary>
        /// Instance fields rather than static ones, because class_ref differs from object to object
        /// and a method ID is tied to the class it was looked up on.
        /// </summary>
        IntPtr id_isVisible;
        public unsafe bool Visible {
            get {
                // The getter looks up isVisible on first use and always calls it virtually; the
                // invoker has no subclass branch.
                if (id_isVisible == IntPtr.Zero)
                    id_isVisible = JNIEnv.GetMethodID (class_ref, "isVisible", "()Z");
                return JNIEnv.CallBooleanMethod (Handle, id_isVisible);
            }
            // The setter puts the bool into a single JValue and calls setVisible virtually,
            // looking up its ID on the first set.
            set {
                if (id_setVisible_Z == IntPtr.Zero)
                    id_setVisible_Z = JNIEnv.GetMethodID (class_ref, "setVisible", "(Z)V");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                JNIEnv.CallVoidMethod (Handle, id_setVisible_Z, __args);
            }
        }
        
        /// <summary>
        /// ID for setVisible, used only by the Visible setter and filled there on first use.
        /// </summary>
        IntPtr id_setVisible_Z;
        
        #pragma warning disable 0169
        static Delegate cb_getGeometryType;
        static Delegate GetGetGeometryTypeHandler ()
        {
            if (cb_getGeometryType == null)
                cb_getGeometryType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGeometryType);
            return cb_getGeometryType;
        }
        
        /// <summary>
        /// The managed string array becomes a new Java String array, returned to Java as a local
        /// reference.
        /// </summary>
        static IntPtr n_GetGeometryType (IntPtr jnienv, IntPtr native__this)
        {
            global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.GeoJson.IGeoJsonStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray (__this.GetGeometryType ());
        }
        #pragma warning restore 0169
        
        IntPtr id_getGeometryType;
        public unsafe string[] GetGeometryType ()
        {
            if (id_getGeometryType == IntPtr.Zero)
                id_getGeometryType = JNIEnv.GetMethodID (class_ref, "getGeometryType", "()[Ljava/lang/String;");
            // CallObjectMethod yields a local reference to a Java String array. GetArray copies it
            // into a managed string[] and, with TransferLocalRef, takes over and frees that
            // reference. For example, a two-element Java array becomes a two-element string[].
            return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getGeometryType), JniHandleOwnership.TransferLocalRef, typeof (string));
        }
        
    }
}
