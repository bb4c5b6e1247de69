/*
 * Holds the event handlers and small state objects behind goods entry on a check bill screen:
 * submitting a colour/size quantity grid, looking up goods by barcode, picking one barcode row
 * from a dialog, closing a list picker, and appending a new line to the goods list. OnSubmitClick
 * turns the filled grid cells into a colour/size/quantity DataTable and hands it to the activity's
 * AddGoodsList. BarCodeSearch.SelectGoods either shows a picker, whose OnItemSelected stores the
 * chosen row, or runs XH_Bill.User_ChangeClass.SelectGoodsCheck directly. Both paths share a
 * GoodsSelectState2 and the owning activity's SelectRow, progressDialog and Goods_Select_DataSet.
 * ListItemSelectHandler writes the picked text back into its control, then adds goods at once or
 * refreshes the quantity display and moves focus. AddGoodsState adds a row to the grid or list
 * adapter and highlights the last row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using FentaRix;
using System.Data;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;
using static MelriVia.FZ_Class;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private sealed partial class DialogState
        {
            /// <summary>
            /// Reads every cell in EditList, whose Tag holds "colourRowIndex,sizeRowIndex", and
            /// builds a DataTable with one row per colour/size pair to add to the bill. Blank cells
            /// can first be set to "0", depending on the bill and FZ_Type. Then each non-blank cell
            /// becomes a row unless it is "0" and the bill does not allow zero quantities. For
            /// example, Tag "2,1" with text "5" gives colour row 2, size row 1, quantity "5".
            /// </summary>
            internal void OnSubmitClick(object e, EventArgs i)
            {
                // All five columns are typed as string, so the quantity goes to AddGoodsList as
                // the trimmed text the user typed, not as a number.
                DataTable DT = new DataTable();
                DT.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                DT.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                DT.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                DT.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                DT.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
                #region 添加数据表

                // Zero-filling only happens for bills that IsBIll_SelectStockNumber accepts. For
                // other bills, blank cells stay blank and are skipped by the loop below.
                if (SizeColor_ChangeClass.IsBIll_SelectStockNumber(Tables.Activity.BillName))
                {
                    // FZ_Type 1 fills blanks only for colours that already have at least one
                    // entry. Suppose colour A has S = "3" with M blank, and colour B is all blank.
                    // Then A/M becomes "0" and colour B is left untouched.
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        // The first pass collects every colour with a non-blank cell. This set
                        // must be complete before the second pass fills any blanks, or a colour
                        // whose filled cell comes later in EditList would be missed.
                        List<string> ColorList = new List<string>();
                        for (int i1 = 0; i1 < EditList.Count; i1++)
                        {
                            if (EditList[i1].Top_Text.Trim() != "")
                            {
                                int RowIndex = Convert.ToInt32(EditList[i1].Tag.ToString().Split(',')[0]);
                                string ColorID = Tables.ColorLists.Rows[RowIndex][SizeColor_Class.FZ_ColorIDName].ToString();
                                // The Contains check keeps each colour ID in the list only once,
                                // even when several sizes of that colour are filled.
                                if (!ColorList.Contains(ColorID))
                                {
                                    ColorList.Add(ColorID);
                                }
                            }
                        }

                        for (int i1 = 0; i1 < EditList.Count; i1++)
                        {
                            if (EditList[i1].Top_Text.Trim() == "")
                            {
                                int RowIndex = Convert.ToInt32(EditList[i1].Tag.ToString().Split(',')[0]);
                                string ColorID = Tables.ColorLists.Rows[RowIndex][SizeColor_Class.FZ_ColorIDName].ToString();
                                if (ColorList.Contains(ColorID))
                                {
                                    EditList[i1].Top_Text = "0";
                                }
                            }
                        }
                    }
                    else if (SizeColor_Class.FZ_Type == 2)
                    {
                        // FZ_Type 2 sets every blank cell to "0", so every colour/size pair in the
                        // grid yields a row when zero quantities are allowed.
                        for (int i1 = 0; i1 < EditList.Count; i1++)
                        {
                            if (EditList[i1].Top_Text.Trim() == "")
                            {
                                EditList[i1].Top_Text = "0";
                            }
                        }
                    }
                }

                // Row building reads the possibly zero-filled texts. Cells that are still blank,
                // such as those from bills outside the zero-fill check, produce no row.
                for (int i1 = 0; i1 < EditList.Count; i1++)
                {
                    if (EditList[i1].Top_Text.Trim() != "")
                    {
                        string[] Tags = EditList[i1].Tag.ToString().Split(',');
                        int ColorIndex = Convert.ToInt32(Tags[0]);
                        int SizeIndex = Convert.ToInt32(Tags[1]);

                        // A cell whose text is exactly "0" is kept only when Bill_Number_IsZero
                        // allows zero for this bill. Any other non-blank text, such as "3", is
                        // always kept.
                        if (XH_Bill.User_ChangeClass.Bill_Number_IsZero(Tables.Activity.BillName) || EditList[i1].Top_Text.Trim() != "0")
                        {
                            // The colour ID and name come from ColorLists at the tag's first
                            // index, and the size ID and name from SizeLists at its second. An
                            // index outside either table throws here.
                            DT.Rows.Add(new object[] { 
                   Tables.ColorLists.Rows[ColorIndex][SizeColor_Class.FZ_ColorIDName].ToString(),
                   Tables.ColorLists.Rows[ColorIndex][SizeColor_Class.FZ_ColorName].ToString(),
                Tables.SizeLists.Rows[SizeIndex][SizeColor_Class.FZ_SizeIDName].ToString(),
                  Tables.SizeLists.Rows[SizeIndex][SizeColor_Class.FZ_SizeName].ToString(),
                 EditList[i1].Top_Text.Trim()
                   });
                        }
                    }
                }
                #endregion
                // AddGoodsList is skipped when no row was produced, for example when every cell is
                // blank.
                if (DT.Rows.Count > 0)
                {
                    Tables.Activity.AddGoodsList(Tables.Activity, DT, null, -1);
                }

            }
        }

        /// <summary>
        /// Groups the colour table, the size table and the owning activity. The submit handler
        /// indexes these tables by the row numbers carried in each cell's tag.
        /// </summary>
        private sealed class ColorSizeContext
        {
            public DataTable ColorLists;
            public DataTable SizeLists;
            public Bill_FZ_Check_Activity Activity;
        }

        /// <summary>
        /// Builds the goods-selection message for a scanned code by passing the trimmed barcode box
        /// text with the flag set to true.
        /// </summary>
        private sealed class BarcodeScanState
        {
            public Context context;
            public Bill_FZ_Check_Activity Owner;

            internal string BuildBarcodeMessage()
            {
                // LookupStrings.StringLookup.Get(1326) is passed as the last argument. The same
                // lookup is used by the manual variant below.
                return Owner.Goods_SelectMessage(context, true, Owner.EText_Barcode.Text.Trim(), "", LookupStrings.StringLookup.Get(1326));
            }
        }

        /// <summary>
        /// Manual counterpart of BarcodeScanState. It calls Goods_SelectMessage with the flag false
        /// and an empty code string instead of the barcode box text.
        /// </summary>
        private sealed class GoodsSelectState
        {
            public Context context;
            public Bill_FZ_Check_Activity Owner;

            internal string BuildManualMessage()
            {
                return Owner.Goods_SelectMessage(context, false, "", "", LookupStrings.StringLookup.Get(1326));
            }
        }

        /// <summary>
        /// Reports a barcode error stored in ErrorStr, reaching the activity through the dialog's
        /// shared GoodsSelectState2.
        /// </summary>
        private sealed class ErrorReporter
        {
            public string ErrorStr;
            public BarCodeSearch Dialog;

            internal void ReportError()
            {
                // The error sound and vibration always play, including in fast barcode mode.
                FunctionSet.Play_Error_Sound(Dialog.State.Activity, "err"); FunctionSet.Start_Vibration(Dialog.State.Activity);
                // The message box, clearing the barcode box and select-all-on-focus happen only
                // outside fast barcode mode. With select-all set, the next focus on the box
                // selects its whole text.
                if (!Dialog.State.Activity.Is_FastBarcode)
                {
                    FunctionSet.MessgeError(Dialog.State.Activity, null, ErrorStr, "", "", true);
                    Dialog.State.Activity.EText_Barcode.Text = "";
                    Dialog.State.Activity.EText_Barcode.SetSelectAllOnFocus(true);
                }
            }
        }

        /// <summary>
        /// Resolves the goods for a barcode lookup whose matches are in BarCode_Table. With the
        /// barcode-select privilege and several matches, it shows a picker and defers the check to
        /// OnItemSelected. Otherwise it runs SelectGoodsCheck at once, using the client and stock
        /// controls chosen from the activity.
        /// </summary>
        private sealed class BarCodeSearch
        {
            public DataTable BarCode_Table;
            public GoodsSelectState2 State;
            public EventHandler<DialogClickEventArgs> ItemClickHandler;

            internal void SelectGoods()
            {
                //查找商品条码对应的商品基础信息
                try
                {
                    // Any exception from closing the progress dialog is swallowed, so the lookup
                    // continues even if the dialog cannot be dismissed.
                    State.Activity.progressDialog.Dismiss();
                }
                catch
                {

                }

                if (User_Privilege.IsBarCodes_Select)
                {
                    // Only more than one match opens the picker. With one row, or with none,
                    // control falls through to the direct SelectGoodsCheck call below.
                    if (BarCode_Table.Rows.Count > 1)
                    {
                        //1:多条记录 弹出商品条码选择窗口 
                        List<GridViewType> gridViewTypeList = new List<GridViewType>();
                        for (int i = 0; i < BarCode_Table.Rows.Count; i++)
                        {
                            // The adapter items are built in BarCode_Table row order. That is why
                            // the click index in OnItemSelected can be used directly as a row
                            // index into the same table.
                            GridViewType Model = new GridViewType();
                            Model.SourceRow = BarCode_Table.Rows[i];
                            gridViewTypeList.Add(Model);
                        }


                        List<string> ViewNameList = new List<string>();
                        // The visible columns come from FunctionSet.Get_ShowColumnList, keyed by
                        // the "gname" value of the goods-name control's current row.
                        ViewNameList = FunctionSet.Get_ShowColumnList(State.Activity, State.Activity.Ctrl_D_GoodsName.Ctrl_DataRow["gname"].ToString(), false);
                        GridViewAdapter gridViewAdapter = new GridViewAdapter(State.Activity, "", "", gridViewTypeList, ViewNameList, false, false,false);

                        // 构造一个AertUialog对话框
                        AlertDialog.Builder builder = new AlertDialog.Builder(State.Activity);
                        // 设置标题
                        builder.SetTitle("请选择商品条码");
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        // Tapping an item runs OnItemSelected, which takes over the selection and
                        // check for the chosen row.
                        builder.SetAdapter(gridViewAdapter, OnItemSelected);

                        // The exit button has an empty handler, so leaving this way just closes
                        // the dialog without selecting a row or running the check.
                        builder.SetNegativeButton("退   出", (sender, e1) =>
                        {

                        });


                        // Because the dialog cannot be cancelled, back or outside taps do not
                        // close it. Only an item tap or the exit button does.
                        builder.SetCancelable(false);


                        builder.Show();
                        // Returning here means no goods check runs until the user picks a row.
                        return;
                    }
                              
                    //2:一条记录 
                    try
                    {
                        /////////////判断往来单位
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl_Client = null;
                        // Client control order: Ctrl_Bill_Client wins over Ctrl_Bill_Supplier, and
                        // the value stays null when neither exists.
                        if (State.Activity.Ctrl_Bill_Client != null)
                        {
                            CurrCtrl_Client = State.Activity.Ctrl_Bill_Client;
                        }
                        else if (State.Activity.Ctrl_Bill_Supplier != null)
                        {
                            CurrCtrl_Client = State.Activity.Ctrl_Bill_Supplier;
                        }

                        /////////////判断仓库
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl_Stock = null;
                        // Stock control order: Ctrl_D_Stock wins over Ctrl_Bill_Stock. The next
                        // check can still replace either one.
                        if (State.Activity.Ctrl_D_Stock != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_D_Stock;
                        }
                        else if (State.Activity.Ctrl_Bill_Stock != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_Bill_Stock;
                        }
                        // Ctrl_Bill_PD_Number is checked after the stock fallbacks, so when
                        // present it is the value that gets passed.
                        if (State.Activity.Ctrl_Bill_PD_Number != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_Bill_PD_Number;
                        }

                        // SelectRow is passed by ref, so SelectGoodsCheck can change the
                        // activity's selected row. It also receives Goods_SelectMessageComplete
                        // and ClearSelectionState as callbacks. When it returns false, completion
                        // is invoked right here with the barcode flag and goods number. When it
                        // returns true, nothing more happens in this method.
                        if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, CurrCtrl_Client, CurrCtrl_Stock, State.Select_GoodsNumber, State.Activity.Goods_SelectMessageComplete, State.Activity.ClearSelectionState))
                        {
                            State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                            return;
                        }
                    }
                    catch (Exception ee)
                    {
                        // Cleanup sits in its own try. If disposing the data set, dismissing the
                        // dialog or showing the message throws, a fallback message using lookup
                        // 18964 is shown with its last flag set to false.
                        try
                        {
                            State.Activity.Goods_Select_DataSet.Dispose();
                            if (State.Activity.progressDialog != null) { State.Activity.progressDialog.Dismiss(); }
                            // The exception text is kept in Fast_ErrorStr even in fast barcode
                            // mode, where no message box appears.
                            State.Fast_ErrorStr = ee.Message;
                            // The message box is skipped in fast barcode mode and when the
                            // exception text equals the fixed "输入已取消" string.
                            if (!State.Activity.Is_FastBarcode && ee.Message != "输入已取消")
                            {
                                FunctionSet.MessgeError(State.Activity, ee, "", "简码匹配错误:", State.Activity.BillName ?? "", true);
                            }
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(State.Activity, ex, "", LookupStrings.StringLookup.Get(18964), State.Activity.BillName ?? "", false);
                        }
                    }
                }
                else
                {
                    #region 没有条码选择权限

                    //没有条码选择权限

                    try
                    {

                        /////////////判断往来单位
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl_Client = null;
                        if (State.Activity.Ctrl_Bill_Client != null)
                        {
                            CurrCtrl_Client = State.Activity.Ctrl_Bill_Client;
                        }
                        else if (State.Activity.Ctrl_Bill_Supplier != null)
                        {
                            CurrCtrl_Client = State.Activity.Ctrl_Bill_Supplier;
                        }

                        /////////////判断仓库
                        FentaRix.Struct_Class.CtrlMessage CurrCtrl_Stock = null;
                        if (State.Activity.Ctrl_D_Stock != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_D_Stock;
                        }
                        else if (State.Activity.Ctrl_Bill_Stock != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_Bill_Stock;
                        }
                        // As in the privileged single-row path, a PD-number control overrides
                        // either stock control when present.
                        if (State.Activity.Ctrl_Bill_PD_Number != null)
                        {
                            CurrCtrl_Stock = State.Activity.Ctrl_Bill_PD_Number;
                        }

                        // Without the barcode-select privilege, no picker is shown however many
                        // rows BarCode_Table holds. Unlike the privileged path, the catch below
                        // has no guard around its own cleanup.
                        if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, CurrCtrl_Client, CurrCtrl_Stock, State.Select_GoodsNumber, State.Activity.Goods_SelectMessageComplete, State.Activity.ClearSelectionState))
                        {
                            State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                            return;
                        }
                    }
                    catch (Exception ee)
                    {
                        // Any exception thrown during this cleanup leaves the catch block and
                        // propagates out of SelectGoods.
                        State.Activity.Goods_Select_DataSet.Dispose();

                        if (State.Activity.progressDialog != null) { State.Activity.progressDialog.Dismiss(); }
                        State.Fast_ErrorStr = ee.Message;
                        if (!State.Activity.Is_FastBarcode && ee.Message != "输入已取消")
                        {
                            FunctionSet.MessgeError(State.Activity, ee, "", "简码匹配错误:", State.Activity.BillName ?? "", true);
                        }
                    }
#endregion
                }
            }

            /// <summary>
            /// Handles a tap in the barcode picker. It stores BarCode_Table row e1.Which as the
            /// activity's SelectRow, then runs the same client/stock selection and SelectGoodsCheck
            /// as SelectGoods. If the table held three rows and the second was tapped, Which is 1.
            /// </summary>
            internal void OnItemSelected(object sender, DialogClickEventArgs e1)
            {
                try
                {
                    State.Activity.SelectRow = BarCode_Table.Rows[e1.Which];

                    /////////////判断往来单位
                    FentaRix.Struct_Class.CtrlMessage CurrCtrl_Client = null;
                    if (State.Activity.Ctrl_Bill_Client != null)
                    {
                        CurrCtrl_Client = State.Activity.Ctrl_Bill_Client;
                    }
                    else if (State.Activity.Ctrl_Bill_Supplier != null)
                    {
                        CurrCtrl_Client = State.Activity.Ctrl_Bill_Supplier;
                    }

                    /////////////判断仓库
                    FentaRix.Struct_Class.CtrlMessage CurrCtrl_Stock = null;
                    if (State.Activity.Ctrl_D_Stock != null)
                    {
                        CurrCtrl_Stock = State.Activity.Ctrl_D_Stock;
                    }
                    else if (State.Activity.Ctrl_Bill_Stock != null)
                    {
                        CurrCtrl_Stock = State.Activity.Ctrl_Bill_Stock;
                    }
                    // As in SelectGoods, a PD-number control overrides the stock control chosen
                    // just above.
                    if (State.Activity.Ctrl_Bill_PD_Number != null)
                    {
                        CurrCtrl_Stock = State.Activity.Ctrl_Bill_PD_Number;
                    }

                    if (!XH_Bill.User_ChangeClass.SelectGoodsCheck(State.Activity, State.Activity.BillName, "", true, State.Activity.Is_FastBarcode, State.IsSelectBarCode, ref State.Activity.SelectRow, State.Activity.D_DataTable, State.Activity.SizeColor_Privilege.GoodsSize_Table, CurrCtrl_Client, CurrCtrl_Stock, State.Select_GoodsNumber, State.Activity.Goods_SelectMessageComplete, State.Activity.ClearSelectionState))
                    {
                        State.Activity.Goods_SelectMessageComplete(new object[] { State.IsSelectBarCode, State.Select_GoodsNumber });
                        return;
                    }
                }
                catch (Exception ee)
                {
                    // The cleanup is not guarded, so a failure in Dispose or Dismiss here escapes
                    // the click handler.
                    State.Activity.Goods_Select_DataSet.Dispose();
                    if (State.Activity.progressDialog != null) { State.Activity.progressDialog.Dismiss(); }
                    State.Fast_ErrorStr = ee.Message;
                    if (!State.Activity.Is_FastBarcode && ee.Message != "输入已取消")
                    {
                        FunctionSet.MessgeError(State.Activity, ee, "", "简码匹配错误:", State.Activity.BillName ?? "", true);
                    }
                }
            }
        }

        /// <summary>
        /// Shared selection state for one lookup: the barcode flag and goods number passed to the
        /// check and completion callback, and Fast_ErrorStr, where the handlers record the last
        /// exception text.
        /// </summary>
        private sealed class GoodsSelectState2
        {
            public bool IsSelectBarCode;
            public string Select_GoodsNumber;
            public string Fast_ErrorStr;
            public Bill_FZ_Check_Activity Activity;
        }

        /// <summary>
        /// Runs the same cleanup and message rules as the catch blocks in BarCodeSearch, using the
        /// stored Error. It does not write Fast_ErrorStr.
        /// </summary>
        private sealed class ExceptionReport
        {
            public Exception Error;
            public GoodsSelectState2 State;

            internal void HandleSelectError()
            {
                State.Activity.Goods_Select_DataSet.Dispose();
                if (State.Activity.progressDialog != null) { State.Activity.progressDialog.Dismiss(); }
                // The message is suppressed in fast barcode mode or when Error.Message equals the
                // fixed cancellation text.
                if (!State.Activity.Is_FastBarcode && Error.Message != "输入已取消")
                {
                    FunctionSet.MessgeError(State.Activity, Error, "", "简码匹配错误:", State.Activity.BillName ?? "", true);
                }
            }
        }

        private sealed class ListItemSelectHandler
        {
            public User_Dialog ShowList;
            public FentaRix.Struct_Class.CtrlMessage CurrCtrl;
            public Context context;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Runs when the list dialog closes. It resets the selected index to -1 and copies the
            /// chosen text into CurrCtrl. Then it either adds goods at once in barcode mode, or
            /// shows the quantity already on the bill for the selected goods, highlights that line
            /// and moves focus.
            /// </summary>
            internal void OnListDismissed(object e, EventArgs i)
            {
                ShowList.ListItemSelectIndex = -1;
                bool HasComboData = false;
                // A control counts as a combo only when its ComBoxDataTable exists and has at
                // least one row. An empty table falls back to the free-text input.
                if (CurrCtrl.ComBoxDataTable != null && CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                {
                    HasComboData = true;
                }
                if (HasComboData)
                {
                    // For combo controls the text comes from SelectText. If that view is null,
                    // ShowText keeps its previous value.
                    if (ShowList.SelectText != null)
                    {
                        CurrCtrl.ShowText = ShowList.SelectText.Text;
                    }
                }
                else if (ShowList.InputEdit != null)
                {
                    CurrCtrl.ShowText = ShowList.InputEdit.Text;
                }
                // The EditText is written only when its text differs from ShowText, so an
                // unchanged value leaves the view as it is.
                if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ShowText)
                {
                    ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ShowText;
                }
                ShowList.Dismiss();
                // With the barcode box checked, closing the list immediately triggers the add
                // action and skips the quantity display and focus logic below.
                if (Owner.Check_Barcode.Checked)
                {
                    Owner.Add_Goods_Enter_Click(null, null);
                    return;
                }
                try
                {
                    if (Owner.SelectRow != null)
                    {
                        try
                        {
                            if (Owner.priceTextView != null)
                            {
                                // FindGoodsList("") looks for an existing bill line. If one is
                                // found, its quantity column is shown; if not, "0" is shown. A
                                // null conversion result becomes an empty string.
                                DataRow FindRow = Owner.FindGoodsList("");
                                if (FindRow != null)
                                {
                                    Owner.priceTextView.Text = FunctionSet.DecmailToString(FindRow[Owner.D_Qty_ColumnName].ToString()) ?? "";
                                    try
                                    {
                                        if (Global_Variables.Is_DataGridView)
                                        {
                                            // The row's index in D_DataTable is used as the list
                                            // position. This relies on the grid or adapter showing
                                            // rows in the same order as the table.
                                            int RowIndex = Owner.D_DataTable.Rows.IndexOf(FindRow);
                                            // In grid mode, the highlight list is kept on both the
                                            // grid and its adapter, and both are cleared before
                                            // adding so only one line is highlighted.
                                            Owner.GridView1.DataGrid_ListView.SetSelection(RowIndex);
                                            Owner.GridView1.Highlight_List.Clear();
                                            Owner.GridView1.Highlight_List.Add(RowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(RowIndex);
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            int RowIndex = Owner.D_DataTable.Rows.IndexOf(FindRow);
                                            // In list mode, only the NewAdapter highlight list is
                                            // updated before the view is invalidated.
                                            Owner.Goods_ListView.SetSelection(RowIndex);
                                            Owner.NewAdapter.Highlight_List.Clear();
                                            Owner.NewAdapter.Highlight_List.Add(RowIndex);
                                            Owner.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    Owner.priceTextView.Text = "0";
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
                // MoveCursor starts true, and checkHandler can clear it through the ref argument
                // to stop the default focus move.
                bool MoveCursor = true;
                if (Owner.checkHandler != null)
                {
                    Owner.checkHandler.GoToCurrsor(context, ref MoveCursor);
                }
                if (MoveCursor)
                {
                    // The configured default, read through lookup 18984, picks the next focus. A
                    // match with lookup 9590 focuses the goods-number control, a match with 9262
                    // focuses the price control, and any other value moves focus nowhere.
                    string DefValue = FunctionSet.Get_DefValue(LookupStrings.StringLookup.Get(18984));
                    if (DefValue == LookupStrings.StringLookup.Get(9590))
                    {
                        Owner.GoToCurrsors(context, ref Owner.Ctrl_D_GoodsNumber, true);
                    }
                    else if (DefValue == LookupStrings.StringLookup.Get(9262))
                    {
                        Owner.GoToCurrsors(context, ref Owner.Ctrl_D_Price, true);
                    }
                }
            }
        }

        private sealed class AddGoodsContext
        {
            public Context context;
            public string Error_String;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// ShowError and ShowErrorFeedback do the same thing. Each plays the error sound,
            /// vibrates, and shows Error_String in a message box on context.
            /// </summary>
            internal void ShowError()
            {
                FunctionSet.Play_Error_Sound(Owner, "err"); FunctionSet.Start_Vibration(Owner);
                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }

            internal void ShowErrorFeedback()
            {
                FunctionSet.Play_Error_Sound(Owner, "err"); FunctionSet.Start_Vibration(Owner);
                FunctionSet.MessgeError(context, null, Error_String, "", "", true);
            }
        }

        private sealed partial class AddGoodsState
        {
            /// <summary>
            /// AddRow is the row to display. Goods_Add_Number is not read by the method shown here.
            /// </summary>
            public DataRow AddRow;
            public string Goods_Add_Number;
            public AddGoodsContext2 RowHolder;

            /// <summary>
            /// Adds AddRow to the visible goods list and highlights the last index of D_DataTable,
            /// which is Count - 1; with five rows that is index 4. Every failure is swallowed,
            /// including a failure to highlight, so the add can succeed with no highlight.
            /// </summary>
            internal void AddRowToGrid()
            {
                try
                {
                    if (Global_Variables.Is_DataGridView)
                    {
                        // In grid mode the row goes through GridView1.Add_SourceDataTable_Row
                        // together with D_DataTable. In list mode it is wrapped in an unchecked
                        // GridViewType and appended to NewAdapter.
                        RowHolder.Owner.GridView1.Add_SourceDataTable_Row(RowHolder.Owner.D_DataTable, AddRow, false, -1);
                        try
                        {
                            // The highlight uses D_DataTable's row count, not the adapter's. If
                            // the two disagree, the highlighted line may not be the one just
                            // added.
                            int LastIndex = RowHolder.Owner.D_DataTable.Rows.Count - 1;
                            RowHolder.Owner.GridView1.DataGrid_ListView.SetSelection(LastIndex);
                            RowHolder.Owner.GridView1.Highlight_List.Clear();
                            RowHolder.Owner.GridView1.Highlight_List.Add(LastIndex);
                            ((DataGridView_MultiLine_ItemAdapter)RowHolder.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                            ((DataGridView_MultiLine_ItemAdapter)RowHolder.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(LastIndex);
                            ((DataGridView_MultiLine_ItemAdapter)RowHolder.Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        GridViewType Model = new GridViewType();
                        Model.SourceRow = AddRow;
                        Model.CheckedValue = false;
                        RowHolder.Owner.NewAdapter.AddItem(Model);
                        // NotifyDataSetChanged refreshes the list after AddItem. The later
                        // NotifyDataSetInvalidated redraws it again with the new highlight.
                        RowHolder.Owner.NewAdapter.NotifyDataSetChanged();
                        try
                        {
                            int LastIndex = RowHolder.Owner.D_DataTable.Rows.Count - 1;
                            RowHolder.Owner.Goods_ListView.SetSelection(LastIndex);
                            RowHolder.Owner.NewAdapter.Highlight_List.Clear();
                            RowHolder.Owner.NewAdapter.Highlight_List.Add(LastIndex);
                            RowHolder.Owner.NewAdapter.NotifyDataSetInvalidated();
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
