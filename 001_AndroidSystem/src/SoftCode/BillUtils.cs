/*
 * Holds the per-bill rules the bill screens consult: which bills are offered, whether a bill row
 * may be edited, whether batch picking or stock loading applies, and the checks run before a goods
 * line is added. Most methods key on the name returned by FunctionSet.BillNameValue and read
 * switches through FunUtils.ParameterInt or FunctionSet.FunctionRoot. Bill controls arrive as
 * lists of CtrlMessage objects; methods find the ones they need by ColumnType and change their
 * ReturnID and ShowText in place. Several hooks return fixed values or take no action, so callers
 * get the default behaviour from them. Database reads go through FunctionSet.ExecuteScalar and
 * ExecuteFill, with text values escaped by SqlText.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static FentaRix.Global_Variables;
using FentaRix;
using static FentaRix.Struct_Class;

using System.Data;

using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Text;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 单据的判断
    /// </summary>
    class BillUtils
    {
        /// <summary>
        /// Doubles single quotes so a value fits in a quoted SQL literal; null becomes an empty
        /// string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 菜单界面上某些单据能否执行
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <returns>true显示;false不显示</returns>
        public static bool MainFrm_IsShowBill(Android.Content.Context context, string BillName)
        {
            // Every bill is allowed on the menu.
            return true;
        }
        /// <summary>
        /// 界面选单据时,某些单据是否显示
        /// </summary>
        public static bool IsBill_Show(string BillName, bool IsCheck)
        {
            // Bill names are compared after mapping through BillNameValue, so the literals below
            // must match that mapped form rather than the caller's raw name.
            string _BillName = FunctionSet.BillNameValue(BillName);

            //不需要订单功能
            if (FunUtils.ParameterInt("gb_no_pi_return", 0) == 1 && !IsCheck)
            {
                if (_BillName == "采购退货")
                    return false;
            }

            // In the same way, gb_no_order_in set to 1 hides "采购入库" everywhere except audit views.
            if (FunUtils.ParameterInt("gb_no_order_in", 0) == 1 && !IsCheck)
            {
                if (_BillName == "采购入库")
                    return false;
            }

            return true;
        }
        /// <summary>
        /// 检查单据是否处于可编辑状态
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <returns>true禁用编辑;false可以编辑</returns>
        public static bool Check_Bill_State(Android.Content.Context context, DataRow Data_Row, string BillName, string CheckerColumn)
        {
            try
            {
                #region POS单据跳过审核判断
                // POS bills return false at once, so they are always editable whatever the row
                // holds.
                if (FunctionSet.BillNameValue(BillName) == "POS")
                {
                    return false;
                }
                #endregion

                string CheckType = "true";
                // A named checker column is read straight from the row. If the column is missing,
                // the row throws and the catch reports the error and returns false.
                if (!string.IsNullOrWhiteSpace(CheckerColumn))
                {
                    CheckType = Data_Row[CheckerColumn].ToString().Trim();
                }
                else
                {
                    // Without a checker column, the row's shopid decides, and a blank shopid
                    // counts as the current shop. A case-insensitive match with
                    // CommonVariable.ShopID becomes "f" (locked), while any other shop becomes "t"
                    // (editable). For example, ShopID "s01" and row shopid "S01" give "f", so the
                    // method returns true.
                    CheckType = Data_Row["shopid"].ToString().Trim();
                    if (string.IsNullOrWhiteSpace(CheckType))
                    {
                        CheckType = CommonVariable.ShopID;
                    }
                    if (CommonVariable.ShopID.ToUpper() == CheckType.ToUpper())
                    {
                        CheckType = "f";
                    }
                    else
                    {
                        CheckType = "t";
                    }
                }

                // Checker values "true", "t" or "1" leave the bill editable (false), while
                // "false", "f" or "0" lock it (true). Blank or any other text falls through to
                // false.
                if (!string.IsNullOrWhiteSpace(CheckType))
                {
                    switch (CheckType.ToLower())
                    {
                        case "true":
                        case "t":
                        case "1":
                            return false;
                        case "false":
                        case "f":
                        case "0":
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context,ex, "", "判断审核列错误", BillName, true);
                return false;
            }
            return false;
        }
        /// <summary>
        /// 某些单据从表需要显示合计行(true)
        /// </summary>
        /// <returns>true添加合计行;false不添加合计行</returns>
        public static bool Bill_DataGrid_IsSumRow(Android.Content.Context context, string BillName, bool IsCheck)
        {
            // No bill gets a sum row.
            return false;
        }
        /// <summary>
        /// 单据向客户机转移时候,对表操作的验证
        /// </summary>
        public static void Check_All_CheckTable(Android.Content.Context context,string BillName, CtrlMessage Ctrl_Client, CtrlMessage Ctrl_Stock, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref DataRow SelectRow, ref DataRow Source_Row)
        {
            try
            {
                // Copies values from Source_Row into the detail controls by each control's
                // BindColumn. CtrlMessage variables can hold null, so it is a reference type, and
                // the changes land on the list's own objects.
                for (int i_D = 0; i_D < D_CtrlList.Count; i_D++)
                {
                    string BindColumn = D_CtrlList[i_D].Ctrl_DataRow["BindColumn"].ToString();
                    CtrlMessage NowCtrlM = D_CtrlList[i_D];

                    switch (NowCtrlM.ColumnType.ToString().Trim())
                    {
                        // For lookup-type controls, both the ID from BindColumn and the text from
                        // ShowColumn are taken, so the control shows the name while keeping the
                        // ID.
                        case "源仓位":
                        case "单位":
                        case "仓库":
                        case "从表仓库":
                            #region 绑定ID与显示值
                            // Each copy has its own empty catch, so a column missing from
                            // Source_Row skips only that control and the loop goes on.
                            try
                            {
                                if (Source_Row[Convert.ToString(NowCtrlM.Ctrl_DataRow["BindColumn"])] != null)
                                {
                                    NowCtrlM.ReturnID = Source_Row[Convert.ToString(NowCtrlM.Ctrl_DataRow["BindColumn"])].ToString();
                                    NowCtrlM.ShowText = Source_Row[Convert.ToString(NowCtrlM.Ctrl_DataRow["ShowColumn"])].ToString();
                                }
                            }
                            catch { }
                            #endregion
                            break;
                        // Plain-value controls take only their text; ReturnID keeps its previous
                        // value.
                        case "折扣":
                        case "税率":
                        case "批号":
                        case "单价":
                            #region 绑定文本内容
                            try
                            {
                                NowCtrlM.ShowText = Source_Row[Convert.ToString(NowCtrlM.Ctrl_DataRow["BindColumn"])].ToString();
                            }
                            catch { }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// 判断单据选中行时,是否自动调出批次
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <param name="IsCheck">是否是审核单</param>
        /// <param name="SelectRow">选中行</param>
        /// <param name="IsNoStockShow">零库存是否显示.true显示;false不显示</param>
        /// <returns>true 调出批次;false 不调出批次</returns>
        public static bool Bill_Selected_AutoShowBatch(string BillName, bool IsCheck, ref DataRow SelectRow, ref bool IsNoStockShow)
        {
            // Without a selected row, no batch window is opened.
            if (SelectRow == null)
            {
                return false;
            }

            string _BillName = FunctionSet.BillNameValue(BillName);

            #region 选中商品后自动显示批次选择窗口
            // Only these three bills open the batch window right after a goods pick; IsCheck and
            // IsNoStockShow do not change the answer.
            if (_BillName == "采购退货" || _BillName == "销售出库" || _BillName == "现款销售")
            {
                return true;
            }
            #endregion

            return false;
        }
        /// <summary>
        /// 是否读取库存值 
        /// false:库存不加载
        /// true:库存加载
        /// </summary>
        public static bool IsReadStockNum(string BillName, bool IsCheck)
        {
            string _BillName = FunctionSet.BillNameValue(BillName);
            // Stock is loaded only for "盘点单"; every other bill skips it.
            if (_BillName == "盘点单")
                return true;
            return false;
        }

        /// <summary>
        /// 离线盘点单转为在线盘点单
        /// </summary>
        public static bool OffLine_Inventory_TO_OnLine(string PDANO)
        {
            // Always reports false, so no offline inventory bill is converted.
            return false;
        }
        /// <summary>
        /// 单据是否要验证以前是否上传
        /// </summary>
        public static bool Repeat_Upload()
        {
            try
            {
                // Repeat-upload checking is on only when CommonVariable.OpenID is exactly "1001";
                // an exception while reading it counts as off.
                if (CommonVariable.OpenID == "1001")
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 设置生成任务后的单据的主表数据
        /// </summary>
        /// <param name="MTable">生成任务后的主表</param>
        public static void Set_Select_M_Table(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable,
            ref DataTable DTable, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck)
        {

        }
        /// <summary>
        /// 设置生成任务后的单据的从表数据
        /// </summary>
        /// <param name="DTable">生成任务后的从表</param>
        public static void Set_Select_D_Table(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<CtrlMessage> M_CtrlList
            , ref List<CtrlMessage> D_CtrlList, bool IsCheck, string M_BillID)
        {
            try
            {
                #region 从表数据进行排序
                // The "按商品ID排序" function right defaults to off, and sorting applies only when the
                // table has an item_no column.
                if (FunctionSet.FunctionRoot("按商品ID排序", false) && DTable.Columns.Contains("item_no"))
                {
                    // DefaultView.ToTable builds a new table in sorted order. Because DTable is
                    // passed by ref, the caller's reference is replaced with the new table.
                    DTable.DefaultView.Sort = "item_no";
                    DTable = DTable.DefaultView.ToTable();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A failure leaves DTable as it was and is shown through MessgeError.
                FunctionSet.MessgeError(context,ex, "", "从表的数据处理错误", BillName, true);
            }
        }

        /// <summary>
        /// Takes no action; every ref argument comes back as passed.
        /// </summary>
        public static void Set_Select_D_Table_Detail(Android.Content.Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable,
            ref DataTable DTable_Detail, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck)
        {
        }

        /// <summary>
        /// 商品选中后执行判断
        /// </summary>
        /// <param name="IsChange">是否是修改.true为修改;false为增加</param>
        public static bool Add_Goods_Before_Judge(Android.Content.Context context, 
            string BillName,
            string Bill_Type, 
            DataTable D_Table,
            DataTable Three_Table,
            DataTable Add_Three_Table,
            DataRow SelectRow,
            ref List<CtrlMessage> M_CtrlList,
            ref List<CtrlMessage> D_CtrlList,
            bool isCheck, 
            bool IsChange, ref string Error_String)
        {
            try
            {
                #region 变量区
                // Holds the pack factor of the chosen unit from t_item_unit. It multiplies the
                // quantities in the stock test and falls back to 1 when no unit was found.
                string UnitRowColumn = "";
                CtrlMessage M_Stock = null;
                CtrlMessage D_Num = null;
                CtrlMessage D_Price = null;
                CtrlMessage D_Stock = null;
                CtrlMessage D_Search = null;
                CtrlMessage D_Store = null;
                CtrlMessage D_ToStore = null;
                string Num = "0";
                #endregion

                string _BillName = FunctionSet.BillNameValue(BillName);

                #region 主控件赋值
                // Only the master warehouse control is needed; if several controls have that type,
                // the last one is kept.
                foreach (CtrlMessage item in M_CtrlList)
                {
                    switch (item.ColumnType)
                    {
                        case "仓库":
                            M_Stock = item;
                            break;
                        default:
                            break;
                    }
                }
                #endregion
                #region 明细控件赋值
                int D_List_Count = D_CtrlList.Count;
                for (int i = 0; i < D_List_Count; i++)
                {
                    CtrlMessage currCtrlM = D_CtrlList[i];
                    switch (currCtrlM.ColumnType)
                    {
                        case "批号":
                        case "生产日期":
                        case "保质日期":
                            break;
                        case "赠品数":
                            // The gift-quantity control is kept in D_Price, and that field feeds
                            // the stock test as give_store. A blank value is written back to the
                            // control as "0".
                            D_Price = currCtrlM;
                            if (D_Price.ShowText == "")
                                D_Price.ShowText = "0";
                            // Quantities and prices above 1000000 are refused before any database
                            // check.
                            if (Convert.ToDouble(D_Price.ShowText) > 1000000)
                            {
                                throw new Exception("数量过大,不能添加！");
                            }
                            break;
                        case "查询"://外部编号
                            // This control's ReturnID is the goods ID used in the branch stock
                            // query.
                            D_Search = currCtrlM;
                            break;
                        case "仓库":
                        case "从表仓库":
                            D_Store = currCtrlM;
                            break;
                        case "调拨仓库":
                        case "从表调拨仓库":
                            D_ToStore = currCtrlM;
                            break;
                        case "数量":
                            D_Num = currCtrlM;
                            // Num keeps the entered quantity, with a blank value read as 0.
                            Num = currCtrlM.ShowText;
                            if (string.IsNullOrWhiteSpace(Num))
                            {
                                Num = "0";
                            }
                            if (Convert.ToDouble(Num) > 1000000)
                            {
                                throw new Exception("数量过大,不能添加！");
                            }
                            break;
                        case "单位":
                            string now_pack_sql = "";
                            // Without a selected goods row, the unit lookup is skipped and the
                            // pack factor stays empty.
                            if (SelectRow == null)
                            {
                                break;
                            }
                            // Looks up the pack factor for this unit and goods. ExecuteScalar runs
                            // twice, once to test for null and once to read the value.
                            now_pack_sql = "select  item_pack from t_item_unit " + Environment.NewLine;
                            now_pack_sql += "where unit_type='" + SqlText(currCtrlM.ReturnID) + "' and rtrim(item_no)='" + SqlText(SelectRow["item_no"].ToString().Trim()) + "'";
                            if (FunctionSet.ExecuteScalar(context, now_pack_sql) != null)
                            {
                                UnitRowColumn = FunctionSet.ExecuteScalar(context, now_pack_sql).ToString();
                            }
                            break;
                        case "单价":
                            string price = currCtrlM.ShowText;
                            if (string.IsNullOrWhiteSpace(price))
                            {
                                price = "0";
                            }
                            if (Convert.ToDouble(price) > 1000000)
                            {
                                throw new Exception("单价过大,不能添加！");
                            }
                            // The price floors apply only to "销售出库" and "销售订单". lower_price_sale=1
                            // forbids prices below the row's in_price, and sheet_pf_lower_price=1
                            // forbids prices below pos_lower_price when the row has that column.
                            // For example, in_price 5 with an entered price of 4.5 throws
                            // "销售价格,不能低于进价！".
                            if (_BillName == "销售出库" || _BillName == "销售订单")
                            {
                                if (FunUtils.ParameterInt("lower_price_sale",0) == 1 && Convert.ToDouble(price) < Convert.ToDouble(SelectRow["in_price"]))
                                {
                                    throw new Exception("销售价格,不能低于进价！");
                                }
                                if (SelectRow.Table.Columns.Contains("pos_lower_price") && FunUtils.ParameterInt("sheet_pf_lower_price", 0) == 1 && Convert.ToDouble(price) < Convert.ToDouble(SelectRow["pos_lower_price"]))
                                {
                                    throw new Exception("销售价格,不能低于最低售价！");
                                }
                            }
                            break;
                        case "库存":
                            D_Stock = currCtrlM;
                            break;
                    }
                }
                // A transfer line is refused when both warehouse controls show the same text; the
                // check is skipped when either control is absent.
                if ((D_ToStore != null) && (D_Store != null) && (D_ToStore.ShowText == D_Store.ShowText))
                {
                    throw new Exception("调拨仓库不能相同！");
                }
                #endregion

                //增加商品判断库存
                DataRow dr = FunctionSet.Open_Bill("库存方式");
                // Stock checking runs only when the "库存方式" entry exists.
                if (dr != null)
                {
                    // Both branches below apply the same stock test; the IsBill tick only decides
                    // which branch runs it.
                    if (dr["IsBill"].ToString() == "√")
                    {
                        int state = 0;
                        // stock_check=1 turns the test on, but only for "采购退货", "销售出库" and "仓库调拨"
                        // bills that have both a quantity control and a stock control.
                        if (FunUtils.ParameterInt("stock_check", 0) == 1)
                        {
                            state = FunUtils.ParameterInt("stock_check", 0);
                            if ((_BillName == "采购退货" || _BillName == "销售出库" || _BillName == "仓库调拨") && state == 1 && D_Num != null && D_Stock != null)
                            {
                                // Finds lines of the same goods already in the bill. When adding,
                                // the first match's now_qty and give_qty are counted too. An edit
                                // (IsChange) counts only the entered values, because the edited
                                // line is replaced.
                                DataRow[] sendnumber = D_Table.Select("item_no='" + SelectRow["item_no"] + "'");
                                string yy = "";
                                string give_qty = "";
                                if (sendnumber.Length != 0 && !IsChange)
                                {
                                    yy = sendnumber[0]["now_qty"].ToString();
                                    if (D_Table.Columns.Contains("give_qty"))
                                    {
                                        give_qty = sendnumber[0]["give_qty"].ToString();
                                    }
                                }
                                if (string.IsNullOrWhiteSpace(yy))
                                {
                                    yy = "0";
                                }
                                if (string.IsNullOrWhiteSpace(give_qty))
                                {
                                    give_qty = "0";
                                }
                                // A missing pack factor counts as 1, so quantities are compared as
                                // entered.
                                if (string.IsNullOrWhiteSpace(UnitRowColumn))
                                {
                                    UnitRowColumn = "1";
                                }
                                string give_store = "";
                                if (D_Price != null)
                                {
                                    give_store = D_Price.ShowText;
                                }
                                if (string.IsNullOrWhiteSpace(give_store))
                                {
                                    give_store = "0";
                                }
                                Num = D_Num.ShowText;
                                if (string.IsNullOrWhiteSpace(Num))
                                {
                                    Num = "0";
                                }
                                // The stock control's text is the fallback when the live query
                                // below finds no row.
                                string SelectStock = D_Stock.ShowText;
                                if (string.IsNullOrWhiteSpace(SelectStock))
                                {
                                    SelectStock = "0";
                                }
                                // Live stock for the goods in the master warehouse replaces that
                                // text when the query returns a value. A missing search control or
                                // master warehouse control throws here and ends as a false result.
                                string lastsql = "select  stock_qty from t_branch_stock where item_no='" + SqlText(D_Search.ReturnID) + "'  and  branch_no='" + SqlText(M_Stock.ReturnID) + "'";
                                if (FunctionSet.ExecuteScalar(context, lastsql) != null)
                                {
                                    SelectStock = FunctionSet.ExecuteScalar(context, lastsql).ToString();
                                }
                                // Compares the total in base units with stock. For example,
                                // existing 2 + gift 1 + entered 3 + existing gift 0 gives 6; times
                                // pack 12 that is 72, which exceeds stock of 60 and throws
                                // "库存不足！".
                                if ((Convert.ToDouble(yy) + Convert.ToDouble(give_store) + Convert.ToDouble(Num) + Convert.ToDouble(give_qty)) * Convert.ToDouble(UnitRowColumn) > Convert.ToDouble(SelectStock))
                                {
                                    throw new Exception("库存不足！");
                                }
                            }
                        }
                    }
                    else if (_BillName == "采购退货" || _BillName == "销售出库" || _BillName == "仓库调拨")
                    {
                        // Runs the same test as the ticked branch, for when the "库存方式" entry is
                        // not ticked.
                        if (FunUtils.ParameterInt("stock_check", 0) == 1 && D_Num != null && D_Stock != null)
                        {
                            DataRow[] sendnumber = D_Table.Select("item_no='" + SelectRow["item_no"] + "'");
                            string yy = "";
                            string give_qty = "";
                            if (sendnumber.Length != 0 && !IsChange)
                            {
                                yy = sendnumber[0]["now_qty"].ToString();
                                if (D_Table.Columns.Contains("give_qty"))
                                {
                                    give_qty = sendnumber[0]["give_qty"].ToString();
                                }
                            }
                            if (string.IsNullOrWhiteSpace(yy))
                            {
                                yy = "0";
                            }
                            if (string.IsNullOrWhiteSpace(give_qty))
                            {
                                give_qty = "0";
                            }
                            if (string.IsNullOrWhiteSpace(UnitRowColumn))
                            {
                                UnitRowColumn = "1";
                            }

                            string give_store = "";
                            if (D_Price != null)
                            {
                                give_store = D_Price.ShowText;
                            }
                            if (string.IsNullOrWhiteSpace(give_store))
                            {
                                give_store = "0";
                            }
                            Num = D_Num.ShowText;
                            if (string.IsNullOrWhiteSpace(Num))
                            {
                                Num = "0";
                            }
                            string SelectStock = D_Stock.ShowText;
                            if (string.IsNullOrWhiteSpace(SelectStock))
                            {
                                SelectStock = "0";
                            }
                            string lastsql = "select  stock_qty from t_branch_stock where item_no='" + SqlText(D_Search.ReturnID) + "'  and  branch_no='" + SqlText(M_Stock.ReturnID) + "'";
                            if (FunctionSet.ExecuteScalar(context, lastsql) != null)
                            {
                                SelectStock = FunctionSet.ExecuteScalar(context, lastsql).ToString();
                            }
                            if ((Convert.ToDouble(yy) + Convert.ToDouble(give_store) + Convert.ToDouble(Num) + Convert.ToDouble(give_qty)) * Convert.ToDouble(UnitRowColumn) > Convert.ToDouble(SelectStock))
                            {
                                throw new Exception("库存不足！");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Error_String = "增加商品前:" + ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 新建单据后执行判断
        /// </summary>
        public static void Bill_New_After_Judge(Android.Content.Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck)
        {
            #region POS默认仓库赋值
            // Only for POS bills: loads the master warehouse dropdown if needed and preselects the
            // default store.
            if (FunctionSet.BillNameValue(BillName) == "POS")
            {
                CtrlMessage AccountCtrl = null;

                foreach (CtrlMessage item in M_CtrlList)
                {
                    switch (item.ColumnType)
                    {
                        case "仓库":
                            AccountCtrl = item;
                            #region 填充下拉框
                            // The dropdown is built only once. A control whose ComBoxDataTable is
                            // already set keeps its rows and only gets the default selection
                            // below.
                            if (AccountCtrl.ComBoxDataTable == null)
                            {
                                string AccountName_SelectSql = AccountCtrl.Ctrl_DataRow["SelectSql"].ToString();
                                // The control's SelectSql passes through
                                // SelectUtils.Bill_Select_Before_Judge before it runs, so any
                                // bill-specific changes apply to the query.
                                AccountName_SelectSql = SelectUtils.Bill_Select_Before_Judge(context, BillName, "", ref M_CtrlList, ref D_CtrlList, ref AccountCtrl, AccountName_SelectSql, false, null);
                                AccountCtrl.ComBoxDataTable = FunctionSet.ExecuteFill(context, AccountName_SelectSql);

                                // When store permissions are present, rows are filtered to those
                                // whose second SelectValue field is in the permitted list. For
                                // example, SelectValue "id,name" with permissions A and B gives
                                // the filter "name in ('A','B')".
                                if (CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    string temp = "";
                                    for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                    {
                                        if (j == 0)
                                        {
                                            temp = "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                        }
                                        else
                                        {
                                            temp += ",'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                        }
                                    }
                                    AccountCtrl.ComBoxDataTable.DefaultView.RowFilter = " " + AccountCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1].ToString() + " in (" + temp + ")";
                                    AccountCtrl.ComBoxDataTable = AccountCtrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                // The item array is one longer than the row count, and its last
                                // slot holds an empty string.
                                AccountCtrl.ComBox_Items = new string[AccountCtrl.ComBoxDataTable.Rows.Count + 1];
                                for (int i = 0; i < AccountCtrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    AccountCtrl.ComBox_Items[i] = AccountCtrl.ComBoxDataTable.Rows[i][AccountCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                AccountCtrl.ComBox_Items[AccountCtrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            #endregion

                            #region 方法控件赋值
                            // The control's current ID is kept when it is set; otherwise
                            // Version_Diff_Class.PosStoreID is the default.
                            string CurrClientid = "";
                            if (AccountCtrl != null && AccountCtrl.ReturnID.Trim() != "")
                            {
                                CurrClientid = AccountCtrl.ReturnID;
                            }
                            if (string.IsNullOrWhiteSpace(CurrClientid))
                            {
                                CurrClientid = Version_Diff_Class.PosStoreID;
                            }
                            // The default is selected only when the control's isempty setting is
                            // false, and rows are matched on the first SelectValue field.
                            if (!(Convert.ToBoolean(AccountCtrl.Ctrl_DataRow["isempty"])))
                            {
                                try
                                {
                                    string sitemid = "";
                                    if (CurrClientid != "")
                                        sitemid = CurrClientid;

                                    // The loop does not stop at a match, so with duplicate IDs the
                                    // last matching row is selected. The EditText is written only
                                    // when its text differs.
                                    for (int i = 0; i < AccountCtrl.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        if (sitemid == AccountCtrl.ComBoxDataTable.Rows[i][AccountCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString())
                                        {
                                            AccountCtrl.ReturnID = AccountCtrl.ComBoxDataTable.Rows[i][AccountCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString();
                                            AccountCtrl.ShowText = AccountCtrl.ComBoxDataTable.Rows[i][AccountCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1]].ToString();
                                            AccountCtrl.Ctrl_SelectDataRow = AccountCtrl.ComBoxDataTable.Rows[i];
                                            AccountCtrl.ComBoxItem_Index = i;
                                            if (((EditText)AccountCtrl.CtrlName).Text != AccountCtrl.ShowText)
                                                ((EditText)AccountCtrl.CtrlName).Text = AccountCtrl.ShowText;
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                            #endregion
                            break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 验单状态拒审时需要更新的列
        /// </summary>
        public static string Check_Get_Relation_Column_List_D(string BillName)
        {
            // Every bill gets the same list, which ends in a comma.
            return "voucher_no,voucher_sn,voucher_qty,";
        }
        /// <summary>
        /// 验单状态拒审时需要更新的列
        /// </summary>
        public static string Check_Get_Relation_Column_List_M(string BillName)
        {
            // No master-table columns are listed for any bill.
            return "";
        }
        /// <summary>
        /// 验单时是否明细表查询需要商品过滤
        /// </summary>
        public static bool Check_Is_SourceGoods_Filer(Android.Content.Context context,string BillName, string SourceBillName, string ColumnName, string Value)
        {
            try
            {
                string _BillName = FunctionSet.BillNameValue(BillName);

                // The batch_no column, compared without regard to case, is exempt from goods
                // filtering only when the source bill is "采购订货单" or "批发订货单"; every other case
                // returns true.
                if (SourceBillName == "采购订货单" || SourceBillName == "批发订货单")
                {
                    if (ColumnName.ToUpper() == "batch_no".ToUpper())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // An error, such as a null ColumnName, is shown and the filter stays on.
                FunctionSet.MessgeError(context, ex, "", "","验单时,判断源单明细的查询条件", true);
                return true;
            }
        }
        /// <summary>
        /// 明细单位转换后执行判断
        /// </summary>
        public static void Bill_UnitChange_Before_Judge(Android.Content.Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, double URate)
        {


            try
            {

                // The loop relies on list order: the "查询" control must come before "原价" so goodsid
                // is set when the price is read. Otherwise the query runs with an empty goods ID.
                string goodsid = "";
                int D_List_Count = D_CtrlList.Count;
                for (int i = 0; i < D_List_Count; i++)
                {
                    string BindColumn = D_CtrlList[i].Ctrl_DataRow["BindColumn"].ToString();
                    CtrlMessage varController = D_CtrlList[i];
                    switch (varController.ColumnType.ToString().Trim())
                    {
                        case "查询":
                            goodsid = varController.ReturnID;
                            break;
                        case "原价":
                            try
                            {
                                // Reads item_pf_price for the goods and the newly chosen unit,
                                // passes it through FunUtils.Round with 2, and writes it to both
                                // ReturnID and ShowText before refreshing the control on screen. A
                                // null result throws in ToString, and the control keeps its old
                                // price.
                                string sql = "select item_pf_price from t_item_unit where item_no='" + SqlText(goodsid) + "' and unit_type='" + SqlText(UnitCtrl.ReturnID) + "'";
                                string oldprice = FunctionSet.ExecuteScalar(context, sql).ToString();
                                varController.ReturnID = FunUtils.Round(Convert.ToDouble(oldprice), 2).ToString();
                                varController.ShowText = varController.ReturnID;
                                FunUtils.SetControlText(context, ref varController);
                            }
                            catch { }
                            break;

                        default:
                            break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 判断单据的数据是否可以为0
        /// </summary>
        public static bool Bill_Number_IsZero(string BillName)
        {
            // No bill allows zero values.
            return false;
        }

        /// <summary>
        /// 单据打折跟随 
        /// </summary>
        /// <returns>折扣值 没有就为0</returns>
        public static double DiscountFollow(Android.Content.Context context, string Bill_Name, string GoodsID, string ClientID, string UnitID)
        {
            // Always 0, meaning no discount is carried over.
            double discount = 0;
            return discount;
        }

        /// <summary>
        /// 判断单位转换数量(PDA中以大单位为转换基础)
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <param name="SelectRow">商品选中行</param>
        /// <param name="GoodsID">商品ID</param>
        /// <param name="UnitCtrl">单位ID</param>
        public static string PD_Unit_Number(Android.Content.Context context, string BillName, ref DataRow SelectRow, string GoodsID, ref CtrlMessage UnitCtrl)
        {
            // Always "1", so no unit conversion factor is applied.
            return "1";
        }

        /// <summary>
        /// 单据没有对方单据时,判断商品是否可以新增
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <param name="Source_BillName">对方单据名称</param>
        /// <param name="GoodsID">选择的商品ID</param>
        /// <param name="D_CtrlList">从表控件数据</param>
        /// <param name="_DTable">从表数据表</param>
        /// <param name="Source_DTable">对方从表数据表</param>
        /// <param name="IsChange">判断是否为修改id</param>
        /// <param name="IsAdd">是否能够增加商品</param>
        public static void CheckBill_GoodsNotSource_IsTrue(Android.Content.Context contxt, string BillName, string Source_BillName, string GoodsID
            , List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S, bool IsChange, ref bool IsAdd)
        {
        }

        /// <summary>
        /// 单据有对方单据时,判断商品是否可以新增
        /// </summary>
        /// <param name="BillName">单据名称</param>
        /// <param name="Source_BillName">对方单据名称</param>
        /// <param name="GoodsID">选择的商品ID</param>
        /// <param name="D_CtrlList">从表控件数据</param>
        /// <param name="_DTable">从表数据表</param>
        /// <param name="Source_DTable">对方从表数据表</param>
        /// <param name="IsChange">判断是否为修改id</param>
        /// <param name="IsAdd">是否能够增加商品</param>
        public static void CheckBill_Goods_InSource_IsTrue(Android.Content.Context contxt, string BillName, string Source_BillName, string GoodsID
            , List<CtrlMessage> D_CtrlList, DataTable _DTable, DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S, bool IsChange, ref bool IsAdd)
        {
        }

        /// <summary>
        /// 商品选中后取默认单位
        /// </summary>
        public static void SetDefaultUnit(Android.Content.Context context, string BillName, ref CtrlMessage UnitCtrl, DataRow SelectRow)
        {
            // Nothing happens unless there is both a unit control and a goods row.
            if (UnitCtrl != null && SelectRow != null)
            {
                bool checkGoodsRight = true;
                // Rows without XH_Scanning_Type count as true and are left alone; only rows where
                // it is false go on to set a unit.
                if (SelectRow.Table.Columns.Contains("XH_Scanning_Type"))
                {
                    checkGoodsRight = Convert.ToBoolean(SelectRow["XH_Scanning_Type"]);
                }
                if (!checkGoodsRight)
                {
                    string BillertName = FunctionSet.BillNameValue(BillName);
                    string UnitColunmName = "UnitID";
                    // The purchase, sale and stock bill names choose their own unit column, but
                    // only the default "UnitID" case assigns a unit below, so for those bills the
                    // control stays unchanged. For example, "盘点单" picks stockunitid and nothing is
                    // set.
                    switch (BillertName)
                    {
                        case "采购订单":
                        case "采购入库":
                        case "采购退货":
                            UnitColunmName = "buyunitid";
                            break;
                        case "销售订单":
                        case "销售出库":
                        case "销售退货":
                            UnitColunmName = "saleunitid";
                            break;
                        case "同价调拨":
                        case "盘点单":
                            UnitColunmName = "stockunitid";
                            break;
                        default:
                            break;

                    }

                    if (UnitColunmName == "UnitID")
                    {
                        string _UnitID = SelectRow[UnitColunmName].ToString();
                        // Matches the row's UnitID against the first SelectValue field of the
                        // dropdown rows and copies the ID, text, row and index into the control;
                        // with no match, the control stays as it is.
                        if (UnitCtrl.ComBoxDataTable != null && UnitCtrl.ComBoxDataTable.Rows.Count > 0)
                        {
                            for (int i = 0; i < UnitCtrl.ComBoxDataTable.Rows.Count; i++)
                            {
                                if (_UnitID == UnitCtrl.ComBoxDataTable.Rows[i][UnitCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString())
                                {
                                    UnitCtrl.ReturnID = UnitCtrl.ComBoxDataTable.Rows[i][UnitCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[0]].ToString();
                                    UnitCtrl.ShowText = UnitCtrl.ComBoxDataTable.Rows[i][UnitCtrl.Ctrl_DataRow["SelectValue"].ToString().Split(',')[1]].ToString();
                                    UnitCtrl.Ctrl_SelectDataRow = UnitCtrl.ComBoxDataTable.Rows[i];
                                    UnitCtrl.ComBoxItem_Index = i;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

}
