/*
 * Wraps a Java object that implements the cluster-renderer interface so managed code can call it
 * through JNI, and supplies static callbacks through which Java can reach a managed
 * implementation. Construction first checks the handle against the Java interface, then keeps a
 * global reference to the object's actual class. Each outgoing call looks up its method ID on that
 * class the first time it runs, caches it, and invokes it with JNIEnv.CallVoidMethod. Each
 * incoming n_ callback finds the managed peer for the Java receiver and forwards to the matching
 * interface method. Dispose releases the global class reference.
 */
using System;
using System.Collections;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering.View {
    /// <summary>
    /// Binds this type to the Java interface name; DoNotGenerateAcw means no Java callable wrapper
    /// is produced for it.
    /// </summary>
    [Register ("com/google/maps/android/clustering/view/ClusterRenderer", DoNotGenerateAcw = true)]
    internal class IClusterRendererInvoker : Java.Lang.Object, IClusterRenderer, IJavaObject, IDisposable
    {
	    /// <summary>
	    /// Resolved once per process when the type is initialised and used only by Validate for the
	    /// instance-of check; it names the interface, not the concrete class.
	    /// </summary>
	    static IntPtr java_class_ref = JNIEnv.FindClass ("com/google/maps/android/clustering/view/ClusterRenderer");

	    /// <summary>
	    /// Global reference to the wrapped object's runtime class, created in the constructor and
	    /// released in Dispose; every method-ID lookup below runs against it, so IDs resolve on the
	    /// implementing class.
	    /// </summary>
	    IntPtr class_ref;

	    /// <summary>
	    /// Supplies the object's own class handle to the Java.Lang.Object base rather than the
	    /// interface reference.
	    /// </summary>
	    protected override IntPtr ThresholdClass {
		    get { return class_ref; }
	    }

	    /// <summary>
	    /// Paired with ThresholdClass to identify this wrapper type to the base class.
	    /// </summary>
	    protected override Type ThresholdType {
		    get { return typeof (IClusterRendererInvoker); }
	    }

	    /// <summary>
	    /// Returns the managed peer for the handle through the runtime lookup, honouring the
	    /// ownership given in transfer.
	    /// </summary>
	    public static IClusterRenderer GetObject (IntPtr handle, JniHandleOwnership transfer)
	    {
		    return Java.Lang.Object.GetObject<IClusterRenderer> (handle, transfer);
	    }

	    /// <summary>
	    /// Runs as the base-constructor argument, so a handle that does not implement the interface
	    /// is rejected before any peer state is set up.
	    /// </summary>
	    static IntPtr Validate (IntPtr handle)
	    {
		    // The message names the Java class of the offending instance, read from the handle,
		    // next to the expected interface name.
		    if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				    JNIEnv.GetClassNameFromInstance (handle), "com.google.maps.android.clustering.view.ClusterRenderer"));
		    return handle;
	    }

	    /// <summary>
	    /// Deletes the global class reference before the base releases the object handle.
	    /// </summary>
	    protected override void Dispose (bool disposing)
	    {
		    if (class_ref != IntPtr.Zero)
			    JNIEnv.DeleteGlobalRef (class_ref);
		    // Zeroing the field means a second Dispose skips DeleteGlobalRef instead of freeing
		    // the same reference twice.
		    class_ref = IntPtr.Zero;
		    base.Dispose (disposing);
	    }

	    /// <summary>
	    /// Handle is valid here because Validate has already passed it to the base constructor.
	    /// </summary>
	    public IClusterRendererInvoker (IntPtr handle, JniHandleOwnership transfer)
		    : base (Validate (handle), transfer)
	    {
		    // GetObjectClass returns a local reference, which stays valid only for the current JNI
		    // frame.
		    IntPtr localClass = JNIEnv.GetObjectClass (Handle);
		    // Promoted to a global reference so the class outlives this frame and can serve every
		    // later GetMethodID call.
		    class_ref = JNIEnv.NewGlobalRef (localClass);
		    // The local reference is no longer needed once the global one exists; deleting it
		    // frees its slot in the local reference table.
		    JNIEnv.DeleteLocalRef (localClass);
	    }

	    /// <summary>
	    /// Cached delegate for the Java-to-managed onAdd entry point; null until first requested,
	    /// then reused for every request.
	    /// </summary>
	    static Delegate cb_onAdd;

	    /// <summary>
	    /// Returns the cached delegate, creating it on the first request by wrapping n_OnAdd with
	    /// JNINativeWrapper.CreateDelegate; each Get...Handler below follows this pattern.
	    /// </summary>
	    static Delegate GetOnAddHandler ()
	    {
		    if (cb_onAdd == null)
			    cb_onAdd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnAdd);
		    return cb_onAdd;
	    }

	    /// <summary>
	    /// Entry point for Java calls: receives the JNI environment pointer and the Java receiver,
	    /// with no further arguments, matching the "()V" signature.
	    /// </summary>
	    static void n_OnAdd (IntPtr jnienv, IntPtr native__this)
	    {
		    // DoNotTransfer because the receiver handle is borrowed from the Java caller and must
		    // not be released by the managed peer.
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    renderer.OnAdd ();
	    }

	    /// <summary>
	    /// Per-instance method-ID cache; zero means not yet looked up, and each id_ field below
	    /// works the same way.
	    /// </summary>
	    IntPtr id_onAdd;

	    /// <summary>
	    /// Looks up "onAdd" on the object's class on first use, then calls it on the wrapped handle
	    /// with no arguments.
	    /// </summary>
	    public void OnAdd ()
	    {
		    if (id_onAdd == IntPtr.Zero)
			    id_onAdd = JNIEnv.GetMethodID (class_ref, "onAdd", "()V");
		    JNIEnv.CallVoidMethod (Handle, id_onAdd);
	    }

	    /// <summary>
	    /// Cached delegate for the onClustersChanged callback, which takes one java.util.Set
	    /// argument.
	    /// </summary>
	    static Delegate cb_onClustersChanged_Ljava_util_Set_;

	    static Delegate GetOnClustersChanged_Ljava_util_Set_Handler ()
	    {
		    if (cb_onClustersChanged_Ljava_util_Set_ == null)
			    cb_onClustersChanged_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnClustersChanged_Ljava_util_Set_);
		    return cb_onClustersChanged_Ljava_util_Set_;
	    }

	    /// <summary>
	    /// Converts the incoming Java Set into a managed collection before forwarding it.
	    /// </summary>
	    static void n_OnClustersChanged_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    // The Set handle belongs to the Java caller, so it is wrapped without taking
		    // ownership.
		    ICollection clusters = JavaSet.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
		    renderer.OnClustersChanged (clusters);
	    }

	    IntPtr id_onClustersChanged_Ljava_util_Set_;

	    /// <summary>
	    /// Converts the managed collection to a Java Set handle, passes it as the single argument
	    /// and frees that handle afterwards.
	    /// </summary>
	    public unsafe void OnClustersChanged (ICollection p0)
	    {
		    if (id_onClustersChanged_Ljava_util_Set_ == IntPtr.Zero)
			    id_onClustersChanged_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "onClustersChanged", "(Ljava/util/Set;)V");
		    // ToLocalJniHandle yields a local reference that this method owns and must delete.
		    IntPtr native_p0 = JavaSet.ToLocalJniHandle (p0);
		    // One JValue slot on the stack, matching the single parameter in "(Ljava/util/Set;)V".
		    JValue* args = stackalloc JValue [1];
		    args [0] = new JValue (native_p0);
		    JNIEnv.CallVoidMethod (Handle, id_onClustersChanged_Ljava_util_Set_, args);
		    // Deleted only after CallVoidMethod returns, because the Java method reads the Set
		    // through this reference during the call.
		    JNIEnv.DeleteLocalRef (native_p0);
	    }

	    static Delegate cb_onRemove;

	    static Delegate GetOnRemoveHandler ()
	    {
		    if (cb_onRemove == null)
			    cb_onRemove = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnRemove);
		    return cb_onRemove;
	    }

	    static void n_OnRemove (IntPtr jnienv, IntPtr native__this)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    renderer.OnRemove ();
	    }

	    IntPtr id_onRemove;

	    public void OnRemove ()
	    {
		    if (id_onRemove == IntPtr.Zero)
			    id_onRemove = JNIEnv.GetMethodID (class_ref, "onRemove", "()V");
		    JNIEnv.CallVoidMethod (Handle, id_onRemove);
	    }

	    /// <summary>
	    /// Cached delegate for setAnimation, whose Java parameter is a boolean ("Z").
	    /// </summary>
	    static Delegate cb_setAnimation_Z;

	    static Delegate GetSetAnimation_ZHandler ()
	    {
		    if (cb_setAnimation_Z == null)
			    cb_setAnimation_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAnimation_Z);
		    return cb_setAnimation_Z;
	    }

	    /// <summary>
	    /// The boolean arrives already marshalled, so it is forwarded unchanged.
	    /// </summary>
	    static void n_SetAnimation_Z (IntPtr jnienv, IntPtr native__this, bool p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    renderer.SetAnimation (p0);
	    }

	    IntPtr id_setAnimation_Z;

	    /// <summary>
	    /// Passes p0 as a JNI boolean in one stack slot to match the "(Z)V" signature.
	    /// </summary>
	    public unsafe void SetAnimation (bool p0)
	    {
		    if (id_setAnimation_Z == IntPtr.Zero)
			    id_setAnimation_Z = JNIEnv.GetMethodID (class_ref, "setAnimation", "(Z)V");
		    JValue* args = stackalloc JValue [1];
		    args [0] = new JValue (p0);
		    JNIEnv.CallVoidMethod (Handle, id_setAnimation_Z, args);
	    }

	    /// <summary>
	    /// Cached delegate for the cluster click-listener setter; the three remaining listener
	    /// setters repeat this pattern for their own listener types.
	    /// </summary>
	    static Delegate cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;

	    static Delegate GetSetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_Handler ()
	    {
		    if (cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == null)
			    cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_);
		    return cb_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;
	    }

	    /// <summary>
	    /// Resolves both the renderer and the listener argument to managed peers without taking
	    /// ownership of either handle.
	    /// </summary>
	    static void n_SetOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    var listener = Java.Lang.Object.GetObject<ClusterManager.IOnClusterClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
		    renderer.SetOnClusterClickListener (listener);
	    }

	    IntPtr id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_;

	    /// <summary>
	    /// Passes the listener's Java handle as the single argument of setOnClusterClickListener.
	    /// </summary>
	    public unsafe void SetOnClusterClickListener (ClusterManager.IOnClusterClickListener p0)
	    {
		    // The '$' in the signature marks OnClusterClickListener as a nested type of
		    // ClusterManager, as JNI type descriptors require.
		    if (id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ == IntPtr.Zero)
			    id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterClickListener;)V");
		    JValue* args = stackalloc JValue [1];
		    // JValue built from the listener object carries its JNI handle, so p0 must already be
		    // a Java-backed object.
		    args [0] = new JValue (p0);
		    JNIEnv.CallVoidMethod (Handle, id_setOnClusterClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterClickListener_, args);
	    }

	    /// <summary>
	    /// Cached delegate for the setter of the cluster info-window click listener.
	    /// </summary>
	    static Delegate cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;

	    static Delegate GetSetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_Handler ()
	    {
		    if (cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == null)
			    cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_);
		    return cb_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;
	    }

	    /// <summary>
	    /// Wraps the incoming listener handle without ownership and forwards it to the managed
	    /// renderer.
	    /// </summary>
	    static void n_SetOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    var listener = Java.Lang.Object.GetObject<ClusterManager.IOnClusterInfoWindowClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
		    renderer.SetOnClusterInfoWindowClickListener (listener);
	    }

	    IntPtr id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_;

	    /// <summary>
	    /// Same single-argument call pattern as SetOnClusterClickListener, using the
	    /// OnClusterInfoWindowClickListener descriptor.
	    /// </summary>
	    public unsafe void SetOnClusterInfoWindowClickListener (ClusterManager.IOnClusterInfoWindowClickListener p0)
	    {
		    if (id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ == IntPtr.Zero)
			    id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterInfoWindowClickListener;)V");
		    JValue* args = stackalloc JValue [1];
		    args [0] = new JValue (p0);
		    JNIEnv.CallVoidMethod (Handle, id_setOnClusterInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterInfoWindowClickListener_, args);
	    }

	    /// <summary>
	    /// Cached delegate for the setter of the click listener on individual cluster items.
	    /// </summary>
	    static Delegate cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;

	    static Delegate GetSetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_Handler ()
	    {
		    if (cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == null)
			    cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_);
		    return cb_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;
	    }

	    /// <summary>
	    /// Looks up managed peers for the receiver and the item-click listener, then forwards the
	    /// call.
	    /// </summary>
	    static void n_SetOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    var listener = Java.Lang.Object.GetObject<ClusterManager.IOnClusterItemClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
		    renderer.SetOnClusterItemClickListener (listener);
	    }

	    IntPtr id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_;

	    /// <summary>
	    /// Calls setOnClusterItemClickListener on the wrapped object with the listener's handle as
	    /// the only argument.
	    /// </summary>
	    public unsafe void SetOnClusterItemClickListener (ClusterManager.IOnClusterItemClickListener p0)
	    {
		    if (id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ == IntPtr.Zero)
			    id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemClickListener;)V");
		    JValue* args = stackalloc JValue [1];
		    args [0] = new JValue (p0);
		    JNIEnv.CallVoidMethod (Handle, id_setOnClusterItemClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemClickListener_, args);
	    }

	    /// <summary>
	    /// Cached delegate for the setter of the info-window click listener on individual cluster
	    /// items.
	    /// </summary>
	    static Delegate cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;

	    static Delegate GetSetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_Handler ()
	    {
		    if (cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == null)
			    cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_);
		    return cb_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;
	    }

	    /// <summary>
	    /// Borrowed handles again: neither the receiver nor the listener reference is released
	    /// here.
	    /// </summary>
	    static void n_SetOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	    {
		    var renderer = Java.Lang.Object.GetObject<IClusterRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		    var listener = Java.Lang.Object.GetObject<ClusterManager.IOnClusterItemInfoWindowClickListener> (native_p0, JniHandleOwnership.DoNotTransfer);
		    renderer.SetOnClusterItemInfoWindowClickListener (listener);
	    }

	    IntPtr id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_;

	    /// <summary>
	    /// Last setter; looks up its method ID on first use against the class held in class_ref,
	    /// which Dispose clears.
	    /// </summary>
	    public unsafe void SetOnClusterItemInfoWindowClickListener (ClusterManager.IOnClusterItemInfoWindowClickListener p0)
	    {
		    if (id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ == IntPtr.Zero)
			    id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_ = JNIEnv.GetMethodID (class_ref, "setOnClusterItemInfoWindowClickListener", "(Lcom/google/maps/android/clustering/ClusterManager$OnClusterItemInfoWindowClickListener;)V");
		    JValue* args = stackalloc JValue [1];
		    args [0] = new JValue (p0);
		    // Calls setOnClusterItemInfoWindowClickListener with the listener passed in one stack
		    // slot.
		    JNIEnv.CallVoidMethod (Handle, id_setOnClusterItemInfoWindowClickListener_Lcom_google_maps_android_clustering_ClusterManager_OnClusterItemInfoWindowClickListener_, args);
	    }
    }
}
