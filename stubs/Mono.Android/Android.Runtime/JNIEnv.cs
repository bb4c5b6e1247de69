// Stand-in for Xamarin's JNI glue (JNIEnv, JValue, TypeManager) that generated binding code calls. There is no
// Java VM on this stand-in: a bound Java class has no Java side, so its calls do nothing and return zero values,
// unless JavaSide (h9.Extra/JavaSide.cs) stands in for the class's Java code.
using System;

namespace Android.Runtime
{
    /// <summary>A JNI argument: a plain value, or the handle of a Java object (none here).</summary>
    public partial struct JValue
    {
        readonly long value;
        public JValue(IJavaObject value) { this.value = value == null ? 0 : JavaSide.Ref(value); }
        public JValue(int value) { this.value = value; }
        public JValue(bool value) { this.value = value ? 1 : 0; }
        public JValue(long value) { this.value = value; }
        public JValue(float value) { this.value = BitConverter.SingleToInt32Bits(value); }
        public JValue(double value) { this.value = BitConverter.DoubleToInt64Bits(value); }
        public JValue(IntPtr value) { this.value = (long)value; }
    }

    public static partial class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static partial class JNIEnv
    {
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle != IntPtr.Zero ? cachedJniClassHandle : (cachedJniClassHandle = JavaSide.Class(classname));
        public static IntPtr FindClass(string classname) => IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaSide.MethodId(kls, name, signature);
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters) => IntPtr.Zero;
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => JavaSide.NewObject();
        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => JavaSide.Call(jobject, jmethod, null);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JavaSide.Call(jobject, jmethod, parms);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => JavaSide.Call(jobject, jmethod, null);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => JavaSide.Call(jobject, jmethod, parms);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => 0;
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => false;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr ToLocalJniHandle(IJavaObject value) => IntPtr.Zero;
        public static T[] GetArray<T>(IntPtr array_ptr) => null;
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
        public static IntPtr NewArray<T>(T[] array) => IntPtr.Zero;
    }

    public static partial class TypeManager
    {
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) { }
        public static string LookupTypeMapping(string[] mappings, string javaType) => null;
    }
}
