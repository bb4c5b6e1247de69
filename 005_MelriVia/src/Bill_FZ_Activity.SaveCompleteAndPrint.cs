/*
 * Finishes the work after a bill is saved or a save is cancelled. SaveComplete and SaveCancel take
 * their inputs as positional object arrays. After a save, SaveComplete may run a confirm or check
 * step, then PC remote printing and then Bluetooth printing. Each step is gated by privileges and
 * by per-bill login settings that must equal "是". It then shows a success message and opens a new
 * bill. Print_Bill_PC and Print_Bill_PDA repeat the two print sections as standalone methods, and
 * every dialog or page change goes through RunOnUiThread so callers can run off the UI thread.
 */
using System.Data;
using Android.App;
using Android.OS;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// sender[0] is the context, sender[1] the saved bill's ID and sender[2] the new order
        /// number. A cast failure or any unhandled exception lands in the outer catch, which queues
        /// UpdateBillAgain and ShowSaveError instead of the remaining steps.
        /// </summary>
        protected virtual void SaveComplete(params object[] sender)
        {
            Android.Content.Context context = null;
            try
            {
                // Each argument is optional by position. For example, a one-element array gives a
                // context, and PrintID and NewOrder stay "". If the array is empty, the null
                // context is handed to every helper below.
                if (sender.Length > 0) context = (Android.Content.Context)sender[0];
                string PrintID = "";
                if (sender.Length > 1) PrintID = (string)(sender[1]);
                string NewOrder = "";
                if (sender.Length > 2) NewOrder = (string)(sender[2]);
                bool IsShowMessage = true;
                // RunOnUiThread runs the action at once when already on the UI thread and
                // otherwise queues it, so the progress display may appear after the code below has
                // started.
                RunOnUiThread(() =>
                {
                    ShowSaveProgress();
                });

                ////////////////////////////通用代码///////////////////////////
                string SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                // SeedID is PrintID formatted by SetSqliteValue for M_ID_ColumnType, and it is
                // what the PC print receives. CheckPrintID is filled only by Bill_Check.
                // IsBlueReturn, once set, skips both print sections below.
                string CheckPrintID = "";
                bool IsBlueReturn = false;
                // 是否启用蓝字返回确认
                if (!CommonVariable.System_IsPDA)
                {
                    #region 处理蓝字返回确认
                    try
                    {
                        // Check ends false when the user lacks IsBill_Check, or when a
                        // billExtension exists and denies jurisdiction for this bill; with no
                        // billExtension the privilege alone decides.
                        bool Check = true;
                        if (!User_Privilege.IsBill_Check)
                        {
                            Check = false;
                        }
                        else
                        {
                            if (billExtension != null)
                            {
                                if (!billExtension.IsBill_Check_Jurisdiction(context, this.BillName))
                                {
                                    Check = false;
                                }
                            }
                        }
                        // Settings are keyed by BillName plus a control suffix and compared with
                        // the literal "是", so any other value, including the "" default, counts as
                        // off. With zhxs on, the confirm dialog replaces the success message and
                        // the print sections.
                        if (Check &&
                            FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_zhxs, "").ToString() == "是")       // 跳过显示
                        {
                            IsShowMessage = false;
                            IsBlueReturn = true;
                            RunOnUiThread(() =>
                            {
                                ShowPrintConfirm(PrintID, NewOrder);
                            });
                        }
                        else if (Check &&
                            FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_hxqr, "").ToString() == "是")          // 配置同步
                        {
                            // Bill_Check may hand back a different bill number through the ref
                            // CheckPrintID, which later replaces PrintID and SeedID.
                            XH_Bill.User_ChangeClass.Bill_Check(context, BillName, M_TableName, D_TableName,
                                Bill_TypeID, PrintID, true, ref CheckPrintID);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure here is reported but does not stop the method: printing, the
                        // message and the new bill still follow.
                        FunctionSet.MessgeError(context, ex, "", "配置同步方法异常!", BillName, true);
                    }
                    #endregion
                }
                if (!IsBlueReturn)
                {
                    // 修改状态下成功后单返回单号显示在单号框，新增状态下返回的是打印成功后的单号
                    if (CheckPrintID != "")
                    {
                        // SeedID is recomputed from the new number so the PC print and the message
                        // check use the checked bill, not the one passed in.
                        PrintID = CheckPrintID;
                        SeedID = FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                    }

                    #region 电脑同步打印
                    // PC remote printing is never attempted on a PDA. With zhxs on, the user
                    // chooses a printer in a dialog; otherwise the pcdy setting decides whether to
                    // print directly.
                    if (User_Privilege.IsPrint && !CommonVariable.System_IsPDA)                                    // 是否有权限打印
                    {
                        try
                        {
                            if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_zhxs, "").ToString() == "是")       // 跳过显示
                            {
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    ShowPrinterSelect(SeedID, NewOrder);
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_pcdy, "").ToString() == "是")          // 跳的打印
                            {
                                //是否存在默认的打印机
                                bool IsDefPrint = true;
                                // IsDefPrint starts true and is passed by ref, so the print below
                                // is skipped only when this call sets it to false.
                                XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDefPrint);
                                if (IsDefPrint)
                                    FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            FunctionSet.MessgeError(context, ex, "", "电脑远程打印异常!", BillName, true);
                        }
                    }
                    #endregion

                    #region 蓝牙打印
                    // Bluetooth printing applies on PDA and non-PDA devices alike. The zhxs
                    // setting is reread here independently of the PC section, so when it is on and
                    // no confirm dialog was shown, ShowRetryDialog is queued in addition to
                    // ShowPrinterSelect.
                    if (User_Privilege.IsPrint)                                    // 是否有权限打印
                    {
                        try
                        {
                            if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_zhxs, "").ToString() == "是")       // 跳过显示
                            {
                                IsShowMessage = false;
                                RunOnUiThread(() =>
                                {
                                    ShowRetryDialog(context, PrintID);
                                });
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_ytdy, "").ToString() == "是")          // 跳过打印
                            {
                                // Both tables start empty. On a non-PDA with an empty SeedID
                                // neither branch fills them, and Bluetooth_Bill_Print then
                                // receives two empty tables.
                                DataTable M_DT = new DataTable();
                                DataTable D_DT = new DataTable();
                                if (CommonVariable.System_IsPDA)                                        // 移动数据采集器上是Sqlite数据库
                                {
                                    // On a PDA the data comes from local SQLite connection Conn_0
                                    // and is filtered by M_Main_ID, not PrintID. A blank StrSQL
                                    // falls back to reading the whole _CE table.
                                    string M_Str = M_SqlRow["StrSQL"].ToString();
                                    string D_Str = D_SqlRow["StrSQL"].ToString();

                                    // 没有X初始化保存时,以 M_表名_CE
                                    if (string.IsNullOrWhiteSpace(M_Str)) M_Str = "select *  from " + M_TableName_CE + " ";
                                    if (string.IsNullOrWhiteSpace(D_Str)) D_Str = "select *  from " + D_TableName_CE + " ";

                                    // 必须要有“条件”
                                    string M_Sql = "select *  from (" + M_Str + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                    // Wrapping the base query as a subquery lets the ID filter
                                    // apply whatever it selects. For a blank D_Str the text
                                    // becomes "select *  from (select *  from <D_TableName_CE> )
                                    // where <D_M_ID_ColumnName> = <formatted M_Main_ID>", and the
                                    // master query is built the same way.
                                    string D_Sql = "select *  from (" + D_Str + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                                    M_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, M_Sql, false, "", 60, false, true);
                                    D_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, D_Sql, false, "", 60, false, true);
                                }
                                else if (SeedID != "")
                                {
                                    // Off a PDA the server queries filter by PrintID, which may
                                    // already be the number returned by Bill_Check.
                                    string M_Sql = "select *  from (" + M_SqlRow["StrSQL"].ToString() + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                                    string D_Sql = "select *  from (" + D_SqlRow["StrSQL"].ToString() + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                                    M_DT = FunctionSet.SqlServer_ExecuteFill(context, null, M_Sql, false, "", 60, false);
                                    D_DT = FunctionSet.SqlServer_ExecuteFill(context, null, D_Sql, false, "", 60, false);
                                    // If either server fill returns null, both tables are reloaded
                                    // from local SQLite by M_Main_ID, so master and detail rows
                                    // never mix the two sources.
                                    if (M_DT == null || D_DT == null)
                                    {                                                   // 待审批表数据
                                        string M_Str = M_SqlRow["StrSQL"].ToString();
                                        string D_Str = D_SqlRow["StrSQL"].ToString();
                                        // 没有X初始化保存时,以 M_表名_CE
                                        if (string.IsNullOrWhiteSpace(M_Str)) M_Str = "select *  from " + M_TableName_CE + " ";
                                        if (string.IsNullOrWhiteSpace(D_Str)) D_Str = "select *  from " + D_TableName_CE + " ";

                                        // 必须要有“条件”
                                        M_Sql = "select *  from (" + M_Str + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                        D_Sql = "select *  from (" + D_Str + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                        M_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, M_Sql, false, "", 60, false, true);
                                        D_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, D_Sql, false, "", 60, false, true);
                                    }
                                }

                                // Printing runs with whatever tables were loaded; no row count is
                                // checked first.
                                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_DT, D_DT, this.D_GoodsID_ColumnName, "");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Bluetooth errors are reported and swallowed, so execution still
                            // reaches the success message and the new bill.
                            FunctionSet.MessgeError(context, ex, "", "蓝牙打印异常!", BillName, true);
                        }
                    }
                    #endregion
                }

                #region 是否“保存成功，打印成功”进行提示
                if (!CommonVariable.System_IsPDA)
                {
                    // The message is skipped when a dialog path above cleared IsShowMessage or
                    // when SeedID is empty. MessgeError is used here with a null exception and the
                    // text as its third argument, and PDAs get the save-only wording.
                    if (IsShowMessage && SeedID != "")
                        FunctionSet.MessgeError(context, null, "保存成功，打印成功!", "", "", true);
                }
                else
                {
                    if (IsShowMessage && SeedID != "")
                        FunctionSet.MessgeError(context, null, "保存成功!", "", "", true);
                }
                #endregion

                //进入一张新的界面
                if (Looper.MyLooper() != Looper.MainLooper)
                {
                    // Off the main looper, the new bill is opened through EnterNewOrderBillOnUi on
                    // the UI thread; a thread without a looper gets null here, which also differs
                    // from MainLooper. On the main thread, Enter_NewOrderBill is called directly.
                    RunOnUiThread(() =>
                    {
                        EnterNewOrderBillOnUi();
                    });
                }
                else
                {
                    this.Enter_NewOrderBill();
                }
                // This is queued after the new-bill step from the same thread, so UpdateBillOnce
                // runs after the new bill has been opened.
                RunOnUiThread(() =>
                {
                    UpdateBillOnce(context);
                });
            }
            catch (System.Exception ex)
            {
                // UpdateBillAgain is queued ahead of the error display, and whatever followed the
                // failing step, such as the new bill, is skipped.
                RunOnUiThread(() =>
                {
                    UpdateBillAgain(context);
                });
                RunOnUiThread(() =>
                {
                    ShowSaveError(ex);
                });
            }
        }
        /// <summary>
        /// Repeats the PC remote-print section of SaveComplete for a given SeedID. It does nothing
        /// on a PDA or without IsPrint, and the outer catch discards anything the inner catch did
        /// not report.
        /// </summary>
        public void Print_Bill_PC(Android.Content.Context context, bool IsShowMessage, string SeedID, string NewOrder)
        {
            try
            {
                if (User_Privilege.IsPrint && !CommonVariable.System_IsPDA)                                    // 是否有权限打印
                {
                    try
                    {
                        // With zhxs on, the printer dialog takes over; only when it is off does
                        // the pcdy setting send the print directly.
                        if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_zhxs, "").ToString() == "是")       // 跳过显示
                        {
                            IsShowMessage = false;
                            RunOnUiThread(() =>
                            {
                                ShowPrinterSelect(SeedID, NewOrder);
                            });
                        }
                        else if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_pcdy, "").ToString() == "是")
                        {
                            //是否存在默认的打印机
                            bool IsDefPrint = true;
                            XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDefPrint);
                            // The direct print goes out only if Andriod_To_PC_Print_IsDef left
                            // IsDefPrint true.
                            if (IsDefPrint)
                                FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        FunctionSet.MessgeError(context, ex, "", "电脑远程打印异常!", BillName, true);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Repeats the Bluetooth section of SaveComplete. Its non-PDA branch has no SeedID check,
        /// so the server queries always run with the given PrintID. Failures inside the privilege
        /// check are reported, not rethrown.
        /// </summary>
        public void Print_Bill_PDA(Android.Content.Context context, bool IsShowMessage, string PrintID, string NewOrder)
        {
            if (User_Privilege.IsPrint)                                    // 是否有权限打印
            {
                try
                {
                    if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_zhxs, "").ToString() == "是")       // 跳过显示
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() =>
                        {
                            ShowRetryDialog(context, PrintID);
                        });
                    }
                    else if (FunctionSet.ReadLoginSetValue(context, this.BillName + Controls.ctlsfz_ytdy, "").ToString() == "是")
                    {
                        DataTable M_DT = new DataTable();
                        DataTable D_DT = new DataTable();
                        // PDAs read local SQLite by M_Main_ID with the _CE fallback, while other
                        // devices try the server by PrintID first.
                        if (CommonVariable.System_IsPDA)                                        // 移动数据采集器上是Sqlite数据库
                        {
                            string M_Str = M_SqlRow["StrSQL"].ToString();
                            string D_Str = D_SqlRow["StrSQL"].ToString();

                            // 没有X初始化保存时,以 M_表名_CE
                            if (string.IsNullOrWhiteSpace(M_Str)) M_Str = "select *  from " + M_TableName_CE + " ";
                            if (string.IsNullOrWhiteSpace(D_Str)) D_Str = "select *  from " + D_TableName_CE + " ";

                            // 必须要有“条件”
                            string M_Sql = "select *  from (" + M_Str + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                            string D_Sql = "select *  from (" + D_Str + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";

                            M_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, M_Sql, false, "", 60, false, true);
                            D_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, D_Sql, false, "", 60, false, true);
                        }
                        else
                        {
                            string M_Sql = "select *  from (" + M_SqlRow["StrSQL"].ToString() + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";
                            string D_Sql = "select *  from (" + D_SqlRow["StrSQL"].ToString() + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType) + "";

                            M_DT = FunctionSet.SqlServer_ExecuteFill(context, null, M_Sql, false, "", 60, false);
                            D_DT = FunctionSet.SqlServer_ExecuteFill(context, null, D_Sql, false, "", 60, false);
                            // A null from either server fill sends both tables to the local SQLite
                            // fallback, keeping master and detail from one source.
                            if (M_DT == null || D_DT == null)
                            {                                                       // 待审批表数据
                                string M_Str = M_SqlRow["StrSQL"].ToString();
                                string D_Str = D_SqlRow["StrSQL"].ToString();
                                // 没有X初始化保存时,以 M_表名_CE
                                if (string.IsNullOrWhiteSpace(M_Str)) M_Str = "select *  from " + M_TableName_CE + " ";
                                if (string.IsNullOrWhiteSpace(D_Str)) D_Str = "select *  from " + D_TableName_CE + " ";

                                // 必须要有“条件”
                                M_Sql = "select *  from (" + M_Str + ") where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                D_Sql = "select *  from (" + D_Str + ") where " + D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType) + "";
                                M_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, M_Sql, false, "", 60, false, true);
                                D_DT = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Conn_0, D_Sql, false, "", 60, false, true);
                            }
                        }

                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_DT, D_DT, this.D_GoodsID_ColumnName, "");
                    }
                }
                catch (System.Exception ex)
                {
                    FunctionSet.MessgeError(context, ex, "", "蓝牙打印异常!", BillName, true);
                }
            }
        }
        /// <summary>
        /// sender carries the context, a save ID, an order number and an optional exception in that
        /// order. The progress display is closed and the page reset first. A supplied exception is
        /// then rethrown wrapped, with the same message and the original as inner, so the catch
        /// also closes the progress dialog and shows it through ShowSaveError.
        /// </summary>
        protected virtual void SaveCancel(params object[] sender)
        {
            Android.Content.Context context = null;
            try
            {
                if (sender.Length > 0) context = (Android.Content.Context)sender[0];
                string Save_ID = "";
                if (sender.Length > 1) Save_ID = (string)(sender[1]);
                string Save_Order = "";
                if (sender.Length > 2) Save_Order = (string)(sender[2]);
                System.Exception ex = null;
                if (sender.Length > 3) ex = (System.Exception)sender[3];
                RunOnUiThread(() =>
                {
                    CloseSaveProgress();
                });
                RunOnUiThread(() =>
                {
                    ResetBillPage(context);
                });
                // Without an exception, the cancel ends after the two queued UI actions.
                if (ex != null)
                    throw (new System.Exception(ex.Message, ex));
            }
            catch (System.Exception ex)
            {
                // This catch also handles cast failures on sender, and any context already read is
                // used to close the progress dialog.
                RunOnUiThread(() =>
                {
                    CloseProgressDialog(context);
                });
                RunOnUiThread(() =>
                {
                    ShowSaveError(ex);
                });
            }
        }
        /// <summary>
        /// Click handler that passes this activity to billExtension's handler when an extension is
        /// set; any exception from that handler is discarded.
        /// </summary>
        public void GoodsNumber_LableOnClick(object sender, System.EventArgs e)
        {
            try
            {
                if (billExtension != null)
                {
                    billExtension.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch
            {
            }
        }
    }
}
