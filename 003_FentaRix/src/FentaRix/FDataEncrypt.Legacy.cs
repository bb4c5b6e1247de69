using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace FentaRix
{
    /// <summary>
    /// The legacy (not IsNewSqlite_PWType) scheme's other halves: DES encryption, the counterpart
    /// of DesDecrypt, and the reverse of ApplySubstitution. Also Decrypt with the column given by
    /// position: EncryptColumn names the columns; when it is empty, the column at ColumnIndex is the
    /// one decrypted.
    /// </summary>
    public sealed partial class FDataEncrypt
    {
        /// <summary>
        /// DES with the same key and IV as DesDecrypt; the text is written as UTF-8 and the result
        /// is Base64, which DesDecrypt reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DesEncrypt(string value)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10196));
            byte[] rgbIV = Encoding.ASCII.GetBytes(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10216));
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            MemoryStream stream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(stream, provider.CreateEncryptor(bytes, rgbIV), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(value);
            writer.Flush();
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>
        /// Reverses ApplySubstitution for the same table: each replacement that table gives a
        /// character is turned back into that character, longest replacement first; text that is
        /// no replacement is copied as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string RemoveSubstitution(string input, int table)
        {
            // The table's pairs, read from ApplySubstitution itself: every printable ASCII
            // character except space and the backtick.
            Dictionary<string, char> reverse = new Dictionary<string, char>();
            int longest = 1;
            for (char ch = '!'; ch <= '~'; ch++)
            {
                if (ch == '`')
                {
                    continue;
                }
                string replacement = ApplySubstitution(ch.ToString(), table);
                if (!string.IsNullOrEmpty(replacement) && !reverse.ContainsKey(replacement))
                {
                    reverse.Add(replacement, ch);
                    longest = Math.Max(longest, replacement.Length);
                }
            }

            StringBuilder text = new StringBuilder();
            int i = 0;
            while (i < input.Length)
            {
                bool found = false;
                for (int length = Math.Min(longest, input.Length - i); length >= 1; length--)
                {
                    char ch;
                    if (reverse.TryGetValue(input.Substring(i, length), out ch))
                    {
                        text.Append(ch);
                        i += length;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    text.Append(input[i]);
                    i++;
                }
            }
            return text.ToString();
        }

        public static void Decrypt(DataTable Data, string EncryptColumn, int ColumnIndex, bool IsNewPwType)
        {
            if (string.IsNullOrEmpty(EncryptColumn) && ColumnIndex >= 0 && ColumnIndex < Data.Columns.Count)
            {
                EncryptColumn = Data.Columns[ColumnIndex].ColumnName;
            }
            Decrypt(Data, IsNewPwType, EncryptColumn);
        }
    }
}
