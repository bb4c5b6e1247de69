/*
 * Adapts a generic bill-entry activity to purchase, wholesale, stock-count and transfer bills by
 * filling in the hooks of the XH_Bill base class and the XH_Bill.IBill_Activity interface.
 * Control-change hooks recompute linked fields, such as discount from price and the reverse,
 * valid-until date from shelf life, weighed-barcode quantity and price, and unit prices. They also
 * regenerate the bill number through NowBillCode when a field it depends on changes. The current
 * store, transfer store and stock-count bill code are copied into static fields of
 * Version_Diff_Class, and ClearValue empties two of them. Most behaviour is switched on by
 * settings rows from FunctionSet.Open_Bill whose IsBill is "√", or by t_sys_param values.
 * Switching bills locks fixed sets of master and detail controls, and clearing unlocks the same
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using FentaRix;

using Android.Graphics.Drawables;
using Android.Graphics;
using AndroidSystem.SoftCode;

using System.Data.SqlClient;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
namespace AndroidSystem.Frm_Axml
{
     /// <summary>
     /// The protected overrides plug into XH_Bill.Bill_Activity, and the public methods implement
     /// XH_Bill.IBill_Activity. Many of those methods are empty, so they keep whatever the caller
     /// passed in by ref.
     /// </summary>
     [Activity(Label = "单据管理", Icon = ("@drawable/Bill"))]
    public class Bill_Activity : XH_Bill.Bill_Activity, XH_Bill.IBill_Activity
    {

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns></returns>
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal in the SQL
            // strings built below, e.g. ab'c becomes ab''c. Null becomes an empty string, so a
            // missing ReturnID gives a query that matches on '' rather than a
            // NullReferenceException at this point.
            return value == null ? "" : value.Replace("'", "''");
        }

        #region IBill_Activity 成员
        /// <summary>
        ///  打开新单据判断单据号是否从1开始
        /// </summary>
        /// <param name="BillName">单据名</param>
        /// <returns></returns>
        public bool OpenBill_IsNew(string BillName)
        {
            // BillNameValue maps the bill name to a category. Only the category "POS" answers
            // true, and every other bill returns false.
            if (FunctionSet.BillNameValue(BillName) == "POS") //POS为从1开始的单据
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 单据创建之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public void OnCreate_Before(Context context, string BillName)
        {

        }

        /// <summary>
        /// 切换单据表选择之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名</param>
        /// <param name="M_CtrlList">主表控件集</param>
        /// <param name="D_CtrlList">从表控件集</param> 
        /// <param name="MRow">单据数据行集</param>
        public void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow)
        {
            // A 盘点单 takes only the stock-count code from the row. Every other bill takes the store
            // and, when the control exists, the transfer store. Each value is read from the MRow
            // column named by the matching control's ColumnName setting.
            if (FunctionSet.BillNameValue(BillName) == "盘点单")
            {
                if (Ctrl_Bill_PD_Number != null)
                {
                    // Ctrl_DataRow is the control's settings row, and its ColumnName says which
                    // data column the control is bound to.
                    string Column_Name = Ctrl_Bill_PD_Number.Ctrl_DataRow["ColumnName"].ToString();
                    // When MRow's table lacks that column, the shared value is not touched and
                    // keeps whatever the previous bill left there.
                    if (MRow.Table.Columns.Contains(Column_Name))
                    {
                        Version_Diff_Class.PD_BillCode = MRow[Column_Name].ToString();
                    }
                }
            }
            else
            {
                // The store and transfer store are handled independently, so a bill with only one
                // of the two controls updates only that one.
                if (Ctrl_Bill_Stock != null)
                {
                    string Column_Name = Ctrl_Bill_Stock.Ctrl_DataRow["ColumnName"].ToString();
                    if (MRow.Table.Columns.Contains(Column_Name))
                    {
                        Version_Diff_Class.StoreID = MRow[Column_Name].ToString();
                    }
                }

                if (Ctrl_Bill_InOutStock != null)   //调拨仓库
                {
                    string Column_Name = Ctrl_Bill_InOutStock.Ctrl_DataRow["ColumnName"].ToString();
                    if (MRow.Table.Columns.Contains(Column_Name))
                    {
                        Version_Diff_Class.OutInStoreID = MRow[Column_Name].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 仓库发生变化之后
        /// </summary>
        /// <param name="_Ctrl">仓库控件属性</param>
        public void Bill_StockChange_Last(ref CtrlMessage _Ctrl)
        {
        }

        /// <summary>
        /// 新增按钮的设置值
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MLayout">当前按钮所在Layout</param>
        /// <param name="LabName">按钮文本</param>
        /// <param name="Ctrl_Btn">按钮</param>
        public void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn)
        {
        }

        /// <summary>
        /// 绑定单据特殊控件  所有属性 FormCtrl_Special
        /// </summary>
        /// <param name="IsMCtrl">是否主表控件</param>
        /// <param name="ColumnType">数据类型 FormCtrl_TypeName</param>
        /// <param name="Ctrl">当前控件属性 FormCtrl_Attributes </param>
        protected override void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {

        }

        /// <summary>
        /// 控件返回值事件之后
        /// </summary>
        /// <param name="CurrCtrl">数据源控件</param>
        /// <param name="IsM">主表控件</param>
        protected override void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {
            // Only master controls are handled. When the control typed 盘点单号 returns a selection on
            // a 盘点单, its shown text becomes the shared stock-count code, the same field that
            // Chnage_Bill_SelecAfter fills from a loaded row.
            if (IsM)
            {
                string ColumnType = CurrCtrl.ColumnType;
                if (ColumnType == "盘点单号")
                {
                    if (FunctionSet.BillNameValue(BillName) == "盘点单")
                    {
                        Version_Diff_Class.PD_BillCode = CurrCtrl.ShowText;
                    }
                }
            }
        }

        /// <summary>
        /// 下拉框发生变化
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsMasterCtrl">是否是主表控件</param>
        /// <param name="_Ctrl">当前控件编辑属性</param>
        /// <param name="M_Ctrl">主表控件表</param>
        /// <param name="D_Ctrl">子表控件表</param>
        public void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState)
        {
            // Any change passing through this hook marks the bill as changed through the ref flag.
            // This method never sets the flag back to false.
            if (!IsChangeState)
            {
                IsChangeState = true;
            }
            if (IsMasterCtrl)   //主表控件
            {
                switch (_Ctrl.ColumnType)
                {
                    // Regenerating only when the date box has focus ties it to a user edit. Values
                    // written while the form is being filled do not produce a new bill number.
                    case "单据日期":
                        //当控件都加载完获取焦点之后
                        if (((EditText)_Ctrl.CtrlName).HasFocus)
                        {
                            NowBillCode();      //重新读取单据号
                        }
                        break;
                    case "仓库":
                        // ReturnID is the selected store's id, not its display text. The transfer
                        // store below is stored the same way.
                        Version_Diff_Class.StoreID = _Ctrl.ReturnID;
                        break;
                    case "调拨仓库":
                        Version_Diff_Class.OutInStoreID = _Ctrl.ReturnID;
                        break;
                    case "收付款金额":
                        double PayMoney;
                        // The amount is read from Ctrl_Bill_GetPayMoney rather than from _Ctrl,
                        // and the difference goes into Ctrl_Bill_Obj1.
                        if (double.TryParse(Ctrl_Bill_GetPayMoney.ShowText, out PayMoney))
                        {
                            // SumTableColumn adds up the sale_amt column over every detail row in
                            // D_DataTable, and the result is converted to text and back to a
                            // double.
                            string TableSumTotalAmt = FunUtils.SumTableColumn(D_DataTable, "sale_amt").ToString();

                            // The amount entered minus the sum of sale_amt over the detail lines,
                            // e.g. 100 − 86.5 = 13.5.
                            Ctrl_Bill_Obj1.ShowText = (PayMoney - Convert.ToDouble(TableSumTotalAmt)).ToString();
                            FunUtils.SetControlText(context, ref Ctrl_Bill_Obj1);
                        }
                        else
                        {
                            // A blank amount, or one still being typed ("-", "."), resets the field
                            // to "0" without redrawing the control.
                            Ctrl_Bill_Obj1.ShowText = "0";
                        }
                        break;
                    case "优惠金额":
                        break;
                }
            }
            else //从表控件
            {
                switch (_Ctrl.ColumnType)
                {
                    // When the user edits the detail price, the discount percentage is recomputed
                    // as price / original price × 100, e.g. price 8 with original 10 gives 80.
                    // Blank texts count as 0. An original price of 0 sets the discount to 100
                    // instead of dividing by zero.
                    case "单价":
                        if (((EditText)_Ctrl.CtrlName).HasFocus)
                        {
                            // All three controls must exist on this bill layout; otherwise the
                            // price edit changes nothing else.
                            if (Ctrl_D_Discount != null && Ctrl_D_Price != null && Ctrl_D_OriginalPrice != null)
                            {
                                string originalprice = Ctrl_D_OriginalPrice.ShowText;
                                if (string.IsNullOrWhiteSpace(originalprice))
                                {
                                    originalprice = "0";
                                }
                                if (Convert.ToDouble(originalprice) != 0)
                                {
                                    string price = Ctrl_D_Price.ShowText;
                                    if (string.IsNullOrWhiteSpace(price))
                                    {
                                        price = "0";
                                    }

                                    // Both ShowText and the EditText are written, so the stored
                                    // value and the screen stay the same.
                                    Ctrl_D_Discount.ShowText = ((Convert.ToDouble(price) / Convert.ToDouble(originalprice)) * 100).ToString();
                                    ((EditText)Ctrl_D_Discount.CtrlName).Text = Ctrl_D_Discount.ShowText;
                                }
                                else
                                {
                                    Ctrl_D_Discount.ShowText = "100";
                                    ((EditText)Ctrl_D_Discount.CtrlName).Text = Ctrl_D_Discount.ShowText;
                                }
                            }
                        }
                        break;
                    // On the listed bills, when the user edits the production date, the
                    // valid-until date becomes the production date plus the item's item_valid_day
                    // for the chosen unit, e.g. 180 days later. A blank production date is first
                    // set to today. An empty or zero shelf life changes nothing.
                    case "生产日期":    //根据保质期日算出有效期日
                        if (((EditText)_Ctrl.CtrlName).HasFocus)
                        {
                            if (BillName == "入库验收单" || BillName == "批发销售单" || BillName == "采购退货单" || BillName == "批发退货单" || BillName == "采购收货单") //得到表时间
                            {
                                try
                                {
                                    // The item is matched on the goods control's ReturnID and the
                                    // unit on the unit control's ReturnID, both quoted with
                                    // SqlValue.
                                    string dts = "select item_valid_day from t_item_info left join t_item_unit on t_item_info.item_no =t_item_unit.item_no where t_item_info.item_no = '" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' and unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "'";
                                    string cs = FunctionSet.ExecuteScalar(context, dts).ToString();
                                    if (cs != "" && Convert.ToDouble(cs) != 0)
                                    {
                                        if (Ctrl_D_BatchNo_ProductDate.ShowText == "")
                                        {
                                            Ctrl_D_BatchNo_ProductDate.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
                                        }
                                        Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(Ctrl_D_BatchNo_ProductDate.ShowText).AddDays(Convert.ToDouble(cs)).ToString("yyyy-MM-dd");
                                        ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                    }
                                }
                                catch { }
                            }
                        }
                        break;
                    // This is the reverse of the 单价 case: with a non-zero original price, price =
                    // original × discount / 100, e.g. original 10 at discount 90 gives 9. A zero
                    // or blank original price leaves the price untouched, whereas 单价 forces the
                    // discount to 100.
                    case "折扣":
                        if (((EditText)_Ctrl.CtrlName).HasFocus)
                        {
                            if (Ctrl_D_Discount != null && Ctrl_D_Price != null && Ctrl_D_OriginalPrice != null)
                            {
                                string originalprice = Ctrl_D_OriginalPrice.ShowText;
                                if (string.IsNullOrWhiteSpace(originalprice))
                                {
                                    originalprice = "0";
                                }
                                if (Convert.ToDouble(originalprice) != 0)
                                {
                                    string discount = Ctrl_D_Discount.ShowText;
                                    if (string.IsNullOrWhiteSpace(discount))
                                    {
                                        discount = "0";
                                    }
                                    Ctrl_D_Price.ShowText = ((Convert.ToDouble(originalprice) * (Convert.ToDouble(discount))) / 100).ToString();
                                    ((EditText)Ctrl_D_Price.CtrlName).Text = Ctrl_D_Price.ShowText;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 下拉框发生变化(专属单据)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsMasterCtrl">是否是主表控件</param>
        /// <param name="_Ctrl">当前控件编辑属性</param>
        /// <param name="M_Ctrl">主表控件表</param>
        /// <param name="D_Ctrl">子表控件表</param>
        public void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {
            // Each of these master fields asks for a fresh bill number. NowBillCode returns at
            // once for bills that are not new, so editing a saved bill keeps its number.
            switch (_Ctrl.ColumnType)
            {
                case "单据日期":
                case "仓库":
                case "单据类型":
                case "业务员":
                case "部门":
                    NowBillCode();      //重新读取单据号
                    break;
                // A unit change reprices the detail line, but only while the "默认单位" setting's
                // IsBill is "√".
                case "单位":

                    DataRow DRow = FunctionSet.Open_Bill("默认单位");

                    if (DRow != null && DRow["IsBill"].ToString() == "√")
                    {
                        // The flag on the shared "默认单位" setting row is cleared while pricing runs,
                        // so that control changes raised inside this block do not re-enter it. It
                        // is set back at the end, and by the catch when an exception is thrown in
                        // between.
                        DRow["IsBill"] = "";   //确保程序只运行一次
                        try
                        {
                            // When both a client and a supplier control exist, the supplier wins
                            // because it is assigned second. In the same way, the detail stock
                            // overrides the bill stock.
                            CtrlMessage Ctrl_Supplier_Client = null;
                            if (Ctrl_Bill_Client != null)
                            {
                                Ctrl_Supplier_Client = Ctrl_Bill_Client;
                            }
                            if (Ctrl_Bill_Supplier != null)
                            {
                                Ctrl_Supplier_Client = Ctrl_Bill_Supplier;
                            }

                            CtrlMessage Ctrl_Stock = null;
                            if (Ctrl_Bill_Stock != null)
                            {
                                Ctrl_Stock = Ctrl_Bill_Stock;
                            }
                            if (Ctrl_D_Stock != null)
                            {
                                Ctrl_Stock = Ctrl_D_Stock;
                            }
                            // The unit rate starts at 1, is replaced by the selected unit row's
                            // URate, and is then replaced by the rate control's text when that
                            // control exists. A blank or 0 rate falls back to 1, e.g. a rate text
                            // of "0" is priced as 1.
                            object UnitRate = "1";
                            if (Ctrl_D_UnitName.Ctrl_SelectDataRow != null)
                            {
                                UnitRate = Ctrl_D_UnitName.Ctrl_SelectDataRow["URate"];
                            }

                            if (Ctrl_D_UnitRate != null)  //是否有转换率
                            {
                                UnitRate = Ctrl_D_UnitRate.ShowText;
                                if (string.IsNullOrWhiteSpace(UnitRate.ToString()))
                                {
                                    UnitRate = "1";
                                }
                            }
                            if (Convert.ToDouble(UnitRate) == 0)
                            {
                                UnitRate = "1";
                            }
                            // The price from before repricing is kept so it can be put back.
                            // PriceFollow gets the price control's ComBoxDataTable by ref, and
                            // ReadPrice gets the price, stock and discount controls by ref, so any
                            // of these may change.
                            string ShowPrice = Ctrl_D_Price.ShowText;
                            // The goods id comes from SelectRow through D_GoodsID_ColumnName,
                            // together with the unit's id, text and numeric rate worked out above.
                            SelectUtils.PriceFollow(context, ref Ctrl_D_Price.ComBoxDataTable, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Supplier_Client, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_D_UnitName.ReturnID, Ctrl_D_UnitName.ShowText, Convert.ToDouble(UnitRate), Ctrl_Stock, false);
                            SelectUtils.ReadPrice(context, BillName, Ctrl_Supplier_Client, Ctrl_Bill_PricePlan, "", ref Ctrl_D_Price, ref Ctrl_Stock, ref Ctrl_D_Discount);
                            string ShowDPrice = Ctrl_D_Price.ShowText;
                            if (string.IsNullOrWhiteSpace(ShowDPrice))
                            {
                                ShowDPrice = "0";
                            }
                            // If the new unit gives no price, for example 12.5 before and 0 after,
                            // the line keeps 12.5 and the control is redrawn with it.
                            if (Convert.ToDouble(ShowDPrice) == 0) //如果是0则取上个单位的价格
                            {
                                Ctrl_D_Price.ShowText = ShowPrice;
                                FunUtils.SetControlText(context, ref Ctrl_D_Price);
                            }
                            DRow["IsBill"] = "√";   //确保其它产生改变时还会触发改方法
                        }
                        catch { DRow["IsBill"] = "√"; }
                    }

                    break;
            }
        }



        /// <summary>
        /// 当控件都加载完之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Ctrl">主表控件</param>
        /// <param name="D_Ctrl">从表控件</param>
        /// <param name="SelectRow">选择的当前行</param>
        public void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow)
        {
            // This is the same shelf-life fill as in ComBoxText_Change, run after the controls are
            // filled and without a focus check. Its bill list includes 仓库调拨单 and omits 采购收货单, so
            // the two lists are not the same.
            if (BillName == "入库验收单" || BillName == "批发销售单" || BillName == "采购退货单" || BillName == "批发退货单" || BillName == "仓库调拨单")
            {
                try
                {
                    string dts = "select item_valid_day from t_item_info left join t_item_unit on t_item_info.item_no =t_item_unit.item_no where t_item_info.item_no = '" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' and unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "'";
                    string cs = FunctionSet.ExecuteScalar(context, dts).ToString();
                    if (cs != "" && Convert.ToDouble(cs) != 0)
                    {
                        if (Ctrl_D_BatchNo_ProductDate.ShowText == "")
                        {
                            Ctrl_D_BatchNo_ProductDate.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                        Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(Ctrl_D_BatchNo_ProductDate.ShowText).AddDays(Convert.ToDouble(cs)).ToString("yyyy-MM-dd");
                        ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                    }
                }
                catch { }
            }
            if (Ctrl_D_Price != null)
            {
                Ctrl_D_Price.ShowText = string.Format("{0:F6}", Ctrl_D_Price.ShowText);
            }
            // A blank original price is first copied from the price, then passed to FunUtils.Round
            // with 2 digits and written back as text.
            if (Ctrl_D_OriginalPrice != null)
            {
                if (Ctrl_D_Price != null)
                {
                    if (string.IsNullOrWhiteSpace(Ctrl_D_OriginalPrice.ShowText))
                    {
                        Ctrl_D_OriginalPrice.ShowText = Ctrl_D_Price.ShowText;
                    }
                }
                Ctrl_D_OriginalPrice.ShowText = FunUtils.Round(Convert.ToDouble(Ctrl_D_OriginalPrice.ShowText), 2).ToString();
            }
            // On 批发销售单 the detail Obj1 field is passed through the same two-digit FunUtils.Round.
            if (BillName == "批发销售单")
            {
                if (Ctrl_D_Obj1 != null)
                {
                    Ctrl_D_Obj1.ShowText = FunUtils.Round(Convert.ToDouble(Ctrl_D_Obj1.ShowText), 2).ToString();
                }
            }
            // The cost price prefers the cost_price from t_branch_stock for the item. When that
            // query gives null or a cost of 0, the selected row's in_price is used instead. The
            // scalar query runs twice, once to test for null and once to read the value.
            if (Ctrl_D_CostPrice != null)
            {
                if (SelectRow != null)
                {
                    string cost_price_sql = "";
                    cost_price_sql = "select isnull(cost_price,0.000000)  from t_branch_stock where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "'";
                    if (FunctionSet.ExecuteScalar(context, cost_price_sql) != null)
                    {
                        string cost_price = FunctionSet.ExecuteScalar(context, cost_price_sql).ToString();
                        if (Convert.ToDouble(cost_price) != 0)
                        {
                            Ctrl_D_CostPrice.ShowText = cost_price;
                        }
                        else
                        {
                            Ctrl_D_CostPrice.ShowText = SelectRow["in_price"].ToString();
                        }
                    }
                    else
                    {
                        Ctrl_D_CostPrice.ShowText = SelectRow["in_price"].ToString();
                    }
                }
            }
            // With "默认单位" on, the default unit replaces the current one. Purchase bills take the
            // unit row flagged is_cg='1', and wholesale bills take the row flagged is_pf='1'.
            // Three scalar queries fill the unit id, its display text and its pack rate, in that
            // order.
            DataRow DRow = FunctionSet.Open_Bill("默认单位");
            if (DRow != null && DRow["IsBill"].ToString() == "√")
            {
                string unitRow_unit_type = "";
                string unitRow_item_unit_no = "";
                string unitRow_item_unit = "";
                try
                {
                    if (BillName == "采购订货单" || BillName == "入库验收单" || BillName == "采购退货单")
                    {
                        // Both the purchase branch and the wholesale branch run only when
                        // SelectRow's is_cg column is not DBNull. Any exception, such as no
                        // matching unit row, is swallowed, possibly after one or two of the three
                        // fields are already set.
                        if (SelectRow["is_cg"] != DBNull.Value)
                        {
                            unitRow_unit_type = "select unit_type from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_cg='1'";
                            Ctrl_D_UnitName.ReturnID = FunctionSet.ExecuteScalar(context, unitRow_unit_type).ToString();
                            unitRow_item_unit_no = "select item_unit_no from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_cg='1'";
                            Ctrl_D_UnitName.ShowText = FunctionSet.ExecuteScalar(context, unitRow_item_unit_no).ToString();
                            unitRow_item_unit = "select item_pack from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_cg='1'";
                            Ctrl_D_UnitRate.ShowText = FunctionSet.ExecuteScalar(context, unitRow_item_unit).ToString();
                        }
                    }
                    else if (BillName == "批发订货单" || BillName == "批发销售单" || BillName == "批发退货单")
                    {
                        if (SelectRow["is_cg"] != DBNull.Value)
                        {
                            unitRow_unit_type = "select unit_type from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_pf='1'";
                            Ctrl_D_UnitName.ReturnID = FunctionSet.ExecuteScalar(context, unitRow_unit_type).ToString();
                            unitRow_item_unit_no = "select item_unit_no from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_pf='1'";
                            Ctrl_D_UnitName.ShowText = FunctionSet.ExecuteScalar(context, unitRow_item_unit_no).ToString();
                            unitRow_item_unit = "select item_pack from t_item_unit where item_no='" + SqlValue(SelectRow["item_no"].ToString()) + "' and is_pf='1'";
                            Ctrl_D_UnitRate.ShowText = FunctionSet.ExecuteScalar(context, unitRow_item_unit).ToString();
                        }
                    }
                }
                catch { }
            }
            // With "可扫称重码" on, the weighed barcode held in Version_Diff_Class.pos_fresh_Barocde is
            // split into quantity, price and total for the selected goods. The layout is chosen by
            // the scale_barcode_case parameter.
            DataRow DRow1 = FunctionSet.Open_Bill("可扫称重码");
            if (DRow1 != null && DRow1["IsBill"].ToString() == "√")
            {
                bool ok_scan = false;
                // The goods are matched by item number, sub number or barcode, all compared with
                // the same ReturnID.
                string scan_sql = "select item_SaleMode from t_item_info where item_no='" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' or \titem_subno='" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' or\titem_barcode='" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "'";
                // The weighed-barcode split only runs for goods whose item_SaleMode is "2". The
                // item is matched by item number, sub number or barcode; no match is not "2".
                if (Convert.ToString(FunctionSet.ExecuteScalar(context, scan_sql)).Trim() == "2")
                {
                    ok_scan = true;
                }
                if (ok_scan)
                {
                    double quo_1 = 1;     //做除法用的数
                    double quo_2 = 1;
                    double quo_3 = 1;
                    double Qua = 0;
                    double Pri = 0;
                    double Tot = 0;
                    // Every case reads five characters from index 7, so the barcode needs at least
                    // 12 characters. Cases 3 and 4 also read index 12 and need at least 17.
                    if (!string.IsNullOrWhiteSpace(Version_Diff_Class.pos_fresh_Barocde))
                    {
                        string scaleCase_str = "select param_data from t_sys_param where param_id ='scale_barcode_case'";
                        object scaleCase_obj = FunctionSet.ExecuteScalar(context, scaleCase_str);
                        if (scaleCase_obj != null)
                        {
                            scaleCase_obj = scaleCase_obj.ToString();
                        }
                        // A missing setting (null scalar) reads as "" and takes the default case.
                        switch (Convert.ToString(scaleCase_obj))
                        {
                            // In case 2 the five digits are a weight in thousandths, e.g. "01250"
                            // gives a quantity of 1.25. The price stays as the control's price.
                            case "2":
                                quo_1 = 1000;
                                Qua = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / quo_1;
                                Pri = Convert.ToDouble(Ctrl_D_Price.ShowText);
                                // When Version_Diff_Class.sbra is false, each case discards the
                                // decoded figures for the line: the total becomes 0 and the
                                // quantity 1, and only Pri is kept.
                                if (!Version_Diff_Class.sbra)
                                {
                                    Tot = 0;
                                    Qua = 1;
                                }
                                break;
                            // In case 1 the five digits are the total in hundredths, and quantity
                            // = total / price rounded to three places. For example, "01250" with a
                            // price of 2.50 gives a total of 12.5 and a quantity of 5.
                            case "1":
                                quo_2 = 100;
                                Tot = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / quo_2;
                                Pri = FunUtils.Round(Convert.ToDouble(Ctrl_D_Price.ShowText), 2);
                                Qua = Tot / Pri;
                                Qua = FunUtils.Round(Qua, 3);
                                if (!Version_Diff_Class.sbra)
                                {
                                    Tot = 0;
                                    Qua = 1;
                                }
                                break;
                            case "3":
                                quo_1 = 100;
                                quo_2 = 100;
                                // Case "3": chars 7..11 are the quantity in hundredths and chars
                                // 12..16 the total in hundredths. This needs a barcode of at least
                                // 17 characters. Pri is the total divided by the quantity.
                                Qua = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / quo_1;
                                Tot = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(12, 5).Trim()) / quo_2;
                                if (Qua != 0) Pri = Tot / Qua;
                                if (!Version_Diff_Class.sbra)
                                {
                                    Tot = 0;
                                    Qua = 1;
                                }
                                break;
                            // In case 4, characters 12..16 are the quantity and characters 7..11
                            // the price, both in hundredths. For example, a price part of "00350"
                            // and a quantity part of "00200" give a price of 3.5 and a quantity of
                            // 2.
                            case "4":
                                quo_1 = 100;
                                quo_3 = 100;
                                Qua = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(12, 5).Trim()) / quo_1;
                                Pri = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / quo_3;
                                if (!Version_Diff_Class.sbra)
                                {
                                    Tot = 0;
                                    Qua = 1;
                                }
                                break;
                            // Any other value, or a missing setting, decodes exactly like case 1.
                            default:
                                quo_2 = 100;
                                Tot = Convert.ToDouble(Version_Diff_Class.pos_fresh_Barocde.Substring(7, 5).Trim()) / quo_2;
                                Pri = FunUtils.Round(Convert.ToDouble(Ctrl_D_Price.ShowText), 2);
                                Qua = Tot / Pri;
                                Qua = FunUtils.Round(Qua, 3);
                                if (!Version_Diff_Class.sbra)
                                {
                                    Tot = 0;
                                    Qua = 1;
                                }
                                break;
                        }
                        // Both branches store Pri as the price. They differ only in that a zero
                        // quantity becomes 1 when a total was decoded. The quantity control then
                        // receives Qua.
                        if (Ctrl_D_Price != null)
                        {
                            if (Tot == 0)
                            {
                                Ctrl_D_Price.ShowText = Pri.ToString();
                            }
                            else
                            {
                                if (Qua == 0)
                                {
                                    Qua = 1;
                                }
                                Ctrl_D_Price.ShowText = Pri.ToString();
                            }
                        }
                        if (Ctrl_D_GoodsNumber != null)
                        {
                            Ctrl_D_GoodsNumber.ShowText = Qua.ToString();
                        }
                    }
                }
            }
            // On 其它出入库 the original price is always overwritten with the price. Math.Round with
            // two digits uses its default midpoint rule, round-half-to-even.
            if (BillName == "其它出入库")
            {
                if (Ctrl_D_OriginalPrice != null)
                {
                    if (Ctrl_D_Price != null)
                    {
                        Ctrl_D_OriginalPrice.ShowText = Math.Round(Convert.ToDouble(Ctrl_D_Price.ShowText), 2).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 重新读取单据号
        /// </summary>
        private void NowBillCode()
        {
            // Does nothing when there is no bill-number control or when an existing bill is being
            // edited, so a saved bill's number is never replaced here.
            if (Ctrl_Bill_Number != null)
            {
                if (!IsNewBill)
                {
                    return;
                }
                string emp_id = "";
                string dept_id = "";
                string company_id = "";
                string stock_id = "";

                string bill_date = "";

                if (Ctrl_Bill_Emp != null)
                {
                    emp_id = Ctrl_Bill_Emp.ReturnID;
                }
                if (Ctrl_Bill_Dept != null)
                {
                    dept_id = Ctrl_Bill_Dept.ReturnID;
                }
                // The supplier id takes precedence, and the client id is used only when there is
                // no supplier control. A missing control leaves its part as an empty string.
                if (Ctrl_Bill_Supplier != null)
                {
                    company_id = Ctrl_Bill_Supplier.ReturnID;
                }
                else if (Ctrl_Bill_Client != null)
                {
                    company_id = Ctrl_Bill_Client.ReturnID;
                }

                if (Ctrl_Bill_Stock != null)
                {
                    stock_id = Ctrl_Bill_Stock.ReturnID;
                }
                if (Ctrl_Bill_DateTime != null)
                {
                    bill_date = Ctrl_Bill_DateTime.ShowText;
                }


                // NewOrderNo receives the bill type, the number column and the table names, plus
                // the employee, department, company, store and date gathered above. The EditText
                // is written only when it differs, so an unchanged number raises no extra text
                // change.
                Ctrl_Bill_Number.ShowText = XH_Bill.User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, emp_id, dept_id, company_id, stock_id, bill_date);
                if (((EditText)Ctrl_Bill_Number.CtrlName).Text != Ctrl_Bill_Number.ShowText)
                {
                    ((EditText)Ctrl_Bill_Number.CtrlName).Text = Ctrl_Bill_Number.ShowText;
                }

            }
        }

        /// <summary>
        /// 切换单据之后设置主表控件是否可编辑
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_CtrlList">主表控件表</param>
        /// <param name="MRow">单据主表当前行</param>
        public void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow)
        {
            // Locks the six master column types listed below after another bill is switched to.
            // ClearValue(true) unlocks exactly these six, so a type added here needs adding there
            // too.
            foreach (CtrlMessage Ctrl in M_CtrlList)
            {
                string CtrlColumnType = Ctrl.ColumnType;
                switch (CtrlColumnType)
                {
                    case "客户":
                    case "供应商":
                    case "仓库":
                    case "调拨仓库":
                    case "单据类型":
                    case "单据日期":
                        // A foreach variable cannot be passed by ref, so a local copy is passed
                        // instead; it refers to the same control object.
                        CtrlMessage ctrl = Ctrl;
                        FunUtils.SetControlReadOnly(ref ctrl, true);
                        break;
                }
            }
        }



        /// <summary>
        /// 切换单据之后设置从表控件是否可编辑
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="D_CtrlList">从表控件表</param> 
        public void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow)
        {
            // Locks the eight detail column types listed below. ClearValue(false) unlocks the same
            // eight, so the two lists must match.
            foreach (CtrlMessage Ctrl in D_CtrlList)
            {
                string CtrlColumnType = Ctrl.ColumnType;
                switch (CtrlColumnType)
                {
                    case "仓库":
                    case "调拨仓库":
                    case "从表仓库":
                    case "从表调拨仓库":
                    case "单位":
                    case "中单位":
                    case "批号":
                    case "查询":
                        CtrlMessage ctrl = Ctrl;
                        FunUtils.SetControlReadOnly(ref ctrl, true);
                        break;
                }
            }
        }


        /// <summary>
        /// 清除值之前
        /// </summary>
        /// <param name="IsMater"></param>
        protected override void ClearValue(bool IsMater)
        {
            // Clearing the master side also empties the shared stock-count code and transfer-store
            // id, but not StoreID. It then unlocks the controls that Chnage_Bill_CtrlIsEdit
            // locked.
            if (IsMater)
            {
                Version_Diff_Class.PD_BillCode = "";
                Version_Diff_Class.OutInStoreID = "";

                foreach (CtrlMessage Ctrl in M_CtrlList)
                {
                    string CtrlColumnType = Ctrl.ColumnType;
                    switch (CtrlColumnType)
                    {
                        case "客户":
                        case "供应商":
                        case "仓库":
                        case "调拨仓库":
                        case "单据类型":
                        case "单据日期":
                            CtrlMessage ctrl = Ctrl;
                            FunUtils.SetControlReadOnly(ref ctrl, false);
                            break;
                    }
                }

            }
            else
            {
                // Clearing the detail side unlocks the detail types that
                // Change_GoosDetail_CtrlIsEdit locked.
                foreach (CtrlMessage Ctrl in D_CtrlList)
                {
                    string CtrlColumnType = Ctrl.ColumnType;
                    switch (CtrlColumnType)
                    {
                        case "仓库":
                        case "调拨仓库":
                        case "从表仓库":
                        case "从表调拨仓库":
                        case "单位":
                        case "中单位":
                        case "批号":
                        case "查询":
                            CtrlMessage ctrl = Ctrl;
                            FunUtils.SetControlReadOnly(ref ctrl, false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 添加商品行之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsRun">是否执行剩下的方法</param>
        public void AddGoodsList_Before(Context context, ref bool IsRun, DataRow Select_GoodsRow, DataRow Old_ChangeRow = null, int Old_Index = -1)
        {

        }
        /// <summary>
        /// 新增公式添加记录行之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名</param>
        /// <param name="AddRow">新增的主表行记录</param>
        /// <param name="NewRow">新增的从表行记录</param>
        public void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {
        }

        /// <summary>
        /// 新增公式新增记录行之后
        /// </summary>  
        /// <param name="context"></param>
        /// <param name="BillName">单据名</param>
        /// <param name="AddRow">新增的主表行记录</param>
        /// <param name="NewRow">新增的从表行记录</param>
        public void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {
            // After the add formula creates a row, sale_price is refreshed from the t_item_unit
            // price of the unit currently selected. 盘点录入单, 批发销售单 and tables without a sale_price
            // column are skipped, and when no unit row matches the value is left as it was.
            if (AddRow != null)
            {
                if (BillName != "盘点录入单")
                {
                    string s_sql = "";
                    if (AddRow.Table.Columns.Contains("sale_price"))
                    {
                        if (BillName != "批发销售单")
                        {
                            if (Ctrl_D_UnitName != null)
                            {
                                // item_no is trimmed on both sides of the comparison: in C# before
                                // quoting, and with rtrim in SQL.
                                s_sql = "select  item_sale_price from t_item_unit " + System.Environment.NewLine +
                                                    "where unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "' and rtrim(item_no)='" + SqlValue(AddRow["item_no"].ToString().Trim()) + "'";
                                DataTable s_dt = FunctionSet.ExecuteFill(context, s_sql);
                                if (s_dt != null && s_dt.Rows.Count > 0)
                                {
                                    AddRow["sale_price"] = s_dt.Rows[0]["item_sale_price"].ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 修改公式修改记录行之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名</param>
        /// <param name="UpdateRow">当前修改的行记录</param>
        /// <param name="AddRow">新增的行记录</param>
        public void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow)
        {
        }
        /// <summary>
        /// 修改公式修改记录行之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名</param>
        /// <param name="UpdateRow">当前修改的行记录</param>
        public void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow)
        { 
            // This is the same lookup as the add hook, applied to the edited row; when changing
            // either hook, keep the two in step.
            if (UpdateRow != null)
            { 
                if (BillName != "盘点录入单")
                {
                    string s_sql = "";
                    if (UpdateRow.Table.Columns.Contains("sale_price"))
                    {
                        if (BillName != "批发销售单")
                        {
                            if (Ctrl_D_UnitName != null)
                            {
                                s_sql = "select  item_sale_price from t_item_unit " + System.Environment.NewLine +
                                                    "where unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "' and rtrim(item_no)='" + SqlValue(UpdateRow["item_no"].ToString().Trim()) + "'";
                                DataTable s_dt = FunctionSet.ExecuteFill(context, s_sql);
                                if (s_dt != null && s_dt.Rows.Count > 0)
                                {
                                    UpdateRow["sale_price"] = s_dt.Rows[0]["item_sale_price"].ToString();
                                }
                            }
                        }
                    }
                }

            }


        }

        /// <summary>
        /// 添加商品行数之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="D_DataTable">从表单据行表</param>
        /// <param name="_Table">数据集</param>
        public void AddGoodsList_Last(Context context, bool IsAdd, DataRow D_NewRow)
        {
            FunUtils.SumTableColumn(D_DataTable, "sale_amt");
        }

    

        /// <summary>
        /// The submenu ids are groupId + 1 = 2 and groupId + 2 = 3, which are the item ids
        /// OnOptionsItemSelected matches. Changing groupId would break that match.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            int groupId = 1;
            menu.AddSubMenu(groupId, groupId + 1, 0, "【新增货商档案】");
            menu.AddSubMenu(groupId, groupId + 2, 0, "【新增客户档案】").SetIcon(Resource.Drawable.SelectGoods);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Both items open Message_ADD_Activity in add mode with an empty ID_Value; they
                // differ only in the Add_Name passed.
                case 2:
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutString("Add_Name", "新增货商档案");
                        bundle.PutBoolean("IsAdd", true);
                        bundle.PutString("ID_Value", "");
                        Intent intent = new Intent(this, typeof(XH_Message.Message_ADD_Activity));
                        //传发过去
                        intent.PutExtras(bundle);
                        StartActivity(intent);
                        break;
                    }
                case 3:
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutString("Add_Name", "新增客户档案");
                        bundle.PutBoolean("IsAdd", true);
                        bundle.PutString("ID_Value", "");
                        Intent intent = new Intent(this, typeof(XH_Message.Message_ADD_Activity));
                        //传发过去
                        intent.PutExtras(bundle);
                        StartActivity(intent);
                        break;
                    }
            }
            // Returns false for every item, including the two handled above, and
            // base.OnOptionsItemSelected is never called.
            return false;
        }




        //编辑From选择字段时添加商品
        protected override string AddGoodsList(Context context, DataRow Old_ChangeRow = null, int Old_Index = -1, bool IsClearGoodsCtrl = true, string Old_PDA_RowNum = "")
        {
            // Before a detail line is added, the bill category decides the check. Purchase
            // categories set the amount column and go ahead. Sales categories build a warning text
            // from price floors. Any other category goes ahead at once.
            bool isBeforeSelect = false;
            string message = "";
            switch (FentaRix.Global_Variables.FunctionSet.BillNameValue(BillName))
            {
                case "采购订单":
                case "采购入库":
                case "采购退货":
                    isBeforeSelect = true;
                    // With "无权查看单价(采购类)" on, S_AmountColumn is emptied; otherwise it is set to
                    // sub_amt. Without that settings row it is left as it is.
                    DataRow DRow = FentaRix.Global_Variables.FunctionSet.Open_Bill("无权查看单价(采购类)");
                    if (DRow != null)
                    {
                        if (DRow["IsBill"].ToString() == "√")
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
                    // Only the parameters present in t_sys_param are looped over. Each check fires
                    // only when its param_data is 2, and several checks can add to the same
                    // message.
                    string cishusql = "select param_data,param_id from t_sys_param  WHERE  param_id='lower_price_sale' or param_id='lower_costprice_sale' or param_id='sheet_pf_lower_price'"; //存在的参数值                     
                    DataTable cishu_dt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, cishusql);
                    for (int j = 0; j < cishu_dt.Rows.Count; j++)//切换配置参数值
                    {
                        string param_id = cishu_dt.Rows[j]["param_id"].ToString();
                        switch (param_id)
                        {
                            // Warns when the price is at or below the item_in_price for the
                            // current unit. A missing row counts as 0, and any conversion error
                            // skips the check.
                            case "lower_price_sale":
                                object item_in_price;
                                string in_pricesql = "select item_in_price from t_item_unit where item_no='" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' and unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "'" ;
                                try
                                {
                                    item_in_price = FunctionSet.ExecuteScalar(context, in_pricesql);
                                    if (item_in_price == null) {item_in_price = 0; }
                                    if (Convert.ToDouble(cishu_dt.Rows[j]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(item_in_price))//单价低于小于或等于进价 
                                    {
                                        message += " 单价低于或等于档案进价;";
                                    }
                                }
                                catch { }
                                break;
                            // fz_cost_price is the branch cost times the unit's pack, e.g. a cost
                            // of 2.5 with a pack of 12 gives 30, so a price of 28 for that unit
                            // warns. Rows whose unit_type is "0" compare against the plain
                            // cost_price instead. An empty result throws on Rows[0] and is caught,
                            // so no warning is added.
                            case "lower_costprice_sale":
                                string cost_pricesql = "select cost_price*iu.item_pack fz_cost_price,cost_price,iu.unit_type,iu.item_no,branch_no  from t_branch_stock bs left join " +
                                    "(select unit_type,item_no,item_pack from t_item_unit  where unit_type = '" + SqlValue(Ctrl_D_UnitName.ReturnID) + "') iu on bs.item_no = iu.item_no   where branch_no = '" + SqlValue(Ctrl_Bill_Stock.ReturnID) + "'  " +
                                    "and iu.item_no = '" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "'   ";  //取仓库成本SQL
                                DataTable cost_pricedt = new DataTable();
                                try
                                {
                                    cost_pricedt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, cost_pricesql);
                                    if (cost_pricedt.Rows[0]["unit_type"].ToString() != "0")
                                    {
                                        if (cost_pricedt.Rows[0]["fz_cost_price"] == null) { cost_pricedt.Rows[0]["fz_cost_price"] = 0; }
                                        if (Convert.ToDouble(cishu_dt.Rows[j]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(cost_pricedt.Rows[0]["fz_cost_price"]) )//单价低于小于或等于进价 
                                        {
                                            message += " 单价低于档案成本价;";
                                        }
                                    }
                                    else if (cost_pricedt.Rows[0]["unit_type"].ToString() == "0")
                                    {
                                        if (cost_pricedt.Rows[0]["cost_price"] == null) { cost_pricedt.Rows[0]["cost_price"] = 0; }
                                        if (Convert.ToDouble(cishu_dt.Rows[j]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) <= Convert.ToDouble(cost_pricedt.Rows[0]["cost_price"]))//单价低于小于或等于进价 
                                        {
                                            message += " 单价低于档案成本价;";
                                        }
                                    }
                                }
                                catch { }
                                break;
                            // Has the same shape as the cost check, but compares against
                            // pos_lower_price times item_pack using a strict less-than, so a price
                            // equal to the floor passes.
                            case "sheet_pf_lower_price":
                                string pos_lower_pricesql = "select pos_lower_price*item_pack fz_pos_lower_price,pos_lower_price,unit_type from t_item_info left join t_item_unit on t_item_unit.item_no=t_item_info.item_no " +
                                    "where t_item_info.item_no='" + SqlValue(Ctrl_D_GoodsName.ReturnID) + "' and unit_type='" + SqlValue(Ctrl_D_UnitName.ReturnID) + "'"; //档案售价SQL
                                DataTable pos_lower_pricedt = new DataTable();
                                try
                                {
                                    pos_lower_pricedt = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, pos_lower_pricesql);
                                    if (pos_lower_pricedt.Rows[0]["unit_type"].ToString() != "0")
                                    {
                                        if (pos_lower_pricedt.Rows[0]["fz_pos_lower_price"] == null) { pos_lower_pricedt.Rows[0]["fz_pos_lower_price"] = 0; }
                                        if (Convert.ToDouble(cishu_dt.Rows[j]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) < Convert.ToDouble(pos_lower_pricedt.Rows[0]["fz_pos_lower_price"]) )//单价低于小于进价 
                                        {
                                            message += " 单价低于档案最低售价;";
                                        }
                                    }
                                    else if (pos_lower_pricedt.Rows[0]["unit_type"].ToString() == "0")
                                    {
                                        if (pos_lower_pricedt.Rows[0]["pos_lower_price"] == null) { pos_lower_pricedt.Rows[0]["pos_lower_price"] = 0; }
                                        if (Convert.ToDouble(cishu_dt.Rows[j]["param_data"]) == 2 && Convert.ToDouble(Ctrl_D_Price.ShowText) < Convert.ToDouble(pos_lower_pricedt.Rows[0]["pos_lower_price"]))//单价低于小于进价 
                                        {
                                            message += " 单价低于档案最低售价;";
                                        }
                                    }
                                }
                                catch { }
                                break;
                        }
                    }//切换配置参数值
                    break;                    
                default:
                    isBeforeSelect = true;
                    break;
            }
            #region 下单时强制让出货价大于或等于档案进价、成本价、门店售价，每个价格是否生效受参数影响
            // The warning is shown only when the price also differs from the original price. A
            // line at its original price is added without asking, even when it is below a floor.
            if (message != "" && Convert.ToDouble(Ctrl_D_Price.ShowText) != Convert.ToDouble(Ctrl_D_OriginalPrice.ShowText))
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // The dialog runs on the UI thread, and this method does not wait for it: it
                    // returns "" at once. The line is added later, only if 确定 is tapped, by
                    // calling the base method with the clear flag set.
                    User_Dialog Dialog = new User_Dialog(context, Resource.Style.MyDialog);
                    Dialog.SetMessage("商品[" + message + "]，是否继续？");
                    Dialog.SetButton1("确定",
                    (s, t) =>
                    {
                        base.AddGoodsList(context, Old_ChangeRow, Old_Index, true); //IsGoodsClear为单据明细清空
                        return;
                    });
                    Dialog.SetButton2("取消",
                    (s, t) =>
                    {
                        return;
                    });
                    Dialog.Show();
                    isBeforeSelect = false;
                    return;
                });
            }
            else
            {
                isBeforeSelect = true;
            }
            #endregion
            // Every path that goes ahead passes true as the clear flag, whatever IsClearGoodsCtrl
            // holds, and Old_PDA_RowNum is not passed on.
            if (isBeforeSelect)
            {
                return base.AddGoodsList(context, Old_ChangeRow, Old_Index, true);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 是否执行单据检查权限
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public bool IsBill_Check_Jurisdiction(Context context, string BillName)
        {
            // Only 批发销售单 and 批发退货单 ask for the permission check; every other bill answers false.
            if (BillName == "批发销售单" || BillName == "批发退货单")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 选择条码之前判断
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsBarCode">是否是条码</param>
        /// <param name="_Value">扫描值</param>
        /// <param name="ErrorStr">输出不可扫的错误</param>
        /// <returns></returns>
        public bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr)
        {
            // Both duplicate checks run only on 批发销售单 and compare the scanned value with the
            // barcode column of every detail row.
            bool result = true;
            if (BillName == "批发销售单")
            {
                // The "(中断)" setting throws on the first match, which ends the method before the
                // "(仅提示)" check runs.
                DataRow DRow = FunctionSet.Open_Bill("销售单扫码重复提示(中断)");
                if (DRow != null && DRow["IsBill"].ToString() == "√")
                {
                    if (D_DataTable.Columns.Contains("barcode"))
                    {
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            if (D_DataTable.Rows[i]["barcode"].ToString() == _Value)
                            {
                                throw new Exception("商品已存在");
                            }
                        }
                    }
                }
                // The "(仅提示)" setting shows a message for each matching row and still lets the
                // method return true.
                DRow = FunctionSet.Open_Bill("销售单扫码重复提示(仅提示)");
                if (DRow != null && DRow["IsBill"].ToString() == "√")
                {
                    if (D_DataTable.Columns.Contains("barcode"))
                    {
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            if (D_DataTable.Rows[i]["barcode"].ToString() == _Value)
                            {
                                FunctionSet.MessgeError(context, null, "商品已存在", "提示");
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 数量点击
        /// </summary>
        /// <param name="context"></param>
        public void GoodsNumber_Lable_OnClick(Context context)
        {

        }

        /// <summary>
        /// 批号选择之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrCtrl">数据源控件</param>
        public void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index)
        {

        }

        /// <summary>
        /// 编辑模式下选择或则未选择从表行之后填充控件值之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ChangeRow">选择的从表行</param> 
        public void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow)
        {

        }
        /// <summary>
        /// Always returns true, whatever the control.
        /// </summary>
        public bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl)
        {
            return true;
        }
        /// <summary>
        /// 是否光标定位
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsDef"></param>
        public void GoToCurrsor(Context context, ref bool IsDef)
        {

        }
        /// <summary>
        /// 按下返回键转跳之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="bundle1"></param>
        public bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1)
        {
            // Always returns true, and bundle1 is left as it was passed in.
            return true;
        }
        /// <summary>
        /// 单据临时保存之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        public void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew)
        {

        }
        /// <summary>
        /// 离线单据保存之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MarkID">单据ID</param>
        /// <param name="_MTable">主表</param>
        /// <param name="_DTable">从表</param>
        public void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable)
        {

        }
        /// <summary>
        /// 离线单据保存之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MarkID">单据ID</param>
        /// <param name="_MTable">主表</param>
        /// <param name="_DTable">从表</param>
        public void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable)
        {

        }
        /// <summary>
        /// 删除从表数据行之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="OrderDetail_CtrlList">从表字段控件集</param>
        /// <param name="currence">当前行</param>
        public void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow)
        {

        }
        /// <summary>
        /// 暂存单据删除之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        /// <param name="IsNew"></param>
        public void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew)
        {

        }
        /// <summary>
        /// 保存或生成单据点击之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        public void Save_SetIng_Last(Context context, string Bill_Name)
        {

        }
        /// <summary>
        /// 修改从表数据之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public void Change_GoodsRow_Last(Context context, string BillName)
        {

        }
        /// <summary>
        /// 多选模式添加从表记录之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        public void Multi_AddGoodsRow_Last(Context context, string BillName)
        {

        }
        /// <summary>
        /// 设置右键菜单选项值
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Right_Layout">布局集</param>
        public void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout)
        {

        }
        /// <summary>
        /// 控件绑定选择值之前判断第三方控件是否显示获取
        /// 返回false,获取默认处理:显示等......
        /// 返回true,程序终止默认处理,如需后台处理执行intent
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Ctrl"></param>
        public void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef)
        {

        }

        /// <summary>
        /// 是否蓝牙打印单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsPrint"></param>
        public void IsBluetooth_BillPrint(Context context, string BillName, ref bool IsDefPrint, ref string Btn_Text)
        {

        }
        /// <summary>
        /// 是否显示明细图片
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsPrint"></param>
        public void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage)
        {

        }
        /// <summary>
        /// _Bitmap is left as it was passed in.
        /// </summary>
        public void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Android.Graphics.Bitmap _Bitmap)
        {
        }
        #endregion


        #region 接口没用到的
        /// <summary>
        /// These empty bodies exist only to satisfy the interface.
        /// </summary>
        public void Save_ChangeOnline_Tran_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable)
        {
        }

        public void Edit_IsFocused(Context context, CtrlMessage _Ctrl)
        {
        }
        #endregion
    }

}
