// Stand-in for Xamarin's JNI glue (JNIEnv, JValue, TypeManager) that generated binding code calls. There is no
// Java VM on this stand-in: a bound Java class has no Java side, so its calls do nothing and return zero values,
// unless JavaSide stands in for the class's Java code (the bound libraries' .jar code is not in the project).
// JNIEnv hands the calls to JavaSide, which keeps the class, method and object handles and runs a registered
// class's methods in C#. Registered: com/daldavex/widget/BadgeView (002_Com), whose C# peer is itself a
// TextView, so its Java side acts on that peer.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Views;
using Android.Widget;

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
        internal long Raw => value;
    }

    public static partial class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged, whereas Xamarin wraps it so that exceptions are caught
        /// at the JNI boundary.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static partial class JNIEnv
    {
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle != IntPtr.Zero ? cachedJniClassHandle : (cachedJniClassHandle = JavaSide.Class(classname));
        /// <summary>
        /// Gives a zero handle, whereas Xamarin's looks up the Java class and returns a reference
        /// to it; only the overload with a cache goes through JavaSide.
        /// </summary>
        public static IntPtr FindClass(string classname) => IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaSide.MethodId(kls, name, signature);
        /// <summary>
        /// Gives a zero handle and makes no object, unlike Xamarin's, which creates the Java
        /// instance.
        /// </summary>
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters) => IntPtr.Zero;
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => JavaSide.NewObject();
        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => JavaSide.Call(jobject, jmethod, null);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JavaSide.Call(jobject, jmethod, parms);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => JavaSide.Call(jobject, jmethod, null);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => JavaSide.Call(jobject, jmethod, parms);
        /// <summary>
        /// These calls return zero, false or a zero handle without running anything, unlike
        /// Xamarin's, which call the Java method; only void calls reach JavaSide.
        /// </summary>
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => 0;
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => false;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr ToLocalJniHandle(IJavaObject value) => IntPtr.Zero;
        /// <summary>
        /// Null or a zero handle comes back, where Xamarin copies the array across.
        /// </summary>
        public static T[] GetArray<T>(IntPtr array_ptr) => null;
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
        public static IntPtr NewArray<T>(T[] array) => IntPtr.Zero;
    }

    public static partial class TypeManager
    {
        /// <summary>
        /// Does nothing, unlike Xamarin's, which keeps the lookups for mapping Java types to
        /// managed ones.
        /// </summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) { }
        public static string LookupTypeMapping(string[] mappings, string javaType) => null;
    }

    public static class JavaSide
    {
        delegate void Method(Java.Lang.Object self, string name, object[] args);

        static readonly Dictionary<string, Method> Classes = new Dictionary<string, Method>
        {
            ["com/daldavex/widget/BadgeView"] = BadgeView,
        };

        static readonly object gate = new object();
        static readonly List<string> classNames = new List<string> { null };
        static readonly List<(string Class, string Name, string Signature)> methods = new List<(string, string, string)> { default };
        static readonly Dictionary<long, WeakReference<object>> objects = new Dictionary<long, WeakReference<object>>();
        static readonly ConditionalWeakTable<object, object> refs = new ConditionalWeakTable<object, object>();
        static long next = 0x10000000;

        internal static IntPtr Class(string name)
        {
            lock (gate)
            {
                int i = classNames.IndexOf(name);
                if (i < 0) { classNames.Add(name); i = classNames.Count - 1; }
                return (IntPtr)i;
            }
        }

        internal static IntPtr MethodId(IntPtr kls, string name, string signature)
        {
            lock (gate)
            {
                var m = (classNames[(int)kls], name, signature);
                int i = methods.IndexOf(m);
                if (i < 0) { methods.Add(m); i = methods.Count - 1; }
                return (IntPtr)i;
            }
        }

        /// <summary>A new Java instance: a handle, bound to its C# peer by SetHandle.</summary>
        internal static IntPtr NewObject() { lock (gate) return (IntPtr)(++next); }

        internal static void Bind(IntPtr handle, object peer)
        {
            if (handle == IntPtr.Zero) return;
            lock (gate) objects[(long)handle] = new WeakReference<object>(peer);
        }

        /// <summary>The handle a JNI argument carries for an object: its own, or one given to it here.</summary>
        internal static long Ref(IJavaObject o)
        {
            if (o.Handle != IntPtr.Zero) return (long)o.Handle;
            lock (gate)
            {
                var h = (long)refs.GetValue(o, _ => (object)(++next));
                objects[h] = new WeakReference<object>(o);
                return h;
            }
        }

        static object Get(long handle)
        {
            lock (gate) return objects.TryGetValue(handle, out var w) && w.TryGetTarget(out var o) ? o : null;
        }

        internal static unsafe void Call(IntPtr self, IntPtr method, JValue* parms)
        {
            (string Class, string Name, string Signature) m;
            lock (gate) { if ((int)method <= 0 || (int)method >= methods.Count) return; m = methods[(int)method]; }
            if (m.Class == null || !Classes.TryGetValue(m.Class, out var impl) || !(Get((long)self) is Java.Lang.Object peer)) return;
            var args = new List<object>();
            string sig = m.Signature;
            for (int i = 1, n = 0; i < sig.Length && sig[i] != ')'; i++, n++)
            {
                long raw = parms == null ? 0 : parms[n].Raw;
                switch (sig[i])
                {
                    case 'L': i = sig.IndexOf(';', i); args.Add(Get(raw)); break;
                    case 'Z': args.Add(raw != 0); break;
                    default: args.Add((int)raw); break;
                }
            }
            impl(peer, m.Name, args.ToArray());
        }

        /// <summary>The badge library's view: a count shown beside the view it is set on (hidden at 0).</summary>
        static void BadgeView(Java.Lang.Object self, string name, object[] args)
        {
            var badge = (TextView)self;
            int count = 0;
            int.TryParse(badge.Text, out count);
            switch (name)
            {
                case "setTargetView":
                    if (badge.Parent is ViewGroup old) old.RemoveView(badge);
                    if (args[0] is View target && target.Parent is ViewGroup parent) parent.AddView(badge, parent.IndexOfChild(target) + 1);
                    break;
                case "setBadgeCount": count = (int)args[0]; break;
                case "incrementBadgeCount": count += (int)args[0]; break;
                case "decrementBadgeCount": count -= (int)args[0]; break;
                default: return;
            }
            if (name != "setTargetView")
            {
                badge.Text = count.ToString();
                badge.Visibility = count == 0 ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
