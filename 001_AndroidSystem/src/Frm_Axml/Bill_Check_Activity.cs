/*
 * Customizes an Android bill entry and checking screen. It subclasses a shared bill activity and
 * fills in the hook methods that the base calls at each stage: opening, picking a source bill,
 * editing header and line controls, adding goods and moving to other screens. Header choices of
 * warehouse, transfer warehouse and stocktake number are kept in static fields of
 * Version_Diff_Class. Line edits keep price, discount and original price in step, derive a valid
 * date from a production date and the item's shelf-life days, and turn a weight barcode into
 * quantity and price. On sales bills, the unit price is checked against system parameters before a
 * goods line is added, and a confirmation dialog can hold the add back. Controls locked read-only
 * after a bill is picked are unlocked again by ClearValue, so the column-type lists in those
 * methods must stay identical.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using XH_Bill;
using static FentaRix.Struct_Class;
using AndroidSystem.SoftCode;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using static FentaRix.Global_Variables;

namespace AndroidSystem.Frm_Axml
{
    /// <summary>
    /// Android activity with the label and icon given here. It inherits the shared bill-check
    /// screen and implements IBill_Check_Activity, so most members below are hooks that the base
    /// flow calls; the empty ones add nothing to that flow.
    /// </summary>
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
    public class Bill_Check_Activity : XH_Bill.Bill_Check_Activity, IBill_Check_Activity
    {
        #region
        /// <summary>
        /// 加密狗关闭，停止程序
        /// </summary>
        public void DataEncryptClosed(Context context)
        {

        }

        //点击选择的控件之后，会关联变动的控件
        public void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow, bool IsNewCheck)
        {

        }
        /// <summary>
        /// 是否以新单打开
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public bool OpenBill_IsNew(string BillName)
        {
            // BillNameValue maps the shown bill name to a type key. Only the key "POS" opens as a
            // new bill; every other type returns false.
            if (FentaRix.Global_Variables.FunctionSet.BillNameValue(BillName) == "POS")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// PDA自定义对单据控件进行隐藏或设置只读
        /// </summary>
        public void OnCreate_Before(Context context, string BillName)
        {

        }
        /// <summary>
        /// PDA自定义对单据控件进行隐藏或设置只读(此事件不支持PC端SQL模式)
        /// </summary>
        public new void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow)
        {
            // This five-parameter overload is declared with new, so it hides the base member
            // rather than overriding it. It copies the picked source bill's warehouse into
            // Version_Diff_Class.StoreID. The warehouse control's ColumnName says which MRow
            // column to read.
            if (Ctrl_Bill_Stock != null)
            {
                string _Col = Ctrl_Bill_Stock.Ctrl_DataRow["ColumnName"].ToString();
                // If MRow lacks that column, StoreID keeps whatever value it held before, because
                // nothing is written.
                if (MRow.Table.Columns.Contains(_Col)) Version_Diff_Class.StoreID = MRow[_Col].ToString();
            }

            // The transfer warehouse follows the same steps into OutInStoreID. A null control or a
            // missing column leaves the old value in place.
            if (Ctrl_Bill_InOutStock != null)
            {
                string _Col = Ctrl_Bill_InOutStock.Ctrl_DataRow["ColumnName"].ToString();
                if (MRow.Table.Columns.Contains(_Col)) Version_Diff_Class.OutInStoreID = MRow[_Col].ToString();
            }
        }
        /// <summary>
        /// PDA自定义单据控件改变后触发
        /// </summary>
        public void Bill_StockChange_Last(ref CtrlMessage _Ctrl)
        {

        }
        /// <summary>
        /// PDA可在读取单据格式之后添加事件代码(仅对主界面添加,不可移动控件，装载控件自定义设置)
        /// </summary>
        public void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn)
        {

        }
        /// <summary>
        /// 绑定特殊控件
        /// </summary>
        public override void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {

        }
        /// <summary>
        /// 选择控件之后更新
        /// </summary>
        protected override void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {
            // Only header controls are handled. When the stocktake number control ("盘点单号") is
            // picked on a bill whose type key is "盘点单", its shown text is stored for later use;
            // ClearValue resets it to empty.
            if (IsM)
            {
                string _Column = CurrCtrl.ColumnType;
                switch (_Column)
                {
                    case "盘点单号":
                        if (FentaRix.Global_Variables.FunctionSet.BillNameValue(BillName) == "盘点单")
                        {
                            Version_Diff_Class.PD_BillCode = CurrCtrl.ShowText;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 单据发生变化之后自定义数据
        /// </summary>
        /// <param name="context"></param>
        public void ComBoxText_Change(Context context, bool IsMasterCtrl,
            ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState)
        {
            // IsChangeState is a ref flag owned by the caller. After this check it is true on
            // every call, whichever control changed and whether or not a case below matches.
            if (IsChangeState == false)
            {
                IsChangeState = true;
            }
            if (IsMasterCtrl)
            {
                switch (_Ctrl.ColumnType)
                {
                    case "单据日期":
                        // Reacts only while the date box has focus, so text written from code into
                        // an unfocused box does not regenerate the bill number.
                        if (!((EditText)_Ctrl.CtrlName).HasFocus) return;
                        NowBillCode();
                        break;
                    case "仓库":
                        // Warehouse and transfer warehouse keep their chosen IDs (ReturnID) in the
                        // same static fields that Chnage_Bill_SelecAfter fills from a source bill
                        // row. Either path may write last.
                        Version_Diff_Class.StoreID = _Ctrl.ReturnID;
                        break;
                    case "调拨仓库":
                        Version_Diff_Class.OutInStoreID = _Ctrl.ReturnID;
                        break;
                }
            }
            else
            {
                switch (_Ctrl.ColumnType)
                {
                    case "单价":
                        // A price edit recomputes the discount as price / original price * 100.
                        // For example, a price of 15 against an original price of 20 gives 75. If
                        // writing the discount box raises this method again for that box, its
                        // focus check makes it return, so the two boxes do not feed each other.
                        if (!((EditText)_Ctrl.CtrlName).HasFocus) return;
                        if (Ctrl_D_Discount != null && Ctrl_D_Price != null && Ctrl_D_OriginalPrice != null)
                        {
                            string originalPrice = Ctrl_D_OriginalPrice.ShowText;
                            // A blank original price counts as 0, which sends control to the
                            // branch that sets the discount to "100".
                            if (string.IsNullOrWhiteSpace(originalPrice)) originalPrice = "0";

                            if (Convert.ToDouble(originalPrice) != 0)
                            {
                                string price = Ctrl_D_Price.ShowText;
                                if (string.IsNullOrWhiteSpace(price)) price = "0";

                                // ShowText is the value this class reads in its sums; the EditText
                                // is what the user sees, so both are written. The double is turned
                                // into text at full precision, with no rounding.
                                Ctrl_D_Discount.ShowText = (Convert.ToDouble(price) / Convert.ToDouble(originalPrice) * 100).ToString(); ;

                                ((EditText)Ctrl_D_Discount.CtrlName).Text
                                     = Ctrl_D_Discount.ShowText;
                            }
                            else
                            {
                                // With no original price to divide by, the discount is shown as
                                // 100 whatever price was typed.
                                Ctrl_D_Discount.ShowText = "100";

                                ((EditText)Ctrl_D_Discount.CtrlName).Text
                                     = Ctrl_D_Discount.ShowText;
                            }
                        }
                        break;
                    case "生产日期":
                        // The shelf-life rule applies only to these five bill names;
                        // production-date edits on any other bill do nothing here.
                        if (!((EditText)_Ctrl.CtrlName).HasFocus) return;
                        if (BillName == "入库验收单" || BillName == "批发销售单" || BillName == "采购退货单" || BillName == "批发退货单"
                             || BillName == "仓库调拨单"
                             )
                        {
                            // The valid date is the production date plus the item_valid_day of the
                            // current goods and unit; a shelf life of 30 days gives the production
                            // date plus 30 days. Any exception from the lookup, the conversion or
                            // the date parsing is swallowed and leaves the valid date as it was.
                            try
                            {
                                //根据保质期计算有效期
                                string s_cosql = " select item_valid_day from t_item_info left join t_item_unit " +
                                    "    on t_item_info.item_no =t_item_unit.item_no where t_item_info.item_no = '" + SqlText(Ctrl_D_GoodsName.ReturnID) + "'" +
                                    "     and unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "'";
                                string VData = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(context, s_cosql).ToString();
                                // An empty result adds zero days, so the valid date then equals
                                // the production date.
                                if (VData == "") VData = "0";

                                // A blank production date is first set to today as yyyy-MM-dd, so
                                // the addition below has a date to start from.
                                if (Ctrl_D_BatchNo_ProductDate.ShowText == "") Ctrl_D_BatchNo_ProductDate.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd");
                                Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(Ctrl_D_BatchNo_ProductDate.ShowText).AddDays(Convert.ToDouble(VData)).ToString("yyyy-MM-dd");

                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                            }
                            catch { }
                        }
                        break;
                    case "折扣":
                        // A discount edit recomputes the price as original price * discount / 100.
                        // For example, an original price of 25 at a discount of 80 gives 20.
                        if (!((EditText)_Ctrl.CtrlName).HasFocus) return;
                        if (Ctrl_D_Discount != null && Ctrl_D_Price != null && Ctrl_D_OriginalPrice != null)
                        {
                            string originalPrice = Ctrl_D_OriginalPrice.ShowText;
                            if (string.IsNullOrWhiteSpace(originalPrice)) originalPrice = "0";

                            // With an original price of 0 or blank, the price is left unchanged;
                            // unlike the price branch, no default is written.
                            if (Convert.ToDouble(originalPrice) != 0)
                            {
                                string discount = Ctrl_D_Discount.ShowText;
                                if (string.IsNullOrWhiteSpace(discount)) discount = "0";

                                Ctrl_D_Price.ShowText = (Convert.ToDouble(originalPrice) * Convert.ToDouble(discount) / 100).ToString();

                                ((EditText)Ctrl_D_Price.CtrlName).Text
                                         = Ctrl_D_Price.ShowText;
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 当单据下拉框发生变化时
        /// </summary>
        public void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {
            // These header dropdowns feed the bill-number rule, so a new date, warehouse, bill
            // type, salesman or department regenerates the number through NowBillCode. No focus
            // check applies, unlike ComBoxText_Change.
            switch (_Ctrl.ColumnType)
            {
                case "单据日期":
                case "仓库":
                case "单据类型":
                case "业务员":
                case "部门":
                    NowBillCode();
                    break;
            }
        }
        /// <summary>
        /// 在装载其它数据之后执行
        /// </summary>
        public void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow)
        {


            #region 称重码条码转商品数量和单价
            //获取是否开启可扫称重码
            DataRow RowFresh = FunctionSet.Open_Bill("可扫称重码");
            // Weight-barcode handling runs only when the "可扫称重码" setting row exists and its IsBill
            // column holds the check mark "√". The same test switches on every other setting read
            // in this class.
            if (RowFresh != null && RowFresh["IsBill"].ToString() == "√")
            {//开启可扫称重码

                bool sbraFruit = false;

                string s_ret = "select item_SaleMode from t_item_info where item_no='" + SqlText(Ctrl_D_GoodsName.ReturnID) + "' or " +
                    "\titem_subno='" + SqlText(Ctrl_D_GoodsName.ReturnID) + "' or" +
                    "\titem_barcode='" + SqlText(Ctrl_D_GoodsName.ReturnID) + "'";
                s_ret = Convert.ToString(FunctionSet.ExecuteScalar(context, s_ret)).Trim();
                // A sale mode of "2" marks the item as sold by weight. It is looked up by item
                // number, sub-number or barcode, because the scanned value may be any of the
                // three; no match is not "2".
                if (s_ret == "2") sbraFruit = true;


                if (sbraFruit)
                {
                    // The scale divisors default to 1. Price, quantity and amount start at 0, and
                    // each branch sets the ones it needs.
                    double scale = 1, number_scale = 1, price_scale = 1, Number = 0, Price = 0, Amount = 0;

                    // The scanned text comes from Version_Diff_Class.pos_fresh_Barocde. When it is
                    // blank, the line keeps its current price and quantity.
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.pos_fresh_Barocde))
                    {
                        //获取称重码类型(金额重量：1；重量单价：2；金额：3；金额单价：4；取整：5，取整默认按照1来)//获取称重码类型
                        string s_calc = "select param_data from t_sys_param where param_id ='scale_barcode_case'";
                        // The scale_barcode_case parameter picks the layout. A null result becomes
                        // an empty string through Convert.ToString and falls to the default
                        // branch.
                        object o_result = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(context, s_calc, null, true, false);
                        if (o_result != null) o_result = o_result.ToString();

                        switch (Convert.ToString(o_result))
                        {
                            // Layout 2 reads five digits from index 7 as the weight in
                            // thousandths, so "01500" gives a quantity of 1.5, and the price stays
                            // what the price control shows. The barcode needs at least 12
                            // characters, or Substring throws.
                            case "2":
                                scale = 1000;
                                Number = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / scale;
                                Price = Convert.ToDouble(Ctrl_D_Price.ShowText);
                                // In every branch, a false Version_Diff_Class.sbra zeroes the
                                // amount and forces the quantity to 1, so the weight or amount
                                // read from the barcode is dropped.
                                if (Version_Diff_Class.sbra == false) { Amount = 0; Number = 1; };
                                break;
                            // Layout 1 reads five digits from index 7 as the amount in hundredths.
                            // The quantity is amount / price, rounded to 3 places: "01250" at a
                            // price of 5.00 gives an amount of 12.5 and a quantity of 2.5.
                            case "1":
                                number_scale = 100;
                                Amount = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / number_scale;
                                Price = FunUtils.Round(Convert.ToDouble(Ctrl_D_Price.ShowText), 2);
                                Number = Amount / Price;
                                Number = FunUtils.Round(Number, 3);
                                if (Version_Diff_Class.sbra == false) { Amount = 0; Number = 1; };
                                break;
                            case "3":
                                scale = 100;
                                number_scale = 100;
                                // Two fields are read here: quantity from index 7 and amount from
                                // index 12, each five characters in hundredths. The barcode must
                                // be at least 17 characters long. Price is amount divided by quantity.
                                Number = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / scale;
                                Amount = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(12, 5).Trim()) / number_scale;
                                // For example, a quantity field of "00200" and an amount field of
                                // "00700" give 2 and 7, so the price is 3.5. A zero quantity
                                // leaves the price at 0 instead of dividing.
                                if (Number != 0) Price = Amount / Number;
                                if (Version_Diff_Class.sbra == false) { Amount = 0; Number = 1; };
                                break;
                            // Layout 4 reads the price in hundredths from index 7 and the quantity
                            // in hundredths from index 12, so "00350" followed by "00200" gives a
                            // price of 3.5 and a quantity of 2.
                            case "4":
                                scale = 100;
                                price_scale = 100;
                                Number = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(12, 5).Trim()) / scale;
                                Price = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / price_scale;
                                if (Version_Diff_Class.sbra == false) { Amount = 0; Number = 1; };
                                break;
                            // Any other value, including a missing parameter, uses the same
                            // amount-based reading as layout 1.
                            default:
                                number_scale = 100;
                                Amount = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / number_scale;
                                Price = FunUtils.Round(Convert.ToDouble(Ctrl_D_Price.ShowText), 2);
                                Number = Amount / Price;
                                Number = FunUtils.Round(Number, 3);
                                if (Version_Diff_Class.sbra == false) { Amount = 0; Number = 1; };
                                break;
                        }

                        // Both branches write the same price. They differ only in that a zero
                        // quantity becomes 1 when an amount was read.
                        if (Ctrl_D_Price != null)
                        {
                            if (Amount == 0)
                            {
                                Ctrl_D_Price.ShowText = Price.ToString();
                            }
                            else
                            {
                                if (Number == 0) Number = 1;
                                Ctrl_D_Price.ShowText = Price.ToString();
                            }
                            //更改商品的单价之后还会触发单价控件的Change事件，所以不用更改行记录的单价了  ,这里修改单价无效
                        }
                        // The quantity goes into ShowText only; its EditText is not rewritten
                        // here.
                        if (Ctrl_D_GoodsNumber != null) Ctrl_D_GoodsNumber.ShowText = Number.ToString();
                    }
                }
            }
            #endregion


            // This is the same shelf-life calculation as the production-date branch of
            // ComBoxText_Change. Running it after line data loads gives a new line a valid date
            // without the user touching the production date.
            if (BillName == "入库验收单" || BillName == "批发销售单" || BillName == "采购退货单" || BillName == "批发退货单"
                 || BillName == "仓库调拨单"
                 )
            {
                try
                {
                    //根据保质期计算有效期 MySQL取日期天数
                    string s_cosql = " select item_valid_day from t_item_info left join t_item_unit " +
                        "    on t_item_info.item_no =t_item_unit.item_no where t_item_info.item_no = '" + SqlText(Ctrl_D_GoodsName.ReturnID) + "'" +
                        "     and unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "'";
                    string VData = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(context, s_cosql).ToString();
                    if (VData == "") VData = "0";

                    if (Ctrl_D_BatchNo_ProductDate.ShowText == "") Ctrl_D_BatchNo_ProductDate.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd");
                    Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(Ctrl_D_BatchNo_ProductDate.ShowText).AddDays(Convert.ToDouble(VData)).ToString("yyyy-MM-dd");

                    ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                }
                catch { }
            }

            //设置小数显示格式(这里最好与档案的小数点设置相同)
            if (Ctrl_D_Price != null) Ctrl_D_Price.ShowText = string.Format("{0:F6}", Ctrl_D_Price.ShowText);
            // A blank original price is filled from the price, so later price and discount edits
            // have a base. While the two stay equal, AddGoodsList shows no low-price prompt.
            if (Ctrl_D_OriginalPrice != null && Ctrl_D_Price != null && string.IsNullOrWhiteSpace(Ctrl_D_OriginalPrice.ShowText)) Ctrl_D_OriginalPrice.ShowText = Ctrl_D_Price.ShowText;
        }
        /// <summary>
        /// 生成单据编号
        /// </summary>
        private void NowBillCode()
        {
            // Rebuilds the bill number from the current header values, and does nothing if there
            // is no bill-number control. A missing control passes an empty string for its ID.
            if (Ctrl_Bill_Number != null)
            {
                //当单据日期发生改变
                string _EmpID = ""; string _DeptID = ""; string _CustomerID = ""; string _StockID = ""; string _ReceiveEmp = "";
                DateTime _Time = DateTime.Now;
                if (Ctrl_Bill_Emp != null) _EmpID = Ctrl_Bill_Emp.ReturnID;
                if (Ctrl_Bill_Dept != null) _DeptID = Ctrl_Bill_Dept.ReturnID;
                // The supplier takes priority over the client as the customer ID; the client is
                // used only when no supplier control exists.
                if (Ctrl_Bill_Supplier != null) _CustomerID = Ctrl_Bill_Supplier.ReturnID;
                else if (Ctrl_Bill_Client != null) _CustomerID = Ctrl_Bill_Client.ReturnID;
                if (Ctrl_Bill_Stock != null) _StockID = Ctrl_Bill_Stock.ReturnID;
                // The salesman's ID is passed as both the employee and the receiving employee.
                if (Ctrl_Bill_Emp != null) _ReceiveEmp = Ctrl_Bill_Emp.ReturnID;

                // NewOrderNo receives the bill name, type, number column and tables together with
                // these IDs; its text replaces the shown number.
                Ctrl_Bill_Number.ShowText = XH_Bill.User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, 
                    M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, _EmpID, _DeptID, _CustomerID, _StockID, _ReceiveEmp);

                // The EditText is written only when its text differs, so an unchanged number is
                // not set again.
                if (((EditText)Ctrl_Bill_Number.CtrlName).Text != Ctrl_Bill_Number.ShowText)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).Text = Ctrl_Bill_Number.ShowText;
                }
            }
        }
        /// <summary>
        /// 选择之后，并且开始装载数据之前，可进行自定义控制控件可编辑状态
        /// </summary>
        /// <param name="MRow"></param>
        public void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow)
        {

            // After a source bill is picked, header controls for client, supplier, warehouse,
            // transfer warehouse, bill type and date become read-only, so the referenced bill's
            // parties and date cannot be changed here.
            foreach (CtrlMessage Ctrl in M_CtrlList)
            {
                switch (Ctrl.ColumnType)
                {
                    case "客户":
                    case "供应商":
                    case "仓库":
                    case "调拨仓库":
                    case "单据类型":
                    case "单据日期":
                        // A foreach variable cannot be passed by ref, so SetControlReadOnly gets a
                        // local copy.
                        CtrlMessage _Ctrl = Ctrl;
                        SoftCode.FunUtils.SetControlReadOnly(ref _Ctrl, true);
                        break;
                }
            }
        }
        /// <summary>
        /// 选择之后，并且开始装载行数据控件之前，可进行自定义控制控件可编辑状态
        /// </summary>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsRow"></param>
        public void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow)
        {
            // Line controls for lookup, warehouses, units and batch number are locked the same
            // way; ClearValue unlocks exactly this list.
            foreach (CtrlMessage Ctrl in D_CtrlList)
            {
                switch (Ctrl.ColumnType)
                {
                    case "查询":
                    case "仓库":
                    case "中单位":
                    case "单位":
                    case "批号":
                    case "调拨仓库":
                    case "从表仓库":
                    case "从表调拨仓库":
                        CtrlMessage _Ctrl = Ctrl;
                        SoftCode.FunUtils.SetControlReadOnly(ref _Ctrl, true);
                        break;
                }
            }
        }
        /// <summary>
        /// 选择了单据之后，清除旧单的值(选择之前清除)
        /// </summary>
        protected override void ClearValue(bool IsMater)
        {
            // Undoes the locks set by Chnage_Bill_CtrlIsEdit and Change_GoosDetail_CtrlIsEdit. A
            // column type added to either lock list must be added here too, or it stays read-only
            // on the next bill.
            if (IsMater == true)
            {
                // Header clearing also empties the stocktake number and transfer warehouse ID, but
                // it leaves StoreID as it was.
                Version_Diff_Class.PD_BillCode = "";
                Version_Diff_Class.OutInStoreID = "";
                foreach (CtrlMessage Ctrl in M_CtrlList)
                {
                    switch (Ctrl.ColumnType)
                    {
                        case "客户":
                        case "供应商":
                        case "仓库":
                        case "调拨仓库":
                        case "单据类型":
                        case "单据日期":
                            CtrlMessage _Ctrl = Ctrl;
                            SoftCode.FunUtils.SetControlReadOnly(ref _Ctrl, false);
                            break;
                    }
                }
            }
            else
            {
                foreach (CtrlMessage Ctrl in D_CtrlList)
                {
                    switch (Ctrl.ColumnType)
                    {
                        case "查询":
                        case "仓库":
                        case "中单位":
                        case "单位":
                        case "批号":
                        case "调拨仓库":
                        case "从表仓库":
                        case "从表调拨仓库":
                            CtrlMessage _Ctrl = Ctrl;
                            SoftCode.FunUtils.SetControlReadOnly(ref _Ctrl, false);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 添加商品时，可自定义操作控制
        /// </summary>
        public void AddGoodsList_Before(Context context, ref bool IsRun, DataRow Select_GoodsRow, bool IsReSetD_LayOut = false)
        {
            string CurrBillType = FentaRix.Global_Variables.FunctionSet.BillNameValue(BillName);
        }
        public void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {

        }
        /// <summary>
        /// After a goods row is added, except on "盘点录入单" bills, its sale_price is reset to the
        /// item_sale_price recorded for the current unit and item.
        /// </summary>
        public void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {
            if (AddRow != null)
            {
                if (BillName != "盘点录入单")
                {
                    #region 改变商品明细单价
                    string s_sql = "";
                    DataTable Table = null;
                    // A row without a sale_price column, a missing unit control, or a lookup with
                    // no rows leaves the row's price unchanged. Item numbers are trimmed on both
                    // sides of the comparison: Trim in code, rtrim in SQL.
                    if (AddRow.Table.Columns.Contains("sale_price") && Ctrl_D_UnitName != null)
                    {
                        s_sql = @"select  item_sale_price from t_item_unit " + System.Environment.NewLine;
                        s_sql += "where unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "' and rtrim(item_no)='" + SqlText(AddRow["item_no"].ToString().Trim()) + "'";
                        Table = FunctionSet.ExecuteFill(context, s_sql);
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            //添加时明细单价充值为档案价
                            AddRow["sale_price"] = Table.Rows[0]["item_sale_price"].ToString();
                        }
                    }
                    #endregion
                }
            }
        }
        public void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow)
        {

        }
        /// <summary>
        /// Applies the same sale_price reset to an updated row, under the same bill-name and column
        /// conditions.
        /// </summary>
        public void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow)
        {
            if (UpdateRow != null)
            {
                if (BillName != "盘点录入单")
                {
                    #region 改变商品明细单价
                    string s_sql = "";
                    DataTable Table = null;
                    if (UpdateRow.Table.Columns.Contains("sale_price") && Ctrl_D_UnitName != null)
                    {
                        s_sql = @"select  item_sale_price from t_item_unit " + System.Environment.NewLine;
                        s_sql += "where unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "' and rtrim(item_no)='" + SqlText(UpdateRow["item_no"].ToString().Trim()) + "'";
                        Table = FunctionSet.ExecuteFill(context, s_sql);
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            //添加时明细单价充值为档案价
                            UpdateRow["sale_price"] = Table.Rows[0]["item_sale_price"].ToString();
                        }
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// 对商品明细装载之后的可自定义操作
        /// </summary>
        public void AddGoodsList_Last(Context context, bool IsAdd)
        {

        }

        /// <summary>
        /// 重写添加编辑商品按钮方法，在价格较设置为单价错误时，编辑商品按钮不发生任何操作
        /// </summary>
        public override string AddGoodsList(Context context, bool IsReSetD_LayOut = false, bool IsClearGoodsCtrl = true)
        {
            // flag decides whether the base add runs at the end. A branch that never sets it
            // leaves it false, and an empty string is returned.
            bool flag = false;
            string BillType = FentaRix.Global_Variables.FunctionSet.BillNameValue(BillName);
            string message = "";//购销单据商品价格低于商品成本价提示信息
            switch (BillType)
            {
                // On purchase bills, the "无权查看单价(采购类)" setting switches M_SqlRow's S_AmountColumn
                // between empty and "sub_amt". Without that setting row the value is left as it
                // was, and the add always goes ahead.
                case "采购订单":
                case "采购入库":
                case "采购退货":
                    flag = true;
                    DataRow MRow = FentaRix.Global_Variables.FunctionSet.Open_Bill("无权查看单价(采购类)");

                    if (MRow != null)
                    {
                        if (MRow["IsBill"].ToString() == "√")
                        {
                            M_SqlRow["S_AmountColumn"] = "";
                        }
                        else
                        {
                            M_SqlRow["S_AmountColumn"] = "sub_amt";
                        }
                    }
                    break;
                case "销售订单":
                case "销售出库":
                case "销售退货":
                    // Sales bills read three parameters. Each check applies only when its
                    // param_data equals 2, and every failed check appends a note to message. A
                    // parameter missing from t_sys_param is simply not checked.
                    string sql = "select param_data,param_id from t_sys_param "
                    + " WHERE  param_id='lower_price_sale' or param_id='lower_costprice_sale' or param_id='sheet_pf_lower_price'";
                    DataTable dt_sql = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql);
                    for (int i = 0; i < dt_sql.Rows.Count; i++)
                    {
                        string type = dt_sql.Rows[i]["param_id"].ToString();
                        switch (type)
                        {
                            case "lower_price_sale"://价格低于进价时退出参数控制进销
                                object i_count;
                                string ICost = "select item_in_price from t_item_unit where item_no='" + SqlText(Ctrl_D_GoodsName.ReturnID) + "' " +
                                    "  and unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "'";
                                try
                                {
                                    // The unit's item_in_price is the limit, and a null result
                                    // counts as 0. A price at or below it fails; an exception,
                                    // such as a non-numeric price, skips this check.
                                    i_count = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(context, ICost);
                                    if (i_count == null)
                                    {
                                        i_count = 0;
                                    }

                                    if (Convert.ToDouble(dt_sql.Rows[i]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(i_count))
                                    {
                                        message = message + " 单价低于或等于档案进价;";
                                    }
                                }
                                catch
                                {

                                }
                                break;
                            case "lower_costprice_sale"://价格低于成本价时退出参数控制销售
                                // The cost comes from the bill warehouse's stock row. For a
                                // unit_type other than "0" it is cost_price times item_pack: a
                                // cost of 2 with a pack of 12 gives 24, so a price of 24 fails.
                                // For unit_type "0" the plain cost_price is used.
                                string sql1 = "select cost_price*iu.item_pack fz_cost_price,cost_price,iu.unit_type from t_branch_stock bs left join t_item_unit iu "
                                           + " on bs.item_no = iu.item_no where iu.item_no = '" + SqlText(Ctrl_D_GoodsName.ReturnID) + "'"
                                           + " and branch_no = '" + SqlText(Ctrl_Bill_Stock.ReturnID) + "' and iu.unit_type = '" + SqlText(Ctrl_D_UnitName.ReturnID) + "'";
                                DataTable dt = new DataTable();
                                try
                                {
                                    // An empty result throws on Rows[0], and the catch swallows
                                    // it, so an item with no stock row in that warehouse raises no
                                    // warning.
                                    dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql1);
                                    if (dt.Rows[0]["unit_type"].ToString() != "0")
                                    {
                                        if (dt.Rows[0]["fz_cost_price"] == null)
                                        {
                                            dt.Rows[0]["fz_cost_price"] = 0;
                                        }
                                        if (Convert.ToDouble(dt_sql.Rows[i]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(dt.Rows[0]["fz_cost_price"]))
                                        {
                                            message = message + " 单价低于档案成本价;";
                                        }
                                    }
                                    else if (dt.Rows[0]["unit_type"].ToString() == "0")
                                    {
                                        if (dt.Rows[0]["cost_price"] == null)
                                        {
                                            dt.Rows[0]["cost_price"] = 0;
                                        }
                                        if (Convert.ToDouble(dt_sql.Rows[i]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(dt.Rows[0]["cost_price"]))
                                        {
                                            message = message + " 单价低于档案成本价;";
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            case "sheet_pf_lower_price"://价格低于档案最低售价退出参数控制销售
                                // The lowest-price check works like the cost check but uses
                                // pos_lower_price and a strict less-than, so a price equal to the
                                // lowest price passes.
                                string sql3 = "select pos_lower_price*item_pack fz_pos_lower_price,pos_lower_price,unit_type from t_item_info "
                                           + " left join t_item_unit on t_item_unit.item_no=t_item_info.item_no where t_item_info.item_no='" + SqlText(Ctrl_D_GoodsName.ReturnID) + "'"
                                           + " and unit_type='" + SqlText(Ctrl_D_UnitName.ReturnID) + "'";
                                DataTable dt1 = new DataTable();
                                try
                                {
                                    dt1 = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, sql3);
                                    if (dt1.Rows[0]["unit_type"].ToString() != "0")
                                    {
                                        if (dt1.Rows[0]["fz_pos_lower_price"] == null)
                                        {
                                            dt1.Rows[0]["fz_pos_lower_price"] = 0;
                                        }
                                        if (Convert.ToDouble(dt_sql.Rows[i]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) < Convert.ToDouble(dt1.Rows[0]["fz_pos_lower_price"]))
                                        {
                                            message = message + " 单价低于档案最低售价;";
                                        }
                                    }
                                    else if (dt1.Rows[0]["unit_type"].ToString() == "0")
                                    {
                                        if (dt1.Rows[0]["pos_lower_price"] == null)
                                        {
                                            dt1.Rows[0]["pos_lower_price"] = 0;
                                        }
                                        if (Convert.ToDouble(dt_sql.Rows[i]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) < Convert.ToDouble(dt1.Rows[0]["pos_lower_price"]))
                                        {
                                            message = message + " 单价低于档案最低售价;";
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                        }
                    }

                    // A warning is shown only if the price also differs from the original price,
                    // so a line still at its original price is added without a prompt. With a
                    // prompt, this call returns an empty string.
                    if (message != "" && Convert.ToDouble(Ctrl_D_Price.ShowText) != Convert.ToDouble(Ctrl_D_OriginalPrice.ShowText))
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            // The dialog is built on the UI thread. The line is added later, only
                            // if the user presses 确定.
                            FentaRix.User_Dialog ymd = new FentaRix.User_Dialog(context, Resource.Style.MyDialog);
                            ymd.SetMessage("商品[" + message + "]，是否继续？");

                            ymd.SetButton1("确定", (e, s) =>
                            {
                                // This result is discarded, because the caller has already
                                // received an empty string from the prompt path.
                                string _AddString = base.AddGoodsList(context, IsReSetD_LayOut, IsClearGoodsCtrl);
                            });
                            ymd.SetButton2("取消", (e, s) =>
                            {
                            });
                            ymd.Show();
                            flag = false;
                        });
                    }
                    else
                    {
                        flag = true;
                    }
                    break;
                default:
                    flag = true;
                    break;
            }

            // Purchase bills, sales bills without a warning and every other bill type add directly
            // and pass the base result back.
            if (flag)
            {
                return base.AddGoodsList(context, IsReSetD_LayOut, IsClearGoodsCtrl);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 单据类型与当前启动的程序匹配时可打开单据
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public bool IsBill_Check_Jurisdiction(Context context, string BillName)
        {
            // Only these two wholesale bill names pass; every other name returns false.
            if (BillName == "批发销售单" || BillName == "批发退货单")
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 选择条码(自定义选择条码)
        /// </summary>
        public bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr)
        {
            // Result_Val is never changed, so the method returns true unless the interrupting
            // check throws.
            bool Result_Val = true;
            if (BillName == "批发销售单")
            {
                // With the interrupting setting on, a scanned value equal to any detail row's
                // barcode throws "商品已存在" and stops the scan. Nothing is checked if D_DataTable has
                // no barcode column.
                DataRow ManualRow2 = FunctionSet.Open_Bill("销售单扫码重复提示(中断)");
                if (ManualRow2 != null && ManualRow2["IsBill"].ToString() == "√")
                {
                    if (D_DataTable.Columns.Contains("barcode"))
                    {
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            //说明会追加数量时才提示
                            if (D_DataTable.Rows[i]["barcode"].ToString() == _Value)
                            {
                                throw new Exception("商品已存在");
                            }
                        }
                    }
                }
                // The prompt-only setting shows the message once for each matching row and lets
                // the scan go on. With both settings on, the interrupting check throws first, so
                // this one is never reached.
                DataRow ManualRow1 = FunctionSet.Open_Bill("销售单扫码重复提示(仅提示)");
                if (ManualRow1 != null && ManualRow1["IsBill"].ToString() == "√")
                {
                    if (D_DataTable.Columns.Contains("barcode"))
                    {
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            //说明会追加数量时才提示
                            if (D_DataTable.Rows[i]["barcode"].ToString() == _Value)
                            {
                                FunctionSet.MessgeError(context, null, "商品已存在", "提示", "", true);
                            }
                        }
                    }
                }
            }
            return Result_Val;
        }
        /// <summary>
        /// 点击数量费用label按钮事件
        /// </summary>
        /// <param name="context"></param>
        public void GoodsNumber_Lable_OnClick(Context context)
        {

        }
        /// <summary>
        /// 显示选择的批号之后都会调用
        /// </summary>
        /// <param name="CurrCtrl"></param>
        public void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index)
        {

        }
        /// <summary>
        /// 选择或扫描商品条码之后发生改变之后，对行控件进行处理
        /// </summary>
        public void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow)
        {

        }
        /// <summary>
        /// 选择某个单据行控件时，是否仍执行加载选择单据页面
        /// </summary>
        public bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl)
        {
            // Returning true lets the base load its selection page as usual.
            return true;
        }
        public void GoToCurrsor(Context context, ref bool IsDef)
        {

        }


        public bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1)
        {
            return true;
        }

        public bool Goto_SourceBill(Context context, string BillName, ref Bundle bundle)
        {
            // Opens Check_SelectFrm_Activity with the caller's bundle and request code 2, which
            // any result handling must match, then returns false; Goto_SelectBill returns true
            // instead.
            Intent intent = new Intent(context, typeof(Check_SelectFrm_Activity));
            intent.PutExtras(bundle);
            this.StartActivityForResult(intent, 2);
            return false;
        }

        public void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew)
        {

        }
        /// <summary>
        /// 当单据操作完成之后，修改为可执行线上修改之后，保存数据之后又保存数据到线上
        /// </summary>
        public void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable)
        {

        }
        /// <summary>
        /// 当单据操作完成之后，离线新单完成之后，保存数据之后的操作
        /// </summary>
        public void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable)
        {

        }
        /// <summary>
        /// 删除一行商品数据之后执行
        /// </summary>
        public void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow)
        {

        }
        /// <summary>
        /// 当调用HH保存到本地时发生
        /// </summary>
        public void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew)
        {

        }
        /// <summary>
        /// 当单据操作完成之后，修改为可执行线上修改之后可执行的自定义修改
        /// </summary>
        public void Save_SetIng_Last(Context context, string Bill_Name)
        {

        }
        /// <summary>
        /// 装载暂存单据界面，暂存选择页面是否可显示
        /// </summary>
        public void IsOpen_ShowTemporary(ref bool isSHow)
        {

        }
        /// <summary>
        /// 在装载界面之后，可添加控件到右侧布局
        /// </summary>
        public void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout)
        {

        }

        /// <summary>
        /// 指定控件快捷选择界面
        /// </summary>
        public void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef)
        {
        }

        public void IsBluetooth_BillPrint(Context context, string BillName, ref bool IsDefPrint, ref string Btn_Text)
        {

        }
        #region
        /// <summary>
        /// 设置是否显示明细单据边单显示对应的图片
        /// </summary>
        public void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage)
        {

        }
        /// <summary>
        /// 选择之后取对应的图片
        /// </summary>
        public void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap)
        {

        }
        #endregion

        /// <summary>
        /// 当选择新的数量大于源单数量时，是否出提示信息
        /// </summary>
        public void Greater_Than_Source_Qty_IsTips(Context context, string BillName, string Source_BillName, DataRow GoodsRow,
            double Qty1, double Qty2, ref bool IsTips)
        {

        }

        /// <summary>
        /// SQL字符串值转义单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null becomes an empty string, so the query compares against ''.
            if (value == null) return "";
            return value.Replace("'", "''");
        }
        #endregion
    }
}
