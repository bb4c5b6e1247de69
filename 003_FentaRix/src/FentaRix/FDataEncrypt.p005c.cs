using System.Data;

namespace FentaRix
{
    /// <summary>
    /// Decrypt with the column given by position (005 _______.axml.cs decrypts the last column of a
    /// header look-up): EncryptColumn names the columns; when it is empty, the column at
    /// ColumnIndex is the one decrypted.
    /// </summary>
    public sealed partial class FDataEncrypt
    {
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
