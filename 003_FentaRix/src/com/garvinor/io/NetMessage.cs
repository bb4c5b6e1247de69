/*
 * Encodes a message, made of an int code and a list of typed values, into bytes and decodes it
 * back. GetBytes writes the code, a one-byte count, and then a type tag and a payload for each
 * value. Parse reads the same layout in the same order, so the tag numbers and length encodings in
 * the two methods must stay in step. pack puts a four-byte length in front, and the offset
 * constructor cuts one message out of a larger buffer before parsing. The static helpers join
 * arrays, write longs big-endian, scale lengths to pixels and format printed values.
 */
namespace com.garvinor.io
{
    using Java.Lang;
    using System;
    using System.Text;

    /**
     * 网络消息类
     * 
     * 
     */
    public class NetMessage
    {

        /// <summary>
        /// Command code, held in the first four bytes of the encoded form.
        /// </summary>
        public int code;
        /// <summary>
        /// Values in encoding order; the runtime type of each element picks its tag in GetBytes.
        /// </summary>
        public object[] data;

        /**
         * 与&0xff一样
         * 
         * @param b
         * @return
         */
        private int toUnsigned(byte b)
        {
            // A C# byte is already 0..255, so this only widens it to int.
            return b & 0xff;
        }

        /**
         * 将厘米或英寸转化成像素
         * 
         * @return
         */
        public static int getPx1(int n, float PrinterWidth)
        {
            // Divides n by 2.54, multiplies by PrinterWidth and rounds up. Example: n = 5 and
            // PrinterWidth = 203 give 1.9685 × 203 ≈ 399.6, so 400.
            return (int)Java.Lang.Math.Ceil((double)(PrinterWidth * (n / 2.54f)));
        }

        /// <summary>
        /// Returns _Value unchanged when it is empty, when SystemVar matches none of the listed
        /// names, or when any step throws. For "包装日期" and "保质日期" the value replaces each “” pair in
        /// Format. For "日期" the value is parsed as a decimal and formatted with a custom pattern
        /// whose 0 and # have been swapped.
        /// </summary>
        public static string Get_FormatValue(string SystemVar, string Format, string _Value)
        {
            string a = _Value;
            try
            {
                if (_Value != "")
                {
                    if (SystemVar == "包装日期" || SystemVar == "保质日期")
                    {
                        a = Format.Replace("“”", _Value);
                    }
                    else if (SystemVar == "日期")
                    {
                        if (Format == "默认格式")
                        {
                            Format = "0.00";
                        }
                        if (Format == "")
                        {
                            Format = "0.00";
                        }
                        // Example of the swap: the default "0.00" becomes "#.##", so 3.50 prints
                        // as "3.5"; a given "#.##" becomes "0.00", so 3.5 prints as "3.50".
                        if (Format.Contains("#"))
                        {
                            Format = Format.Replace("#", "0");
                        }
                        else { Format = Format.Replace("0", "#"); }




                        // Parsing uses the current culture, and a non-numeric value throws into
                        // the empty catch, which returns the original _Value.
                        a = Convert.ToDecimal(_Value).ToString(Format);
                    }

                }
            }
            catch { }

            return a;
        }

        /// <summary>
        /// Adds up all lengths first, then copies each array into one buffer in argument order.
        /// </summary>
        public static byte[] Concat(params byte[][] arrays)
        {
            int num = 0;
            foreach (var i in arrays)
            {
                num += i.Length;
            }
            var buffer = new byte[num];
            var offset = 0;
            foreach (var i in arrays)
            {
                i.CopyTo(buffer, offset);
                offset += i.Length;
            }
            return buffer;
        }

        /// <summary>
        /// Writes the most significant byte first: i = 0 takes bits 56..63. Example: 258 becomes 00
        /// 00 00 00 00 00 01 02.
        /// </summary>
        public static byte[] LongToBytes(long values)
        {
            var buffer = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                int n = 64 - (i + 1) * 8;
                buffer[i] = (byte)(values >> n & 0xff);
            }
            return buffer;
        }

        /// <summary>
        /// Reverse of LongToBytes: it reads eight big-endian bytes from offset, so buffer must hold
        /// at least offset + 8 bytes.
        /// </summary>
        public static long BytesToLong(byte[] buffer, int offset)
        {
            long value = 0L;
            for (int i = 0; i < 8; i++)
            {
                value <<= 8;
                value |= (byte)(buffer[offset + i] & 0xff);
            }
            return value;
        }

        /**
         * 如果有粘包现象，需要先截取出当前那一段： byte[] bytes = lump.Take(len);
         * 
         * @param bytes
         * @param offset
         * @param len
         */
        public NetMessage(byte[] bytes, int offset, int len)
        {
            // Rejects a slice that does not fit inside bytes, then copies only that slice so that
            // Parse reads from index 0.
            if (offset < 0 || len < 0 || offset > bytes.Length || len > bytes.Length - offset)
            {
                throw new System.ArgumentOutOfRangeException("len");
            }
            byte[] temp = new byte[len];
            Array.Copy(bytes, offset, temp, 0, len);
            Parse(temp);
        }

        /**
         * 解析字节码
         * 
         * @param bytes
         * @return
         */
        public NetMessage(byte[] bytes)
        {
            Parse(bytes);
        }

        /**
         * 组 NetMessage
         * 
         * @param objs
         */
        public NetMessage(int code, params object[] objects)
        {
            // Stores the params array itself rather than a copy.
            this.code = code;
            this.data = objects;
        }

        /// <summary>
        /// Code, short, int and float use BitConverter's platform byte order, while long and double
        /// go through BytesToLong and are big-endian. offset advances past each field in turn.
        /// </summary>
        public void Parse(byte[] bytes)
        {
            this.code = BitConverter.ToInt32(bytes, 0);// 读取指令
            var paramLen = bytes[4] & 0xff;
            int offset = 5;
            this.data = new object[paramLen];// 读取参数个数
            for (int i = 0; i < paramLen; i++)
            {
                // 读取类型
                var type = bytes[offset++] & 0xff;
                if (type == 0)
                {// string
                    // A short string stores its length minus 128 in one byte; adding 128 and
                    // keeping the low byte restores it. Example: length 10 is stored as 138, and
                    // 128 + 138 = 266 wraps to 10. Length 200 is stored as 72, and 72 + 128 = 200.
                    var len = toUnsigned((byte)(128 + bytes[offset++]));
                    this.data[i] = Encoding.UTF8.GetString(bytes, offset, len);
                    offset += len;
                }
                else if (type == 1)
                { // 长字符串
                    // A long string stores its length minus 32768 as a signed 16-bit value, and
                    // adding 32768 back gives 0..65535. Example: length 300 is stored as -32468.
                    var len = BitConverter.ToInt16(bytes, offset) + 32768;
                    offset += 2;
                    this.data[i] = Encoding.UTF8.GetString(bytes, offset, len);
                    offset += len;
                }
                else if (type == 2)
                { // byte
                    this.data[i] = (toUnsigned(bytes[offset++]));
                }

                else if (type == 3)
                {// short
                    this.data[i] = (BitConverter.ToInt16(bytes, offset));
                    offset += 2;
                }
                else if (type == 4)
                {// int
                    this.data[i] = (BitConverter.ToInt32(bytes, offset));
                    offset += 4;
                }
                else if (type == 5)
                {// long
                    this.data[i] = (BytesToLong(bytes, offset));
                    offset += 8;
                }
                else if (type == 6)
                {// float
                    this.data[i] = (BitConverter.ToSingle(bytes, offset));
                    offset += 4;
                }
                else if (type == 7)
                {// double
                    // A double travels as its 64-bit pattern in big-endian order, to match the
                    // LongToBytes call in GetBytes.
                    this.data[i] = (BitConverter.Int64BitsToDouble(BytesToLong(bytes, offset)));
                    offset += 8;
                }
                else if (type == 8)
                {// boolean
                    this.data[i] = (bytes[offset++] == 0 ? false : true);
                }
                else if (type == 9)
                {// char
                    // A char is stored as its UTF-8 bytes behind a one-byte count, and only the
                    // first decoded char is kept.
                    var charBytesLen = toUnsigned(bytes[offset++]);
                    this.data[i] = (Encoding.UTF8.GetChars(bytes, offset, charBytesLen)[0]);
                    offset += charBytesLen;
                }
                else if (type == 10)
                {// 字节数组
                    var len = BitConverter.ToInt32(bytes, offset);
                    offset += 4;
                    // Byte arrays carry a four-byte length, which is checked against the bytes
                    // that remain before copying.
                    if (len < 0 || len > bytes.Length - offset)
                    {
                        throw new System.ArgumentOutOfRangeException("bytes");
                    }
                    var value = new byte[len];
                    this.data[i] = value;
                    Array.Copy(bytes, offset, value, 0, len);
                    offset += len;
                }
                else
                {
                    // An unknown tag is only logged, and data[i] stays null.
                    Console.WriteLine("未支持类型" + type);
                }
            }
        }

        /// <summary>
        /// Chooses each tag from the exact runtime type of the value, so a boxed int gets tag 4 and
        /// a boxed short gets tag 3. Each Concat copies everything built so far into a new array.
        /// </summary>
        public byte[] GetBytes()
        {
            // 指令 fourbyte
            var bytes = BitConverter.GetBytes(this.code);
            // 参数个数 1byte
            bytes = Concat(bytes, new byte[] { (byte)this.data.Length });
            // 类型
            for (int i = 0; i < this.data.Length; i++)
            {
                if (this.data[i].GetType() == typeof(string))
                {
                    byte[] t1 = null;
                    byte[] t2 = null;
                    var v = Encoding.UTF8.GetBytes((string)this.data[i]);
                    // Lengths are counted in UTF-8 bytes, not characters: up to 255 uses tag 0
                    // with one length byte, and up to 65535 uses tag 1 with two.
                    if (v.Length <= 255)
                    {
                        t1 = new byte[] { 0 };
                        t2 = new byte[] { (byte)(v.Length - 128) };
                    }
                    else if (v.Length <= 65535)
                    {
                        t1 = new byte[] { 1 };
                        t2 = BitConverter.GetBytes((Int16)(v.Length - 32768));
                    }
                    bytes = Concat(bytes, t1, t2, v);
                }
                else if (this.data[i].GetType() == typeof(byte))
                {
                    var a1 = new byte[] { 2 };
                    var a2 = new byte[] { (byte)this.data[i] };
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(short))
                {
                    var a1 = new byte[] { 3 };
                    var a2 = BitConverter.GetBytes((short)this.data[i]);
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(int))
                {
                    var a1 = new byte[] { 4 };
                    var a2 = BitConverter.GetBytes((int)this.data[i]);
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(long))
                {
                    var a1 = new byte[] { 5 };
                    var a2 = LongToBytes((long)this.data[i]);
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(float))
                {
                    var a1 = new byte[] { 6 };
                    var a2 = BitConverter.GetBytes((float)this.data[i]);
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(double))
                {
                    var a1 = new byte[] { 7 };
                    var a2 = LongToBytes(BitConverter.DoubleToInt64Bits((double)this.data[i]));
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(bool))
                {
                    var a1 = new byte[] { 8 };
                    var a2 = new byte[] { ((bool)this.data[i] ? (byte)1 : (byte)0) };
                    bytes = Concat(bytes, a1, a2);
                }
                else if (this.data[i].GetType() == typeof(char))
                {
                    var a1 = new byte[] { 9 };
                    var a2 = Encoding.UTF8.GetBytes(new char[] { (char)this.data[i] });
                    var a3 = new byte[] { (byte)a2.Length };
                    bytes = Concat(bytes, a1, a3, a2);
                }
                else if (this.data[i].GetType() == typeof(byte[]))
                {
                    var a1 = new byte[] { 10 };
                    var a2 = (byte[])this.data[i];
                    var a3 = BitConverter.GetBytes(a2.Length);
                    bytes = Concat(bytes, a1, a3, a2);
                }

            }
            return bytes;
        }

        /**
         * 对数据进行打包（加上四位长度）
         * 
         * @return
         */
        public byte[] pack()
        {
            // The prefix counts only the body, not its own four bytes. Example: a message with no
            // values has a 5-byte body, so pack returns 9 bytes that start with 5 in BitConverter
            // byte order.
            var bytes = this.GetBytes();
            var len = BitConverter.GetBytes(bytes.Length);
            return Concat(len, bytes);
        }
    }
}
