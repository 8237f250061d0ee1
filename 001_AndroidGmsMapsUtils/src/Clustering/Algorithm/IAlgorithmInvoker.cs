/*
 * Lets .NET code call a Java object that implements the clustering algorithm interface, and lets
 * Java call back into a managed implementation of that interface. Each Java method has two parts:
 * an instance member that looks up a JNI method ID against the object's runtime class on first use
 * and then calls it, and a static `n_` callback that turns the native handle into the managed
 * object and forwards the call. The constructor checks the handle's type and keeps a global
 * reference to the object's class, which every method-ID lookup uses and which Dispose releases.
 * Reference arguments created for a call are deleted after it, while returned collections take
 * over the local reference the call produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering.Algorithm {
	/// <java-name>com/google/maps/android/clustering/algo/Algorithm</java-name>
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/Algorithm", DoNotGenerateAcw=true)]
	internal class IAlgorithmInvoker : global::Java.Lang.Object, global::Android.Gms.Maps.Utils.Clustering.Algorithm.IAlgorithm {
		/// <summary>
		/// Resolved once when the type is initialised and used only by Validate to test the
		/// handle's type; method IDs are looked up against class_ref instead.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/maps/android/clustering/algo/Algorithm");
		/// <summary>
		/// Global reference to the concrete class of this particular Java object, so method IDs
		/// resolve against its actual implementation; it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Gives the base runtime this object's own class reference rather than the interface
		/// class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IAlgorithmInvoker); }
		}

		/// <summary>
		/// Hides the inherited GetObject so callers get the handle typed as IAlgorithm; transfer
		/// decides whether the wrapper takes ownership of the handle.
		/// </summary>
		public static new IAlgorithm GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IAlgorithm> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor initializer, before the base constructor, so a handle of the
		/// wrong Java type throws InvalidCastException before any wrapper state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.algo.Algorithm"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes the field, so a repeated Dispose skips the
		/// delete; the base call then handles the object handle itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
		public IAlgorithmInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference valid only in the current JNI frame, so it
			// is promoted to a global one and the local one is freed straight away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getItems;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate that wraps n_GetItems on first request and caches it in cb_getItems,
		/// so later requests reuse the same instance.
		/// </summary>
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
			return cb_getItems;
		}

		/// <summary>
		/// Called from Java: finds the managed object without taking ownership of its handle and
		/// returns its Items as a new local Java collection reference.
		/// </summary>
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaCollection.ToLocalJniHandle (__this.Items);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until Items is first read, then holds the cached getItems ID for this object's
		/// class.
		/// </summary>
		IntPtr id_getItems;
		public System.Collections.ICollection Items {
			get {
				if (id_getItems == IntPtr.Zero)
					id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
				// TransferLocalRef hands the local reference returned by the call to the
				// collection wrapper, so it is not deleted here.
				return global::Android.Runtime.JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		/// <summary>
		/// Java-side entry for the getter; returns the managed property value directly because an
		/// int needs no conversion.
		/// </summary>
		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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

		/// <summary>
		/// Java-side entry for the setter; p0 is the int Java passed and goes straight to the
		/// managed property.
		/// </summary>
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxDistanceBetweenClusteredItems = p0;
		}
#pragma warning restore 0169

		IntPtr id_getMaxDistanceBetweenClusteredItems;
		IntPtr id_setMaxDistanceBetweenClusteredItems_I;
		/// <summary>
		/// The getter and setter each look up their own method ID, so reading the property never
		/// resolves the setter and writing it never resolves the getter.
		/// </summary>
		public unsafe int MaxDistanceBetweenClusteredItems {
			get {
				if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
					id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID (class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getMaxDistanceBetweenClusteredItems);
			}
			set {
				if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
					id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
				// Builds a one-element argument array on the stack; JValue wraps the int as the
				// single JNI argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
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

		static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The item is wrapped without ownership because the handle belongs to the Java caller.
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItem (p0);
		}
#pragma warning restore 0169

		IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		public unsafe void AddItem (global::Java.Lang.Object p0)
		{
			if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			// Creates a local reference for p0 that this method owns; it is deleted after the call
			// to keep local references from building up when the caller runs in a long native
			// frame.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		static void n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java collection without taking ownership, so the caller's
			// reference stays valid.
			ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItems (p0);
		}
#pragma warning restore 0169

		IntPtr id_addItems_Ljava_util_Collection_;
		public unsafe void AddItems (System.Collections.ICollection p0)
		{
			if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
				id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)V");
			// Converts the managed collection to a Java collection and returns a local reference,
			// which is deleted once addItems returns.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_addItems_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_clearItems;
#pragma warning disable 0169
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
			return cb_clearItems;
		}

		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearItems ();
		}
#pragma warning restore 0169

		IntPtr id_clearItems;
		/// <summary>
		/// Takes no arguments, so the call is made without a JValue array.
		/// </summary>
		public void ClearItems ()
		{
			if (id_clearItems == IntPtr.Zero)
				id_clearItems = JNIEnv.GetMethodID (class_ref, "clearItems", "()V");
			JNIEnv.CallVoidMethod (Handle, id_clearItems);
		}

		static Delegate cb_getClusters_D;
#pragma warning disable 0169
		static Delegate GetGetClusters_DHandler ()
		{
			if (cb_getClusters_D == null)
				cb_getClusters_D = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, IntPtr>) n_GetClusters_D);
			return cb_getClusters_D;
		}

		static IntPtr n_GetClusters_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed result into a Java Set handle, because the Java signature
			// returns java.util.Set.
			return global::Android.Runtime.JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
		}
#pragma warning restore 0169

		IntPtr id_getClusters_D;
		/// <summary>
		/// Example: GetClusters(12.0) puts 12.0 into the one JValue as a double, calls
		/// getClusters(D), and wraps the returned Set as an ICollection that owns its local
		/// reference.
		/// </summary>
		public unsafe System.Collections.ICollection GetClusters (double p0)
		{
			if (id_getClusters_D == IntPtr.Zero)
				id_getClusters_D = JNIEnv.GetMethodID (class_ref, "getClusters", "(D)Ljava/util/Set;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return global::Android.Runtime.JavaSet.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getClusters_D, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Clustering.Algorithm.IAlgorithm __this = global::Java.Lang.Object.GetObject<Clustering.Algorithm.IAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveItem (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		/// <summary>
		/// Follows the same steps as AddItem: look up the ID on first use, pass a local reference
		/// to the item, then delete that reference after the call.
		/// </summary>
		public unsafe void RemoveItem (global::Java.Lang.Object p0)
		{
			if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
				id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

}
