/*
 * Passes string data as bytes to routines in the native symhualib library and hands back their
 * results as strings. Each wrapper converts the input to bytes, calls the native routine, builds a
 * string from the returned pointer, and then releases that pointer with FreeNewMemory. Any
 * exception produces an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AndroidSystem.SoftCode
{
    internal class EncryptUtils
    {
        [DllImport("symhualib", EntryPoint = "RunEncryptForSelect")]
        public static extern IntPtr RunEncryptForSelect(char[] serial, char[] randomNum);

        [DllImport("symhualib", EntryPoint = "getDeviceName")]
        public static extern IntPtr getDeviceName();

        [DllImport("symhualib", EntryPoint = "getSerial")]
        public static extern IntPtr getSerial();

        [DllImport("symhualib", EntryPoint = "Encryptcode")]
        public static extern IntPtr Encryptcode(byte[] pstr, int length);

        [DllImport("symhualib", EntryPoint = "DeEncryptcode")]
        public static extern IntPtr DeEncryptcode(byte[] pstr, int length);

        [DllImport("symhualib", EntryPoint = "FreeNewMemory")]
        public static extern void FreeNewMemory(IntPtr pstr);

        #region 数据加密
        public static string SqliteData_Encrypt(string StrValue)
        {
            try
            {
                // The native routine receives gb2312 bytes, not UTF-16 text. A null input throws
                // here and is caught, so the method returns an empty string.
                byte[] db = System.Text.Encoding.GetEncoding("gb2312").GetBytes(StrValue);
                IntPtr ss = Encryptcode(db, db.Length);
                string s = FentaRix.FDataEncrypt.StringFromNativeUtf8(ss);
                // The pointer is freed only after the string has been built, because the helper
                // reads from ss.
                FreeNewMemory(ss);
                return s;
            }
            catch (System.Exception ex)
            {
                return "";
            }
        }

        public static string SqliteData_ReEncrypt(string StrValue)
        {
            try
            {
                // The input is hex text with two digits per byte. For example, "4A0F" gives a
                // length of 2 and the bytes 0x4A and 0x0F. An odd trailing digit is ignored.
                int bytelength = StrValue.Length / 2;
                byte[] db = new byte[bytelength];
                for (int n = 0; n < bytelength; n++)
                {
                    // A pair that is not valid hex throws FormatException, which the catch below
                    // turns into an empty string.
                    db[n] = Convert.ToByte(StrValue.Substring(2 * n, 2), 16);
                }
                IntPtr ss = DeEncryptcode(db, db.Length);
                string s = FentaRix.FDataEncrypt.StringFromNativeUtf81(ss); ;
                FreeNewMemory(ss);
                return s;
            }
            catch (System.Exception ex)
            {
                return "";
            }
        }
        #endregion
    }
}
