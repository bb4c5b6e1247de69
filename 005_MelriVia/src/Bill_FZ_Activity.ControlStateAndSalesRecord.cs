/*
 * Nested helper classes of the bill activity carry the references that event callbacks need, and
 * do the work behind date, time and picker events, the detail-control refresh, a sales-record
 * dialog and error reporting. Each text handler writes a formatted value into a control's ShowText
 * and copies it into the matching EditText only when the text differs. ControlStateRefresher runs
 * one pass over the detail controls: image, quantity input mode, texts, batch-derived fields, list
 * highlight and cursor. It can leave early to open the batch selector or to take the barcode path.
 * SalesRecordState builds a dialog over Sale_Table, and SalesRecordDialogHandler answers its
 * buttons, saves column layouts and starts a background task that adds the selected goods. Callers
 * fill the public fields before wiring up the handler methods.
 */
using System;
using System.Data;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using FentaRix;
using XH_Bill;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;
using CommonVariable = FentaRix.Global_Variables.CommonVariable;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        private sealed partial class ClearTextHandler
        {
            /// <summary>
            /// Shows today's date in the current culture's short date pattern ("d"). ShowText is
            /// set first so the control state holds the value even when the EditText already shows
            /// it.
            /// </summary>
            internal void UpdateDateText(object sender, EventArgs e)
            {
                ComboContext._Ctrl.ShowText = System.DateTime.Today.ToString("d");

                // Text is assigned only when it differs, so an unchanged value does not set Text
                // again and raise its change listeners.
                if (EditText1.Text != ComboContext._Ctrl.ShowText)
                {
                    EditText1.Text = ComboContext._Ctrl.ShowText;
                }
            }

            internal void UpdateTimeText(object sender, EventArgs e)
            {
                // Pads hour and minute by hand to two digits, so 9:05 becomes "09:05" and 14:30
                // stays "14:30". DateTime.Now is read separately for each part.
                ComboContext._Ctrl.ShowText = ((System.DateTime.Now.Hour < 10) ? "0" + System.DateTime.Now.Hour.ToString() : System.DateTime.Now.Hour.ToString()) + ":" +
                                      ((System.DateTime.Now.Minute < 10) ? "0" + System.DateTime.Now.Minute.ToString() : System.DateTime.Now.Minute.ToString());

                if (EditText1.Text != ComboContext._Ctrl.ShowText)
                {
                    EditText1.Text = ComboContext._Ctrl.ShowText;
                }
            }
        }

        private sealed class DatePickerChangeHandler
        {
            /// <summary>
            /// Both fields must be set before OnDateChanged is attached; a null here throws on the
            /// first date change.
            /// </summary>
            public DatePicker NewDataPicker;
            public ClearTextHandler TextUpdater;

            internal void OnDateChanged(object sender, EventArgs e)
            {
                // Reads the "IsLastTime" column of the control's config row and compares it to
                // "TRUE" without regard to case. When it matches, the text is the picked date plus
                // the current clock time, as in the short date followed by " 14:07". Otherwise the
                // text is the date alone.
                if (TextUpdater.ComboContext._Ctrl.Ctrl_DataRow["IsLastTime"].ToString().ToUpper() == "TRUE")
                {
                    TextUpdater.ComboContext._Ctrl.ShowText = NewDataPicker.DateTime.ToString("d") + " " + System.DateTime.Now.ToString("HH:mm");
                    if (TextUpdater.EditText1.Text != TextUpdater.ComboContext._Ctrl.ShowText)
                    {
                        TextUpdater.EditText1.Text = TextUpdater.ComboContext._Ctrl.ShowText;
                    }
                }
                else
                {
                    TextUpdater.ComboContext._Ctrl.ShowText = NewDataPicker.DateTime.ToString("d");
                    if (TextUpdater.EditText1.Text != TextUpdater.ComboContext._Ctrl.ShowText)
                    {
                        TextUpdater.EditText1.Text = TextUpdater.ComboContext._Ctrl.ShowText;
                    }

                }
            }
        }

        private sealed class TimePickerChangeHandler
        {
            public TimePicker NewTimePicker;
            public ClearTextHandler TextUpdater;

            internal void OnTimeChanged(object sender, EventArgs e)
            {
                // Same two-digit padding as UpdateTimeText, but it uses the picker's hour and
                // minute. Hour 7 and minute 3 give "07:03".
                TextUpdater.ComboContext._Ctrl.ShowText = ((Convert.ToInt32(NewTimePicker.CurrentHour) < 10) ? "0" + NewTimePicker.CurrentHour.ToString() : NewTimePicker.CurrentHour.ToString()) + ":" +
                                      ((Convert.ToInt32(NewTimePicker.CurrentMinute) < 10) ? "0" + NewTimePicker.CurrentMinute.ToString() : NewTimePicker.CurrentMinute.ToString());

                if (TextUpdater.EditText1.Text != TextUpdater.ComboContext._Ctrl.ShowText)
                {
                    TextUpdater.EditText1.Text = TextUpdater.ComboContext._Ctrl.ShowText;
                }
            }
        }

        /// <summary>
        /// RefreshControls works through its steps in a fixed order. A return after opening the
        /// batch selector, or after the barcode add, skips every later step, including the list
        /// highlight and the cursor move. Each step is wrapped in its own empty catch, so a failure
        /// in one step does not stop the ones after it.
        /// </summary>
        private sealed class ControlStateRefresher
        {
            public Context context;
            public Bill_FZ_Activity Activity;

            internal void RefreshControls()
            {
                try
                {
                    //显示图片
                    if (Activity.IsDCtrl_ShowImage)
                    {
                        if ((Activity.Image_ImageView != null) && (Activity.Image_D_Ctrl_Bmp != null))
                        {
                            // Scales the detail bitmap through FunctionSet.ZoomBitmap with 100 and
                            // 100 before it is shown; errors are swallowed by the surrounding
                            // catch.
                            Bitmap newbmp = FunctionSet.ZoomBitmap(Activity.Image_D_Ctrl_Bmp, 100, 100);
                            Activity.Image_ImageView.SetImageBitmap(newbmp);
                        }
                    }
                }
                catch
                {
                }

                //设置《商品》编辑框允许录入
                try
                {
                    // The quantity box becomes editable only when both the color and the size
                    // controls hold a non-empty ReturnID. If either is empty, the box hides its
                    // cursor, takes InputTypes.Null and is marked read-only.
                    if ((Activity.Ctrl_D_Color.ReturnID != "") && (Activity.Ctrl_D_Size.ReturnID != ""))
                    {
                        // The CtrlType and CtrlDataType checks are mutually exclusive, so at most
                        // one sets the input type. "TEXT" and "ID"+"NUMERIC" allow decimal
                        // numbers, "ID"+"CHARACTER" allows plain numbers, and "CALC" gets a
                        // datetime class. Any other CtrlType keeps the current input type.
                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlType"].ToString().ToUpper() == "TEXT")
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                        }

                        if ((Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlType"].ToString().ToUpper() == "ID") && (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlDataType"].ToString().ToUpper() == "NUMERIC"))
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                        }

                        if ((Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlType"].ToString().ToUpper() == "ID") && (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlDataType"].ToString().ToUpper() == "CHARACTER"))
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassNumber;
                        }

                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow["CtrlType"].ToString().ToUpper() == "CALC")
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.ClassDatetime;
                        }

                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(true);
                        // IsReadOnly is kept in step with the cursor and input type set just
                        // above.
                        Activity.Ctrl_D_GoodsNumber.IsReadOnly = false;
                    }
                    else
                    {
                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.Null;
                        Activity.Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                }
                catch
                {
                }

                // Pushes every detail control's ShowText into its EditText. This loop is not
                // inside a try, so a CtrlName that is not an EditText throws out of
                // RefreshControls.
                for (int i = 0; i < Activity.D_CtrlList.Count; i++)
                {
                    if (((EditText)Activity.D_CtrlList[i].CtrlName).Text != Activity.D_CtrlList[i].ShowText)
                    {
                        ((EditText)Activity.D_CtrlList[i].CtrlName).Text = Activity.D_CtrlList[i].ShowText;
                    }
                }

                // IsShowDialog records whether the batch selector should open. A true value always
                // ends in the return below, so the later barcode step runs only when it stays
                // false.
                bool IsShowDialog = false;
                //刷新为下一个批号
                if (Activity.Ctrl_D_BatchNo != null)
                {
                    // An empty batch text asks User_ChangeClass.Bill_Selected_AutoShowBatch
                    // whether to offer batches; the call may also update SelectRow and
                    // IsAddChanged by reference. When it returns true, the selector opens if the
                    // batch table has at least one row, or if it has none but IsAddChanged came
                    // back true.
                    if (Activity.Ctrl_D_BatchNo.ShowText == "")
                    {
                        if (Activity.Ctrl_D_BatchNo.ComBoxDataTable != null)
                        {
                            bool IsAddChanged = false;
                            if (User_ChangeClass.Bill_Selected_AutoShowBatch(Activity.BillName, false, ref Activity.SelectRow, ref IsAddChanged))
                            {
                                if (Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1)
                                {
                                    IsShowDialog = true;
                                }
                                else
                                {
                                    if (IsAddChanged)
                                    {
                                        IsShowDialog = true;
                                    }
                                }

                                if (IsShowDialog)
                                {
                                    // Opens the batch selector as if its button had been tapped,
                                    // then stops the refresh. The rest of the pass does not run in
                                    // this call.
                                    Activity.Btn_SelectClick(Activity.Ctrl_D_BatchNo.Ctrl_Button, null);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            bool IsFind = false;
                            // A non-empty batch text is matched against the "聘位编码" column of the
                            // batch table by linear search. Only the first matching row is used,
                            // because of the break at the end. When no row matches, the dependent
                            // fields keep their old values.
                            if ((Activity.Ctrl_D_BatchNo.ComBoxDataTable != null) && (Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0))
                            {
                                for (int i = 0; i < Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                {
                                    if (Activity.Ctrl_D_BatchNo.ShowText == Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["聘位编码"].ToString())
                                    {
                                        IsFind = true;
                                        try
                                        {
                                            if (Activity.Ctrl_D_StockNumber != null)
                                            {
                                                // The stock control takes both ReturnID and ShowText
                                                // from the matched row's "仓位编码" column, and its
                                                // EditText is updated only on a difference.
                                                Activity.Ctrl_D_StockNumber.ReturnID = Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["仓位编码"].ToString();
                                                Activity.Ctrl_D_StockNumber.ShowText = Activity.Ctrl_D_StockNumber.ReturnID;

                                                if (((EditText)Activity.Ctrl_D_StockNumber.CtrlName).Text != Activity.Ctrl_D_StockNumber.ShowText)
                                                {
                                                    ((EditText)Activity.Ctrl_D_StockNumber.CtrlName).Text = Activity.Ctrl_D_StockNumber.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            if (Activity.Ctrl_D_BatchNo_ProductDate != null)
                                            {
                                                // An empty or unparsable value clears the
                                                // field.
                                                DateTime tmpProductDate;
                                                // A parsed date is shown in the short date pattern,
                                                // so each culture's format is normalized to the
                                                // device's own.
                                                Activity.Ctrl_D_BatchNo_ProductDate.ReturnID = DateTime.TryParse(Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["生产日期"].ToString(), out tmpProductDate) ? tmpProductDate.ToString("d") : "";
                                                Activity.Ctrl_D_BatchNo_ProductDate.ShowText = Activity.Ctrl_D_BatchNo_ProductDate.ReturnID;

                                                if (((EditText)Activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Activity.Ctrl_D_BatchNo_ProductDate.ShowText)
                                                {
                                                    ((EditText)Activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Activity.Ctrl_D_BatchNo_ProductDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            if (Activity.Ctrl_D_BatchNo_ValidDate != null)
                                            {
                                                DateTime tmpValidDate;
                                                // The valid date follows the product-date rule: an
                                                // empty or unparsable "有效日期" value leaves both
                                                // ReturnID and ShowText empty.
                                                Activity.Ctrl_D_BatchNo_ValidDate.ReturnID = DateTime.TryParse(Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["有效日期"].ToString(), out tmpValidDate) ? tmpValidDate.ToString("d") : "";
                                                Activity.Ctrl_D_BatchNo_ValidDate.ShowText = Activity.Ctrl_D_BatchNo_ValidDate.ReturnID;

                                                if (((EditText)Activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Activity.Ctrl_D_BatchNo_ValidDate.ShowText)
                                                {
                                                    ((EditText)Activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Activity.Ctrl_D_BatchNo_ValidDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Stores the matched row and its index i on the batch
                                        // control. This leaves the control's selection pointing at
                                        // the row whose values were just copied.
                                        Activity.Ctrl_D_BatchNo.Ctrl_SelectDataRow = Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i];
                                        Activity.Ctrl_D_BatchNo.ComBoxItem_Index = i;

                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // With barcode mode checked, the goods entry is added right away and the refresh
                // ends. The highlight and cursor steps below are then skipped.
                if ((!IsShowDialog) && (Activity.Check_Barcode.Checked))
                {
                    Activity.Add_Goods_Enter_Click(null, null);
                    return;
                }

                //显示当前条码
                try
                {
                    //查找条码位置
                    if (Activity.SelectRow != null)
                    {
                        try
                        {
                            // Highlights are cleared only when SelectRow is set and extraTextView
                            // exists. In grid mode both the grid's Highlight_List and its
                            // adapter's list are cleared; otherwise NewAdapter's list is cleared.
                            if (Activity.extraTextView != null)
                            {
                                try
                                {
                                    //重置高亮
                                    if (FentaRix.Global_Variables.Is_DataGridView)
                                    {
                                        Activity.GridView1.Highlight_List.Clear();
                                        ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    }
                                    else
                                    {
                                        Activity.NewAdapter.Highlight_List.Clear();
                                    }
                                }
                                catch
                                {
                                }

                                // FindGoodsList gives the detail row for the current goods or
                                // null. Its quantity column (D_Qty_ColumnName) is shown through
                                // DecmailToString, with a null result shown as "". When there is
                                // no row, the text becomes "0".
                                DataRow goodsList = Activity.FindGoodsList();
                                if (goodsList != null)
                                {
                                    Activity.extraTextView.Text = FunctionSet.DecmailToString(goodsList[Activity.D_Qty_ColumnName].ToString()) ?? "";

                                    //显示当前
                                    try
                                    {
                                        if (FentaRix.Global_Variables.Is_DataGridView)
                                        {
                                            // The row's position in D_DataTable.Rows is used
                                            // directly as the list position.
                                            // DataRowCollection.IndexOf gives -1 for a row not in
                                            // the table.
                                            int KK1 = Activity.D_DataTable.Rows.IndexOf(goodsList);

                                            Activity.GridView1.DataGrid_ListView.SetSelection(KK1);

                                            // Both highlight lists are set to this one index, then
                                            // NotifyDataSetInvalidated makes the adapter redraw
                                            // with the new highlight.
                                            Activity.GridView1.Highlight_List.Clear();
                                            Activity.GridView1.Highlight_List.Add(KK1);

                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(KK1);

                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            // The plain list path uses Goods_ListView and
                                            // NewAdapter with the same index rule as the grid
                                            // path.
                                            int KK = Activity.D_DataTable.Rows.IndexOf(goodsList);

                                            Activity.Goods_ListView.SetSelection(KK);

                                            Activity.NewAdapter.Highlight_List.Clear();
                                            Activity.NewAdapter.Highlight_List.Add(KK);

                                            Activity.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    Activity.extraTextView.Text = "0";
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

                //重绘《自定义控件》光标
                bool IsShowDefCurrso = true;

                // billExtension gets the first chance to place the cursor. It can clear
                // IsShowDefCurrso through the ref argument to skip the default move below.
                if (Activity.billExtension != null)
                {
                    Activity.billExtension.GoToCurrsor(context, ref IsShowDefCurrso);
                }

                if (IsShowDefCurrso)
                {
                    // The default target comes from the "规格下单后光标移动到" setting. "数量" moves to the
                    // quantity control and "取价列表" to the price control. Any other value, including
                    // an empty one, leaves the cursor where it is.
                    string Def_Value = FunctionSet.Get_DefValue("规格下单后光标移动到");

                    //显示光标
                    switch (Def_Value)
                    {
                        case "数量":
                            {
                                Activity.GoToCurrsors(context, ref Activity.Ctrl_D_GoodsNumber, true);
                                break;
                            }
                        case "取价列表":
                            {
                                Activity.GoToCurrsors(context, ref Activity.Ctrl_D_Price, true);
                                break;
                            }
                    }
                }
            }
        }

        //显示《商品》明细
        private sealed class SalesRecordState
        {
            /// <summary>
            /// Sale_Table is the source for the dialog list and for the later add task.
            /// IsGoToControl is passed on unchanged to SalesRecord_AddGoodsList_Thread.
            /// </summary>
            public DataTable Sale_Table;
            public bool IsGoToControl;
            public Bill_FZ_Activity Activity;

            internal void ShowSalesRecordDialog()
            {
                try
                {
                    // The handler is created before the state check, and Parent gives its button
                    // callbacks access to Sale_Table, IsGoToControl and Activity.
                    SalesRecordDialogHandler handler = new SalesRecordDialogHandler();
                    handler.Parent = this;

                    // CommonVariable.System_IsDialogState works as a toggle here. If it is already
                    // set, the call only clears it and returns without a dialog; otherwise it is
                    // set and the dialog is built. Two calls in a row therefore show once and then
                    // reset.
                    if (CommonVariable.System_IsDialogState)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    CommonVariable.System_IsDialogState = true;

                    LinearLayout SalesRecord_ListView_Layout = new LinearLayout(Activity);
                    View SalesRecord_View = Activity.LayoutInflater.Inflate(Resource.Layout.Report_Detail, SalesRecord_ListView_Layout, false);

                    LinearLayout Dialog_SalesRecord_Line_Test = SalesRecord_View.FindViewById<LinearLayout>(Resource.Id.Line_Test);
                    // The container and the list inside it both get a fixed height of 600 pixels,
                    // and the list fills the width.
                    Dialog_SalesRecord_Line_Test.LayoutParameters.Height = 600;

                    handler.SalesRecord_ListView = new DataGridView_MultiLine(Activity);
                    Dialog_SalesRecord_Line_Test.AddView(handler.SalesRecord_ListView);
                    handler.SalesRecord_ListView.LayoutParameters.Height = 600;
                    handler.SalesRecord_ListView.LayoutParameters.Width = global::Android.Views.ViewGroup.LayoutParams.MatchParent;

                    handler.SalesRecord_ListView.IsShow_RowSN = true;
                    handler.SalesRecord_ListView.SetRowSelect_Format(true, 45, "Qty", false, 30);

                    //设置当前《配置》
                    CommonVariable.SalesRecord_Now_Format = FunctionSet.ReadLoginSetValue(Activity, "SalesRecord_RowSelect_Format", "");

                    // The default format is taken once from D_SqlRow["联查1ColumnName"] while the
                    // shared default is empty. The current format falls back to it when no
                    // "SalesRecord_RowSelect_Format" login setting is saved. For example, with no
                    // saved value and an empty default, both end up holding the column value.
                    if (CommonVariable.SalesRecord_Def_Format == "")
                    {
                        CommonVariable.SalesRecord_Def_Format = Activity.D_SqlRow["联查1ColumnName"].ToString();
                    }

                    if (CommonVariable.SalesRecord_Now_Format == "")
                    {
                        CommonVariable.SalesRecord_Now_Format = CommonVariable.SalesRecord_Def_Format;
                    }

                    // Columns are applied before the source table is set; OnColumnsReset keeps
                    // this same order when it reloads.
                    handler.SalesRecord_ListView.SetDataGroidColumn(CommonVariable.SalesRecord_Now_Format);

                    handler.SalesRecord_ListView.Set_SourceDataTable(Sale_Table, false, "", 0, 0, 0, "", "");
                    // Column edits save the layout under the same login key read above, and a
                    // reset restores the default, so the next dialog opens with the last layout
                    // used.
                    handler.SalesRecord_ListView.ChangedColumnList_Event += new EventHandler(handler.OnColumnsChanged);
                    handler.SalesRecord_ListView.ReductionColumnList_Event += new EventHandler(handler.OnColumnsReset);

                    // The dialog title is built from the value FunctionSet.Get_DefValue_ID returns
                    // for "预览单据编号列名".
                    string bill_code = FunctionSet.Get_DefValue_ID("预览单据编号列名");

                    handler.Dialog_Seting = new User_Dialog(Activity, Resource.Style.MyDialog);

                    handler.Dialog_Seting.SetMessageView(SalesRecord_View);
                    handler.Dialog_Seting.SetTitle("单据:" + bill_code);

                    // The confirm and save buttons set IsColse to true, while select-all and
                    // clear-all set it to false.
                    handler.Dialog_Seting.SetButton1("继续下单", new EventHandler(handler.OnDialogConfirm));
                    handler.Dialog_Seting.SetButton2("全选", new EventHandler(handler.OnSelectAll));
                    handler.Dialog_Seting.SetButton3("全清", new EventHandler(handler.OnDeselectAll));
                    handler.Dialog_Seting.SetButton4("保存", new EventHandler(handler.OnStartSalesRecordAdd));

                    handler.Dialog_Seting.Show();
                }
                catch
                {
                }
            }
        }

        private sealed class SalesRecordDialogHandler
        {
            /// <summary>
            /// All three fields are set by ShowSalesRecordDialog before any button or column event
            /// can fire.
            /// </summary>
            public DataGridView_MultiLine SalesRecord_ListView;
            public User_Dialog Dialog_Seting;
            public SalesRecordState Parent;

            internal void OnColumnsChanged(object sender, EventArgs e)
            {
                try
                {
                    // Def_Set_String is the grid's current column layout. It is saved under the
                    // key that ShowSalesRecordDialog reads.
                    FunctionSet.SaveLoginSetValue(Parent.Activity, "SalesRecord_RowSelect_Format", SalesRecord_ListView.Def_Set_String, true, "");
                }
                catch
                {
                }
            }

            internal void OnColumnsReset(object sender, EventArgs e)
            {
                try
                {
                    // Saves the default layout, makes it current, reapplies the columns and then
                    // reloads Sale_Table so the rows are drawn with the restored columns.
                    FunctionSet.SaveLoginSetValue(Parent.Activity, "SalesRecord_RowSelect_Format", CommonVariable.SalesRecord_Def_Format, true, "");
                    CommonVariable.SalesRecord_Now_Format = CommonVariable.SalesRecord_Def_Format;
                    SalesRecord_ListView.SetDataGroidColumn(CommonVariable.SalesRecord_Def_Format);
                    SalesRecord_ListView.Set_SourceDataTable(Parent.Sale_Table, false, "", 0, 0, 0, "", "");
                }
                catch
                {
                }
            }

            internal void OnDialogConfirm(object sender, EventArgs e)
            {
                Dialog_Seting.IsColse = true;
            }

            internal void OnSelectAll(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = false;

                    // Loops over Sale_Table's row count and indexes the adapter's ListItem by the
                    // same number, which assumes one list item per table row. NotifyDataSetChanged
                    // then redraws the check marks. Any exception is swallowed.
                    for (int KK = 0; KK < Parent.Sale_Table.Rows.Count; KK++)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[KK].IsSelect = true;
                    }

                    ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                }
                catch
                {
                }
            }

            internal void OnDeselectAll(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = false;

                    // Mirror of OnSelectAll that clears IsSelect on every item instead of setting
                    // it.
                    for (int KK = 0; KK < Parent.Sale_Table.Rows.Count; KK++)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[KK].IsSelect = false;
                    }

                    ((DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                }
                catch
                {
                }
            }

            internal void OnStartSalesRecordAdd(object sender, EventArgs e)
            {
                try
                {
                    Dialog_Seting.IsColse = true;

                    // The progress dialog is stored on the activity as UShowDialog, so the add
                    // work and ThreadErrorState.ShowError can find it and close it later.
                    Parent.Activity.UShowDialog = new User_ProgressBarDialog(Parent.Activity, Resource.Style.MyDialog, "1", "正在添加已选择商品...");
                    Parent.Activity.UShowDialog.IsShowBtn = true;
                    Parent.Activity.UShowDialog.Show();

                    // Task.Factory.StartNew runs the adding outside the button handler while the
                    // progress dialog stays shown. Exceptions thrown inside the task are not
                    // caught here.
                    Task.Factory.StartNew(new Action(AddSalesRecordGoods));
                }
                catch
                {
                }
            }

            internal void AddSalesRecordGoods()
            {
                // Passes the dialog's adapter rather than the table alone, so the adding method
                // can see which items were selected.
                Parent.Activity.SalesRecord_AddGoodsList_Thread(Parent.Activity, Parent.IsGoToControl, Parent.Sale_Table, (DataGridView_MultiLine_ItemAdapter)SalesRecord_ListView.DataGrid_ListView.Adapter);
            }
        }

        //设置《错误》信息代码
        private sealed class ThreadErrorState
        {
            /// <summary>
            /// Failure and Activity must both be set before ShowError runs; UShowDialog is the
            /// progress dialog opened by OnStartSalesRecordAdd.
            /// </summary>
            public Exception Failure;
            public Bill_FZ_Activity Activity;

            internal void ShowError()
            {
                try
                {
                    // Dismiss is wrapped on its own, so a progress dialog that is missing or
                    // already gone does not stop the error message that follows.
                    Activity.UShowDialog.Dismiss();
                }
                catch
                {
                }

                // The message title includes BillName, and Failure is passed through to
                // FunctionSet.MessgeError.
                FunctionSet.MessgeError(Activity, Failure, "", "", "单据隔离窗X-添加意向商品[" + Activity.BillName, true);
            }
        }

        private sealed partial class SaleRowCursor
        {
            public int RowIndex;
            public SaleState State;
        }
    }
}
