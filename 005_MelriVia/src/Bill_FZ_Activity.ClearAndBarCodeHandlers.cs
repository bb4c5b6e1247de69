/*
 * Private helper classes for the billing activity, each holding references captured when it is
 * created and exposing instance methods used as event handlers or callbacks. The clear handlers
 * empty an edit box together with its control descriptor's ShowText and ReturnID, and the focus
 * and key-up helpers restyle or forward to activity methods. For a barcode lookup, RunSelect shows
 * a chooser first when the user has the barcode-select privilege and more than one row matched.
 * Otherwise it goes straight to User_ChangeClass.SelectGoodsCheck; the chooser's item click takes
 * the same path after setting SelectRow. ListSelectHandler writes a list dialog's choice back,
 * highlights the matching detail row and moves focus, and NumberInputContext turns a
 * colour-by-size grid of edit boxes into rows for AddGoodsList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using XH_Bill;
using static Android.App.ActivityManager;
using static Android.Text.InputTypes;
using static Android.Views.View;
using System.Security.Cryptography;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    /// <summary>
    /// Activity类代码
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 温馨提示：清除按钮点击事件处理过程
        /// </summary>
        private sealed class ClearCtrlHandler
        {
            public EditText N_Edit;
            /// <summary>
            /// The descriptor is reached through a CtrlHolder and read only when the click fires,
            /// so replacing CtrlHolder.NewCtrl after wiring makes the handler clear the new
            /// descriptor.
            /// </summary>
            public CtrlHolder CtrlState;

            /// <summary>
            /// Matches the EventHandler signature. It clears the visible text first, then the
            /// descriptor's ShowText and ReturnID, so code reading the descriptor later sees no
            /// selection; if NewCtrl is null the text is already cleared when the exception is
            /// swallowed.
            /// </summary>
            internal void ClearFields(object e, EventArgs s)
            {
                try
                {
                    N_Edit.Text = "";
                    CtrlState.NewCtrl.ShowText = "";
                    CtrlState.NewCtrl.ReturnID = "";
                }
                catch { }
            }
        }

        /// <summary>
        /// A mutable box around one descriptor, so a handler reads whatever descriptor is stored at
        /// the moment it runs.
        /// </summary>
        private sealed class CtrlHolder
        {
            public FentaRix.Struct_Class.CtrlMessage NewCtrl;
        }

        /// <summary>
        /// 温馨提示：两个清除按钮点击事件处理过程
        /// </summary>
        private sealed class PairClearHandlers
        {
            /// <summary>
            /// Two independent edit-and-descriptor pairs; each clear method touches only its own
            /// pair, and the descriptors are held directly rather than through CtrlHolder.
            /// </summary>
            public EditText N_Edit1;
            public FentaRix.Struct_Class.CtrlMessage FirstCtrl;
            public EditText N_Edit2;
            public FentaRix.Struct_Class.CtrlMessage SecondCtrl;

            internal void ClearFirst(object e, EventArgs s)
            {
                try
                {
                    N_Edit1.Text = "";
                    FirstCtrl.ShowText = "";
                    FirstCtrl.ReturnID = "";
                }
                catch { }
            }

            internal void ClearSecond(object e, EventArgs s)
            {
                try
                {
                    N_Edit2.Text = "";
                    SecondCtrl.ShowText = "";
                    SecondCtrl.ReturnID = "";
                }
                catch { }
            }
        }

        /// <summary>
        /// 温馨提示：数量输入框获得或失去焦点时切换背景
        /// </summary>
        private sealed class FocusBackgroundHandler
        {
            public EditText N_Edit_Number;
            public TableRow tableRow_Number;

            /// <summary>
            /// Tests N_Edit_Number.IsFocused instead of the event's HasFocus, so the row background
            /// follows the number box's real focus state whichever view raised the event.
            /// </summary>
            internal void OnNumberFocusChanged(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    if (N_Edit_Number.IsFocused)
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                    }
                    else
                    {
                        tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Both forwarders pass the stored edit box as sender and null event args, so the
        /// activity's key-up methods receive this box whatever the event's own sender was and must
        /// tolerate null args.
        /// </summary>
        private sealed class KeyUpHandlers
        {
            public EditText N_Edit;
            public Bill_FZ_Activity Activity;

            internal void OnGoodsNumberKeyUp(object e, EventArgs i)
            {
                Activity.GoodsNumber_KeyUpEvent(N_Edit, null);
            }

            internal void OnSelectTextKeyUp(object e, EventArgs i)
            {
                Activity.SelectText_KeyUpEvent(N_Edit, null);
            }
        }

        private sealed class BarCodeTask
        {
            public Context context;
            public Bill_FZ_Activity Activity;

            /// <summary>
            /// Reads EText_Barcode at call time, trimmed, and asks Goods_SelectMessage for a
            /// barcode lookup (flag true); GetGoodsMessage differs only by passing false and an
            /// empty barcode.
            /// </summary>
            internal string GetBarcodeMessage()
            {
                return Activity.Goods_SelectMessage(context, true, Activity.EText_Barcode.Text.Trim(), "", LookupStrings.StringLookup.Get(1326));
            }
        }

        private sealed class GoodsMessageProvider
        {
            public Context context;
            public Bill_FZ_Activity Activity;

            internal string GetGoodsMessage()
            {
                return Activity.Goods_SelectMessage(context, false, "", "", LookupStrings.StringLookup.Get(1326));
            }
        }

        /// <summary>
        /// 温馨提示：条码错误时播放提示音、振动并显示错误信息
        /// </summary>
        private sealed class BarcodeErrorReporter
        {
            public string ErrorStr;
            public BarCodeLookup SelectFlow;

            /// <summary>
            /// Sound and vibration happen in every case. Only outside fast-barcode mode is the
            /// message shown and the barcode box emptied with select-all-on-focus set, so the next
            /// scan replaces the old text; in fast mode the text is left as it is.
            /// </summary>
            internal void PlayErrorFeedback()
            {
                FunctionSet.Play_Error_Sound(SelectFlow.State.Activity, LookupStrings.StringLookup.Get(10458));
                FunctionSet.Start_Vibration(SelectFlow.State.Activity);
                if (!SelectFlow.State.Activity.Is_FastBarcode)
                {
                    FunctionSet.MessgeError(SelectFlow.State.Activity, null, ErrorStr, "", "", true);
                    SelectFlow.State.Activity.EText_Barcode.Text = "";
                    SelectFlow.State.Activity.EText_Barcode.SetSelectAllOnFocus(true);
                }
            }
        }

        /// <summary>
        /// Holds the rows matched by one barcode and the shared selection state, and runs the
        /// goods-selection step either directly or through a chooser dialog.
        /// </summary>
        private sealed class BarCodeLookup
        {
            public DataTable BarCode_Table;
            public GoodsSelectState State;

            internal void RunSelect()
            {
                try
                {
                    // Any progress dialog is dismissed before the next step; the try absorbs a
                    // null or already-closed UShowDialog.
                    State.Activity.UShowDialog.Dismiss();
                }
                catch { }
                // Without this privilege, matches are never offered in a chooser and
                // SelectGoodsCheck runs with SelectRow as it already stands.
                if (User_Privilege.IsBarCodes_Select)
                {
                    #region//温馨提示：条码对应多个商品时显示选择框
                    // For example, 3 matching rows give a dialog with 3 entries and the method
                    // returns; the selection continues in OnBarcodeItemClicked. With one row or
                    // none the code falls through and SelectRow is not taken from BarCode_Table
                    // here.
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        List<GridViewType> rowList = new List<GridViewType>();
                        List<string> columnList;
                        GridViewAdapter adapter;
                        // Rows are wrapped in table order, so the index the dialog reports for a
                        // clicked item is the same as the row index in BarCode_Table.
                        for (int index = 0; index < BarCode_Table.Rows.Count; index++)
                        {
                            GridViewType item = new GridViewType();
                            item.SourceRow = BarCode_Table.Rows[index];
                            rowList.Add(item);
                        }
                        columnList = new List<string>();
                        // The displayed columns come from a field of the goods-name control's data
                        // row; the list created just above is replaced by this result.
                        columnList = FunctionSet.Get_ShowColumnList(State.Activity, State.Activity.Ctrl_D_GoodsName.Ctrl_DataRow[LookupStrings.StringLookup.Get(10022)].ToString(), false);
                        adapter = new GridViewAdapter(State.Activity, "", "", rowList, columnList, false, false, false);
                        AlertDialog.Builder builder = new AlertDialog.Builder(State.Activity);
                        builder.SetTitle(LookupStrings.StringLookup.Get(18948));
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        builder.SetAdapter(adapter, new EventHandler<DialogClickEventArgs>(OnBarcodeItemClicked));
                        // The negative button does nothing else. Because the dialog is not
                        // cancelable, it closes only through an item or this button, and
                        // cancelling leaves SelectRow unchanged without calling the completion
                        // method.
                        builder.SetNegativeButton(LookupStrings.StringLookup.Get(1010), new EventHandler<DialogClickEventArgs>((object sender, DialogClickEventArgs args) =>
                        {
                            return;
                        }));
                        builder.SetCancelable(false);
                        builder.Show();
                        return;
                    }
                    #endregion

                    try
                    {
                        // The client descriptor prefers Ctrl_Bill_Client over Ctrl_Bill_Supplier
                        // and stays null when the activity has neither.
                        FentaRix.Struct_Class.CtrlMessage client = null;
                        if (State.Activity.Ctrl_Bill_Client != null)
                        {
                            client = State.Activity.Ctrl_Bill_Client;
                        }
                        else if (State.Activity.Ctrl_Bill_Supplier != null)
                        {
                            client = State.Activity.Ctrl_Bill_Supplier;
                        }
                        // Ctrl_D_Stock is preferred over Ctrl_Bill_Stock here, and a non-null
                        // Ctrl_Bill_PD_Number then overrides both.
                        FentaRix.Struct_Class.CtrlMessage stock = null;
                        if (State.Activity.Ctrl_D_Stock != null)
                        {
                            stock = State.Activity.Ctrl_D_Stock;
                        }
                        else if (State.Activity.Ctrl_Bill_Stock != null)
                        {
                            stock = State.Activity.Ctrl_Bill_Stock;
                        }
                        if (State.Activity.Ctrl_Bill_PD_Number != null)
                        {
                            stock = State.Activity.Ctrl_Bill_PD_Number;
                        }
                        // SelectRow is passed by ref, so the check can replace it. When the check
                        // returns false, the completion method is called here with IsSelectBarCode
                        // and Select_GoodsNumber in that order, so this path does not rely on the
                        // callbacks.
                        if (!User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, client, stock, State.Select_GoodsNumber, new CompleteHandlers(State.Activity.Goods_SelectMessageComplete), new CancelHandlers(State.Activity.Goods_SelectMessageCancel)))
                        {
                            State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                        }
                    }
                    catch (Exception error)
                    {
                        try
                        {
                            // On failure, the selection data set is disposed, the progress dialog
                            // is closed and the message is kept in Fast_ErrorStr. A dialog is
                            // shown only outside fast-barcode mode and only when the message
                            // differs from lookup string 1038.
                            State.Activity.Goods_Select_DataSet.Dispose();
                            if (State.Activity.UShowDialog != null)
                            {
                                State.Activity.UShowDialog.Dismiss();
                            }
                            State.Fast_ErrorStr = error.Message;
                            if (!State.Activity.Is_FastBarcode && error.Message != LookupStrings.StringLookup.Get(1038))
                            {
                                FunctionSet.MessgeError(State.Activity, error, "", LookupStrings.StringLookup.Get(10688), State.Activity.BillName ?? "", true);
                            }
                        }
                        catch (Exception innerError)
                        {
                            // Reached when the cleanup itself throws, for example when
                            // Goods_Select_DataSet is null. The error is reported with a different
                            // lookup caption and final flag false.
                            FunctionSet.MessgeError(State.Activity, innerError, "", LookupStrings.StringLookup.Get(18964), State.Activity.BillName ?? "", false);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Same client and stock choice and the same check as the privileged
                        // branch, but multiple matches never open a chooser.
                        FentaRix.Struct_Class.CtrlMessage client = null;
                        if (State.Activity.Ctrl_Bill_Client != null)
                        {
                            client = State.Activity.Ctrl_Bill_Client;
                        }
                        else if (State.Activity.Ctrl_Bill_Supplier != null)
                        {
                            client = State.Activity.Ctrl_Bill_Supplier;
                        }
                        FentaRix.Struct_Class.CtrlMessage stock = null;
                        if (State.Activity.Ctrl_D_Stock != null)
                        {
                            stock = State.Activity.Ctrl_D_Stock;
                        }
                        else if (State.Activity.Ctrl_Bill_Stock != null)
                        {
                            stock = State.Activity.Ctrl_Bill_Stock;
                        }
                        // In this branch a non-null PD number control replaces whichever stock
                        // control was picked above, so it wins over both D_Stock and Bill_Stock.
                        // The privileged branch above makes the same swap.
                        if (State.Activity.Ctrl_Bill_PD_Number != null)
                        {
                            stock = State.Activity.Ctrl_Bill_PD_Number;
                        }
                        if (!User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, client, stock, State.Select_GoodsNumber, new CompleteHandlers(State.Activity.Goods_SelectMessageComplete), new CancelHandlers(State.Activity.Goods_SelectMessageCancel)))
                        {
                            State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                        }
                    }
                    catch (Exception error)
                    {
                        // This branch has no nested guard, so an exception thrown during cleanup
                        // leaves RunSelect.
                        State.Activity.Goods_Select_DataSet.Dispose();
                        if (State.Activity.UShowDialog != null)
                        {
                            State.Activity.UShowDialog.Dismiss();
                        }
                        State.Fast_ErrorStr = error.Message;
                        if (!State.Activity.Is_FastBarcode && error.Message != LookupStrings.StringLookup.Get(1038))
                        {
                            FunctionSet.MessgeError(State.Activity, error, "", LookupStrings.StringLookup.Get(10688), State.Activity.BillName ?? "", true);
                        }
                    }
                }
            }

            /// <summary>
            /// The dialog's Which is used directly as a BarCode_Table row index, which holds
            /// because the adapter was built in table order. SelectRow is set before the check, so
            /// the ref argument starts from the chosen row.
            /// </summary>
            internal void OnBarcodeItemClicked(object sender, DialogClickEventArgs e1)
            {
                try
                {
                    State.Activity.SelectRow = BarCode_Table.Rows[e1.Which];
                    FentaRix.Struct_Class.CtrlMessage client = null;
                    if (State.Activity.Ctrl_Bill_Client != null)
                    {
                        client = State.Activity.Ctrl_Bill_Client;
                    }
                    else if (State.Activity.Ctrl_Bill_Supplier != null)
                    {
                        client = State.Activity.Ctrl_Bill_Supplier;
                    }
                    FentaRix.Struct_Class.CtrlMessage stock = null;
                    if (State.Activity.Ctrl_D_Stock != null)
                    {
                        stock = State.Activity.Ctrl_D_Stock;
                    }
                    else if (State.Activity.Ctrl_Bill_Stock != null)
                    {
                        stock = State.Activity.Ctrl_Bill_Stock;
                    }
                    if (State.Activity.Ctrl_Bill_PD_Number != null)
                    {
                        stock = State.Activity.Ctrl_Bill_PD_Number;
                    }
                    if (!User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, client, stock, State.Select_GoodsNumber, new CompleteHandlers(State.Activity.Goods_SelectMessageComplete), new CancelHandlers(State.Activity.Goods_SelectMessageCancel)))
                    {
                        State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                    }
                }
                catch (Exception error)
                {
                    // The same cleanup and reporting as RunSelect's failure path, including
                    // storing Fast_ErrorStr, without a guard around the cleanup itself.
                    State.Activity.Goods_Select_DataSet.Dispose();
                    if (State.Activity.UShowDialog != null)
                    {
                        State.Activity.UShowDialog.Dismiss();
                    }
                    State.Fast_ErrorStr = error.Message;
                    if (!State.Activity.Is_FastBarcode && error.Message != LookupStrings.StringLookup.Get(1038))
                    {
                        FunctionSet.MessgeError(State.Activity, error, "", LookupStrings.StringLookup.Get(10688), State.Activity.BillName ?? "", true);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by BarCodeLookup and ExceptionHandler. The first two fields are the arguments
        /// passed to Goods_SelectMessageComplete, and Fast_ErrorStr receives the message of a
        /// failed selection.
        /// </summary>
        private sealed class GoodsSelectState
        {
            public bool IsSelectBarCode;
            public string Select_GoodsNumber;
            public string Fast_ErrorStr;
            public Bill_FZ_Activity Activity;
        }

        private sealed class ExceptionHandler
        {
            public Exception Error;
            public GoodsSelectState State;

            /// <summary>
            /// Runs the same dispose, dismiss and conditional message steps as the lookup's catch
            /// blocks, but does not write Fast_ErrorStr.
            /// </summary>
            internal void HandleSelectError()
            {
                State.Activity.Goods_Select_DataSet.Dispose();
                if (State.Activity.UShowDialog != null)
                {
                    State.Activity.UShowDialog.Dismiss();
                }
                if (!State.Activity.Is_FastBarcode && Error.Message != LookupStrings.StringLookup.Get(1038))
                {
                    FunctionSet.MessgeError(State.Activity, Error, "", LookupStrings.StringLookup.Get(10688), State.Activity.BillName ?? "", true);
                }
            }
        }

        /// <summary>
        /// 温馨提示：选择框关闭时回写选择内容并定位商品
        /// </summary>
        private sealed class ListSelectHandler
        {
            public User_Dialog ShowList;
            public FentaRix.Struct_Class.CtrlMessage CurrCtrl;
            public Context context;
            public Bill_FZ_Activity Activity;

            /// <summary>
            /// Copies the dialog's result into the descriptor and its edit box, then either adds
            /// the goods at once or highlights the matching detail row and moves focus.
            /// </summary>
            internal void OnListDialogDismissed(object e, EventArgs i)
            {
                ShowList.ListItemSelectIndex = -1;
                bool hasComboData = false;
                // A descriptor with combo rows takes its text from the dialog's SelectText;
                // without rows it takes InputEdit. For example, with 5 combo rows and a null
                // SelectText, ShowText keeps its old value.
                if (CurrCtrl.ComBoxDataTable != null && CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                {
                    hasComboData = true;
                }
                if (hasComboData)
                {
                    if (ShowList.SelectText != null)
                    {
                        CurrCtrl.ShowText = ShowList.SelectText.Text;
                    }
                }
                else if (ShowList.InputEdit != null)
                {
                    CurrCtrl.ShowText = ShowList.InputEdit.Text;
                }
                // The edit box is written only when its text differs, so its text watchers are not
                // triggered when nothing changed.
                if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ShowText)
                {
                    ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ShowText;
                }
                ShowList.Dismiss();
                // With the barcode check box ticked, the goods are added immediately, and
                // highlighting and focus moves are skipped.
                if (Activity.Check_Barcode.Checked)
                {
                    Activity.Add_Goods_Enter_Click(null, null);
                    return;
                }
                bool goToNext;
                try
                {
                    // The quantity display and row highlight need both a selected row and the
                    // extra text view; any exception inside is swallowed and the focus step below
                    // still runs.
                    if (Activity.SelectRow != null)
                    {
                        try
                        {
                            if (Activity.extraTextView != null)
                            {
                                DataRow goodsRow = Activity.FindGoodsList();
                                if (goodsRow != null)
                                {
                                    // The detail row's quantity column is formatted for display,
                                    // and a null result becomes an empty string.
                                    Activity.extraTextView.Text = FunctionSet.DecmailToString(goodsRow[Activity.D_Qty_ColumnName].ToString()) ?? "";
                                    try
                                    {
                                        // The global Is_DataGridView setting picks which list
                                        // shows the details. For the grid, both GridView1's
                                        // highlight list and its adapter's list are reset to the
                                        // single row index before the redraw.
                                        if (FentaRix.Global_Variables.Is_DataGridView)
                                        {
                                            int rowIndex = Activity.D_DataTable.Rows.IndexOf(goodsRow);
                                            Activity.GridView1.DataGrid_ListView.SetSelection(rowIndex);
                                            Activity.GridView1.Highlight_List.Clear();
                                            Activity.GridView1.Highlight_List.Add(rowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(rowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            int rowIndex = Activity.D_DataTable.Rows.IndexOf(goodsRow);
                                            Activity.Goods_ListView.SetSelection(rowIndex);
                                            Activity.NewAdapter.Highlight_List.Clear();
                                            Activity.NewAdapter.Highlight_List.Add(rowIndex);
                                            Activity.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // When no detail row matches, the view shows lookup string
                                    // 1652, the same value used below as the placeholder in empty
                                    // colour-size boxes.
                                    Activity.extraTextView.Text = LookupStrings.StringLookup.Get(1652);
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }
                // Focus moves by default; billExtension can clear goToNext through the ref
                // parameter to keep focus where it is.
                goToNext = true;
                if (Activity.billExtension != null)
                {
                    Activity.billExtension.GoToCurrsor(context, ref goToNext);
                }
                if (goToNext)
                {
                    // A stored default picks the next focus target: one value goes to the
                    // goods-number control, another to the price control, and any other value
                    // leaves focus unchanged.
                    string defValue = FunctionSet.Get_DefValue(LookupStrings.StringLookup.Get(18984));
                    if (defValue == LookupStrings.StringLookup.Get(9590))
                    {
                        Activity.GoToCurrsors(context, ref Activity.Ctrl_D_GoodsNumber, true);
                    }
                    else if (defValue == LookupStrings.StringLookup.Get(9262))
                    {
                        Activity.GoToCurrsors(context, ref Activity.Ctrl_D_Price, true);
                    }
                }
            }
        }

        /// <summary>
        /// 温馨提示：按颜色尺码输入的数量生成商品明细
        /// </summary>
        private sealed class NumberInputContext
        {
            public List<EditText> EditList;
            public ColorSizeContext Tables;

            /// <summary>
            /// Builds a five-column string table of colour id, colour name, size id, size name and
            /// number. Each box's Tag is "colourIndex,sizeIndex"; for example "2,5" reads row 2 of
            /// ColorLists and row 5 of SizeLists.
            /// </summary>
            internal void FillColorSizeEdits(object e, EventArgs i)
            {
                DataTable sizeTable = new DataTable();
                sizeTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                sizeTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                sizeTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                sizeTable.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                sizeTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
                // Only for bills where this returns true are blank boxes filled with lookup string
                // 1652. With FZ_Type 1, only colours that already have an entry are filled; with
                // FZ_Type 2, every blank is filled.
                if (SizeColor_ChangeClass.IsBIll_SelectStockNumber(Tables.Activity.BillName))
                {
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        // The first pass collects the distinct colour ids that have input, and the
                        // second fills blanks in those colours only. For example, if red has S=3
                        // and M blank and blue is all blank, red M gets the placeholder and blue
                        // stays blank.
                        List<string> colorIdList = new List<string>();
                        for (int index = 0; index < EditList.Count; index++)
                        {
                            if (EditList[index].Text.Trim() != "")
                            {
                                int colorIndex = Convert.ToInt32(EditList[index].Tag.ToString().Split(new char[] { ',' })[0]);
                                string colorId = Tables.ColorLists.Rows[colorIndex][LookupStrings.StringLookup.Get(11322)].ToString();
                                if (!colorIdList.Contains(colorId))
                                {
                                    colorIdList.Add(colorId);
                                }
                            }
                        }
                        for (int index = 0; index < EditList.Count; index++)
                        {
                            if (EditList[index].Text.Trim() == "")
                            {
                                int colorIndex = Convert.ToInt32(EditList[index].Tag.ToString().Split(new char[] { ',' })[0]);
                                string colorId = Tables.ColorLists.Rows[colorIndex][LookupStrings.StringLookup.Get(11322)].ToString();
                                if (colorIdList.Contains(colorId))
                                {
                                    EditList[index].Text = LookupStrings.StringLookup.Get(1652);
                                }
                            }
                        }
                    }
                    else if (SizeColor_Class.FZ_Type == 2)
                    {
                        for (int index = 0; index < EditList.Count; index++)
                        {
                            if (EditList[index].Text.Trim() == "")
                            {
                                EditList[index].Text = LookupStrings.StringLookup.Get(1652);
                            }
                        }
                    }
                }
                for (int index = 0; index < EditList.Count; index++)
                {
                    if (EditList[index].Text.Trim() != "")
                    {
                        string[] ss = EditList[index].Tag.ToString().Split(new char[] { ',' });
                        int colorIndex = Convert.ToInt32(ss[0]);
                        int sizeIndex = Convert.ToInt32(ss[1]);
                        // A non-empty box becomes a row when Bill_Number_IsZero holds for this
                        // bill or its text is not the placeholder, so placeholder entries are kept
                        // only for such bills.
                        if (User_ChangeClass.Bill_Number_IsZero(Tables.Activity.BillName) || !(EditList[index].Text.Trim() == LookupStrings.StringLookup.Get(1652)))
                        {
                            sizeTable.Rows.Add(new object[] { Tables.ColorLists.Rows[colorIndex][LookupStrings.StringLookup.Get(11322)].ToString(), Tables.ColorLists.Rows[colorIndex][LookupStrings.StringLookup.Get(11340)].ToString(), Tables.SizeLists.Rows[sizeIndex][LookupStrings.StringLookup.Get(11362)].ToString(), Tables.SizeLists.Rows[sizeIndex][LookupStrings.StringLookup.Get(11378)].ToString(), EditList[index].Text.Trim() });
                        }
                    }
                }
                // Nothing is passed to AddGoodsList when no box produced a row.
                if (sizeTable.Rows.Count > 0)
                {
                    Tables.Activity.AddGoodsList(Tables.Activity, sizeTable, null, -1);
                }
            }
        }

        /// <summary>
        /// ColorLists is indexed by the first number in each box's Tag and SizeLists by the second.
        /// </summary>
        private sealed class ColorSizeContext
        {
            public DataTable ColorLists;
            public DataTable SizeLists;
            public Bill_FZ_Activity Activity;
        }

        /// <summary>
        /// 温馨提示：添加商品出错时播放提示音、振动并显示错误信息
        /// </summary>
        private sealed class AddGoodsState
        {
            public Context context;
            public string Error_String;

            /// <summary>
            /// Always plays the error sound, vibrates and shows Error_String on the stored context,
            /// with no fast-barcode check, unlike BarcodeErrorReporter.
            /// </summary>
            internal void ShowErrorMessage()
            {
                FunctionSet.Play_Error_Sound(context, LookupStrings.StringLookup.Get(10458));
                FunctionSet.Start_Vibration(context);
                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }

            /// <summary>
            /// Performs the same three steps as ShowErrorMessage on the same context and message.
            /// </summary>
            internal void ShowErrorMessageAgain()
            {
                FunctionSet.Play_Error_Sound(context, LookupStrings.StringLookup.Get(10458));
                FunctionSet.Start_Vibration(context);
                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }
        }

        private sealed partial class AddRowHolder
        {
            public DataRow AddRow;
            public AddRowState IndexState;
        }
    }
}
