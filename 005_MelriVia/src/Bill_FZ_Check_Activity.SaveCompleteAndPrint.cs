/*
 * Runs the steps that follow saving a bill. SaveComplete takes a context, a bill ID and an order
 * string as loose arguments. On non-PDA devices it may audit the bill first, automatically through
 * a dialog or manually through Bill_Check. Unless the automatic audit takes over, it prints to the
 * PC and by Bluetooth according to per-bill login settings, then shows a completion message,
 * resets the entry controls and closes the save dialog on the UI thread. Print_Bill_PC and
 * Print_Bill_PDA repeat those two print branches as standalone methods. SaveCancel closes the
 * dialogs and reports any exception it is handed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using FentaRix;
using Highway = FentaRix.Global_Variables;
using XHSoftware = XH_Bill;

namespace MelriVia
{
    /// <summary>
    /// 验单引用通用类
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 服务端

        #region 单据操作
        /// <summary>
        /// 保存完成(打印、蓝牙打印)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveComplete(params object[] sender)
        {
            // Stays null when sender is empty; every later call receives it as is.
            Context context = null;
            try
            {
                // The argument positions are 0 context, 1 bill ID and 2 order string, and missing
                // ones keep their defaults. A wrong type makes the cast throw, and the outer catch
                // then closes the save dialog and reports the error.
                if (sender.Length > 0) context = (Context)sender[0];
                string PrintID = "";
                if (sender.Length > 1) PrintID = (string)sender[1];
                //id
                string SeedID = "";
                string NewOrder = "";
                if (sender.Length > 2) NewOrder = (string)sender[2];
                bool IsShowMessage = true;

                // Posted to the UI thread because this method may run on a worker thread, as the
                // Looper check near the end allows.
                RunOnUiThread(delegate { ServiceDialogBarDismiss(); });

                // SeedID is PrintID formatted by SetSqliteValue for M_ID_ColumnType. It keys the
                // PC print, and its non-empty value gates the server-side Bluetooth query and the
                // completion message.
                SeedID = Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);


                //审核
                string NewPrintID = "";
                // Becomes true only when the automatic audit dialog takes over, and then all
                // printing in this method is skipped.
                bool UserBillCheckResult = false;
                // The audit runs only on non-PDA devices.
                if (!Highway.CommonVariable.System_IsPDA)
                {
                    try
                    {
                        // The privilege decides first. When it is granted and checkHandler is set,
                        // the handler's jurisdiction check can still veto. With no handler, the
                        // privilege alone decides.
                        bool IsBill_Check = true;
                        //用户单据审核条件
                        if (!User_Privilege.IsBill_Check)
                        {
                            IsBill_Check = false;
                        }
                        else if (checkHandler != null)
                        {
                            if (!checkHandler.IsBill_Check_Jurisdiction(context, BillName)) IsBill_Check = false;
                        }
                        if (IsBill_Check)
                        {
                            //自动审核
                            if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Check_IsAuto", "").ToString() == "true")
                            {
                                UserBillCheckResult = true;
                                IsShowMessage = false;
                                RunOnUiThread(delegate { ServiceDialogBarShow(context, PrintID, SeedID, NewOrder); });
                            }
                            //人工审核
                            else if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Check_IsManual", "").ToString() == "true")
                            {
                                // Bill_Check may set NewPrintID through ref, and the block below
                                // then switches printing to that bill.
                                XHSoftware.User_ChangeClass.Bill_Check(context, BillName, M_TableName, D_TableName, Bill_TypeID, PrintID, true, ref NewPrintID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An audit failure is reported without stopping the method, so printing
                        // still runs with whatever IDs are current.
                        Highway.FunctionSet.MessgeError(context, ex, "", "单据审核异常", BillName);
                    }
                }
                // Printing runs only when the automatic audit dialog was not started.
                if (!UserBillCheckResult)
                {
                    //手输单据名称操作定位到新单据
                    if (NewPrintID != "")
                    {
                        // Redirects to the bill named by the manual audit, and SeedID is rebuilt
                        // so the PC print uses the new ID.
                        PrintID = NewPrintID;
                        SeedID = Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }


                    //打印
                    if (User_Privilege.IsPrint && !Highway.CommonVariable.System_IsPDA)
                    {
                        try
                        {
                            // With automatic printing, the print dialog takes over and the
                            // completion message is suppressed.
                            if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Print_IsAuto", "").ToString() == "true")
                            {
                                IsShowMessage = false;
                                RunOnUiThread(delegate { ServicePrintDialogBarShow(context, SeedID, NewOrder); });
                            }
                            //主动打印
                            else if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Print_IsManual", "").ToString() == "true")
                            {
                                //判断单据是否根据单据类型设置模板打印
                                bool Print_IsDef = true;
                                // Print_IsDef starts true. If the call sets it to false through
                                // ref, the default print just below is skipped.
                                XHSoftware.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref Print_IsDef);
                                if (Print_IsDef)
                                {
                                    // SeedID is passed as the key value for both the master ID
                                    // column and the detail link column.
                                    Highway.FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A PC print failure is reported, and Bluetooth printing below is
                            // still tried.
                            Highway.FunctionSet.MessgeError(context, ex, "", "单据打印异常", BillName);
                        }
                    }

                    //蓝牙打印
                    if (User_Privilege.IsPrint)
                    {
                        try
                        {
                            // Unlike the PC print, Bluetooth printing has no PDA check, and the
                            // automatic dialog receives the raw PrintID rather than SeedID.
                            if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_BluePrint_IsAuto", "").ToString() == "true")
                            {
                                IsShowMessage = false;
                                RunOnUiThread(delegate { ServiceBluePrintDialogBarShow(context, PrintID, NewOrder); });
                            }
                            //主动蓝牙打印
                            else if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_BluePrint_IsManual", "").ToString() == "true")
                            {
                                //打印
                                DataTable M_SqlTable = new DataTable();
                                // Both tables start empty. On a non-PDA device with an empty
                                // SeedID, neither query runs and Bluetooth_Bill_Print receives the
                                // empty tables.
                                DataTable D_SqlTable = new DataTable();
                                // On a PDA both tables come from local SQLite and are keyed by the
                                // M_Main_ID field rather than by PrintID.
                                if (Highway.CommonVariable.System_IsPDA)
                                {
                                    string M_SqlTable_Name = M_SqlRow["TABLE_NAME"].ToString();
                                    string D_SqlTable_Name = D_SqlRow["TABLE_NAME"].ToString();

                                    // A blank TABLE_NAME in M_SqlRow or D_SqlRow falls back to the
                                    // bracketed M_TableName_CE or D_TableName_CE name.
                                    if (string.IsNullOrWhiteSpace(M_SqlTable_Name)) M_SqlTable_Name = "[" + M_TableName_CE + "]";
                                    if (string.IsNullOrWhiteSpace(D_SqlTable_Name)) D_SqlTable_Name = "[" + D_TableName_CE + "]";

                                    string M_Sql = "SELECT * FROM " + M_SqlTable_Name + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    string D_Sql = "SELECT * FROM " + D_SqlTable_Name + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                    M_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, M_Sql, false, "", 60);
                                    D_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, D_Sql, false, "", 60);
                                }
                                else if (SeedID != "")
                                {
                                    // On a non-PDA device, master and detail are first read from
                                    // SQL Server by PrintID. The detail query matches PrintID
                                    // against D_M_ID_ColumnName.
                                    string M_Sql = "SELECT * FROM " + M_SqlRow["TABLE_NAME"].ToString() + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                    //非自增
                                    string D_Sql = "SELECT * FROM " + D_SqlRow["TABLE_NAME"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                                    M_SqlTable = Highway.FunctionSet.SqlServer_ExecuteFill(context, null, M_Sql, false);
                                    D_SqlTable = Highway.FunctionSet.SqlServer_ExecuteFill(context, null, D_Sql, false);

                                    // If either server read returns null, both tables are read
                                    // again from local SQLite by M_Main_ID, as in the PDA branch.
                                    if (M_SqlTable == null || D_SqlTable == null)
                                    {
                                        string M_SqlTable_Name = M_SqlRow["TABLE_NAME"].ToString();
                                        string D_SqlTable_Name = D_SqlRow["TABLE_NAME"].ToString();

                                        if (string.IsNullOrWhiteSpace(M_SqlTable_Name)) M_SqlTable_Name = "[" + M_TableName_CE + "]";
                                        if (string.IsNullOrWhiteSpace(D_SqlTable_Name)) D_SqlTable_Name = "[" + D_TableName_CE + "]";

                                        M_Sql = "SELECT * FROM " + M_SqlTable_Name + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        D_Sql = "SELECT * FROM " + D_SqlTable_Name + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                        M_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, M_Sql, false, "", 60);
                                        D_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, D_Sql, false, "", 60);
                                    }
                                }
                                //蓝牙打印
                                Highway.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_SqlTable, D_SqlTable, D_GoodsID_ColumnName, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            // A Bluetooth print failure is reported without stopping the reset
                            // below.
                            Highway.FunctionSet.MessgeError(context, ex, "", "蓝牙打印异常", BillName);
                        }
                    }
                }

                //保存完成提示
                if (!Highway.CommonVariable.System_IsPDA)
                {
                    // Appears only when no automatic dialog took over and SeedID is non-empty.
                    // Non-PDA and PDA devices show different wording.
                    if (IsShowMessage && SeedID != "") Highway.FunctionSet.MessgeError(context, null, "保存完成", "", "");
                }
                else
                {
                    if (IsShowMessage && SeedID != "") Highway.FunctionSet.MessgeError(context, null, "保存成功", "", "");
                }
                //恢复初始化
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    // Off the main thread, the whole interface reset is posted to the UI thread.
                    RunOnUiThread(delegate { Clear_Bill_Interface(); });
                }
                else
                {
                    // On the main thread, the detail values, the detail UI and the master controls
                    // are cleared directly, in that order.
                    Clear_D_CtrlListText_Value(false);
                    Clear_D_CtrlListText_UI(false);
                    Clear_M_CtrlListText(false);
                }

                // The save dialog closes only after the reset has been run or posted.
                RunOnUiThread(delegate { Save_Dialog(this, false); });
            }
            catch (Exception ex)
            {
                // Reached only by errors outside the inner try blocks, such as a bad cast or a
                // failing reset. The dialog close is posted before the error report.
                RunOnUiThread(delegate { Save_Dialog(this, false); });
                RunOnUiThread(delegate { ErrorException(ex); });
            }
        }

        /// <summary>
        /// 保存完成(打印、蓝牙打印PC服务器)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Print_Bill_PC(Context context, bool IsShowMessage, string SeedID, string NewOrder)
        {
            // Repeats the PC print branch of SaveComplete using the SeedID it is given. It skips
            // the audit, the ID switch, the completion message and the reset.
            try
            {
                //打印
                if (User_Privilege.IsPrint && !Highway.CommonVariable.System_IsPDA)
                {
                    try
                    {
                        // Same exact-"true" test on the per-bill automatic print setting.
                        if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Print_IsAuto", "").ToString() == "true")
                        {
                            IsShowMessage = false;
                            RunOnUiThread(delegate { ServicePrintDialogBarShow(context, SeedID, NewOrder); });
                        }
                        //主动打印
                        else if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_Print_IsManual", "").ToString() == "true")
                        {
                            //判断单据是否根据单据类型设置模板打印
                            bool Print_IsDef = true;
                            // Print_IsDef follows the same ref rule as in SaveComplete: false
                            // skips the default PC print.
                            XHSoftware.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref Print_IsDef);
                            if (Print_IsDef)
                            {
                                Highway.FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Print failures are reported here. Anything escaping this handler reaches
                        // the empty outer catch and is dropped without a report.
                        Highway.FunctionSet.MessgeError(context, ex, "", "单据打印异常", BillName);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存完成(打印、蓝牙打印自营)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Print_Bill_PDA(Context context, bool IsShowMessage, string PrintID, string NewOrder)
        {
            //打印
            if (User_Privilege.IsPrint)
            {
                // Repeats the Bluetooth print branch of SaveComplete with no audit, message or
                // reset. The privilege check is the only gate.
                try
                {
                    if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_BluePrint_IsAuto", "").ToString() == "true")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(delegate { ServiceBluePrintDialogBarShow(context, PrintID, NewOrder); });
                    }
                    //主动蓝牙打印
                    else if (Highway.FunctionSet.ReadLoginSetValue(context, BillName + "_BluePrint_IsManual", "").ToString() == "true")
                    {
                        //打印
                        DataTable M_SqlTable = new DataTable();
                        DataTable D_SqlTable = new DataTable();
                        // On a PDA, the bill is read from local SQLite by M_Main_ID, ignoring
                        // PrintID.
                        if (Highway.CommonVariable.System_IsPDA)
                        {
                            string M_SqlTable_Name = M_SqlRow["TABLE_NAME"].ToString();
                            string D_SqlTable_Name = D_SqlRow["TABLE_NAME"].ToString();

                            if (string.IsNullOrWhiteSpace(M_SqlTable_Name)) M_SqlTable_Name = "[" + M_TableName_CE + "]";
                            if (string.IsNullOrWhiteSpace(D_SqlTable_Name)) D_SqlTable_Name = "[" + D_TableName_CE + "]";

                            string M_Sql = "SELECT * FROM " + M_SqlTable_Name + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string D_Sql = "SELECT * FROM " + D_SqlTable_Name + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                            M_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, M_Sql, false, "", 60);
                            D_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, D_Sql, false, "", 60);
                        }
                        else
                        {
                            // Unlike SaveComplete, this branch has no empty-SeedID guard. The
                            // server query always runs with PrintID, and a null result falls back
                            // to SQLite by M_Main_ID.
                            string M_Sql = "SELECT * FROM " + M_SqlRow["TABLE_NAME"].ToString() + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                            //非自增
                            string D_Sql = "SELECT * FROM " + D_SqlRow["TABLE_NAME"].ToString() + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                            M_SqlTable = Highway.FunctionSet.SqlServer_ExecuteFill(context, null, M_Sql, false);
                            D_SqlTable = Highway.FunctionSet.SqlServer_ExecuteFill(context, null, D_Sql, false);

                            if (M_SqlTable == null || D_SqlTable == null)
                            {
                                string M_SqlTable_Name = M_SqlRow["TABLE_NAME"].ToString();
                                string D_SqlTable_Name = D_SqlRow["TABLE_NAME"].ToString();

                                if (string.IsNullOrWhiteSpace(M_SqlTable_Name)) M_SqlTable_Name = "[" + M_TableName_CE + "]";
                                if (string.IsNullOrWhiteSpace(D_SqlTable_Name)) D_SqlTable_Name = "[" + D_TableName_CE + "]";

                                M_Sql = "SELECT * FROM " + M_SqlTable_Name + " WHERE " + M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                D_Sql = "SELECT * FROM " + D_SqlTable_Name + " WHERE " + D_M_ID_ColumnName + " = " + Highway.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                M_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, M_Sql, false, "", 60);
                                D_SqlTable = Highway.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.CustomerConnect, D_Sql, false, "", 60);
                            }
                        }
                        //蓝牙打印
                        Highway.FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_SqlTable, D_SqlTable, D_GoodsID_ColumnName, "");
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported and never rethrown to the caller.
                    Highway.FunctionSet.MessgeError(context, ex, "", "蓝牙打印异常", BillName);
                }
            }
        }

        /// <summary>
        /// 保存取消
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SaveCancel(params object[] sender)
        {
            // Stays null when sender is empty, so any error report receives a null context.
            Context context = null;
            try
            {
                if (sender.Length > 0) context = (Context)sender[0];
                // Positions 1 and 2 are cast and discarded. A value that is not a string still
                // throws into the catch below.
                if (sender.Length > 1) _ = (string)sender[1];
                if (sender.Length > 2) _ = (string)sender[2];
                Exception ex = null;
                // Position 3 optionally carries the exception that made the save fail.
                if (sender.Length > 3) ex = (Exception)sender[3];

                // The service progress bar is dismissed before any error is handled.
                RunOnUiThread(delegate { ServiceDialogBarDismiss(); });

                if (ex != null)
                {
                    // Rethrown wrapped, so the catch below posts the dialog close first and the
                    // error report second.
                    throw new Exception(ex.Message, ex);
                }

                // With no exception passed in, only the save dialog is closed and no message is
                // shown.
                RunOnUiThread(delegate { Save_Dialog(this, false); });
            }
            catch (Exception ex2)
            {
                RunOnUiThread(delegate { Save_Dialog(this, false); });
                RunOnUiThread(delegate { ErrorException(ex2); });
            }
        }


        #endregion


        #endregion



        #region 控件事件

        /// <summary>
        /// 数量标签单击事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GoodsNumber_LableOnClick(object sender, EventArgs e)
        {
            try
            {
                // With no checkHandler set, the click does nothing. Any exception from the handler
                // is swallowed.
                if (checkHandler != null)
                {
                    checkHandler.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
