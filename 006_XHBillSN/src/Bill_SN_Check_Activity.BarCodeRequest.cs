/*
 * Resolves a scanned barcode into a selected goods row on the serial-number check screen, and
 * gives the dialog and UI callbacks the state they need. BarCodeRequest closes the progress
 * dialog, then either offers a picker when several rows matched or hands the current row straight
 * to User_ChangeClass.SelectGoodsCheck. If that check does not finish the selection,
 * Goods_SelectMessageComplete is called with the barcode flag and goods number. Each small nested
 * class carries the values that one callback needs, so a parameterless method or event handler can
 * use them. BindSelectState finishes a list-dialog choice. ActivityScope drives the serial-number
 * dialog: picking a format, the Enter key, and adding serials that are not yet used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using XH_Bill;

using FentaRix;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;
using CtrlMessage = FentaRix.Struct_Class.CtrlMessage;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
	{
        private sealed partial class BarCodeRequest
        {
            /// <summary>
            /// Entry point after a barcode lookup fills BarCode_Table. It always closes the
            /// progress dialog first. With IsBarCodes_Select on and more than one matching row, it
            /// only shows a picker and returns. Otherwise it selects the goods directly, and errors
            /// dispose CacheDataSet, store the message in Fast_ErrorStr and may show it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void HandleBarcodeSelection()
            {
                if ((Owner.Activity.progressDialog != null))
                {
                    Owner.Activity.progressDialog.Dismiss();
                }

                // On the direct paths, SelectGoodsCheck gets Owner.Activity.SelectRow as it
                // already stands. This method does not copy a row out of BarCode_Table there, even
                // when exactly one row matched.
                if (User_Privilege.IsBarCodes_Select)
                {
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        // Each grid item wraps one BarCode_Table row in table order. A tapped
                        // position in the picker is therefore the index of that row in the table.
                        List<GridViewType> gridViewTypeList = new List<GridViewType>();
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            GridViewType gridViewType = new GridViewType();
                            gridViewType.SourceRow = BarCode_Table.Rows[i];
                            gridViewTypeList.Add(gridViewType);
                        }

                        List<string> showColomnsList = new List<string>();
                        // The shown columns depend on the ProjectType of the goods-name control's
                        // current row.
                        showColomnsList = FunctionSet.Get_ShowColumnList(Owner.Activity, Owner.Activity.Ctrl_D_GoodsName.Ctrl_DataRow["ProjectType"].ToString(), false);

                        GridViewAdapter newGridView = new GridViewAdapter(Owner.Activity, "", "", gridViewTypeList, showColomnsList, false, false, false);
                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Owner.Activity);
                        builder.SetTitle("条码选择列表");
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        // Tapping a row closes the picker and calls OnRowPicked with the tapped
                        // position.
                        builder.SetAdapter(newGridView, OnRowPicked);
                        builder.SetNegativeButton("取消", (object e, DialogClickEventArgs i) =>
                        {
                            return;
                        });
                        // Not cancelable, so the picker can only be closed by picking a row or
                        // pressing cancel; cancel does nothing further and leaves the scan
                        // unresolved.
                        builder.SetCancelable(false);
                        // Show returns at once. The selection continues in OnRowPicked or stops if
                        // cancel is pressed.
                        builder.Show();
                    }
                    else
                    {
                        try
                        {
                            CtrlMessage _Ctrl_Bill = null;
                            // Client takes precedence over supplier when both controls exist; the
                            // stock control likewise prefers the line-level stock over the
                            // bill-level one.
                            if ((Owner.Activity.Ctrl_Bill_Client != null))
                            {
                                _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Client;
                            }
                            else if ((Owner.Activity.Ctrl_Bill_Supplier != null))
                            {
                                _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Supplier;
                            }

                            CtrlMessage _Ctrl_Sotck = null;
                            if ((Owner.Activity.Ctrl_D_Stock != null))
                            {
                                _Ctrl_Sotck = Owner.Activity.Ctrl_D_Stock;
                            }
                            else if ((Owner.Activity.Ctrl_Bill_Stock != null))
                            {
                                _Ctrl_Sotck = Owner.Activity.Ctrl_Bill_Stock;
                            }

                            // SelectGoodsCheck returns false when it has not itself finished the
                            // selection; the completion handler is then called directly with the
                            // same barcode flag and goods number.
                            if (!User_ChangeClass.SelectGoodsCheck(Owner.Activity, Owner.Activity.BillName, Owner.Activity.Source_BillName, false, Owner.Activity.Is_FastBarcode, Owner.IsSelectBarCode, ref Owner.Activity.SelectRow, Owner.Activity.D_DataTable, Owner.Activity.SN_Privilege.SN_Table, _Ctrl_Bill,
                            _Ctrl_Sotck, Owner.Select_GoodsNumber, new CompleteHandlers(Owner.Activity.Goods_SelectMessageComplete), new CancelHandlers(Owner.Activity.ResetSelection)))
                            {
                                Owner.Activity.Goods_SelectMessageComplete(new object[] { Owner.IsSelectBarCode, Owner.Select_GoodsNumber });
                            }
                        }
                        catch (Exception e)
                        {
                            try
                            {
                                // On failure the cached data set is disposed before reporting, so
                                // a later scan starts without stale cached data.
                                Owner.Activity.CacheDataSet.Dispose();
                                if (Owner.Activity.progressDialog != null)
                                {
                                    Owner.Activity.progressDialog.Dismiss();
                                }
                                Owner.Fast_ErrorStr = e.Message;

                                // In fast barcode mode errors are not shown as dialogs; the text
                                // is left in Fast_ErrorStr for the caller to report.
                                if (!Owner.Activity.Is_FastBarcode)
                                {
                                    // This exception message is deliberately not shown as a
                                    // dialog; only Fast_ErrorStr keeps it.
                                    if (e.Message != "单号输入超界限!")
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(Owner.Activity, e, "", "条码检测异常：", Owner.Activity.BillName ?? "", true);
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                // Reached when cleanup or reporting of the first error fails, so
                                // at least one message still reaches the user.
                                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner.Activity, exp, "", Licensing.Core.ResourceStrings.ReadStoredString(19498), Owner.Activity.BillName ?? "", false);
                            }
                        }
                    }
                }
                else
                {
                    // Same control choice and SelectGoodsCheck call as the single-row branch
                    // above. Here the error handling has no inner try, so an exception raised
                    // while disposing the cache or reporting leaves this method.
                    try
                    {
                        CtrlMessage _Ctrl_Bill = null;
                        if ((Owner.Activity.Ctrl_Bill_Client != null))
                        {
                            _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Client;
                        }
                        else if ((Owner.Activity.Ctrl_Bill_Supplier != null))
                        {
                            _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Supplier;
                        }

                        CtrlMessage _Ctrl_Sotck = null;
                        if ((Owner.Activity.Ctrl_D_Stock != null))
                        {
                            _Ctrl_Sotck = Owner.Activity.Ctrl_D_Stock;
                        }
                        else if ((Owner.Activity.Ctrl_Bill_Stock != null))
                        {
                            _Ctrl_Sotck = Owner.Activity.Ctrl_Bill_Stock;
                        }

                        if (!User_ChangeClass.SelectGoodsCheck(Owner.Activity, Owner.Activity.BillName, Owner.Activity.Source_BillName, false, Owner.Activity.Is_FastBarcode, Owner.IsSelectBarCode, ref Owner.Activity.SelectRow, Owner.Activity.D_DataTable, Owner.Activity.SN_Privilege.SN_Table, _Ctrl_Bill,
                            _Ctrl_Sotck, Owner.Select_GoodsNumber, new CompleteHandlers(Owner.Activity.Goods_SelectMessageComplete), new CancelHandlers(Owner.Activity.ResetSelection)))
                        {
                            Owner.Activity.Goods_SelectMessageComplete(new object[] { Owner.IsSelectBarCode, Owner.Select_GoodsNumber });
                        }
                    }
                    catch (Exception e)
                    {
                        Owner.Activity.CacheDataSet.Dispose();
                        if (Owner.Activity.progressDialog != null)
                        {
                            Owner.Activity.progressDialog.Dismiss();
                        }
                        Owner.Fast_ErrorStr = e.Message;

                        if (!Owner.Activity.Is_FastBarcode)
                        {
                            if (e.Message != "单号输入超界限!")
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner.Activity, e, "", "条码检测异常：", Owner.Activity.BillName ?? "", true);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Click handler for the barcode picker. It makes the tapped row the activity's
            /// SelectRow and then runs the same goods check as the direct path. Errors are handled
            /// as in HandleBarcodeSelection: the cache is disposed, the progress dialog dismissed,
            /// Fast_ErrorStr set, and a message shown unless fast-barcode mode is on or it is the
            /// excluded message.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnRowPicked(object sender, DialogClickEventArgs e1)
            {
                try
                {
                    // e1.Which is the tapped position in the adapter, which was built one-to-one
                    // from BarCode_Table rows in order, so it indexes the same row.
                    Owner.Activity.SelectRow = BarCode_Table.Rows[e1.Which];
                    CtrlMessage _Ctrl_Bill = null;
                    if ((Owner.Activity.Ctrl_Bill_Client != null))
                    {
                        _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Client;
                    }
                    else if ((Owner.Activity.Ctrl_Bill_Supplier != null))
                    {
                        _Ctrl_Bill = Owner.Activity.Ctrl_Bill_Supplier;
                    }

                    CtrlMessage _Ctrl_Sotck = null;
                    if ((Owner.Activity.Ctrl_D_Stock != null))
                    {
                        _Ctrl_Sotck = Owner.Activity.Ctrl_D_Stock;
                    }
                    else if ((Owner.Activity.Ctrl_Bill_Stock != null))
                    {
                        _Ctrl_Sotck = Owner.Activity.Ctrl_Bill_Stock;
                    }

                    if (!User_ChangeClass.SelectGoodsCheck(Owner.Activity, Owner.Activity.BillName, Owner.Activity.Source_BillName, false, Owner.Activity.Is_FastBarcode, Owner.IsSelectBarCode, ref Owner.Activity.SelectRow, Owner.Activity.D_DataTable, Owner.Activity.SN_Privilege.SN_Table, _Ctrl_Bill,
                        _Ctrl_Sotck, Owner.Select_GoodsNumber, new CompleteHandlers(Owner.Activity.Goods_SelectMessageComplete), new CancelHandlers(Owner.Activity.ResetSelection)))
                    {
                        Owner.Activity.Goods_SelectMessageComplete(new object[] { Owner.IsSelectBarCode, Owner.Select_GoodsNumber });
                    }
                }
                catch (Exception e)
                {
                    Owner.Activity.CacheDataSet.Dispose();
                    if ((Owner.Activity.progressDialog != null))
                    {
                        Owner.Activity.progressDialog.Dismiss();
                    }
                    Owner.Fast_ErrorStr = e.Message;
                    if (!Owner.Activity.Is_FastBarcode)
                    {
                        if (e.Message != "单号输入超界限!")
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(Owner.Activity, e, "", "条码检测异常：", Owner.Activity.BillName ?? "", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds an error text and the barcode state so PlayErrorFeedback can run without
        /// arguments. Sound and vibration are always played. A dialog appears only outside
        /// fast-barcode mode, and then the barcode box is also emptied and set to select all on
        /// focus, so the next input replaces it.
        /// </summary>
        private sealed class ErrorFeedbackContext
        {
            public string ErrorStr;
            public Bill_SN_Check_Activity.BarCodeRequest BarcodeState;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void PlayErrorFeedback()
            {
                FentaRix.Global_Variables.FunctionSet.Play_Error_Sound(BarcodeState.Owner.Activity, "errorm.ogg");
                FentaRix.Global_Variables.FunctionSet.Start_Vibration(BarcodeState.Owner.Activity);
                if (!BarcodeState.Owner.Activity.Is_FastBarcode)
                {
                    // Passes no exception, so MessgeError gets only ErrorStr as the message text.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(BarcodeState.Owner.Activity, null, ErrorStr, "", "", true);
                    BarcodeState.Owner.Activity.EText_Barcode.Text = "";
                    BarcodeState.Owner.Activity.EText_Barcode.SetSelectAllOnFocus(true);
                }
            }
        }

        /// <summary>
        /// The result of one scan, shared with its callbacks: whether the input came as a barcode,
        /// the goods number, and the last error text. Fast-barcode mode relies on that error text
        /// instead of a dialog.
        /// </summary>
        private sealed class SelectState
        {
            public bool IsSelectBarCode;
            public string Select_GoodsNumber;
            public string Fast_ErrorStr;
            public Bill_SN_Check_Activity Activity;
        }

        /// <summary>
        /// Holds an exception and its SelectState so ShowErrorDialog can run later without
        /// arguments. It repeats the cleanup and message filtering of the BarCodeRequest catch
        /// blocks, but it does not write Fast_ErrorStr.
        /// </summary>
        private sealed class ErrorHandlerContext2
        {
            public Exception Error;
            public Bill_SN_Check_Activity.SelectState SelectState;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowErrorDialog()
            {
                SelectState.Activity.CacheDataSet.Dispose();
                if ((SelectState.Activity.progressDialog != null))
                {
                    SelectState.Activity.progressDialog.Dismiss();
                }
                if (!SelectState.Activity.Is_FastBarcode)
                {
                    if (Error.Message != "单号输入超界限!")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(SelectState.Activity, Error, "", "条码检测异常：", SelectState.Activity.BillName ?? "", true);
                    }
                }
            }
        }

        /// <summary>
        /// State for the dismiss handler of a list dialog: the dialog, the control it edits, and
        /// the context and activity used for the follow-up steps.
        /// </summary>
        private sealed class BindSelectState
        {
            public User_Dialog ShowList;
            public CtrlMessage CurrCtrl;
            public Context context;
            public Bill_SN_Check_Activity Activity;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnListDialogDismissed(object e, EventArgs i)
            {
                ShowList.ListItemSelectIndex = -1;
                // Set to true only when the control has a combo table with at least one row. The
                // text then comes from the list selection; otherwise it comes from the free input
                // box. If the chosen source is null, ShowText keeps its old value.
                bool isDataReview = false;
                if ((CurrCtrl.ComBoxDataTable != null))
                {
                    if ((CurrCtrl.ComBoxDataTable.Rows.Count > 0))
                    {
                        isDataReview = true;
                    }
                }
                if (isDataReview)
                {
                    if ((ShowList.SelectText != null))
                    {
                        CurrCtrl.ShowText = ShowList.SelectText.Text;
                    }
                }
                else
                {
                    if ((ShowList.InputEdit != null))
                    {
                        CurrCtrl.ShowText = ShowList.InputEdit.Text;
                    }
                }
                // The widget text is assigned only when it differs from ShowText, so an unchanged
                // value is not set again.
                if (CurrCtrl.CtrlName.Text != CurrCtrl.ShowText)
                {
                    CurrCtrl.CtrlName.Text = CurrCtrl.ShowText;
                }

                ShowList.Dismiss();
                // With barcode checking on, closing the dialog goes straight on to adding the
                // goods; otherwise the matching line is highlighted and focus moves on.
                if (Activity.Check_Barcode.Checked)
                {
                    Activity.Add_Goods_Enter_Click(null, null);
                }
                else
                {
                    try
                    {
                        // Without a SelectRow nothing is highlighted. Any exception from here to
                        // the highlight is swallowed, so the display stays as it was and the focus
                        // step below still runs.
                        if (Activity.SelectRow != null)
                        {
                            try
                            {
                                if ((Activity.amountTextView != null))
                                {
                                    // When FindGoodsList finds no row, the label shows the prefix
                                    // without a quantity.
                                    DataRow _Goods_Row = Activity.FindGoodsList();
                                    if (_Goods_Row != null)
                                    {
                                        // Reads the quantity from the column named by
                                        // D_Qty_ColumnName and formats it with DecmailToString.
                                        Activity.amountTextView.Text = "选中商品数量：" + FunctionSet.DecmailToString(_Goods_Row[Activity.D_Qty_ColumnName].ToString());
                                        try
                                        {
                                            // Both views scroll to the row and make it the only
                                            // highlighted index, then invalidate so the rows
                                            // redraw. For example, a row at index 3 gives
                                            // SetSelection(3) and a Highlight_List of [3]. The
                                            // grid keeps a highlight list both on GridView1 and on
                                            // its adapter, so both are reset.
                                            if (FentaRix.Global_Variables.Is_DataGridView)
                                            {
                                                // The row's index in D_DataTable is used as the list
                                                // position, which assumes the list shows the table
                                                // rows in the same order.
                                                int new_1 = Activity.D_DataTable.Rows.IndexOf(_Goods_Row);
                                                Activity.GridView1.DataGrid_ListView.SetSelection(new_1);
                                                Activity.GridView1.Highlight_List.Clear();
                                                Activity.GridView1.Highlight_List.Add(new_1);
                                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(new_1);

                                                ((FentaRix.DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                            }
                                            else
                                            {
                                                int _Goods_Index = Activity.D_DataTable.Rows.IndexOf(_Goods_Row);
                                                Activity.Goods_ListView.SetSelection(_Goods_Index);
                                                Activity.NewAdapter.Highlight_List.Clear();
                                                Activity.NewAdapter.Highlight_List.Add(_Goods_Index);
                                                Activity.NewAdapter.NotifyDataSetInvalidated();
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    else
                                    {
                                        Activity.amountTextView.Text = "选中商品数量：";
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {

                    }

                    bool next = true;
                    // The bill-specific handler may set next to false to take over focus handling
                    // itself.
                    if (Activity.billCheckHandler != null)
                        Activity.billCheckHandler.GoToCurrsor(context, ref next);
                    if ((next))
                    {
                        // The "Focus" default chooses where focus goes next: "0" the goods-number
                        // field, "1" the price field; any other value leaves focus unchanged.
                        switch (FunctionSet.Get_DefValue("Focus"))
                        {
                            case "0":
                                Activity.GoToCurrsors(context, ref Activity.Ctrl_D_GoodsNumber, true);
                                break;
                            case "1":
                                Activity.GoToCurrsors(context, ref Activity.Ctrl_D_Price, true);
                                break;
                        }
                    }
                }
            }
        }

        private sealed partial class ActivityScope
        {
            public Button Btn_Sn_BarCodeAdd;
            /// <summary>
            /// The serial-number formats offered in the format list. The chosen entry is copied
            /// into Edit_Sn_In_CSS.
            /// </summary>
            public string[] SN_CSS;
            public EditText Edit_Sn_In_CSS;
            public EditText Edit_Sn_Select_Txt;
            public ListView LView_SN;
            public EditText Edit_Sn_No_Number;
            public EditText Edit_Sn_In_Start;
            public EditText Edit_Sn_In_End;
            public EditText Edit_Sn_In_Code;
            public List<string> SouceList;
            public EditText Edit_Sn_BarCode;
            public User_Dialog SN_Dialog;
            /// <summary>
            /// Gives access to the activity through Owner and to SNSelectstr, which
            /// AddSelectedSerials uses to build its filter.
            /// </summary>
            public Bill_SN_Check_Activity.SnCheckScope OwnerContext;
            public EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> ItemClickHandler;
            public Action CachedErrorAction;
            public Action CachedWarningAction;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool OnEnterKeyPressed(View ss, KeyEvent ee)
            {
                // Enter in the serial barcode box acts as pressing the add button, and the key is
                // consumed so the box gets no newline.
                if (ee.KeyCode == Android.Views.Keycode.Enter)
                {
                    Btn_Sn_BarCodeAdd.CallOnClick();
                    return true;
                }
                // Any other key returns false, so the box handles it as usual.
                return false;
            }

            /// <summary>
            /// Opens a dialog that lists the SN_CSS formats for picking one. Any exception while
            /// building or showing the dialog is swallowed, so the button then does nothing
            /// visible.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowSnListDialog(object s2, EventArgs e2)
            {
                try
                {
                    User_Dialog editDialog = new User_Dialog(OwnerContext.Owner, Resource.Style.MyDialog);
                    editDialog.SetTitle("请选择序列号格式");
                    editDialog.SetTitleSize(25);
                    // The item click handler is created once and reused, so opening the format
                    // list again does not add another handler.
                    editDialog.SetListView_CheckBox(SN_CSS, (ItemClickHandler ?? (ItemClickHandler = new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(OnSnItemClicked))), false, false, true);
                    editDialog.Show();

                }
                catch (Exception)
                {

                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnSnItemClicked(object s3, Android.Widget.AdapterView.ItemClickEventArgs e3)
            {
                // Position indexes SN_CSS directly, as the list was built from that array.
                Edit_Sn_In_CSS.Text = SN_CSS[e3.Position];
            }

            /// <summary>
            /// Lists the serials of the selected goods in the chosen stock, filtered by the search
            /// box. It appends to the dialog list those that are neither already recorded in
            /// SN_Privilege.SN_Table for that stock nor already shown. Any exception is reported
            /// with the serial-generation prefix, and the list keeps whatever was added before the
            /// failure.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddSelectedSerials(object s2, EventArgs e2)
            {
                try
                {
                    string stockID_Temp = "";
                    if ((OwnerContext.Owner.Ctrl_D_Stock != null))
                    {
                        stockID_Temp = OwnerContext.Owner.Ctrl_D_Stock.ReturnID;
                    }
                    else if ((OwnerContext.Owner.Ctrl_Bill_Stock != null))
                    {
                        stockID_Temp = OwnerContext.Owner.Ctrl_Bill_Stock.ReturnID;
                    }
                    // An empty stock ID means neither the line nor the bill header has a stock
                    // control, so serials cannot be looked up; the scan-error signal runs on the
                    // UI thread before the message is shown.
                    if (stockID_Temp == "")
                    {
                        OwnerContext.Owner.RunOnUiThread(OwnerContext.Owner.SignalScanError);
                        FentaRix.Global_Variables.FunctionSet.MessgeError(OwnerContext.Owner, null, "单据类型没有定义仓库部分,不能进入序列号!", "", "", true);
                        return;
                    }

                    // Needs SelectRow to be set. The goods ID is read from the
                    // D_GoodsID_ColumnName column, and the search text is trimmed. If SN_List is
                    // null, nothing is added.
                    List<string> SN_List = SN_ChangeClass.Get_GoodsSN_Out_List(OwnerContext.Owner, OwnerContext.Owner.BillName, OwnerContext.Owner.SelectRow[OwnerContext.Owner.D_GoodsID_ColumnName].ToString(), stockID_Temp, Edit_Sn_Select_Txt.Text.Trim(), OwnerContext.Owner.SelectRow, OwnerContext.Owner.D_CtrlList);
                    if (SN_List != null)
                    {
                        for (int j = 0; j < SN_List.Count; j++)
                        {
                            // A serial is offered only if SN_Table has no row with the same serial
                            // number and stock filter; quotes inside the serial are doubled so the
                            // Select expression stays valid, and SNSelectstr supplies the rest of
                            // the stock clause.
                            if (OwnerContext.Owner.SN_Privilege.SN_Table.Select(OwnerContext.Owner.SN_Privilege.Sn_SerialNumberColumn + "='" + SN_List[j].Trim().Replace("'", "''") + "' and stock_id='" + OwnerContext.SNSelectstr).Length == 0)
                            {
                                // The adapter must be an SN_ItemAdapter. The inner loop only
                                // records whether a match exists, so it compares the whole list
                                // even after a hit. The comparison uses the untrimmed serial,
                                // while the table check above trims it.
                                SN_ItemAdapter ListView_SNsssds = (SN_ItemAdapter)LView_SN.Adapter;
                                bool addFlag = false;
                                // Skips serials already listed in the dialog, so pressing add
                                // twice never duplicates an entry; new items start unchecked
                                // (TagObj1 = false).
                                for (int i = 0; i < ListView_SNsssds.ListItem.Count; i++)
                                {
                                    if (SN_List[j] == ListView_SNsssds.ListItem[i].ItemText)
                                    {
                                        addFlag = true;
                                    }
                                }
                                if (!addFlag)
                                {
                                    ((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(new ComBoxItemData() { ItemText = SN_List[j], TagObj1 = false });
                                    ((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
                                }
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // Shows the failure with the bill name.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(OwnerContext.Owner, Ex, "", "序列号生成异常：", OwnerContext.Owner.BillName, true);
                }
            }
        }
	}
}
