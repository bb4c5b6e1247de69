/*
 * Nested callback classes of the check activity that push values into on-screen controls and
 * report progress and errors. The clock, date and time handlers build a formatted string, store it
 * in the control's ShowText and copy it to EditText1 only when the text differs. RefreshAfterScan
 * runs after a scan fills the detail controls: it updates the thumbnail and text boxes, then
 * either opens batch selection, auto-enters the goods line, or shows existing quantities and moves
 * focus. The remaining classes hold an Owner reference plus a few fields, and drive the progress
 * dialogs, the error dialog, the fast barcode list and the error barcode list.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Media;
using Mono.Data.Sqlite;

using Android.Text;
using System.Data;

using XH_Bill;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 选择日期框次级操作：系统时间
        /// </summary>
        private sealed partial class ClockRefresher
        {
            /// <summary>
            /// Zero-pads hour and minute to a 24-hour "HH:mm" string, so 9 o'clock and 5 minutes
            /// becomes "09:05".
            /// </summary>
            internal void UpdateClockText(object e, EventArgs i)
            {
                ControlInfo._Ctrl.ShowText = (System.DateTime.Now.Hour < 10 ? "0" + System.DateTime.Now.Hour.ToString() : System.DateTime.Now.Hour.ToString())
                                + ":"
                                + (System.DateTime.Now.Minute < 10 ? "0" + System.DateTime.Now.Minute.ToString() : System.DateTime.Now.Minute.ToString());

                // Text is assigned only when it differs, so an unchanged value does not fire any
                // text-changed handlers attached to the box.
                if (EditText1.Text != ControlInfo._Ctrl.ShowText)
                {
                    EditText1.Text = ControlInfo._Ctrl.ShowText;
                }
            }
        }

        /// <summary>
        /// 新增货物批号框操作-选择日期框
        /// </summary>
        private sealed class DatePickerDialogState
        {
            /// <summary>
            /// Picker whose selected date is read each time UpdateDate runs.
            /// </summary>
            public DatePicker NewDataPicker;
            /// <summary>
            /// Gives access to the shared control info and EditText1 held by the clock helper.
            /// </summary>
            public ClockRefresher ClockOwner;

            internal void UpdateDate(object e, EventArgs i)
            {
                // The control's data row flag "IsLastTime" is compared case-insensitively to
                // "TRUE"; when set, the current 24-hour time is appended to the picked date as
                // "yyyy-MM-dd HH:mm".
                if (ClockOwner.ControlInfo._Ctrl.Ctrl_DataRow["IsLastTime"].ToString().ToUpper() == "TRUE".ToUpper())
                {
                    ClockOwner.ControlInfo._Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd") + " " + System.DateTime.Now.ToString("HH:mm");
                    if (ClockOwner.EditText1.Text != ClockOwner.ControlInfo._Ctrl.ShowText)
                    {
                        ClockOwner.EditText1.Text = ClockOwner.ControlInfo._Ctrl.ShowText;
                    }
                }
                else
                {
                    // Without the flag only the "yyyy-MM-dd" date part is stored and shown.
                    ClockOwner.ControlInfo._Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                    if (ClockOwner.EditText1.Text != ClockOwner.ControlInfo._Ctrl.ShowText)
                    {
                        ClockOwner.EditText1.Text = ClockOwner.ControlInfo._Ctrl.ShowText;
                    }
                }
            }
        }

        /// <summary>
        /// 新增货物批号框操作-选择时间框
        /// </summary>
        private sealed class TimePickerDialogState
        {
            public TimePicker NewTimePicker;
            public ClockRefresher ClockOwner;

            /// <summary>
            /// Pads the picker's hour and minute the same way as the clock, so hour 7 and minute 3
            /// gives "07:03".
            /// </summary>
            internal void UpdateTime(object e, EventArgs i)
            {
                ClockOwner.ControlInfo._Ctrl.ShowText = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? "0" + NewTimePicker.CurrentHour.ToString() : NewTimePicker.CurrentHour.ToString())
                                + ":"
                                + (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? "0" + NewTimePicker.CurrentMinute.ToString() : NewTimePicker.CurrentMinute.ToString());

                if (ClockOwner.EditText1.Text != ClockOwner.ControlInfo._Ctrl.ShowText)
                {
                    ClockOwner.EditText1.Text = ClockOwner.ControlInfo._Ctrl.ShowText;
                }
            }
        }

        /// <summary>
        /// 控件显示值改变后的刷新操作
        /// </summary>
        private sealed class AfterShowActions
        {
            /// <summary>
            /// Passed to the focus calls at the end of RefreshAfterScan.
            /// </summary>
            public Context context;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Steps run in order: thumbnail, text boxes, batch handling, barcode auto-enter,
            /// quantity display, focus. The batch and auto-enter steps can return early, skipping
            /// everything after them.
            /// </summary>
            internal void RefreshAfterScan()
            {
                // Draws a 100 by 100 thumbnail only when image display is on and both the view and
                // bitmap exist; a failure is swallowed so the text refresh still runs.
                if (Owner.IsDCtrl_ShowImage && Owner.Image_ImageView != null && Owner.Image_D_Ctrl_Bmp != null)
                {
                    try
                    {
                        Bitmap Newbm = FentaRix.Global_Variables.FunctionSet.ZoomBitmap(Owner.Image_D_Ctrl_Bmp, 100, 100);
                        Owner.Image_ImageView.SetImageBitmap(Newbm);
                    }
                    catch { }
                }

                // Copies each detail control's ShowText into its box; CtrlName is cast to
                // EditText, so every entry in D_CtrlList must hold an EditText.
                for (int m = 0; m < Owner.D_CtrlList.Count; m++)
                {
                    if (((EditText)Owner.D_CtrlList[m].CtrlName).Text != Owner.D_CtrlList[m].ShowText)
                    {
                        ((EditText)Owner.D_CtrlList[m].CtrlName).Text = Owner.D_CtrlList[m].ShowText;
                    }
                }

                // Records whether batch selection was opened; when true it also suppresses the
                // barcode auto-enter below.
                Boolean _IsAutoBatch = false;
                if (Owner.Ctrl_D_BatchNo != null)
                {
                    // With an empty batch box the choice of opening a batch picker is left to
                    // Bill_Selected_AutoShowBatch, which receives SelectRow and the open-window
                    // flag by reference.
                    if (Owner.Ctrl_D_BatchNo.ShowText == "")//当批号框没有值时：根据货物系统信息得到从选择窗口确定批号的模式
                    {

                        if (Owner.Ctrl_D_BatchNo.ComBoxDataTable != null)
                        {
                            Boolean _Is_Open_Bill_Select_Activity = false;
                            if (XH_Bill.User_ChangeClass.Bill_Selected_AutoShowBatch(Owner.BillName, false, ref Owner.SelectRow, ref _Is_Open_Bill_Select_Activity))
                            {
                                // Selection opens when at least one candidate batch row exists,
                                // or, with no rows, when the call set the open-window flag.
                                if (Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1)
                                {
                                    _IsAutoBatch = true;
                                }
                                else if (_Is_Open_Bill_Select_Activity)
                                {
                                    _IsAutoBatch = true;
                                }
                                // Simulates a click on the batch button and returns at once, so
                                // quantity display and focus changes do not happen in this pass.
                                if (_IsAutoBatch)
                                {
                                    //点击批号控件的按钮
                                    Owner.Btn_SelectClick(Owner.Ctrl_D_BatchNo.Ctrl_Button, null);

                                    return;
                                }
                            }
                        }
                    }
                    else//当批号有值：自动检索批号信息有效性
                    {
                        // A filled batch is matched against the candidate rows by exact,
                        // case-sensitive comparison with AddDataText; the first matching row wins
                        // and the loop stops.
                        try
                        {
                            Boolean _Is_BatchNoEquate = false;
                            if (Owner.Ctrl_D_BatchNo.ComBoxDataTable != null && Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                            {
                                for (int k = 0; k < Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; k++)
                                {
                                    if (Owner.Ctrl_D_BatchNo.ShowText == Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[k]["AddDataText"].ToString())
                                    {
                                        _Is_BatchNoEquate = true;

                                        // Copies the matched row's Assist_StockNumber into the
                                        // stock control's ReturnID and ShowText, then its box.
                                        try//添加与批号一起远端的控件值
                                        {
                                            if (Owner.Ctrl_D_StockNumber != null)
                                            {
                                                Owner.Ctrl_D_StockNumber.ReturnID = Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[k]["Assist_StockNumber"].ToString();
                                                Owner.Ctrl_D_StockNumber.ShowText = Owner.Ctrl_D_StockNumber.ReturnID;

                                                if (((EditText)Owner.Ctrl_D_StockNumber.CtrlName).Text != Owner.Ctrl_D_StockNumber.ShowText) { ((EditText)Owner.Ctrl_D_StockNumber.CtrlName).Text = Owner.Ctrl_D_StockNumber.ShowText; }
                                            }
                                        }
                                        catch { }
                                        // AssistText1 is parsed as a date and rewritten as
                                        // "yyyy-MM-dd"; an unparsable value throws, is swallowed,
                                        // and leaves the production date unchanged while later
                                        // fields are still filled.
                                        try
                                        {
                                            if (Owner.Ctrl_D_BatchNo_ProductDate != null)
                                            {
                                                Owner.Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[k]["AssistText1"].ToString()).ToString("yyyy-MM-dd");
                                                Owner.Ctrl_D_BatchNo_ProductDate.ShowText = Owner.Ctrl_D_BatchNo_ProductDate.ReturnID;

                                                if (((EditText)Owner.Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Owner.Ctrl_D_BatchNo_ProductDate.ShowText) { ((EditText)Owner.Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Owner.Ctrl_D_BatchNo_ProductDate.ShowText; }
                                            }
                                        }
                                        catch { }
                                        // AssistText2 fills the valid-date control the same way,
                                        // in its own try block.
                                        try
                                        {
                                            if (Owner.Ctrl_D_BatchNo_ValidDate != null)
                                            {
                                                Owner.Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[k]["AssistText2"].ToString()).ToString("yyyy-MM-dd");
                                                Owner.Ctrl_D_BatchNo_ValidDate.ShowText = Owner.Ctrl_D_BatchNo_ValidDate.ReturnID;

                                                if (((EditText)Owner.Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Owner.Ctrl_D_BatchNo_ValidDate.ShowText) { ((EditText)Owner.Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Owner.Ctrl_D_BatchNo_ValidDate.ShowText; }
                                            }
                                        }
                                        catch { }

                                        // Stores the matched row and its index so the batch
                                        // control's current selection points at that candidate.
                                        Owner.Ctrl_D_BatchNo.Ctrl_SelectDataRow = Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[k];
                                        Owner.Ctrl_D_BatchNo.ComBoxItem_Index = k;

                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }

                // With the barcode checkbox on and no batch picker opened, the line is entered as
                // if the add button were pressed, and the quantity and focus steps are skipped.
                if (!_IsAutoBatch && Owner.Check_Barcode.Checked)
                {
                    Owner.Add_Goods_Enter_Click(null, null);
                    return;
                }

                try
                {
                    // Without a selected goods row the quantity display is left untouched.
                    if (Owner.SelectRow != null)
                    {
                        try
                        {
                            if (Owner.amountTextView != null)
                            {
                                //清除高亮显示信息
                                try
                                {
                                    // Clears highlights for whichever list mode is active; grid
                                    // mode keeps one list on GridView1 and another on its adapter,
                                    // and both are cleared.
                                    if (FentaRix.Global_Variables.Is_DataGridView)
                                    {
                                        Owner.GridView1.Highlight_List.Clear();
                                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    }
                                    else
                                    {
                                        Owner.NewAdapter.Highlight_List.Clear();
                                    }
                                }
                                catch { }

                                //单据已有的数条件信息
                                DataRow TempRow = Owner.FindGoodsList();
                                // FindGoodsList returns the bill line already holding this goods;
                                // without one the box shows "0", otherwise the line's quantity
                                // column from D_Qty_ColumnName formatted by DecmailToString.
                                if (TempRow == null)
                                {
                                    Owner.amountTextView.Text = "0";
                                }
                                else
                                {
                                    //单据已有的数
                                    Owner.amountTextView.Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(TempRow[Owner.D_Qty_ColumnName].ToString());

                                    //高亮显示
                                    try
                                    {
                                        if (FentaRix.Global_Variables.Is_DataGridView)
                                        {
                                            // The row's position in D_DataTable is used directly
                                            // as the list position, so the visible rows must
                                            // follow D_DataTable's order.
                                            int theIndex = Owner.D_DataTable.Rows.IndexOf(TempRow);

                                            // Scrolls the row into view, then sets the same single
                                            // index in both highlight lists and invalidates the
                                            // adapter so it redraws.
                                            Owner.GridView1.DataGrid_ListView.SetSelection(theIndex);
                                            Owner.GridView1.Highlight_List.Clear();
                                            Owner.GridView1.Highlight_List.Add(theIndex);
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(theIndex);
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            // Plain list mode does the same with Goods_ListView
                                            // and NewAdapter.
                                            int theIndex = Owner.D_DataTable.Rows.IndexOf(TempRow);

                                            Owner.Goods_ListView.SetSelection(theIndex);
                                            Owner.NewAdapter.Highlight_List.Clear();
                                            Owner.NewAdapter.Highlight_List.Add(theIndex);
                                            Owner.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch { }
                                }
                            }
                            {
                                //检验单评定合格数
                                DataRow TempRow = Owner.FindGoodsList_Old();
                                // A second figure from FindGoodsList_Old's Qty column is appended
                                // on a new line; when no such row exists "(--)" is appended
                                // instead.
                                if (TempRow != null)
                                {
                                    Owner.amountTextView.Text += "\n(" + FentaRix.Global_Variables.FunctionSet.DecmailToString(TempRow["Qty"].ToString());
                                }
                                else
                                {
                                    Owner.amountTextView.Text += "\n(--)";
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }

                // Focus moves by default; billCheckHandler, when set, can clear the flag through
                // the reference to keep the cursor where it is.
                Boolean _Is_GoToCurrsor = true;
                if (Owner.billCheckHandler != null) { Owner.billCheckHandler.GoToCurrsor(context, ref _Is_GoToCurrsor); }
                if (_Is_GoToCurrsor)
                {
                    // The stored default value decides focus: "EnterQty" focuses the quantity box,
                    // "EnterPice" the price box, and any other value leaves focus unchanged.
                    switch (FentaRix.Global_Variables.FunctionSet.Get_DefValue("批号是否需要数量"))
                    {
                        case "EnterQty":
                            Owner.GoToCurrsors(context, ref Owner.Ctrl_D_GoodsNumber, true);//数量框获得焦点
                            break;
                        case "EnterPice":
                            Owner.GoToCurrsors(context, ref Owner.Ctrl_D_Price, true);//单价框获得焦点
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 批量扫描进度显示
        /// </summary>
        private sealed class ProgressMessageUpdater
        {
            /// <summary>
            /// Zero-based index of the row being processed; shown plus one.
            /// </summary>
            public int Index;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// With Index 4 and 20 source rows the message reads "批量扫描录入中...5/20行"; any failure,
            /// such as a missing dialog, is ignored.
            /// </summary>
            internal void UpdateProgressMessage()
            {
                try
                {
                    Owner.progressDialog.SetMessage("批量扫描录入中..." + (Index + 1).ToString() + "/" + Owner.D_DataTable_Source.Rows.Count.ToString() + "行");
                }
                catch { }
            }
        }

        /// <summary>
        /// 批量扫描错误显示
        /// </summary>
        private sealed class ErrorDialogCloser
        {
            /// <summary>
            /// Exception passed on to the error message.
            /// </summary>
            public Exception ex;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Closes the progress dialog before reporting, ignoring failure when it is not
            /// showing, then shows the error with the bill name.
            /// </summary>
            internal void ShowErrorDialog()
            {
                try { Owner.progressDialog.Dismiss(); }
                catch { }
                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, ex, "", "扫描时发生错误！", "单据名称：" + Owner.BillName, true);
            }
        }

        /// <summary>
        /// 快速批号录入条码窗口
        /// </summary>
        private sealed class FastBarcodeDialogHandler
        {
            /// <summary>
            /// Box into which barcodes are scanned or typed before being queued.
            /// </summary>
            public EditText Edit_Barcode;
            /// <summary>
            /// Adapter whose ListItem holds the queued barcodes; its count decides whether the
            /// dialog may close.
            /// </summary>
            public FentaRix.ComboxItemAdapter Barcode_Adapter;
            /// <summary>
            /// Button clicked programmatically when Enter is pressed in the barcode box.
            /// </summary>
            public Button Btn_Enter;
            public FentaRix.User_Dialog Dialog_Fast_Barcode;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Whitespace-only input is ignored, but non-blank text is stored untrimmed; the box is
            /// cleared afterwards for the next scan.
            /// </summary>
            internal void AddBarcodeItem(object e, EventArgs i)
            {
                try
                {
                    if (Edit_Barcode.Text.Trim() != "")
                    {
                        FentaRix.ComBoxItemData itemData = new FentaRix.ComBoxItemData();
                        itemData.ItemText = Edit_Barcode.Text;
                        Barcode_Adapter.ListItem.Add(itemData);
                        Barcode_Adapter.NotifyDataSetChanged();
                        Edit_Barcode.Text = "";
                    }
                }
                catch { }
            }

            internal bool HandleBarcodeKey(View v, KeyEvent Key_e)
            {
                try
                {
                    // Enter triggers the add button and is consumed. Other keys return false so
                    // the box still receives them.
                    if (Key_e.KeyCode == Keycode.Enter)
                    {
                        Btn_Enter.CallOnClick();
                        return true;
                    }
                    return false;
                }
                catch { }
                // Any exception while handling the key is treated as not handled.
                return false;
            }

            /// <summary>
            /// IsColse is reset to false first and set true only when no barcodes are queued, which
            /// also ends fast barcode mode; with queued items a stored message is shown and IsColse
            /// stays false.
            /// </summary>
            internal void CloseFastBarcode(object e, EventArgs i)
            {
                try
                {
                    Dialog_Fast_Barcode.IsColse = false;
                    if (Barcode_Adapter.ListItem.Count == 0)
                    {
                        Dialog_Fast_Barcode.IsColse = true;
                        Owner.Is_FastBarcode = false;
                    }
                    else
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, null, Licensing.Core.ResourceStrings.ReadStoredString(19948), "", "", true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 扫描条码失败
        /// </summary>
        private sealed class BarcodeCheckState
        {
            /// <summary>
            /// Barcode text that failed the check.
            /// </summary>
            public string ErrorBarcode;
            public Bill_SN_Check_Activity Owner;

            /// <summary>
            /// Appends the barcode to List_Error, whose adapter must be a ComboxItemAdapter; there
            /// is no try block, so a failure reaches the caller.
            /// </summary>
            internal void AddErrorItem()
            {
                FentaRix.ComBoxItemData itemData = new FentaRix.ComBoxItemData();
                itemData.ItemText = ErrorBarcode;
                ((FentaRix.ComboxItemAdapter)Owner.List_Error.Adapter).ListItem.Add(itemData);
                ((FentaRix.ComboxItemAdapter)Owner.List_Error.Adapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// 选择货物录入进度显示
        /// </summary>
        private sealed class GoodsLoopState
        {
            /// <summary>
            /// Zero-based index of the selected row being entered.
            /// </summary>
            public int Index;
            /// <summary>
            /// Holds the progress bar dialog whose message is updated.
            /// </summary>
            public DoubleGoodsState2 ProgressHolder;

            /// <summary>
            /// The total comes from the global selection table rather than D_DataTable_Source, so
            /// the count reflects rows picked in the selection window.
            /// </summary>
            internal void UpdateSelectProgress()
            {
                try
                {
                    string message = "批量扫描录入中..." + (Index + 1).ToString() + "/" + FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count.ToString() + "行";
                    ProgressHolder.BarDialog.SetMessage(message);
                }
                catch { }
            }
        }

        /// <summary>
        /// Holds the progress bar dialog shared with GoodsLoopState through ProgressHolder.
        /// </summary>
        private sealed class DoubleGoodsState2
        {
            public FentaRix.User_ProgressBarDialog BarDialog;

            /// <summary>
            /// Dismisses the dialog, ignoring any failure, for example when it is not showing.
            /// </summary>
            internal void DismissBarDialog()
            {
                try { BarDialog.Dismiss(); }
                catch { }
            }

            /// <summary>
            /// Does the same dismissal as DismissBarDialog, again ignoring any failure.
            /// </summary>
            internal void CloseBarDialog()
            {
                try { BarDialog.Dismiss(); }
                catch { }
            }
        }
    }
}
