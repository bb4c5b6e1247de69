/*
 * Finishes a bill save on the serial-number bill screen. It clears the entry fields, then,
 * depending on per-bill login settings, may audit or reverse-audit the saved bill, hand it to PC
 * printing or print it over Bluetooth, show a success message and move on to the next bill. Its
 * arguments arrive untyped in sender as context, bill ID and running order number, each optional
 * by position. Because the method can run off the UI thread, every widget and dialog call goes
 * through RunOnUiThread, and a progress dialog opened by an earlier branch is closed by the last
 * posted block. Errors in the audit and print steps are reported and skipped, while anything else
 * falls to the outer handler, which closes the dialog and reports the error.
 */
using System;
using static FentaRix.Global_Variables;
using Android.App;
using Android.OS;
using System.Data;
using Android.Content;
using XH_Bill;
using Android.Widget;
using FentaRix;
using Android.Graphics;
using Android.Views;
using Android.Bluetooth;
using Android.Hardware;
using Android.Media;
using android = Android;
using java = Java;
using System.Data.SqlClient;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        //保存完成
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveComplete(params Object[] sender)
        {
            // Declared outside the try so the outer catch can still pass it to the error message;
            // it stays null when sender is empty or its first element fails the cast.
            Context context = null;

            try
            {
                //上下文
                if (sender.Length > 0)
                {
                    // Hard cast: an element that is not a Context throws InvalidCastException,
                    // which ends in the outer catch with context still null.
                    context = (Context)sender[0];
                }
                //单据ID
                string PrintID = "";
                // Missing trailing arguments fall back to empty strings, so a call passing only
                // the context gives PrintID "" and NewOrder "".
                if (sender.Length > 1)
                {
                    PrintID = (string)sender[1];
                }
                //流水单号
                string NewOrder = "";
                if (sender.Length > 2)
                {
                    // NewOrder is used only by the PC print transfer below.
                    NewOrder = (string)sender[2];
                }
                //显示信息
                bool IsShowMessage = true;

                //切换到主线程
                RunOnUiThread(() =>
                  {
                      // Posted to the UI thread, so when called from a worker thread this clearing
                      // can run while the steps below are already under way; it blanks the header
                      // and detail inputs.
                      M_Goods_ID_AutoCompleteTextView.RequestFocus();
                      M_ID_EditText.SetText("", TextView.BufferType.Normal);
                      M_Bill_Remarks_EditText.SetText("", TextView.BufferType.Normal);
                      D_GoodsID_EditText.SetText("", TextView.BufferType.Normal);
                      D_SN_MaterialEditText.SetText("", TextView.BufferType.Normal);
                      D_Remarks_EditText.SetText("", TextView.BufferType.Normal);
                      // Focus is moved back and then taken again by touch on the goods box, so the
                      // cursor ends up there for the next entry.
                      EditTextHelper.RequestBackFocus();
                      M_Goods_ID_AutoCompleteTextView.RequestFocusFromTouch();
                      // Resets the goods autocomplete to empty text, passing "GoodsManage_Value"
                      // only when not on a PDA.
                      FunctionSet.SetAutoCompleteText(this, 0, true, M_Goods_ID_AutoCompleteTextView, "",
                          CommonVariable.System_IsPDA == true ? "" : "GoodsManage_Value", false);
                  });

                //加载单号ID
                string SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                //反审单据
                //单据ID
                string TID = "";
                // Set only by the reverse-audit-on-save setting; when true, every print step below
                // is skipped, and only the message check and closing steps run.
                bool IsBill_Return = false;
                // Auditing happens only on non-PDA devices; on a PDA, TID stays empty and the
                // saved PrintID is what gets printed.
                if (CommonVariable.System_IsPDA == false)
                {
                    try
                    {
                        // Audit needs both the user-level IsBill_Check privilege and, when a
                        // billHandler exists, its per-bill check for BillName; a null billHandler
                        // counts as allowed.
                        bool IsBill_ReturnExec = true;
                        //审核权限
                        if (User_Privilege.IsBill_Check == false)
                        {
                            IsBill_ReturnExec = false;
                        }
                        else
                        {
                            // The check is given the context taken from sender, which may be null
                            // when no context was passed.
                            if (billHandler != null && billHandler.IsBill_Check_Jurisdiction(context, BillName) == false)
                            {
                                IsBill_ReturnExec = false;
                            }
                        }

                        //保存时审核单据权限
                        if (IsBill_ReturnExec == true)
                        {
                            // Setting values count as on only when their text is exactly "True",
                            // so the empty default means off. Reverse-audit on save is checked
                            // first, so when both settings are on, save-and-audit never runs.
                            if (FunctionSet.ReadLoginSetValue(context,
                                BillName + "保存时反审核单据", "").ToString() == "True")
                            {
                                // Clears the success message; the progress dialog opened here
                                // stays up until the last UI block of this method closes it.
                                IsBill_Return = true;
                                //关闭消息
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    //弹出进度条
                                    FunctionSet.ShowMyProgressDialog(context, "正在反审核单据...");
                                });
                            }
                            else
                            {
                                if (FunctionSet.ReadLoginSetValue(context,
                                    BillName + "保存并审核", "").ToString() == "True")
                                {
                                    // Audits the just-saved bill by BillName, both table names,
                                    // Bill_TypeID and PrintID; the ref TID receives a value that,
                                    // when non-empty, replaces PrintID for printing.
                                    User_ChangeClass.Bill_Check(context,
                                    BillName,
                                    M_TableName,
                                    D_TableName,
                                    Bill_TypeID,
                                    PrintID,
                                    true,
                                    ref TID);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Audit failures are reported but do not stop the method; printing and the
                        // closing steps still run, with TID as it stood when the error occurred.
                        FunctionSet.MessgeError(context, ex, "", CommonVariable.MessageBox_HeadText_Text,
                            BillName, true);
                    }
                }
                if (IsBill_Return == false)
                {
                    // Example: a saved PrintID "12" whose audit fills TID with "15" makes PrintID
                    // "15", and SeedID is rebuilt from it, so the printed bill is the one the
                    // audit returned.
                    if (TID != "")
                    {
                        //打印单据
                        PrintID = TID;
                        SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }

                    //手机蓝牙打印单据
                    if (User_Privilege.IsPrint == true && CommonVariable.System_IsPDA == false)
                    {
                        // Bluetooth and PC printing need the print privilege and a non-PDA device;
                        // errors here are reported under their own heading and do not block system
                        // printing.
                        try
                        {
                            // With save-and-Bluetooth-print on, this method only clears the
                            // message flag and opens a progress dialog. Save-and-PC-print is
                            // checked only when Bluetooth print is off.
                            if (FunctionSet.ReadLoginSetValue(context,
                                BillName + "保存并蓝牙打印", "").ToString() == "True")
                            {
                                //关闭消息
                                IsShowMessage = false;
                                // Only the dialog wording depends on IsPC_BillPrint; either dialog
                                // stays open until the closing UI block.
                                if (IsPC_BillPrint == true)
                                {
                                    RunOnUiThread(() =>
                                    {
                                        //弹出进度条
                                        FunctionSet.ShowMyProgressDialog(context, "正在接收单据打印");
                                    });
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        //弹出进度条
                                        FunctionSet.ShowMyProgressDialog(context, "正在打印单据");
                                    });
                                }
                            }
                            else if (FunctionSet.ReadLoginSetValue(context,
                                BillName + "保存并PC打印", "").ToString() == "True")
                            {
                                // This branch does not clear IsShowMessage, so the success message
                                // still appears after a PC print hand-off or a Bluetooth print.
                                if (IsPC_BillPrint == true)
                                {
                                    //已修改数据库标记
                                    bool IsDBCode = true;
                                    // The first call gets the chance to change IsDBCode through
                                    // ref; the transfer of master and detail rows, both keyed by
                                    // SeedID and carrying Bill_XMLID and NewOrder, runs only if
                                    // the flag is still true afterwards.
                                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName,
                                        M_ID_ColumnName, SeedID,
                                        D_M_ID_ColumnName, SeedID,
                                        Bill_XMLID, NewOrder,
                                        ref IsDBCode);
                                    if (IsDBCode == true)
                                    {
                                        //把单据数据，传送到PC打印单据数据库
                                        FunctionSet.Andriod_To_PC_Print(context, BillName,
                                            M_ID_ColumnName, SeedID,
                                            D_M_ID_ColumnName, SeedID,
                                            Bill_XMLID, NewOrder,
                                            false);
                                    }
                                }
                                else
                                {
                                    // Both tables start empty, so the print call still receives
                                    // tables when no query runs, for example when SeedID is empty.
                                    DataTable M_Table = new DataTable();
                                    DataTable D_Table = new DataTable();
                                    // On a PDA the rows come from the local SQLite support tables;
                                    // otherwise SQL Server is queried first.
                                    if (CommonVariable.System_IsPDA == true)
                                    {
                                        //PC系统的数据库表
                                        string M_TableName_Support = M_SqlRow["TableName_Support"].ToString();
                                        string D_TableName_Support = D_SqlRow["TableName_Support"].ToString();

                                        // A blank TableName_Support falls back to TableName_Main +
                                        // the _CE name + TableName_Suffix; for example, "A_" +
                                        // "Bill" + "_S" gives "A_Bill_S".
                                        if (string.IsNullOrWhiteSpace(M_TableName_Support))
                                        {
                                            M_TableName_Support = CommonVariable.TableName_Main + M_TableName_CE + CommonVariable.TableName_Suffix;
                                        }
                                        if (string.IsNullOrWhiteSpace(D_TableName_Support))
                                        {
                                            D_TableName_Support = CommonVariable.TableName_Main + D_TableName_CE + CommonVariable.TableName_Suffix;
                                        }

                                        //查询语句
                                        string M_Table_SqlString = "select * from " + "'" + M_TableName_Support + "'" +
                                            "where " +
                                            M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                                        // Both SQLite queries key on M_Main_ID, not PrintID, and
                                        // put it through SetSqliteValue with M_ID_ColumnType, just
                                        // as the master key is built.
                                        string D_Table_SqlString = "select * from " + "'" + D_TableName_Support + "'" +
                                            "where " +
                                            D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                        //查询主表数据集
                                        M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, M_Table_SqlString,
                                            false, "", 60, false, true);
                                        //查询从表数据集
                                        D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, D_Table_SqlString,
                                            false, "", 60, false, true);
                                    }
                                    else
                                    {
                                        // SQL Server is queried only when SeedID is non-empty;
                                        // otherwise both empty tables go straight to the print
                                        // call.
                                        if (SeedID != "")
                                        {
                                            // These queries key on PrintID, which may already be
                                            // the audited TID, and read the TableName_Sqlserver
                                            // table named in the master and detail config rows.
                                            string M_Table_SqlString = "select * from " + M_SqlRow["TableName_Sqlserver"].ToString() +
                                            " where " +
                                            M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                                            string D_Table_SqlString = "select * from " + D_SqlRow["TableName_Sqlserver"].ToString() +
                                            " where " +
                                            D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                            //查询主表数据集
                                            M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_Table_SqlString,
                                                false, "", 60, false);
                                            //查询从表数据集
                                            D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_Table_SqlString,
                                                false, "", 60, false);


                                            // A null from either fill switches both tables to the
                                            // local SQLite copies keyed by M_Main_ID; an empty but
                                            // non-null result keeps the server data.
                                            if (M_Table == null || D_Table == null)
                                            {
                                                //PC系统的数据库表
                                                string M_TableName_Support = M_SqlRow["TableName_Support"].ToString();
                                                string D_TableName_Support = D_SqlRow["TableName_Support"].ToString();

                                                if (string.IsNullOrWhiteSpace(M_TableName_Support))
                                                {
                                                    M_TableName_Support = CommonVariable.TableName_Main + M_TableName_CE + CommonVariable.TableName_Suffix;
                                                }
                                                if (string.IsNullOrWhiteSpace(D_TableName_Support))
                                                {
                                                    D_TableName_Support = CommonVariable.TableName_Main + D_TableName_CE + CommonVariable.TableName_Suffix;
                                                }

                                                //查询语句
                                                M_Table_SqlString = "select * from " + "'" + M_TableName_Support + "'" +
                                                    "where " +
                                                    M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                                                // The fallback rebuilds the table names exactly as
                                                // the PDA path does, so the two must be kept in step
                                                // when one changes.
                                                D_Table_SqlString = "select * from " + "'" + D_TableName_Support + "'" +
                                                    "where " +
                                                    D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                                //查询主表数据集
                                                M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, M_Table_SqlString,
                                                    false, "", 60, false, true);
                                                //查询从表数据集
                                                D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, D_Table_SqlString,
                                                    false, "", 60, false, true);
                                            }
                                        }
                                    }
                                    //蓝牙打印单据
                                    FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID,
                                    M_Table, D_Table, D_GoodsID_ColumnName, PC_Print_BtnText);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors anywhere in the Bluetooth or PC print branch are shown under
                            // the "需蓝牙打印" heading, and the method carries on.
                            FunctionSet.MessgeError(context, ex, "", "需蓝牙打印",
                                BillName, true);
                        }
                    }
                    //系统打印票数
                    if (User_Privilege.IsPrint == true)
                    {
                        // System printing needs only the print privilege, so it also runs on a
                        // PDA, and it can run in addition to the Bluetooth or PC branch above.
                        try
                        {
                            // Save-and-system-print only clears the message flag and opens a
                            // dialog. Save-and-PC-print-system builds the same tables as above and
                            // passes them to Bluetooth_Bill_Print with an empty button text
                            // instead of PC_Print_BtnText.
                            if (FunctionSet.ReadLoginSetValue(context,
                                BillName + "保存并系统打印", "").ToString() == "True")
                            {
                                //关闭消息
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    //弹出进度条
                                    FunctionSet.ShowMyProgressDialog(context, "正在打印单据");
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context,
                                BillName + "保存并PC打印系统", "").ToString() == "True")
                            {
                                // Empty starting tables mean an empty SeedID on a non-PDA device
                                // still reaches the print call, with no rows.
                                DataTable M_Table = new DataTable();
                                DataTable D_Table = new DataTable();
                                // On a PDA only the SQLite support tables are read, keyed by
                                // M_Main_ID; SQL Server is never tried on this path.
                                if (CommonVariable.System_IsPDA == true)
                                {
                                    //PC系统的数据库表
                                    string M_TableName_Support = M_SqlRow["TableName_Support"].ToString();
                                    string D_TableName_Support = D_SqlRow["TableName_Support"].ToString();

                                    if (string.IsNullOrWhiteSpace(M_TableName_Support))
                                    {
                                        M_TableName_Support = CommonVariable.TableName_Main + M_TableName_CE + CommonVariable.TableName_Suffix;
                                    }
                                    if (string.IsNullOrWhiteSpace(D_TableName_Support))
                                    {
                                        D_TableName_Support = CommonVariable.TableName_Main + D_TableName_CE + CommonVariable.TableName_Suffix;
                                    }

                                    //查询语句
                                    string M_Table_SqlString = "select * from " + "'" + M_TableName_Support + "'" +
                                        "where " +
                                        M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                                    string D_Table_SqlString = "select * from " + "'" + D_TableName_Support + "'" +
                                        "where " +
                                        D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                    //查询主表数据集
                                    M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, M_Table_SqlString,
                                        false, "", 60, false, true);
                                    //查询从表数据集
                                    D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, D_Table_SqlString,
                                        false, "", 60, false, true);
                                }
                                else
                                {
                                    if (SeedID != "")
                                    {
                                        // Keyed by PrintID, so an ID returned by the audit is
                                        // printed here as well.
                                        string M_Table_SqlString = "select * from " + M_SqlRow["TableName_Sqlserver"].ToString() +
                                            " where " +
                                            M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                                        string D_Table_SqlString = "select * from " + D_SqlRow["TableName_Sqlserver"].ToString() +
                                        " where " +
                                        D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                        //查询蓝牙打印单用的主表数据集
                                        M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_Table_SqlString,
                                            false, "", 60, false);
                                        //查询蓝牙打印单用的从表数据集
                                        D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_Table_SqlString,
                                            false, "", 60, false);


                                        // Same null fallback as the Bluetooth branch: if either
                                        // server table is null, both are replaced by the SQLite
                                        // copies.
                                        if (M_Table == null || D_Table == null)
                                        {
                                            //PC系统的数据库表
                                            string M_TableName_Support = M_SqlRow["TableName_Support"].ToString();
                                            string D_TableName_Support = D_SqlRow["TableName_Support"].ToString();

                                            if (string.IsNullOrWhiteSpace(M_TableName_Support))
                                            {
                                                M_TableName_Support = CommonVariable.TableName_Main + M_TableName_CE + CommonVariable.TableName_Suffix;
                                            }
                                            if (string.IsNullOrWhiteSpace(D_TableName_Support))
                                            {
                                                D_TableName_Support = CommonVariable.TableName_Main + D_TableName_CE + CommonVariable.TableName_Suffix;
                                            }
                                            //查询语句
                                            M_Table_SqlString = "select * from " + "'" + M_TableName_Support + "'" +
                                                "where " +
                                                M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                                            D_Table_SqlString = "select * from " + "'" + D_TableName_Support + "'" +
                                                "where " +
                                                D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                            //查询主表数据集
                                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, M_Table_SqlString,
                                                false, "", 60, false, true);
                                            //查询从表数据集
                                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Main, D_Table_SqlString,
                                                false, "", 60, false, true);
                                        }
                                    }
                                }
                                //蓝牙打印单据
                                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID,
                                M_Table, D_Table, D_GoodsID_ColumnName, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors in system printing are reported under the "需系统打印" heading,
                            // and the closing steps still run.
                            FunctionSet.MessgeError(context, ex, "", "需系统打印",
                                BillName, true);
                        }
                    }
                }



                // The message appears only when no branch cleared IsShowMessage and SeedID is
                // non-empty; a PDA gets wording that points the user to the bill query screen.
                if (CommonVariable.System_IsPDA == false)
                {
                    if (IsShowMessage == true && SeedID != "")
                    {
                        // MessgeError is called with no exception, only the message text.
                        FunctionSet.MessgeError(context, null, "保存成功！", "", "", true);
                    }
                }
                else
                {
                    if (IsShowMessage == true && SeedID != "")
                    {
                        FunctionSet.MessgeError(context, null, "保存成功、请在单据查询界面查询", "", "", true);
                    }
                }

                // MyLooper differs from MainLooper on any worker thread, including one without a
                // looper, where it is null; there OpenDialog is posted, while on the UI thread
                // Enter_NewOrderBill runs directly.
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    RunOnUiThread(() =>
                    {
                        // OpenDialog runs from the UI thread's queue, after the earlier posts from
                        // this method.
                        FunctionSet.OpenDialog(this);
                    });
                }
                else
                {
                    this.Enter_NewOrderBill();
                }

                //切换到主线程
                RunOnUiThread(() =>
                {
                    // Posted after every earlier RunOnUiThread call, so the dialogs opened above
                    // are closed after they were shown; on the UI thread each post runs at once,
                    // in the same order.
                    M_ID_EditText.RequestFocus();
                    //关闭进度条
                    FunctionSet.CancelMyProgressDialog();

                    //焦点
                    if (User_Store.UserStore_IsFocus == true && CommonVariable.System_IsPDA == false)
                    {
                        // The flag is cleared before privileges are reapplied, so this reset
                        // happens once per time UserStore_IsFocus is set, and only off a PDA.
                        User_Store.UserStore_IsFocus = false;
                        User_Privilege.UserPrivilege(IsBillUpDown, IsBillOweCollection);
                        // SetUserPrivilege follows UserPrivilege, which is given IsBillUpDown and
                        // IsBillOweCollection first.
                        User_Privilege.SetUserPrivilege();
                    }
                });
            }
            catch (Exception ex)
            {
                //关闭进度条
                RunOnUiThread(() =>
                {
                    // Reached for failures outside the inner try blocks, such as a bad sender
                    // cast, the SeedID build or the success message; the field-focus block above
                    // is skipped, so only the dialog is closed.
                    FunctionSet.CancelMyProgressDialog();
                });
                RunOnUiThread(() =>
                {
                    // Posted separately after the dialog closes, so the error box appears once the
                    // progress dialog is gone; context may be null here if the cast failed.
                    FunctionSet.MessgeError(context, ex, "", CommonVariable.MessageBox_HeadText_Text, BillName, true);
                });
            }
        }
    }
}
