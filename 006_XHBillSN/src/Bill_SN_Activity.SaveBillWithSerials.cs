/*
 * Saves an edited bill and its serial numbers to SQL Server as one transaction. The master, detail
 * and serial tables are gathered first. User_ChangeClass.Change_Bill_IsGotoRoutine can veto the
 * save, and it gets the tables by ref so it can replace them. An UPDATE for the single master row
 * is built next. Then, on one command and transaction, the code runs that update, deletes and
 * re-inserts detail lines and serials through helper classes, and commits. Every UI step is posted
 * with RunOnUiThread, so the method can run on a worker thread.
 */
using Android.App;
using Android.Content;
using System;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 保存数据方法
        /// </summary>
        /// <param name="e"></param>
        private void SaveBillWithSerials(Context e)
        {
            //************************** 第1步：准备保存数据 ***(开始)** **************************
            DataTable Saving_M_Datatable = M_DataTable;
            // The locals point to the same DataTable objects as M_DataTable and D_DataTable. If
            // the check below replaces them through ref, only the locals see the new tables, and
            // later steps mix the locals with the D_DataTable field.
            DataTable Saving_D_Datatable = D_DataTable;
            DataTable Saving_SN_Privilege = new DataTable();
            try
            {
                // If reading SN_Privilege.SN_Table throws, for example because SN_Privilege is
                // null, the check below still gets a non-null, empty table.
                Saving_SN_Privilege = SN_Privilege.SN_Table;
            }
            catch
            {
                Saving_SN_Privilege = new DataTable();
            }

            //************************** 第1步：准备保存数据 ***(结束)** **************************


            //************************** 第2步：准备保存前准备 **(开始)*** **************************
            if (!User_ChangeClass.Change_Bill_IsGotoRoutine(null, e, ref Saving_M_Datatable, ref Saving_D_Datatable, ref Saving_SN_Privilege,
                                                            Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
                                                            M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE,
                                                            M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
                                                            M_Update_ColumnList, D_Insert_ColumnList, MasterActive, DetailActive, true,
                                                            BillData_Column, false))
            {
                // When the check refuses, nothing is written. The progress dialog is closed, and
                // the last online change is cleared only if the master table is still non-null
                // after the check.
                RunOnUiThread(DismissProgressDialog);
                if (Saving_M_Datatable != null)
                {
                    RunOnUiThread(ClearLastOnlineChange);
                }
                return;
            }
            //************************** 第2步：准备保存前准备 **(结束)*** **************************


            //************************** 第3步：保存数据 *****(开始)***** **************************

            try
            {
                Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                SqlCommand Cmd = new SqlCommand("", Global_Variables.DataBaseConnection.SqlConn);
                string Zsql = "";

                #region * 第3.1步：单据主表插入/更新 ***********************

                // Builds "Update [table] SET ... where [id]=@id" from M_Update_ColumnList. For
                // example, columns "Qty, Remark", where Qty is Int32 holding 5 and Remark is a
                // string, become "Update [T] SET [Qty]=5,[Remark] =@Remark where [ID]=@ID".
                Zsql = "Update [" + M_TableName + "] SET ";
                string[] MColumn = M_Update_ColumnList.Split(',');
                int mi = 0;
                for (int i = 0; i < MColumn.Length; i++)
                {
                    string mdc = MColumn[i];
                    // Spaces and the Chr(10) and Chr(13) characters are stripped from each name,
                    // so a list written across several lines still matches the column names.
                    mdc = mdc.Replace(" ", "");
                    mdc = mdc.Replace(Global_Variables.FunctionSet.Chr(10), "");
                    mdc = mdc.Replace(Global_Variables.FunctionSet.Chr(13), "");
                    string mtype = "";
                    try
                    {
                        // A listed column that the master table lacks stops the save before any
                        // write. The exception thrown here lands in the outer catch, not the
                        // transaction catch.
                        mtype = Saving_M_Datatable.Columns[mdc].DataType.Name.ToUpper();
                    }
                    catch
                    {
                        throw new Exception("操作失败。[更新主表字段]" + mdc + "不存在。");
                    }

                    // Only row 0 is read, so the master table must hold at least one row.
                    Object obj3 = Saving_M_Datatable.Rows[0][mdc];
                    // For the listed type names, a non-null value is written straight into the SQL
                    // text. Nulls and all other types fall through to the parameter path below.
                    if (mtype == "Bytes".ToUpper() || mtype == "Bit".ToUpper() || mtype == "int".ToUpper() ||
                        mtype == "Int16".ToUpper() || mtype == "Int32".ToUpper() || mtype == "Int64".ToUpper() ||
                        mtype == "DateTime".ToUpper() || mtype == "Guid".ToUpper() || mtype == "Bytes[]".ToUpper())
                    {
                        if (obj3 != null && obj3 != System.DBNull.Value)
                        {
                            // Numbers go through DecmailToString. DateTime values become a quoted
                            // 'yyyy-MM-dd HH:mm:ss' string, and GUIDs are wrapped in quotes.
                            string objvalue = Global_Variables.FunctionSet.DecmailToString(obj3.ToString());
                            if (mtype == "DATETIME")
                                objvalue = "'" + Convert.ToDateTime(obj3).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            if (mtype == "GUID")
                                objvalue = "'" + obj3 + "'";

                            // If this column is the master ID column, its value is replaced by
                            // M_Main_ID, unquoted. That keeps the SET value equal to the value
                            // matched in the WHERE clause.
                            if (Saving_M_Datatable.Columns.Contains(M_ID_ColumnName) && M_ID_ColumnName.ToUpper() == Saving_M_Datatable.Columns[mdc].ColumnName.ToUpper())
                            {
                                objvalue = M_Main_ID;
                            }

                            // mi becomes 1 after the first assignment is written, so only later
                            // columns get a leading comma.
                            if (mi == 0)
                            {
                                mi = 1;
                                Zsql += "[" + mdc + "]=" + objvalue;
                            }
                            else
                            {
                                Zsql += ",[" + mdc + "]=" + objvalue;
                            }
                            // Skips the parameter branch, so a column written as a literal is
                            // never also added as a parameter.
                            continue;
                        }
                    }
                    // When SetSQLParameters returns true, the column is assigned from @column.
                    // When it returns false, the column is left out of the SET list entirely.
                    if (Global_Variables.FunctionSet.SetSQLParameters(Cmd, mdc, Saving_M_Datatable.Columns[mdc].DataType.Name, Saving_M_Datatable.Rows[0][mdc], BillName, false))
                    {
                        if (mi == 0)
                        {
                            mi = 1;
                            Zsql += "[" + mdc + "] =@" + mdc;
                        }
                        else
                        {
                            Zsql += ",[" + mdc + "] =@" + mdc;
                        }
                    }
                }


                Zsql += " where [" + M_ID_ColumnName + "]=@" + M_ID_ColumnName;
                // If the SET loop already created @ID, that parameter is reused and its value is
                // overwritten with M_Main_ID. Otherwise it is added as NVarChar when
                // M_ID_ColumnType is "nvarchar" in any case, and as Int for every other type.
                if (Cmd.Parameters.Contains("@" + M_ID_ColumnName))
                {
                    Cmd.Parameters["@" + M_ID_ColumnName].Value = M_Main_ID;
                }
                else
                {
                    if (M_ID_ColumnType.ToUpper() == "NVARCHAR")
                    {
                        Cmd.Parameters.Add("@" + M_ID_ColumnName, System.Data.SqlDbType.NVarChar).Value = M_Main_ID;
                    }
                    else
                    {
                        Cmd.Parameters.Add("@" + M_ID_ColumnName, System.Data.SqlDbType.Int).Value = M_Main_ID;
                    }
                }
                #endregion


                #region * 第3.2步：记录上一次备单的日期 ***********************
                // Stays empty when BillData_Column is empty or its value cannot be converted, and
                // SavePDA_D_Last then receives today's date. The time part is dropped by the
                // yyyy-MM-dd format.
                string BillDateTime = "";
                if (BillData_Column != "")
                {
                    try
                    {
                        BillDateTime = Convert.ToDateTime(Saving_M_Datatable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
                    }
                    catch { }
                }
                #endregion


                #region * 第3.3步：开始保存数据 ***************************
                // The transaction starts only after the SQL is built. Errors while building
                // therefore need no rollback.
                Cmd.Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    // Every later command reuses Cmd and its transaction, so commit or rollback
                    // covers all of them. Clearing the parameters after the master update keeps
                    // @-names from leaking into the next commands.
                    Cmd.CommandText = Zsql;
                    Cmd.ExecuteNonQuery();
                    Cmd.Parameters.Clear();

                    // Delete_GoodsList_Before can set oknext to false through ref. The generic
                    // delete of detail rows is then skipped.
                    bool oknext = true;
                    User_ChangeClass.Delete_GoodsList_Before(e, ref Cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, Saving_M_Datatable, D_DataTable, D_DataTable_old, D_Index_ColumnName, ref oknext, null, null, null);
                    if (SN_Privilege != null && SN_Privilege.SN_TableName != "")
                    {
                        // An Is_Out of 0 is passed as false, and any other value as true.
                        SN_ChangeClass.Change_Del_Bill_SN(e, ref Cmd, BillName, M_TableName, D_TableName, SN_Privilege.Is_Out == 0 ? false : true, M_Main_ID, M_ID_ColumnType, ref SN_Privilege);
                    }
                    if (oknext)
                    {
                        // Removes every detail row of this bill. The master ID is formatted for
                        // the ID column type by SetSqliteValue, so the lines can be re-inserted
                        // below.
                        Cmd.CommandText = "Delete From [" + D_TableName + "] Where [" + D_M_ID_ColumnName + "]=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                        Cmd.ExecuteNonQuery();
                    }
                    User_ChangeClass.Delete_GoodsList_After(e, ref Cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, Saving_M_Datatable, D_DataTable, D_DataTable_old, D_Index_ColumnName, M_TableName_CE, D_TableName_CE, M_CtrlList);
                    Save_Bill_SN_Class.Save_Order_GoodsList_SN(UShowDialog, e, ref Cmd, BillName, M_TableName, Bill_TypeID, M_Main_ID, M_ID_ColumnType, D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, DetailActive, Saving_M_Datatable, Saving_D_Datatable, D_Index_ColumnName, SN_Privilege, SN_Privilege.SN_Table, false);
                    // Stays empty if Ctrl_Bill_Number or its ShowText throws.
                    string Number_Bill = "";
                    try
                    {
                        Number_Bill = Ctrl_Bill_Number.ShowText;
                    }
                    catch { }
                    User_ChangeClass.SavePDA_D_Last(e, BillName, ref Cmd, ref M_Main_ID,
                                                     Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                                                     M_ID_ColumnName, D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID, Saving_M_Datatable,
                                                     Saving_D_Datatable, BillDateTime == "" ? DateTime.Today : Convert.ToDateTime(BillDateTime), false, Number_Bill);

                    if (billHandler != null)
                    {
                        billHandler.Save_ChangeOnline_After(e, ref Cmd, M_Main_ID, Saving_M_Datatable, Saving_D_Datatable, SN_Privilege.SN_Table);
                    }

                    // Commits before disposing the command and before posting ResetBillData. A
                    // failure in any step above skips the commit and goes to the catch.
                    Cmd.Transaction.Commit();
                    Cmd.Dispose();
                    //保存成功
                    RunOnUiThread(ResetBillData);
                    return;
                }
                catch (Exception ex)
                {
                    // The exception goes into ErrorDialogContext so the UI-thread callback can
                    // show it after the rollback. If no transaction is attached, ShowBillError is
                    // used instead.
                    ErrorDialogContext errorContext = new ErrorDialogContext();
                    errorContext.Owner = this;
                    errorContext.Failure = ex;
                    if (Cmd.Transaction != null)
                    {
                        Cmd.Transaction.Rollback();
                        Cmd.Dispose();
                        RunOnUiThread(errorContext.ShowErrorAfterDismiss);
                    }
                    else
                    {
                        RunOnUiThread(ShowBillError);
                    }
                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures before the transaction: resetting the connection, creating the
                // command, a missing master column or BeginTransaction itself.
                // ReconnectAndShowError handles them on the UI thread.
                ConnectionErrorContext connectionContext = new ConnectionErrorContext();
                connectionContext.Owner = this;
                connectionContext.Exception = ex;
                RunOnUiThread(connectionContext.ReconnectAndShowError);
                return;
            }
            //************************** 第3步：保存数据 *****(结束)***** **************************
        }
    }
}
