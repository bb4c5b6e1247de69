/*
 * Saves an edited bill to SQL Server. It first runs a validation check on the master and detail
 * tables. Then, inside one transaction on the shared connection, it updates the master row with a
 * parameterized UPDATE built from a column list, deletes the old detail rows, re-inserts them,
 * records the last bill and commits. The hooks from User_ChangeClass, SizeColor_ChangeClass,
 * Save_Bill_FZ_Class and billExtension all receive the same command by ref, so their statements
 * join that transaction. Order matters: the master update runs before the detail delete, and the
 * delete runs before the goods list is saved again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity
    {
        #region"保存"

        //开始保存单据
        void SaveBill(Context e)
        {
            //检查和过滤出有效数据
            DataTable dtM = M_DataTable;
            // These locals start as the field tables, but they are passed by ref to the check
            // below, which may replace them. Later steps use the locals, while the delete hooks
            // still receive the D_DataTable field.
            DataTable dtD = D_DataTable;
            // A false result stops the save before any connection or transaction work.
            if (!User_ChangeClass.Change_Bill_IsGotoRoutine(null, e, ref dtM,
                ref dtD,
                ref SizeColor_Privilege.GoodsSize_Table,
                Bill_XMLID,
                BillName,
                Bill_TypeID,
                Bill_TypeID_Type,
                M_BillNo_ColumnName,
                M_TableName,
                D_TableName,
                M_TableName_CE,
                D_TableName_CE,
                M_Main_ID,
                M_ID_ColumnName, M_ID_ColumnType,
                D_M_ID_ColumnName,
                D_ID_ColumnName,
                D_Index_ColumnName,
                M_Update_ColumnList,
                D_Insert_ColumnList,
                MasterEnabled,
                DetailEnabled,
                true,
                BillData_Column,
                false))
            {
                // On a failed check, focus returns to the bill number control. This and the other
                // UI work goes through RunOnUiThread.
                RunOnUiThread(() =>
                {
                    Ctrl_Bill_Number.RequestFocus();
                }
                );

                // The test is on the local dtM, but AcceptChanges runs on the M_DataTable field.
                // This clears its pending row states, so the same edits are not reported as
                // changed again.
                if (dtM != null)
                {
                    RunOnUiThread(() =>
                    {
                        M_DataTable.AcceptChanges();
                    }
                    );
                }
                //已经过滤了无效数据,这里显示失败都是未添加数据
                return;
            }

            //开始保存
            try
            {
                // The connection is reset before BeginTransaction, so the transaction is opened on
                // a fresh connection state.
                Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                // This single command carries the transaction through every step below. Callees
                // get it by ref and may add parameters or change its text.
                SqlCommand cmd = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn);

                cmd.Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    // The hook runs before the UPDATE is built, so parameters it adds can be found
                    // by the Contains checks below.
                    User_ChangeClass.Change_MTable_Before(e, ref cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, dtM, null);

                    // The SET list is appended piece by piece. With M_Update_ColumnList
                    // "link_Remark,Amount" and an ID column "ID", the result is "update [T] set
                    // [link_Remark]=@Remark,[Amount]=@Amount where [ID]=@ID".
                    string M_SQL = "update [" + M_TableName + "] set ";
                    string[] M_Update_ColumnList_array = M_Update_ColumnList.Split(',');


                    // M_i tracks whether a SET item has been written yet, so the first item gets
                    // no leading comma.
                    int M_i = 0;
                    for (int i = 0, loopTo = M_Update_ColumnList_array.Length - 1; i <= loopTo; i++)
                    {
                        string ColumnName = M_Update_ColumnList_array[i];
                        // The cleaned name is used for the DataTable lookup and the parameter
                        // name. The SET clause still uses the list entry as written.
                        ColumnName = ColumnName.Replace("link_", "");
                        ColumnName = ColumnName.Replace(Global_Variables.FunctionSet.Chr(10), "");
                        ColumnName = ColumnName.Replace(Global_Variables.FunctionSet.Chr(13), "");
                        string ColumnType = "";
                        try
                        {
                            // A column in the list that is missing from dtM ends the whole save
                            // with this message, and the outer handler then rolls back.
                            ColumnType = dtM.Columns[ColumnName].DataType.Name.ToUpper();
                        }
                        catch
                        {
                            throw new Exception("【" + ColumnName + "】列不存在!");
                        }

                        // Only the first master row is read, so dtM must hold at least one row
                        // here.
                        var ColumnValue = dtM.Rows[0][ColumnName];
                        // This branch handles a value only when the column's CLR type name,
                        // upper-cased, matches one of these names and the value is not null or
                        // DBNull. Every other case falls through to SetSQLParameters.
                        if (ColumnType == "SQLBinaryType".ToUpper() || ColumnType == "SQLBoolean".ToUpper() || ColumnType == "SQLByte".ToUpper() || ColumnType == "SQLByteType".ToUpper() || ColumnType == "SQLBytes".ToUpper() || ColumnType == "SQLChars".ToUpper() || ColumnType == "SQLChars".ToUpper() || ColumnType == "SQLDateTime".ToUpper() || ColumnType == "SQLDecimal".ToUpper() || ColumnType == "SQLDouble".ToUpper() || ColumnType == "SQLGuidType".ToUpper() || ColumnType == "SQLInt16".ToUpper() || ColumnType == "SQLInt32".ToUpper() || ColumnType == "SQLInt64".ToUpper() || ColumnType == "SQLMoney".ToUpper() || ColumnType == "SQLSingle".ToUpper() || ColumnType == "SQLString".ToUpper())
                        {
                            if (!(ColumnValue == null) && !(ColumnValue == System.DBNull.Value))
                            {
                                // The value is sent as a string produced by DecmailToString. SQL
                                // Server converts it to the column's type.
                                string ValueStr = Global_Variables.FunctionSet.DecmailToString(ColumnValue.ToString());
                                if (dtM.Columns.Contains(M_ID_ColumnName))
                                {
                                    // For the master ID column, the stored value is replaced by
                                    // M_Main_ID, so the row always keeps the bill's own ID.
                                    if (M_ID_ColumnName.ToUpper() == dtM.Columns[ColumnName].ColumnName.ToUpper())
                                    {
                                        ValueStr = M_Main_ID;
                                    }
                                }
                                string ParamName = "@" + ColumnName;
                                // An existing parameter of the same name is reused, so one name is
                                // never added twice to the command.
                                if (cmd.Parameters.Contains(ParamName))
                                {
                                    cmd.Parameters[ParamName].Value = ValueStr;
                                }
                                else
                                {
                                    cmd.Parameters.AddWithValue(ParamName, ValueStr);
                                }
                                if (M_i == 0)
                                {
                                    M_i = 1;
                                    M_SQL = M_SQL + "[" + M_Update_ColumnList_array[i] + "]=" + ParamName;
                                }
                                else
                                {
                                    M_SQL = M_SQL + "," + "[" + M_Update_ColumnList_array[i] + "]=" + ParamName;
                                }

                                // continue skips the generic path below, which would otherwise add
                                // this column a second time.
                                continue;
                            }
                        }

                        // A column joins the SET list only when SetSQLParameters returns true. A
                        // false result leaves that column out of the UPDATE.
                        if (Global_Variables.FunctionSet.SetSQLParameters(cmd, ColumnName.Replace("link_", ""), dtM.Columns[ColumnName].DataType.Name, dtM.Rows[0][ColumnName], BillName, false))
                        {
                            if (M_i == 0)
                            {
                                M_i = 1;
                                M_SQL = M_SQL + "[" + M_Update_ColumnList_array[i] + "]=@" + ColumnName.Replace("link_", "");
                            }
                            else
                            {
                                M_SQL = M_SQL + "," + "[" + M_Update_ColumnList_array[i] + "]=@" + ColumnName.Replace("link_", "");
                            }
                        }
                    }

                    // The WHERE clause targets only the row whose ID equals M_Main_ID.
                    M_SQL = M_SQL + " where " + "[" + M_ID_ColumnName + "]" + "=@" + M_ID_ColumnName.Replace("link_", "");
                    // The ID parameter may already exist from the loop or a hook. If it does not,
                    // its SQL type comes from M_ID_ColumnType: NVarChar when that is "nvarchar",
                    // otherwise Int.
                    if (cmd.Parameters.Contains("@" + M_ID_ColumnName.Replace("link_", "")))
                    {
                        cmd.Parameters["@" + M_ID_ColumnName.Replace("link_", "")].Value = M_Main_ID;
                    }
                    else if (this.M_ID_ColumnType.ToUpper() == "nvarchar".ToUpper())
                    {
                        cmd.Parameters.Add("@" + M_ID_ColumnName.Replace("link_", ""), SqlDbType.NVarChar).Value = M_Main_ID;
                    }
                    else
                    {
                        cmd.Parameters.Add("@" + M_ID_ColumnName.Replace("link_", ""), SqlDbType.Int).Value = M_Main_ID;
                    }



                    string BillData = "";
                    // If BillData_Column is empty, BillData stays "" and the date later falls back
                    // to today.
                    if (BillData_Column != "")
                    {
                        try
                        {
                            // If the date column is missing or cannot be converted, BillData stays
                            // empty and today's date is passed on further down.
                            BillData = Convert.ToDateTime(dtM.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                        }
                    }

                    cmd.CommandText = M_SQL;
                    // The UPDATE runs inside the transaction. Parameters are cleared afterward, so
                    // later statements on this command start without the master's values.
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    // 删除的商品列表处理
                    //------------------------------------------------
                    bool IsDel = true;
                    // IsDel is passed by ref, so this hook can set it false and keep the old
                    // detail rows from the bulk delete.
                    User_ChangeClass.Delete_GoodsList_Before(e, ref
                        cmd,
                        BillName,
                        M_TableName,
                        Bill_TypeID,
                        M_Main_ID,
                        D_TableName,
                        D_M_ID_ColumnName,
                        D_ID_ColumnName,
                        dtM,
                        D_DataTable,
                        D_DataTable_old,
                        D_Index_ColumnName,
                        ref
                        IsDel,
                        null,
                        null,
                        null);

                    // Size rows for the bill are handled here, before the detail rows they relate
                    // to are removed.
                    SizeColor_ChangeClass.Change_Bill_Del_Size(null, ref
                        cmd,
                        BillName,
                        Bill_TypeID,
                        M_Main_ID,
                        D_TableName,
                    SizeColor_Privilege.SizeTableName);

                    // When IsDel stays true, every detail row of this bill is deleted before the
                    // goods list is written again.
                    if (IsDel)
                    {
                        // The ID is built into the SQL text by SetSqliteValue using
                        // M_ID_ColumnType, not bound as a parameter.
                        cmd.CommandText = "delete [" + D_TableName + "] where " + "[" + D_M_ID_ColumnName + "]" + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType);
                        cmd.ExecuteNonQuery();
                    }
                    //------------------------------------------------
                    User_ChangeClass.Delete_GoodsList_After(e, ref
                        cmd,
                        BillName,
                        M_TableName,
                        Bill_TypeID,
                        M_Main_ID,
                        D_TableName,
                        D_M_ID_ColumnName,
                        D_ID_ColumnName,
                        dtM,
                        D_DataTable,
                        D_DataTable_old,
                        D_Index_ColumnName,
                    M_TableName_CE,
                    D_TableName_CE,
                    M_CtrlList);



                    //保存商品列表
                    Save_Bill_FZ_Class.Save_Order_GoodsList_FZ(
                        UShowDialog,
                        e, ref
                        cmd,
                        BillName,
                        M_TableName,
                        Bill_TypeID,
                        M_Main_ID,
                        D_TableName,
                        D_Insert_ColumnList,
                        D_M_ID_ColumnName,
                        D_ID_ColumnName,
                        DetailEnabled,
                        dtM,
                        dtD,
                        D_Index_ColumnName,
                        SizeColor_Privilege,
                        SizeColor_Privilege.GoodsSize_Table,
                    false);

                    //修改保存最后单据
                    string M_Number;
                    // If reading the bill number control throws, M_Number becomes an empty string
                    // rather than aborting the save.
                    try
                    {
                        M_Number = Ctrl_Bill_Number.ShowText;
                    }
                    catch
                    {
                        M_Number = "";
                    }

                    // The bill date passed here is BillData when it was read, otherwise
                    // DateTime.Today.
                    User_ChangeClass.SavePDA_D_Last(e,
                        BillName, ref
                        cmd, ref
                        M_Main_ID,
                        Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                        M_ID_ColumnName,
                        D_M_ID_ColumnName,
                        M_TableName,
                        D_TableName,
                        Bill_TypeID,
                        dtM,
                        dtD,
                        BillData == "" ? DateTime.Today : Convert.ToDateTime(BillData),
                        false,
                        M_Number);




                    // This optional extension step runs only when billExtension is set, still
                    // before commit, so a failure in it rolls back the whole save.
                    if (billExtension != null)
                    {
                        billExtension.Save_ChangeOnline_After(e, ref
                            cmd,
                            M_Main_ID,
                            dtM,
                            dtD,
                        SizeColor_Privilege.GoodsSize_Table);
                    }


                    // 提交事务  
                    cmd.Transaction.Commit();
                    // The command is disposed only after a successful commit. The connection
                    // itself is left open.
                    cmd.Dispose();

                    // The success callback is posted only after the commit has returned.
                    RunOnUiThread(OnSave_Success);
                }
                catch (Exception ex)
                {
                    // With no transaction there is nothing to roll back, so a separate callback
                    // runs and no error dialog is shown.
                    if (cmd.Transaction == null)
                    {
                        RunOnUiThread(OnSave_NoTransaction);
                        return;
                    }
                    // 回滚事务  
                    cmd.Transaction.Rollback();
                    // Rollback undoes the UPDATE, the deletes and all hook statements made through
                    // this command.
                    cmd.Dispose();

                    // Inner failures show ex.Message in a dialog titled with the files' "exception
                    // notice" text.
                    RunOnUiThread(() =>
                    {

                        Global_Variables.FunctionSet.MyDialog2(this, "异常提示", ex.Message);

                    });

                }
            }
            catch (Exception ex)
            {
                // This handler catches failures from the connection reset, command creation or
                // BeginTransaction, where no transaction was started yet.
                RunOnUiThread(() =>
                {

                    Global_Variables.FunctionSet.MyDialog2(this, "异常提示", ex.Message);

                });
            }

        }

        #endregion

    }
}
