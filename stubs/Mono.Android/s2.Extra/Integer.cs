// Addition to Java.Lang.Integer (s1's Java.Lang stand-in) for the views' callers: Convert.ToInt32(timePicker.CurrentHour)
// converts it, as Xamarin's Integer is IConvertible.
using System;

namespace Java.Lang
{
    public sealed partial class Integer : IConvertible
    {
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
}
