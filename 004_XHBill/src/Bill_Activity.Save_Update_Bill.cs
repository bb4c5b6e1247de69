/*
 * Saves edits to an existing bill in a single SQL Server transaction.
 * User_ChangeClass.Change_Bill_IsGotoRoutine checks the controls first. The master row is written
 * with one generated UPDATE. The detail rows are then deleted and written again, and the
 * bookkeeping and custom hooks run after that. Every statement runs through one SqlCommand that
 * holds the transaction, so any failure before Commit rolls back the master update and the detail
 * rewrite together. UI work goes through RunOnUiThread because the method closes the progress
 * dialog and shows its result from a non-UI thread.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        #region 保存 :Save_Update_Bill(Context e)
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Save_Update_Bill(Context e)
        {
            DataTable M_DataTable = this.M_DataTable;
            DataTable D_DataTable = this.D_DataTable;
            DataTable D_DataTable_old = this.D_DataTable;
            // A false result stops the save before any database work. M_DataTable is passed by
            // ref, so the call may replace it or set it to null.
            if (!User_ChangeClass.Change_Bill_IsGotoRoutine(null, e, ref M_DataTable, ref D_DataTable, ref D_DataTable_old, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName, M_Update_ColumnList, D_Insert_ColumnList, M_IsIdentity, D_IsIdentity, true, BillData_Column, false))
            {
                RunOnUiThread(delegate()
                {
                    //关闭对话窗
                    UShowDialog.Close();
                });
                // The mismatch message appears only when the check left a master table. With a
                // null table, the dialog just closes with no message.
                if (M_DataTable != null)
                    RunOnUiThread(delegate()
                    {
                        User_My_iphone_style.Messagebox(e, "此单据中的控件与当前类型不匹配，无法保存，请重新拖拉对应的控件。");
                    });
                return;
            }

            try
            {
                //打开sql的连接
                FunctionSet.ReSet_SqlServer_Connection();
                SqlCommand SqlCommand_PDA = new SqlCommand("", DataBaseConnection.SqlConn);
                // The transaction is attached to the shared command, and every statement below
                // runs through that command, so all of them commit or roll back as one unit.
                SqlCommand_PDA.Transaction = DataBaseConnection.SqlConn.BeginTransaction();
                try
                {
                    //单据抬头
                    User_ChangeClass.Change_MTable_Before(e, ref SqlCommand_PDA, BillName, M_TableName, Bill_TypeID, M_Main_ID, M_DataTable, null);

                    // The SET list is built column by column from the comma-separated
                    // M_Update_ColumnList. Each value is either written into the SQL text or bound
                    // as a parameter.
                    string SqlText = "update " + M_TableName + " set ";
                    String[] M_Update_ColumnListCY = M_Update_ColumnList.Split(',');
                    int M_I = 0;
                    for (int i = 0; i < M_Update_ColumnListCY.Length; i++)
                    {
                        string ThisM_Update_ColumnName = M_Update_ColumnListCY[i];
                        // Brackets and line breaks are stripped only to find the DataTable column.
                        // The raw entry, brackets included, is still what goes into the SQL text.
                        ThisM_Update_ColumnName = ThisM_Update_ColumnName.Replace("[", "").Replace("]", "");
                        ThisM_Update_ColumnName = ThisM_Update_ColumnName.Replace(FunctionSet.Chr(10), "");
                        ThisM_Update_ColumnName = ThisM_Update_ColumnName.Replace(FunctionSet.Chr(13), "");
                        string ThisM_DataTypeName = "";
                        try
                        {
                            // A listed column that the master table lacks aborts the whole save
                            // through the outer catch, so the transaction is rolled back.
                            ThisM_DataTypeName = M_DataTable.Columns[ThisM_Update_ColumnName].DataType.Name.ToUpper();
                        }
                        catch
                        {
                            throw new Exception("字段名不存在：" + ThisM_Update_ColumnName + "，该类型会造成修改没有任何变化，请先与司天软件联系。");
                        }
                        // Only the first master row is ever read, so the table must hold at least
                        // one row.
                        object DT_Obj = M_DataTable.Rows[0][ThisM_Update_ColumnName];

                        // The type names are compared upper-cased, so "Int32" matches "INT32". A
                        // non-null numeric or DateTime value is written into the SQL text
                        // directly. A null value falls through to the parameter path below.
                        if ((ThisM_DataTypeName == "DECIMAL".ToUpper() || ThisM_DataTypeName == "DOUBLE".ToUpper() || ThisM_DataTypeName == "SINGLE".ToUpper() || ThisM_DataTypeName == "VARIANT".ToUpper() || ThisM_DataTypeName == "Int64".ToUpper() || ThisM_DataTypeName == "Int32".ToUpper() || ThisM_DataTypeName == "Int16".ToUpper() || ThisM_DataTypeName == "DATETIME".ToUpper()))
                        {
                            if (DT_Obj != null && DT_Obj != System.DBNull.Value)
                            {
                                #region NormalSchool("")
                                String ThisM_Update_ColumnNameValue = FunctionSet.DecmailToString(DT_Obj.ToString());
                                if (ThisM_DataTypeName == "DATETIME")
                                    ThisM_Update_ColumnNameValue = "'" + Convert.ToDateTime(DT_Obj).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                // When the column being set is the master key, the row's value is
                                // ignored and M_Main_ID is written instead.
                                if (M_DataTable.Columns.Contains(M_ID_ColumnName) && M_ID_ColumnName.ToUpper() == M_DataTable.Columns[ThisM_Update_ColumnName].ColumnName.ToUpper())
                                {
                                    ThisM_Update_ColumnNameValue = M_Main_ID;
                                }
                                // M_I marks whether an assignment has already been written, so
                                // commas go only between entries. For the list "[Qty],[Price]" the
                                // text becomes "update T set [Qty]=5, [Price]=@Price" when Price
                                // is bound as a parameter.
                                if (M_I == 0)
                                {
                                    M_I = 1;
                                    SqlText = SqlText + "" + M_Update_ColumnListCY[i] + "=" + ThisM_Update_ColumnNameValue;
                                }
                                else
                                {
                                    SqlText = SqlText + ", " + M_Update_ColumnListCY[i] + "=" + ThisM_Update_ColumnNameValue;
                                }
                                #endregion
                                continue;
                            }
                        }
                        // A column is added as "=@name" only when SetSQLParameters returns true.
                        // On false the column is left out of the UPDATE.
                        if (FunctionSet.SetSQLParameters(SqlCommand_PDA, ThisM_Update_ColumnName.Replace("[", "").Replace("]", ""), M_DataTable.Columns[ThisM_Update_ColumnName].DataType.Name, M_DataTable.Rows[0][ThisM_Update_ColumnName], BillName, false))
                        {
                            if (M_I == 0)
                            {
                                M_I = 1;
                                SqlText = SqlText + "" + M_Update_ColumnListCY[i] + "=@" + ThisM_Update_ColumnName.Replace("[", "").Replace("]", "");
                            }
                            else
                            {
                                SqlText = SqlText + ", " + M_Update_ColumnListCY[i] + "=@" + ThisM_Update_ColumnName.Replace("[", "").Replace("]", "");
                            }
                        }
                    }

                    // The key value is written into the WHERE clause through SetSqliteValue using
                    // M_ID_ColumnType.
                    SqlText = SqlText + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    // The @M_<key> parameter is either updated in place or created, as NVarChar
                    // for VARCHAR keys and as Int otherwise. Reusing an existing one avoids adding
                    // a duplicate name, which would fail.
                    if (SqlCommand_PDA.Parameters.Contains("@M_" + M_ID_ColumnName.Replace("[", "").Replace("]", "")))
                    {
                        SqlCommand_PDA.Parameters["@M_" + M_ID_ColumnName.Replace("[", "").Replace("]", "")].Value = M_Main_ID;
                    }
                    else if (M_ID_ColumnType.ToUpper() == "VARCHAR".ToUpper())
                    {
                        SqlCommand_PDA.Parameters.Add("@M_" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.NVarChar).Value = M_Main_ID;
                    }
                    else
                    {
                        SqlCommand_PDA.Parameters.Add("@M_" + M_ID_ColumnName.Replace("[", "").Replace("]", ""), SqlDbType.Int).Value = M_Main_ID;
                    }
                    string BillDate = "";
                    if (BillData_Column != "")
                    {
                        try
                        {
                            // A missing or unparsable date column leaves BillDate empty.
                            // SavePDA_D_Last then receives today's date instead.
                            BillDate = Convert.ToDateTime(M_DataTable.Rows[0][BillData_Column]).ToString("yyyy-MM-dd");
                        }
                        catch { }
                    }

                    //更新表头
                    SqlCommand_PDA.CommandText = SqlText;
                    SqlCommand_PDA.ExecuteNonQuery();
                    // The parameters are cleared so the detail statements that reuse this command
                    // start from an empty collection.
                    SqlCommand_PDA.Parameters.Clear();
                    //更新表身
                    bool IsDeleteSql = true;
                    // The hook may set IsDeleteSql to false to skip the blanket delete of the
                    // detail rows.
                    User_ChangeClass.Delete_GoodsList_Before(e, ref SqlCommand_PDA, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, M_DataTable, this.D_DataTable, this.D_DataTable_old, D_Index_ColumnName, ref IsDeleteSql, null, null, null);
                    // Detail rows are rewritten only when IsShowDetailMessage is true. Otherwise
                    // the existing rows stay untouched.
                    if (IsShowDetailMessage)
                    {
                        if (IsDeleteSql)
                        {
                            // Every detail row of this bill is removed, and Save_Order_GoodsList
                            // then inserts the current D_DataTable again. The detail is therefore
                            // replaced as a whole, not merged.
                            SqlCommand_PDA.CommandText = "delete from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            SqlCommand_PDA.ExecuteNonQuery();
                        }

                        User_ChangeClass.Delete_GoodsList_After(e, ref SqlCommand_PDA, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_M_ID_ColumnName, D_ID_ColumnName, M_DataTable, this.D_DataTable, this.D_DataTable_old, D_Index_ColumnName, M_TableName_CE, D_TableName_CE, M_CtrlList);

                        //调用通用类的保存商编销服单据表身信息
                        Save_Bill_Class.Save_Order_GoodsList(UShowDialog, e, ref SqlCommand_PDA, BillName, M_TableName, Bill_TypeID, M_Main_ID, D_TableName, D_Insert_ColumnList, D_M_ID_ColumnName, D_ID_ColumnName, D_IsIdentity, M_DataTable, D_DataTable, D_Index_ColumnName, false);
                    }

                    //更新pda_d_last
                    string FileCodes = "";
                    try
                    {
                        // Without a bill-number control, FileCodes stays empty, and the success
                        // message shows an empty number.
                        FileCodes = Ctrl_Bill_Number.ShowText;
                    }
                    catch { }
                    User_ChangeClass.SavePDA_D_Last(e, BillName, ref SqlCommand_PDA, ref M_Main_ID, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, D_M_ID_ColumnName, M_TableName, D_TableName, Bill_TypeID, M_DataTable, D_DataTable, (BillDate == "" ? DateTime.Today : Convert.ToDateTime(BillDate)), false, FileCodes);
                    if (User_Change != null)
                    {
                        // This hook runs inside the transaction, so its statements commit or roll
                        // back with the save.
                        User_Change.Save_ChangeOnline_After(e, ref SqlCommand_PDA, M_Main_ID, M_DataTable, D_DataTable);
                    }
                    // Commit comes before the second hook. Anything that hook does is outside the
                    // saved transaction.
                    SqlCommand_PDA.Transaction.Commit();
                    SqlCommand_PDA.Dispose();

                    if (User_Change != null)
                    {
                        // Save_ChangeOnline_Tran_After receives the command after it has been
                        // disposed.
                        User_Change.Save_ChangeOnline_Tran_After(e, ref SqlCommand_PDA, M_Main_ID, M_DataTable, D_DataTable);
                    }
                    // Bill_Activity_IsClose decides which message appears. When it is true, the
                    // plain message shows with no callback. Otherwise the message includes the
                    // bill number and runs FinishClick.
                    RunOnUiThread(delegate()
                    {
                        //关闭对话窗
                        UShowDialog.Close();
                        //提示,完成了
                        if (Change_Bill_Class.Bill_Activity_IsClose)
                            User_My_iphone_style.Messagebox(e, PDA_Language.LoadLanguage("有小黑", "执行成功") + "。");
                        else
                            User_My_iphone_style.Messagebox(e, PDA_Language.LoadLanguage("有小黑", "执行成功") + "，" + PDA_Language.LoadLanguage("有小黑", "单据号") + "：" + FileCodes + "。", FinishClick);
                    });
                }
                catch (Exception ex)
                {
                    //回滚
                    if (SqlCommand_PDA.Transaction != null)
                    {
                        // The "System.Exception:" prefix is removed so the user mainly sees the
                        // thrown message text.
                        SqlCommand_PDA.Transaction.Rollback();
                        SqlCommand_PDA.Dispose();
                        this.RunOnUiThread(delegate()
                        {
                            //关闭对话窗
                            UShowDialog.Close();
                            User_My_iphone_style.Messagebox(e, ex.ToString().Replace("System.Exception:", ""));
                        });
                    }
                    else
                    {
                        RunOnUiThread(delegate()
                        {
                            //关闭对话窗
                            UShowDialog.Close();
                            User_My_iphone_style.Messagebox(e, PDA_Language.LoadLanguage("有小黑", "操作失败") + "。");
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch handles failures before the inner try starts, such as resetting the
                // connection or beginning the transaction. No rollback is attempted there.
                RunOnUiThread(delegate()
                {
                    //关闭对话窗
                    UShowDialog.Close();
                    User_My_iphone_style.Messagebox(e, ex.ToString().Replace("System.Exception:", ""));
                });
            }
        }
        #endregion
    }
}
