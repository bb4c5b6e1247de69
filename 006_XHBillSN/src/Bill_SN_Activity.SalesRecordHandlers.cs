/*
 * Handles what happens after a goods code is scanned or entered on the bill, and runs the
 * sales-record, fast-barcode and progress dialogs. RefreshScanState copies each detail control's
 * ShowText into its control and resolves the batch number against the batch combo table. It then
 * opens batch selection, adds the goods directly, or highlights the matching row already in the
 * list and moves the cursor. The small sealed classes carry the state a dialog button or
 * background step needs, such as the activity, the sales table, a row index or an exception, and
 * expose the handler methods that use it. The sales dialog builder passes itself to its handlers.
 * Their add button starts a background task, and separate helpers update or dismiss the activity's
 * progress dialog with row counts or errors.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using FentaRix;
using XH_Bill;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region 货号过程
        private sealed partial class ActivityScope
        {
            /// <summary>
            /// Runs after the current goods row is loaded. It updates the picture, the text
            /// controls and the batch data, then leaves by one of three routes: opening the batch
            /// picker, adding the goods at once when the barcode checkbox is on, or showing the
            /// quantity already in the list and moving the cursor.
            /// </summary>
            internal void RefreshScanState()
            {
                try
                {
                    // The thumbnail is drawn only when image display is on and both the view and
                    // the source bitmap exist. It is scaled to 100 by 100, and any failure is
                    // ignored so the rest of the refresh still runs.
                    if (Owner.IsDCtrl_ShowImage && Owner.Image_ImageView != null && Owner.Image_D_Ctrl_Bmp != null)
                    {
                        Bitmap bmp = Global_Variables.FunctionSet.ZoomBitmap(Owner.Image_D_Ctrl_Bmp, 100, 100);
                        Owner.Image_ImageView.SetImageBitmap(bmp);
                    }
                }
                catch { }
                //显示文本框内容
                for (int i = 0; i < Owner.D_CtrlList.Count; i++)
                {
                    // ShowText is written into a control only when it differs, so controls whose
                    // text already matches are left untouched.
                    if (Owner.D_CtrlList[i].CtrlName.Text != Owner.D_CtrlList[i].ShowText)
                    {
                        Owner.D_CtrlList[i].CtrlName.Text = Owner.D_CtrlList[i].ShowText;
                    }
                }
                //操作带批号
                bool IsHaveBatchNo = false;
                // An empty batch field may open the batch picker. A filled one is looked up in the
                // batch table to fill the stock number and the dates.
                if (Owner.Ctrl_D_BatchNo != null)
                {
                    if (Owner.Ctrl_D_BatchNo.ShowText == "")
                    {
                        if (Owner.Ctrl_D_BatchNo.ComBoxDataTable != null)
                        {
                            Boolean Is_Dialog_State = false;
                            // The call takes Owner.SelectRow by ref and reports through
                            // Is_Dialog_State. Opening the picker is considered only when it
                            // returns true.
                            if (XH_Bill.User_ChangeClass.Bill_Selected_AutoShowBatch(Owner.BillName, false, ref Owner.SelectRow, ref Is_Dialog_State))
                            {
                                // The picker opens when the batch table has at least one row. With
                                // an empty or missing table it opens only if the call set
                                // Is_Dialog_State.
                                switch ((Owner.Ctrl_D_BatchNo.ComBoxDataTable != null) && (Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1))
                                {
                                    case true:
                                        {
                                            IsHaveBatchNo = true;
                                            break;
                                        }
                                    case false:
                                        {
                                            if (Is_Dialog_State)
                                                IsHaveBatchNo = true;
                                            break;
                                        }
                                }
                                if (IsHaveBatchNo)
                                {
                                    // Simulates a press on the batch field's select button and
                                    // stops here, so the direct add, the list lookup and the
                                    // cursor move below are all skipped.
                                    Owner.Btn_SelectClick(Owner.Ctrl_D_BatchNo.Ctrl_Button, null);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            Boolean Is_Find_BatchNo = false;
                            // A linear search: the first row whose BatchNo text equals the shown
                            // value wins. With no match, the stock number and date fields keep
                            // their current values.
                            if ((Owner.Ctrl_D_BatchNo.ComBoxDataTable != null) && (Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0))
                            {
                                for (int i = 0; i < Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                {
                                    if (Owner.Ctrl_D_BatchNo.ShowText == Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["BatchNo"].ToString())
                                    {
                                        Is_Find_BatchNo = true;
                                        try
                                        {
                                            if (Owner.Ctrl_D_StockNumber != null)
                                            {
                                                // Each dependent field is filled in its own try
                                                // block, so a missing column or an unparsable value
                                                // in one does not stop the others.
                                                Owner.Ctrl_D_StockNumber.ReturnID = Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["H_StockNumber"].ToString();
                                                Owner.Ctrl_D_StockNumber.ShowText = Owner.Ctrl_D_StockNumber.ReturnID;
                                                if (Owner.Ctrl_D_StockNumber.CtrlName.Text != Owner.Ctrl_D_StockNumber.ShowText)
                                                {
                                                    Owner.Ctrl_D_StockNumber.CtrlName.Text = Owner.Ctrl_D_StockNumber.ShowText;
                                                }
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            if (Owner.Ctrl_D_BatchNo_ProductDate != null)
                                            {
                                                // The cell text is parsed as a date and reformatted
                                                // to year-month-day, which drops any time part. If
                                                // parsing fails, this control is left unchanged.
                                                Owner.Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                                                Owner.Ctrl_D_BatchNo_ProductDate.ShowText = Owner.Ctrl_D_BatchNo_ProductDate.ReturnID;
                                                if (Owner.Ctrl_D_BatchNo_ProductDate.CtrlName.Text != Owner.Ctrl_D_BatchNo_ProductDate.ShowText)
                                                {
                                                    Owner.Ctrl_D_BatchNo_ProductDate.CtrlName.Text = Owner.Ctrl_D_BatchNo_ProductDate.ShowText;
                                                }
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            if (Owner.Ctrl_D_BatchNo_ValidDate != null)
                                            {
                                                Owner.Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                                                Owner.Ctrl_D_BatchNo_ValidDate.ShowText = Owner.Ctrl_D_BatchNo_ValidDate.ReturnID;
                                                if (Owner.Ctrl_D_BatchNo_ValidDate.CtrlName.Text != Owner.Ctrl_D_BatchNo_ValidDate.ShowText)
                                                {
                                                    Owner.Ctrl_D_BatchNo_ValidDate.CtrlName.Text = Owner.Ctrl_D_BatchNo_ValidDate.ShowText;
                                                }
                                            }
                                        }
                                        catch { }

                                        // Storing the matched row and its index keeps the batch
                                        // control's selected item in step with the text it shows.
                                        Owner.Ctrl_D_BatchNo.Ctrl_SelectDataRow = Owner.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i];
                                        Owner.Ctrl_D_BatchNo.ComBoxItem_Index = i;
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                //勾选条码后直接添加商品
                if (!IsHaveBatchNo && Owner.Check_Barcode.Checked)
                {
                    Owner.Add_Goods_Enter_Click(null, null);
                    return;
                }
                //查找商品列表
                try
                {
                    // Runs only when there is a current goods row and a status label. The label
                    // then shows the quantity of these goods already in the bill, or 0.
                    if (Owner.SelectRow != null)
                    {
                        try
                        {
                            if (Owner.statusTextView != null)
                            {
                                #region
                                try
                                {
                                    // Old highlights are cleared first in whichever list view is
                                    // active, so a row stays marked only if it matches this scan.
                                    // In grid mode both the grid and its adapter keep a highlight
                                    // list.
                                    if (Global_Variables.Is_DataGridView)
                                    {
                                        Owner.GridView1.Highlight_List.Clear();
                                        ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    }
                                    else
                                    {
                                        Owner.NewAdapter.Highlight_List.Clear();
                                    }
                                }
                                catch { }
                                #endregion

                                // A null result means the goods are not yet in the bill's list,
                                // and the label then shows 0.
                                DataRow D_found = Owner.FindGoodsList();
                                if (D_found != null)
                                {
                                    #region
                                    // Shows the matching row's quantity column as formatted by
                                    // DecmailToString. A null result is shown as empty text.
                                    Owner.statusTextView.Text = Global_Variables.FunctionSet.DecmailToString(D_found[Owner.D_Qty_ColumnName].ToString()) ?? "";
                                    try
                                    {
                                        if (Global_Variables.Is_DataGridView)
                                        {
                                            // The grid keeps highlight indexes both on itself and
                                            // on its adapter. Both lists are reset to the one
                                            // found row before the adapter is invalidated so it
                                            // redraws.
                                            int index = Owner.D_DataTable.Rows.IndexOf(D_found);
                                            Owner.GridView1.DataGrid_ListView.SetSelection(index);
                                            #region
                                            Owner.GridView1.Highlight_List.Clear();
                                            Owner.GridView1.Highlight_List.Add(index);
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(index);
                                            ((DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                            #endregion
                                        }
                                        else
                                        {
                                            int index = Owner.D_DataTable.Rows.IndexOf(D_found);
                                            // The plain list has a single adapter highlight list.
                                            // The found row is scrolled to, marked, and the view
                                            // is redrawn.
                                            Owner.Goods_ListView.SetSelection(index);
                                            #region
                                            Owner.NewAdapter.Highlight_List.Clear();
                                            Owner.NewAdapter.Highlight_List.Add(index);
                                            Owner.NewAdapter.NotifyDataSetInvalidated();
                                            #endregion
                                        }
                                    }
                                    catch { }
                                    #endregion
                                }
                                else
                                {
                                    Owner.statusTextView.Text = "0";
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }
                // When a bill handler is present it can clear Is_Go through ref, which skips the
                // default focus choice below.
                bool Is_Go = true;
                if (Owner.billHandler != null)
                    Owner.billHandler.GoToCurrsor(context, ref Is_Go);
                if (Is_Go)
                {
                    // A stored default setting picks the control that gets focus. "QTY" goes to
                    // the quantity field, "Price" goes to the price field, and any other value
                    // leaves focus where it is.
                    switch (Global_Variables.FunctionSet.Get_DefValue(ResourceStrings.ReadStoredString(19518)))
                    {
                        case "QTY":
                            Owner.GoToCurrsors(context, ref Owner.Ctrl_D_GoodsNumber, true);
                            break;
                        case "Price":
                            Owner.GoToCurrsors(context, ref Owner.Ctrl_D_Price, true);
                            break;
                    }
                }
            }
        }
        #endregion

        #region 显示销售记录
        /// <summary>
        /// Holds what the sales-record dialog needs: the sales rows to show, a flag passed on to
        /// the add routine, and the owning activity. The handlers reach these through their
        /// SalesClosure reference.
        /// </summary>
        private sealed class SalesRecordDialogBuilder
        {
            /// <summary>
            /// Rows shown in the grid. They are rebound when the layout is reset, and the
            /// select-all loops use their row count.
            /// </summary>
            public DataTable Sale_Table;
            /// <summary>
            /// Not read by the dialog itself. It is passed unchanged to
            /// SalesRecord_AddGoodsList_Thread when rows are added.
            /// </summary>
            public bool IsGoCtrl;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Builds and shows a dialog that lists Sale_Table in a multi-line grid with row
            /// numbers and a selection column. The columns use the user's saved layout, or the
            /// bill's default.
            /// </summary>
            internal void ShowSalesRecordDialog()
            {
                try
                {
                    SalesRecordDialogHandlers handlers = new SalesRecordDialogHandlers();
                    handlers.SalesClosure = this;
                    // The global dialog flag works as a toggle. If it is already set, this call
                    // only clears it and shows nothing; otherwise it sets the flag and builds the
                    // dialog.
                    if (Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    Global_Variables.CommonVariable.System_IsDialogState = true;
                    LinearLayout D_Layout = new LinearLayout(Activity);
                    View D_View = Activity.LayoutInflater.Inflate(Resource.Layout.Report_Detail, D_Layout, false);
                    LinearLayout Line_Report_Detail = D_View.FindViewById<LinearLayout>(Resource.Id.Line_Test);
                    // Both the container and the grid are fixed at a height of 600.
                    Line_Report_Detail.LayoutParameters.Height = 600;

                    handlers.SalesRecord_ListView = new DataGridView_MultiLine(Activity);
                    Line_Report_Detail.AddView(handlers.SalesRecord_ListView);
                    handlers.SalesRecord_ListView.LayoutParameters.Height = 600;
                    handlers.SalesRecord_ListView.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
                    handlers.SalesRecord_ListView.IsShow_RowSN = true;
                    handlers.SalesRecord_ListView.SetRowSelect_Format(true, 45, "行", false, 30);
                    // The column layout is chosen in steps. The saved per-login format is read
                    // first. The default is taken from the bill's D_DataFormat the first time and
                    // then kept in the global. An empty saved format falls back to that default.
                    Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.FunctionSet.ReadLoginSetValue(Activity, ResourceStrings.ReadStoredString(19792), "");
                    if (Global_Variables.CommonVariable.SalesRecord_Def_Format == "")
                    {
                        Global_Variables.CommonVariable.SalesRecord_Def_Format = Activity.D_SqlRow["D_DataFormat"].ToString();
                    }

                    if (Global_Variables.CommonVariable.SalesRecord_Now_Format == "")
                    {
                        Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.CommonVariable.SalesRecord_Def_Format;
                    }
                    handlers.SalesRecord_ListView.SetDataGroidColumn(Global_Variables.CommonVariable.SalesRecord_Now_Format);
                    handlers.SalesRecord_ListView.Set_SourceDataTable(Sale_Table, false, "", 0, 0, 0, "", "");
                    // Column edits made in the grid are saved under the same login setting read
                    // above. The reset event brings back the default.
                    handlers.SalesRecord_ListView.ChangedColumnList_Event += new EventHandler(handlers.SaveColumnsOnChange);
                    handlers.SalesRecord_ListView.ReductionColumnList_Event += new EventHandler(handlers.ResetColumns);
                    // The dialog title is a fixed prefix followed by the name looked up for the
                    // grid's save setting.
                    string DefSetName = Global_Variables.FunctionSet.Get_DefValue_ID("SalesRecord_Save_DataGrid");

                    handlers.Dialog_Seting = new User_Dialog(Activity, Resource.Style.MyDialog);
                    handlers.Dialog_Seting.SetMessageView(D_View);
                    handlers.Dialog_Seting.SetTitle("当前预览" + DefSetName);

                    // The four buttons are close, select all, select none and add. Each handler
                    // sets IsColse to decide whether its press closes the dialog.
                    handlers.Dialog_Seting.SetButton1("关闭", new EventHandler(handlers.CloseDialog));
                    handlers.Dialog_Seting.SetButton2("全勾选", new EventHandler(handlers.SelectAllRows));
                    handlers.Dialog_Seting.SetButton3("全不选", new EventHandler(handlers.DeselectAllRows));
                    handlers.Dialog_Seting.SetButton4("添加", new EventHandler(handlers.StartSalesAdd));
                    handlers.Dialog_Seting.Show();
                }
                catch { }
            }
        }

        private sealed class SalesRecordDialogHandlers
        {
            /// <summary>
            /// The grid and the dialog are both created by ShowSalesRecordDialog before any of
            /// these handlers can fire.
            /// </summary>
            public DataGridView_MultiLine SalesRecord_ListView;
            public User_Dialog Dialog_Seting;
            public SalesRecordDialogBuilder SalesClosure;

            /// <summary>
            /// Stores the grid's current layout string, so the next dialog opens with the edited
            /// columns.
            /// </summary>
            internal void SaveColumnsOnChange(object sender, EventArgs e)
            {
                try
                {
                    Global_Variables.FunctionSet.SaveLoginSetValue(SalesClosure.Activity, ResourceStrings.ReadStoredString(19792), SalesRecord_ListView.Def_Set_String, true, "");
                }
                catch { }
            }

            /// <summary>
            /// Restores the default layout in three places: the stored setting, the global current
            /// format and the visible grid. The table is rebound after the columns change so its
            /// rows appear under them.
            /// </summary>
            internal void ResetColumns(object sender, EventArgs e)
            {
                try
                {
                    Global_Variables.FunctionSet.SaveLoginSetValue(SalesClosure.Activity, ResourceStrings.ReadStoredString(19792), Global_Variables.CommonVariable.SalesRecord_Def_Format, true, "");
                    Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.CommonVariable.SalesRecord_Def_Format;
                    SalesRecord_ListView.SetDataGroidColumn(Global_Variables.CommonVariable.SalesRecord_Def_Format);
                    SalesRecord_ListView.Set_SourceDataTable(SalesClosure.Sale_Table, false, "", 0, 0, 0, "", "");
                }
                catch { }
            }

            internal void CloseDialog(object sender, EventArgs e)
            {
                // Marks the dialog to close after this press. The select buttons set the flag to
                // false so the dialog stays open.
                Dialog_Seting.IsColse = true;
            }

            /// <summary>
            /// Ticks every row. The loop uses the table's row count as the adapter's item count, so
            /// it requires the adapter to hold one item per row of Sale_Table. The adapter is then
            /// told to redraw.
            /// </summary>
            internal void SelectAllRows(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = false;
                    for (int i = 0; i < SalesClosure.Sale_Table.Rows.Count; i++)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[i].IsSelect = true;
                    }
                    ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                }
                catch { }
            }

            /// <summary>
            /// Works like SelectAllRows but clears every tick, and also keeps the dialog open.
            /// </summary>
            internal void DeselectAllRows(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = false;
                    for (int i = 0; i < SalesClosure.Sale_Table.Rows.Count; i++)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[i].IsSelect = false;
                    }
                    ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                }
                catch { }
            }

            /// <summary>
            /// Closes the list dialog and shows a progress dialog, with its button visible, as the
            /// activity's UShowDialog. The add then runs on a background task.
            /// </summary>
            internal void StartSalesAdd(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = true;
                    SalesClosure.Activity.UShowDialog = new User_ProgressBarDialog(SalesClosure.Activity, Resource.Style.MyDialog, ResourceStrings.ReadStoredString(410), ResourceStrings.ReadStoredString(19864));
                    SalesClosure.Activity.UShowDialog.IsShowBtn = true;
                    SalesClosure.Activity.UShowDialog.Show();
                    Task.Factory.StartNew(new Action(AddSalesGoodsWorker));
                }
                catch { }
            }

            /// <summary>
            /// Runs on the background task. The grid adapter, whose items carry the IsSelect ticks,
            /// is passed along with the table and the IsGoCtrl flag.
            /// </summary>
            internal void AddSalesGoodsWorker()
            {
                SalesClosure.Activity.SalesRecord_AddGoodsList_Thread(SalesClosure.Activity, SalesClosure.IsGoCtrl, SalesClosure.Sale_Table, (DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter);
            }
        }

        /// <summary>
        /// Carries the exception and the activity into a callback that reports a failed step.
        /// </summary>
        private sealed class SubmitErrorHandler
        {
            public Exception ex;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Dismisses the progress dialog first and ignores any error from that. It then shows
            /// the exception with a message prefix followed by the bill name.
            /// </summary>
            internal void ShowSubmitError()
            {
                try
                {
                    Activity.UShowDialog.Dismiss();
                }
                catch { }
                Global_Variables.FunctionSet.MessgeError(Activity, ex, "", "", ResourceStrings.ReadStoredString(19880) + Activity.BillName, true);
            }
        }

        /// <summary>
        /// Pairs a zero-based row index with the shared add state for one progress update.
        /// </summary>
        private sealed class GoodsRowLoopState
        {
            public int Index;
            public AddGoodsState Parent;

            internal void UpdateSubmitProgress()
            {
                try
                {
                    // The index is zero-based, so it is shown plus one. For Index 2 and a 10-row
                    // table the text reads 第3条，一共10条, meaning row 3 of 10.
                    Parent.Activity.UShowDialog.SetMessage("正在添加第" + (Index + 1).ToString() + "条，一共" + Parent.Sale_Table.Rows.Count.ToString() + "条");
                }
                catch { }
            }
        }

        /// <summary>
        /// Shared by the per-row progress and error helpers: the table being added and the activity
        /// that owns the progress dialog.
        /// </summary>
        private sealed class AddGoodsState
        {
            public DataTable Sale_Table;
            public Bill_SN_Activity Activity;
        }

        private sealed class RowProgressMessage
        {
            public int Index;
            public AddGoodsState Parent;

            internal void UpdateRowProgress()
            {
                try
                {
                    // Gives the same count as UpdateSubmitProgress, but the surrounding words come
                    // from stored strings.
                    Parent.Activity.UShowDialog.SetMessage(ResourceStrings.ReadStoredString(19910) + (Index + 1).ToString() + ResourceStrings.ReadStoredString(19336) + Parent.Sale_Table.Rows.Count.ToString() + ResourceStrings.ReadStoredString(19346));
                }
                catch { }
            }
        }

        private sealed class SaveErrorHandler
        {
            public Exception ex;
            public AddGoodsState Parent;

            /// <summary>
            /// Same pattern as ShowSubmitError with a different message prefix. The bill name is
            /// appended after it.
            /// </summary>
            internal void ShowSaveError()
            {
                try
                {
                    Parent.Activity.UShowDialog.Dismiss();
                }
                catch { }
                Global_Variables.FunctionSet.MessgeError(Parent.Activity, ex, "", "", ResourceStrings.ReadStoredString(19928) + Parent.Activity.BillName, true);
            }
        }
        #endregion

        #region 快速条码
        /// <summary>
        /// State for the fast-barcode dialog: the input field, the list of entered codes, the add
        /// button that Enter triggers, the dialog itself and the activity.
        /// </summary>
        private sealed class FastBarcodeDialogHandlers
        {
            public EditText Edit_Barcode;
            public ComboxItemAdapter Barcode_Adapter;
            public Button Btn_Enter;
            public User_Dialog Dialog_Fast_Barcode;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Blank or whitespace-only input is ignored. Otherwise the text is added to the list
            /// as typed, without trimming, and the field is cleared for the next code.
            /// </summary>
            internal void AddBarcodeEntry(object sender, EventArgs e)
            {
                try
                {
                    if (Edit_Barcode.Text.Trim() != "")
                    {
                        ComBoxItemData item = new ComBoxItemData();
                        item.ItemText = Edit_Barcode.Text;
                        Barcode_Adapter.ListItem.Add(item);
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
                    // Enter acts like the add button. Only Enter is consumed, so other keys reach
                    // the edit field.
                    if (Key_e.KeyCode == Keycode.Enter)
                    {
                        Btn_Enter.CallOnClick();
                    }
                    return Key_e.KeyCode == Keycode.Enter;
                }
                catch { }
                // Any exception leaves the key unconsumed.
                return false;
            }

            /// <summary>
            /// The finish button closes the dialog only when no codes are pending. With an empty
            /// list it closes the dialog and turns fast-barcode mode off. With entries it shows a
            /// message and stays open.
            /// </summary>
            internal void FinishFastBarcode(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Fast_Barcode.IsColse = false;
                    if (Barcode_Adapter.ListItem.Count == 0)
                    {
                        Dialog_Fast_Barcode.IsColse = true;
                        Activity.Is_FastBarcode = false;
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(Activity, null, ResourceStrings.ReadStoredString(19948), "", "", true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Holds one rejected barcode and the activity, so the barcode can be added to the
        /// activity's error list.
        /// </summary>
        private sealed class BarcodeValidation
        {
            public string ErrorBarcode;
            public Bill_SN_Activity Activity;

            /// <summary>
            /// Appends the barcode to List_Error's adapter and redraws. Unlike the other helpers it
            /// has no try block, so a failure reaches the caller.
            /// </summary>
            internal void AddErrorBarcodeItem()
            {
                ComBoxItemData item = new ComBoxItemData();
                item.ItemText = ErrorBarcode;
                ((ComboxItemAdapter)Activity.List_Error.Adapter).ListItem.Add(item);
                ((ComboxItemAdapter)Activity.List_Error.Adapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// A progress step for adding rows from the global selection table. Parent gives access to
        /// the progress dialog.
        /// </summary>
        private sealed class DoubleGoodsLoop
        {
            public int Index;
            public BarProgressDismisser Parent;

            internal void UpdateScanProgress()
            {
                try
                {
                    // The total comes from Global_Variables.Struct_SelectData.SelectDataTable, not
                    // from a table held here. Index is zero-based and shown plus one.
                    string message = "正在添加第" + (Index + 1).ToString() + "条，一共" + Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count.ToString() + "条";
                    Parent.BarDialog.SetMessage(message);
                }
                catch { }
            }
        }

        /// <summary>
        /// Wraps one progress dialog so it can be closed from a callback.
        /// </summary>
        private sealed class BarProgressDismisser
        {
            public User_ProgressBarDialog BarDialog;

            /// <summary>
            /// Dismisses the dialog and swallows any exception.
            /// </summary>
            internal void DismissBarDialog()
            {
                try
                {
                    BarDialog.Dismiss();
                }
                catch { }
            }

            /// <summary>
            /// Does the same as DismissBarDialog: it dismisses the dialog and swallows any error.
            /// </summary>
            internal void HideBarDialog()
            {
                try
                {
                    BarDialog.Dismiss();
                }
                catch { }
            }
        }
        #endregion

    }
}
