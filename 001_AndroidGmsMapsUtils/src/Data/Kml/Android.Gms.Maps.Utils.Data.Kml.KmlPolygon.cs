/*
 * Wraps a Java KML polygon object so .NET code can build one from an outer ring and a list of
 * inner rings, then read its geometry back. The constructor turns both coordinate lists into Java
 * lists and creates the Java instance. Each of the four properties looks up its JNI method ID
 * once, calls the Java getter and converts the result. Each property also has a static handler and
 * callback pair, which Java uses to reach a .NET subclass that overrides that property. The class
 * handle and method IDs are static caches, filled lazily on first use and shared by all instances.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Data.Kml {
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlPolygon", DoNotGenerateAcw=true)]
	public class KmlPolygon : global::Java.Lang.Object, IDataPolygon, IGeometry {

		/// <summary>
		/// Holds the JNI class reference; FindClass receives it by ref and fills it on the first
		/// lookup, so later reads of class_ref reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/maps/android/data/kml/KmlPolygon", ref java_class_handle);
			}
		}

		/// <summary>
		/// Getters compare GetType() with ThresholdType to decide between a virtual and a
		/// nonvirtual Java call, and the nonvirtual call targets ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (KmlPolygon); }
		}

		/// <summary>
		/// Used when wrapping an existing Java object; transfer tells the wrapper whether it takes
		/// ownership of javaReference.
		/// </summary>
		protected KmlPolygon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the two-list constructor; it stays zero until an instance of exactly this
		/// type is first constructed.
		/// </summary>
		static IntPtr id_ctor_Ljava_util_List_Ljava_util_List_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']/constructor[@name='KmlPolygon' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='java.util.List']]"
		[Register (".ctor", "(Ljava/util/List;Ljava/util/List;)V", "")]
		public unsafe KmlPolygon (IList<global::Android.Gms.Maps.Model.LatLng> native_outerBoundaryCoordinates, IList<System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>> native_innerBoundaryCoordinates)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this peer, so creating a
			// second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Each list becomes a local JNI reference; the inner argument is a list of lists, one
			// list per hole.
			IntPtr native_native_outerBoundaryCoordinates = global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (native_outerBoundaryCoordinates);
			IntPtr native_native_innerBoundaryCoordinates = global::Android.Runtime.JavaList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.ToLocalJniHandle (native_innerBoundaryCoordinates);
			try {
				// The argument order must match the signature: outer boundary first, inner
				// boundaries second.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_native_outerBoundaryCoordinates);
				__args [1] = new JValue (native_native_innerBoundaryCoordinates);
				// For a .NET subclass, the instance is created by type and signature rather than
				// by the cached ID, so the subclass's own Java type is instantiated.
				if (GetType () != typeof (KmlPolygon)) {
					SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Ljava/util/List;Ljava/util/List;)V", __args),
						JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Ljava/util/List;Ljava/util/List;)V", __args);
					return;
				}

				// Looked up only once; later constructions reuse the cached ID.
				if (id_ctor_Ljava_util_List_Ljava_util_List_ == IntPtr.Zero)
					id_ctor_Ljava_util_List_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/util/List;Ljava/util/List;)V");
				// Creation is split in two: the start call yields the new object, whose local
				// reference the wrapper takes over, and the finish call completes construction on
				// that handle.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_util_List_Ljava_util_List_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_util_List_Ljava_util_List_, __args);
			} finally {
				// These run even if creation throws, so the local references never leak, and
				// KeepAlive keeps the managed lists reachable until the JNI calls are done.
				JNIEnv.DeleteLocalRef (native_native_outerBoundaryCoordinates);
				JNIEnv.DeleteLocalRef (native_native_innerBoundaryCoordinates);
				global::System.GC.KeepAlive (native_outerBoundaryCoordinates);
				global::System.GC.KeepAlive (native_innerBoundaryCoordinates);
			}
		}

		/// <summary>
		/// Cached so the native delegate is built at most once.
		/// </summary>
		static Delegate cb_getGeometryObject;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of the Register attribute on
		/// GeometryObject.
		/// </summary>
		static Delegate GetGetGeometryObjectHandler ()
		{
			if (cb_getGeometryObject == null)
				cb_getGeometryObject = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGeometryObject);
			return cb_getGeometryObject;
		}

		/// <summary>
		/// Java calls this when it invokes getGeometryObject on an object backed by .NET; the peer
		/// is looked up without taking ownership, and its possibly overridden property is returned
		/// as a new local reference.
		/// </summary>
		static IntPtr n_GetGeometryObject (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GeometryObject);
		}
#pragma warning restore 0169

		static IntPtr id_getGeometryObject;
		/// <summary>
		/// Wraps the returned Java object, taking over its local reference.
		/// </summary>
		public virtual unsafe global::Java.Lang.Object GeometryObject {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']/method[@name='getGeometryObject' and count(parameter)=0]"
			[Register ("getGeometryObject", "()Ljava/lang/Object;", "GetGetGeometryObjectHandler")]
			get {
				if (id_getGeometryObject == IntPtr.Zero)
					id_getGeometryObject = JNIEnv.GetMethodID (class_ref, "getGeometryObject", "()Ljava/lang/Object;");
				try {

					// When the type is exactly KmlPolygon, a normal virtual call is made.
					// Otherwise a nonvirtual call runs the Java implementation directly, so an
					// override that calls base does not re-enter itself. On that path the method
					// ID is looked up on every call.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_getGeometryObject), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGeometryObject", "()Ljava/lang/Object;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getGeometryType callback.
		/// </summary>
		static Delegate cb_getGeometryType;
#pragma warning disable 0169
		static Delegate GetGetGeometryTypeHandler ()
		{
			if (cb_getGeometryType == null)
				cb_getGeometryType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGeometryType);
			return cb_getGeometryType;
		}

		/// <summary>
		/// Reverse path for getGeometryType: reads the managed property and returns it to Java as a
		/// new Java string.
		/// </summary>
		static IntPtr n_GetGeometryType (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GeometryType);
		}
#pragma warning restore 0169

		static IntPtr id_getGeometryType;
		/// <summary>
		/// GetString converts the Java string and, through TransferLocalRef, releases the local
		/// reference it received.
		/// </summary>
		public virtual unsafe string GeometryType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']/method[@name='getGeometryType' and count(parameter)=0]"
			[Register ("getGeometryType", "()Ljava/lang/String;", "GetGetGeometryTypeHandler")]
			get {
				if (id_getGeometryType == IntPtr.Zero)
					id_getGeometryType = JNIEnv.GetMethodID (class_ref, "getGeometryType", "()Ljava/lang/String;");
				try {

					// Same virtual or nonvirtual choice as in GeometryObject.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getGeometryType), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGeometryType", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getInnerBoundaryCoordinates callback.
		/// </summary>
		static Delegate cb_getInnerBoundaryCoordinates;
#pragma warning disable 0169
		static Delegate GetGetInnerBoundaryCoordinatesHandler ()
		{
			if (cb_getInnerBoundaryCoordinates == null)
				cb_getInnerBoundaryCoordinates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInnerBoundaryCoordinates);
			return cb_getInnerBoundaryCoordinates;
		}

		/// <summary>
		/// Turns the managed list of inner rings into a Java list reference for the Java caller.
		/// </summary>
		static IntPtr n_GetInnerBoundaryCoordinates (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.ToLocalJniHandle (__this.InnerBoundaryCoordinates);
		}
#pragma warning restore 0169

		static IntPtr id_getInnerBoundaryCoordinates;
		/// <summary>
		/// The result is a list of rings, each a list of LatLng points, wrapped from the Java list
		/// whose local reference is handed over.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>> InnerBoundaryCoordinates {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']/method[@name='getInnerBoundaryCoordinates' and count(parameter)=0]"
			[Register ("getInnerBoundaryCoordinates", "()Ljava/util/List;", "GetGetInnerBoundaryCoordinatesHandler")]
			get {
				if (id_getInnerBoundaryCoordinates == IntPtr.Zero)
					id_getInnerBoundaryCoordinates = JNIEnv.GetMethodID (class_ref, "getInnerBoundaryCoordinates", "()Ljava/util/List;");
				try {

					// Same dispatch rule as the other getters.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getInnerBoundaryCoordinates), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng>>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInnerBoundaryCoordinates", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getOuterBoundaryCoordinates callback.
		/// </summary>
		static Delegate cb_getOuterBoundaryCoordinates;
#pragma warning disable 0169
		static Delegate GetGetOuterBoundaryCoordinatesHandler ()
		{
			if (cb_getOuterBoundaryCoordinates == null)
				cb_getOuterBoundaryCoordinates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOuterBoundaryCoordinates);
			return cb_getOuterBoundaryCoordinates;
		}

		/// <summary>
		/// Turns the managed outer ring into a Java list reference for the Java caller.
		/// </summary>
		static IntPtr n_GetOuterBoundaryCoordinates (IntPtr jnienv, IntPtr native__this)
		{
			global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon __this = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Utils.Data.Kml.KmlPolygon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.ToLocalJniHandle (__this.OuterBoundaryCoordinates);
		}
#pragma warning restore 0169

		static IntPtr id_getOuterBoundaryCoordinates;
		/// <summary>
		/// The outer ring comes back as a single list of LatLng points, unlike the nested inner
		/// boundaries.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Android.Gms.Maps.Model.LatLng> OuterBoundaryCoordinates {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlPolygon']/method[@name='getOuterBoundaryCoordinates' and count(parameter)=0]"
			[Register ("getOuterBoundaryCoordinates", "()Ljava/util/List;", "GetGetOuterBoundaryCoordinatesHandler")]
			get {
				if (id_getOuterBoundaryCoordinates == IntPtr.Zero)
					id_getOuterBoundaryCoordinates = JNIEnv.GetMethodID (class_ref, "getOuterBoundaryCoordinates", "()Ljava/util/List;");
				try {

					// A subclass gets the Java base implementation through the nonvirtual branch.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getOuterBoundaryCoordinates), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Android.Gms.Maps.Model.LatLng>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOuterBoundaryCoordinates", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
