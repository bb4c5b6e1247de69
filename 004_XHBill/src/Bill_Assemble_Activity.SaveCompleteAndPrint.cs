/*
 * Finishes a save of this activity's bill. After a successful save, SaveComplete can approve the
 * bill, can send it to a PC print path, a Bluetooth print path or both, then shows a result
 * message and opens a new bill. After a failed save, SaveCancel closes the progress dialog and
 * reports the error. Each optional step is switched on by a login setting, read through
 * FunctionSet.ReadLoginSetValue, whose key is BillName plus a fixed suffix and which must equal
 * "1". Print_Bill_PC and Print_Bill_PDA repeat SaveComplete's print logic, and SaveComplete posts
 * them to the UI thread when the matching direct setting is on. Both Bluetooth paths load two
 * DataTables from the M_SqlRow and D_SqlRow queries, from SQL Server with a local SQLite fallback,
 * and pass them to FunctionSet.Bluetooth_Bill_Print.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using FentaRix;
using System.Data;
using static FentaRix.Global_Variables;
using Android.Bluetooth;
using System.Data.SqlClient;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 单据完成操作。子类覆盖方法的第一行调用基类方法，sender为参数数组。
        /// </summary>
        /// <param name="sender"></param>
        protected virtual void SaveComplete(params object[] sender)
        {
            // context starts as null so the final catch can still pass it to MessgeError when the
            // cast of sender[0] throws.
            Context context = null;
            try
            {
                // Arguments are positional: sender[0] is the Context, sender[1] is PrintID and
                // sender[2] is NewOrder. A shorter array keeps the defaults (null context, empty
                // strings). An element of the wrong type throws InvalidCastException, which the
                // outer catch reports.
                context = sender.Length > 0 ? (Context)sender[0] : context;
                string PrintID = "";
                PrintID = sender.Length > 1 ? (string)sender[1] : PrintID;
                string NewOrder = "";
                NewOrder = sender.Length > 2 ? (string)sender[2] : NewOrder;
                bool IsShowMessage = true;

                // The dialog is shown before any work. It is closed at the end of the try or in
                // the catch, so each exit of this method posts a close.
                RunOnUiThread(() => Show_progressDialog());
                // SeedID is PrintID formatted by FunctionSet.SetSqliteValue for M_ID_ColumnType.
                // The PC print path and the success-message checks use SeedID, while the Bluetooth
                // direct path hands the raw PrintID to Print_Bill_PDA.
                string SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                // Check_Print becomes true when approval is handed to Bill_Check on the UI thread,
                // and then the whole print section below is skipped.
                bool Check_Print = false;
                // Filled only by the _Ask approval call, when that call reports a different bill
                // id.
                string changed_BillCode = "";
                // Automatic approval runs only off PDA devices.
                if (!CommonVariable.System_IsPDA)
                {
                    try
                    {
                        // Approval needs both the global privilege and, when User_Change is
                        // present, its per-bill check. With User_Change null, the global privilege
                        // alone decides.
                        bool Check_Flag = true;
                        if (!User_Privilege.IsBill_Check)
                        {
                            Check_Flag = false;
                        }
                        else
                        {
                            if (this.User_Change != null)
                            {
                                if (!this.User_Change.IsBill_Check_Jurisdiction(context, BillName))
                                {
                                    Check_Flag = false;
                                }
                            }
                        }
                        if (Check_Flag)
                        {
                            // Keys are BillName plus a suffix: with BillName "Sale" this reads
                            // "SaleBill_IsCheckBill_Modify". When both this setting and the _Ask
                            // setting are "1", this direct one wins.
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsCheckBill_Modify", "").ToString() == "1")//分拣出库单保存时直接审核单据且只弹出审核框不弹窗
                            {
                                // Setting these flags suppresses both printing and the final
                                // success message. The posted approval call also receives the
                                // shared IsSaveCancelRun flag.
                                Check_Print = true;
                                IsShowMessage = false;
                                RunOnUiThread(() => Bill_Assemble_Activity_Print_DisSave.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, IsSaveCancelRun));
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsCheckBill_Modify_Ask", "").ToString() == "1")//分拣出库单保存时会自动弹出审核框
                            {
                                // Unlike the direct branch, this call runs synchronously here and
                                // can return a new bill id through changed_BillCode for the print
                                // section to use.
                                User_ChangeClass.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, true,ref changed_BillCode);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An approval error is reported but does not end the method; the print
                        // section and the new-bill step still follow.
                        FunctionSet.MessgeError(context, ex, "", "自动审核时出现错误！", BillName, true);
                    }
                }

                if (!Check_Print)
                {
                    // If approval returned a new id, PrintID and SeedID are both rebuilt from it,
                    // so printing targets the approved bill rather than the one passed in.
                    if (changed_BillCode != "")
                    {
                        PrintID = changed_BillCode;
                        SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }
                    // PC printing needs the print privilege and a non-PDA device. The Bluetooth
                    // block below needs only the privilege, so off PDA both can run for one save.
                    if (User_Privilege.IsPrint && !CommonVariable.System_IsPDA)
                    {
                        try
                        {
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintBill_Modify", "").ToString() == "1")
                            {
                                IsShowMessage = false;
                                // Print_Bill_PC reads this same setting again, so while it is
                                // still "1" it takes its own direct branch and sends SeedID to the
                                // PC print.
                                RunOnUiThread(() => Print_Bill_PC(context, false, SeedID, NewOrder));
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintBill_Modify_Ask", "").ToString() == "1")
                            {
                                bool IsDef = true;
                                // IsDef starts true, and the hook may set it to false to suppress
                                // the default PC print that follows. Without such a change the
                                // default print runs.
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                                if (IsDef)
                                {
                                    FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(context, ex);
                        }
                    }
                    if (User_Privilege.IsPrint)
                    {
                        try
                        {
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintPDABill_Modify", "").ToString() == "1")
                            {
                                IsShowMessage = false;
                                // The raw PrintID is passed here, not SeedID; Print_Bill_PDA
                                // formats it itself with SetSqliteValue when it builds its server
                                // queries.
                                RunOnUiThread(() => Print_Bill_PDA(context, false, PrintID, NewOrder));
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintPDABill_Modify_Ask", "").ToString() == "1")
                            {
                                // Both tables start empty. If no query branch runs (off PDA with
                                // an empty SeedID), Bluetooth_Bill_Print still receives two empty
                                // tables.
                                DataTable MsqlRow = new DataTable(), MsqlRow2 = new DataTable();
                                if (CommonVariable.System_IsPDA)//本地数据库
                                {
                                    // A blank Bill_SqlSelecting falls back to selecting all
                                    // columns of the _CE table, and the trailing space matters
                                    // because "where" is appended directly. With M_TableName_CE
                                    // "T" and M_ID_ColumnName "ID", the query becomes "select *
                                    // from T where ID = " plus the formatted M_Main_ID.
                                    string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                                    if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                                    {
                                        M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                                    }
                                    if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                                    {
                                        D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                                    }

                                    // The local queries filter on M_Main_ID, not on PrintID. The D
                                    // query matches D_M_ID_ColumnName against that same id.
                                    string M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    string D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                                    MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                                }
                                else//网络数据库
                                {
                                    // Off PDA, the server queries run only when SeedID is
                                    // non-empty; otherwise the empty tables created above are
                                    // printed.
                                    if (SeedID != "")
                                    {
                                        // Here the Bill_SqlSelecting text follows "select * from "
                                        // directly, and the filter value is PrintID rather than
                                        // M_Main_ID.
                                        string M_ExecString = "select * from " + M_SqlRow["Bill_SqlSelecting"].ToString() + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                        string D_ExecString = "select * from " + D_SqlRow["Bill_SqlSelecting"].ToString() + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                        MsqlRow = FunctionSet.SqlServer_ExecuteFill(context, null, M_ExecString, false, "", 60, false);
                                        MsqlRow2 = FunctionSet.SqlServer_ExecuteFill(context, null, D_ExecString, false, "", 60, false);
                                        // A null result from either server fill reloads both
                                        // tables from local SQLite, using the same table fallback
                                        // and M_Main_ID filter as the PDA branch. The printout
                                        // therefore never combines a server table with a local
                                        // one.
                                        if (MsqlRow == null || MsqlRow2 == null)//局域网无法访问时，或sql语句为界面控件中的sql语句时
                                        {
                                            //执行本地打印
                                            string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                                            if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                                            {
                                                M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                                            }
                                            if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                                            {
                                                D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                                            }
                                            M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                            D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                            MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                                            MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                                        }
                                    }
                                }
                                // Both tables go to the Bluetooth print together with Bill_XMLID
                                // and D_GoodsID_ColumnName.
                                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, MsqlRow, MsqlRow2, D_GoodsID_ColumnName);
                            }
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(context, ex, "", "自动打印时出现错误！", BillName, true);
                        }
                    }
                }

                // A message appears only if no direct approval or direct print branch cleared
                // IsShowMessage and SeedID is non-empty. The PDA text also announces that a new
                // bill is opened.
                if (!CommonVariable.System_IsPDA)
                {
                    if (IsShowMessage)
                    {
                        if (SeedID != "") { FunctionSet.MessgeError(context, null, "保存成功！"); }
                    }
                }
                else
                {
                    if (IsShowMessage)
                    {
                        if (SeedID != "") { FunctionSet.MessgeError(context, null, "保存成功，自动打开新单据！"); }
                    }
                }

                // Enter_NewOrderBill always runs on the UI thread. From a worker thread it is
                // queued behind the approval and print actions posted above, so those run first.
                // On the UI thread, RunOnUiThread runs each action at once, so every step runs in
                // call order.
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    RunOnUiThread(() => Enter_NewOrderBill());
                }
                else
                {
                    Enter_NewOrderBill();
                }

                // The close is posted like the show, so on a worker thread it runs after
                // Enter_NewOrderBill and after any posted print actions.
                RunOnUiThread(() => Close_progressDialog());
            }
            catch (Exception ex)
            {
                // context is still null here if the sender[0] cast failed. Both actions are
                // posted, so the dialog closes before the error message appears.
                RunOnUiThread(() => Close_progressDialog());
                RunOnUiThread(()=>FunctionSet.MessgeError(context, ex, "", "打印或通讯过程中出现异常！", BillName, true));
            }
        }

        /// <summary>
        /// 传送到PC和直接打印到蓝牙打印机设备的相关代码（对应的XML文件中PrintOut_M_IsConRow节点为一条以上记录时使用）。
        /// </summary>
        public void Print_Bill_PC(Context context, bool IsShowMessage, string SeedID, string NewOrder)
        {
            // The outer empty catch hides anything thrown outside the inner try; print errors
            // inside that try are reported by the inner catch.
            try
            {
                // The privilege and device check is repeated, so calling this method directly on a
                // PDA or without print privilege does nothing.
                if (User_Privilege.IsPrint && !CommonVariable.System_IsPDA)
                {
                    try
                    {
                        if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintBill_Modify", "").ToString() == "1")
                        {
                            IsShowMessage = false;
                            // Showing the dialog, sending the PC print with this activity as
                            // context, and closing the dialog all happen in one UI-thread action.
                            RunOnUiThread(() =>
                            {
                                Show_progressDialog();
                                FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                                Close_progressDialog();
                            });
                        }
                        else if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintBill_Modify_Ask", "").ToString() == "1")
                        {
                            bool IsDef = true;
                            // This is the same default-override hook as in SaveComplete: the
                            // default PC print runs only if IsDef is still true afterwards.
                            User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                            if (IsDef)
                            {
                                FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(context, ex);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 传送到PDA本机打印的相关代码（对应的XML文件中PrintOut_M_IsConRow节点为一条以上记录时使用）。
        /// </summary>
        public void Print_Bill_PDA(Context context, bool IsShowMessage, string PrintID, string NewOrder)
        {
            if (User_Privilege.IsPrint)
            {
                try
                {
                    // With the direct setting, data is loaded and printed inside one UI-thread
                    // action between showing and closing the dialog. With the _Ask setting, the
                    // same work runs synchronously on the caller's thread and shows no dialog.
                    if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintPDABill_Modify", "").ToString() == "1")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() =>
                        {
                            Show_progressDialog();
                            try
                            {
                            // The queries are built as in SaveComplete's Bluetooth path: a blank
                            // Bill_SqlSelecting falls back to the _CE table, and the local branch
                            // filters on M_Main_ID.
                            DataTable MsqlRow = new DataTable(), MsqlRow2 = new DataTable();
                            if (CommonVariable.System_IsPDA)//本地数据库
                            {
                                string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                                if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                                {
                                    M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                                }
                                if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                                {
                                    D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                                }

                                string M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                string D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                                MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                            }
                            else//网络数据库
                            {
                                // Unlike SaveComplete, these server queries run even when PrintID
                                // is empty, filtered on the formatted PrintID.
                                string M_ExecString = "select * from " + M_SqlRow["Bill_SqlSelecting"].ToString() + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                string D_ExecString = "select * from " + D_SqlRow["Bill_SqlSelecting"].ToString() + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                MsqlRow = FunctionSet.SqlServer_ExecuteFill(context, null, M_ExecString, false, "", 60, false);
                                MsqlRow2 = FunctionSet.SqlServer_ExecuteFill(context, null, D_ExecString, false, "", 60, false);
                                // A null result from either server fill reloads both tables from
                                // local SQLite, filtered on M_Main_ID.
                                if (MsqlRow == null || MsqlRow2 == null) //局域网无法访问时
                                {
                                    string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                                    if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                                    {
                                        M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                                    }
                                    if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                                    {
                                        D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                                    }

                                    M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                                    MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                                }
                            }
                            FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, MsqlRow, MsqlRow2, D_GoodsID_ColumnName);
                            }
                            catch (Exception ex)
                            {
                                FunctionSet.MessgeError(context, ex, "", "自动打印时出现错误！", BillName, true);
                            }

                            // Errors inside this lambda are reported above, so this line is
                            // always reached.
                            Close_progressDialog();
                        });
                    }
                    else if (FunctionSet.ReadLoginSetValue(context, BillName + "Bill_IsPrintPDABill_Modify_Ask", "").ToString() == "1")
                    {
                        // The loading matches the direct branch above, but it runs outside any
                        // dialog, and its errors go to the catch below.
                        DataTable MsqlRow = new DataTable(), MsqlRow2 = new DataTable();
                        if (CommonVariable.System_IsPDA)//本地数据库
                        {
                            string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                            if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                            {
                                M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                            }
                            if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                            {
                                D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                            }

                            string M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                            MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                        }
                        else//网络数据库
                        {
                            // The server queries are again filtered on PrintID; on a null result,
                            // the fallback below switches both tables to the local M_Main_ID
                            // queries.
                            string M_ExecString = "select * from " + M_SqlRow["Bill_SqlSelecting"].ToString() + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            string D_ExecString = "select * from " + D_SqlRow["Bill_SqlSelecting"].ToString() + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            MsqlRow = FunctionSet.SqlServer_ExecuteFill(context, null, M_ExecString, false, "", 60, false);
                            MsqlRow2 = FunctionSet.SqlServer_ExecuteFill(context, null, D_ExecString, false, "", 60, false);
                            if (MsqlRow == null || MsqlRow2 == null) //局域网无法访问时
                            {
                                string M_Bill_SqlSelecting = M_SqlRow["Bill_SqlSelecting"].ToString(), D_Bill_SqlSelecting = D_SqlRow["Bill_SqlSelecting"].ToString();
                                if (string.IsNullOrWhiteSpace(M_Bill_SqlSelecting))
                                {
                                    M_Bill_SqlSelecting = "select * from " + M_TableName_CE + " ";
                                }
                                if (string.IsNullOrWhiteSpace(D_Bill_SqlSelecting))
                                {
                                    D_Bill_SqlSelecting = "select * from " + D_TableName_CE + " ";
                                }

                                M_ExecString = M_Bill_SqlSelecting + "where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                D_ExecString = D_Bill_SqlSelecting + "where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                MsqlRow = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, M_ExecString, false, "", 60, false);
                                MsqlRow2 = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.LocalSqlite, D_ExecString, false, "", 60, false);
                            }
                        }
                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, MsqlRow, MsqlRow2, D_GoodsID_ColumnName);
                    }
                }
                catch (Exception ex)
                {
                    // Reports errors from the _Ask branch and from reading the settings, with the
                    // same auto-print message used inside the direct branch.
                    FunctionSet.MessgeError(context, ex, "", "自动打印时出现错误！", BillName, true);
                }
            }
        }

        /// <summary>
        /// 单据取消操作。子类覆盖方法的第一行调用基类方法，sender为参数数组,新加编辑模块，同步之前，单据信息已被领导删除，显示保存失败。
        /// </summary>
        /// <param name="sender"></param>
        protected virtual void SaveCancel(params object[] sender)
        {
            // The IsSaveCancelRun flag makes a second cancel return at once while one is still in
            // progress. It is set before any work, and this method never clears it.
            if (IsSaveCancelRun)//保存过程操作未终止时停止进入异步线程
            {
                return;
            }
            IsSaveCancelRun = true;

            Context context = null;
            try
            {
                // Arguments are positional: sender[0] is the Context, sender[1] is PrintID,
                // sender[2] is NewOrder, and sender[3] is an optional Exception describing why the
                // save failed.
                context = sender.Length > 0 ? (Context)sender[0] : context;
                string PrintID = sender.Length > 1 ? (string)sender[1] : "";
                string NewOrder = sender.Length > 2 ? (string)sender[2] : "";
                Exception customEx = null;
                customEx = sender.Length > 3 ? (Exception)sender[3] : customEx;

                // The save's progress dialog is closed before any message is shown.
                RunOnUiThread(() => Close_progressDialog());

                //输出提示消息
                if (customEx != null)
                {
                    // Throwing a wrapper around customEx routes it through the catch below, so
                    // MessgeError receives its message and inner exception instead of the plain
                    // failure notice.
                    throw new Exception(customEx.Message, customEx);
                }

                // Without a supplied exception, the failure message is shown with a null
                // exception.
                RunOnUiThread(() => FunctionSet.MessgeError(context, null, "", "数据保存失败！", BillName, true));
            }
            catch (Exception ex)
            {
                // The dialog is closed here as well because a failed cast above throws before the
                // first close is posted. When customEx was rethrown, this close simply repeats.
                RunOnUiThread(() => Close_progressDialog());
                RunOnUiThread(() => FunctionSet.MessgeError(context, ex, "", "数据保存失败！", BillName, true));
            }
        }

        /// <summary>
        /// This is a click handler with the standard sender and EventArgs signature; it passes this
        /// activity to User_Change.
        /// </summary>
        public void GoodsNumber_LableOnClick(object sender, EventArgs e)
        {
            try
            {
                // When User_Change is null, the click does nothing. Any exception from its handler
                // is swallowed.
                if (this.User_Change != null)
                {
                    this.User_Change.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch { }
            return;
        }
    }
}
