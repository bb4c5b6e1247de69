/*
 * Converts column values to and from their stored form, turns zero-terminated native byte buffers
 * into strings, and gzip-compresses text as Base64. Encrypt and Decrypt use IsNewPwType to pick a
 * path: either the global ISystemClass calls, or the DesEncrypt and substitution helpers applied
 * in mirrored order. CompressString and DecompressString wrap the byte-level Compress and
 * Decompress with UTF-8 and Base64. Text compressed one way must come back through the paired
 * method.
 */
using System;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using System.Text;
using Org.Json;
using Android.Database;
using System.IO;
using System.Linq;
namespace FentaRix
{
    /// <summary>
    /// 數據處理類
    /// </summary>
    public sealed partial class FDataEncrypt
    {
        /// <summary>
        /// Null or empty input returns an empty string. On the new path, a null or empty result
        /// from SqliteData_Encrypt also becomes "", so that path never returns null.
        /// </summary>
        public static string Encrypt(string ColumnValue, bool IsNewPwType)
        {
            if (ColumnValue == "")
            {
                return "";
            }
            else if (ColumnValue == null)
            {
                return "";
            }
            else
            {
                if (IsNewPwType)
                {
                    string T1 = Global_Variables.ISystemClass.SqliteData_Encrypt(ColumnValue);
                    if (T1 == null)
                    {
                        return "";
                    }
                    else if (T1 == "")
                    {
                        return "";
                    }
                    else
                    {
                        return T1;
                    }
                }
                else
                {
                    // DesEncrypt's output goes through ApplySubstitution with 3. Decrypt calls
                    // RemoveSubstitution with the same 3 before DesDecrypt, so the argument and
                    // the order must stay matched between the two methods.
                    return ApplySubstitution(DesEncrypt(ColumnValue), 3); //加密
                }
            }
        }

        public static string Decrypt(string ColumnValue, bool IsNewPwType)
        {
            if (ColumnValue == "")
            {
                return "";
            }
            else if (ColumnValue == null)
            {
                return "";
            }
            else
            {
                if (IsNewPwType)
                {
                    // SqliteData_ReEncrypt is the counterpart of Encrypt's SqliteData_Encrypt
                    // here, and a null or empty result likewise becomes "".
                    string T1 = Global_Variables.ISystemClass.SqliteData_ReEncrypt(ColumnValue);
                    if (T1 == null)
                    {
                        return "";
                    }
                    else if (T1 == "")
                    {
                        return "";
                    }
                    else
                    {
                        return T1;
                    }
                }
                else
                {
                    return DesDecrypt(RemoveSubstitution(ColumnValue, 3));
                }
            }

        }

        //byte[] convert to string (IntPtr == LPSTR)
        public static string StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            // The buffer grows one byte at a time and is re-copied from the pointer until the last
            // copied byte is zero, so the memory must be zero-terminated. For bytes 41 42 00 the
            // loop stops at iLen 3, the terminator is trimmed, and the result is the hex text
            // "4142". A leading zero byte returns "".
            int iLen = 0;
            byte[] dataArray = new byte[0];
            do
            {
                ++iLen;
                Array.Resize(ref dataArray, iLen);
                System.Runtime.InteropServices.Marshal.Copy(nativeUtf8, dataArray, 0, iLen);
            }
            while (dataArray[iLen - 1] != 0);

            if (1 == iLen)
                return "";

            Array.Resize(ref dataArray, iLen - 1);

            return BitConverter.ToString(dataArray).Replace("-", string.Empty);
        }

        public static string StringFromNativeUtf81(IntPtr nativeUtf8)
        {
            int iLen = 0;
            byte[] dataArray = new byte[0];
            do
            {
                ++iLen;
                Array.Resize(ref dataArray, iLen);
                System.Runtime.InteropServices.Marshal.Copy(nativeUtf8, dataArray, 0, iLen);
            }
            while (dataArray[iLen - 1] != 0);

            if (1 == iLen)
                return "";

            Array.Resize(ref dataArray, iLen - 1);

            // Unlike StringFromNativeUtf8, the trimmed bytes are decoded as text with the encoding
            // GM_Setup.M_Encoding selects, rather than rendered as hex.
            return Encoding.GetEncoding(GM_Setup.M_Encoding).GetString(dataArray);
        }

        public static string CompressString(string str)
        {
            // UTF-8 encoding keeps non-ASCII characters intact across the round trip.
            return Convert.ToBase64String(Compress(Encoding.UTF8.GetBytes(str)));
        }
        public static string DecompressString(string str)
        {
            // Input that is not valid Base64 throws a FormatException before any decompression is
            // attempted.
            byte[] bytes = Decompress(Convert.FromBase64String(str));
            return Encoding.UTF8.GetString(bytes);
        }
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                MemoryStream oMSInput = new MemoryStream(data);
                // leaveOpen is true, so closing zipStream leaves oMSInput open, and it is closed
                // on its own below.
                System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(oMSInput, System.IO.Compression.CompressionMode.Decompress, true);
                MemoryStream outStream = new MemoryStream();
                byte[] b = new byte[8264];

                while (true)
                {
                    // Reads in chunks of up to 8264 bytes until Read returns 0 at the end of the
                    // gzip data.
                    int r = zipStream.Read(b, 0, b.Length);

                    if (r <= 0)
                        break;

                    outStream.Write(b, 0, r);
                }

                zipStream.Close();
                oMSInput.Close();

                outStream.Position = 0;
                b = outStream.ToArray();
                outStream.Close();
                return b;
            }
            catch (Exception ex)
            {
                // Any failure surfaces as a plain Exception that carries only the original
                // message.
                throw new Exception(ex.Message);
            }
        }

        public static byte[] Compress(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream();

                // leaveOpen is true, so ms stays readable after the gzip stream is closed.
                System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                zipStream.Write(data, 0, data.Length);
                // Closing writes the remaining compressed bytes and the gzip trailer into ms, so
                // ms.Length is final only after this call and must come before the read.
                zipStream.Close();
                byte[] b = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(b, 0, b.Length);
                ms.Close();
                return b;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
