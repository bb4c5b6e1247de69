// Stand-in for more of Java.Lang: boxed values (String, Integer, Boolean), StringBuffer, Math, exceptions,
// and Runtime.exec.
using System;
using System.Text;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>The object behind a handle: on this stand-in there are no Java peers, so nothing is behind one.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { Handle = value; JavaSide.Bind(value, this); }
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        /// <summary>Boxed values, as Xamarin boxes .NET values into Java objects.</summary>
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(long value) => new Value<long>(value);
        public static implicit operator Object(double value) => new Value<double>(value);
        public static implicit operator Object(float value) => new Value<float>(value);
        public static implicit operator Object(string[] value) => value == null ? null : new Value<string[]>(value);
        public static implicit operator Object(byte[] value) => value == null ? null : new Value<byte[]>(value);
        public static explicit operator string[](Object value) => ((Value<string[]>)value)?.Item;
        public static explicit operator byte[](Object value) => ((Value<byte[]>)value)?.Item;
        public static explicit operator int(Object value) => value is Integer i ? i.IntValue() : ((Value<int>)value).Item;
        public static explicit operator bool(Object value) => ((Boolean)value).value;
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator long(Object value) => value is Integer i ? i.IntValue() : ((Value<long>)value).Item;
        public static explicit operator double(Object value) => ((Value<double>)value).Item;
    }

    /// <summary>A boxed .NET value (Java's Long, Double, Float).</summary>
    public sealed partial class Value<T> : Object
    {
        public Value(T item) { Item = item; }
        public T Item { get; }
        public override string ToString() => Item.ToString();
        public override bool Equals(object obj) => obj is Value<T> v && Equals(v.Item, Item);
        public override int GetHashCode() => Item.GetHashCode();
    }

    public sealed partial class String : Object
    {
        readonly string value;
        public String() { value = ""; }
        public String(string value) { this.value = value ?? throw new NullPointerException(); }
        public String(String other) { value = other.value; }
        public String(byte[] data) { value = Encoding.UTF8.GetString(data); }
        public String(byte[] data, string charsetName) { value = Charsets.Get(charsetName).GetString(data); }
        public String(byte[] data, int offset, int byteCount) { value = Encoding.UTF8.GetString(data, offset, byteCount); }
        public int Length() => value.Length;
        public byte[] GetBytes() => Encoding.UTF8.GetBytes(value);
        public byte[] GetBytes(string charsetName) => Charsets.Get(charsetName).GetBytes(value);
        /// <summary>
        /// .NET's Trim strips Unicode white space, such as a non-breaking space, and keeps control
        /// characters like U+0000, whereas Java's trim strips every character up to U+0020 and
        /// nothing above it.
        /// </summary>
        public String Trim() => new String(value.Trim());
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        /// <summary>
        /// This is the .NET string hash, which can differ from one run to the next, not Java's
        /// fixed formula over the characters, so these hash values need not match Java's.
        /// </summary>
        public override int GetHashCode() => value.GetHashCode();
        public static implicit operator string(String s) => s?.value;
    }

    /// <summary>Java charset names to .NET encodings (GBK and the other code pages come from CodePagesEncodingProvider).</summary>
    internal static class Charsets
    {
        static Charsets() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }
        public static Encoding Get(string name)
        {
            try { return Encoding.GetEncoding(name); }
            catch (ArgumentException) { throw new Java.IO.UnsupportedEncodingException(name); }
        }
    }

    public sealed partial class Integer : Object, IConvertible
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() => value;
        /// <summary>
        /// Always a new object here, while Java's valueOf returns cached instances for -128 to 127,
        /// so reference comparisons of small values differ; Equals still compares the values.
        /// </summary>
        public static Integer ValueOf(int i) => new Integer(i);
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
        public static implicit operator Integer(int value) => new Integer(value);
        public static explicit operator int(Integer value) => value.value;

        // IConvertible, as Xamarin's Integer is: Convert.ToInt32(timePicker.CurrentHour) converts it.
        IConvertible V => IntValue();
        public TypeCode GetTypeCode() => TypeCode.Int32;
        public bool ToBoolean(IFormatProvider provider) => V.ToBoolean(provider);
        public byte ToByte(IFormatProvider provider) => V.ToByte(provider);
        public char ToChar(IFormatProvider provider) => V.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => V.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => V.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => V.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => V.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => IntValue();
        public long ToInt64(IFormatProvider provider) => V.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => V.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => V.ToSingle(provider);
        public string ToString(IFormatProvider provider) => V.ToString(provider);
        public object ToType(Type conversionType, IFormatProvider provider) => V.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => V.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => V.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => V.ToUInt64(provider);
    }

    public sealed partial class Boolean : Object
    {
        internal readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean b && b.value == value;
        public override int GetHashCode() => value ? 1231 : 1237;
        public static implicit operator bool(Boolean b) => b.value;
    }

    public sealed partial class StringBuffer : Object
    {
        readonly StringBuilder sb = new StringBuilder();
        public StringBuffer() { }
        /// <summary>
        /// A null string appends nothing here, while Java's StringBuffer(String) constructor throws
        /// a NullPointerException.
        /// </summary>
        public StringBuffer(string s) { sb.Append(s); }
        public StringBuffer Append(string s) { lock (sb) sb.Append(s ?? "null"); return this; }
        public StringBuffer Append(char c) { lock (sb) sb.Append(c); return this; }
        public StringBuffer Append(int i) { lock (sb) sb.Append(i); return this; }
        public int Length() { lock (sb) return sb.Length; }
        public override string ToString() { lock (sb) return sb.ToString(); }
    }

    public static partial class Math
    {
        public static double Ceil(double d) => System.Math.Ceiling(d);
    }

    /// <summary>Java's Runtime. The only program the app runs is ping (its host last, after any options such as
    /// -c 1): on the stand-in phone's network a host answers if Host.Reachable says so (exit 0), else ping fails
    /// (exit 1); there are no other programs.</summary>
    public partial class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() => runtime;
        public Process Exec(string[] progArray)
        {
            if (progArray.Length >= 2 && progArray[0] == "ping")
                return new Process(Android.App.Host.Reachable?.Invoke(progArray[progArray.Length - 1], -1) == true ? 0 : 1);
            throw new Java.IO.IOException("Cannot run program \"" + progArray[0] + "\": error=2, No such file or directory");
        }
    }

    /// <summary>A program that has run: its exit code; it printed nothing.</summary>
    public partial class Process : Object
    {
        readonly int exitCode;
        internal Process(int exitCode) { this.exitCode = exitCode; }
        public System.IO.Stream InputStream { get; } = new System.IO.MemoryStream();
        public int WaitFor() => exitCode;
    }

    public partial class Exception
    {
        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, System.Exception inner) : base(message, inner) { }
    }

    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public partial class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }

}

namespace Java.Lang.Reflect
{
    /// <summary>Stand-in for Java reflection, which the app names but does not call.</summary>
    internal static class NamespaceAnchor { }
}

namespace Android.Runtime
{
    public static partial class Extensions
    {
        /// <summary>Xamarin's cast between Java types: here the objects are .NET objects, so it is a plain cast.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}
