/*
 * Holds static privilege switches and the event handlers and helper steps of a bill check screen.
 * Long actions show a button-less progress dialog in the shared progressDialog field, then run
 * SaveBillData or RunAutoCheck on a thread-pool task; other helpers later dismiss that dialog,
 * clear the master and detail input controls and rebuild the goods summary line. Cleanup paths
 * delete rows from the master, detail and size temporary SQLite tables, then call
 * checkHandler.Bill_TemporaryDel_Last. Many small handlers only clear the shared IsThreadGO flag,
 * and several feedback helpers play an error sound and vibrate.
 */
using System;
using System.Threading.Tasks;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        protected partial class User_Privilege
        {
            /// <summary>
            /// The switches are static, so one set of values is shared by every instance of the
            /// activity in the process. The defaults set here turn barcode-only mode off, leave
            /// price editable and selectable, allow adding and changing bills, turn bill checking
            /// off and allow printing.
            /// </summary>
            public static bool IsBarCodeOnly = false;
            public static bool IsBarCodes_Select = false;

            public static bool IsPriceReadOnly = false;
            public static bool IsPriceSelect = true;

            public static bool IsNumberReadOnly = false;

            public static bool IsBill_AddNew = true;
            public static bool IsBill_Change = true;

            public static bool IsBill_Check = false;

            public static bool IsPrint = true;
            public static bool IsNotShowPrice = false;

            public static string ShowStockList = "";
        }

        /// <summary>
        /// Creates a new progress dialog with its button hidden, so the user cannot close it, and
        /// shows it before the work starts. It then hands RunCheckInBackground to
        /// Task.Factory.StartNew; the returned Task is neither kept nor awaited.
        /// </summary>
        private void StartBackgroundCheck(object e, EventArgs i)
        {
            // Replaces whatever dialog progressDialog held before, so the later Dismiss and
            // SetMessage helpers act on this newest one.
            this.progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "提示！", "正在加载，请稍候...");
            this.progressDialog.IsShowBtn = false;
            this.progressDialog.Show();

            Task.Factory.StartNew(RunCheckInBackground);
        }

        private void RunCheckInBackground()
        {
            // Runs on a thread-pool thread, not the UI thread, and passes the activity itself to
            // SaveBillData.
            SaveBillData(this);
        }

        //====================================================================================

        private void OnRefreshClick(object e, EventArgs i)
        {
            // Delegates all reset work to ResetBill.
            ResetBill();
        }
       
        //========================================================

        private void ShowDeleteConfirm(object e, EventArgs i)
        {
            // The dialog asks whether to submit the bill. The confirm button goes to
            // OnDeleteConfirmed, which calls LoadBillData2. The cancel button goes to
            // DeleteTemporaryTables.
            User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
            dialog.SetTitle("提示！");
            dialog.SetMessage("确定提交单据吗？");
            dialog.SetButton1("确定", OnDeleteConfirmed);
            dialog.SetButton2("取消", DeleteTemporaryTables);
            // Not cancelable, so back or an outside tap cannot close it; one of the two buttons
            // has to be chosen.
            dialog.SetCancelable(false);
            dialog.Show();
        }

        private void OnDeleteConfirmed(object e, EventArgs i)
        {
            LoadBillData2();
        }

        /// <summary>
        /// 暂存，删除
        /// </summary>
        private void DeleteTemporaryTables(object e, EventArgs i)
        {           
            // Each statement builds a DELETE by appending a looked-up suffix to a table name. The
            // master table gets one suffix. The detail table gets two different suffixes, and the
            // size table gets those same two detail suffixes. Every call passes the same trailing
            // arguments.
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection, "Delete From " + M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16194), false, 60, false, true);
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection, "Delete From " + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16230), false, 60, false, true);

            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection, "Delete From " + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16270), false, 60, false, true);
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection, "Delete From " + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16270), false, 60, false, true);
            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection, "Delete From " + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16230), false, 60, false, true);

            // Bill_TemporaryDel_Last is called twice for the current BillName, first with true and
            // then with false. Each call is guarded against a null checkHandler.
            if (checkHandler != null)
            {
                checkHandler.Bill_TemporaryDel_Last(this, this.BillName, true);
            }

            if (checkHandler != null)
            {
                checkHandler.Bill_TemporaryDel_Last(this, this.BillName, false);
            }
        }

        private void OnUpdateClick(object e, EventArgs i)
        {
            LoadBillData2();
        }
        
        //=========================================

        private void EnableBillNumberInput(object e, EventArgs i)
        {
            try
            {
                // Acts only when the bill number field currently has InputTypes.Null, which means
                // no keyboard input. It shows the cursor and switches the field to plain text
                // input. If the field is already editable, nothing changes. A failed cast or a
                // null control is swallowed by the empty catch.
                if (((EditText)Ctrl_Bill_Number.CtrlName).InputType == InputTypes.Null)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).SetCursorVisible(true);
                    ((EditText)Ctrl_Bill_Number.CtrlName).InputType = InputTypes.ClassText;
                }
            }
            catch
            {
            }
        }
                
        //=========================================

        private void ResetDetailInput(object e, EventArgs i)
        {
            // Clears the detail values first and then their on-screen controls, using the same
            // arguments as the other clearing paths.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);

            // Drops the selected detail row, so the next entry is not applied to a previously
            // chosen row.
            if (SelectRow != null)
            {
                SelectRow = null;
            }

            // The barcode field is made focusable, both normally and in touch mode, before
            // RequestFocus, because Android does not give focus to a view that is not focusable.
            if (Ctrl_D_BarCode != null)
            {
                ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
            }
        }

        //======================================================

        private void HandleCheckFailure()
        {
            // The dismiss is wrapped in its own try so a null or already closed dialog cannot stop
            // the error message or the cleanup.
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }
            // The initialisation error is shown before cleanup starts.
            Global_Variables.FunctionSet.MessgeError(this, null, "单据初始化错误！", "", "", true);

            try
            {
                // Runs the same five deletes as DeleteTemporaryTables. If any of them throws, the
                // rest of this block is skipped, but the control clearing below still runs.
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection,
                    "Delete From " + M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16194), false, 60, false, true);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection,
                    "Delete From " + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16230), false, 60, false, true);

                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection,
                    "Delete From " + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16270), false, 60, false, true);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection,
                    "Delete From " + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16270), false, 60, false, true);
                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DefaultConnection,
                    "Delete From " + SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(16230), false, 60, false, true);

                //========================================================

                if (checkHandler != null)
                {
                    // Unlike DeleteTemporaryTables, only the false variant is called here.
                    checkHandler.Bill_TemporaryDel_Last(this, BillName, false);
                }
            }
            catch
            {
            }

            // Clears the detail values, the detail UI and the master controls, in that order, so
            // the screen starts empty after the failure.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);
            Clear_M_CtrlListText(false);
        }

        /// <summary>
        /// 错误的页面，没有权限
        /// </summary>
        private void ShowBillError()
        {
            // The dismiss errors are swallowed so the permission message is always reached.
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }
            // A null BillName is passed as an empty string.
            Global_Variables.FunctionSet.MessgeError(this, null, "你没有权限使用此单据！", "", BillName ?? "", true);
        }

        private void ShowProgressMessage()
        {
            try
            {
                // Changes only the text of the dialog that is already showing. If progressDialog
                // is null, the exception is swallowed.
                progressDialog.SetMessage("正在单据类容数据，请稍候...");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same clearing order as the end of HandleCheckFailure, but without an error message or
        /// table deletes.
        /// </summary>
        private void DismissAndClearInput()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }

            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);
            Clear_M_CtrlListText(false);
        }

        //=====================================================

        private void UpdateBillAutomatically()
        {
            // Both this method and UpdateBillAfterChange make the identical Auto_UpdateBill call
            // with true.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }

        private void UpdateBillAfterChange()
        {
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }

        private void DismissProgressDialog()
        {
            try
            {
                // Explicitly skips a null dialog, and the catch covers a dialog that has already
                // been closed.
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
            }
            catch
            {
            }
        }

        //================================================================

        /// <summary>
        /// 初始化界面，清空数据
        /// </summary>
        private void ClearBarcodeInput()
        {
            // Despite the name, this clears the detail values, the detail UI and the master
            // controls, not only the barcode field.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);
            Clear_M_CtrlListText(false);
        }

        private void DismissProgressIfShown()
        {
            try
            {
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
            }
            catch
            {
            }
        }

        //===========================================

        /// <summary>
        /// 图片查看，放大图片
        /// </summary>
        private void ShowBarcodeImage(object e, EventArgs i)
        {
            try
            {
                // Does nothing when no detail image bitmap is loaded.
                if (Image_D_Ctrl_Bmp != null)
                {
                    ImageView image = new ImageView(this);

                    image.SetImageBitmap(Image_D_Ctrl_Bmp);

                    User_Dialog userBuilder = new User_Dialog(this, Resource.Style.MyDialog);
                    userBuilder.SetMessageView(image);
                    userBuilder.SetTitle("商品图片");
                    userBuilder.SetButton1("确定", delegate { });
                    userBuilder.Show();

                    // A view's LayoutParameters stays null until the view is added to a parent, so
                    // the height is set only after the image is placed in the dialog and shown. If
                    // it is still null, the catch swallows the error. The height comes from
                    // GetAndroid_Height(600).
                    image.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(600);
                }
            }
            catch
            {
            }
        }

        //==============================================================

        private void StartFastBarcodeMode(object e, EventArgs i)
        {
            try
            {
                // Both fast-barcode flags are set before the dialog is shown and the task starts.
                Is_FastBarcode = true;
                Is_FastBarcodeRun = true;

                // The message embeds the row count of D_DataTable_Source; for example, 12 rows
                // produce "共12款".
                progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "提示！", "正在扫描已经添加到单据的快速扫描商品（共" + D_DataTable_Source.Rows.Count.ToString() + "款），请稍候...");
                progressDialog.IsShowBtn = false;
                progressDialog.Show();

                // Starts RunAutoCheck on a thread-pool task; the returned Task is not kept.
                Task.Factory.StartNew(RunFastBarcodeInBackground);
            }
            catch
            {
            }
        }

        private void RunFastBarcodeInBackground()
        {
            RunAutoCheck(this);
        }

        private void ResetAfterFastBarcode()
        {
            try
            {
                try
                {
                    // The inner try lets the detail clearing and the summary update still run when
                    // the dialog cannot be dismissed.
                    progressDialog.Dismiss();
                }
                catch
                {
                }
                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);

                // The summary joins the detail row count, the quantity sum, a Bill_No-based value
                // and an amount value. For example, 3 rows with a quantity sum of 10 start as
                // "3款；10件；", followed by the other two GoodsSumValue results. A missing Bill_No
                // column or a null M_SqlRow is swallowed by the outer catch.
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "款；" + GoodsSumValue(D_Qty_ColumnName, "数量") + "件；" + GoodsSumValue(M_SqlRow["Bill_No"].ToString(), "编号") + "；" + GoodsSumValue("金额", "元");

                // Resets lastBarCode to empty after the fast-barcode run.
                lastBarCode = "";
            }
            catch
            {
            }
        }
                
        private void AddFastBarcode()
        {
            FastBarcode_Add(this);
        }

        /// <summary>
        /// Removes the first entry from the barcode list adapter. NotifyDataSetChanged then makes
        /// the list view redraw from the changed items.
        /// </summary>
        private void RemoveFirstBarcodeItem()
        {
            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
            ((ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
        }

        ///==================================================

        private void ClearThreadFlag(object e, EventArgs i)
        {
            try
            {
                try
                {
                    // This handler and the other ClearThreadFlag handlers in this class all do one
                    // thing: set the shared IsThreadGO flag to false.
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void ClearThreadFlagOnClose(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void ClearThreadFlagOnCancel(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        //===================================================

        private string GetGoodsSelectMessage()
        {
            // Looks up goods by the trimmed barcode text with the "Look" mode.
            // GetGoodsSelectMessageForBarcode makes the identical call.
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", "Look");
        }

        private void ClearThreadFlagOnDismiss(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        //======================================================

        private string GetGoodsSelectMessageForBarcode()
        {
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", "Look");
        }

        private void PlayErrorFeedback()
        {
            // The sound comes from a lookup key and is followed by vibration.
            // ReportInvalidBarcode, ReportDuplicateBarcode and ReportMissingBarcode repeat these
            // same two calls.
            Global_Variables.FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            Global_Variables.FunctionSet.Start_Vibration(this);
        }

        private void RefreshGoodsSummary()
        {
            // Clears only the detail UI. Detail values are left alone, unlike ResetDetailInput.
            Clear_D_CtrlListText_UI(false, 0);

            string GoodsSumText = GoodsSumValue(D_Qty_ColumnName, "数量");

            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "款；" + GoodsSumText + "件；" + GoodsSumValue(M_SqlRow["Bill_No"].ToString(), "编号") + "；" + GoodsSumValue("金额", "元");

            EText_Barcode.RequestFocus();

            // ToggleSoftInput flips the keyboard's state, so isReady is cleared after one use.
            // Without that, the next refresh would toggle the keyboard closed again.
            if (isReady)
            {
                ((InputMethodManager)GetSystemService(InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                isReady = false;
            }
        }

        private void UpdateGoodsSummaryWithPrice()
        {
            try
            {
                // b stays true when there is no price control. It becomes false only when the
                // price control exists and its Is_YN value converts to false.
                bool b = true;

                if (Ctrl_D_Price != null)
                {
                    // A DBNull or unconvertible Is_YN value makes Convert.ToBoolean throw. The
                    // catch then leaves the summary text unchanged.
                    if (!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow["Is_YN"]))
                    {
                        b = false;
                    }
                }

                if (b)
                {
                    // With the price flag on, the text adds the Bill_No-based value after the row
                    // count and quantity. Unlike the other summary builders, it has no amount
                    // part.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "款；" + GoodsSumValue(D_Qty_ColumnName, "数量") + "件；" + GoodsSumValue(M_SqlRow["Bill_No"].ToString(), "编号");
                }
                else
                {
                    // With the price flag off, only the row count and the quantity sum are shown,
                    // for example "3款；10" for 3 rows with a quantity sum of 10.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "款；" + GoodsSumValue(D_Qty_ColumnName, "数量");
                }

            }
            catch
            {
            }
        }

        ///==================================

        private void ClearThreadFlagOnBack(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void ClearThreadFlagOnHome(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void ClearThreadFlagOnError(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
        ///================================================

        private void ReportInvalidBarcode()
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            Global_Variables.FunctionSet.Start_Vibration(this);
        }

        private void ReportDuplicateBarcode()
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            Global_Variables.FunctionSet.Start_Vibration(this);
        }

        private void ReportMissingBarcode()
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this, LookupStrings.StringLookup.NG7y7jFGA9(10458));
            Global_Variables.FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void CloseActivity(object e, EventArgs i)
        {
            // Finish closes the activity without clearing tables, flags or dialogs first.
            this.Finish();
        }

        private void ClearThreadFlagOnSuccess(object e, EventArgs i)
        {
            try
            {
                try
                {
                    IsThreadGO = false;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}
