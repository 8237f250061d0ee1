/*
 * Wraps a Java GeoJSON layer built on a GoogleMap from either a parsed JSON object or a resource
 * ID with a Context. It exposes the layer's bounding box, adding and removing features, and
 * drawing the layer onto the map. Each wrapper method looks up its Java method ID once into a
 * static field. It then calls virtually when the instance is exactly this type, and nonvirtually
 * against this class otherwise, so managed subclasses reach the Java implementation rather than
 * their own override. The n_ callbacks, tied in through the handler names in the Register
 * attributes, route Java calls of those methods back into the managed members. A nested invoker
 * wraps a Java click listener so managed code can call it through the listener interface.
 */
using System;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Org.Json;

namespace Android.Gms.Maps.Utils.Data.GeoJson
{
    [Register(JavaClassName, DoNotGenerateAcw = true)]
    public class GeoJsonLayer : Layer
    {
        const string JavaClassName = "com/google/maps/android/data/geojson/GeoJsonLayer";
        const string JsonCtorSignature = "(Lcom/google/android/gms/maps/GoogleMap;Lorg/json/JSONObject;)V";
        const string ResourceCtorSignature = "(Lcom/google/android/gms/maps/GoogleMap;ILandroid/content/Context;)V";
        const string GetBoundingBoxSignature = "()Lcom/google/android/gms/maps/model/LatLngBounds;";
        const string FeatureMethodSignature = "(Lcom/google/maps/android/data/geojson/GeoJsonFeature;)V";
        const string AddLayerToMapSignature = "()V";

        internal static IntPtr java_class_handle;
        static IntPtr id_ctor_Lcom_google_android_gms_maps_GoogleMap_Lorg_json_JSONObject_;
        static IntPtr id_ctor_Lcom_google_android_gms_maps_GoogleMap_ILandroid_content_Context_;
        static Delegate cb_getBoundingBox;
        static IntPtr id_getBoundingBox;
        static Delegate cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        static IntPtr id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        static Delegate cb_addLayerToMap;
        static IntPtr id_addLayerToMap;
        static Delegate cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        static IntPtr id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;

        internal static IntPtr class_ref => JNIEnv.FindClass(JavaClassName, ref java_class_handle);

        protected override IntPtr ThresholdClass => class_ref;

        protected override System.Type ThresholdType => typeof(GeoJsonLayer);

        /// <summary>
        /// This is the runtime entry point for wrapping an existing Java layer, and no Java object
        /// is created here.
        /// </summary>
        protected GeoJsonLayer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", JsonCtorSignature, "")]
        public GeoJsonLayer(GoogleMap map, JSONObject geoJsonObject) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The wrapper is already bound to a Java object, so construction must stop here to
            // avoid a second instance.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // JValue carries the handles of the map and JSON wrappers into the Java
                // constructor. The finally block keeps both objects alive until the call returns.
                var args = new[] { new JValue(map), new JValue(geoJsonObject) };
                // For a managed subclass, the Java peer of the runtime type is constructed
                // instead, which the cached base constructor ID cannot do.
                if (GetType() != typeof(GeoJsonLayer))
                {
                    SetHandle(JNIEnv.StartCreateInstance(GetType(), JsonCtorSignature, args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, JsonCtorSignature, args);
                    return;
                }

                // The ID is resolved on the first construction and reused by later instances of
                // exactly this type.
                if (id_ctor_Lcom_google_android_gms_maps_GoogleMap_Lorg_json_JSONObject_ == IntPtr.Zero)
                    id_ctor_Lcom_google_android_gms_maps_GoogleMap_Lorg_json_JSONObject_ = JNIEnv.GetMethodID(class_ref, "<init>", JsonCtorSignature);
                SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_Lorg_json_JSONObject_, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_Lorg_json_JSONObject_, args);
            }
            finally
            {
                GC.KeepAlive(map);
                GC.KeepAlive(geoJsonObject);
            }
        }

        [Register(".ctor", ResourceCtorSignature, "")]
        public GeoJsonLayer(GoogleMap map, int resourceId, Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // resourceId is passed as a plain int and holds no object reference, so only map
                // and context need KeepAlive below.
                var args = new[] { new JValue(map), new JValue(resourceId), new JValue(context) };
                // The subclass and exact-type paths work as in the JSON constructor, but they use
                // the resource constructor signature and its own cached ID.
                if (GetType() != typeof(GeoJsonLayer))
                {
                    SetHandle(JNIEnv.StartCreateInstance(GetType(), ResourceCtorSignature, args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, ResourceCtorSignature, args);
                    return;
                }

                if (id_ctor_Lcom_google_android_gms_maps_GoogleMap_ILandroid_content_Context_ == IntPtr.Zero)
                    id_ctor_Lcom_google_android_gms_maps_GoogleMap_ILandroid_content_Context_ = JNIEnv.GetMethodID(class_ref, "<init>", ResourceCtorSignature);
                SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_ILandroid_content_Context_, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_google_android_gms_maps_GoogleMap_ILandroid_content_Context_, args);
            }
            finally
            {
                GC.KeepAlive(map);
                GC.KeepAlive(context);
            }
        }

        static Delegate GetGetBoundingBoxHandler()
        {
            if (cb_getBoundingBox == null)
                cb_getBoundingBox = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetBoundingBox);
            return cb_getBoundingBox;
        }

        /// <summary>
        /// Java reaches this when getBoundingBox runs on a managed subclass peer. The managed
        /// result is turned into a new local reference for Java to receive.
        /// </summary>
        static IntPtr n_GetBoundingBox(IntPtr jnienv, IntPtr native__this)
        {
            var layer = Java.Lang.Object.GetObject<GeoJsonLayer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(layer.BoundingBox);
        }

        public virtual LatLngBounds BoundingBox
        {
            [Register("getBoundingBox", GetBoundingBoxSignature, "GetGetBoundingBoxHandler")]
            get
            {
                if (id_getBoundingBox == IntPtr.Zero)
                    id_getBoundingBox = JNIEnv.GetMethodID(class_ref, "getBoundingBox", GetBoundingBoxSignature);

                // A subclass takes the nonvirtual path, so an override that reads base.BoundingBox
                // reaches the Java method rather than itself.
                var result = GetType() == ThresholdType
                    ? JNIEnv.CallObjectMethod(Handle, id_getBoundingBox)
                    : JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getBoundingBox", GetBoundingBoxSignature));
                // The wrapper returned here takes ownership of the call's local reference.
                return Java.Lang.Object.GetObject<LatLngBounds>(result, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler()
        {
            if (cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
                cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
            return cb_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        }

        /// <summary>
        /// Both objects are looked up with DoNotTransfer because their references still belong to
        /// the Java caller.
        /// </summary>
        static void n_AddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_(IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
        {
            var layer = Java.Lang.Object.GetObject<GeoJsonLayer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var feature = Java.Lang.Object.GetObject<GeoJsonFeature>(native_feature, JniHandleOwnership.DoNotTransfer);
            layer.AddFeature(feature);
        }

        [Register("addFeature", FeatureMethodSignature, "GetAddFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
        public virtual void AddFeature(GeoJsonFeature feature)
        {
            if (id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == IntPtr.Zero)
                id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNIEnv.GetMethodID(class_ref, "addFeature", FeatureMethodSignature);

            // The finally block keeps feature reachable so its Java object is not collected while
            // the call is using its handle.
            try
            {
                var args = new[] { new JValue(feature) };
                // For an exact instance the call is virtual. Otherwise the method ID is looked up
                // again on ThresholdClass, so only the exact-type ID is cached.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_addFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "addFeature", FeatureMethodSignature), args);
            }
            finally
            {
                GC.KeepAlive(feature);
            }
        }

        static Delegate GetAddLayerToMapHandler()
        {
            if (cb_addLayerToMap == null)
                cb_addLayerToMap = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_AddLayerToMap);
            return cb_addLayerToMap;
        }

        static void n_AddLayerToMap(IntPtr jnienv, IntPtr native__this)
        {
            var layer = Java.Lang.Object.GetObject<GeoJsonLayer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            layer.AddLayerToMap();
        }

        /// <summary>
        /// This overrides the base layer's drawing call. Like the other members, it calls this
        /// class's Java method nonvirtually for subclasses so a managed override is not re-entered.
        /// </summary>
        [Register("addLayerToMap", AddLayerToMapSignature, "GetAddLayerToMapHandler")]
        public override void AddLayerToMap()
        {
            if (id_addLayerToMap == IntPtr.Zero)
                id_addLayerToMap = JNIEnv.GetMethodID(class_ref, "addLayerToMap", AddLayerToMapSignature);

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_addLayerToMap);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "addLayerToMap", AddLayerToMapSignature));
        }

        static Delegate GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler()
        {
            if (cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == null)
                cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_);
            return cb_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_;
        }

        static void n_RemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_(IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
        {
            var layer = Java.Lang.Object.GetObject<GeoJsonLayer>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var feature = Java.Lang.Object.GetObject<GeoJsonFeature>(native_feature, JniHandleOwnership.DoNotTransfer);
            layer.RemoveFeature(feature);
        }

        /// <summary>
        /// This mirrors AddFeature and shares its Java signature, but it resolves and calls
        /// removeFeature.
        /// </summary>
        [Register("removeFeature", FeatureMethodSignature, "GetRemoveFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_Handler")]
        public virtual void RemoveFeature(GeoJsonFeature feature)
        {
            if (id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ == IntPtr.Zero)
                id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_ = JNIEnv.GetMethodID(class_ref, "removeFeature", FeatureMethodSignature);

            try
            {
                var args = new[] { new JValue(feature) };
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_removeFeature_Lcom_google_maps_android_data_geojson_GeoJsonFeature_, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "removeFeature", FeatureMethodSignature), args);
            }
            finally
            {
                GC.KeepAlive(feature);
            }
        }

        /// <summary>
        /// This interface adds no members. It marks listeners meant for GeoJSON layers and reuses
        /// the base click callback.
        /// </summary>
        public interface IGeoJsonOnFeatureClickListener : Layer.IOnFeatureClickListener
        {
        }

        /// <summary>
        /// Wraps a Java object that implements the GeoJSON click listener, so managed code can
        /// invoke it through the interface.
        /// </summary>
        [Register(ListenerJavaClassName, DoNotGenerateAcw = true)]
        internal class IGeoJsonOnFeatureClickListenerInvoker : Java.Lang.Object, IGeoJsonOnFeatureClickListener
        {
            const string ListenerJavaClassName = "com/google/maps/android/data/geojson/GeoJsonLayer$GeoJsonOnFeatureClickListener";
            const string OnFeatureClickSignature = "(Lcom/google/maps/android/data/Feature;)V";

            /// <summary>
            /// Validate uses this class reference to check that a handle's object implements the
            /// listener interface.
            /// </summary>
            static IntPtr java_class_ref = JNIEnv.FindClass(ListenerJavaClassName);
            static Delegate cb_onFeatureClick_Lcom_google_maps_android_data_Feature_;

            /// <summary>
            /// Holds a global reference to the wrapped object's own class for each instance. Method
            /// IDs are resolved against it, and Dispose releases it.
            /// </summary>
            IntPtr class_ref;
            /// <summary>
            /// This ID is cached per instance because it is resolved on class_ref, which can differ
            /// between wrapped objects.
            /// </summary>
            IntPtr id_onFeatureClick_Lcom_google_maps_android_data_Feature_;

            protected override IntPtr ThresholdClass => class_ref;

            protected override System.Type ThresholdType => typeof(IGeoJsonOnFeatureClickListenerInvoker);

            public static IGeoJsonOnFeatureClickListener GetObject(IntPtr handle, JniHandleOwnership transfer)
            {
                return GetObject<IGeoJsonOnFeatureClickListener>(handle, transfer);
            }

            static IntPtr Validate(IntPtr handle)
            {
                // Handles whose object is not a listener are rejected, and the
                // InvalidCastException names the object's actual Java class.
                if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                    throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "com.google.maps.android.data.geojson.GeoJsonLayer.GeoJsonOnFeatureClickListener"));
                return handle;
            }

            protected override void Dispose(bool disposing)
            {
                // The global class reference is freed before the base dispose runs. Zeroing it
                // afterwards stops a repeated Dispose from deleting it twice.
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef(class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose(disposing);
            }

            /// <summary>
            /// Validate runs before the base constructor takes the handle, so a wrong type fails
            /// before any wrapper is bound.
            /// </summary>
            public IGeoJsonOnFeatureClickListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
            {
                // GetObjectClass returns a local reference. It is promoted to a global one so it
                // outlives this call, and then the local reference is dropped.
                var localClass = JNIEnv.GetObjectClass(Handle);
                class_ref = JNIEnv.NewGlobalRef(localClass);
                JNIEnv.DeleteLocalRef(localClass);
            }

            static Delegate GetOnFeatureClick_Lcom_google_maps_android_data_Feature_Handler()
            {
                if (cb_onFeatureClick_Lcom_google_maps_android_data_Feature_ == null)
                    cb_onFeatureClick_Lcom_google_maps_android_data_Feature_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnFeatureClick_Lcom_google_maps_android_data_Feature_);
                return cb_onFeatureClick_Lcom_google_maps_android_data_Feature_;
            }

            static void n_OnFeatureClick_Lcom_google_maps_android_data_Feature_(IntPtr jnienv, IntPtr native__this, IntPtr native_feature)
            {
                // Java calls this on a managed implementation. The listener and the feature are
                // looked up without taking over the caller's references.
                var listener = GetObject<IGeoJsonOnFeatureClickListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // The call is made through the base listener interface, which declares
                // OnFeatureClick.
                var feature = GetObject<Feature>(native_feature, JniHandleOwnership.DoNotTransfer);
                ((Layer.IOnFeatureClickListener)listener).OnFeatureClick(feature);
            }

            public void OnFeatureClick(Feature feature)
            {
                // The ID is resolved on the first click and reused for later clicks on this same
                // instance.
                if (id_onFeatureClick_Lcom_google_maps_android_data_Feature_ == IntPtr.Zero)
                    id_onFeatureClick_Lcom_google_maps_android_data_Feature_ = JNIEnv.GetMethodID(class_ref, "onFeatureClick", OnFeatureClickSignature);

                // The wrapped Java listener is called virtually with the feature's handle passed
                // as its single argument.
                JNIEnv.CallVoidMethod(Handle, id_onFeatureClick_Lcom_google_maps_android_data_Feature_, new JValue(feature));
            }
        }
    }
}
