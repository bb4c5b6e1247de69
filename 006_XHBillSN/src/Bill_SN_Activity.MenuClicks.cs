/*
 * Handles the menu and button clicks of the serial-number bill screen: printing, approval, opening
 * the original-bill screens, switching between online and offline mode, and clearing or resyncing
 * local bill data. Printing reads the current bill's master rows and detail rows, then hands both
 * tables to either a socket print routine or a Bluetooth print routine. The rows come from local
 * SQLite check tables when the app is offline or the bill is not yet approved, and from server
 * objects otherwise. Most handlers rely on shared state: M_Main_ID, IsCheck_IsPDA,
 * CommonVariable.System_IsPDA, and the UShowDialog progress dialog. Resync and download show
 * UShowDialog before starting their work on a background task.
 */
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 【系统变量参数】

        #region 【打印变量】

        private void OnPrintClick(object e, EventArgs i)
        {
            try
            {
                // IsPC_BillPrint picks PC printing; when it is false, control goes to the
                // Bluetooth branch at the bottom of the method.
                if (IsPC_BillPrint)
                {
                    // PC_UseTag is read from a local text setting. "0" prints the bill data
                    // directly over a socket; any other value opens the label prompt or the
                    // printer-selection dialog instead.
                    if (FunctionSet.ReadFileTxt(this, "PC_UseTag", "", "") == "0")
                    {
                        try
                        {
                            // The id check runs before the privilege check, so a missing bill
                            // number is reported even to a user who also lacks print rights.
                            if (this.M_Main_ID == "")
                            { FunctionSet.MessgeError(this, null, "未找到单据编号！", "", "", true); return; }
                            if (!User_Privilege.IsPrint)
                            {
                                FunctionSet.MessgeError(this, null, "您无此单据的打印权限！", "", "", true);
                                return;
                            }

                            DataTable D_Table = new DataTable();
                            DataTable D_Table_SN = new DataTable();

                            // Offline mode or an unapproved bill reads the tables named in
                            // PDA_CheckTable through SQLite. Otherwise the ObjectName tables are
                            // read from SQL Server. In both cases the master query filters on
                            // M_ID_ColumnName and the detail query filters on D_M_ID_ColumnName,
                            // both compared with the same formatted master id.
                            if (CommonVariable.System_IsPDA || this.IsCheck_IsPDA)
                            {
                                string M_SQL = "SELECT * FROM " + this.M_SqlRow["PDA_CheckTable"].ToString() + " WHERE " + this.M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                                string D_SQL = "SELECT * FROM " + this.D_SqlRow["PDA_CheckTable"].ToString() + " WHERE " + this.D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                                D_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.HO_ZH_Other, M_SQL);
                                D_Table_SN = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.HO_ZH_Other, D_SQL);
                            }
                            else
                            {
                                string M_SQL = "SELECT * FROM " + this.M_SqlRow["ObjectName"].ToString() + " WHERE " + this.M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                                string D_SQL = "SELECT * FROM " + this.D_SqlRow["ObjectName"].ToString() + " WHERE " + this.D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                                D_Table = FunctionSet.SqlServer_ExecuteFill(this, null, M_SQL);
                                D_Table_SN = FunctionSet.SqlServer_ExecuteFill(this, null ,D_SQL);
                            }

                            // The master table and the detail table go to the socket printer
                            // together, with the bill name and a print action label.
                            FunctionSet.Socket_Print(this, this.BillName, D_Table, D_Table_SN, "打印");
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, "", "", this.BillName + " 打印错误！", true);
                        }
                    }
                    else
                    {
                        // The selection object is created before the checks below, so it is simply
                        // discarded when a check returns early.
                        PrintSelectionHandler printSelection = new PrintSelectionHandler();
                        printSelection.ActivityRef = this;

                        // Unlike the direct socket path above, this path refuses offline mode and
                        // unapproved bills outright instead of reading the local check tables.
                        if (CommonVariable.System_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "PDA模式下不能打印！", "", "", true);
                            return;
                        }

                        if (this.M_Main_ID == "" || IsCheck_IsPDA)
                        {
                            FunctionSet.MessgeError(this, null, "未找到单据编号，或当前单据还未审核，不能打印！", "", "", true);
                            return;
                        }

                        if (!User_Privilege.IsPrint)
                        {
                            FunctionSet.MessgeError(this, null, "您无此单据的打印权限！", "", "", true);
                            return;
                        }

                        // SeedID stores the master id already formatted for its column type.
                        // PC_Number_List starts empty, and ListSelect is preloaded from
                        // Get_Printer_Select to seed the multiselect list below.
                        printSelection.SeedID = FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                        printSelection.PC_Number_List = "";
                        printSelection.ListSelect = FunctionSet.Get_Printer_Select();

                        Boolean IsLabel = false;

                        // Any failure while opening the bill master row, such as a missing
                        // Bill_Name column, is swallowed. IsLabel then stays false and the printer
                        // list is shown.
                        try
                        {

                            DataRow BillTable = FunctionSet.Open_Bill("T_Bill_Master");

                            if (BillTable != null && BillTable["Bill_Name"].ToString() == "标签打印单")
                            {
                                IsLabel = true;
                            }
                        }
                        catch
                        { }


                        // For a label bill the user chooses first. The first button goes to the
                        // shared ButtonHandlers instance, and the second continues with
                        // printSelection.OnPrintSelected.
                        if (IsLabel)
                        {
                            User_Dialog ShowMessage = new User_Dialog(this, Resource.Style.MyDialog);
                            ShowMessage.SetTitle("打印提示");
                            ShowMessage.SetMessage("您想要打印的是标签吗？");
                            ShowMessage.SetButton1("打印标签", new EventHandler(ButtonHandlers.Instance.OnAction1));
                            ShowMessage.SetButton2("打印其他", new EventHandler(printSelection.OnPrintSelected));
                            ShowMessage.Show();
                        }
                        else
                        {
                            // listPrint keeps a reference to printSelection, so the list's confirm
                            // callback works on the same selection object. The printer choices
                            // come from CommonVariable.PrintNumberList.
                            ListPrintHandler listPrint = new ListPrintHandler();
                            listPrint.PrintSelectionRef = printSelection;
                            listPrint.ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                            listPrint.ShowList_P.SetTitle("打印机选择");
                            listPrint.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, listPrint.PrintSelectionRef.ListSelect, new EventHandler(listPrint.OnListPrintConfirmed));
                            listPrint.ShowList_P.SetButton1("打印", new EventHandler(ButtonHandlers.Instance.OnAction2));
                            listPrint.ShowList_P.SetButton2("取消", new EventHandler(ButtonHandlers.Instance.OnAction3));
                            listPrint.ShowList_P.Show();
                        }
                    }
                }
                else
                {
                    // The Bluetooth branch repeats the id check and the privilege check of the
                    // direct socket path.
                    try
                    {
                        if (this.M_Main_ID == "")
                        { FunctionSet.MessgeError(this, null, "未找到单据编号！", "", "", true); return; }

                        if (!User_Privilege.IsPrint)
                        {
                            FunctionSet.MessgeError(this, null, "您无此单据的打印权限！", "", "", true);
                            return;
                        }

                        DataTable D_Table = new DataTable();
                        DataTable D_Table_SN = new DataTable();

                        // Bluetooth printing reads the local check tables in offline mode or for
                        // an unapproved seed bill; approved online bills are read from the server objects.
                        if (CommonVariable.System_IsPDA || this.IsCheck_IsPDA)
                        {
                            string M_SQL = "SELECT * FROM " + this.M_SqlRow["PDA_CheckTable"].ToString() + " WHERE " + this.M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                            string D_SQL = "SELECT * FROM " + this.D_SqlRow["PDA_CheckTable"].ToString() + " WHERE " + this.D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);

                            D_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.HO_ZH_Other, M_SQL);
                            D_Table_SN = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.HO_ZH_Other, D_SQL);
                        }
                        else
                        {
                            string M_SQL = "SELECT * FROM " + this.M_SqlRow["ObjectName"].ToString() + " WHERE " + this.M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                            string D_SQL = "SELECT * FROM " + this.D_SqlRow["ObjectName"].ToString() + " WHERE " + this.D_M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(this.M_Main_ID, this.M_ID_ColumnType);
                            D_Table = FunctionSet.SqlServer_ExecuteFill(this, null, M_SQL);
                            D_Table_SN = FunctionSet.SqlServer_ExecuteFill(this, null, D_SQL);
                        }
                        // Bluetooth printing also receives the bill XML id, the goods-id column
                        // name and PC_Print_BtnText along with both tables.
                        FunctionSet.Bluetooth_Bill_Print(this, this.BillName, this.Bill_XMLID, D_Table, D_Table_SN, this.D_GoodsID_ColumnName, this.PC_Print_BtnText);
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(this, ex, "", "", this.BillName + " 打印错误！", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers failures outside the inner try blocks, such as reading
                // PC_UseTag or building the dialogs.
                FunctionSet.MessgeError(this, ex, "", "", this.BillName + " 打印错误！", true);
            }
        }

        #endregion

        #region 【单据审核】

        private void OnCheckClick(object e, EventArgs i)
        {
            try
            {
                // The checks run in order: approval privilege, then offline mode, then bill state.
                // Only the first failing check shows a message.
                if (!User_Privilege.IsBill_Check)
                {
                    FunctionSet.MessgeError(this, null, "您无此单据的审核权限！", "", "", true);
                    return;
                }

                if (CommonVariable.System_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, "PDA种子模式下，单据不能审核！", "", "", true); return;
                }

                // Approval is also refused while IsCheck_IsPDA is set, which is the same condition
                // the print code treats as an unapproved bill.
                if (this.M_Main_ID == "" || IsCheck_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, "未找到单据编号，或当前单据还未审核，不能打印！", "", "", true);
                    return;
                }

                string M_Msg = "";

                // Bill_Check receives the bill name, the master and detail table names, the type
                // id and the current master id. M_Msg is passed by ref.
                XH_Bill.User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref M_Msg);

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + " 审核错误！", true);
            }

        }

        #endregion

        #region 【系统功能设置】

        /// <summary>
        /// 底部点击时显示、隐藏软件盘
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void ToggleKeyboard(object e, EventArgs i)
        {
            try
            {
                // With ShowFlags.Forced, ToggleSoftInput shows the keyboard when it is hidden and
                // hides it when it is shown. Any exception is ignored.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            catch
            { }
        }

        /// <summary>
        /// 查看原单
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OpenBillListClick(object e, EventArgs i)
        {
            // Both original-bill screens receive BillName and Bill_XMLID and use request code 88,
            // so their results come back under the same code.
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(FentaRix.OrderEdit_Bill_ListActivity));
            Bundle bundle = new Bundle();
            bundle.PutString("BillName", BillName);
            bundle.PutString("Bill_XMLID", Bill_XMLID);
            intent.PutExtras(bundle);
            StartActivityForResult(intent, 88);
        }

        /// <summary>
        /// 跳动到原单页面
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OpenOrderEditClick(object e, EventArgs i)
        {
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(FentaRix.OrderEditActivity));
            Bundle bundle = new Bundle();
            bundle.PutString("BillName", BillName);
            bundle.PutString("Bill_XMLID", Bill_XMLID);
            intent.PutExtras(bundle);
            StartActivityForResult(intent, 88);
        }

        /// <summary>
        /// 切换在线脱机模式（不提示）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void TogglePdaMode(object e, EventArgs i)
        {
            // Going offline needs no check: the flag is set and the mode text in the title is
            // swapped.
            if (!CommonVariable.System_IsPDA)
            {
                CommonVariable.System_IsPDA = true;
                this.Title = this.Title.Replace("在线模式", "脱机模式");
                titleTextView.Text = this.Title;
            }
            else
            {
                Boolean IsError = false;
                // The flag is cleared before the server test. The ping runs first, then the shared
                // connection is closed and reopened. A failed ping or a failed reopen marks
                // IsError.
                CommonVariable.System_IsPDA = false;

                if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
                {
                    try
                    {
                        // A close failure is ignored so that the reopen is still attempted.
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch
                    { }

                    try
                    {
                        DataBaseConnection.SqlConn.Open();
                    }
                    catch
                    {
                        IsError = true;
                    }


                }
                else
                {
                    IsError = true;
                }

                // On success the title switches to online text. On failure the flag goes back to
                // offline and the user is told that bill entry continues offline.
                if (!IsError)
                {
                    CommonVariable.System_IsPDA = false;
                    this.Title = this.Title.Replace("脱机模式", "在线模式");
                }
                else
                {
                    CommonVariable.System_IsPDA = true;
                    FunctionSet.MessgeError(this, null, "服务器连接失败，已转入脱机模式单据填写！", "能否正常连接数据库！", "", true);

                }
                // The title view is refreshed in both outcomes, because either branch may have
                // changed this.Title.
                titleTextView.Text = this.Title;
            }
        }

        #endregion

        #region 【单据清除所有界面输入的单据】【清除本地文件单据，重新同步】

        /// <summary>
        /// 清除当前单位的所有界面单据数据，重新输入
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OnResetGoodsRow(object e, EventArgs i)
        {
            // The on-screen bill is reset first, and then the goods-row change flag is cleared.
            ResetBillView();
            IsChangeGoodsRowIng = false;
        }

        /// <summary>
        /// 清除本地单据，重新同步
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OnSyncBillClick(object e, EventArgs i)
        {
            // If the auto-upload thread is running, its stop flag is set and Auto_UpdateBill is
            // called. The running state is then checked again.
            if (XH_Bill.Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                XH_Bill.Auto_Bill_Class.AutoThread_IsStop = true;
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(this, false);
            }

            // If uploading is still running, resync is refused. The warning is built on the UI
            // thread and offers to cancel the auto upload or keep waiting.
            if (XH_Bill.Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                this.RunOnUiThread(() =>
                {
                    try
                    {
                        User_Dialog Warn_ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        Warn_ShowDialog.SetMessage("上传数据时不能同步，请稍候重新同步");
                        Warn_ShowDialog.SetButton1("取消同步", new EventHandler(ButtonHandlers.Instance.StopAutoBill));
                        Warn_ShowDialog.SetButton2("继续等待", new EventHandler(ButtonHandlers.Instance.OnAction9));
                        Warn_ShowDialog.Show();
                    }
                    catch
                    { }
                });

            }
            else
            {
                // The progress dialog has no button and is shown before SaveBillOrder starts on a
                // background task, so the UI thread stays free.
                UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "", "正在进行单据重新同步，请稍等.....");
                UShowDialog.IsShowBtn = false;
                UShowDialog.Show();
                Task.Factory.StartNew(() =>
                {
                    RunSyncTask();
                });
            }
        }

        private void RunSyncTask()
        {
            SaveBillOrder(this);
        }

        private void OnDownloadClick(object e, EventArgs i)
        {
            // Download follows the same pattern as resync: a buttonless progress dialog whose text
            // comes from a stored resource string, then SaveBillWithSerials on a background task.
            UShowDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "", Licensing.Core.ResourceStrings.ReadStoredString(15416));
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
            Task.Factory.StartNew(() =>
            {
                RunDownloadTask();
            });
        }

        private void RunDownloadTask()
        {
            SaveBillWithSerials(this);
        }

        /// <summary>
        /// 清除当前单位的所有界面单据数据，同时清除单据数据
        /// </summary>
        /// <param name="e"></param>
        /// <param name="i"></param>
        private void OnTemporaryDeleteClick(object e, EventArgs i)
        {
            // These updates have no WHERE clause. They clear IsFlag and ProductDate on every row
            // of the local detail check table, and they run with a null context.
            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.HO_ZH_Other, "UPDATE " + D_TableName_CE + " SET IsFlag = 0");
            FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.HO_ZH_Other, "UPDATE " + D_TableName_CE + " SET ProductDate=''");

            // The serial-number table is reset only when a serial privilege exists with a non-zero
            // SN_Type and a non-empty table name.
            if (SN_Privilege != null && SN_Privilege.SN_Type != 0 && SN_Privilege.SN_TableName_CE != "")
            {
                FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.HO_ZH_Other, "UPDATE " + SN_Privilege.SN_TableName_CE + " SET IsFlag = 0");
            }

            if (billHandler != null)
            {
                // The last temporary bill is removed with true as the third argument, and then a
                // new empty bill is entered.
                billHandler.Bill_TemporaryDel_Last(this, BillName, true);
            }

            Enter_NewOrderBill();
        }



        #endregion

        #region 【输入并选择编号框】

        private void OnBillNumberFocus(object e, EventArgs i)
        {
            try
            {
                // A bill number field whose input type is Null cannot be edited. On focus it gains
                // a visible cursor and plain text input. Any cast or control error is ignored.
                if (((EditText)Ctrl_Bill_Number.CtrlName).InputType == InputTypes.Null)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(true);
                    ((EditText)Ctrl_Bill_Number.CtrlName).InputType = Android.Text.InputTypes.ClassText;
                }
            }
            catch { }
        }

        #endregion

        #region 【清除界面上的所有单据】

        private void DismissProgressDialog()
        {
            // The dismissal is wrapped so that a null dialog, or one that is already gone, does
            // not throw.
            try { UShowDialog.Dismiss(); } catch { }
        }

        /// <summary>
        /// 清除本地表
        /// </summary>
        private void ClearLastOnlineChange()
        {
            // Is_Ok starts true. If ChangeOnline_Last_IsClear throws before setting it, the
            // clearing below still runs.
            Boolean Is_Ok = true;

            try
            {
                XH_Bill.User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref Is_Ok);
            }
            catch
            { }

            if (Is_Ok)
            {
                // The order here differs from OnTemporaryDeleteClick. A new bill is entered first,
                // then the detail flags are reset with this as context, and the last temporary
                // bill is removed with false. The serial-number table is not touched.
                Enter_NewOrderBill();

                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.HO_ZH_Other, "UPDATE " + D_TableName_CE + " SET IsFlag = 0");
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.HO_ZH_Other, "UPDATE " + D_TableName_CE + " SET ProductDate=''");

                if (billHandler != null)
                {
                    billHandler.Bill_TemporaryDel_Last(this, BillName, false);
                }
            }
        }
        #endregion

        #endregion
    }
}
