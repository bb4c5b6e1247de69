using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace StringProtection
{
    internal class StringTable
    {
        private static byte[] decryptedData;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static StringTable()
        {
            // An empty array marks the table as not yet loaded. If decryption ever produced zero
            // bytes, every call would reload it.
            decryptedData = new byte[] { };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Marker(typeof(MarkerAttribute.MarkerType<object>[]))]
        internal static string GetString(int offset)
        {
            // The resource is read and decrypted only on the first call, and later calls reuse
            // decryptedData.
            if (decryptedData.Length == 0)
            {
                BinaryReader reader = new BinaryReader(typeof(StringTable).Assembly.GetManifestResourceStream("bYxROEIQ3xqrlKqhnN.wmqJ1H10v6B3jTfesG"));
                reader.BaseStream.Position = 0;
                RSACryptoServiceProvider.UseMachineKeyStore = true;
                byte[] encrypted = reader.ReadBytes((int)reader.BaseStream.Length);

                // Placeholders: the resource key and IV bytes are not reproduced here.
                byte[] key = new byte[32];
                byte[] iv = new byte[16];
                // The IV bytes are kept in reverse order and flipped here before use.
                Array.Reverse(iv);

                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                cryptoStream.Write(encrypted, 0, encrypted.Length);
                // Final padding is removed only when the last block is flushed. Reading the output
                // before this line would drop the last block.
                cryptoStream.FlushFinalBlock();
                decryptedData = output.ToArray();
                output.Close();
                cryptoStream.Close();
                reader.Close();
            }

            // Each entry is a 4-byte little-endian length followed by that many bytes of UTF-16
            // text, and offset is a byte position in the table. An offset too close to the end
            // throws here, outside the try block.
            int length = BitConverter.ToInt32(decryptedData, offset);
            string result;
            try
            {
                // The length counts bytes, not characters, so the entry "ab" is stored with length
                // 4.
                result = Encoding.Unicode.GetString(decryptedData, offset + 4, length);
            }
            catch
            {
                // Only a bad text slice falls back to an empty string; other failures still
                // propagate.
                return "";
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Marker(typeof(MarkerAttribute.MarkerType<object>[]))]
        internal static string DecodeBase64(string encoded)
        {
            byte[] bytes = Convert.FromBase64String(encoded);
            // The Base64 payload must hold UTF-16LE bytes, matching the encoding used in the
            // string table.
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Marker(typeof(MarkerAttribute.MarkerType<object>[]))]
        private static byte[] Decrypt(
            byte[] data
            )
        {
            MemoryStream output = new MemoryStream();
            Rijndael rijndael = Rijndael.Create();
            // Placeholders: the key and IV bytes are not reproduced here.
            rijndael.Key
            = new byte[32];
            rijndael.IV
            = new byte[16];
            CryptoStream cryptoStream = new CryptoStream(output, rijndael.CreateDecryptor(),
                CryptoStreamMode.Write);
            cryptoStream.Write(data, 0, data.Length);
            // Close flushes the final block, so it must run before output.ToArray.
            cryptoStream.Close();
            byte[] result = output.ToArray();
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GetPrimaryBytes()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GetSecondaryBytes()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] GetMarkerBytes1()
        {
            return new byte[2] { 1, 2 };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] GetMarkerBytes2()
        {
            return new byte[2] { 1, 2 };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringTable()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        internal class MarkerAttribute : Attribute
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [Marker(typeof(MarkerType<object>[]))]
            public MarkerAttribute(object value)
            {
            }

            internal class MarkerType<T>
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public MarkerType()
                {
                }
            }
        }

        internal class IntegrityCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [Marker(typeof(MarkerAttribute.MarkerType<object>[]))]
            internal static void Verify()
            {
                // The IV comes from an MD5 hash of the password, so the same token and password
                // always give the same Base64 text. That lets the result be compared with a stored
                // string.
                if (Encrypt(Convert.ToBase64String(typeof(StringTable).Assembly.GetName().GetPublicKeyToken()),
                    StringTable.GetString(1204))
                    != StringTable.GetString(3536))
                {
                    // Each nested call repeats the same comparison, so once the token does not
                    // match, control never returns to the caller.
                    while (true)
                        Verify();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [Marker(typeof(MarkerAttribute.MarkerType<object>[]))]
            internal static string Encrypt(string text, string password)
            {
                // The text is encoded as UTF-16LE to match the encoding the table strings are read
                // with.
                byte[] textBytes = Encoding.Unicode.GetBytes(text);
                byte[] plainBytes = textBytes;
                // Placeholder: the key bytes are not reproduced here.
                byte[] key = new byte[32];
                MD5 md5 = new MD5CryptoServiceProvider();
                // An MD5 hash is 16 bytes, which is the AES block size that Rijndael.Create uses
                // by default, so it serves directly as the IV.
                byte[] iv = md5.ComputeHash(Encoding.Unicode.GetBytes(password));
                MemoryStream output = new MemoryStream();
                Rijndael rijndael = Rijndael.Create();
                rijndael.Key = key;
                rijndael.IV = iv;
                CryptoStream cryptoStream = new CryptoStream(output, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                // Close writes the padded final block, so it must come before reading the output.
                cryptoStream.Close();
                return Convert.ToBase64String(output.ToArray());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IntegrityCheck()
            {
            }
        }
    }
}
