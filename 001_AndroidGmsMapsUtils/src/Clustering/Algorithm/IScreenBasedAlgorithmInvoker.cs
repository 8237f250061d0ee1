/*
 * Lets managed code call a Java object that implements the clustering ScreenBasedAlgorithm
 * interface through JNI, and lets Java call back into a managed implementation of the same
 * interface. Construction checks the handle against a class reference resolved once per type, then
 * keeps a global reference to the object's own runtime class. Each outbound member uses that
 * reference to look up its JNI method ID on first use and caches the ID per instance. The inbound
 * direction uses the static n_ methods, whose delegates the Get…Handler methods build lazily and
 * cache in static fields. Dispose releases the global class reference before the base class
 * disposes the object handle.
 */
using System;
using System.Collections;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering.Algorithm {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='ScreenBasedAlgorithm']"
	[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithm", DoNotGenerateAcw=true)]
	internal class IScreenBasedAlgorithmInvoker : global::Java.Lang.Object, global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm {
		
		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object, set in the
		/// constructor, used as the lookup class for every GetMethodID call below, and reset to
		/// zero by Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Each instance reports its own class_ref here, not the interface class held in
		/// java_class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IScreenBasedAlgorithmInvoker); }
		}

		/// <summary>
		/// Returns a managed IScreenBasedAlgorithm for a raw handle; transfer tells the runtime
		/// what to do with the caller's reference to that handle.
		/// </summary>
		public static global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor's base initializer, so a handle whose object is not a
		/// ScreenBasedAlgorithm is rejected before any wrapper state exists; the exception names
		/// the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.algo.ScreenBasedAlgorithm"));
			return handle;
		}
	
		/// <summary>
		/// Deleting the reference and then zeroing class_ref means a second Dispose sees zero and
		/// does not delete the same global reference again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass yields a local reference that is only valid in the current JNI frame, so
		/// it is promoted to a global reference that lives as long as this wrapper, and the local
		/// one is freed at once.
		/// </summary>
		public IScreenBasedAlgorithmInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Built on first request and then reused; JNINativeWrapper wraps the static method so it
		/// can be invoked from Java.
		/// </summary>
		static Delegate cb_shouldReclusterOnMapMovement;
		static Delegate GetShouldReclusterOnMapMovementHandler ()
		{
			if (cb_shouldReclusterOnMapMovement == null)
				cb_shouldReclusterOnMapMovement = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldReclusterOnMapMovement);
			return cb_shouldReclusterOnMapMovement;
		}

		/// <summary>
		/// Called from Java: finds the managed object behind native__this without taking ownership
		/// of that reference, and returns its answer as the JNI boolean.
		/// </summary>
		static bool n_ShouldReclusterOnMapMovement (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldReclusterOnMapMovement ();
		}
		/// <summary>
		/// Zero means the ID has not been looked up yet; "()Z" is the JNI signature for no
		/// arguments returning boolean.
		/// </summary>
		IntPtr id_shouldReclusterOnMapMovement;
		public bool ShouldReclusterOnMapMovement ()
		{
			if (id_shouldReclusterOnMapMovement == IntPtr.Zero)
				id_shouldReclusterOnMapMovement = JNIEnv.GetMethodID (class_ref, "shouldReclusterOnMapMovement", "()Z");
			return JNIEnv.CallBooleanMethod  (Handle, id_shouldReclusterOnMapMovement);
		}

		static Delegate cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
		static Delegate GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler ()
		{
			if (cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == null)
				cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_);
			return cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
		}

		/// <summary>
		/// Both handles belong to the Java caller, so they are wrapped with DoNotTransfer and the
		/// managed side never frees them.
		/// </summary>
		static void n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_position)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Maps.Model.CameraPosition position = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.CameraPosition> (native_position, JniHandleOwnership.DoNotTransfer);
			__this.OnCameraChange (position);
		}
		IntPtr id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
		/// <summary>
		/// The position goes into a one-element stack-allocated JValue array. The signature names a
		/// void method taking a CameraPosition.
		/// </summary>
		public unsafe void OnCameraChange (global::Android.Gms.Maps.Model.CameraPosition position)
		{
			if (id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == IntPtr.Zero)
				id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNIEnv.GetMethodID (class_ref, "onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (position);
			JNIEnv.CallVoidMethod  (Handle, id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_, __args);
		}

		static Delegate cb_getItems;
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
			return cb_getItems;
		}

		/// <summary>
		/// Converts the managed ICollection into a new local JNI reference, which is what Java
		/// receives as the return value.
		/// </summary>
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaCollection.ToLocalJniHandle (__this.Items);
		}
		IntPtr id_getItems;
		/// <summary>
		/// TransferLocalRef hands the local reference returned by CallObjectMethod to the
		/// collection wrapper, so the wrapper is responsible for releasing it.
		/// </summary>
		public unsafe global::System.Collections.ICollection Items {
			get {
				if (id_getItems == IntPtr.Zero)
					id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
				return JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The getter and setter each have their own delegate and static cache field, because Java
		/// sees them as two separate methods.
		/// </summary>
		static Delegate cb_getMaxDistanceBetweenClusteredItems;
		static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxDistanceBetweenClusteredItems;
		}

		static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
		{
			if (cb_setMaxDistanceBetweenClusteredItems_I == null)
				cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxDistanceBetweenClusteredItems_I);
			return cb_setMaxDistanceBetweenClusteredItems_I;
		}

		/// <summary>
		/// p0 is the int that Java passed to setMaxDistanceBetweenClusteredItems. It is stored
		/// through the managed property setter.
		/// </summary>
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxDistanceBetweenClusteredItems = p0;
		}

		IntPtr id_getMaxDistanceBetweenClusteredItems;
		IntPtr id_setMaxDistanceBetweenClusteredItems_I;
		/// <summary>
		/// The get and set halves each cache their own method ID: "()I" takes nothing and returns
		/// an int, and "(I)V" takes an int and returns nothing.
		/// </summary>
		public unsafe int MaxDistanceBetweenClusteredItems {
			get {
				if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
					id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
				return JNIEnv.CallIntMethod  (Handle, id_getMaxDistanceBetweenClusteredItems);
			}
			set {
				if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
					id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
				JValue* __args = stackalloc JValue [1];
				// value is passed unchanged as a JNI int. Its units and valid range are decided by
				// the Java implementation.
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod  (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
			}
		}

		static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// The incoming item is wrapped as a plain Java.Lang.Object. The managed AddItem receives
		/// it untyped even though the Java signature declares a ClusterItem.
		/// </summary>
		static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItem (p0);
		}
		IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// ToLocalJniHandle makes a local reference to p0 that is only needed for the duration of
		/// the call. It is deleted right after CallVoidMethod, which keeps the local reference
		/// table from growing across repeated calls.
		/// </summary>
		public unsafe void AddItem (global::Java.Lang.Object p0)
		{
			if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_addItems_Ljava_util_Collection_;
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		/// <summary>
		/// The Java collection is viewed through JavaCollection without taking its reference. The
		/// managed AddItems therefore gets an ICollection backed by the caller's Java object.
		/// </summary>
		static void n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.ICollection p0 = JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItems (p0);
		}
		IntPtr id_addItems_Ljava_util_Collection_;
		/// <summary>
		/// The managed collection is converted into a Java collection held by a local reference.
		/// That reference is freed once the call returns, using the same pattern as AddItem.
		/// </summary>
		public unsafe void AddItems (global::System.Collections.ICollection p0)
		{
			if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)V");
			IntPtr native_p0 = JavaCollection.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_addItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_clearItems;
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
			return cb_clearItems;
		}

		/// <summary>
		/// Takes no arguments, so only the managed object behind native__this has to be resolved
		/// before its ClearItems runs.
		/// </summary>
		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearItems ();
		}
		IntPtr id_clearItems;
		/// <summary>
		/// No arguments means no JValue array is needed; "()V" resolves a void method with no
		/// parameters.
		/// </summary>
		public void ClearItems ()
		{
			if (id_clearItems == IntPtr.Zero)
				id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_clearItems);
		}

		static Delegate cb_getClusters_D;
		static Delegate GetGetClusters_DHandler ()
		{
			if (cb_getClusters_D == null)
				cb_getClusters_D = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, IntPtr>) n_GetClusters_D);
			return cb_getClusters_D;
		}

		/// <summary>
		/// The managed result is converted to a Java Set, because the Java method's declared return
		/// type is java.util.Set.
		/// </summary>
		static IntPtr n_GetClusters_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
		}
		IntPtr id_getClusters_D;
		/// <summary>
		/// The single double argument travels as a JNI double, matching "(D)". The returned Set
		/// reference is given to JavaSet with TransferLocalRef and exposed to callers as a plain
		/// ICollection.
		/// </summary>
		public unsafe global::System.Collections.ICollection GetClusters (double p0)
		{
			if (id_getClusters_D == IntPtr.Zero)
				id_getClusters_D = JNIEnv.GetMethodID (class_ref, "getClusters", "(D)Ljava/util/Set;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JavaSet.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getClusters_D, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		/// <summary>
		/// The item is wrapped without ownership, as in the AddItem callback, before the managed
		/// RemoveItem is called.
		/// </summary>
		static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.IScreenBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveItem (p0);
		}
		IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// This follows AddItem's pattern: a temporary local reference for p0, then the call, then
		/// deletion of that reference.
		/// </summary>
		public unsafe void RemoveItem (global::Java.Lang.Object p0)
		{
			if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Resolved once, when the type is initialized, to the interface class. Validate uses it
		/// for its instance check, while the instance methods look up IDs through class_ref
		/// instead.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithm");
	}
}
