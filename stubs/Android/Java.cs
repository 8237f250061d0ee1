// Stands in for Mono.Android's JNI plumbing (Android.Runtime, Java.Lang, Java.Util, Java.Interop, Org.Json): no JVM here, so a JNI call answers null, 0 or false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    /// <summary>Names the application's Resource class (Resource.designer.cs), where the stand-in finds resource ids by name.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager { public static void UpdateIdValues() { } }

    public struct JValue
    {
        readonly long value;
        public JValue(IntPtr v) { value = (long)v; }
        public JValue(bool v) { value = v ? 1 : 0; }
        public JValue(int v) { value = v; }
        public JValue(long v) { value = v; }
        public JValue(float v) { value = BitConverter.DoubleToInt64Bits(v); }
        public JValue(double v) { value = BitConverter.DoubleToInt64Bits(v); }
        public JValue(IJavaObject v) { value = (long)(v?.Handle ?? IntPtr.Zero); }
    }

    /// <summary>
    /// Returns the delegate itself; Mono.Android instead wraps it in a new delegate that handles
    /// exceptions thrown across the JNI boundary.
    /// </summary>
    public static class JNINativeWrapper { public static Delegate CreateDelegate(Delegate d) => d; }

    /// <summary>Class and method handles are one non-zero placeholder, so the bindings cache them; calls return null, 0 or false.</summary>
    public static unsafe class JNIEnv
    {
        static readonly IntPtr Placeholder = (IntPtr)1;

        public static IntPtr FindClass(string name) => Placeholder;
        public static IntPtr FindClass(Type type) => Placeholder;
        public static IntPtr FindClass(string name, ref IntPtr cache) => cache = Placeholder;
        public static IntPtr GetMethodID(IntPtr klass, string name, string sig) => Placeholder;
        public static IntPtr GetStaticMethodID(IntPtr klass, string name, string sig) => GetMethodID(klass, name, sig);
        public static IntPtr GetObjectClass(IntPtr handle) => IntPtr.Zero;
        /// <summary>
        /// Hands back the same handle; a real JNI global reference is a new handle that must be
        /// deleted.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;
        public static void DeleteGlobalRef(IntPtr handle) { }
        public static void DeleteLocalRef(IntPtr handle) { }
        /// <summary>
        /// Always false, because there is no JVM to ask, so type checks on Java objects never
        /// succeed here.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass) => false;
        public static string GetClassNameFromInstance(IntPtr handle) => null;

        public static IntPtr StartCreateInstance(Type type, string sig, params JValue[] args) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(Type type, string sig, JValue* args) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(IntPtr klass, IntPtr ctor, params JValue[] args) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(IntPtr klass, IntPtr ctor, JValue* args) => IntPtr.Zero;
        public static void FinishCreateInstance(IntPtr handle, string sig, params JValue[] args) { }
        public static void FinishCreateInstance(IntPtr handle, string sig, JValue* args) { }
        public static void FinishCreateInstance(IntPtr handle, IntPtr klass, IntPtr ctor, params JValue[] args) { }
        public static void FinishCreateInstance(IntPtr handle, IntPtr klass, IntPtr ctor, JValue* args) { }

        public static void CallVoidMethod(IntPtr obj, IntPtr method, params JValue[] args) { }
        public static void CallVoidMethod(IntPtr obj, IntPtr method, JValue* args) { }
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr method, params JValue[] args) => IntPtr.Zero;
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr method, JValue* args) => IntPtr.Zero;
        public static bool CallBooleanMethod(IntPtr obj, IntPtr method, params JValue[] args) => false;
        public static bool CallBooleanMethod(IntPtr obj, IntPtr method, JValue* args) => false;
        public static int CallIntMethod(IntPtr obj, IntPtr method, params JValue[] args) => 0;
        public static int CallIntMethod(IntPtr obj, IntPtr method, JValue* args) => 0;
        public static void CallNonvirtualVoidMethod(IntPtr obj, IntPtr klass, IntPtr method, params JValue[] args) { }
        public static void CallNonvirtualVoidMethod(IntPtr obj, IntPtr klass, IntPtr method, JValue* args) { }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr obj, IntPtr klass, IntPtr method, params JValue[] args) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr obj, IntPtr klass, IntPtr method, JValue* args) => IntPtr.Zero;
        public static bool CallNonvirtualBooleanMethod(IntPtr obj, IntPtr klass, IntPtr method, params JValue[] args) => false;
        public static bool CallNonvirtualBooleanMethod(IntPtr obj, IntPtr klass, IntPtr method, JValue* args) => false;
        public static int CallNonvirtualIntMethod(IntPtr obj, IntPtr klass, IntPtr method, params JValue[] args) => 0;
        public static int CallNonvirtualIntMethod(IntPtr obj, IntPtr klass, IntPtr method, JValue* args) => 0;
        public static bool CallStaticBooleanMethod(IntPtr klass, IntPtr method, params JValue[] args) => false;
        public static bool CallStaticBooleanMethod(IntPtr klass, IntPtr method, JValue* args) => false;
        public static int CallStaticIntMethod(IntPtr klass, IntPtr method, params JValue[] args) => 0;
        public static int CallStaticIntMethod(IntPtr klass, IntPtr method, JValue* args) => 0;
        public static double CallStaticDoubleMethod(IntPtr klass, IntPtr method, params JValue[] args) => 0;
        public static double CallStaticDoubleMethod(IntPtr klass, IntPtr method, JValue* args) => 0;
        public static IntPtr CallStaticObjectMethod(IntPtr klass, IntPtr method, params JValue[] args) => IntPtr.Zero;
        public static IntPtr CallStaticObjectMethod(IntPtr klass, IntPtr method, JValue* args) => IntPtr.Zero;

        /// <summary>
        /// Gives a zero handle instead of a Java string, so a string passed through JNI reaches the
        /// call as null.
        /// </summary>
        public static IntPtr NewString(string text) => IntPtr.Zero;
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;
        public static IntPtr NewArray(string[] array) => IntPtr.Zero;
        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) => null;
    }

    public static class JavaCollection
    {
        public static ICollection FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(ICollection items) => IntPtr.Zero;
    }

    public static class JavaSet
    {
        public static ICollection FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(ICollection items) => IntPtr.Zero;
    }

    public static class JavaList<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(IList<T> items) => IntPtr.Zero;
    }

    public static class JavaDictionary<K, V>
    {
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> items) => IntPtr.Zero;
    }
}

namespace Java.Lang
{
    using Android.Runtime;

    public interface ICharSequence : IJavaObject { }

    /// <summary>A managed peer with no Java object behind it: Handle stays zero.</summary>
    public class Object : IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; private set; }
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        protected void SetHandle(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        /// <summary>
        /// Always null; Mono.Android looks up or creates the managed peer for the handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => null;
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => null;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Double : Object { }
    public sealed class Long : Object { }

    public sealed class Runtime : Object
    {
        public static Runtime GetRuntime() => new Runtime();
        /// <summary>The heap limit of a mid-range phone.</summary>
        public long MaxMemory() => 256L * 1024 * 1024;
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute { public JavaTypeParametersAttribute(string[] typeParameters) { } }
}

namespace Java.Util
{
    public interface IObserver : Android.Runtime.IJavaObject { void Update(Observable observable, Java.Lang.Object data); }
    public class Observable : Java.Lang.Object { }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object { }
}
