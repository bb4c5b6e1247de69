/*
 * Saves an edited bill back to SQL Server inside one transaction. A customization hook is asked
 * first whether the save should continue; if it says no, the local SQLite custom tables are
 * cleared and the inputs reset instead. Otherwise the code builds the main-table UPDATE from a
 * comma-separated column list, deletes and re-saves the detail rows with their serial-number data,
 * records history and fires an optional completion handler. Every helper gets the same SqlCommand
 * by ref, so all of them share its connection and transaction, and an exception at any step rolls
 * the whole save back.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.Util;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region ===保存数据临时处理部分===
        /// <summary>
        /// 保存单据前的改变处理
        /// </summary>
		private void SaveBillChanges(Context context)
        {
            // These are locals because the hook below takes the tables by ref. Any table it swaps
            // in is seen by the rest of this method through these locals, not through the fields.
            DataTable M_DataTable = this.M_DataTable;
            DataTable D_DataTable = this.D_DataTable;
            // If the serial-number table cannot be read, for example because SN_Privilege is null,
            // this empty table is what gets passed on.
            DataTable D_DataTable_SN = new DataTable();
            try
            {  //取序列号集合
                D_DataTable_SN = SN_Privilege.SN_Table;
            }
            catch
            {
            }

            // The hook returns false to stop the standard save. In that case nothing is written to
            // SQL Server.
            bool IsDelGoOn = User_ChangeClass.Change_Bill_IsGotoRoutine(null, context,
                ref M_DataTable, ref D_DataTable, ref D_DataTable_SN,
                Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName,
                M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID,
                M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName,
                D_Index_ColumnName, M_Update_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity,true,
                BillData_Column: BillData_Column);
            //=====更新此操作是否需要继续的标志位=======
            if (!IsDelGoOn)
            {
                // Errors from closing the dialog are ignored so that clearing the local tables
                // below still runs.
                try
                {
                    progressDialog.Dismiss();
                }
                catch
                {

                }
                try
                {
                    // Clears the local SQLite custom tables of the main and detail parts.
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default,
                       $"Delete from {M_TableName_CE}", false, 60, false, true);//清自定义列表
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default,
                       $"Delete from {D_TableName_CE}", false, 60, false, true);//清自定义列表
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default,
                        $"Delete from {D_TableName_CE}", false, 60, false, true);//清自定义列表
                    // The serial custom table is cleared only when SN_Type is 1 and a table name
                    // is set.
                    if (SN_Privilege!=null && SN_Privilege.SN_Type ==1 && SN_Privilege.SN_TableName_CE !="")
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default,
                            $"Delete from {SN_Privilege.SN_TableName_CE}", false, 60, false, true);//清出库历史自定义列表
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default,
                            $"Delete from {SN_Privilege.SN_TableName_CE}", false, 60, false, true);//清出库历史自定义列表
                    }
                    // Resetting the inputs touches controls, so it is posted to the UI thread.
                    RunOnUiThread(new Action(ResetAllInputs));
                }
                catch
                {
                }
                return;
            }
            //==================
            SqlCommand sqlcmd;
            try
            {
                // A failure here or in BeginTransaction has no transaction to roll back. It goes
                // to the outer catch and is shown with the XH_801 prefix.
                Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                sqlcmd = new SqlCommand() { Connection = Global_Variables.DataBaseConnection.SqlConn };

                sqlcmd.Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();//开始事务
                try
                {
                    //单据保存前预先处理人与本地不一致的情况
                    User_ChangeClass.Change_MTable_Before(context, ref sqlcmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, M_DataTable, null);

                    #region =====保存主表=====
                    // Builds a single UPDATE over row 0 of the main table, one SET entry per
                    // listed column.
                    string M_IdString = $"Update {M_TableName} Set ";
                    string[] M_UpdColumnlist = M_Update_ColumnList.Split(',');
                    int ih = 0;
                    for (int i = 0; i < M_UpdColumnlist.Length; i++)
                    {
                        string ColumnName = M_UpdColumnlist[i];
                        // The cleaned name is used for lookups and parameter names. The raw list
                        // entry is what goes into the SET clause.
                        ColumnName = ColumnName.Replace("[Order]", "");
                        ColumnName = ColumnName.Replace(((char)10).ToString(), "");
                        ColumnName = ColumnName.Replace(((char)13).ToString(), "");
                        string ColumnType = "";
                        try
                        {
                            ColumnType = M_DataTable.Columns[ColumnName].DataType.Name.ToUpper();
                        }
                        catch
                        {
                            // A listed column missing from the table aborts the whole save. The
                            // inner catch rolls back and shows this message.
                            throw new Exception(@"找不到列名:[" + ColumnName + @"]");
                        }
                        var val = M_DataTable.Rows[0][ColumnName];
                        // Non-null values of these type names are written into the SQL as literal
                        // text. Null values fall through to the parameter path below.
                        if (ColumnType == "MONEY".ToUpper() ||
                            ColumnType == "INT".ToUpper() || ColumnType == "INT32".ToUpper() ||
                            ColumnType == "INT64".ToUpper() || ColumnType == "DECIMAL".ToUpper())
                        {
                            if (val != null && val != DBNull.Value)
                            {
                                string ColValueStr = Global_Variables.FunctionSet.DecmailToString(val.ToString());
                                // The ID column always takes M_Main_ID instead of the table value.
                                if (M_DataTable.Columns.Contains(M_ID_ColumnName) && M_ID_ColumnName.ToUpper() == M_DataTable.Columns[ColumnName].ColumnName.ToUpper())
                                    ColValueStr = M_Main_ID;
                                // ih marks whether an assignment has been written yet, so
                                // separators start from the second one. For a list "Qty,Memo"
                                // where Qty is numeric, this gives "Qty = <text> ,Memo = @Memo".
                                if (ih == 0)
                                {
                                    ih = 1;
                                    M_IdString += M_UpdColumnlist[i] + @" = " + ColValueStr;
                                }
                                else
                                {
                                    M_IdString += @" , " + M_UpdColumnlist[i] + @" = " + ColValueStr;
                                }
                                continue;
                            }
                        }
                        // SetSQLParameters adds the parameter itself. When it returns false, the
                        // column is left out of the SET clause.
                        if (Global_Variables.FunctionSet.SetSQLParameters(sqlcmd, ColumnName.Replace("[", "").Replace("]", ""),
                             M_DataTable.Columns[ColumnName].DataType.Name, M_DataTable.Rows[0][ColumnName], BillName))
                        {
                            if (ih == 0)
                            {
                                ih = 1;
                                M_IdString += $"{M_UpdColumnlist[i]} = @{ColumnName.Replace("[", "").Replace("]", "")}";
                            }
                            else
                            {
                                M_IdString += $",{M_UpdColumnlist[i]} = @{ColumnName.Replace("[", "").Replace("]", "")}";
                            }
                        }
                    }
                    // If the ID column was already parameterized in the loop, its parameter
                    // exists. Its value is overwritten rather than added again, which avoids a
                    // duplicate parameter name.
                    M_IdString += $" Where {M_ID_ColumnName} = @{M_ID_ColumnName.Replace("[", "").Replace("]", "")} ";
                    if (sqlcmd.Parameters.Contains("@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")))
                        sqlcmd.Parameters["@" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                    else if (M_ID_ColumnType.ToUpper() == "STRING")
                        sqlcmd.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.NVarChar).Value = M_Main_ID;
                    else
                        sqlcmd.Parameters.Add("@" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.Int).Value = M_Main_ID;
                    // Holds the bill date as text, for the history call below.
                    string tmp_DateTime = "";
                    if (BillData_Column != "")
                    {
                        try
                        {
                            // If the date column is unreadable, tmp_DateTime stays empty, and
                            // SavePDA_D_Last is then given today's date.
                            tmp_DateTime = Convert.ToDateTime(M_DataTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd HH:mm:ss");//取DateTime值
                        }
                        catch
                        {
                        }
                    }
                    sqlcmd.CommandText = M_IdString;
                    sqlcmd.ExecuteNonQuery();//执行主表
                    // Clears the parameters so the later commands on this shared SqlCommand do not
                    // carry the main-table ones.
                    sqlcmd.Parameters.Clear();//置空参数集合
                    #endregion
                    #region =====保存从表=====
                    // Delete_GoodsList_Before may set this to false, which keeps the existing
                    // detail rows instead of deleting them.
                    bool Is_ReInsert = true;
                    User_ChangeClass.Delete_GoodsList_Before(context, ref sqlcmd, BillName,
                         M_TableName, Bill_TypeID, M_Main_ID,
                         D_TableName, D_M_ID_ColumnName,
                         D_ID_ColumnName, M_DataTable, this.D_DataTable,
                         D_DataTable_Source, D_Index_ColumnName, ref Is_ReInsert);
                    //按重做明细的情况出现序列号处理需要再重做
                    if (SN_Privilege!=null && SN_Privilege.SN_TableName!="")
                    {
                        //源单的删除标志的更新
                        SN_ChangeClass.Change_Del_Bill_SN(context, ref sqlcmd, BillName,
                            M_TableName, D_TableName, SN_Privilege.Is_Out == 0 ? false : true, M_Main_ID, M_ID_ColumnType, ref SN_Privilege);
                    }
                    // Detail rows are only deleted here. They are written again inside
                    // Save_Order_GoodsList_SN below.
                    if (Is_ReInsert)
                    {
                        //先清除从表明细，再增加
                        sqlcmd.CommandText = $"Delete from {D_TableName} Where {D_M_ID_ColumnName} = @Del_M_Main_ID";
                        // The parameter type follows M_ID_ColumnType: NVarChar for "STRING", Int
                        // otherwise, as for the WHERE clause above.
                        sqlcmd.Parameters.Add("@Del_M_Main_ID", M_ID_ColumnType.ToUpper() == "STRING" ? SqlDbType.NVarChar : SqlDbType.Int).Value = M_Main_ID;
                        sqlcmd.ExecuteNonQuery();
                        // Only this parameter is removed, so anything the hooks added stays in
                        // place.
                        sqlcmd.Parameters.RemoveAt("@Del_M_Main_ID");
                    }
                    //个性逻辑:删除明细后处理的自定义
                    User_ChangeClass.Delete_GoodsList_After(context, ref sqlcmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName,
                        D_M_ID_ColumnName, D_ID_ColumnName, M_DataTable, this.D_DataTable, D_DataTable_Source, D_Index_ColumnName, M_TableName_CE, D_TableName_CE, M_CtrlList);
                    // Gets the field SN_Privilege.SN_Table directly, not the local D_DataTable_SN.
                    Save_Bill_SN_Class.Save_Order_GoodsList_SN(progressDialog, context, ref sqlcmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, M_ID_ColumnType,
                        D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_Identity, M_DataTable, D_DataTable, D_Index_ColumnName,SN_Privilege, SN_Privilege.SN_Table);
                    #endregion
                    #region =====使用在线单据,保存历史=====
                    // The bill number is left blank if the control cannot be read.
                    string billBillno = "";
                    try
                    {
                        billBillno = Ctrl_Bill_Number.ShowText;
                    }
                    catch
                    {
                    }
                    // Runs inside the same transaction, so the history record is rolled back with
                    // everything else on failure.
                    User_ChangeClass.SavePDA_D_Last(context, BillName, ref sqlcmd,
                        ref M_Main_ID, Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                        M_ID_ColumnName, D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID,
                        M_DataTable, D_DataTable, (tmp_DateTime == "" ? DateTime.Today : Convert.ToDateTime(tmp_DateTime)), false, billBillno);
                    #endregion
                    #region =====保存保存完成事件=====
                    // The completion handler is optional and also runs before the commit, within
                    // the transaction.
                    if (billCheckHandler != null)
                    {
                        billCheckHandler.Save_ChangeOnline_After(context, ref sqlcmd, M_Main_ID, M_DataTable, D_DataTable, SN_Privilege.SN_Table);
                    }
					#endregion
					// Commits only after every step has succeeded. The command is disposed
					// afterwards.
					sqlcmd.Transaction.Commit();
                    sqlcmd.Dispose();//提交事务
                    RunOnUiThread(new Action(ShowSaveSuccess));
                }
                catch (Exception ex)
                {
                    // Rolls back the main update, the detail delete and every hook's work, then
                    // shows the exception message as a toast.
                    if (sqlcmd.Transaction != null)
                    {
                        sqlcmd.Transaction.Rollback();
                        sqlcmd.Dispose();//回滚事务
                        RunOnUiThread(new Action(() =>
                        {
                            Toast.MakeText(Application.Context, ex.Message, ToastLength.Short).Show();
                        }));
                    }
                    else
                    {
                        RunOnUiThread(new Action(ShowBillError));
                    }
                }
            }
            catch (Exception ex1)
            {
                // Reports failures that happened before a transaction existed, such as the
                // connection reset or command setup.
                RunOnUiThread(new Action(() =>
                {
                    Toast.MakeText(context, "[XH_801]" + ex1.Message, ToastLength.Long).Show();
                }));
            }
        }
        #endregion
    }
}
