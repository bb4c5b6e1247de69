/*
 * Handles a tap on a drop-down list in the bill-check screen: it decides which configured control
 * the list belongs to, copies the chosen row's display text and return value into that control and
 * its EditText, then runs follow-up steps that depend on the control's column type. The chosen
 * control comes from ComBox_CtrlIndex, read here, and from M_CtrlList or D_CtrlList, which also
 * receive the change through the plugin call and M_Ctrl_SetValue. A unit change rescales the body
 * price from the previous rate held in _FUnitRate, rebuilds the price list and stores the new rate
 * for the next call. A header warehouse change rebuilds the batch list and refreshes the batch
 * dates and stock quantity, and several types also refresh the checked-against-original quantity
 * label. Fill_D_CtrlValue_UI moves the old-goods fill onto the UI thread. GoToCurrsors focuses a
 * control and shows or hides the soft keyboard depending on the device model string.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;

using System.Data;


using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;


namespace XH_Bill
{
    // 验单引用。
    public partial class Bill_Check_Activity : Activity
    {
        // 下拉框选择项改变事件。
        public void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null event has no position, so there is nothing to select.
            if (e == null)
            {
                // Returning here leaves every control, _FUnitRate and the labels untouched.
                return;
            }

            // Every failure below ends in the empty catch at the end of the method, including a
            // bad index, a failed cast and the rethrown debug validation error, so no exception
            // leaves this click handler and the controls keep whatever was assigned before the
            // failure.
            try
            {
                // The field is only read. ParentIndex is a local copy that the body branch
                // rewrites, so ComBox_CtrlIndex keeps its encoded value for later events.
                int ParentIndex = ComBox_CtrlIndex;

                // 获取下拉框的父类控件控件列表。

                List<CtrlMessage> Ctrl_ParentList;
                // Ctrl_Parent is passed by ref to Bill_UnitChange_After_Judge,
                // Bill_UnitChange_Before_Judge, Bill_StockChange_Last and ComBox_Change, so those
                // calls may replace it. Later steps use whatever object they leave in it.
                CtrlMessage Ctrl_Parent;                // 获取下拉框的父类控件。

                // 判断ComBox_CtrlIndex是否为正数，是则当前是台面控件，否则是表体控件。
                if (ParentIndex >= 0)
                {
                    // A non-negative index addresses M_CtrlList directly. That list also becomes
                    // Ctrl_ParentList, which is later passed to M_Ctrl_SetValue.
                    Ctrl_Parent = this.M_CtrlList[ParentIndex];
                    // Ctrl_ParentList refers to the same list object as M_CtrlList, not a copy, so
                    // changes made through it by M_Ctrl_SetValue land in M_CtrlList.
                    Ctrl_ParentList = this.M_CtrlList;
                }
                else
                {
                    // Body controls arrive as a negative index offset by 100, so -103 becomes
                    // Math.Abs(-103) - 100 = 3 in D_CtrlList. Any value from -1 to -99 would give
                    // a negative index here, so the -100 offset rule must hold wherever
                    // ComBox_CtrlIndex is set.
                    ParentIndex = Math.Abs(ParentIndex) - 100;                  // 减去100可获得表体的控件索引.
                    // An index past the end of D_CtrlList throws here, and the outer catch ends
                    // the handler before anything has been changed.
                    Ctrl_Parent = this.D_CtrlList[ParentIndex];
                    // The body list becomes Ctrl_ParentList, but a body control never reaches
                    // M_Ctrl_SetValue at the end.
                    Ctrl_ParentList = this.D_CtrlList;
                }

                // 控件下拉框项是否是最后一项.
                if (e.Position >= Ctrl_Parent.ComBoxDataTable.Rows.Count)
                {
                    // CtrlName holds the control's view. The cast assumes an EditText, and any
                    // other view type throws into the outer catch.
                    EditText editText01 = (EditText)Ctrl_Parent.CtrlName;

                    // 指定下拉框为空行。
                    Ctrl_Parent.Ctrl_SelectDataRow = null;
                    // 选择的项索引。
                    Ctrl_Parent.ComBoxItem_Index = -1;
                    // 传回的项ID。
                    Ctrl_Parent.ReturnID = "";
                    // 传回的显示文本。
                    Ctrl_Parent.ShowText = "";

                    // 显示的名称。
                    if (editText01.Text != Ctrl_Parent.ShowText)
                    {
                        // The text is written only when it differs. This avoids firing the
                        // EditText change handlers again when the value is unchanged.
                        editText01.Text = Ctrl_Parent.ShowText;
                    }

                    // Clearing the selection returns before the type-specific steps, the plugin
                    // ComBox_Change call and M_Ctrl_SetValue, so none of the other controls are
                    // updated. For example, with 3 rows, positions 0 to 2 select a row, while
                    // position 3 or beyond clears the control and stops here.
                    return;
                }

                // 传回的显示文本。
                string ShowName = "";

                // 传回的显示ID。
                string ReturnID = "";

                // 判断配置中的显示文本是否为null.
                if (Global_Variables.IsDebugState == true)
                {
                    // The ShowMember configuration is only checked in debug state. There a bad
                    // entry is reported through MessgeError and rethrown, and the outer catch then
                    // ends the handler silently. Outside debug state, a malformed ShowMember fails
                    // at the split or the column lookup below and is swallowed the same way.
                    try
                    {
                        // Ctrl_DataRow is the control's configuration row, not the selected data
                        // row. Only its ShowMember value drives the lookups.
                        string STR_01 = Ctrl_Parent.Ctrl_DataRow["ShowMember"].ToString();
                        // STR_02 and STR_03 are used only to name the control and the bill in the
                        // error texts.
                        string STR_02 = Ctrl_Parent.Ctrl_DataRow["CtrlName"].ToString();
                        // Reading these three columns throws if the configuration row lacks one of
                        // them. That exception goes through the same catch and report below.
                        string STR_03 = Ctrl_Parent.Ctrl_DataRow["BillShowID"].ToString();


                        // 判断配置中的显示文本是否为null.
                        if (string.IsNullOrWhiteSpace(STR_01) == true)
                        {
                            // ShowMember must be non-blank.
                            throw new Exception("配置项 : " + STR_02 + " ." + Environment.NewLine +
                                                "单据ID: " + STR_03 + " ." + Environment.NewLine +
                                                "控件显示设置 < ShowMember > 项不能为空.");
                        }

                        // 判断配置中的逗号格式文本是否正确.
                        if (STR_01.Split(new char[] { ',' }).Length != 2)
                        {
                            // ShowMember must hold exactly two column names separated by one
                            // comma. For example "A,B" passes, while "A" or "A,B,C" is rejected.
                            throw new Exception("配置项 : " + STR_02 + " ." + Environment.NewLine +
                                                "单据ID: " + STR_03 + " ." + Environment.NewLine +
                                                "配置文本的列名逗号格式不正确. " + Environment.NewLine +
                                                "正确格式实例 : 显示文本的显示列名,返回值列名 ( XH_GoodsList,GoodsID ) ." + Environment.NewLine +
                                                "当前格式 : " + STR_01 + " .");
                        }

                        // 判断查询表是否存在配置项设置的显示表头。
                        if (Ctrl_Parent.ComBoxDataTable.Columns.Contains(STR_01.Split(new char[] { ',' })[0].ToString()) == false)
                        {
                            // Both named columns must exist in ComBoxDataTable, or the row lookups
                            // below would throw.
                            throw new Exception("配置项 : " + STR_02 + " ." + Environment.NewLine +
                                                "单据ID: " + STR_03 + " ." + Environment.NewLine +
                                                "在查询表中缺少的列名为 : " + STR_01.Split(new char[] { ',' })[0].ToString() + " .");
                        }

                        // 判断查询表是否存在配置项设置的返回表头。
                        if (Ctrl_Parent.ComBoxDataTable.Columns.Contains(STR_01.Split(new char[] { ',' })[1].ToString()) == false)
                        {
                            // Both column checks split ShowMember again rather than keeping the
                            // parts. The split gives the same two parts each time, because the
                            // exactly-one-comma rule was checked first.
                            throw new Exception("配置项 : " + STR_02 + " ." + Environment.NewLine +
                                                "单据ID: " + STR_03 + " ." + Environment.NewLine +
                                                "在查询表中缺少的列名为 : " + STR_01.Split(new char[] { ',' })[1].ToString() + " .");
                        }
                    }
                    catch (Exception ee)
                    {
                        // The error is reported under the code "Error_0010", with the method name
                        // appended to BillName so the message shows where it was raised.
                        Global_Variables.FunctionSet.MessgeError(this, ee, ee.Message, "Error_0010", BillName + " ( ComBox_ItemSelected )", true);
                        // Wrapping the exception with itself as the inner exception keeps the
                        // original stack for the report. Rethrowing stops the handler before any
                        // control is changed, because the outer catch swallows it.
                        throw new Exception(ee.Message, ee);
                    }
                }

                #region 由控件显示项指针语法查找控件显示的文本和传回的值。
                // 控件显示的文本。
                ShowName = Ctrl_Parent.Ctrl_DataRow["ShowMember"].ToString().Split(new char[] { ',' })[1];

                // 控件返回的值。
                ReturnID = Ctrl_Parent.Ctrl_DataRow["ShowMember"].ToString().Split(new char[] { ',' })[0];
                #endregion


                // 控件显示项ID。
                EditText TextPos = (EditText)Ctrl_Parent.CtrlName;

                // 控件选中的查询表索引行ID。
                Ctrl_Parent.Ctrl_SelectDataRow = Ctrl_Parent.ComBoxDataTable.Rows[e.Position];
                // 控件选择的项索引。
                Ctrl_Parent.ComBoxItem_Index = e.Position;
                // 控件传回的ID。
                Ctrl_Parent.ReturnID = Ctrl_Parent.Ctrl_SelectDataRow[ReturnID].ToString();
                // 控件显示的名称。
                Ctrl_Parent.ShowText = Ctrl_Parent.Ctrl_SelectDataRow[ShowName].ToString();

                // 显示的名称。
                if (TextPos.Text != Ctrl_Parent.ShowText)
                {
                    // By the time the EditText changes, Ctrl_SelectDataRow, ComBoxItem_Index,
                    // ReturnID and ShowText already hold the new selection, so anything reacting
                    // to the text change sees consistent fields.
                    TextPos.Text = Ctrl_Parent.ShowText;
                }

                #region 控件指定项选取后触发的其它功能
                #region 单位。
                // 控件类型。 单位下拉框。
                if (Ctrl_Parent.ColumnType == Column_Type.D_UnitName)
                {
                    // Every unit-change step sits in one try block. A failure in any of them skips
                    // the rest of the steps, but the rate update below still runs.
                    try
                    {
                        #region 判断是否加载其它功能。
                        // 控件类型。 单位下拉框。
                        User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,
                                                                        ref Ctrl_Parent, _FUnitRate);
                        #endregion

                        // 辅助换算率。
                        #region 辅助换算率插件。
                        if (Ctrl_D_UnitRate != null)
                        {
                            // The unit-rate control is cast to EditText like the others, so its
                            // CtrlName must be an EditText or this unit block stops here.
                            EditText CtrlPos = (EditText)Ctrl_D_UnitRate.CtrlName;

                            // 反算换算率。
                            Ctrl_D_UnitRate.ShowText = Ctrl_Parent.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                            // The unit rate is both shown and returned as the same text taken from
                            // the selected unit row.
                            Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;

                            // 显示的名称。
                            if (CtrlPos.Text != Ctrl_D_UnitRate.ShowText)
                            {
                                // The rate text comes from the URate_ColumnName column of the
                                // selected unit row. If that column is missing, the lookup above
                                // throws and the rest of the unit steps are skipped.
                                CtrlPos.Text = Ctrl_D_UnitRate.ShowText;
                            }
                        }
                        #endregion

                        // 辅助换算单价。
                        #region 辅助换算单价插件。
                        if (Ctrl_D_Price != null)
                        {
                            // 单价控件。
                            EditText Ctrl_D_Price_EditText = (EditText)Ctrl_D_Price.CtrlName;

                            // 先反算出原始的辅助单位单价。
                            if (string.IsNullOrWhiteSpace(Ctrl_D_Price_EditText.Text) == false)
                            {
                                // _FUnitRate still holds the previous unit's rate at this point.
                                // The price is scaled from the old unit to the new one: with price
                                // 10, new rate 12 and old rate 1, the result is 10 * 12 / 1 =
                                // 120.00. It is rounded to 2 places with midpoints away from zero,
                                // so 2.345 becomes 2.35. This line must stay before _FUnitRate is
                                // reassigned further down.
                                Ctrl_D_Price.ShowText = Math.Round(((Convert.ToDouble(Ctrl_D_Price_EditText.Text) *
                                                                    Convert.ToDouble(Ctrl_Parent.Ctrl_SelectDataRow[URate_ColumnName])) /
                                                                    _FUnitRate), 2,
                                                                    MidpointRounding.AwayFromZero).ToString();
                            }
                            else
                            {
                                // A blank price field becomes "0.00" instead of being converted.
                                Ctrl_D_Price.ShowText = "0.00";
                            }

                            // 传回文本。
                            Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;


                            // 显示的名称。
                            if (Ctrl_D_Price_EditText.Text != Ctrl_D_Price.ShowText)
                            {
                                // Both ShowText and ReturnID hold the rounded price string, so a
                                // later read of either sees the converted value, not the price
                                // typed for the old unit.
                                Ctrl_D_Price_EditText.Text = Ctrl_D_Price.ShowText;
                            }



                            // 赋值单价的可用列表数据项。
                            try
                            {
                                #region 单据业务 ( 单价跟随改变 )
                                // 校验供应商或客户,指定一个为款单位。
                                CtrlMessage Ctrl_Temp_01 = null;
                                // The client takes precedence over the supplier as the pricing
                                // party. If neither exists, null is passed.
                                if (Ctrl_Bill_Client != null)
                                {
                                    // The client control is chosen whenever it exists, even if its
                                    // value is empty. The supplier is used only when no client
                                    // control is configured.
                                    Ctrl_Temp_01 = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    // The supplier is used only when the bill has no client
                                    // control.
                                    Ctrl_Temp_01 = Ctrl_Bill_Supplier;
                                }

                                // 校验仓库,指定一个为款仓库。
                                CtrlMessage Ctrl_Temp_02 = null;
                                // The body-row warehouse takes precedence over the header
                                // warehouse.
                                if (Ctrl_D_Stock != null)
                                {
                                    // As with the client, the choice depends only on the control
                                    // existing, not on whether it holds a value.
                                    Ctrl_Temp_02 = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    // The header warehouse is used only when no body-row warehouse
                                    // control exists.
                                    Ctrl_Temp_02 = Ctrl_Bill_Stock;
                                }

                                // 批号。
                                string TempStr_01 = "";
                                // Without a batch control, an empty batch string is passed to the
                                // price query.
                                if (Ctrl_D_BatchNo != null)
                                {
                                    // The batch is passed as its shown text, while the VIP card
                                    // below is passed as its return ID.
                                    TempStr_01 = Ctrl_D_BatchNo.ShowText;
                                }

                                // 会员卡ID。
                                string TempStr_02 = "";
                                // Without a VIP card control, an empty card ID is passed.
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    // ReturnID is the card's ID value, not its shown text.
                                    TempStr_02 = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                // The price list is rebuilt for the new unit's ID, name and rate,
                                // so the price drop-down choices match the unit now selected.
                                Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName,
                                                                                             M_TableName, M_TableName_CE, D_TableName, D_TableName_CE,
                                                                                             Bill_TypeID, Ctrl_Temp_01, SelectRow,
                                                                                             SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                                             Ctrl_Parent.Ctrl_SelectDataRow[URate_UnitID].ToString(),
                                                                                             Ctrl_Parent.Ctrl_SelectDataRow[URate_UnitName].ToString(),
                                                                                             Convert.ToDouble(Ctrl_Parent.Ctrl_SelectDataRow[URate_ColumnName]),
                                                                                             Ctrl_Temp_02,
                                                                                             false, TempStr_01, TempStr_02,
                                                                                             M_CtrlList, D_CtrlList);


                                // 传递查询表到下拉框。
                                Ctrl_D_Price.ComBox_Items = new string[] { "" };
                                // 判断查询表是否有值。
                                if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // The placeholder array holding one empty string is replaced
                                    // only when rows exist. For an empty table the price drop-down
                                    // keeps a single blank entry and the loop below does not run.
                                    Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                }

                                // The item array and the table have the same length here, so item
                                // j shows the ProjectName of row j and a chosen position maps
                                // straight back to a row. If building the list fails, the empty
                                // catch leaves the price already written above in place.
                                for (int j = 0; j < Ctrl_D_Price.ComBoxDataTable.Rows.Count; j++)
                                {
                                    // 设置下拉框可选项。
                                    Ctrl_D_Price.ComBox_Items[j] = Ctrl_D_Price.ComBoxDataTable.Rows[j]["ProjectName"].ToString();
                                }
                                #endregion
                            }
                            catch
                            {
                            }
                        }
                        #endregion

                        // 条形码查询指定的商品。
                        #region 条形码查询指定的商品。
                        try
                        {
                            // The barcode is copied only when the unit table carries a BarCode
                            // column. Without that column the barcode field keeps its old value.
                            if (Ctrl_Parent.ComBoxDataTable.Columns.Contains("BarCode") == true)
                            {
                                // The barcode control is not checked for null. Any exception here
                                // is held by this try, so Bill_UnitChange_Before_Judge still runs.
                                Ctrl_D_BarCode.ShowText = Ctrl_Parent.Ctrl_SelectDataRow["BarCode"].ToString();

                                // 显示的名称。
                                if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                {
                                    // EText_Barcode is updated directly, not through
                                    // Ctrl_D_BarCode.CtrlName.
                                    EText_Barcode.Text = Ctrl_D_BarCode.ShowText;
                                }
                            }
                        }
                        catch { }
                        #endregion

                        #region 判断是否加载其它功能。
                        // 控件类型。 指定控件选中项改变前触发事件。
                        User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,
                                                                        ref Ctrl_Parent, _FUnitRate);
                        #endregion
                    }
                    catch { }

                    // _FUnitRate is updated last, in its own try block, so the next unit change
                    // converts from this unit's rate even if the steps above failed.
                    try
                    {
                        // 辅助换算率参数赋值。
                        _FUnitRate = Convert.ToDouble(Ctrl_Parent.Ctrl_SelectDataRow[URate_ColumnName]);
                    }
                    catch
                    { }
                }
                #endregion

                #region 批号。
                // Picking the batch entry whose shown text is "制单批次号" resets price, tax and
                // discount to zero. Any other batch choice changes nothing in this block.
                if (Ctrl_Parent.ColumnType == Column_Type.D_BatchNo)
                {
                    // A failure here is swallowed locally, so the quantity label and plugin steps
                    // below still run.
                    try
                    {
                        // 单价清零。
                        if (((EditText)Ctrl_Parent.CtrlName).Text == "制单批次号")
                        {
                            // 判断是否为空。
                            if (Ctrl_D_Price != null)
                            {
                                // Price, tax and discount are each checked for null on their own,
                                // so a bill missing one still resets the others.
                                EditText Ctrl_D_Price_EditText = (EditText)Ctrl_D_Price.CtrlName;

                                // The zero is stored as the text "0.00" in both fields, the same
                                // text the unit block uses for a blank price.
                                Ctrl_D_Price.ShowText = "0.00";
                                // The return value is the zero text too, so anything reading
                                // ReturnID sees the reset price.
                                Ctrl_D_Price.ReturnID = "0.00";
                                // The text is written only when it differs, as elsewhere in this
                                // method.
                                if (Ctrl_D_Price_EditText.Text != Ctrl_D_Price.ShowText)
                                {
                                    // Writing the EditText makes the cleared price visible.
                                    Ctrl_D_Price_EditText.Text = Ctrl_D_Price.ShowText;
                                }
                            }

                            // 判断是否为空。
                            if (Ctrl_D_Tax != null)
                            {
                                // The tax control is reset the same way as the price.
                                EditText Ctrl_D_Tax_EditText = (EditText)Ctrl_D_Tax.CtrlName;

                                // The tax is reset to the text "0.00".
                                Ctrl_D_Tax.ShowText = "0.00";
                                // The return value matches the shown text.
                                Ctrl_D_Tax.ReturnID = "0.00";
                                // The text is written only when it differs.
                                if (Ctrl_D_Tax_EditText.Text != Ctrl_D_Tax.ShowText)
                                {
                                    // Writing the EditText makes the cleared tax visible.
                                    Ctrl_D_Tax_EditText.Text = Ctrl_D_Tax.ShowText;
                                }
                            }

                            // 判断是否为空。
                            if (Ctrl_D_Discount != null)
                            {
                                // The discount control is reset the same way as the price.
                                EditText Ctrl_D_Discount_EditText = (EditText)Ctrl_D_Discount.CtrlName;

                                // The discount is reset to the text "0.00".
                                Ctrl_D_Discount.ShowText = "0.00";
                                // The return value matches the shown text.
                                Ctrl_D_Discount.ReturnID = "0.00";
                                // The text is written only when it differs.
                                if (Ctrl_D_Discount_EditText.Text != Ctrl_D_Discount.ShowText)
                                {
                                    // Writing the EditText makes the cleared discount visible.
                                    Ctrl_D_Discount_EditText.Text = Ctrl_D_Discount.ShowText;
                                }
                            }
                        }

                    }
                    catch
                    {
                    }
                }
                #endregion

                #region 仓库。
                // Unlike the unit and batch blocks, this block has no try of its own. A failure
                // here reaches the outer catch and skips the label refresh, the plugin call and
                // M_Ctrl_SetValue.
                if (Ctrl_Parent.ColumnType == Column_Type.D_Stock)
                {
                    // 仓位。
                    string WarePosID = "";
                    // Without a position control, an empty position ID is passed to the stock
                    // query.
                    if (Ctrl_D_Stock_Position != null)
                    {
                        // The position is passed as its ReturnID.
                        WarePosID = Ctrl_D_Stock_Position.ReturnID;
                    }

                    // 批号。
                    string BatchNo = "";
                    // Without a batch control, an empty batch is passed.
                    if (Ctrl_D_BatchNo != null)
                    {
                        // The batch is passed as its shown text, not its ReturnID.
                        BatchNo = Ctrl_D_BatchNo.ShowText;
                    }

                    // 校验是否指定仓库。
                    string WareID = "";
                    // The header warehouse is the default. It stays empty if there is no header
                    // warehouse control.
                    if (Ctrl_Bill_Stock != null)
                    {
                        // The header warehouse is passed as its ReturnID.
                        WareID = Ctrl_Bill_Stock.ReturnID;
                    }

                    // The body-row warehouse overrides the header warehouse only when it has a
                    // non-empty ID. Otherwise the header warehouse ID is used.
                    if (Ctrl_D_Stock != null)
                    {
                        // This compares against "" only, so a body warehouse whose ReturnID is
                        // null would still replace the header value.
                        if (Ctrl_D_Stock.ReturnID != "")
                        {
                            // The body warehouse ID replaces the header value.
                            WareID = Ctrl_D_Stock.ReturnID;
                        }
                    }

                    // The stock query needs the selected goods row for its goods ID, so without
                    // SelectRow the quantity is left unchanged.
                    if (Ctrl_D_StockNumber != null && SelectRow != null)
                    {
                        // The stock query always passes 1 in that argument position and blanks in
                        // the last four.
                        Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName,
                                                                                        SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                                        BatchNo, WareID, WarePosID, 1, "", "", "", "");

                        // 显示的名称。
                        if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                        {
                            ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }
                    }
                }
                #endregion

                #region 配置显示数量控件---库房可用库存。
                // Choosing either an in-warehouse or an out-warehouse on the header runs the same
                // batch and stock refresh.
                if (Ctrl_Parent.ColumnType == Column_Type.M_InStockID_Name ||
                    Ctrl_Parent.ColumnType == Column_Type.M_OutStockID_Name)
                {
                    #region 判断是否加载其它功能。
                    // 控件类型。
                    // 用户自定义功能插件 - 指定控件选中完成后执行.
                    if (Bill_Check_Event != null)
                    {
                        // The plugin hook runs before the batch list is rebuilt, so any changes it
                        // makes to Ctrl_Parent are what the queries below see.
                        Bill_Check_Event.Bill_StockChange_Last(ref Ctrl_Parent);
                    }
                    #endregion

                    // 批号。
                    string BatchNo = "";

                    #region 批号下拉框。
                    // Without a selected goods row, the batch list, both batch dates and the stock
                    // quantity are all left as they are.
                    if (SelectRow != null)
                    {
                        // 指定的下拉框项。
                        int Index = -1;
                        // StockPos feeds both the batch query and the stock query below.
                        string StockPos = "";
                        // Without a position control, an empty position is used.
                        if (Ctrl_D_Stock_Position != null)
                        {
                            // The position is used as its ReturnID.
                            StockPos = Ctrl_D_Stock_Position.ReturnID;
                        }

                        // 批号
                        if (Ctrl_D_BatchNo != null)
                        {
                            // 判断该商品是否需要指定跟踪。
                            if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                ref Ctrl_D_BatchNo))
                            {
                                // Stock is set on the next line to the warehouse just selected.
                                string Stock = "";

                                // The warehouse for the batch query is the header warehouse just
                                // chosen, not the body-row one.
                                Stock = Ctrl_Parent.ReturnID;


                                // Unit holds the body unit's ReturnID, or stays empty without a
                                // unit control.
                                string Unit = "";
                                // The unit value is read only when the unit control exists.
                                if (Ctrl_D_UnitName != null)
                                {
                                    // The unit's ReturnID is taken, not its shown text.
                                    Unit = Ctrl_D_UnitName.ReturnID;
                                }


                                // The batch table is replaced for the goods, the warehouse just
                                // chosen and the position. This is the only place in this method
                                // that passes null as the first argument, and the fixed blank
                                // strings fill the trailing arguments.
                                Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName,
                                                                               SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                               Stock, StockPos, D_DataTable,
                                                                               "", "", "", "", "");

                                // 传递查询表到下拉框。
                                Ctrl_D_BatchNo.ComBox_Items = new string[1];

                                // 判断查询表是否有值。
                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // With no batch rows the list keeps its single null slot from
                                    // new string[1]. The price list above uses an empty string for
                                    // this instead.
                                    Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                }

                                // 指定项。
                                string TempStr_01 = Ctrl_D_BatchNo.ShowText.Trim();

                                // The same loop fills the items and searches for the current
                                // batch, so Index is a valid row position in the new table
                                // whenever it is not -1.
                                for (int j = 0; j < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; j++)
                                {
                                    // 设置下拉框可选项。
                                    Ctrl_D_BatchNo.ComBox_Items[j] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[j]["ProjectName"].ToString();

                                    // A blank batch never matches. If several rows match, the last
                                    // one wins.
                                    if (string.IsNullOrWhiteSpace(TempStr_01) == false)
                                    {
                                        // Both sides are trimmed. For example, a shown batch of "
                                        // B01 " matches a row whose TrueProjectID is "B01".
                                        if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[j]["TrueProjectID"].ToString().Trim() == TempStr_01)
                                        {
                                            // Index is shared with the production-date and
                                            // valid-date blocks below. It stays -1 when there is
                                            // no batch control, the goods is not batch-tracked, or
                                            // nothing matched.
                                            Index = j;
                                        }
                                    }
                                }

                                // 判断跟踪批号号三个控件是否是只读属性。
                                if (Ctrl_D_BatchNo.IsReadOnly == true)
                                {
                                    // 未指定。
                                    if (Index == -1)
                                    {
                                        // Only a read-only batch control is cleared or
                                        // repositioned. An editable one keeps whatever text it has
                                        // even when that batch is absent from the new list.
                                        Ctrl_D_BatchNo.ShowText = "";
                                        // The return value is cleared together with the text, so
                                        // no stale batch ID remains.
                                        Ctrl_D_BatchNo.ReturnID = "";

                                        // The text is written only when it differs.
                                        if (((EditText)Ctrl_D_BatchNo.CtrlName).Text != Ctrl_D_BatchNo.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo.CtrlName).Text = Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                    // 进指定项。
                                    else
                                    {
                                        // Only the item index moves. ShowText and ReturnID are
                                        // left as they are because the row was matched by that
                                        // batch text.
                                        Ctrl_D_BatchNo.ComBoxItem_Index = Index;
                                    }
                                }
                            }
                        }

                        // 指定生产日期。
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // Each batch-related control is checked through IsBatchonType with its
                            // own ref. If the batch block did not run or did not match, Index is
                            // still -1 here and a read-only date is cleared.
                            if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow,
                                                                SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                ref Ctrl_D_BatchNo_ProductDate))
                            {
                                // 判断跟踪批号号三个控件是否是只读属性。
                                if (Ctrl_D_BatchNo_ProductDate.IsReadOnly == true)
                                {
                                    // 未指定。
                                    if (Index == -1)
                                    {
                                        // A read-only production date with no matched batch is
                                        // emptied so it cannot show a date from another batch.
                                        Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                        // The return value is cleared as well.
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = "";

                                        // The text is written only when it differs.
                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                    // 进指定项。
                                    else
                                    {
                                        // The production date is taken from the matched batch row.
                                        // This relies on Index being valid in
                                        // Ctrl_D_BatchNo.ComBoxDataTable, which the batch block
                                        // above guarantees.
                                        Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[Index]["TrueProductDate"].ToString();
                                        // The production date is kept as the same text in ShowText
                                        // and ReturnID.
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;

                                        // The text is written only when it differs.
                                        if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                }
                            }
                        }

                        // 指定有效期。
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            // The valid-date control follows the same batch-tracking and read-only
                            // rules as the production date.
                            if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow,
                                                                SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                ref Ctrl_D_BatchNo_ValidDate))
                            {
                                // 判断跟踪批号号三个控件是否是只读属性。
                                if (Ctrl_D_BatchNo_ValidDate.IsReadOnly == true)
                                {
                                    // 未指定。
                                    if (Index == -1)
                                    {
                                        // A read-only valid date with no matched batch is emptied.
                                        Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                        // The return value is cleared as well.
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = "";

                                        // The text is written only when it differs.
                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                    // 进指定项。
                                    else
                                    {
                                        // The valid date is taken from the same matched batch row
                                        // as the production date.
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[Index]["TrueValidDate"].ToString();
                                        // Here ReturnID is set first and copied into ShowText, the
                                        // reverse of the production-date order, but both hold the
                                        // same text.
                                        Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;

                                        // The text is written only when it differs.
                                        if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                }
                            }
                        }

                        // 仓库
                        if (Ctrl_D_BatchNo != null)
                        {
                            // 获取批号值，可能为空。
                            BatchNo = Ctrl_D_BatchNo.ShowText;
                        }


                        // 判断是否需要刷新第三方配置显示的数量控件 - 门店库存。
                        if (Ctrl_D_StockNumber != null)
                        {
                            // Stock on hand is queried with the header warehouse just selected,
                            // together with the current storage position and batch.
                            Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName,
                                                                                            SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                                                            BatchNo, Ctrl_Parent.ReturnID, StockPos, 1, "", "", "", "");

                            // 显示的名称。
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                    }
                    #endregion
                }
                #endregion

                #region 实时刷新第三方配置显示的数量控件 / 验单数量。
                // 控件类型。
                if (Ctrl_Parent.ColumnType == Column_Type.D_UnitName ||
                    Ctrl_Parent.ColumnType == Column_Type.D_BatchNo ||
                    Ctrl_Parent.ColumnType == Column_Type.M_InStockID_Name ||
                    Ctrl_Parent.ColumnType == Column_Type.M_OutStockID_Name ||
                    Ctrl_Parent.ColumnType == Column_Type.M_ClientID_Name ||
                    Ctrl_Parent.ColumnType == Column_Type.M_SupplierID_Name ||
                    Ctrl_Parent.ColumnType == Column_Type.D_Stock_Position)
                {
                    // The outer try is a second guard around the quantity label. Any failure here
                    // leaves the label as it was and still lets the plugin call run.
                    try
                    {
                        #region 验单数量
                        // A failure in either lookup stops the label update part-way. The label
                        // may then show only the checked part without " - ".
                        try
                        {
                            // Without a selected goods row the label is not touched.
                            if (SelectRow != null)
                            {
                                // 校验是否开启验单引用。
                                if (TextView_Check_Number != null)
                                {
                                    // 使用商品ID和批号匹配,不需要控制仓库和仓位.
                                    DataRow GoodsRow = FindGoodsList("");
                                    // The checked part comes from D_Qty_ColumnName of the matched
                                    // row, formatted by DecmailToString, and becomes an empty
                                    // string if that returns null.
                                    if (GoodsRow != null)
                                    {
                                        // The label reads "checked - original". For example, "5.00
                                        // - 8" means 5 checked against 8 on the referenced bill. A
                                        // missing row shows "0.00" for the checked part and "0"
                                        // for the original part.
                                        TextView_Check_Number.Text = Global_Variables.FunctionSet.DecmailToString(GoodsRow[D_Qty_ColumnName].ToString()) ?? "";
                                    }
                                    else
                                    {
                                        // With no matched row, the checked part shows "0.00", so
                                        // the label still has a value before " - " is appended.
                                        TextView_Check_Number.Text = "0.00";
                                    }

                                    // 原商品数量。
                                    DataRow OldRow = FindGoodsList_Old();
                                    // The old row is looked up separately from GoodsRow, so either
                                    // part can be missing on its own.
                                    if (OldRow != null)
                                    {
                                        // The original quantity is read from the Std_Discount
                                        // column of the old row.
                                        TextView_Check_Number.Text = TextView_Check_Number.Text + " - " + Global_Variables.FunctionSet.DecmailToString(OldRow["Std_Discount"].ToString());
                                    }
                                    else
                                    {
                                        // With no old row, the original part is " - 0",
                                        // unformatted, unlike the "0.00" of the checked part.
                                        TextView_Check_Number.Text = TextView_Check_Number.Text + " - 0";
                                    }
                                }
                            }
                        }
                        catch { }
                        #endregion
                    }
                    catch
                    { }
                }
                #endregion
                #endregion

                #region 接口.
                // The plugin receives true when the control belongs to the header list and false
                // when it belongs to a body row.
                if (Bill_Check_Event != null)
                {
                    // 判断Ctrl_M_List数组中是否仅包含当前控件。
                    if (M_CtrlList.Contains(Ctrl_Parent) == false)
                    {
                        // false tells the plugin the control is not in M_CtrlList, so it is
                        // treated as a body control.
                        Bill_Check_Event.ComBox_Change(this, false, ref Ctrl_Parent, ref M_CtrlList, ref D_CtrlList);
                    }
                    else
                    {
                        // true tells the plugin the control is in M_CtrlList, a header control.
                        // Ctrl_Parent and both lists go by ref, so the plugin may replace them
                        // before M_Ctrl_SetValue runs.
                        Bill_Check_Event.ComBox_Change(this, true, ref Ctrl_Parent, ref M_CtrlList, ref D_CtrlList);
                    }
                }
                #endregion
                // Only header controls push their value into the other header controls. Body
                // controls stop after the plugin call.
                if (M_CtrlList.Contains(Ctrl_Parent) == true)
                {
                    // 台面控件值赋值。
                    M_Ctrl_SetValue(Ctrl_Parent, ref Ctrl_ParentList);
                }
            }
            catch
            {
            }
        }

        //------
        // 查询 填充新的表体一行记录对控件的赋值.
        //------
        public void Fill_D_CtrlValue_UI(Context context)
        {
            // 填充新的表体一行记录对控件赋值.
            try
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    // The fill runs on the UI thread because it writes to views, and the caller
                    // may be on a background thread.
                    FindGoodsInfo_OldGoods_UI(context);
                });
            }
            catch
            {
            }
        }

        // 控制键盘位置方法:
        // 输入法是否弹出后,界面控件的移动属性关闭.


        protected void GoToCurrsors(Context context, ref CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            // 控件选择项为控件类型。
            if (CurrentCtrl != null)
            {
                // Controls with InputTypes.Null are not given focus and do not receive keyboard
                // handling.
                if (((EditText)CurrentCtrl.CtrlName).InputType != Android.Text.InputTypes.Null)
                {
                    // 指定指正进入.
                    ((EditText)CurrentCtrl.CtrlName).Focusable = true;
                    ((EditText)CurrentCtrl.CtrlName).FocusableInTouchMode = true;
                    ((EditText)CurrentCtrl.CtrlName).RequestFocus();

                    // 获取输入法对象,触发软键盘事件.
                    InputMethodManager manger = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

                    // 打印按钮.
                    if (IsShowPrint == true)
                    {
                        // "N900"           // 单据商品输入框.
                        // "V3-1"           // 单据商品输入框.
                        // "A36U"           // 单据商品输入框.
                        if (Global_Variables.CommonVariable.Android_Number_ALL.Contains("N900") || Global_Variables.CommonVariable.Android_Number_ALL.Contains("V3-1") ||
                            Global_Variables.CommonVariable.Android_Number_ALL.Contains("A36U"))
                        {
                            // 控件会自动滚动式进入.
                            manger.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                        }
                        else
                        {
                            // 手动强制隐藏软键盘.
                            manger.HideSoftInputFromWindow(((EditText)CurrentCtrl.CtrlName).WindowToken, HideSoftInputFlags.None);
                        }
                    }
                    else
                    {
                        // 控件会自动滚动式进入.
                        manger.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                    }

                    // A null control, or one whose input type is Null, skips this branch, so focus
                    // and keyboard stay as they were.
                    return;
                }
            }
        }
    }
}
