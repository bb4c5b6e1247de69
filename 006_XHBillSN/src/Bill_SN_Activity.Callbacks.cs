/*
 * Callback helpers for a barcode bill-entry screen whose lines can carry serial numbers. The
 * helpers close the shared wait dialog UShowDialog, clear the current bill, and give
 * sound-and-vibration feedback when a barcode is rejected. They also refresh the line-count and
 * total text in GoodsNumTextView and clear IsThreadGO to ask a worker to stop. Most of them read
 * or write state owned by the activity, such as EText_Barcode, D_DataTable and M_SqlRow. The
 * static User_Privilege flags are fields only; they are declared here and only read elsewhere. In
 * ResetBillData the tables are cleared only if ChangeOnline_Last_IsClear leaves its ref flag true.
 */
using System;

using Mono.Data.Sqlite;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;

using Licensing.Core;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using XH_Bill;

namespace XH_Bill_SN
{
    /// <summary>
    /// 全部单据管理框架界面（有序列号管理）
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        #region 属性集...
        /// <summary>
        /// 权限管理类
        /// </summary>
        protected partial class User_Privilege
        {
            /// <summary>
            /// 指定条码只读属性(不再弹出企业写入的字段权限界面，只读时，请不要进行字段写入权限设置)
            /// </summary>
            public static bool IsBarCodeOnly = false;
            /// <summary>
            /// 指定条码只读属性(除商品编号字段外，其余字段是否只读)
            /// </summary>
            public static bool IsBarCodes_Select = false;
            /// <summary>
            /// 商品单价查看属性为-可查看（单价只读)
            /// </summary>
            public static bool IsPriceReadOnly = false;
            /// <summary>
            /// Two flags with no summary: IsPriceSelect starts true and IsNumberReadOnly starts
            /// false. Like the other User_Privilege members they are static, so one value is shared
            /// by every instance of the activity until something assigns them.
            /// </summary>
            public static bool IsPriceSelect = true;
            public static bool IsNumberReadOnly = false;
            /// <summary>
            /// 是否允许新增单据
            /// </summary>
            public static bool IsBill_AddNew = true;
            /// <summary>
            /// 是否允许单据基本信息描述编辑
            /// </summary>
            public static bool IsBill_Change = true;
            /// <summary>
            /// 是否允许单据批准（目前仅PC单据支持批准，用于自动生成出库、入库单据，其他单据仅作为预留）
            /// </summary>
            public static bool IsBill_Check = false;
            /// <summary>
            /// 打印权限设置
            /// </summary>
            public static bool IsPrint = true;
            /// <summary>
            /// 是否显示总价
            /// </summary>
            public static bool IsNotShowPrice = false;
            /// <summary>
            /// 显示库存分类
            /// </summary>
            public static string ShowStockList = "";
        }

        /// <summary>
        /// 线程任务关联
        /// </summary>
        private sealed partial class BillHandlers
        {
            /// <summary>
            /// Pairs a task object with the activity that owns it. Because BillHandlers is nested
            /// inside Bill_SN_Activity, code in it can reach the activity's private members through
            /// Owner.
            /// </summary>
            public FentaRix.Generic_Int_Task _task;
            /// <summary>
            /// Back-reference to the owning activity. It must be set before any member that goes
            /// through it runs.
            /// </summary>
            public Bill_SN_Activity Owner;
        }
        #endregion

        #region 清空单据后加载新单据窗体...
        /// <summary>
        /// 清空单据后加载新单据窗体
        /// </summary>
        private void ResetBillData()
        {
            // Dismiss is wrapped so that a null or already closed dialog cannot stop the reset.
            // Any exception is swallowed and the message below is still shown.
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15434), "", "", true);
            // Defaults to true, so clearing goes ahead unless the call below sets the flag to
            // false. If that call throws, the flag keeps whatever value it held at that moment.
            bool isClear = true;
            try
            {
                // isClear is passed by ref so this call can veto the clearing for the current
                // BillName.
                User_ChangeClass.ChangeOnline_Last_IsClear(this, BillName, ref isClear);
            }
            catch { }
            if (isClear)
            {
                // A new bill form is loaded first. Then two statements run against the detail
                // table; each is built as stored prefix 5854 + D_TableName_CE + a stored suffix
                // (5884 for the first, 5904 for the second).
                Enter_NewOrderBill();
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.CrazyDatabase, ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(5884), false, 60, false, true);
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.CrazyDatabase, ResourceStrings.ReadStoredString(5854) + D_TableName_CE + ResourceStrings.ReadStoredString(5904), false, 60, false, true);
                // The temporary-bill removal is skipped when no handler exists, so the reset still
                // completes without one.
                if (billHandler != null)
                    billHandler.Bill_TemporaryDel_Last(this, BillName, false);
                // The serial-number table is cleared only when all three hold: SN_Privilege
                // exists, SN_Type is non-zero and the table name is non-empty. It uses the same
                // prefix/suffix pair as the first detail statement, but passes a null context
                // instead of this.
                if (SN_Privilege != null && SN_Privilege.SN_Type != 0 && SN_Privilege.SN_TableName_CE != "")
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.CrazyDatabase, ResourceStrings.ReadStoredString(5854) + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(5884), false, 60, false, true);
            }
        }
        #endregion

        #region 单据错误提示...
        /// <summary>
        /// 单据错误提示
        /// </summary>
        private void ShowBillError()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            // The ?? operator turns a null BillName into an empty argument, so the message call
            // never receives null for it.
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15448), "", BillName ?? "", true);
        }
        #endregion

        #region 加载等待框...
        /// <summary>
        /// 设置加载等待框提示信息
        /// </summary>
        private void SetProgressMessage()
        {
            try
            {
                // A null dialog throws a NullReferenceException here, which the catch absorbs. The
                // message is then simply not updated.
                UShowDialog.SetMessage(ResourceStrings.ReadStoredString(15474));
            }
            catch { }
        }

        /// <summary>
        /// 关闭等待框后加载新单据窗体
        /// </summary>
        private void DismissAndStartNewOrder()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
            // Runs even when Dismiss failed, so the new bill form always loads.
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 关闭等待框
        /// </summary>
        private void DismissProgress()
        {
            try
            {
                // The null check handles a dialog that was never created. The catch covers any
                // other failure from Dismiss.
                if (UShowDialog != null)
                    UShowDialog.Dismiss();
            }
            catch { }
        }

        /// <summary>
        /// 关闭等待框
        /// </summary>
        private void HideProgressDialog()
        {
            try
            {
                if (UShowDialog != null)
                    UShowDialog.Dismiss();
            }
            catch { }
        }

        /// <summary>
        /// 关闭等待框
        /// </summary>
        private void HideProgressIfShown()
        {
            try
            {
                if (UShowDialog != null)
                    UShowDialog.Dismiss();
            }
            catch { }
        }

        /// <summary>
        /// 关闭等待框
        /// </summary>
        private void DismissProgressOnly()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
        }
        #endregion

        #region 自动更新单据...
        /// <summary>
        /// 自动更新单据
        /// </summary>
        private void AutoUpdateBill()
        {
            // Delegates the whole update to Auto_Bill_Class, passing this activity and true.
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }

        /// <summary>
        /// 自动更新单据
        /// </summary>
        private void RunAutoUpdate()
        {
            Auto_Bill_Class.Auto_UpdateBill(this, true);
        }
        #endregion

        #region 加载新单据窗体...
        /// <summary>
        /// 加载新单据窗体
        /// </summary>
        private void StartNewOrder()
        {
            Enter_NewOrderBill();
        }
        #endregion

        #region 显示明细图像...
        /// <summary>
        /// 显示组合式控件-图像区域
        /// </summary>
        private void ShowBarcodeImage(object sender, EventArgs e)
        {
            try
            {
                // Nothing is shown when no detail image bitmap has been loaded.
                if (Image_D_Ctrl_Bmp != null)
                {
                    ImageView imageView = new ImageView(this);
                    imageView.SetImageBitmap(Image_D_Ctrl_Bmp);
                    User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    dialog.SetMessageView(imageView);
                    dialog.SetTitle(ResourceStrings.ReadStoredString(15500));
                    // The dialog's single button is wired to a shared handler instance, not to a
                    // method of this activity.
                    dialog.SetButton1(ResourceStrings.ReadStoredString(410), new EventHandler(ButtonHandlers.Instance.OnAction23));
                    dialog.Show();
                    // The height is set after Show, once the view has been placed in the dialog. A
                    // view that has no parent yet can have null LayoutParameters; that would throw
                    // here and be swallowed by the catch.
                    imageView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
                }
            }
            catch { }
        }
        #endregion

        #region 重置条码输入...
        /// <summary>
        /// 清空组合控件并使条码框获得焦点
        /// </summary>
        private void ResetBarcodeInput(object sender, EventArgs e)
        {
            // Stored values are cleared before the on-screen controls. Both calls pass false and
            // 0.
            Clear_D_CtrlListText_Value(false, 0);
            Clear_D_CtrlListText_UI(false, 0);
            // Dropping the selected row means the next barcode entry is not applied to the row
            // picked earlier.
            if (SelectRow != null)
                SelectRow = null;
            // Android's RequestFocus fails on a view that is not focusable. Both focus properties
            // are therefore set to true before focus is requested.
            if (Ctrl_D_BarCode != null)
            {
                ((EditText)Ctrl_D_BarCode.CtrlName).Focusable = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).FocusableInTouchMode = true;
                ((EditText)Ctrl_D_BarCode.CtrlName).RequestFocus();
            }
        }
        #endregion

        #region 线程停止...
        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventA(object sender, EventArgs e)
        {
            // Only the IsThreadGO flag is changed. No thread is waited on or interrupted, so a
            // worker stops only when it next reads the flag.
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventB(object sender, EventArgs e)
        {
            // The body is the same as the other StopWorkerThreadOnEvent handlers: it sets
            // IsThreadGO to false inside an empty catch.
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventC(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventD(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventE(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventF(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventG(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventH(object sender, EventArgs e)
        {
            try
            {
                IsThreadGO = false;
            }
            catch
            { }
        }

        /// <summary>
        /// 线程停止
        /// </summary>
        private void StopWorkerThreadOnEventI(object sender, EventArgs e)
        {
            try
            {
                // The last of the stop handlers. Like the others it only clears IsThreadGO.
                IsThreadGO = false;
            }
            catch
            { }
        }
        #endregion

        #region 指定商品条码选择...
        /// <summary>
        /// 按条码框值选择商品
        /// </summary>
        private string GetBarcodeSelectMessage()
        {
            // Trimming drops leading and trailing whitespace around the scanned code before the
            // goods lookup. The lookup's string result is returned unchanged.
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", ResourceStrings.ReadStoredString(1338), null);
        }

        /// <summary>
        /// 按条码框值选择商品
        /// </summary>
        private string GetBarcodeSelectResult()
        {
            return Goods_SelectMessage(this, true, EText_Barcode.Text.Trim(), "", ResourceStrings.ReadStoredString(1338), null);
        }
        #endregion

        #region 通用播放和震动提示音...
        /// <summary>
        /// 播放错误提示音后震动
        /// </summary>
        private void PlayErrorFeedback()
        {
            // Sound first, then vibration. Nothing else changes, so the barcode text stays as
            // entered.
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 播放后震动并提示，清空条码框
        /// </summary>
        private void ShowBarcodeNotFound()
        {
            // Unlike PlayErrorFeedback, this also shows a message and resets the barcode box.
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15516), "", "", true);
            // The box is emptied after the message call, so any text shown comes from the stored
            // string alone.
            EText_Barcode.Text = "";
            // With select-all-on-focus set, the next time the box gains focus its content is
            // selected, so a new entry replaces it.
            EText_Barcode.SetSelectAllOnFocus(true);
        }
        #endregion

        #region  条码错误...
        /// <summary>
        /// 无效条码提示，清空条码框
        /// </summary>
        private void ShowBarcodeInvalid()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            // The message is stored prefix 4546 + the current barcode + suffix 10758. The box is
            // read here before it is cleared on the next line; swapping those two lines would put
            // an empty code in the message.
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(4546) + EText_Barcode.Text + ResourceStrings.ReadStoredString(10758), "", "", true);
            EText_Barcode.Text = "";
            EText_Barcode.SetSelectAllOnFocus(true);
        }

        /// <summary>
        /// 条码重复扫描提示，清空条码框
        /// </summary>
        private void ShowBarcodeDuplicate()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            // Built the same way as the invalid-barcode message, with suffix 15532 in place of
            // 10758. The box is cleared afterwards.
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(4546) + EText_Barcode.Text + ResourceStrings.ReadStoredString(15532), "", "", true);
            EText_Barcode.Text = "";
            EText_Barcode.SetSelectAllOnFocus(true);
        }
        #endregion

        #region 序列号检查类（通过当前条码框，快速扫描时调用）
        /// <summary>
        /// 序列号检查类（通过当前条码框，快速扫描时调用）
        /// </summary>
        private void ShowSerialNumberError()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
            // The text quotes Select_SN_Value rather than the barcode box. The box is left as it
            // is, so the scanned value stays visible.
            FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(4546) + Select_SN_Value + ResourceStrings.ReadStoredString(11772), "", "", true);
        }
        #endregion

        #region 震动错误类（通过当前条码框，快速扫描时调用-通用型）
        /// <summary>
        /// 震动错误类（通过当前条码框，快速扫描时调用-通用型）
        /// </summary>
        private void ReportErrorFeedback()
        {
            // Feedback only: no message is shown and the barcode box is not touched.
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorCue()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorAlert()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorSignal()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorTone()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorBuzz()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorPulse()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorChime()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }

        /// <summary>
        /// 震动错误类（通用型）
        /// </summary>
        private void ReportErrorNotice()
        {
            FunctionSet.Play_Error_Sound(this, ResourceStrings.ReadStoredString(10586));
            FunctionSet.Start_Vibration(this);
        }
        #endregion

        #region 明细汇总计算控件显示...
        /// <summary>
        /// 明细汇总计算控件显示
        /// </summary>
        private void UpdateGoodsSummary()
        {
            // GoodsNumTextView is built as row count + separator 2798 + quantity sum + separator +
            // sum of the column named in M_SqlRow. For 3 detail rows whose quantities add to 12 it
            // starts with "3", then the separator, then 12 as formatted by GoodsSumValue with
            // format 2804.
            string k = GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804));
            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + k + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));

            // The input reset runs only outside fast-barcode mode. It clears the controls, focuses
            // the barcode box and toggles the soft keyboard. isActive is then set to false, so
            // later calls do not toggle the keyboard again until something sets it back to true.
            if (Is_FastBarcode == false)
            {
                Clear_D_CtrlListText_UI(false, 0);
                EText_Barcode.RequestFocus();
                if (isActive)
                {
                    ((InputMethodManager)GetSystemService(ResourceStrings.ReadStoredString(4938))).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                    isActive = false;
                }
            }
        }
        #endregion
        #region 明细汇总计算控件显示_按价格显示属性...
        /// <summary>
        /// 明细汇总计算控件显示（价格控件不显示时不显示总价）
        /// </summary>
        private void UpdateGoodsSummaryWithPrice()
        {
            try
            {
                // BB stays true unless a price control exists and its row flag converts to false.
                // Convert.ToBoolean throws on DBNull or non-boolean text; the catch then leaves
                // the summary text unchanged.
                bool BB = true;
                if (Ctrl_D_Price != null)
                {
                    if (!Convert.ToBoolean(Ctrl_D_Price.Ctrl_DataRow[ResourceStrings.ReadStoredString(7352)]))
                        BB = false;
                }

                // When BB is false the total segment and its separator are left off. The text then
                // ends at the quantity sum, for example "3" + separator + "12".
                if (BB)
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));
                else
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804));
            }
            catch
            { }
        }
        #endregion

        #region 退出界面...
        /// <summary>
        /// 退出界面
        /// </summary>
        private void CloseActivity(object sender, EventArgs e)
        {
            // Closes the activity. The signature lets it be attached directly as an event handler.
            Finish();
        }
        #endregion

        #region 汇总统计刷新UI线程(特指界面函数：涉及UIThread改变组件，必须在此Thread中进行调用)
        /// <summary>
        /// 汇总统计刷新UI线程(特指界面函数：涉及UIThread改变组件，必须在此Thread中进行调用)
        /// </summary>
        private void RefreshListAndSummary()
        {
            // The adapter is notified first so the list redraws from D_DataTable. The summary text
            // is rebuilt in the same format as UpdateGoodsSummary, and the wait dialog is closed
            // last. Per the region note, this must run on the UI thread because it changes views.
            NewAdapter.NotifyDataSetChanged();
            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
        }
        #endregion

        #region 快速扫描新增明细...
        /// <summary>
        /// 快速扫描新增明细
        /// </summary>
        private void AddFastBarcode()
        {
            // The new detail line is added by FastBarcode_Add, which receives this activity.
            FastBarcode_Add(this);
        }
        #endregion

        #region 删除指定商品条码列表首项...
        /// <summary>
        /// 删除指定商品条码列表首项并刷新
        /// </summary>
        private void RemoveFirstBarcodeItem()
        {
            ((FentaRix.ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
            ((FentaRix.ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
        }
        #endregion
    }
}
