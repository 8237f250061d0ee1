/*
 * Wraps a Java clustering-algorithm adapter so managed code can build it around an IAlgorithm,
 * add, remove and clear items, read the items, ask for clusters with a double argument, tune an
 * integer distance, and forward camera changes to it. Calls go both ways. Managed calls resolve a
 * JNI method ID once into a static field and invoke the Java method. Java calls reach static n_
 * callbacks through delegates whose handler methods are named in the Register attributes; each
 * callback recovers the managed instance and calls the virtual member, so managed overrides see
 * calls made from Java. Argument references created here are deleted in finally blocks, returned
 * references are owned by their wrappers, and GC.KeepAlive holds managed arguments until each call
 * ends.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Android.Gms.Maps.Utils.Clustering.Algorithm {
	
	/// <summary>
	/// Implements IScreenBasedAlgorithm and the camera-change listener by forwarding to the Java
	/// class. DoNotGenerateAcw means no Java wrapper class is produced for this type, since the
	/// Java class already exists. The item type parameter T is bound to a Java ClusterItem, but on
	/// the managed side items travel as plain Java.Lang.Object.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithmAdapter", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
	public class ScreenBasedAlgorithmAdapter : global::Java.Lang.Object, IScreenBasedAlgorithm, global::Android.Gms.Maps.GoogleMap.IOnCameraChangeListener {
		// Stays zero until class_ref first runs; FindClass fills it through the ref argument, so
		// later reads reuse the cached class reference instead of looking the class up again.
		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/maps/android/clustering/algo/ScreenBasedAlgorithmAdapter", ref java_class_handle);
			}
		}
		
		// ThresholdClass and ThresholdType work as a pair: every member compares GetType() with
		// ThresholdType, and for a managed subclass it calls the Java method nonvirtually on
		// ThresholdClass, so the Java implementation runs instead of dispatching back into the
		// managed override.
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return typeof (ScreenBasedAlgorithmAdapter); }
		}
		
		// Lets the runtime wrap a Java instance that already exists; transfer says whether this
		// wrapper takes ownership of javaReference or only borrows it.
		protected ScreenBasedAlgorithmAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}
		
		// Constructor method ID for this exact class; it is resolved on the first construction
		// that takes the non-subclass path and reused after that.
		static IntPtr id_ctor_Lcom_google_maps_android_clustering_algo_Algorithm_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/constructor[@name='ScreenBasedAlgorithmAdapter' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.algo.Algorithm']]"
		[Register (".ctor", "(Lcom/google/maps/android/clustering/algo/Algorithm;)V", "")]
		public unsafe ScreenBasedAlgorithmAdapter (global::Android.Gms.Maps.Utils.Clustering.Algorithm.IAlgorithm p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound to this instance, as when Java
			// itself creates the peer, so returning here avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;
			
			try {
				// One JValue holds the single algorithm argument; it lives on the stack, so
				// nothing has to be freed afterwards.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// For a managed subclass the instance is created from GetType(), so the subclass's
				// own Java peer type is built rather than the base class. The cached constructor
				// ID is not used on this path.
				if (GetType () != typeof (ScreenBasedAlgorithmAdapter)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/google/maps/android/clustering/algo/Algorithm;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance only allocates the object. SetHandle binds it to this
					// wrapper first, and FinishCreateInstance then runs the Java constructor, so
					// any callback made during construction can already find this managed object.
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/google/maps/android/clustering/algo/Algorithm;)V", __args);
					return;
				}
				
				// The ID is looked up once; a zero field means no exact-type instance has been
				// built yet.
				if (id_ctor_Lcom_google_maps_android_clustering_algo_Algorithm_ == IntPtr.Zero)
					id_ctor_Lcom_google_maps_android_clustering_algo_Algorithm_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/google/maps/android/clustering/algo/Algorithm;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_google_maps_android_clustering_algo_Algorithm_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_google_maps_android_clustering_algo_Algorithm_, __args);
			} finally {
				// Keeps p0 reachable until the JNI calls have finished, so its Java reference
				// cannot be released while the constructor is still reading it.
				GC.KeepAlive (p0);
			}
		}

		// Delegate for the Java-to-managed getItems path. It is created on the first request and
		// then shared, because the runtime binds one delegate per registered method.
		static Delegate cb_getItems;
#pragma warning disable 0169
		// The runtime calls this by the name given in the Register attribute on Items when it
		// connects a Java method to a managed override.
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
			return cb_getItems;
		}

		// native__this is a borrowed reference, so it is wrapped with DoNotTransfer. The managed
		// collection is turned into a new local reference that Java receives as the return value.
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaCollection.ToLocalJniHandle (__this.Items);
		}
#pragma warning restore 0169

		static IntPtr id_getItems;
		// Exact instances call getItems virtually through the cached ID; subclasses take the
		// nonvirtual branch. TransferLocalRef makes the returned collection wrapper the owner of
		// the local reference, which is why nothing is deleted here.
		public virtual unsafe global::System.Collections.ICollection Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='getItems' and count(parameter)=0]"
			[Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
			get {
				if (id_getItems == IntPtr.Zero)
					id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
				try {
					// The subclass branch resolves its method ID on ThresholdClass on every call
					// instead of caching it.
					if (GetType () == ThresholdType)
						return JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
					else
						return JavaCollection.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getItems", "()Ljava/util/Collection;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Shares the getter/setter pattern below: one cached delegate each for the Java-to-managed
		// read and write of the distance.
		static Delegate cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		// An int return needs no reference conversion, so the managed property value goes straight
		// back to Java.
		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxDistanceBetweenClusteredItems;
		}
#pragma warning restore 0169

		static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
#pragma warning disable 0169
		static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
		{
			if (cb_setMaxDistanceBetweenClusteredItems_I == null)
				cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxDistanceBetweenClusteredItems_I);
			return cb_setMaxDistanceBetweenClusteredItems_I;
		}

		// The value Java passes is assigned through the managed property, so a subclass's setter
		// override runs.
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxDistanceBetweenClusteredItems = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getMaxDistanceBetweenClusteredItems;
		static IntPtr id_setMaxDistanceBetweenClusteredItems_I;
		// The getter and setter cache separate method IDs. The int travels by value inside a
		// JValue, so the setter creates and frees no JNI references.
		public virtual unsafe int MaxDistanceBetweenClusteredItems {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
			[Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
			get {
				if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
					id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMaxDistanceBetweenClusteredItems);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxDistanceBetweenClusteredItems", "()I"));
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='setMaxDistanceBetweenClusteredItems' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
			set {
				// Resolved on the first write, independently of the getter's ID.
				if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
					id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxDistanceBetweenClusteredItems", "(I)V"), __args);
				} finally {
				}
			}
		}

		static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		// The item arrives as a plain Java object because T has no managed counterpart here. It is
		// wrapped without taking ownership, since Java still owns the reference.
		static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItem (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe void AddItem (global::Java.Lang.Object p0)
		{
			if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			// Creates a new local reference that this method owns. The finally block deletes it
			// even when the Java call throws, so repeated calls do not fill the JNI local
			// reference table.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V"), __args);
			} finally {
				// Deleted before KeepAlive; the managed object still exists, only the extra local
				// reference is released.
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		// The incoming collection is wrapped with DoNotTransfer because the reference belongs to
		// Java's call frame, not to this callback.
		static void n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItems (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addItems_Ljava_util_Collection_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;T&gt;']]"
		[Register ("addItems", "(Ljava/util/Collection;)V", "GetAddItems_Ljava_util_Collection_Handler")]
		public virtual unsafe void AddItems (global::System.Collections.ICollection p0)
		{
			if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)V");
			// The managed collection becomes a Java collection reference owned by this method, and
			// it is released in finally just as in AddItem.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addItems_Ljava_util_Collection_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addItems", "(Ljava/util/Collection;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_clearItems;
#pragma warning disable 0169
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
			return cb_clearItems;
		}

		// There are no arguments and no result, so the callback only recovers the instance and
		// calls the virtual method.
		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearItems ();
		}
#pragma warning restore 0169

		static IntPtr id_clearItems;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='clearItems' and count(parameter)=0]"
		[Register ("clearItems", "()V", "GetClearItemsHandler")]
		public virtual void ClearItems ()
		{
			// Lazily cached like the other IDs. No JValue array is needed, which is why this
			// method is not marked unsafe.
			if (id_clearItems == IntPtr.Zero)
				id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_clearItems);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearItems", "()V"));
			} finally {
			}
		}

		static Delegate cb_getClusters_D;
#pragma warning disable 0169
		static Delegate GetGetClusters_DHandler ()
		{
			if (cb_getClusters_D == null)
				cb_getClusters_D = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, IntPtr>) n_GetClusters_D);
			return cb_getClusters_D;
		}

		// The managed result set is turned into a new local reference for Java through JavaSet,
		// which matches the Set return type in the JNI signature.
		static IntPtr n_GetClusters_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getClusters_D;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("getClusters", "(D)Ljava/util/Set;", "GetGetClusters_DHandler")]
		public virtual unsafe global::System.Collections.ICollection GetClusters (double p0)
		{
			// The double is passed by value in a JValue. The Java Set result is wrapped by JavaSet
			// with TransferLocalRef and exposed as a plain ICollection, so callers get no typed
			// cluster elements.
			if (id_getClusters_D == IntPtr.Zero)
				id_getClusters_D = JNIEnv.GetMethodID (class_ref, "getClusters", "(D)Ljava/util/Set;");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaSet.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getClusters_D, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaSet.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getClusters", "(D)Ljava/util/Set;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
#pragma warning disable 0169
		static Delegate GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler ()
		{
			if (cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == null)
				cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_);
			return cb_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
		}

		// The camera position is wrapped as a borrowed CameraPosition before it is handed to the
		// virtual handler.
		static void n_OnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Gms.Maps.Model.CameraPosition p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.CameraPosition> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCameraChange (p0);
		}
#pragma warning restore 0169

		static IntPtr id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='onCameraChange' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.model.CameraPosition']]"
		[Register ("onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V", "GetOnCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_Handler")]
		public virtual unsafe void OnCameraChange (global::Android.Gms.Maps.Model.CameraPosition p0)
		{
			// Unlike AddItem, p0 goes straight into the JValue without a separate local reference,
			// so there is nothing to delete; only KeepAlive is needed.
			if (id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ == IntPtr.Zero)
				id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_ = JNIEnv.GetMethodID (class_ref, "onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onCameraChange_Lcom_google_android_gms_maps_model_CameraPosition_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onCameraChange", "(Lcom/google/android/gms/maps/model/CameraPosition;)V"), __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Mirrors the AddItem callback path: one cached delegate for removals started from Java.
		static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		// The item is borrowed from Java's frame and given to the managed RemoveItem as a plain
		// Java object.
		static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveItem (p0);
		}
#pragma warning restore 0169

		static IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='T']]"
		[Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe void RemoveItem (global::Java.Lang.Object p0)
		{
			if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			// Uses the same ownership rule as AddItem: a local reference created here and deleted
			// in finally, whether or not the call succeeds.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		// Cached delegate for the boolean query, so Java can reach a managed override of
		// ShouldReclusterOnMapMovement.
		static Delegate cb_shouldReclusterOnMapMovement;
#pragma warning disable 0169
		static Delegate GetShouldReclusterOnMapMovementHandler ()
		{
			if (cb_shouldReclusterOnMapMovement == null)
				cb_shouldReclusterOnMapMovement = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldReclusterOnMapMovement);
			return cb_shouldReclusterOnMapMovement;
		}

		// A bool maps directly to the JNI boolean return, so no conversion step is needed.
		static bool n_ShouldReclusterOnMapMovement (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Clustering.Algorithm.ScreenBasedAlgorithmAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldReclusterOnMapMovement ();
		}
#pragma warning restore 0169

		static IntPtr id_shouldReclusterOnMapMovement;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='ScreenBasedAlgorithmAdapter']/method[@name='shouldReclusterOnMapMovement' and count(parameter)=0]"
		[Register ("shouldReclusterOnMapMovement", "()Z", "GetShouldReclusterOnMapMovementHandler")]
		public virtual bool ShouldReclusterOnMapMovement ()
		{
			// Resolved once like the other IDs; the answer comes from CallBooleanMethod for exact
			// instances, or from the nonvirtual call on ThresholdClass for subclasses.
			if (id_shouldReclusterOnMapMovement == IntPtr.Zero)
				id_shouldReclusterOnMapMovement = JNIEnv.GetMethodID (class_ref, "shouldReclusterOnMapMovement", "()Z");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_shouldReclusterOnMapMovement);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "shouldReclusterOnMapMovement", "()Z"));
			} finally {
			}
		}
	}
}
