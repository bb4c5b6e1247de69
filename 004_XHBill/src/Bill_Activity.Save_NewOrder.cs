/*
 * Saves the bill being edited into the SQLite tables named by M_TableName_CE (one header row,
 * taken from M_DataTable) and D_TableName_CE (detail rows, taken from D_DataTable). It works out
 * the bill number and the main key first. It then builds a parameterized insert from the header
 * columns, deletes any earlier copy of the bill, fills in the bill-number, key, type and creator
 * parameters, and inserts the header and then each detail row inside one transaction.
 * User_ChangeClass hooks run after the header, after each detail row and at the end. After the
 * commit it records trial usage and calls the cleanup hooks, then either finishes the activity or
 * passes the saved data to Save_Bill_Class.Save_Order_UpData; any failure closes the progress
 * dialog and shows the error message.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Data;
using Android.Content.PM;
using System;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Mono.Data.Sqlite;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 保存订单
        /// </summary>
        public void Save_NewOrder(Activity _Activity)
        {
            // The outer catch handles failures before the transaction begins, such as the number
            // lookup, Save_PDA_MaterTable or parameter building, so it only closes the dialog and
            // reports the error; there is nothing to roll back.
            try
            {
                // Only Rows[0] of the header table is ever read; if the table has no rows, the
                // indexing throws and the outer catch reports it.
                DataTable Table = M_DataTable;
                // DTable is passed by ref to SavePDA_M_Last, so that hook may replace it before
                // the detail loop reads it.
                var DTable = D_DataTable;
                string InsertCmd = "", InsertColumnName = "", InsertValue = "";
                string NewNO = "";
                //如果编号功能模块显示就判断编号是否因保存过被更换,如果被更换则更新编号为新的
                if (Ctrl_Bill_Number != null)
                {
                    // NewOrderNo is asked only when the number control exists; otherwise NewNO
                    // stays empty unless the next check fills it.
                    NewNO = User_ChangeClass.NewOrderNo(_Activity,
            BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, true);
                }
                // A number in the header row that differs from the generated one wins: with
                // AutoBillNumber "A001" and the cell holding "A005", NewNO becomes "A005". When
                // AutoBillNumber is empty, this step is skipped.
                if (AutoBillNumber != "" && Table.Rows[0][M_BillNo_ColumnName].ToString() != AutoBillNumber)
                {
                    NewNO = Table.Rows[0][M_BillNo_ColumnName].ToString();
                }

                // This one command object carries every statement and parameter below; it is
                // attached to the transaction once the transaction begins.
                SqliteCommand SqliteCommand = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);

                //如果主表主键为空,则获取它
                if (M_Main_ID == "")
                {
                    // The comparison ignores case and surrounding spaces; when the key column is
                    // the bill-number column, the key is simply the bill number.
                    if (M_ID_ColumnName.Trim().ToUpper() == M_BillNo_ColumnName.Trim().ToUpper())
                    {
                        M_Main_ID = NewNO;
                    }
                    else
                    {
                        // The next key after the largest stored one (1 on an empty table).
                        SqliteCommand.CommandText = "select ifnull(max(" + M_ID_ColumnName + "),0)+1 from " + M_TableName_CE;

                        M_Main_ID = "";
                        try
                        {
                            // Any exception here is swallowed, so M_Main_ID stays the empty
                            // string set just above.
                            M_Main_ID = SqliteCommand.ExecuteScalar().ToString();
                        }
                        catch { }
                    }

                }

                // This hook runs before the insert text and parameters are built, and it receives
                // the command, M_CtrlList and M_DataTable by ref.
                User_ChangeClass.Save_PDA_MaterTable(_Activity, ref SqliteCommand, BillName, ref M_CtrlList, ref M_DataTable, M_TableName_CE, D_TableName_CE);

                //生成表身数据
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    // Image and byte-array columns and the PDA_TimeStamp and PDA_RowNum columns
                    // are left out of both the column list and the parameters; all the comparisons
                    // are case-insensitive.
                    if (Table.Columns[i].DataType.Name.ToUpper() == "Bitmap".ToUpper()
                        || Table.Columns[i].DataType.Name.ToUpper() == "Byte[]".ToUpper()
                        || Table.Columns[i].ColumnName.ToUpper() == "PDA_TimeStamp".ToUpper()
                        || Table.Columns[i].ColumnName.ToUpper() == "PDA_RowNum".ToUpper())
                    {
                        continue;
                    }
                    // The column list opens with "(" and gets its closing ")" when the statement
                    // is assembled below; the column names keep their original form.
                    if (InsertColumnName == "") InsertColumnName = "(" + Table.Columns[i].ColumnName + "";
                    else InsertColumnName = InsertColumnName + "," + Table.Columns[i].ColumnName + "";

                    // Placeholder names drop User_ChangeClass.BracketLeft and BracketRight from
                    // the column name, so they match the parameter names registered on the next
                    // line.
                    if (InsertValue == "") InsertValue = "@" + (Table.Columns[i].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")) + "";
                    else InsertValue = InsertValue + ",@" + (Table.Columns[i].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, ""));

                    // Adds one parameter per kept column, carrying the header row's value and
                    // typed by the column's DataType name.
                    FunctionSet.SetSqliteParameters(SqliteCommand, Table.Columns[i].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, ""), Table.Columns[i].DataType.Name, Table.Rows[0][i], BillName);
                }
                // For kept columns ID and BillNo this gives "insert into T (ID,BillNo)values
                // (@ID,@BillNo)".
                InsertCmd = "insert into " + M_TableName_CE + " " + InsertColumnName + ")values (" + InsertValue + ")";

                // Declared outside the try so the catch can roll back a transaction that is still
                // open.
                SqliteTransaction SqliteTran = null;
                try
                {
                    SqliteTran = Global_Variables.DataBaseConnection.SqliteConn.BeginTransaction();
                    SqliteCommand.Transaction = SqliteTran;

                    // When the bill is PDA-checked or new and already has a key, its stored rows
                    // are removed first, so the insert below replaces them instead of adding a
                    // second copy. The key is written into the SQL text by SetSqliteValue
                    // according to M_ID_ColumnType.
                    if ((IsCheck_IsPDA == true && M_Main_ID != "") || (IsNewBill == true && M_Main_ID != ""))
                    {

                        SqliteCommand.CommandText = "delete from " + M_TableName_CE + " where " + M_ID_ColumnName
                            + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                        SqliteCommand.ExecuteNonQuery();

                        // Detail rows are deleted only under the same flag that controls the
                        // detail insert further down.
                        if (IsShowDetailMessage == true)
                        {
                            SqliteCommand.CommandText = "delete from " + D_TableName_CE + " where " +
                                D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                            SqliteCommand.ExecuteNonQuery();
                        }
                    }
                    //插入表身历史表内容
                    SqliteCommand.CommandText = InsertCmd;
                    if (M_BillNo_ColumnName != "")
                    {
                        // The bill-number parameter is overwritten with NewNO whatever value the
                        // row held; parameter keys are User_ChangeClass.Bracket plus the column
                        // name without bracket markers.
                        SqliteCommand.Parameters[User_ChangeClass.Bracket + M_BillNo_ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")].Value = NewNO;

                        //如果主键ID为单据号
                        if (M_ID_ColumnName.ToUpper() == M_BillNo_ColumnName.ToUpper())
                        {
                            M_Main_ID = NewNO;
                        }
                    }

                    // When the key column is separate from the bill number, its parameter is set
                    // to M_Main_ID, or added as a DbType.String parameter if the header table had
                    // no such column.
                    if (M_ID_ColumnName.ToUpper() != M_BillNo_ColumnName.ToUpper())
                    {
                        if (SqliteCommand.Parameters.Contains(User_ChangeClass.Bracket + M_ID_ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")))
                        {
                            SqliteCommand.Parameters[User_ChangeClass.Bracket + M_ID_ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")].Value = M_Main_ID;
                        }
                        else
                        {
                            SqliteCommand.Parameters.Add((User_ChangeClass.Bracket + (M_ID_ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, ""))), DbType.String).Value = M_Main_ID;
                        }
                    }

                    if (Bill_TypeColumnName != "")
                    {
                        // The type and creator columns must exist among the header parameters;
                        // otherwise the exception names the missing column, and the catch rolls
                        // back.
                        if (!SqliteCommand.Parameters.Contains(User_ChangeClass.Bracket + Bill_TypeColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")))
                        {
                            throw new Exception("数据库不存在字段" + Bill_TypeColumnName + ",请检查设置");
                        }
                        SqliteCommand.Parameters[User_ChangeClass.Bracket +
                                Bill_TypeColumnName.Replace(User_ChangeClass.BracketLeft,
                                "").Replace(User_ChangeClass.BracketRight, "")].Value = Bill_TypeID;
                    }

                    if (M_Creater_ColumnName != "")
                    {
                        if (!SqliteCommand.Parameters.Contains(User_ChangeClass.Bracket + M_Creater_ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")))
                        {
                            throw new Exception("数据库不存在字段" + M_Creater_ColumnName + ",请检查设置");
                        }
                        SqliteCommand.Parameters[User_ChangeClass.Bracket +
                            M_Creater_ColumnName.Replace(User_ChangeClass.BracketLeft,
                            "").Replace(User_ChangeClass.BracketRight, "")].Value = Global_Variables.CommonVariable.OpenID;
                    }

                    // Runs the header insert inside the transaction, then calls the after-header
                    // hook with the key as an SQL literal.
                    SqliteCommand.ExecuteNonQuery();
                    User_ChangeClass.SavePDA_M_Last(_Activity, BillName, ref SqliteCommand, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, Table, ref DTable, M_CtrlList);

                    // Resets the text pieces so the detail insert is built only from DTable's
                    // columns.
                    InsertCmd = "";
                    InsertColumnName = "";
                    InsertValue = "";
                    //生成表身数据
                    if (IsShowDetailMessage == true)
                    {
                        // The column list and placeholders are built only while i is 0 and are
                        // reused for later rows, because every row has the same columns.
                        // Parameters are cleared and added again for each row.
                        for (int i = 0; i < DTable.Rows.Count; i++)
                        {
                            // Shows a one-based progress count through the dialog, for example
                            // "正保存第3行..." while the third row is being saved.
                            RunOnUiThread(() =>
                            {
                                if (UShowDialog != null)
                                {
                                    UShowDialog.ChangeMessage("正保存第" + (i + 1) + "行...");
                                }
                            });

                            SqliteCommand.Parameters.Clear();
                            for (int j = 0; j < DTable.Columns.Count; j++)
                            {
                                // The skip rule here differs from the header's: the row-number
                                // name comes from CommonVariable.PDA_RowNum, and no timestamp
                                // column is skipped.
                                if (DTable.Columns[j].DataType.Name.ToUpper() == "Bitmap".ToUpper()
                                    || DTable.Columns[j].DataType.Name.ToUpper() == "Byte[]".ToUpper()
                                    || DTable.Columns[j].ColumnName.ToUpper() == CommonVariable.PDA_RowNum.ToUpper())
                                {
                                    continue;
                                }

                                if (i == 0)
                                {
                                    if (InsertColumnName == "") InsertColumnName = "(" + DTable.Columns[j].ColumnName + "";
                                    else InsertColumnName = InsertColumnName + "," + DTable.Columns[j].ColumnName + "";

                                    if (InsertValue == "") InsertValue = "@" + (DTable.Columns[j].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, "")) ?? "";
                                    else InsertValue = InsertValue + ",@" + (DTable.Columns[j].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, ""));
                                }

                                FunctionSet.SetSqliteParameters(SqliteCommand, DTable.Columns[j].ColumnName.Replace(User_ChangeClass.BracketLeft, "").Replace(User_ChangeClass.BracketRight, ""), DTable.Columns[j].DataType.Name, DTable.Rows[i][j], "");
                            }
                            InsertCmd = "insert into " + D_TableName_CE + " " + InsertColumnName + ")values (" + InsertValue + ")";

                            SqliteCommand.CommandText = InsertCmd;

                            // Every detail row gets the header key as its link value.
                            if (D_M_ID_ColumnName != "")
                            {
                                SqliteCommand.Parameters[User_ChangeClass.Bracket +
                            D_M_ID_ColumnName.Replace(User_ChangeClass.BracketLeft,
                            "").Replace(User_ChangeClass.BracketRight, "")].Value = M_Main_ID;
                            }
                            // The index column gets the one-based row position in both the
                            // parameter and DTable itself, so later hooks and the copy made after
                            // the commit see the renumbered values; the third row gets 3.
                            if (DTable.Columns.Contains(D_Index_ColumnName) && D_Index_ColumnName != "")
                            {
                                SqliteCommand.Parameters[User_ChangeClass.Bracket +
                                D_Index_ColumnName.Replace(User_ChangeClass.BracketLeft,
                                "").Replace(User_ChangeClass.BracketRight, "")].Value = (i + 1);

                                DTable.Rows[i][D_Index_ColumnName] = i + 1;
                            }
                            SqliteCommand.ExecuteNonQuery();

                            // Per-row hook, given the same command and the current row index i.
                            User_ChangeClass.SavePDA_D_OnRow(_Activity, BillName, ref SqliteCommand, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, D_TableName_CE, Bill_TypeID, Table, DTable, i);
                        }
                    }

                    // Final hook after all detail rows, still inside the transaction.
                    User_ChangeClass.SavePDA_D_Last(_Activity, BillName, ref SqliteCommand, FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), M_ID_ColumnName, M_TableName_CE, D_TableName_CE, Bill_TypeID, Table, DTable);

                    if (User_Change != null)
                    {
                        // Exceptions from Save_NewOrder_After are swallowed, so this hook cannot
                        // stop the save; whatever it runs on the command is committed with the
                        // rest.
                        try
                        {
                            User_Change.Save_NewOrder_After(_Activity, ref SqliteCommand, M_Main_ID, Table, DTable);
                        }
                        catch { }
                    }

                    SqliteTran.Commit();
                    // Clearing the transaction after the commit keeps the catch from trying to
                    // roll back work that is already committed if a later step here throws; such
                    // an error is then only reported.
                    SqliteTran = null;
                    SqliteCommand.Transaction = null;

                    //试用系统记录单据数
                    try
                    {
                        // Trial counting runs only for new bills when IsTrial is set; its failures
                        // are swallowed, so they never report an already committed bill as failed.
                        try
                        {
                            if (IsNewBill == true && Global_Variables.Struct_TrialVersion.IsTrial == true)
                            {
                                // With CurrentNumber 4 and ALLNumber 30, the text becomes "5-30"
                                // before SetPassWord transforms it.
                                int CalendarDay = Global_Variables.Struct_TrialVersion.CurrentNumber + 1;
                                string Number = (CalendarDay.ToString()) + "-" + Global_Variables.Struct_TrialVersion.ALLNumber.ToString();

                                // The text passes through SetPassWord twice with two fixed
                                // arguments and is then saved as a "log" XML table in three places
                                // under Sdcard_Path. The in-memory counter rises only if all three
                                // writes succeed.
                                Number = Global_Variables.FunctionSet.SetPassWord(Number, 963);
                                Number = Global_Variables.FunctionSet.SetPassWord(Number, 1357);

                                DataTable DT_Log = new DataTable();
                                DT_Log.Columns.Add("Number", typeof(string));
                                DT_Log.Columns.Add("Remark", typeof(string));
                                DT_Log.Rows.Add(Number, Global_Variables.Struct_TrialVersion.Trial_Remark);

                                FunctionSet.SaveXML(DT_Log, "log", CommonVariable.Sdcard_Path + "/calendar");
                                FunctionSet.SaveXML(DT_Log, "log", CommonVariable.Sdcard_Path + "/xh_cache/calendar");
                                FunctionSet.SaveXML(DT_Log, "log", CommonVariable.Sdcard_Path + "/xh_cache/XH_FastReport");
                                Global_Variables.Struct_TrialVersion.CurrentNumber++;
                                DT_Log.Dispose();
                            }
                        }
                        catch { }
                    }
                    catch { }

                    // Parameters are cleared before the command is disposed; the remaining
                    // statements go through Sqlite_ExecuteNonQuery instead of this command.
                    SqliteCommand.Parameters.Clear();

                    // The condition 1=2 matches no rows, so these two statements delete nothing
                    // from D_TableName_CE or its _Last table.
                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None,
                        "delete from " + D_TableName_CE + " where 1=2 ",
                        false, 60, false, true);


                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.None,
                        "delete from " + D_TableName_CE + "_Last where 1=2 ",
                        false, 60, false, true);

                    if (User_Change != null)
                    {
                        // The cleanup hook receives this activity and the bill name, and runs only
                        // when User_Change is set.
                        User_Change.Bill_TemporaryDel_Last(this, BillName, true);
                    }

                    SqliteCommand.Dispose();

                    Global_Variables.FunctionSet.Record_Create_BillNumber(_Activity.PackageName, BillName, false);


                    // On PDA systems the dialog is closed and the activity finishes; otherwise a
                    // second stage may run.
                    if (Global_Variables.CommonVariable.System_IsPDA == true)
                    {
                        RunOnUiThread(() =>
                        {
                            if (UShowDialog != null)
                            {
                                UShowDialog.CloseDialog();
                            }

                            Finish();
                        });
                    }
                    else
                    {
                        // IsUpdate starts true and is passed by ref, so
                        // Save_Bill_Android_After_IsUpdate can cancel the second stage. The tables
                        // are copies, and if copying throws, empty tables are passed instead.
                        bool IsUpdate = true;
                        DataTable DTable_M = new DataTable();
                        DataTable DTable_D = new DataTable();
                        try
                        {
                            DTable_M = Table.Copy();
                            DTable_D = DTable.Copy();
                        }
                        catch { }
                        User_ChangeClass.Save_Bill_Android_After_IsUpdate(_Activity, BillName, Bill_XMLID, M_Main_ID, D_GoodsID_ColumnName, DTable_M, DTable_D, false, ref IsUpdate, true);

                        if (IsUpdate == true)
                        {
                            RunOnUiThread(() =>
                            {
                                UShowDialog.ChangeMessage("已完成...");
                            });
                            // The cancel flag is reset before the hand-off; SaveComplete and
                            // SaveCancel are passed as the callbacks for that stage.
                            IsSaveCancelRun = false;
                            Save_Bill_Class.Save_Order_UpData(UShowDialog, _Activity, Bill_XMLID,
                                BillName, Bill_TypeID, Bill_TypeID_Type, M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE,
                                M_Main_ID, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName,
                                D_Index_ColumnName, M_Insert_ColumnList, D_Insert_ColumnList, M_IsIdentity,
                                D_IsIdentity, true, BillData_Column, false, SaveComplete, SaveCancel);
                        }
                        else
                        {
                            // When the second stage is declined, the dialog is closed and the
                            // activity finishes, as on PDA systems.
                            RunOnUiThread(() =>
                            {
                                if (UShowDialog != null)
                                {
                                    UShowDialog.CloseDialog();
                                }
                                Finish();
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A rollback happens only while the transaction is still open, that is, for
                    // failures before the commit.
                    if (SqliteTran != null)
                    {
                        SqliteTran.Rollback();
                        SqliteTran = null;
                    }
                    // The dialog is closed and the error is shown in two separate UI-thread posts;
                    // the message box answers through IsYes.
                    RunOnUiThread(() =>
                    {
                        if (UShowDialog != null)
                        {
                            UShowDialog.CloseDialog();
                        }

                    });
                    RunOnUiThread(() =>
                    {
                        Custom_Android_Message
             .ShowMessage("系统消息", "保存失败\r\n" + ex.Message.ToString(), _Activity,
            new CompleteHandlers(IsYes), null,
            false, "", "确定", "");
                    });
                }
            }
            catch (Exception ex)
            {
                // Same reporting as the inner catch, for errors raised before the transaction
                // existed.
                RunOnUiThread(() =>
                {
                    if (UShowDialog != null)
                    {
                        UShowDialog.CloseDialog();
                    }
                });
                RunOnUiThread(() =>
                {
                    Custom_Android_Message
                             .ShowMessage("系统消息", "保存失败\r\n" + ex.Message.ToString(), _Activity,
                        new CompleteHandlers(IsYes), null,
                        false, "", "确定", "");
                });
            }
        }
    }
}
