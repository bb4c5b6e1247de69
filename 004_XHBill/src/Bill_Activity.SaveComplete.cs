/*
 * Runs the follow-up work after a bill has been saved. It reads the context, the printed bill ID
 * and the returned order number from the sender array and shows the loading dialog. It then
 * optionally approves, prints and reports the bill, and resets the screen for a new order.
 * Approval is attempted only off the PDA; when approval asks through a dialog, printing here is
 * skipped and the dialog listener takes over. Two independent print blocks read master and detail
 * data from SQL Server or local SQLite, falling back to SQLite when a server query returns null.
 * IsShowMessage records whether a dialog was raised, so the plain completion notice is not stacked
 * on it.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Activity : Android.App.Activity
    {
        #region 2.保存完成_SaveComplete

        /// <summary>
        /// 保存完成
        /// </summary>
        /// <param name="sender">新建上下文,打印单据编号,回传单据单号(上下级都关联才传值)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SaveComplete(params object[] sender)
        {
            //1.获取上下文和单据编号
            Context context = null;
            // Everything below runs inside one try; any uncaught failure, including a wrong-typed
            // sender element, ends in the outer catch, which dismisses the loading dialog and
            // reports the error.
            try
            {
                // Arguments are positional and optional: a missing element keeps its default, so
                // context stays null and PrintID and NewOrder stay empty. For example sender =
                // {ctx, "123"} gives PrintID "123" and NewOrder "".
                if (sender.Length > 0) { context = (Context)sender[0]; }

                //2.获取打印单号
                String PrintID = "";
                if (sender.Length > 1) { PrintID = (String)sender[1]; }

                //3.获取回传单据单号
                String NewOrder = "";
                // NewOrder is only handed on to the approval dialog listener and to PC printing;
                // nothing else in this method reads it.
                if (sender.Length > 2) { NewOrder = (String)sender[2]; }

                //4.是否显示提示框定义变量
                Boolean IsShowMessage = true;

                //5.操作完成显示线程滚动等待中
                RunOnUiThread(delegate () {
                    //5.1.保存中,请稍候,如长时间无反应...(背景,图片放中间，文字放下边)
                    listfileActivity.ProgressDialog_Loading.Show();
                });

                //6.1.获取主单ID号
                String SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                //7.是否审核
                Boolean IsCheck_Bill = false;
                // Filled by reference by the direct approval call; a non-empty value later
                // replaces PrintID for all printing.
                String strSql_CheckErr = "";
                // On a PDA this block is skipped, so IsCheck_Bill stays false and strSql_CheckErr
                // stays empty, and the printing section is always entered.
                if (!CommonVariable.System_IsPDA)
                {
                    //7.1.获取用户单据审核权限
                    try
                    {
                        // The approval step is shown only if the user holds the general approval
                        // privilege. When User_Change is set, it must also allow approval for this
                        // bill.
                        Boolean IsShow = true;
                        if (!User_Privilege.IsBill_Check) { IsShow = false; }
                        else
                        {
                            if (User_Change != null)
                            {
                                if (!User_Change.IsBill_Check_Jurisdiction(context, BillName)) { IsShow = false; }
                            }
                        }

                        if (IsShow)
                        {
                            //7.2.审核确认框
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsCheck_Dialog", "").ToString() == "是")
                            {
                                // Marking the bill as being approved skips the whole printing
                                // section below and suppresses the completion notice; what follows
                                // the user's answer is left to DialogListener code 0, which
                                // receives the context, PrintID and NewOrder.
                                IsCheck_Bill = true;
                                IsShowMessage = false;
                                RunOnUiThread(delegate ()
                                {
                                    // Both buttons are given listeners built with identical
                                    // arguments.
                                    new AlertDialog.Builder(context).SetIcon(Resource.Drawable.info).SetMessage("否".PromptText()).
                                        SetPositiveButton("是".PromptText(), new DialogListener(0, this, context, PrintID, NewOrder)).
                                        SetNegativeButton("否".PromptText(), new DialogListener(0, this, context, PrintID, NewOrder)).Show();
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsCheck", "").ToString() == "是")
                            {
                                //7.3.直接审核操作
                                User_ChangeClass.Bill_Check(context, BillName, M_TableName, D_TableName,
                                        Bill_TypeID, PrintID, true, ref strSql_CheckErr);
                            }
                        }
                    }
                    catch (Exception Error)
                    {
                        // An approval failure is reported here without leaving the method, so
                        // printing and the new-order reset still run.
                        FunctionSet.MessgeError(context, Error, "", "审核操作失败！", BillName, true);
                    }
                }

                //7.4.操作成功,如审核报错,如审核成功,不再回传出去
                if (!IsCheck_Bill)
                {
                    //7.4.1.如果审核失败,要回传退回审核的新单号
                    if (strSql_CheckErr != "")
                    {
                        // The string returned by approval becomes the ID used by every print query
                        // below, and SeedID is rebuilt from it so the SeedID emptiness checks and
                        // PC printing follow the new ID.
                        PrintID = strSql_CheckErr;
                        SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }

                    //7.4.2.是否打印
                    if (User_Privilege.IsPrint)
                    {
                        //7.4.2.1.通过蓝牙打印单据(终端打印或者电脑端打印获取数据出问题,走蓝牙预览接口)
                        if ((CommonVariable.System_IsPDA && IsPC_BillPrint && FunctionSet.ReadFileTxt(this, "Interface_Print_Info", "", "").ToString() != "IP连接打印机") == false)
                        {
                            // This print block runs unless all three hold: the device is a PDA,
                            // bills print through the PC, and the print interface is not
                            // "IP连接打印机". For example a PDA with PC printing and that interface
                            // makes the inner && false, so == false is true and the block runs.
                            try
                            {
                                //7.4.2.1.1.显示单据预览(选择模块分配)
                                if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsPrint_AutoPrint", "").ToString() == "是")
                                {
                                    // A prompt counts as a message, so the plain completion notice
                                    // is suppressed; the printing itself happens in DialogListener
                                    // code 8 for PC printing or code 15 for Bluetooth.
                                    IsShowMessage = false;

                                    //7.4.2.1.2.显示页面打印
                                    if (IsPC_BillPrint)
                                    {
                                        RunOnUiThread(delegate ()
                                        {
                                            //6.4.4.打印按钮
                                            new AlertDialog.Builder(context).SetIcon(Resource.Drawable.info).SetMessage(String.Format("是否要打印{0}？", BillName)).
                                                SetPositiveButton("打印", new DialogListener(8, this)).
                                                SetNegativeButton("取消", new DialogListener(8, this)).Show();
                                        });
                                    }
                                    else
                                    {
                                        RunOnUiThread(delegate ()
                                        {
                                            //6.5.10.蓝牙打印小票
                                            new AlertDialog.Builder(context).SetIcon(Resource.Drawable.info).SetMessage(String.Format("是否要打印{0}？", BillName)).
                                                SetPositiveButton("打印", new DialogListener(15, this)).
                                                SetNegativeButton("取消", new DialogListener(15, this)).Show();
                                        });
                                    }
                                }
                                else if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsPrint_Direct", "").ToString() == "是")
                                {
                                    //7.4.3.2.1.显示页面打印
                                    if (IsPC_BillPrint)
                                    {
                                        //IP连接打印机直接打印
                                        if (FunctionSet.ReadFileTxt(this, "Interface_Print_Info", "", "").ToString() == "IP连接打印机")
                                        {
                                            // A network print failure is caught here, so it is
                                            // reported as a network print error rather than
                                            // falling into the general print-failure catch.
                                            try
                                            {
                                                DataTable Print_M = new DataTable();
                                                DataTable Print_D = new DataTable();
                                                // PDA devices, or when IsCheck_IsPDA is set, read
                                                // print data from local SQLite with Sqlite_PrintSql;
                                                // others query SQL Server with Select_SqlStr. Both
                                                // filter master rows by M_ID_ColumnName and detail
                                                // rows by D_M_ID_ColumnName against PrintID
                                                // formatted by SetSqliteValue.
                                                if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                                                {
                                                    String strM = M_SqlRow["Sqlite_PrintSql"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                                    String strD = D_SqlRow["Sqlite_PrintSql"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                                    Print_M = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.None, strM, false, "", 60, false, true);
                                                    Print_D = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.None, strD, false, "", 60, false, true);
                                                }
                                                else
                                                {
                                                    String strM = M_SqlRow["Select_SqlStr"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                                    String strD = D_SqlRow["Select_SqlStr"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                                    Print_M = FunctionSet.SqlServer_ExecuteFill(this, null, strM, true, "", 60, false);
                                                    Print_D = FunctionSet.SqlServer_ExecuteFill(this, null, strD, true, "", 60, false);
                                                }
                                                FunctionSet.Socket_Print(this, BillName, Print_M, Print_D, "是");
                                            }
                                            catch (Exception Error)
                                            {
                                                FunctionSet.MessgeError(this, Error, "", "", BillName + "网络打印失败!", true);
                                            }
                                        }
                                        else
                                        {
                                            //电脑端打印
                                            Boolean IsDefaultPrint = true;
                                            // The customised hook may clear IsDefaultPrint by
                                            // reference to take over PC printing; the default
                                            // Andriod_To_PC_Print runs only if it stays true.
                                            // SeedID serves as the key for both master and detail.
                                            User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDefaultPrint);
                                            if (IsDefaultPrint)
                                            {
                                                FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The tables start empty rather than null, so if no query
                                        // below runs they reach the printer as empty tables.
                                        DataTable Print_M = new DataTable();
                                        DataTable Print_D = new DataTable();
                                        //通过蓝牙打印小票
                                        if (CommonVariable.System_IsPDA)
                                        {
                                            // The PDA path always uses local SQLite; a blank
                                            // Sqlite_PrintSql falls back to selecting every column
                                            // of M_TableName_CE or D_TableName_CE.
                                            String strM = M_SqlRow["Sqlite_PrintSql"].ToString();
                                            String strD = D_SqlRow["Sqlite_PrintSql"].ToString();
                                            if (String.IsNullOrWhiteSpace(strM))
                                            {
                                                strM = "select * from " + M_TableName_CE + " ";
                                            }
                                            if (String.IsNullOrWhiteSpace(strD))
                                            {
                                                strD = "select * from " + D_TableName_CE + " ";
                                            }
                                            // Unlike the server path, local queries filter by
                                            // M_Main_ID rather than PrintID.
                                            String strM_Sql = " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                            String strD_Sql = " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                            Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strM + strM_Sql, false, "", 60, false, true);
                                            Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strD + strD_Sql, false, "", 60, false, true);
                                        }
                                        else
                                        {
                                            // With an empty SeedID no query runs and
                                            // Bluetooth_Bill_Print below receives the two empty
                                            // tables.
                                            if (SeedID != "")
                                            {
                                                String strM = M_SqlRow["Select_SqlStr"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                                String strD = D_SqlRow["Select_SqlStr"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                                Print_M = FunctionSet.SqlServer_ExecuteFill(context, null, strM, false, "", 60, false);
                                                Print_D = FunctionSet.SqlServer_ExecuteFill(context, null, strD, false, "", 60, false);
                                                //数据库连接有问题
                                                if (Print_M == null || Print_D == null)
                                                {
                                                    // A null result from either server query is treated
                                                    // as a connection problem, and both tables are then
                                                    // re-read from local SQLite by M_Main_ID, even if
                                                    // only one query failed.
                                                    String strM2 = M_SqlRow["Sqlite_PrintSql"].ToString();
                                                    String strD2 = D_SqlRow["Sqlite_PrintSql"].ToString();
                                                    if (String.IsNullOrWhiteSpace(strM2))
                                                    {
                                                        strM2 = "select * from " + M_TableName_CE + " ";
                                                    }
                                                    if (String.IsNullOrWhiteSpace(strD2))
                                                    {
                                                        strD2 = "select * from " + D_TableName_CE + " ";
                                                    }
                                                    String strM_Sql = " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                                    String strD_Sql = " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                                    Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strM2 + strM_Sql, false, "", 60, false, true);
                                                    Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strD2 + strD_Sql, false, "", 60, false, true);
                                                }
                                            }
                                        }
                                        // This print runs on the current thread, whereas the
                                        // Bluetooth print in the next block is posted with
                                        // RunOnUiThread.
                                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, Print_M, Print_D, D_GoodsID_ColumnName, PC_Print_BtnText);
                                    }
                                }
                            }
                            catch (Exception Error)
                            {
                                // Any other print failure is reported here and the method carries
                                // on with the Bluetooth block and completion.
                                FunctionSet.MessgeError(context, Error, "", "打印失败!", BillName, true);
                            }
                        }
                    }

                    //7.4.3.蓝牙打印
                    if (User_Privilege.IsPrint)
                    {
                        // This Bluetooth block does not depend on the one above or its PDA/PC
                        // condition; both can run for the same save when their settings are
                        // enabled.
                        try
                        {
                            // Auto print only asks; the printing is left to DialogListener code
                            // 15, the same code the Bluetooth prompt above uses.
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsBluetooth_AutoPrint", "").ToString() == "是")
                            {
                                IsShowMessage = false;
                                RunOnUiThread(delegate ()
                                {
                                    new AlertDialog.Builder(context).SetIcon(Resource.Drawable.info).SetMessage(String.Format("是否要打印{0}？", BillName)).
                                        SetPositiveButton("打印", new DialogListener(15, this)).
                                        SetNegativeButton("取消", new DialogListener(15, this)).Show();
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "_IsBluetooth_Direct", "").ToString() == "是")
                            {
                                // As above, the tables start empty, so a non-PDA save with an
                                // empty SeedID prints empty tables.
                                DataTable Print_M = new DataTable();
                                DataTable Print_D = new DataTable();
                                if (CommonVariable.System_IsPDA)
                                {
                                    String strM = M_SqlRow["Sqlite_PrintSql"].ToString();
                                    String strD = D_SqlRow["Sqlite_PrintSql"].ToString();
                                    if (String.IsNullOrWhiteSpace(strM))
                                    {
                                        strM = "select * from " + M_TableName_CE + " ";
                                    }
                                    if (String.IsNullOrWhiteSpace(strD))
                                    {
                                        strD = "select * from " + D_TableName_CE + " ";
                                    }
                                    // The full statements are built here, whereas the block above
                                    // appends the where clause when executing; both filter local
                                    // rows by M_Main_ID.
                                    String strM_Sql = strM + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    String strD_Sql = strD + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strM_Sql, false, "", 60, false, true);
                                    Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strD_Sql, false, "", 60, false, true);
                                }
                                else if (SeedID != "")
                                {
                                    String strM = M_SqlRow["Select_SqlStr"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                    String strD = D_SqlRow["Select_SqlStr"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                    // The customised hook receives both server queries by
                                    // reference and may rewrite them for this bill and PrintID
                                    // before they run.
                                    User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this, BillName, ref strM, ref strD, PrintID);
                                    Print_M = FunctionSet.SqlServer_ExecuteFill(context, null, strM, false, "", 60, false);
                                    Print_D = FunctionSet.SqlServer_ExecuteFill(context, null, strD, false, "", 60, false);
                                    //数据库连接有问题
                                    if (Print_M == null || Print_D == null)
                                    {
                                        // Same fallback as above: if either server result is null,
                                        // both tables come from local SQLite filtered by
                                        // M_Main_ID.
                                        String strM2 = M_SqlRow["Sqlite_PrintSql"].ToString();
                                        String strD2 = D_SqlRow["Sqlite_PrintSql"].ToString();
                                        if (String.IsNullOrWhiteSpace(strM2))
                                        {
                                            strM2 = "select * from " + M_TableName_CE + " ";
                                        }
                                        if (String.IsNullOrWhiteSpace(strD2))
                                        {
                                            strD2 = "select * from " + D_TableName_CE + " ";
                                        }
                                        strM = strM2 + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        strD = strD2 + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        Print_M = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strM, false, "", 60, false, true);
                                        Print_D = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.None, strD, false, "", 60, false, true);
                                    }
                                    else
                                    {
                                        //从单的Sqlite_PrintSql为空时需要重新取值
                                        if (Print_M.Rows.Count > 0 && Print_D.Rows.Count == 0)
                                        {
                                            // When the server finds the master row but no detail
                                            // rows, the detail is re-read from the server with the
                                            // ReferenceGoodsID_Sqlite query if that query is
                                            // non-empty; otherwise the empty detail table is
                                            // printed.
                                            String strD_GoodsID = D_SqlRow["ReferenceGoodsID_Sqlite"].ToString();
                                            if (strD_GoodsID != "")
                                            {
                                                strD = strD_GoodsID + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                                Print_D = FunctionSet.SqlServer_ExecuteFill(context, null, strD, false, "", 60, false);
                                            }
                                        }
                                    }
                                }
                                // The delegate captures Print_M and Print_D, so the tables
                                // assigned above are the ones printed once the UI thread runs it.
                                RunOnUiThread(delegate ()
                                {
                                    FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, Print_M, Print_D, D_GoodsID_ColumnName, PC_Print_BtnText);
                                });
                            }
                        }
                        catch (Exception Error)
                        {
                            // Bluetooth failures are reported on their own and do not stop the
                            // completion notice or the new-order reset.
                            FunctionSet.MessgeError(context, Error, "", "蓝牙打印失败!", BillName, true);
                        }
                    }
                }

                //A1.1.保存完成
                if (!CommonVariable.System_IsPDA)
                {
                    // The completion notice appears only when no approval or print dialog was
                    // raised and SeedID is non-empty; the PDA branch differs only in its wording.
                    if (IsShowMessage && SeedID != "")
                    {
                        //A1.1.1.询问框
                        FunctionSet.MessgeError(context, null, "单据保存完成!", "", "", true);
                    }
                }
                else
                {
                    if (IsShowMessage && SeedID != "")
                    {
                        //A1.1.1.询问框
                        FunctionSet.MessgeError(context, null, "保存完成!", "", "", true);
                    }
                }

                //A1.2.新建按钮按下(主线程)
                if (Android.OS.Looper.MyLooper() != Android.OS.Looper.MainLooper)
                {
                    // The reset is kept on the main thread: from a worker thread it is posted to
                    // the UI thread, while on the main thread it runs at once, before the dismiss
                    // below is queued.
                    RunOnUiThread(delegate () { Enter_NewOrderBill(); });
                }
                else
                {
                    Enter_NewOrderBill();
                }

                //A1.3.隐藏进度条
                RunOnUiThread(delegate () { listfileActivity.ProgressDialog_Loading.Dismiss(); });
            }
            catch (Exception Error)
            {
                // On failure the loading dialog is dismissed and the error shown on the UI thread;
                // context is still null here if sender was empty or the first element failed to
                // cast.
                RunOnUiThread(delegate ()
                {
                    listfileActivity.ProgressDialog_Loading.Dismiss();
                    FunctionSet.MessgeError(context, Error, "", "保存完成,操作意外出错!", BillName, true);
                });
            }
        }

        #endregion

    }
}
