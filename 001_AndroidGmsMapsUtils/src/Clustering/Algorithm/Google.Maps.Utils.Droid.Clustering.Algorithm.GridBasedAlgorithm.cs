/*
 * Exposes the Java grid-based clustering algorithm to managed code through JNI and lets managed
 * subclasses override it. Each managed member first looks up and caches a JNI method ID in a
 * static field. It then packs its arguments into a stack-allocated JValue array and calls the Java
 * method. The call is virtual when the object is exactly this class, and nonvirtual against this
 * class when it is a managed subclass. For the other direction, each Get*Handler method builds and
 * caches a delegate to a static n_* method, which finds the managed wrapper for the Java object
 * and forwards to the public member. All instances share the static class handle, method IDs and
 * delegates, and each is filled lazily on first use.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering.Algorithm
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']"
    [global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/GridBasedAlgorithm", DoNotGenerateAcw=true)]
    [global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.google.maps.android.clustering.ClusterItem"})]
    public partial class GridBasedAlgorithm : global::Java.Lang.Object, IAlgorithm {

        // Holds the Java class reference that FindClass stores on its first lookup. Every instance
        // reuses it, so the class lookup is not repeated.
        internal static IntPtr java_class_handle;
        // Passes the cached handle by ref, so the first read fills java_class_handle and later
        // reads return the stored value.
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/google/maps/android/clustering/algo/GridBasedAlgorithm", ref java_class_handle);
            }
        }

        // Every member compares the runtime type with ThresholdType and uses this class reference
        // for nonvirtual calls when the two differ.
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (GridBasedAlgorithm); }
        }

        // The runtime uses this constructor to wrap an existing Java object; transfer says whether
        // the wrapper takes over the given reference or only borrows it.
        protected GridBasedAlgorithm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Caches the JNI ID of the Java no-argument constructor once it has been looked up.
        static IntPtr id_ctor;

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/constructor[@name='GridBasedAlgorithm' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public GridBasedAlgorithm () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When a Java peer is already attached, no second Java object is created for this
            // wrapper.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // For a managed subclass, the Java object is created from the subclass's own Java
                // type, so Java calls to overridden methods reach the managed overrides.
                if (GetType () != typeof (GridBasedAlgorithm)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // The constructor ID is looked up only on the first direct construction and reused
                // after that.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                // Creation happens in two steps, and the wrapper takes ownership of the new local
                // reference between them. This way the handle is set before the Java constructor
                // runs in FinishCreateInstance.
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            } finally {
            }
        }

        // Caches the delegate that Java calls for getItems on a subclass, so it is built at most
        // once.
        static Delegate cb_getItems;
#pragma warning disable 0169
        // The Register attribute on the Items getter names this method; the runtime calls it to
        // get the native callback for a Java subclass type.
        static Delegate GetGetItemsHandler ()
        {
            if (cb_getItems == null)
                cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
            return cb_getItems;
        }

        // Runs when Java calls getItems on a subclass instance. It borrows the Java reference to
        // find the managed wrapper, reads Items so an override is used, and returns the result as
        // a new local JNI reference.
        static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JavaCollection.ToLocalJniHandle (__this.Items);
        }
#pragma warning restore 0169

        static IntPtr id_getItems;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getItems' and count(parameter)=0]"
        public virtual unsafe global::System.Collections.ICollection Items {
            // Binds this getter to the Java method getItems, which takes no arguments and returns
            // a java.util.Collection.
            [Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
            get {
                if (id_getItems == IntPtr.Zero)
                    id_getItems = JNIEnv.GetMethodID (class_ref, "getItems", "()Ljava/util/Collection;");
                try {
                    // With an exact type match, a normal virtual call is made. Otherwise the
                    // method of this Java class is called nonvirtually, so the Java base behaviour
                    // runs instead of the subclass's Java override calling straight back into
                    // managed code. The returned reference is handed to the collection wrapper
                    // with TransferLocalRef, so the wrapper releases it.
                    if (GetType () == ThresholdType)
                        return Android.Runtime.JavaCollection.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
                    else
                        return Android.Runtime.JavaCollection.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getItems", "()Ljava/util/Collection;")), JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        // Caches the callback delegate for the Java getter of the maximum clustering distance.
        static Delegate cb_getMaxDistanceBetweenClusteredItems;
#pragma warning disable 0169
        static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
        {
            if (cb_getMaxDistanceBetweenClusteredItems == null)
                cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
            return cb_getMaxDistanceBetweenClusteredItems;
        }

        // Runs when Java reads the distance on a subclass instance and forwards it to the managed
        // property, which may be overridden.
        static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MaxDistanceBetweenClusteredItems;
        }
#pragma warning restore 0169

        // Caches the callback delegate for the Java setter; the _I suffix matches its single int
        // parameter.
        static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
#pragma warning disable 0169
        static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
        {
            if (cb_setMaxDistanceBetweenClusteredItems_I == null)
                cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxDistanceBetweenClusteredItems_I);
            return cb_setMaxDistanceBetweenClusteredItems_I;
        }

        // Runs when Java sets the distance on a subclass instance; p0 is the int value Java
        // passed, written through the managed property.
        static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MaxDistanceBetweenClusteredItems = p0;
        }
#pragma warning restore 0169

        // The getter and setter are separate Java methods, so each has its own cached method ID.
        static IntPtr id_getMaxDistanceBetweenClusteredItems;
        static IntPtr id_setMaxDistanceBetweenClusteredItems_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
        public virtual unsafe int MaxDistanceBetweenClusteredItems {
            [Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
            get {
                // In the getter, only the ID for the exact-type path is cached; the subclass path
                // looks up the ID again on each call.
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
            // Binds this setter to the Java method setMaxDistanceBetweenClusteredItems, which
            // takes an int and returns void.
            [Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
            set {
                if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
                    id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID (class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
                try {
                    // A single JValue on the stack is enough for the one int argument and lasts
                    // only for this call.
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

        // Caches the callback delegate for addItem, which takes a ClusterItem.
        static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
        static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Runs when Java adds an item to a subclass instance. The item is wrapped as a
        // Java.Lang.Object without taking ownership of its reference, then passed to AddItem.
        static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AddItem (p0);
        }
#pragma warning restore 0169

        // Caches the JNI ID of addItem with its ClusterItem signature.
        static IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
        [Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe void AddItem (global::Java.Lang.Object p0)
        {
            if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
            // Makes a local JNI reference to the item that this method owns for the duration of
            // the call.
            IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V"), __args);
            } finally {
                // Runs even when the Java call throws, so the local reference is always freed.
                // KeepAlive keeps p0 reachable until the Java call has returned.
                JNIEnv.DeleteLocalRef (native_p0);
                GC.KeepAlive (p0);
            }
        }

        // Caches the callback delegate for addItems, which takes a java.util.Collection.
        static Delegate cb_addItems_Ljava_util_Collection_;
#pragma warning disable 0169
        static Delegate GetAddItems_Ljava_util_Collection_Handler ()
        {
            if (cb_addItems_Ljava_util_Collection_ == null)
                cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItems_Ljava_util_Collection_);
            return cb_addItems_Ljava_util_Collection_;
        }

        // Runs when Java adds a whole collection to a subclass instance. The Java collection is
        // wrapped without taking over its reference.
        static void n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::System.Collections.ICollection p0 = Android.Runtime.JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AddItems (p0);
        }
#pragma warning restore 0169

        // Caches the JNI ID of addItems.
        static IntPtr id_addItems_Ljava_util_Collection_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection']]"
        [Register ("addItems", "(Ljava/util/Collection;)V", "GetAddItems_Ljava_util_Collection_Handler")]
        public virtual unsafe void AddItems (global::System.Collections.ICollection p0)
        {
            if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
                id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "addItems", "(Ljava/util/Collection;)V");
            // Turns the managed collection into a Java collection reference; this method deletes
            // that reference in the finally block below.
            IntPtr native_p0 = Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_addItems_Ljava_util_Collection_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addItems", "(Ljava/util/Collection;)V"), __args);
            } finally {
                // Frees the collection's local reference on both the success and the exception
                // path, and keeps p0 alive until the Java call has finished.
                JNIEnv.DeleteLocalRef (native_p0);
                GC.KeepAlive (p0);
            }
        }

        // Caches the callback delegate for clearItems, which takes no arguments.
        static Delegate cb_clearItems;
#pragma warning disable 0169
        static Delegate GetClearItemsHandler ()
        {
            if (cb_clearItems == null)
                cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
            return cb_clearItems;
        }

        // Runs when Java clears a subclass instance and forwards to ClearItems, so an override can
        // take part.
        static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ClearItems ();
        }
#pragma warning restore 0169

        static IntPtr id_clearItems;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='clearItems' and count(parameter)=0]"
        [Register ("clearItems", "()V", "GetClearItemsHandler")]
        public virtual unsafe void ClearItems ()
        {
            // Because clearItems has no arguments, no JValue array is built before the call.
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

        // Caches the callback delegate for getClusters; the _D suffix matches its double
        // parameter.
        static Delegate cb_getClusters_D;
#pragma warning disable 0169
        static Delegate GetGetClusters_DHandler ()
        {
            if (cb_getClusters_D == null)
                cb_getClusters_D = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, IntPtr>) n_GetClusters_D);
            return cb_getClusters_D;
        }

        // Runs when Java asks a subclass instance for clusters. It passes the double through and
        // converts the returned managed collection into a local java.util.Set reference.
        static IntPtr n_GetClusters_D (IntPtr jnienv, IntPtr native__this, double p0)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return Android.Runtime.JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
        }
#pragma warning restore 0169

        // Caches the JNI ID of getClusters, which returns a java.util.Set.
        static IntPtr id_getClusters_D;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='double']]"
        [Register ("getClusters", "(D)Ljava/util/Set;", "GetGetClusters_DHandler")]
        public virtual unsafe global::System.Collections.ICollection GetClusters (double p0)
        {
            if (id_getClusters_D == IntPtr.Zero)
                id_getClusters_D = JNIEnv.GetMethodID (class_ref, "getClusters", "(D)Ljava/util/Set;");
            try {
                JValue* __args = stackalloc JValue [1];
                // The double argument travels to Java as the only JValue.
                __args [0] = new JValue (p0);
                // The resulting Set reference is handed to JavaSet.FromJniHandle with
                // TransferLocalRef, so the returned wrapper owns and later releases it.
                if (GetType () == ThresholdType)
                    return Android.Runtime.JavaSet.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getClusters_D, __args), JniHandleOwnership.TransferLocalRef);
                else
                    return Android.Runtime.JavaSet.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getClusters", "(D)Ljava/util/Set;"), __args), JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        // Caches the callback delegate for removeItem, which takes a ClusterItem.
        static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
#pragma warning disable 0169
        static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
        {
            if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        // Runs when Java removes an item from a subclass instance, borrowing the item reference
        // and forwarding to RemoveItem.
        static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.RemoveItem (p0);
        }
#pragma warning restore 0169

        // Caches the JNI ID of removeItem with its ClusterItem signature.
        static IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
        [Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
        public virtual unsafe void RemoveItem (global::Java.Lang.Object p0)
        {
            if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID (class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
            // This local reference to the item belongs to this method and is deleted in the
            // finally block.
            IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V"), __args);
            } finally {
                // Deleting the reference here covers both normal return and exceptions, and
                // KeepAlive holds p0 until the Java call is done.
                JNIEnv.DeleteLocalRef (native_p0);
                GC.KeepAlive (p0);
            }
        }

    }
}
