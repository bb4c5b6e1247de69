/*
 * Encrypts or decrypts, in place, chosen string-typed columns of a whole DataTable or of one
 * DataRow. Each public method first builds a list of lower-cased column names, then walks every
 * non-empty cell in those columns. With the new password type, each value goes through
 * Global_Variables.ISystemClass and is replaced only by a non-empty result. Otherwise the value
 * goes through DES plus a substitution step. That step's offset comes from the row's
 * swSa8eg5Gr(10188) column and the column's 1-based position in the list. Decryption must
 * therefore rebuild the same list, in the same order, that encryption used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace FentaRix
{
    public sealed partial class FDataEncrypt
    {
        // Fields
        public static bool IsNewSqlite_PWType;

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Encrypt(DataTable Data, bool IsNewPwType, string EncryptColumn = "")
        {
            // Holds the lower-cased names of the columns to process; an entry's 1-based position
            // later feeds the substitution offset.
            List<string> list = new List<string>();
            string str;
            // With no column list given, every column whose type name equals swSa8eg5Gr(10172) is
            // taken, in table order.
            if (string.IsNullOrEmpty(EncryptColumn))
            {
                foreach (DataColumn column in Data.Columns)
                {
                    if (column.DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172))
                    {
                        list.Add(column.ColumnName.ToLower());
                    }
                }
            }
            else
            {
                // The requested names are lower-cased and split on commas. Empty pieces, names not
                // in the table, repeats and columns of any other type are dropped, so "a,,b,a"
                // yields at most two entries, in the order given.
                foreach (string str2 in EncryptColumn.ToLower().Split(new char[] { ',' }))
                {
                    if (((!string.IsNullOrEmpty(str2) && Data.Columns.Contains(str2)) && !list.Contains(str2)) && (Data.Columns[str2].DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172)))
                    {
                        list.Add(str2);
                    }
                }
            }
            str = "";
            // The row loop counts from 1, hence the i - 1 indexing; a table with no rows or no
            // selected columns is left unchanged.
            for (int i = 1; i <= Data.Rows.Count; i++)
            {
                for (short j = 1; j <= list.Count; j = (short) (j + 1))
                {
                    // A DBNull cell's ToString() is empty, so null and empty cells are both
                    // skipped by the check below and keep their value.
                    str = Convert.ToString(Data.Rows[i - 1][list[j - 1]].ToString());
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (IsNewPwType)
                        {
                            string str3 = Global_Variables.ISystemClass.SqliteData_Encrypt(str);
                            // A null or empty result from the encryptor leaves the original plain
                            // value in the cell instead of blanking it.
                            if ((str3 != null) && (str3 != ""))
                            {
                                Data.Rows[i - 1][list[j - 1]] = str3;
                            }
                        }
                        else
                        {
                            // Offset example: if the row's swSa8eg5Gr(10188) value is 17 and this
                            // is the second selected column, (17 + 2) % 9 = 1. Because C#
                            // remainder keeps the sign, a negative row value can give a negative
                            // offset. The same cell in another column gets a different offset.
                            Data.Rows[i - 1][list[j - 1]] = ApplySubstitution(DesEncrypt(str), (Convert.ToInt32(Data.Rows[i - 1][le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10188)]) + j) % 9);
                        }
                    }
                }
            }
            list = null;
        }

        /// <summary>
        /// Single-row form of the table Encrypt: it selects columns from the row's own table the
        /// same way and applies the same per-cell rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Encrypt(DataRow Dr, bool IsNewPwType, string EncryptColumn = "")
        {
            List<string> list = new List<string>();
            DataTable table = Dr.Table;
            string str;
            if (string.IsNullOrEmpty(EncryptColumn))
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172))
                    {
                        list.Add(column.ColumnName.ToLower());
                    }
                }
            }
            else
            {
                foreach (string str2 in EncryptColumn.ToLower().Split(new char[] { ',' }))
                {
                    if (((!string.IsNullOrEmpty(str2) && table.Columns.Contains(str2)) && !list.Contains(str2)) && (table.Columns[str2].DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172)))
                    {
                        list.Add(str2);
                    }
                }
            }
            str = "";
            // Here i is the column position, so it plays the role j has in the table version and
            // gives the same offsets for the same row.
            for (short i = 1; i <= list.Count; i = (short) (i + 1))
            {
                str = Convert.ToString(Dr[list[i - 1]].ToString());
                if (!string.IsNullOrEmpty(str))
                {
                    if (IsNewPwType)
                    {
                        string str3 = Global_Variables.ISystemClass.SqliteData_Encrypt(str);
                        if ((str3 != null) && (str3 != ""))
                        {
                            Dr[list[i - 1]] = str3;
                        }
                    }
                    else
                    {
                        // The row's swSa8eg5Gr(10188) value must convert to an integer, or
                        // Convert.ToInt32 throws before the cell is written.
                        Dr[list[i - 1]] = ApplySubstitution(DesEncrypt(str), (Convert.ToInt32(Dr[le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10188)]) + i) % 9);
                    }
                }
            }
            list = null;
        }

        /// <summary>
        /// Mirror of the table Encrypt. It reverses the old-type path by removing the substitution
        /// with the same offset, then DES-decrypting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Decrypt(DataTable Data, bool IsNewPwType, string EncryptColumn = "")
        {
            List<string> Strs = new List<string>();
            string decValue;
            if (string.IsNullOrEmpty(EncryptColumn))
            {
                foreach (DataColumn column in Data.Columns)
                {
                    if (column.DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172))
                    {
                        Strs.Add(column.ColumnName.ToLower());
                    }
                }
            }
            else
            {
                foreach (string str2 in EncryptColumn.ToLower().Split(new char[] { ',' }))
                {
                    if (((!string.IsNullOrEmpty(str2) && Data.Columns.Contains(str2)) && !Strs.Contains(str2)) && (Data.Columns[str2].DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172)))
                    {
                        Strs.Add(str2);
                    }
                }
            }
            decValue = "";
            for (int i = 1; i <= Data.Rows.Count; i++)
            {
                for (short j = 1; j <= Strs.Count; j = (short) (j + 1))
                {
                    decValue = Convert.ToString(Data.Rows[i - 1][Strs[j - 1]].ToString());
                    if (!string.IsNullOrEmpty(decValue))
                    {
                        if (IsNewPwType)
                        {
                            // For the new password type, this path calls SqliteData_ReEncrypt
                            // rather than SqliteData_Encrypt, and again writes only a non-empty
                            // result.
                            string str3 = Global_Variables.ISystemClass.SqliteData_ReEncrypt(decValue);
                            if ((str3 != null) && (str3 != ""))
                            {
                                Data.Rows[i - 1][Strs[j - 1]] = str3;
                            }
                        }
                        else
                        {
                            // The order is the reverse of encryption: substitution is undone first
                            // with the identical (row value + position) % 9 offset, then DES
                            // decryption is applied.
                            Data.Rows[i - 1][Strs[j - 1]] = DesDecrypt(RemoveSubstitution(decValue, (Convert.ToInt32(Data.Rows[i - 1][le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10188)]) + j) % 9));
                        }
                    }
                }
            }
            Strs = null;
        }

        /// <summary>
        /// Single-row form of the table Decrypt, with the column position i standing in for j.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Decrypt(DataRow Dr, bool IsNewPwType, string EncryptColumn = "")
        {
            List<string> Strs = new List<string>();
            DataTable table = Dr.Table;
            string decValue;
            if (string.IsNullOrEmpty(EncryptColumn))
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172))
                    {
                        Strs.Add(column.ColumnName.ToLower());
                    }
                }
            }
            else
            {
                foreach (string str2 in EncryptColumn.ToLower().Split(new char[] { ',' }))
                {
                    if (((!string.IsNullOrEmpty(str2) && table.Columns.Contains(str2)) && !Strs.Contains(str2)) && (table.Columns[str2].DataType.Name == le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10172)))
                    {
                        Strs.Add(str2);
                    }
                }
            }
            decValue = "";
            for (short i = 1; i <= Strs.Count; i = (short) (i + 1))
            {
                decValue = Convert.ToString(Dr[Strs[i - 1]].ToString());
                if (!string.IsNullOrEmpty(decValue))
                {
                    if (IsNewPwType)
                    {
                        string str3 = Global_Variables.ISystemClass.SqliteData_ReEncrypt(decValue);
                        if ((str3 != null) && (str3 != ""))
                        {
                            Dr[Strs[i - 1]] = str3;
                        }
                    }
                    else
                    {
                        // If DesDecrypt returns null for a value that is not valid Base64, that
                        // null is what this line assigns to the cell.
                        Dr[Strs[i - 1]] = DesDecrypt(RemoveSubstitution(decValue, (Convert.ToInt32(Dr[le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10188)]) + i) % 9));
                    }
                }
            }
            Strs = null;
        }

        /// <summary>
        /// Turns a Base64 string into text by DES-decrypting its bytes, returning null when the
        /// input is not valid Base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DesDecrypt(string b)
        {
            // The key and IV are the ASCII bytes of two fixed strings, so every value decrypts
            // with the same key and IV.
            byte[] bytes = Encoding.ASCII.GetBytes(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10196));
            byte[] rgbIV = Encoding.ASCII.GetBytes(le4viLpgdpvkrbBtOh.eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(10216));
            byte[] buffer = null;
            try
            {
                // Any Base64 format error is caught here, so malformed input yields null instead
                // of an exception.
                buffer = Convert.FromBase64String(b);
            }
            catch (Exception)
            {
                return null;
            }
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            // The decrypted stream is read to its end as text by StreamReader. Bad padding or a
            // wrong key would surface as an exception from this read.
            return new StreamReader(new CryptoStream(new MemoryStream(buffer), provider.CreateDecryptor(bytes, rgbIV), CryptoStreamMode.Read)).ReadToEnd();
        }
    }

}
