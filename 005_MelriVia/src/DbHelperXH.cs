using System;
using System.Data;
using System.Data.SqlClient;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// Server writes of the sale upload (Bill_FZ_Activity.Save_Sale.cs Save_Sale): one sale row is written
    /// to its source table, updated when a row with its identity value is there already and
    /// inserted otherwise.
    /// </summary>
    internal static class DbHelperXH
    {
        /// <summary>
        /// AddFields/AddValues are the column list and quoted value list of the insert, UpdateFields
        /// the "column='value'" list of the update, as Save_Sale builds them. Returns 0 when the row
        /// is written; otherwise 1, with the reason in Prompt.
        /// </summary>
        internal static int Get_SaleAndUpdateR(string TableName, string AddFields, string AddValues, string UpdateFields,
            out string Prompt, string Guid, string IdentityName)
        {
            Prompt = "";
            try
            {
                SqlConnection conn = Global_Variables.DataBaseConnection.SqlConn;
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.Parameters.AddWithValue("@Guid", Guid);
                    cmd.CommandText = "update " + TableName + " set " + UpdateFields + " where " + IdentityName + "=@Guid";
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        cmd.CommandText = "insert into " + TableName + "(" + AddFields + ") values(" + AddValues + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Prompt = ex.Message;
                return 1;
            }
        }
    }
}
