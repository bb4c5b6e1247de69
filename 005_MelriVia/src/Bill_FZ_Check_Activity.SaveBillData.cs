/*
 * Writes an edited bill (a master row plus its detail and size rows) back to SQL Server in one
 * transaction, then clears that bill's cached copy from the local SQLite upload tables. A
 * pre-check hook first decides whether saving may go ahead; if it refuses, the cache is cleared
 * and nothing is written to SQL Server. Otherwise the master row is rewritten with an UPDATE built
 * from the configured column list and the old detail rows are deleted. The save helpers and
 * follow-up hooks then run, all sharing one SqlCommand and its transaction. Results reach the user
 * through RunOnUiThread, and every path dismisses the shared progressDialog.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Util;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Relies on the activity's configuration fields (table names, column lists, M_Main_ID) and
        /// treats row 0 of the master table as the bill being saved.
        /// </summary>
        private void SaveBillData(Context _Context)
        {
            // Locals are needed because the hook takes the tables by ref. Later steps read these
            // locals, so any table the hook substitutes is the one saved, although the delete
            // hooks still receive the D_DataTable field.
            DataTable M_DataTable_1 = M_DataTable;
            DataTable D_DataTable_1 = D_DataTable;
            // A false result abandons the save. The cached master, detail and size rows for this
            // bill are removed from SQLite, and the temporary-bill handler is told to drop its
            // last entry.
            if (!User_ChangeClass.Change_Bill_IsGotoRoutine(null, _Context, ref M_DataTable_1,
                        ref D_DataTable_1, ref SizeColor_Privilege.GoodsSize_Table,
                         Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName,
                        M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID,
                        M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName,
                        D_ID_ColumnName, D_Index_ColumnName,
                        M_Update_ColumnList, D_Insert_ColumnList,
                        M_Identity, D_Identity, true, BillData_Column, false))
            {
                // Any exception from Dismiss is ignored so that the cache cleanup below still
                // runs.
                try
                {
                    progressDialog.Dismiss();
                }
                catch
                {
                }
                try
                {
                    // Cache rows are keyed by a column named after the bill. For example, BillName
                    // "Order" matches the column Order_Main_ID, and the id is compared as quoted
                    // text.
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType, "DELETE FROM " + M_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType, "DELETE FROM " + D_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType, "DELETE FROM " + D_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType, "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType, "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);

                    // checkHandler is optional; without it only the SQLite rows are cleared.
                    if (checkHandler != null)
                    {
                        checkHandler.Bill_TemporaryDel_Last(this, BillName, false);
                    }
                }
                catch
                {
                }

                // Nothing has been sent to SQL Server on this path.
                return;
            }
            // Exceptions from resetting the connection or from BeginTransaction reach the outer
            // catch, where there is no transaction to roll back.
            try
            {
                FunctionSet.ReSet_SqlServer_Connection();

                // This one command carries the transaction through every hook and helper below,
                // each receiving it by ref, so they all commit or roll back together.
                SqlCommand mySqlCommand = new SqlCommand("", DataBaseConnection.SqlConn);
                mySqlCommand.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    User_ChangeClass.Change_MTable_Before(_Context, ref mySqlCommand, BillName, M_TableName, Bill_TypeID, M_Main_ID,
                        M_DataTable_1, null);

                    // Builds the SET list from M_Update_ColumnList. Column text is emitted exactly
                    // as configured, brackets included, while DataTable lookups and parameter
                    // names use the stripped name.
                    string Sql_1 = "UPDATE " + M_TableName + " SET ";
                    string[] UpList = M_Update_ColumnList.Split(',');
                    int NumUp = 0;
                    for (int I_1 = 0; I_1 < UpList.Length; I_1++)
                    {
                        string CName = UpList[I_1];
                        // Brackets and CR/LF are removed so that the name matches a DataTable
                        // column even when the configured list spans several lines.
                        CName = CName.Replace("[", "").Replace("]", "");
                        CName = CName.Replace(FunctionSet.Chr(10), "");
                        CName = CName.Replace(FunctionSet.Chr(13), "");
                        string Ctype = "";
                        // An unknown column name makes the lookup throw. The replacement exception
                        // names the column, aborts the whole save and rolls the transaction back.
                        try
                        {
                            Ctype = M_DataTable_1.Columns[CName].DataType.Name.ToUpper();
                        }
                        catch
                        {
                            throw new Exception("单据主表配置文件中，编码为 " + CName + " 的列名设置类型有误：可能不存在，或者有重名字段，请检查！");
                        }

                        // Non-null numeric values are written inline rather than as parameters.
                        // For example, a Qty column holding 5 adds "Qty=" followed by the
                        // DecmailToString form of "5".
                        if (Ctype == "Decimal".ToUpper() || Ctype == "Double".ToUpper() || Ctype == "Single".ToUpper()
                            || Ctype == "Money".ToUpper() || Ctype == "Int32".ToUpper() || Ctype == "Int16".ToUpper()
                            || Ctype == "Int64".ToUpper() || Ctype == "SmallInt".ToUpper() || Ctype == "Integer".ToUpper())
                        {
                            object RobjV = M_DataTable_1.Rows[0][CName];
                            if (RobjV != null && RobjV != DBNull.Value)
                            {
                                string V = FunctionSet.DecmailToString(RobjV.ToString());
                                // The id column is never inlined. It refers to the @id parameter
                                // instead, whose value is set to M_Main_ID below.
                                if (M_DataTable_1.Columns.Contains(M_ID_ColumnName) && M_ID_ColumnName.ToUpper() == M_DataTable_1.Columns[CName].ColumnName.ToUpper())
                                {
                                    V = "@" + M_ID_ColumnName.Replace("[", "").Replace("]", "");
                                }
                                // NumUp only records whether a comma is needed before the next
                                // assignment.
                                if (NumUp == 0)
                                {
                                    NumUp = 1;
                                    Sql_1 = Sql_1 + UpList[I_1] + "=" + V;
                                }
                                else
                                {
                                    Sql_1 = Sql_1 + "," + UpList[I_1] + "=" + V;
                                }
                                continue;
                            }
                        }

                        // Non-numeric columns, and numeric columns that hold null, go through
                        // SetSQLParameters. A column is added to the SET list only when that call
                        // returns true, so a false return drops it silently.
                        if (FunctionSet.SetSQLParameters(mySqlCommand, CName.Replace("[", "").Replace("]", ""),
                          M_DataTable_1.Columns[CName].DataType.Name,
                            M_DataTable_1.Rows[0][CName], BillName, false) == true)
                        {
                            if (NumUp == 0)
                            {
                                NumUp = 1;
                                Sql_1 = Sql_1 + UpList[I_1] + "=@" + CName.Replace("[", "").Replace("]", "");
                            }
                            else
                            {
                                Sql_1 = Sql_1 + "," + UpList[I_1] + "=@" + CName.Replace("[", "").Replace("]", "");
                            }
                        }
                    }

                    // For example, the list "[Qty],Remark" on table T with id column ID gives
                    // UPDATE T SET [Qty]=5,Remark=@Remark WHERE ID=@ID, assuming the number
                    // converts to 5.
                    Sql_1 = Sql_1 + " WHERE " + M_ID_ColumnName + "=@" + M_ID_ColumnName.Replace("[", "").Replace("]", "");
                    // The id parameter already exists if the id column was in the update list; its
                    // value is then overwritten with M_Main_ID. Otherwise its SQL type follows
                    // M_ID_ColumnType: nvarchar in any case gives NVarChar, and anything else
                    // gives Int.
                    if (mySqlCommand.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")) == true)
                    {
                        mySqlCommand.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                    }
                    else if (M_ID_ColumnType.ToUpper() == "nvarchar".ToUpper())
                    {
                        mySqlCommand.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""),
                            SqlDbType.NVarChar).Value = M_Main_ID;
                    }
                    else
                    {
                        mySqlCommand.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""),
                            SqlDbType.Int).Value = M_Main_ID;
                    }
                    // The bill date is read from BillData_Column as yyyy-MM-dd. A missing column,
                    // a null or an unparseable value leaves it empty, and SavePDA_D_Last then
                    // receives today's date instead.
                    string BillData = "";
                    if (BillData_Column != "")
                    {
                        try
                        {
                            BillData = Convert.ToDateTime(M_DataTable_1.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                        }
                    }

                    mySqlCommand.CommandText = Sql_1;
                    mySqlCommand.ExecuteNonQuery();

                    // Clearing the parameters keeps master parameters out of the detail statements
                    // that reuse this command.
                    mySqlCommand.Parameters.Clear();

                    // Delete_GoodsList_Before can set this flag to false to skip the bulk detail
                    // delete below.
                    bool IsHaveDelList_1 = true;
                    User_ChangeClass.Delete_GoodsList_Before(_Context, ref mySqlCommand, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName,
                        D_ID_ColumnName, M_DataTable_1, D_DataTable, D_DataTable_Source, D_Index_ColumnName, ref IsHaveDelList_1, null, null, null);

                    // Called before the old detail rows are deleted, so the size step still sees
                    // them.
                    SizeColor_ChangeClass.Change_Bill_Del_Size(null, ref mySqlCommand, BillName, Bill_TypeID, M_Main_ID, D_TableName, SizeColor_Privilege.SizeTableName);


                    if (IsHaveDelList_1 == true)
                    {
                        // This parameter holds M_Main_ID, so its SQL type follows the master id
                        // type rather than a detail column type.
                        string DelParamName = "@" + D_M_ID_ColumnName.Replace("[", "").Replace("]", "");
                        if (mySqlCommand.Parameters.Contains(DelParamName) == true)
                        {
                            mySqlCommand.Parameters[DelParamName].Value = M_Main_ID;
                        }
                        else if (M_ID_ColumnType.ToUpper() == "nvarchar".ToUpper())
                        {
                            mySqlCommand.Parameters.Add(DelParamName, SqlDbType.NVarChar).Value = M_Main_ID;
                        }
                        else
                        {
                            mySqlCommand.Parameters.Add(DelParamName, SqlDbType.Int).Value = M_Main_ID;
                        }
                        // Removes every existing detail row of this bill before the detail save
                        // below runs.
                        mySqlCommand.CommandText = "DELETE FROM " + D_TableName + " WHERE " + D_M_ID_ColumnName + "=" + DelParamName;
                        mySqlCommand.ExecuteNonQuery();
                    }

                    User_ChangeClass.Delete_GoodsList_After(_Context, ref mySqlCommand, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName,
                        D_ID_ColumnName, M_DataTable_1, D_DataTable, D_DataTable_Source, D_Index_ColumnName,
                        M_TableName_CE, D_TableName_CE, M_CtrlList);

                    Save_Bill_FZ_Class.Save_Order_GoodsList_FZ(progressDialog, _Context, ref mySqlCommand, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName,
                        D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_Identity,
                        M_DataTable_1, D_DataTable_1, D_Index_ColumnName,
                        SizeColor_Privilege, SizeColor_Privilege.GoodsSize_Table, false);

                    // The bill number shown on screen is optional; if the control cannot supply
                    // it, an empty string is passed.
                    string BillNumber_1 = "";
                    try
                    {
                        BillNumber_1 = Ctrl_Bill_Number.ShowText;
                    }
                    catch
                    {
                    }

                    // M_Main_ID is passed by ref, so whatever value it holds after this call is
                    // the one the cache cleanup uses after the commit.
                    User_ChangeClass.SavePDA_D_Last(_Context, BillName, ref mySqlCommand, ref M_Main_ID, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName,
                        D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_DataTable_1, D_DataTable_1,
                        (BillData == "" ? DateTime.Today : Convert.ToDateTime(BillData)), false, BillNumber_1);

                    if (checkHandler != null)
                    {
                        checkHandler.Save_ChangeOnline_After(_Context, ref mySqlCommand, M_Main_ID, M_DataTable_1, D_DataTable_1, SizeColor_Privilege.GoodsSize_Table);
                    }

                    // The commit happens only after every hook and helper has returned without
                    // throwing. Disposing the command leaves the shared connection open.
                    mySqlCommand.Transaction.Commit();
                    mySqlCommand.Dispose();

                    // The success message and the SQLite cache cleanup run on the UI thread after
                    // the commit, so a failed save keeps the local copy.
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                        FunctionSet.ShowMessages(this, "保存成功");
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType,
                            "DELETE FROM " + M_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType,
                            "DELETE FROM " + D_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType,
                            "DELETE FROM " + D_TableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);

                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType,
                            "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.UploadType,
                            "DELETE FROM " + SizeColor_Privilege.SizeTableName_CE + " WHERE " + BillName + "_Main_ID='" + M_Main_ID + "'", false, 60, false, true);

                    });
                }
                catch (Exception e)
                {
                    // When the command carries no transaction there is nothing to roll back, so
                    // only a connection-failure message is shown.
                    if (mySqlCommand.Transaction == null)
                    {
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                progressDialog.Dismiss();
                            }
                            catch
                            {
                            }
                            FunctionSet.ShowMessages(this, "保存失败:数据库连接失败");
                        });
                        return;
                    }
                    // If Rollback itself throws, the outer catch reports that error instead.
                    mySqlCommand.Transaction.Rollback();
                    mySqlCommand.Dispose();
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            progressDialog.Dismiss();
                        }
                        catch
                        {
                        }

                        // The user sees the message of the exception that aborted the save.
                        FunctionSet.ShowMessages(this, "保存失败:" + e.Message);
                    });
                }

            }
            catch (Exception e)
            {
                // Reached when resetting the connection, beginning the transaction or rolling back
                // fails.
                RunOnUiThread(() =>
                {
                    try
                    {
                        progressDialog.Dismiss();
                    }
                    catch
                    {
                    }

                    FunctionSet.ShowMessages(this, "保存失败:" + e.Message);
                });
            }
        }
    }
}
