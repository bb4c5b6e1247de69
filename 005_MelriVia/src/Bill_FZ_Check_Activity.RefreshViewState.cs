/*
 * Brings the bill check screen's detail fields into line with the activity's current state and
 * decides where control goes next. RefreshViewState unlocks goods number entry only when both
 * colour and size are chosen, copies ShowText into each detail EditText, and handles the batch
 * field. An empty batch may open the batch picker. A filled batch has its stock and dates copied
 * from the matching batch row. In barcode mode it adds the goods at once; otherwise it shows the
 * scan count, highlights the found row and moves the cursor. The small nested classes carry an
 * index, exception, dialog or table with the activity, and each exposes one or two methods that
 * update a dialog or list from that state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private sealed partial class ActivityContext
        {
            /// <summary>
            /// Its steps run in a fixed order. Opening the batch picker or triggering barcode-mode
            /// entry returns early, so the count display and cursor move below run only when
            /// neither happens.
            /// </summary>
            internal void RefreshViewState()
            {
                //明细栏位照片是否可以
                try
                {
                    // The thumbnail is refreshed only when the image option is on and both the
                    // view and the source bitmap exist. Any failure while scaling or setting it is
                    // swallowed, and the view keeps its previous image.
                    if (Activity.IsDCtrl_ShowImage &&
                        Activity.Image_ImageView != null &&
                        Activity.Image_D_Ctrl_Bmp != null)
                    {
                        // The source bitmap is scaled to 100 by 100 before display.
                        Bitmap btmp = Global_Variables.FunctionSet.ZoomBitmap(Activity.Image_D_Ctrl_Bmp, 100, 100);

                        Activity.Image_ImageView.SetImageBitmap(btmp);
                    }
                }
                catch
                { }

                //设置汇总栏位是否能输入
                try
                {
                    // An empty ReturnID means no colour or no size has been chosen. In that case
                    // the goods number field is locked through the else branch. If either control
                    // is null, the exception lands in the empty catch and the field keeps its
                    // current state.
                    if (Activity.Ctrl_D_Color.ReturnID != "" &&
                        Activity.Ctrl_D_Size.ReturnID != "")
                    {
                        // The keyboard type comes from the field's declared type in its control
                        // data row. STRING, CURRENCY and NUMERIC with precision "0" all get a
                        // decimal number keyboard. Any other type keeps whatever InputType the
                        // field already had.
                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_FieldText].ToString().ToUpper() == "STRING")
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                        }
                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_FieldText].ToString().ToUpper() == "NUMERIC" &&
                            Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_Precsion].ToString().ToUpper() == "0")
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                        }
                        // NUMERIC with this precision value gets a whole-number keyboard with no
                        // decimal flag. This check runs after the precision "0" check, so if both
                        // matched, this one would win.
                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_FieldText].ToString().ToUpper() == "NUMERIC" &&
                            Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_Precsion].ToString().ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7588).ToUpper())
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.ClassNumber;
                        }
                        if (Activity.Ctrl_D_GoodsNumber.Ctrl_DataRow[Local_Enum.CtrlDataSet_FieldText].ToString().ToUpper() == "CURRENCY")
                        {
                            ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                        }

                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(true);
                        // IsReadOnly is kept in step with the cursor and InputType, so the flag
                        // and the widget agree.
                        Activity.Ctrl_D_GoodsNumber.IsReadOnly = false;
                    }
                    else
                    {
                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                        ((EditText)Activity.Ctrl_D_GoodsNumber.CtrlName).InputType = Android.Text.InputTypes.Null;
                        // InputTypes.Null stops the soft keyboard from editing the field, and the
                        // hidden cursor matches that read-only state.
                        Activity.Ctrl_D_GoodsNumber.IsReadOnly = true;
                    }
                }
                catch
                { }

                //刷新明细栏位数据显示
                for (int i = 0; i < Activity.D_CtrlList.Count; i++)
                {
                    // Text is written only when it differs from ShowText. Each write to an
                    // EditText raises its text-change events and resets the caret, so unchanged
                    // fields are left alone.
                    if (((EditText)Activity.D_CtrlList[i].CtrlName).Text != Activity.D_CtrlList[i].ShowText)
                    {
                        ((EditText)Activity.D_CtrlList[i].CtrlName).Text = Activity.D_CtrlList[i].ShowText;
                    }
                }

                // This flag records whether the batch picker was opened. It is read later to skip
                // barcode-mode entry in that case.
                bool Is_OpenClass = false;

                //自动弹出批次框
                if (Activity.Ctrl_D_BatchNo != null)
                {
                    // An empty batch may trigger the picker. A filled batch is instead matched
                    // against the batch table in the else branch.
                    if (Activity.Ctrl_D_BatchNo.ShowText == "")
                    {
                        if (Activity.Ctrl_D_BatchNo.ComBoxDataTable != null)
                        {
                            bool Is_ShowBatchNo = false;

                            // Bill_Selected_AutoShowBatch decides whether auto-show applies to
                            // this bill. It may set Is_ShowBatchNo, and it receives SelectRow by
                            // reference, so it can change SelectRow.
                            if (User_ChangeClass.Bill_Selected_AutoShowBatch(
                                Activity.BillName, false, ref Activity.SelectRow, ref Is_ShowBatchNo))
                            {
                                // The picker opens whenever there is at least one batch row. With
                                // zero rows it opens only if Is_ShowBatchNo was set. For example,
                                // 0 rows with the flag false leaves the picker closed, and the
                                // method carries on.
                                if (Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1) //多条库存数,则弹出
                                {
                                    Is_OpenClass = true;
                                }
                                else if (Is_ShowBatchNo) //库存数为0
                                {
                                    Is_OpenClass = true;
                                }

                                if (Is_OpenClass)
                                {
                                    // This simulates a press of the batch field's select button,
                                    // with a null event argument.
                                    Activity.Btn_SelectClick(Activity.Ctrl_D_BatchNo.Ctrl_Button, null);

                                    // The return skips barcode-mode entry, the count display and
                                    // the cursor move, so only the picker is shown.
                                    return; //仅显示批次
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            bool IsFindIndex = false;
                            if (Activity.Ctrl_D_BatchNo.ComBoxDataTable != null)
                            {
                                if (Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                {
                                    for (int i = 0; i < Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        // ShowText is compared with each row's BatchNo column. The
                                        // first match wins because of the break, and its stock
                                        // number and dates are copied into their controls.
                                        if (Activity.Ctrl_D_BatchNo.ShowText == Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["BatchNo"].ToString())
                                        {
                                            IsFindIndex = true;

                                            //库存数量
                                            try
                                            {
                                                // Each copied field sits in its own try, so a
                                                // missing column or a bad value in one does not stop
                                                // the others from being filled.
                                                if (Activity.Ctrl_D_StockNumber != null)
                                                {
                                                    Activity.Ctrl_D_StockNumber.ReturnID = Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["StockNumber"].ToString();
                                                    // ReturnID and ShowText get the same raw stock
                                                    // value, and the EditText is then updated only if
                                                    // its text differs.
                                                    Activity.Ctrl_D_StockNumber.ShowText = Activity.Ctrl_D_StockNumber.ReturnID;

                                                    if (((EditText)Activity.Ctrl_D_StockNumber.CtrlName).Text != Activity.Ctrl_D_StockNumber.ShowText)
                                                    {
                                                        ((EditText)Activity.Ctrl_D_StockNumber.CtrlName).Text = Activity.Ctrl_D_StockNumber.ShowText;
                                                    }
                                                }
                                            }
                                            catch
                                            { }

                                            //生产日期
                                            try
                                            {
                                                if (Activity.Ctrl_D_BatchNo_ProductDate != null)
                                                {
                                                    // The date cell is parsed with Convert.ToDateTime
                                                    // and reformatted as yyyy-MM-dd, so month and day
                                                    // are always two digits. A value that cannot be
                                                    // parsed throws into the empty catch, and the field
                                                    // keeps its old value.
                                                    Activity.Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                                                    Activity.Ctrl_D_BatchNo_ProductDate.ShowText = Activity.Ctrl_D_BatchNo_ProductDate.ReturnID;

                                                    if (((EditText)Activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Activity.Ctrl_D_BatchNo_ProductDate.ShowText)
                                                    {
                                                        ((EditText)Activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Activity.Ctrl_D_BatchNo_ProductDate.ShowText;
                                                    }
                                                }
                                            }
                                            catch
                                            { }

                                            //有效期至
                                            try
                                            {
                                                if (Activity.Ctrl_D_BatchNo_ValidDate != null)
                                                {
                                                    // The valid-until date is parsed and formatted the
                                                    // same way as the production date.
                                                    Activity.Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                                                    Activity.Ctrl_D_BatchNo_ValidDate.ShowText = Activity.Ctrl_D_BatchNo_ValidDate.ReturnID;

                                                    if (((EditText)Activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Activity.Ctrl_D_BatchNo_ValidDate.ShowText)
                                                    {
                                                        ((EditText)Activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Activity.Ctrl_D_BatchNo_ValidDate.ShowText;
                                                    }
                                                }
                                            }
                                            catch
                                            { }

                                            // The matched row and its position are stored on the
                                            // batch control, so its selection agrees with the text
                                            // it shows.
                                            Activity.Ctrl_D_BatchNo.Ctrl_SelectDataRow = Activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i];
                                            Activity.Ctrl_D_BatchNo.ComBoxItem_Index = i;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }

                //判断是否已启用快速模式
                if (!Is_OpenClass)
                {
                    // With the barcode box checked, the goods are added at once through the same
                    // handler as the Enter button. The return skips the count display and the
                    // cursor move.
                    if (Activity.Check_Barcode.Checked)
                    {
                        Activity.Add_Goods_Enter_Click(null, null);

                        return;
                    }
                }

                try
                {
                    // The scan counts and row highlight are shown only when a row is selected and
                    // priceTextView exists.
                    if (Activity.SelectRow != null)
                    {
                        //显示扫描后成功的总数
                        try
                        {
                            if (Activity.priceTextView != null)
                            {
                                //-清除Adapter里已找到的项
                                try
                                {
                                    // Two list modes exist. The grid mode keeps highlight indexes
                                    // both on GridView1 and on its adapter, so both lists are
                                    // cleared before a new search.
                                    if (Global_Variables.Is_DataGridView)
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
                                { }

                                // The empty string passed here is used as the search argument. A
                                // null result means no matching row.
                                DataRow FindRow = Activity.FindGoodsList("");


                                if (FindRow != null)
                                {
                                    // The found row's quantity column is formatted into the label,
                                    // and the total is appended further down.
                                    Activity.priceTextView.Text = Global_Variables.FunctionSet.DecmailToString(FindRow[Activity.D_Qty_ColumnName].ToString()) + "";

                                    try
                                    {
                                        if (Global_Variables.Is_DataGridView)
                                        {
                                            // The row's index in D_DataTable is used both as the
                                            // list position to scroll to and as the highlight
                                            // index. List positions are therefore taken to match
                                            // table row positions.
                                            int Find_index = Activity.D_DataTable.Rows.IndexOf(FindRow);

                                            //定位记录
                                            Activity.GridView1.DataGrid_ListView.SetSelection(Find_index);

                                            //绿色突出显示已找到记录
                                            Activity.GridView1.Highlight_List.Clear();
                                            // The index is kept in both highlight lists so the
                                            // view and its adapter agree.
                                            Activity.GridView1.Highlight_List.Add(Find_index);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(Find_index);
                                            ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            int Find_index = Activity.D_DataTable.Rows.IndexOf(FindRow);
                                            Activity.Goods_ListView.SetSelection(Find_index);

                                            //绿色突出显示已找到记录
                                            Activity.NewAdapter.Highlight_List.Clear();
                                            Activity.NewAdapter.Highlight_List.Add(Find_index);
                                            // NotifyDataSetInvalidated makes the list redraw its
                                            // rows, so the new highlight becomes visible.
                                            Activity.NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch
                                    { }
                                }
                                else
                                {
                                    // The trailing spaces pad the text before the total label is
                                    // appended.
                                    Activity.priceTextView.Text = "扫描: 0         ";
                                }

                                double ScanNum = 0;
                                // FindGoodsList_Old writes the total into ScanNum by reference.
                                // The total is appended only when a row comes back; otherwise "0"
                                // is appended. For example, a found quantity of 2 and a ScanNum of
                                // 10 give the formatted 2 followed by "总数: 10".
                                DataRow FindRow2 = Activity.FindGoodsList_Old(ref ScanNum);

                                if (FindRow2 != null)
                                {
                                    Activity.priceTextView.Text = Activity.priceTextView.Text + "总数: " + ScanNum.ToString();
                                }
                                else
                                {
                                    Activity.priceTextView.Text = Activity.priceTextView.Text + "总数: " + "0";
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
                catch
                { }

                // The cursor moves by default. checkHandler can clear the flag when it has already
                // placed the cursor itself.
                bool IsToCurrsor = true;

                //判断第一个行透明输入项是否有记录。有则跳转
                if (Activity.checkHandler != null)
                {
                    Activity.checkHandler.GoToCurrsor(
                        context,
                        ref IsToCurrsor);
                }

                if (IsToCurrsor)
                {
                    //根据设置跳转编号行还是价格行 
                    switch (Global_Variables.FunctionSet.Get_DefValue("Prem_Bill_Main"))
                    {
                        case "1":
                            {
                                Activity.GoToCurrsors(context,
                                    ref Activity.Ctrl_D_GoodsNumber,
                                    true);
                                break;
                            }
                        case "2":
                            {
                                Activity.GoToCurrsors(context,
                                    ref Activity.Ctrl_D_Price,
                                    true);
                                break;
                            }

                        default:
                            break;
                    }
                }
            }
        }

        #region 显示进度条..
        //跳转到第几个记录
        private sealed class AutoCheckState
        {
            /// <summary>
            /// Index is zero-based, and the message shows it plus one.
            /// </summary>
            public int Index;
            public Bill_FZ_Check_Activity Activity;

            internal void UpdateProgressMessage()
            {
                try
                {
                    // For example, Index 4 with 20 source rows gives "保存至第 5 个共 20 行.请稍等..". The
                    // count comes from D_DataTable_Source, not from the displayed table.
                    Activity.progressDialog.SetMessage("保存至第 " + (Index + 1).ToString() + " 个共 " + Activity.D_DataTable_Source.Rows.Count.ToString() + " 行.请稍等..");
                }
                catch
                { }
            }
        }

        //保存错误信息
        private sealed class AutoCheckErrorState
        {
            public Exception ex;
            public Bill_FZ_Check_Activity Activity;

            internal void DismissAndShowError()
            {
                try
                {
                    // Dismissal is wrapped on its own, so the error message below is still shown
                    // even if the dialog is already gone.
                    Activity.progressDialog.Dismiss();
                }
                catch { }

                // The bill name is appended to the last message string so the error identifies
                // which bill failed.
                Global_Variables.FunctionSet.MessgeError(Activity, ex,
                    "",
                    LookupStrings.StringLookup.NG7y7jFGA9(19454),
                    LookupStrings.StringLookup.NG7y7jFGA9(19472) + Activity.BillName, true);
            }
        }
        #endregion 显示进度条..

        #region 快速批量验单..
        /// <summary>
        /// 快速批量验单（开始）
        /// </summary>
        private sealed class FastBarcodeDialogState
        {
            public EditText Edit_Barcode;
            public ComboxItemAdapter Barcode_Adapter;
            public Button Btn_Enter;
            public User_Dialog Dialog_Fast_Barcode;
            public Bill_FZ_Check_Activity Activity;

            internal void AddBarcodeItem(object sender, EventArgs e)
            {
                try
                {
                    // Input made only of whitespace is ignored, but a non-blank code is stored
                    // untrimmed, exactly as typed.
                    if (Edit_Barcode.Text.Trim() != "")
                    {
                        //增加编号..
                        ComBoxItemData item = new ComBoxItemData();
                        item.ItemText = Edit_Barcode.Text;
                        Barcode_Adapter.ListItem.Add(item);
                        Barcode_Adapter.NotifyDataSetChanged();

                        // The box is cleared after each add so the next scan starts empty.
                        Edit_Barcode.Text = "";
                    }
                }
                catch
                { }
            }

            /// <summary>
            /// The key is reported as handled only for Enter. It returns false for other keys and
            /// when handling throws.
            /// </summary>
            internal bool OnBarcodeKey(View v, KeyEvent Key_e)
            {
                try
                {
                    if (Key_e.KeyCode == Keycode.Enter)
                    {
                        // Enter is routed through the button's click, so pressing the key and
                        // tapping the button follow one path.
                        Btn_Enter.CallOnClick();
                    }

                    return Key_e.KeyCode == Keycode.Enter;
                }
                catch
                { }

                return false;
            }

            internal void OnFastBarcodeDialogClosed(object sender, EventArgs e)
            {
                try
                {
                    // The dialog is held open by default and is allowed to close only when the
                    // list has codes.
                    Dialog_Fast_Barcode.IsColse = false;
                    // With an empty list, the dialog stays open and an error message is shown
                    // instead.
                    if (Barcode_Adapter.ListItem.Count != 0)
                    {
                        Dialog_Fast_Barcode.IsColse = true;

                        //关闭快速模式
                        Activity.Is_FastBarcode = false;
                    }
                    else
                    {
                        // The null exception means only the text message is shown.
                        Global_Variables.FunctionSet.MessgeError(Activity, null, "没有商品编码", "", "", true);
                    }
                }
                catch
                { }
            }
        }

        //错误列表
        private sealed class BarcodeCheckState
        {
            public string ErrorBarcode;
            public Bill_FZ_Check_Activity Activity;

            internal void AddErrorBarcodeItem()
            {
                //开启设备震动（仅安卓）..
                Global_Variables.FunctionSet.Start_Vibration(Activity);

                //添加错误列表..
                ComBoxItemData comBoxItemData = new ComBoxItemData();
                // Each failed code becomes one list item, and the device vibrates first so the
                // operator notices without looking.
                comBoxItemData.ItemText = ErrorBarcode;
                ((ComboxItemAdapter)Activity.List_Error.Adapter).ListItem.Add(comBoxItemData);
                ((ComboxItemAdapter)Activity.List_Error.Adapter).NotifyDataSetChanged();
            }
        }
        #endregion 快速批量验单结尾..

        #region 快速保存...
        /// <summary>
        /// Index is a zero-based row position. The message reports it against the row count of
        /// Global_Variables.Struct_SelectData.SelectDataTable.
        /// </summary>
        private sealed class DoubleGoodsState
        {
            public int Index;
            public DoubleGoodsDialogState DialogHolder;

            internal void UpdateStockProgressMessage()
            {
                try
                {
                    // For example, Index 0 over 12 rows reads "保存至第 1 个共 12 行.请稍等..".
                    string msg = "保存至第 " + (Index + 1).ToString() + " 个共 " + Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count.ToString() + " 行.请稍等..";
                    // The dialog comes from the shared DialogHolder, so the updates and the later
                    // dismissal act on the same bar dialog.
                    DialogHolder.BarDialog.SetMessage(msg);
                }
                catch
                { }
            }
        }

        //进度条
        private sealed class DoubleGoodsDialogState
        {
            public User_ProgressBarDialog BarDialog;

            /// <summary>
            /// DismissBarDialog and HideBarDialog both call Dismiss, each inside its own empty
            /// catch.
            /// </summary>
            internal void DismissBarDialog()
            {
                try
                {
                    BarDialog.Dismiss();
                }
                catch
                { }
            }

            internal void HideBarDialog()
            {
                try
                {
                    BarDialog.Dismiss();
                }
                catch
                { }
            }
        }
        #endregion 快速保存...

        #region 显示尺码颜色界面..
        private sealed class ColorSizeDialogBuilder
        {
            public DataTable Table_StockNum;
            public Bill_FZ_Check_Activity Activity;

            internal void BuildColorSizeDialog()
            {
                try
                {
                    // Any open progress dialog is closed first so it does not cover the
                    // colour/size dialog.
                    if (Activity.progressDialog != null)
                    {
                        Activity.progressDialog.Dismiss();
                    }

                    // Both tables have the same two-column ID/name shape, which is passed on to
                    // Get_ColorSizeView.
                    DataTable Color_Table = new DataTable();
                    Color_Table.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                    Color_Table.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));

                    DataTable Size_Table = new DataTable();
                    Size_Table.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                    Size_Table.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));

                    if (Activity.Ctrl_D_Color != null)
                    {
                        for (int i = 0; i < Activity.Ctrl_D_Color.ComBoxDataTable.Rows.Count; i++)
                        {
                            // The ID column name comes from SizeColor_Privilege, while the name
                            // column uses the fixed FZ_ColorName. A null colour control leaves
                            // this table empty.
                            Color_Table.Rows.Add(new object[]{Activity.Ctrl_D_Color.ComBoxDataTable.Rows[i][Activity.SizeColor_Privilege.ColorColumn_ID].ToString(),
                                        Activity.Ctrl_D_Color.ComBoxDataTable.Rows[i][SizeColor_Class.FZ_ColorName].ToString()});
                        }
                    }

                    if (Activity.Ctrl_D_Size != null)
                    {
                        for (int i = 0; i < Activity.Ctrl_D_Size.ComBoxDataTable.Rows.Count; i++)
                        {
                            Size_Table.Rows.Add(new object[]{Activity.Ctrl_D_Size.ComBoxDataTable.Rows[i][Activity.SizeColor_Privilege.SizeColumn_ID].ToString(),
                                        Activity.Ctrl_D_Size.ComBoxDataTable.Rows[i][SizeColor_Class.FZ_SizeName].ToString()});
                        }
                    }

                    List<EditText> list = new List<EditText>();
                    // Get_ColorSizeView receives list by reference and may fill it with the
                    // EditTexts it builds. The dialog is shown only when a view comes back.
                    View view = FZ_Class.Get_ColorSizeView(Activity, ref list, Color_Table, Size_Table, false, Table_StockNum, null);

                    if (view != null)
                    {
                        User_Dialog user_Dialog = new User_Dialog(Activity, Resource.Style.MyDialog);
                        user_Dialog.SetTitle("选择商品尺码/颜色");
                        user_Dialog.SetMessageView(view);
                        // The handler is created once and cached in a static field, so later
                        // dialogs reuse the same delegate.
                        user_Dialog.SetButton1("确定", ButtonHandlers.ActionHandler27 ?? (ButtonHandlers.ActionHandler27 = new EventHandler(ButtonHandlers.Instance.OnAction27)));
                        user_Dialog.Show();
                    }
                }
                catch
                { }
            }
        }
        #endregion 显示尺码颜色界面..

        #region 显示网络链接失败3秒后自动退出..
        private sealed class ErrorHandler2
        {
            public Exception ex;
            public Bill_FZ_Check_Activity Activity;

            internal void HandleLoadFailure()
            {
                if (Activity.progressDialog != null)
                {
                    Activity.progressDialog.Dismiss();
                }

                // This exact message suppresses the error dialog, so for it only the progress
                // dialog is dismissed. Every other message is shown along with the bill name.
                if (ex.Message != "没有网络链接")
                {
                    Global_Variables.FunctionSet.MessgeError(Activity, ex, "",
                        "车辆通知单 引用出错，单据已关闭！请联系管理员！\r\n", Activity.BillName + "", true);
                }
            }
        }
        #endregion 显示网络链接失败3秒后自动退出..
    }
}
