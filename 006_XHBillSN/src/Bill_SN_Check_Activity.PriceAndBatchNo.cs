namespace XH_Bill_SN
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Runtime.CompilerServices;
	using Android.App;
	using Android.Content.PM;
	using Android.Content;
	using Android.Graphics;
	using Android.Views;
	using Android.Widget;
	using Android.OS;
	using FentaRix;
	using static FentaRix.Global_Variables;
	using XH_Bill;
	using static FentaRix.Struct_Class;
	using Android.Views.InputMethods;
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_SN_Check_Activity : Activity
    {
#if REPEATED_MEMBER // declared again in Bill_SN_Check_Activity.cs / .Fields.cs (kept there)
        IBill_SN_Check_Activity billCheckHandler = null;
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate;
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate;
        protected CtrlMessage Ctrl_D_StockNumber=null;
        protected DataRow SelectRow = null;
        /// <summary>
        /// 自动加入生产日期功能
        /// </summary>
        protected CheckBox Check_Barcode=null;
        bool AllowNoSource = false;
        TextView amountTextView = null;
        public List<CtrlMessage> M_CtrlList=null;
        public List<CtrlMessage> D_CtrlList = null;
        public string BillName;
        /// <summary>
        /// 计算明细数量名字
        /// </summary>
        protected string D_Qty_ColumnName = null;
        int SelectedRowIndex = 0;
#endif
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Price_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
            {
                return;
            }                     
            try
            {
                int tmpManagerIndex = SelectedRowIndex;
                CtrlMessage ControlList = null;
                if (tmpManagerIndex < 0)
                {
                    // A negative SelectedRowIndex selects the detail list: the index is |value| -
                    // 100, so -120 gives D_CtrlList[20]; a positive value indexes M_CtrlList
                    // directly.
                    tmpManagerIndex = System.Math.Abs(tmpManagerIndex) - 100;
                    ControlList = D_CtrlList[tmpManagerIndex];
                }
                else
                {
                    ControlList = M_CtrlList[tmpManagerIndex];
                }
                #region  防止输入条码时 切换了下拉列表导致 出错
                // The clicked position may not match the table row, because the drop-down list can
                // change while a barcode is being typed; the position is re-resolved by the item
                // text below.
                int BarCodeIndex = e.Position;
                try
                {
                    if (sender != null)
                    {
                        var SenderList = sender as ListView;
                        var SenderAdapter = SenderList.Adapter as ComboxItemAdapter;
                        string NowItemValue = SenderAdapter.ListItem[BarCodeIndex].ItemText.ToString();
                        if (NowItemValue != "")
                        {
                            // Rows are matched on the 批号 column, with single quotes doubled so the
                            // text stays a valid DataTable filter literal; only the first matching
                            // row is used.
                            var CheckIndex = ControlList.ComBoxDataTable.Select("批号='" + NowItemValue.Replace("'", "''") + "'");
                            if (CheckIndex.Length > 0)
                            {
                                BarCodeIndex = ControlList.ComBoxDataTable.Rows.IndexOf(CheckIndex[0]);
                            }
                        }
                    }
                }
                catch { }
                #endregion
                // Positions past the end of the table are ignored, leaving the previous selection
                // unchanged.
                if (BarCodeIndex < ControlList.ComBoxDataTable.Rows.Count)
                {
                    var MyEdit = ((EditText)ControlList.CtrlName);
                    ControlList.Ctrl_SelectDataRow = ControlList.ComBoxDataTable.Rows[BarCodeIndex];
                    ControlList.ComBoxItem_Index = BarCodeIndex;
                    // The supplier ID column becomes both the returned value and the displayed
                    // text.
                    ControlList.ReturnID = ControlList.Ctrl_SelectDataRow["供货单位ID"].ToString();
                    ControlList.ShowText = ControlList.ReturnID;
                    
                    // The EditText is written only when its text differs, so setting the same
                    // value does not raise another text change.
                    if (MyEdit.Text != ControlList.ShowText)
                    {
                        MyEdit.Text = ControlList.ShowText;
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "0020", "验单引用" + BillName, true);
            }
        }
        /// <summary>
        /// 扫描获取数据行
        /// 输入条码获取数据行
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void BatchNo_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            //数据行加载
            int tmpPosition = -1;
            // A call with no event args, such as after a scan or barcode entry, always takes the
            // first row of the table.
            if (sender == null && e == null)
            {
                tmpPosition = 0;
            }
            else if (e == null)
            {
                tmpPosition = 0;
            }
            else
            {
                tmpPosition = e.Position;
            }

            try
            {
                int TmpChangeListItemManager = SelectedRowIndex;
                CtrlMessage MyControlList = null;
                if (TmpChangeListItemManager < 0)
                {
                    // A negative SelectedRowIndex selects the detail list: the index is |value| -
                    // 100, so -120 gives D_CtrlList[20].
                    TmpChangeListItemManager = System.Math.Abs(TmpChangeListItemManager) - 100;//Manager为-120 表示当前列表为D_List列表 -100 转为 120-100=20
                    MyControlList = D_CtrlList[TmpChangeListItemManager];
                }
                else
                {
                    MyControlList = M_CtrlList[TmpChangeListItemManager];
                }
                #region  防止输入条码时 切换了下拉列表导致 出错
                try
                {
                    if (sender != null)
                    {
                        var SenderList = sender as ListView;
                        var SenderAdapter = SenderList.Adapter as ComboxItemAdapter;
                        string NowItemValue = SenderAdapter.ListItem[tmpPosition].ItemText.ToString();
                        if (NowItemValue != "")
                        {
                            // The clicked item is looked up by its 批号 text, with single quotes
                            // doubled for the filter, in case the list changed while a barcode was
                            // being typed.
                            var CheckIndex = MyControlList.ComBoxDataTable.Select("批号='" + NowItemValue.Replace("'", "''") + "'");
                            if (CheckIndex.Length > 0)
                            {
                                tmpPosition = MyControlList.ComBoxDataTable.Rows.IndexOf(CheckIndex[0]);
                            }
                        }
                    }
                }
                catch { }
                #endregion
                // Positions at or beyond the row count leave every field unchanged and add no
                // goods line.
                if (tmpPosition < MyControlList.ComBoxDataTable.Rows.Count)
                {
                    //该控件 只修改其值为了 选择批号时用
                    EditText MyEdit = (EditText)(MyControlList.CtrlName);
                    MyControlList.Ctrl_SelectDataRow = MyControlList.ComBoxDataTable.Rows[tmpPosition];
                    MyControlList.ComBoxItem_Index = tmpPosition;
                    // The batch ID column becomes both the returned value and the displayed text.
                    MyControlList.ReturnID = MyControlList.Ctrl_SelectDataRow["批次ID"].ToString();
                    MyControlList.ShowText = MyControlList.ReturnID;
                    if (MyEdit.Text != MyControlList.ShowText)
                    {
                        MyEdit.Text = MyControlList.ShowText;
                    }

                    //库存数量显示
                    if (Ctrl_D_StockNumber != null)
                    {
                        try
                        {
                            // The stock balance is formatted by DecmailToString and written to
                            // both the value and the display text; a failure here leaves the stock
                            // field as it was.
                            string DecimalValue = FunctionSet.DecmailToString(MyControlList.Ctrl_SelectDataRow["库存余额"].ToString());
                            Ctrl_D_StockNumber.ShowText = DecimalValue;
                            Ctrl_D_StockNumber.ReturnID = DecimalValue;
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                        catch { }
                    }
                    //自动添加 生产日期
                    try
                    {
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // Dates are normalised to yyyy-MM-dd; an empty or unparsable 生产日期
                            // clears the production date field.
                            DateTime tmpProductDate;
                            Ctrl_D_BatchNo_ProductDate.ReturnID = DateTime.TryParse(MyControlList.Ctrl_SelectDataRow["生产日期"].ToString(), out tmpProductDate) ? tmpProductDate.ToString("yyyy-MM-dd") : "";
                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                            {
                                ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                            }
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            // Same handling for 有效期至: a failed conversion clears the expiry date
                            // field.
                            DateTime tmpValidDate;
                            Ctrl_D_BatchNo_ValidDate.ReturnID = DateTime.TryParse(MyControlList.Ctrl_SelectDataRow["有效期至"].ToString(), out tmpValidDate) ? tmpValidDate.ToString("yyyy-MM-dd") : "";
                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                            {
                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                            }
                        }
                    }
                    catch { }
                    #region
                    //BatchNo_Select_After委托定义
                    if (billCheckHandler != null)
                    {
                        // The handler may replace MyControlList through the ref argument.
                        billCheckHandler.BatchNo_Select_After(this, ref MyControlList, tmpPosition);
                    }
                    #endregion
                    #region 新增加功能 光标自动移动
                    // The soft keyboard is hidden after a selection.
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(MyEdit.WindowToken, 0);
                    imm.Dispose();
                    #endregion
                    #region
                    // With AllowNoSource set, only the fields are filled in; no goods line is
                    // added and no quantity is shown.
                    if (this.AllowNoSource==true)
                    {
                        return;
                    }
                    // When checked, the goods line is added at once; otherwise only the counted
                    // quantity is refreshed.
                    if (Check_Barcode.Checked)
                    {
                        Add_Goods_Enter_Click(null, null);
                    }
                    else
                    {
                        //刷新显示数量
                        try
                        {
                            if (this.SelectRow != null )
                            {
                                try
                                {
                                    if (amountTextView != null)
                                    {
                                        // The counted quantity comes from the D_Qty_ColumnName
                                        // column of the matching goods row, or shows 0.00 when
                                        // there is no such row.
                                        DataRow MyGoodsRow = FindGoodsList();
                                        if (MyGoodsRow != null)
                                        {
                                            amountTextView.Text = FunctionSet.DecmailToString(MyGoodsRow[D_Qty_ColumnName].ToString()) ?? "";
                                        }
                                        else
                                        {
                                            amountTextView.Text = "0.00";
                                        }
                                    }
                                    // The bill quantity is appended after the counted one, giving
                                    // text such as 3.00/验单5.00, or /验单0 when the referenced bill
                                    // has no matching line.
                                    DataRow MyOldGoodsRow = FindGoodsList_Old();
                                    if (MyOldGoodsRow != null)
                                    {
                                        amountTextView.Text = amountTextView.Text + @"/验单" + FunctionSet.DecmailToString(MyOldGoodsRow["数量"].ToString());
                                    }
                                    else
                                    {
                                        amountTextView.Text = amountTextView.Text + @"/验单0";
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors are reported under code 0021 with the bill name, or an empty name when
                // BillName is null.
                FunctionSet.MessgeError(this, ex, "", "0021", BillName ?? "", true);
            }
        }
    }
}
