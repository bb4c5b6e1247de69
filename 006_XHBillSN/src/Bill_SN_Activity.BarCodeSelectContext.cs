/*
 * Handles what happens after a barcode or goods lookup on the serial-number bill screen, and the
 * dialogs that follow it. BarCodeSelectContext either shows a pick list when several barcode rows
 * matched, or passes the current row straight to XH_Bill.User_ChangeClass.SelectGoodsCheck. When
 * that check returns false, the code calls Goods_SelectMessageComplete itself. The other nested
 * classes hold shared scan state and error cleanup, and BindState closes a lookup list, copies its
 * text back and moves focus. SnDialogContext adds serial numbers to the serial-number list, either
 * from a stock query or from a generated numeric range. All of them work through one
 * Bill_SN_Activity instance, whose SelectRow, D_DataTable and SN_Privilege.SN_Table they read and
 * update.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Activity = Android.App.Activity;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 条码选择（多个条码时弹出选择列表）
        /// </summary>
        private sealed partial class BarCodeSelectContext
        {
            /// <summary>
            /// Entry point after a lookup. With the IsBarCodes_Select privilege and more than one
            /// row in BarCode_Table, it shows a list and leaves the rest to OnBarCodeItemSelected.
            /// In every other case it runs the goods check at once on whatever SelectRow already
            /// holds. If SelectGoodsCheck returns false, Goods_SelectMessageComplete is called here
            /// with IsSelectBarCode and Select_GoodsNumber. If it returns true, nothing more
            /// happens in this method.
            /// </summary>
            internal void SelectBarCode()
            {
                // A failure to dismiss the earlier dialog is ignored, so the selection still goes
                // ahead.
                try
                {
                    if (ScanState.Activity.UShowDialog != null)
                        ScanState.Activity.UShowDialog.Dismiss();
                }
                catch { }

                // Without the privilege, several matching rows never produce a list, and the else
                // branch runs the same check but with a single level of error handling.
                if (Bill_SN_Activity.User_Privilege.IsBarCodes_Select)
                {
                    //多个条码，弹出选择列表
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        // One GridViewType per row, in table order, so the index the dialog
                        // reports maps directly back to BarCode_Table.Rows in
                        // OnBarCodeItemSelected.
                        List<GridViewType> ItemList = new List<GridViewType>();
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            GridViewType Item = new GridViewType();
                            Item.SourceRow = BarCode_Table.Rows[i];
                            ItemList.Add(Item);
                        }

                        // The visible columns depend on a value read from the goods-name control's
                        // data row. This code sits outside any try block, so an exception here,
                        // such as a missing column on the DataRow indexer, reaches the caller.
                        List<string> ShowColumns = Global_Variables.FunctionSet.Get_ShowColumnList(ScanState.Activity,
                            ScanState.Activity.Ctrl_D_GoodsName.Ctrl_DataRow[ResourceStrings.ReadStoredString(10120)].ToString(), false);
                        GridViewAdapter ListAdapter = new GridViewAdapter(ScanState.Activity, "", "", ItemList, ShowColumns, false, false, false);

                        AlertDialog.Builder Builder = new AlertDialog.Builder(ScanState.Activity);
                        Builder.SetTitle(ResourceStrings.ReadStoredString(19482));
                        Builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        // Tapping an entry closes the dialog and calls OnBarCodeItemSelected with
                        // the entry's position in e.Which.
                        Builder.SetAdapter(ListAdapter, new EventHandler<DialogClickEventArgs>(OnBarCodeItemSelected));
                        // The negative button has an empty handler: it only closes the dialog,
                        // selects no row and resets no state.
                        Builder.SetNegativeButton(ResourceStrings.ReadStoredString(410), new EventHandler<DialogClickEventArgs>((object s, DialogClickEventArgs e) => { }));
                        // Back key and outside taps cannot close the list, so the user has to pick
                        // a row or press the negative button.
                        Builder.SetCancelable(false);
                        Builder.Show();
                        // With the list open, selection finishes later in the click handler, so
                        // nothing more runs here.
                        return;
                    }

                    // Reached with one row or none. SelectRow is not set from BarCode_Table here;
                    // SelectGoodsCheck receives the existing SelectRow by ref and may replace it.
                    try
                    {
                        // The party control prefers the client control over the supplier control,
                        // and stays null if neither exists.
                        Struct_Class.CtrlMessage ctrlMessage = null;

                        if (ScanState.Activity.Ctrl_Bill_Client != null)
                            ctrlMessage = ScanState.Activity.Ctrl_Bill_Client;
                        else if (ScanState.Activity.Ctrl_Bill_Supplier != null)
                            ctrlMessage = ScanState.Activity.Ctrl_Bill_Supplier;

                        Struct_Class.CtrlMessage CtrlMessage_Ware = null;   //进出仓库

                        // The warehouse control prefers the detail stock control over the bill
                        // stock control.
                        if (ScanState.Activity.Ctrl_D_Stock != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_D_Stock;
                        else if (ScanState.Activity.Ctrl_Bill_Stock != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_Stock;

                        // When it exists, the PD number control replaces whichever stock control
                        // was picked above.
                        if (ScanState.Activity.Ctrl_Bill_PD_Number != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_PD_Number;

                        //选择商品
                        if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(ScanState.Activity, ScanState.Activity.BillName, "", true,
                            ScanState.Activity.Is_FastBarcode, ScanState.IsSelectBarCode, ref ScanState.Activity.SelectRow,
                            ScanState.Activity.D_DataTable, ScanState.Activity.SN_Privilege.SN_Table, ctrlMessage, CtrlMessage_Ware, ScanState.Select_GoodsNumber,
                            new CompleteHandlers(ScanState.Activity.Goods_SelectMessageComplete),
                            new CancelHandlers(ScanState.Activity.ReleaseSelectData)))
                        {
                            // Runs only when SelectGoodsCheck returns false; the array always
                            // holds IsSelectBarCode first and Select_GoodsNumber second.
                            ScanState.Activity.Goods_SelectMessageComplete(new object[] { ScanState.IsSelectBarCode, ScanState.Select_GoodsNumber });
                        }
                    }
                    catch (Exception ex)
                    {
                        // The cleanup can throw too, for example if Goods_Select_DataSet is null.
                        // That second error is reported with a different message and with false as
                        // the last argument.
                        try
                        {
                            // The goods-selection data set is disposed before the dialog is
                            // dismissed and the message is recorded.
                            ScanState.Activity.Goods_Select_DataSet.Dispose();

                            if (ScanState.Activity.UShowDialog != null)
                                ScanState.Activity.UShowDialog.Dismiss();

                            // Fast_ErrorStr is set in both fast and normal mode; in fast mode it
                            // is the only trace of the error.
                            ScanState.Fast_ErrorStr = ex.Message;

                            // A popup appears only outside fast-barcode mode, and only when the
                            // message differs from resource string 10670. That one message is
                            // therefore always silent.
                            if (ScanState.Activity.Is_FastBarcode == false && ex.Message != ResourceStrings.ReadStoredString(10670))
                                Global_Variables.FunctionSet.MessgeError(ScanState.Activity, ex, "", ResourceStrings.ReadStoredString(10934), ScanState.Activity.BillName ?? "", true);
                        }
                        catch (Exception ex2)
                        {
                            Global_Variables.FunctionSet.MessgeError(ScanState.Activity, ex2, "", ResourceStrings.ReadStoredString(19498), ScanState.Activity.BillName ?? "", false);
                        }
                    }
                }
                else
                {
                    // Same steps as the privileged single-row path, but there is no inner guard,
                    // so an exception during cleanup leaves SelectBarCode.
                    try
                    {
                        Struct_Class.CtrlMessage ctrlMessage = null;

                        if (ScanState.Activity.Ctrl_Bill_Client != null)
                            ctrlMessage = ScanState.Activity.Ctrl_Bill_Client;
                        else if (ScanState.Activity.Ctrl_Bill_Supplier != null)
                            ctrlMessage = ScanState.Activity.Ctrl_Bill_Supplier;

                        Struct_Class.CtrlMessage CtrlMessage_Ware = null;   //进出仓库

                        if (ScanState.Activity.Ctrl_D_Stock != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_D_Stock;
                        else if (ScanState.Activity.Ctrl_Bill_Stock != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_Stock;

                        if (ScanState.Activity.Ctrl_Bill_PD_Number != null)
                            CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_PD_Number;

                        //选择商品
                        if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(ScanState.Activity, ScanState.Activity.BillName, "", true,
                            ScanState.Activity.Is_FastBarcode, ScanState.IsSelectBarCode, ref ScanState.Activity.SelectRow,
                            ScanState.Activity.D_DataTable, ScanState.Activity.SN_Privilege.SN_Table, ctrlMessage, CtrlMessage_Ware, ScanState.Select_GoodsNumber,
                            new CompleteHandlers(ScanState.Activity.Goods_SelectMessageComplete),
                            new CancelHandlers(ScanState.Activity.ReleaseSelectData)))
                        {
                            ScanState.Activity.Goods_SelectMessageComplete(new object[] { ScanState.IsSelectBarCode, ScanState.Select_GoodsNumber });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Same cleanup as above. A null or failing data set here throws out of the
                        // catch block.
                        ScanState.Activity.Goods_Select_DataSet.Dispose();

                        if (ScanState.Activity.UShowDialog != null)
                            ScanState.Activity.UShowDialog.Dismiss();

                        ScanState.Fast_ErrorStr = ex.Message;

                        if (ScanState.Activity.Is_FastBarcode == false && ex.Message != ResourceStrings.ReadStoredString(10670))
                            Global_Variables.FunctionSet.MessgeError(ScanState.Activity, ex, "", ResourceStrings.ReadStoredString(10934), ScanState.Activity.BillName ?? "", true);
                    }
                }
            }

            /// <summary>
            /// 条码列表选择项
            /// </summary>
            internal void OnBarCodeItemSelected(object sender, DialogClickEventArgs e1)
            {
                try
                {
                    // e1.Which is the tapped position, which equals the row index because the list
                    // was built in table order. SelectRow is set before the check so
                    // SelectGoodsCheck works on the chosen row.
                    ScanState.Activity.SelectRow = BarCode_Table.Rows[e1.Which];

                    Struct_Class.CtrlMessage ctrlMessage = null;

                    if (ScanState.Activity.Ctrl_Bill_Client != null)
                        ctrlMessage = ScanState.Activity.Ctrl_Bill_Client;
                    else if (ScanState.Activity.Ctrl_Bill_Supplier != null)
                        ctrlMessage = ScanState.Activity.Ctrl_Bill_Supplier;

                    Struct_Class.CtrlMessage CtrlMessage_Ware = null;   //进出仓库

                    if (ScanState.Activity.Ctrl_D_Stock != null)
                        CtrlMessage_Ware = ScanState.Activity.Ctrl_D_Stock;
                    else if (ScanState.Activity.Ctrl_Bill_Stock != null)
                        CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_Stock;

                    if (ScanState.Activity.Ctrl_Bill_PD_Number != null)
                        CtrlMessage_Ware = ScanState.Activity.Ctrl_Bill_PD_Number;

                    //选择商品
                    if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(ScanState.Activity, ScanState.Activity.BillName, "", true,
                        ScanState.Activity.Is_FastBarcode, ScanState.IsSelectBarCode, ref ScanState.Activity.SelectRow,
                        ScanState.Activity.D_DataTable, ScanState.Activity.SN_Privilege.SN_Table, ctrlMessage, CtrlMessage_Ware, ScanState.Select_GoodsNumber,
                        new CompleteHandlers(ScanState.Activity.Goods_SelectMessageComplete),
                        new CancelHandlers(ScanState.Activity.ReleaseSelectData)))
                    {
                        // As in SelectBarCode, the completion callback is invoked directly only
                        // when the check returns false.
                        ScanState.Activity.Goods_SelectMessageComplete(new object[] { ScanState.IsSelectBarCode, ScanState.Select_GoodsNumber });
                    }
                }
                catch (Exception ex)
                {
                    // Same cleanup as in SelectBarCode's unguarded branch.
                    ScanState.Activity.Goods_Select_DataSet.Dispose();

                    if (ScanState.Activity.UShowDialog != null)
                        ScanState.Activity.UShowDialog.Dismiss();

                    ScanState.Fast_ErrorStr = ex.Message;

                    if (ScanState.Activity.Is_FastBarcode == false && ex.Message != ResourceStrings.ReadStoredString(10670))
                        Global_Variables.FunctionSet.MessgeError(ScanState.Activity, ex, "", ResourceStrings.ReadStoredString(10934), ScanState.Activity.BillName ?? "", true);
                }
            }
        }

        /// <summary>
        /// 快速查询商品结果处理 - 异常信息处理
        /// </summary>
        private sealed class ErrorContext2
        {
            /// <summary>
            /// Message shown to the user when not in fast-barcode mode.
            /// </summary>
            public string ErrorStr;
            /// <summary>
            /// Gives access to ScanState and through it to the activity.
            /// </summary>
            public BarCodeSelectContext BarCodeContext;

            /// <summary>
            /// Error sound and vibration always happen. In normal mode it also shows ErrorStr,
            /// clears the barcode box and sets select-all-on-focus, so the next entry replaces
            /// rather than appends.
            /// </summary>
            internal void PlayErrorFeedback()
            {
                Global_Variables.FunctionSet.Play_Error_Sound(BarCodeContext.ScanState.Activity, ResourceStrings.ReadStoredString(10586));
                Global_Variables.FunctionSet.Start_Vibration(BarCodeContext.ScanState.Activity);

                if (BarCodeContext.ScanState.Activity.Is_FastBarcode == false)
                {
                    Global_Variables.FunctionSet.MessgeError(BarCodeContext.ScanState.Activity, null, ErrorStr, "", "", true);
                    BarCodeContext.ScanState.Activity.EText_Barcode.Text = "";
                    BarCodeContext.ScanState.Activity.EText_Barcode.SetSelectAllOnFocus(true);
                }
            }
        }

        /// <summary>
        /// 条码查询状态
        /// </summary>
        private sealed class ActivityState
        {
            /// <summary>
            /// Passed into SelectGoodsCheck and into the completion arguments together with
            /// Select_GoodsNumber.
            /// </summary>
            public bool IsSelectBarCode;  //记录是条码还是商品编码
            public string Select_GoodsNumber;
            /// <summary>
            /// Holds the last exception message from goods selection; the catch blocks write it.
            /// </summary>
            public string Fast_ErrorStr;
            public Bill_SN_Activity Activity;
        }

        /// <summary>
        /// 商品选择异常处理
        /// </summary>
        private sealed class ExceptionContext
        {
            public Exception Error;
            public ActivityState State;

            /// <summary>
            /// Does the same cleanup as the catch blocks in BarCodeSelectContext but does not set
            /// Fast_ErrorStr. Error and State must be non-null before the call.
            /// </summary>
            internal void ReportFailure()
            {
                State.Activity.Goods_Select_DataSet.Dispose();

                if (State.Activity.UShowDialog != null)
                    State.Activity.UShowDialog.Dismiss();

                if (State.Activity.Is_FastBarcode == false && Error.Message != ResourceStrings.ReadStoredString(10670))
                    Global_Variables.FunctionSet.MessgeError(State.Activity, Error, "", ResourceStrings.ReadStoredString(10934), State.Activity.BillName ?? "", true);
            }
        }

        /// <summary>
        /// 自动查找商品行
        /// </summary>
        private sealed class BindState
        {
            /// <summary>
            /// The lookup list dialog whose dismissal this class handles.
            /// </summary>
            public User_Dialog ShowList;
            /// <summary>
            /// The input control that the chosen or typed text is written back to.
            /// </summary>
            public Struct_Class.CtrlMessage CurrCtrl;
            public Context context;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Runs when the lookup list closes. It copies the chosen or typed text into CurrCtrl
            /// and its EditText, then either starts goods entry or shows the current row's
            /// quantity. It finally moves focus according to billHandler and a stored default.
            /// </summary>
            internal void OnListDialogDismissed(object sender, EventArgs e)
            {
                // Resetting to -1 clears the list's selected index so no old choice remains.
                ShowList.ListItemSelectIndex = -1;

                bool IsOldData = false;
                // A combo table with rows means the list offered choices, so SelectText is read. A
                // null or empty table (0 rows) means free input, so InputEdit is read.
                if (CurrCtrl.ComBoxDataTable != null && CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                {
                    IsOldData = true;
                }

                if (IsOldData)
                {
                    if (ShowList.SelectText != null)
                        CurrCtrl.ShowText = ShowList.SelectText.Text;
                }
                else
                {
                    if (ShowList.InputEdit != null)
                        CurrCtrl.ShowText = ShowList.InputEdit.Text;
                }

                // CtrlName is cast to EditText. The Text is assigned only when it differs from
                // ShowText, so an unchanged value is not written again.
                if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ShowText)
                {
                    ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ShowText;
                }

                // Text is copied out before Dismiss, so the dialog's fields are read while it is
                // still open.
                ShowList.Dismiss();  //关闭当前界面

                //选择物品（字段关键词）
                if (Activity.Check_Barcode.Checked == true)
                {
                    // With Check_Barcode checked, goods entry runs with null sender and args. The
                    // return skips the stock display and every focus move below.
                    Activity.Add_Goods_Enter_Click(null, null);
                    return;
                }

                //异常处理
                try
                {
                    //选择行
                    if (Activity.SelectRow != null)
                    {
                        try
                        {
                            //现存量
                            if (Activity.statusTextView != null)
                            {
                                // FindGoodsList supplies the row whose quantity is shown; a null
                                // result shows resource string 1672 instead.
                                DataRow dr = Activity.FindGoodsList();
                                if (dr != null)
                                {
                                    // The quantity cell is formatted by DecmailToString, and a
                                    // null result becomes an empty string.
                                    Activity.statusTextView.Text = Global_Variables.FunctionSet.DecmailToString(dr[Activity.D_Qty_ColumnName].ToString()) ?? "";

                                    try
                                    {
                                        // Global_Variables.Is_DataGridView picks the list control.
                                        // GridView1 with its multi-line adapter is used in grid
                                        // mode, otherwise Goods_ListView with NewAdapter.
                                        if (Global_Variables.Is_DataGridView)
                                        {
                                            // Rows.IndexOf returns -1 when the row is not part of
                                            // D_DataTable. Any error from scrolling or
                                            // highlighting is swallowed by the surrounding catch.
                                            int RowIndex = Activity.D_DataTable.Rows.IndexOf(dr);
                                            Activity.GridView1.DataGrid_ListView.SetSelection(RowIndex);
                                            // Clearing before adding keeps exactly one highlighted
                                            // index, and both the view's list and the adapter's
                                            // list are kept in step.
                                            Activity.GridView1.Highlight_List.Clear();
                                            Activity.GridView1.Highlight_List.Add(RowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(RowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            // In list mode only NewAdapter's highlight list is
                                            // updated before the view is invalidated.
                                            int IndexOfRow = Activity.D_DataTable.Rows.IndexOf(dr);
                                            Activity.Goods_ListView.SetSelection(IndexOfRow);
                                            Activity.NewAdapter.Highlight_List.Clear();
                                            Activity.NewAdapter.Highlight_List.Add(IndexOfRow);
                                            Activity.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Shown when FindGoodsList returns null.
                                    Activity.statusTextView.Text = ResourceStrings.ReadStoredString(1672);
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }

                //跳入下一行
                bool IsGoCurrsor = true;

                //下级目标操作
                if (Activity.billHandler != null)
                {
                    //IsGoCurrsor 决定是否恢复原来光标
                    Activity.billHandler.GoToCurrsor(context, ref IsGoCurrsor);
                }

                //恢复到数量
                if (IsGoCurrsor == true)
                {
                    // The stored default chooses the focus target. A match with 9644 focuses
                    // quantity, with 9378 focuses price, and any other value leaves focus where
                    // billHandler put it.
                    string FocusTarget = Global_Variables.FunctionSet.Get_DefValue(ResourceStrings.ReadStoredString(19518));

                    if (FocusTarget == ResourceStrings.ReadStoredString(9644))
                    {
                        //跳入商品数量
                        Activity.GoToCurrsors(context, ref Activity.Ctrl_D_GoodsNumber, true);
                    }
                    else if (FocusTarget == ResourceStrings.ReadStoredString(9378))
                    {
                        //跳入商品单价
                        Activity.GoToCurrsors(context, ref Activity.Ctrl_D_Price, true);
                    }
                }
            }
        }

        /// <summary>
        /// 序列号对话框
        /// </summary>
        private sealed partial class SnDialogContext
        {
            /// <summary>
            /// Pressing Enter in the serial-number input clicks this button, through
            /// OnSnKeyPressed.
            /// </summary>
            public Button Btn_Sn_BarCodeAdd;

            /// <summary>
            /// 序列号对话框 - 控件
            /// </summary>
            public string[] SN_CSS;

            /// <summary>
            /// Its trimmed text goes to Get_Auto_Sn_Number for every generated number.
            /// </summary>
            public EditText Edit_Sn_In_CSS;      //长厂识别
            /// <summary>
            /// Its trimmed text is the query sent to Get_GoodsSN_Out_List.
            /// </summary>
            public EditText Edit_Sn_Select_Txt;  //查询框

            /// <summary>
            /// 当前列表
            /// </summary>
            public ListView LView_SN;

            /// <summary>
            /// Digit count for generated numbers; it must be non-empty and a valid int.
            /// </summary>
            public EditText Edit_Sn_No_Number;   //生成位数
            public EditText Edit_Sn_In_Start;    //生成序列号起始
            public EditText Edit_Sn_In_End;      //生成序列号结束
            /// <summary>
            /// Prefix placed in front of each generated number.
            /// </summary>
            public EditText Edit_Sn_In_Code;     //生成序列号前码
            public EditText Edit_Sn_BarCode;     //条码识别

            /// <summary>
            /// 序列号对话框界面
            /// </summary>
            public User_Dialog SN_Dialog;

            /// <summary>
            /// Supplies the activity and SNSelectstr, the extra filter text appended to SN_Table
            /// queries.
            /// </summary>
            public ActivityHolder Holder;

            /// <summary>
            /// Created on the first ShowSnListDialog call and reused after that, so each dialog
            /// gets the same delegate.
            /// </summary>
            public EventHandler<AdapterView.ItemClickEventArgs> ItemClickHandler;

            /// <summary>
            /// Enter clicks the add button and returns true to consume the key. Other keys return
            /// false so normal handling continues. The key action is not checked.
            /// </summary>
            internal bool OnSnKeyPressed(View v, KeyEvent e)
            {
                if (e.KeyCode == Keycode.Enter)
                {
                    Btn_Sn_BarCodeAdd.CallOnClick();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Builds a fresh dialog on each call. Any exception is swallowed, so a failure only
            /// means no list appears.
            /// </summary>
            internal void ShowSnListDialog(object s2, EventArgs e2)
            {
                try
                {
                    //对话框（有列表）
                    User_Dialog ListDialog = new User_Dialog(Holder.Activity, Resource.Style.MyDialog);

                    //标题
                    ListDialog.SetTitle(ResourceStrings.ReadStoredString(19526));
                    ListDialog.SetTitleSize(25);

                    // The null-coalescing assignment creates and stores the handler on first use,
                    // then hands it to the check-box list of SN_CSS entries.
                    ListDialog.SetListView_CheckBox(SN_CSS, ItemClickHandler ?? (ItemClickHandler = new EventHandler<AdapterView.ItemClickEventArgs>(OnSnItemClicked)), false, false, true);

                    ListDialog.Show();  //开启界面
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// e3.Position indexes SN_CSS directly, so the list order must match the array.
            /// </summary>
            internal void OnSnItemClicked(object s3, AdapterView.ItemClickEventArgs e3)
            {
                Edit_Sn_In_CSS.Text = SN_CSS[e3.Position];
            }

            /// <summary>
            /// Adds serial numbers that the stock query returns for the selected goods and
            /// warehouse. Each one goes in unchecked, and only if it is neither in SN_Table nor
            /// already in the list. A null result adds nothing, and any exception, including one
            /// from a null SelectRow, is reported with message 18888.
            /// </summary>
            internal void AddOutSnItems(object s2, EventArgs e2)
            {
                try
                {
                    // The warehouse ID prefers the detail stock control, then the bill stock
                    // control; with neither, it stays "".
                    String Ware = "";

                    if (Holder.Activity.Ctrl_D_Stock != null)
                        Ware = Holder.Activity.Ctrl_D_Stock.ReturnID;
                    else if (Holder.Activity.Ctrl_Bill_Stock != null)
                        Ware = Holder.Activity.Ctrl_Bill_Stock.ReturnID;

                    if (Ware == "")
                    {
                        // The feedback is queued onto the UI thread while the message is shown
                        // straight away.
                        Holder.Activity.RunOnUiThread(new Action(Holder.Activity.ReportErrorFeedback));
                        Global_Variables.FunctionSet.MessgeError(Holder.Activity, null, ResourceStrings.ReadStoredString(19544), "", "", true);
                        return;
                    }

                    // The goods ID is read from SelectRow through D_GoodsID_ColumnName, and the
                    // query text is trimmed.
                    List<String> ErrorSN = SN_ChangeClass.Get_GoodsSN_Out_List(Holder.Activity, Holder.Activity.BillName,
                        Holder.Activity.SelectRow[Holder.Activity.D_GoodsID_ColumnName].ToString(), Ware, Edit_Sn_Select_Txt.Text.Trim(),
                        Holder.Activity.SelectRow, Holder.Activity.D_CtrlList);

                    if (ErrorSN != null)
                    {
                        for (int i = 0; i < ErrorSN.Count; i++)
                        {
                            //如果列表没有此条序列号记录就添加上去
                            DataRow[] CurrSN_Row = Holder.Activity.SN_Privilege.SN_Table.Select(string.Concat(new string[] {
                                Holder.Activity.SN_Privilege.Sn_SerialNumberColumn, ResourceStrings.ReadStoredString(4898),
                                ErrorSN[i].Trim().Replace("'", "''"), ResourceStrings.ReadStoredString(36), Holder.SNSelectstr }));
                            // The filter is joined from the column name, resource strings, the
                            // value and SNSelectstr. Single quotes are doubled so the value stays
                            // one literal in the DataTable filter expression. An empty result
                            // means the number is not yet on the bill.
                            if (CurrSN_Row.Length == 0)
                            {
                                //列表数据
                                SN_ItemAdapter SN_Adapter = (SN_ItemAdapter)LView_SN.Adapter;

                                bool IsHave = false;
                                // The scan compares the untrimmed value with ItemText, while the
                                // table query above used the trimmed value.
                                for (int K = 0; K < SN_Adapter.ListItem.Count; K++)
                                {
                                    if (ErrorSN[i] == SN_Adapter.ListItem[K].ItemText)
                                    {
                                        IsHave = true;
                                    }
                                }
                                if (!IsHave)
                                {
                                    ComBoxItemData List_ItemData = new ComBoxItemData();
                                    List_ItemData.ItemText = ErrorSN[i];
                                    // false marks the new entry unchecked.
                                    List_ItemData.TagObj1 = false;

                                    ((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(List_ItemData);
                                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(Holder.Activity, ex, "", ResourceStrings.ReadStoredString(18888), Holder.Activity.BillName, true);
                }
            }

            //自动添加序列号
            internal void AddSnRange(object s2, EventArgs e2)
            {
                try
                {
                    if (Edit_Sn_No_Number.Text.Trim() == "")
                    {
                        Holder.Activity.RunOnUiThread(new Action(Holder.Activity.ReportErrorCue));
                        Global_Variables.FunctionSet.MessgeError(Holder.Activity, null, ResourceStrings.ReadStoredString(19562), "", "", true);
                        return;
                    }

                    if (Edit_Sn_In_Start.Text.Trim() == "" || Edit_Sn_In_End.Text.Trim() == "")     //判断起始序列号跟结束序列号文本框是否为空
                    {
                        Holder.Activity.RunOnUiThread(new Action(Holder.Activity.ReportErrorAlert));
                        Global_Variables.FunctionSet.MessgeError(Holder.Activity, null, ResourceStrings.ReadStoredString(19584), "", "", true);
                        return;
                    }

                    // Convert.ToInt32 throws on non-numeric or out-of-range text; the catch
                    // reports this with message 19626.
                    int SN_Start = Convert.ToInt32(Edit_Sn_In_Start.Text.Trim());
                    int SN_End = Convert.ToInt32(Edit_Sn_In_End.Text.Trim());

                    // Equal start and end pass. For example, 5 and 5 produce one number, while 7
                    // and 5 stop here.
                    if (SN_Start > SN_End)     //判断开始的序列号是否不大于结束的序列号
                    {
                        Holder.Activity.RunOnUiThread(new Action(Holder.Activity.ReportErrorSignal));
                        Global_Variables.FunctionSet.MessgeError(Holder.Activity, null, ResourceStrings.ReadStoredString(19604), "", "", true);
                        return;
                    }

                    String Ware = "";

                    if (Holder.Activity.Ctrl_D_Stock != null)
                        Ware = Holder.Activity.Ctrl_D_Stock.ReturnID;
                    else if (Holder.Activity.Ctrl_Bill_Stock != null)
                        Ware = Holder.Activity.Ctrl_Bill_Stock.ReturnID;

                    if (Ware == "")
                    {
                        Holder.Activity.RunOnUiThread(new Action(Holder.Activity.ReportErrorTone));
                        Global_Variables.FunctionSet.MessgeError(Holder.Activity, null, ResourceStrings.ReadStoredString(19544), "", "", true);
                        return;
                    }

                    string SN_Number = "";

                    // Inclusive loop: start 5, end 7 makes three calls with "5", "6" and "7".
                    // Padding comes from the digit count passed as the last argument, not from i.
                    for (int i = SN_Start; i <= SN_End; i++)
                    {
                        string SN_Number1 = Edit_Sn_In_Code.Text.Trim() + SN_ChangeClass.Get_Auto_Sn_Number(Holder.Activity, Holder.Activity.BillName, ref Holder.Activity.SelectRow, Edit_Sn_In_CSS.Text.Trim(), i.ToString(), Convert.ToInt32(Edit_Sn_No_Number.Text.Trim()));

                        // The first number is wrapped in string 36 on both sides. Each later one
                        // is preceded by string 10712 and followed by string 36, which gives one
                        // combined list string.
                        if (SN_Number == "")
                        {
                            SN_Number = ResourceStrings.ReadStoredString(36) + SN_Number1 + ResourceStrings.ReadStoredString(36);
                        }
                        else
                        {
                            SN_Number = SN_Number + ResourceStrings.ReadStoredString(10712) + SN_Number1 + ResourceStrings.ReadStoredString(36);
                        }
                    }

                    // Is_Out of 0 passes false; any other value passes true.
                    List<String> SN_Addnumber = SN_ChangeClass.Get_GoodsSN_IsAdd_List(Holder.Activity, Holder.Activity.BillName, (Holder.Activity.SN_Privilege.Is_Out == 0 ? false : true),
                        Holder.Activity.SelectRow[Holder.Activity.D_GoodsID_ColumnName].ToString(), Ware, SN_Number, Holder.Activity.SelectRow, Holder.Activity.D_CtrlList);

                    if (SN_Addnumber != null)
                    {
                        for (int i = 0; i < SN_Addnumber.Count; i++)
                        {
                            //如果列表没有此条序列号记录就添加上去
                            DataRow[] CurrSN_Row = Holder.Activity.SN_Privilege.SN_Table.Select(string.Concat(new string[] {
                                Holder.Activity.SN_Privilege.Sn_SerialNumberColumn, ResourceStrings.ReadStoredString(4898),
                                SN_Addnumber[i].ToString().Replace("'", "''"), ResourceStrings.ReadStoredString(36), Holder.SNSelectstr }));

                            // Numbers already on the bill are skipped altogether.
                            if (CurrSN_Row.Length == 0)
                            {
                                //列表数据
                                SN_ItemAdapter SN_Adapter = (SN_ItemAdapter)LView_SN.Adapter;

                                bool IsHave = false;
                                for (int K = 0; K < SN_Adapter.ListItem.Count; K++)
                                {
                                    if (SN_Addnumber[i] == SN_Adapter.ListItem[K].ItemText)
                                    {
                                        IsHave = true;
                                        //避免添加已经添加了的情况
                                        if (Convert.ToBoolean(SN_Adapter.ListItem[K].TagObj1) == true)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // An unchecked entry with the same text is checked
                                            // instead of being added twice.
                                            SN_Adapter.SetCheckValue(K, true); //勾选改变
                                            ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                            break;
                                        }
                                    }
                                }
                                if (!IsHave)
                                {
                                    ComBoxItemData List_ItemData = new ComBoxItemData();
                                    List_ItemData.ItemText = SN_Addnumber[i];
                                    // Unlike AddOutSnItems, new entries start checked.
                                    List_ItemData.TagObj1 = true;

                                    ((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(List_ItemData);
                                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in validation, generation or adding ends up here, and BillName
                    // falls back to "".
                    Global_Variables.FunctionSet.MessgeError(Holder.Activity, ex, "", ResourceStrings.ReadStoredString(19626), Holder.Activity.BillName ?? "", true);
                }
            }
        }
    }
}
