/*
 * Validates and applies barcode edits against the database through FunctionSet and
 * DataBaseConnection. Check_BarCode_Repeat counts the new barcode in the caller-named table and in
 * t_item_unit, and reports whether it is still free. Set_BarCode_Form is a pre-edit hook that lets
 * every edit go ahead. Set_BarCode rewrites the barcode inside a transaction on the shared
 * connection. A caller checks for duplicates first and then calls Set_BarCode, which resets the
 * shared connection before it opens its transaction.
 */
using System;
using System.Linq;

using static FentaRix.Global_Variables;
using FentaRix;

using System.Data;
using System.Data.SqlClient;
using Android.Content;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 条码处理
    /// </summary>
    class BarCodeUtils
    {
        /// <summary>
        /// Doubles each single quote so a value fits inside a quoted SQL literal, so "O'K" becomes
        /// "O''K"; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 修改条码验重
        /// </summary>
        /// <param name="NewBarCode">新条码</param>
        /// <param name="OldBarCode">原条码</param>
        public static bool Check_BarCode_Repeat(Android.Content.Context context, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "",
            string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "")
        {
            try
            {
                bool isok = true;

                string sql = "";

                #region 不要修改

                // Table and column names are joined in as given, and only the column is bracketed,
                // so callers must pass real identifiers; only the barcode value goes through
                // SqlText.
                sql = "Select Count(*) leg from " + BarCodeTableName + " where [" + BarCodeColumnName + "] = '" + SqlText(NewBarCode) + "'";
                sql = "select sum(leg) leg from (" + sql + " union all select count(*) leg from t_item_unit where /*goodsid=" + SqlText(GoodsID).Replace("*/", "") + " and*/ item_barcode='" + SqlText(NewBarCode) + "')SBJB";

                #endregion

                // A match in either table marks the barcode as taken and the method returns false;
                // zero matches keep the result true.
                if (Convert.ToInt32(FunctionSet.ExecuteScalar(context, sql)) > 0)
                {
                    isok = false;
                }

                return isok;
            }
            catch (Exception ex)
            {
                // A failed query is shown through MessgeError and reported as false, the same
                // answer a duplicate gives.
                FunctionSet.MessgeError(context, ex, "", "", "修改条码-检查", true);
                return false;
            }
        }
        /// <summary>
        /// 打开修改条码界面前执行
        /// </summary>
        /// <param name="SelectRow">选择的条码行</param>
        /// <param name="GoodsID">商品ID</param>
        /// <param name="UnitID">单位ID</param>
        /// <param name="NewBarCode">新条码</param>
        /// <param name="OldBarCode">原条码</param>
        /// <returns>返回true继续执行修改条码过程;false中断修改条码</returns>
        public static bool Set_BarCode_Form(Android.Content.Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode,
                string BarCodeTableName, string GoodIDColumnName, string BarCodeColumnName, string UnitIDColumnName,string UnitName,int ChangeIndex,CompleteHandlers Complete,CancelHandler Cancel)
        {
            // Returns true for every call, so the barcode edit always goes on.
            return true;
        }
        /// <summary>
        /// 修改条码
        /// </summary>
        /// <param name="SelectRow">选择的行</param>
        /// <param name="NewBarCode">新条码</param>
        /// <param name="OldBarCode">原条码</param>
        public static bool Set_BarCode(Android.Content.Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "",
            string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "",string UnitName="")
        {
            try
            {
                FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection(); //重置服务器连接.开启事务之前必须得执行重置连接.
                bool isok = false;

                string sql = "";

                #region 不要修改

                // With a unit column, the update also has to match the unit, so only that
                // goods-unit row changes. Without one, every row of the goods that holds the old
                // barcode is rewritten.
                if (!String.IsNullOrEmpty(UnitIDColumnName))
                    sql = "Update " + BarCodeTableName + " set [" + BarCodeColumnName + "] = @NewBarCode where [" + GoodIDColumnName + "] = @GoodsID and [" + UnitIDColumnName + "]=@UnitID and [" + BarCodeColumnName + "] = @OldBarCode";
                else
                    sql = "Update " + BarCodeTableName + " set [" + BarCodeColumnName + "] = @NewBarCode where [" + GoodIDColumnName + "] = @GoodsID and [" + BarCodeColumnName + "] = @OldBarCode";

                // UnitID "0" adds a second statement to the same batch, so t_item_info gets the
                // new barcode under the same transaction as the barcode table.
                if (!string.IsNullOrWhiteSpace(UnitID) && UnitID=="0")
                {
                    sql += Environment.NewLine + " update t_item_info set item_barcode=@NewBarCode where item_no=@GoodsID";
                }
                
                #endregion

                // Stays -1 when the command fails, which ends as a false result.
                int val = -1;
                using (SqlDataAdapter _Sql_DataAdapter = new SqlDataAdapter("", DataBaseConnection.SqlConn))
                {
                    SqlCommand _Sql_Command = _Sql_DataAdapter.SelectCommand;
                    _Sql_Command.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                    try
                    {
                        _Sql_Command.CommandText = sql;
                        // Null arguments are sent as empty strings; @UnitID is added even when the
                        // chosen SQL has no unit condition.
                        _Sql_Command.Parameters.AddWithValue("@NewBarCode", (object)NewBarCode ?? "");
                        _Sql_Command.Parameters.AddWithValue("@GoodsID", (object)GoodsID ?? "");
                        _Sql_Command.Parameters.AddWithValue("@UnitID", (object)UnitID ?? "");
                        _Sql_Command.Parameters.AddWithValue("@OldBarCode", (object)OldBarCode ?? "");
                        // This is the affected-row count. The result is true only when it is above
                        // zero, so an old barcode that matches no row returns false.
                        val = _Sql_Command.ExecuteNonQuery();

                        _Sql_Command.Transaction.Commit();
                    }
                    catch (SqlException SqlEx)
                    {
                        // Both catch blocks undo the transaction and leave val at -1, so database
                        // errors and other errors end as false without going through MessgeError.
                        _Sql_Command.Transaction.Rollback();
                    }
                    catch (Exception Ex)
                    {
                        _Sql_Command.Transaction.Rollback();
                    }
                }

                if (val > 0)
                {
                    isok = true;
                }

                return isok;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "", "修改条码", true);
                return false;
            }
        }
    }
}
