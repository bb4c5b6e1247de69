/*
 * Fills the detail-entry controls of a bill screen from one detail row, with each control handled
 * according to its column type. Fill_D_Ctrl_List_ShowText walks D_CtrlList and sets each control's
 * ShowText. For list-type controls it also sets ReturnID, the selected option row and the option
 * index, and it writes text to the control's EditText only when the text differs. Option tables
 * are loaded into ComBoxDataTable when it is null and kept on the control. Fill_ComBox_Items turns
 * them into item strings, Select_ComBox_Row matches the row's value against them, and
 * Select_ComBox_First picks the first option when nothing is shown. The unit rate _FUnitRate is
 * recomputed, a detail image may be loaded, and a post-fill hook runs last.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;



using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 填充addview数据到Ctrl中
        /// </summary>
        private void Fill_D_Ctrl_List_ShowText(DataRow Output_DataRow)
        {
            // Any exception not caught inside a case stops the loop for the remaining controls,
            // skips the image and the hook, and is reported by the catch at the end.
            try
            {
                // Reset first so that the rate stays 1 unless an $AutoText$ unit control below
                // reads a numeric rate from its selected option.
                _FUnitRate = 1;
                // With no selected goods row nothing is filled. Most cases also index SelectRow
                // for the goods ID, so they depend on this check.
                if (SelectRow != null)
                {
                    // Controls are filled in list order. Some cases read the state of other
                    // controls, such as the batch control's ShowText and the unit control's option
                    // index. Those values reflect the current row only if those controls were
                    // filled earlier in this loop.
                    for (int i = 0; i < D_CtrlList.Count; i++) //遍历Ctrl
                    {
                        // CtrlMessage can be assigned null below, so it is a reference type.
                        // Changes made through G and through the ref helpers update the entry held
                        // in D_CtrlList.
                        FentaRix.Struct_Class.CtrlMessage G = D_CtrlList[i];
                        // The case labels are compared exactly, after trimming.
                        // Is_ComBox_CtrlType, used inside several cases, compares CtrlType without
                        // regard to case.
                        switch (G.ColumnType.ToString().Trim())      //Ctrl控件
                        {
                            // Date columns start read-only. They become editable, and get this
                            // row's text, only when IsBatchonType returns true for the row's goods
                            // ID. Otherwise the existing text is left in place.
                            case "$Date$":
                            case "$Date_YYMMDD$":
                                {
                                    G.IsReadOnly = true;
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref G))
                                    {
                                        G.IsReadOnly = false;
                                        // The text is the raw value of the detail column named by
                                        // the control's "names" entry. No date formatting is
                                        // applied in this case.
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        // Setting EditText.Text fires the view's text-change
                                        // listeners even when the value is equal. Comparing first
                                        // keeps unchanged controls from triggering them.
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            //单选列表框
                            case "$CheckBoxlist$":
                                {
                                    // The batch list is only built, and the text only set, when
                                    // IsBatchonType returns true. Otherwise the control is marked
                                    // read-only and left as it is.
                                    G.IsReadOnly = true;
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref G))
                                    {
                                        // The batch option table is built only while
                                        // ComBoxDataTable is null. A table cached on this control
                                        // stays in use for later rows unless it is cleared
                                        // elsewhere.
                                        if (G.ComBoxDataTable == null)      //设置值
                                        {
                                            // Stock precedence: the detail stock control first,
                                            // then the bill stock control. A stock-count bill
                                            // number control, when present, replaces either
                                            // choice. For example, with a detail stock "S1" and a
                                            // count number control returning "P9", "P9" is used.
                                            string Batch_Stock_ID = "";
                                            if (Ctrl_D_Stock != null)
                                            {
                                                Batch_Stock_ID = Ctrl_D_Stock.ReturnID;
                                            }
                                            else if (Ctrl_Bill_Stock != null)
                                            {
                                                Batch_Stock_ID = Ctrl_Bill_Stock.ReturnID;
                                            }

                                            if (Ctrl_Bill_PD_Number != null)
                                            {
                                                Batch_Stock_ID = Ctrl_Bill_PD_Number.ReturnID;      //盘点单
                                            }

                                            // Stays empty when there is no stock-position control.
                                            string Batch_Stock_Location_ID = "";
                                            if (Ctrl_D_Stock_Position != null)
                                            {
                                                Batch_Stock_Location_ID = Ctrl_D_Stock_Position.ReturnID;       //仓位ID
                                            }
                                            G.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Batch_Stock_ID, Batch_Stock_Location_ID, D_DataTable, "", "", "", "", "");

                                            // With zero batch rows, the one-slot array is left
                                            // holding null rather than an empty string.
                                            G.ComBox_Items = new string[1];
                                            if (G.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                G.ComBox_Items = new string[G.ComBoxDataTable.Rows.Count];
                                            }
                                            // Items come from the "ComBox_text" column, and no
                                            // trailing blank item is added, unlike
                                            // Fill_ComBox_Items.
                                            for (int k = 0; k < G.ComBoxDataTable.Rows.Count; k++)      //单选列表框
                                            {
                                                G.ComBox_Items[k] = G.ComBoxDataTable.Rows[k]["ComBox_text"].ToString();
                                            }
                                        }

                                        // The row's value is shown whether or not it appears among
                                        // the batch options.
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();    //设置默认值
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            case "$CheckStatus$":
                            case "$BillStatus$":
                            case "$TextView_Barcode$":
                            case "$EditText$":
                                {
                                    // List-type controls get their options from a query built from
                                    // the control's "ForeignKey" entry. Other controls just show
                                    // the raw detail value.
                                    if (Is_ComBox_CtrlType(G.CtrlType))
                                    {
                                        if (G.ComBoxDataTable == null)      //加载下拉框列表
                                        {
                                            // The query builder receives both control lists and G
                                            // by ref along with the selected row.
                                            string Select_Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref G, G.Ctrl_DataRow["ForeignKey"].ToString(), false, SelectRow);
                                            G.ComBoxDataTable = FunctionSet.ExecuteFill(this, Select_Sql, null, true, false);
                                            // When the user has store restrictions, options are
                                            // narrowed to those stores before the items are built.
                                            if (CommonVariable.Store_Jurisdiction.Count > 0)       //门店权限过滤
                                            {
                                                // Builds a quoted, comma-separated list. For
                                                // example, stores A and B give 'A','B'.
                                                string Store_IDs = "";
                                                for (int k = 0; k < CommonVariable.Store_Jurisdiction.Count; k++)
                                                {
                                                    if (k == 0)
                                                    {
                                                        Store_IDs = "'" + CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                                    }
                                                    else
                                                    {
                                                        Store_IDs = Store_IDs + ",'" + CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                                    }
                                                }
                                                // Filters on the second entry of ComBox_Columns. For
                                                // example, "ID,Name" with stores A and B gives the
                                                // filter " Name in ('A','B')".
                                                G.ComBoxDataTable.DefaultView.RowFilter = " " + G.Ctrl_DataRow["ComBox_Columns"].ToString().Split(',')[1] + " in (" + Store_IDs + ")";
                                                // ToTable copies only the filtered rows into a new
                                                // table. Item positions and the option indexes set
                                                // later then refer to the filtered rows.
                                                G.ComBoxDataTable = G.ComBoxDataTable.DefaultView.ToTable();
                                            }
                                            // Items are built after filtering so that item k
                                            // matches table row k.
                                            Fill_ComBox_Items(ref G);
                                        }
                                        // A failed match, such as a missing column, is ignored,
                                        // and the control keeps whatever it showed before.
                                        try
                                        {
                                            Select_ComBox_Row(ref G, Output_DataRow);
                                        }
                                        catch { }
                                        // Select_ComBox_Row does not clear ShowText when nothing
                                        // matches. The first option is therefore chosen only when
                                        // ShowText is already empty.
                                        try
                                        {
                                            Select_ComBox_First(ref G);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            case "$EditText_Barcode$":
                            case "$EditText_Number$":
                                {
                                    if (Is_ComBox_CtrlType(G.CtrlType))
                                    {
                                        // For these types the list is loaded once; the row match
                                        // and the default-first choice run on every line.
                                        if (G.ComBoxDataTable == null)      //加载下拉框列表
                                        {
                                            // Unlike the previous case, no store filter is applied
                                            // to these options.
                                            G.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref G, G.Ctrl_DataRow["ForeignKey"].ToString(), false, SelectRow), null, true, false);
                                            Fill_ComBox_Items(ref G);
                                        }
                                            try
                                            {
                                                Select_ComBox_Row(ref G, Output_DataRow);
                                            }
                                            catch { }
                                            // This call is not wrapped in its own try. An
                                            // exception here, for example from a ComBox_Columns
                                            // value with no comma, reaches the outer catch and
                                            // stops the loop.
                                            Select_ComBox_First(ref G);
                                        if (Convert.ToBoolean(G.Ctrl_DataRow["IsRead_Only"])) { break; }
                                    }
                                    else
                                    {
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            //单位
                            case "$AutoText$":
                                {
                                    if (Is_ComBox_CtrlType(G.CtrlType))
                                    {
                                        if (G.ComBoxDataTable == null)      //加载单位列表
                                        {
                                            // Unit options are loaded per goods ID from the
                                            // selected row, but only when the control has no table
                                            // yet.
                                            G.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            Fill_ComBox_Items(ref G);
                                        }
                                        try
                                        {
                                            Select_ComBox_Row(ref G, Output_DataRow);
                                        }
                                        catch { }
                                        try
                                        {
                                            Select_ComBox_First(ref G);
                                        }
                                        catch { }
                                        try
                                        {
                                            // The rate comes from the selected unit option's
                                            // URate_ColumnName column. For example, a rate of "12"
                                            // gives 12.0. With no selected option row, or a value
                                            // that cannot be converted, the rate keeps its earlier
                                            // value, which is 1 unless set before.
                                            _FUnitRate = Convert.ToDouble(G.Ctrl_SelectDataRow[URate_ColumnName]);     //单位换算速率
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            //辅助属性
                            case "$TextView$":
                                {
                                    if (Is_ComBox_CtrlType(G.CtrlType))
                                    {
                                        // This break leaves the switch, so the auxiliary-attribute
                                        // control is not touched when IsBatchonType returns false.
                                        if (!User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref G))
                                        {
                                            break;
                                        }
                                        if (G.ComBoxDataTable == null)      //设置值
                                        {
                                            // Options are loaded per goods ID from the selected
                                            // row, only while the control has no table.
                                            G.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            Fill_ComBox_Items(ref G);
                                        }
                                        try
                                        {
                                            Select_ComBox_Row(ref G, Output_DataRow);
                                        }
                                        catch { }
                                        try
                                        {
                                            Select_ComBox_First(ref G);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            // Price options are requested again on every call, with no check on an
                            // existing table. The request uses the client, stock, batch, VIP card
                            // and unit taken from other controls.
                            case "$VIP$":
                                {
                                    //供应商或客户
                                    FentaRix.Struct_Class.CtrlMessage Ctrl_Client = null;
                                    // A client control takes precedence over a supplier control.
                                    // Ctrl_Client stays null when neither exists.
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        Ctrl_Client = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        Ctrl_Client = Ctrl_Bill_Supplier;
                                    }
                                    //仓库
                                    FentaRix.Struct_Class.CtrlMessage Ctrl_Stock = null;
                                    // Same stock precedence as in the batch list: detail stock,
                                    // then bill stock, with a stock-count number control replacing
                                    // both.
                                    if (Ctrl_D_Stock != null)
                                    {
                                        Ctrl_Stock = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        Ctrl_Stock = Ctrl_Bill_Stock;
                                    }

                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        Ctrl_Stock = Ctrl_Bill_PD_Number;      //盘点单
                                    }
                                    //批次号
                                    string Ctrl_BatchNo_Text = "";
                                    // Uses the batch control's current ShowText, which may already
                                    // have been set for this row earlier in the loop.
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        Ctrl_BatchNo_Text = Ctrl_D_BatchNo.ShowText;
                                    }
                                    //会员卡号
                                    string Ctrl_VIP_ID = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        Ctrl_VIP_ID = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    string Unit_ID = "";
                                    string Unit_Text = "";
                                    string S_Rate = "";
                                    // Unit ID, name and rate come from the unit control's selected
                                    // option. If the control or its table is null, or the index is
                                    // out of range, each falls back to the matching column of the
                                    // selected goods row.
                                    try
                                    {
                                        Unit_ID = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_UnitID].ToString();
                                    }
                                    catch
                                    {
                                        Unit_ID = SelectRow[URate_UnitID].ToString();
                                    }
                                    try
                                    {
                                        Unit_Text = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_UnitName].ToString();
                                    }
                                    catch
                                    {
                                        Unit_Text = SelectRow[URate_UnitName].ToString();
                                    }
                                    try
                                    {
                                        S_Rate = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_ColumnName].ToString();
                                    }
                                    catch
                                    {
                                        S_Rate = SelectRow[URate_ColumnName].ToString();
                                    }

                                    G.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Client, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Unit_ID, Unit_Text, Convert.ToDouble(S_Rate), Ctrl_Stock, false, Ctrl_BatchNo_Text, Ctrl_VIP_ID, M_CtrlList, D_CtrlList);

                                    // With no price rows, the list holds a single empty item.
                                    G.ComBox_Items = new string[1];
                                    G.ComBox_Items[0] = "";
                                    if (G.ComBoxDataTable.Rows.Count > 0)      //列表框获取值
                                    {
                                        G.ComBox_Items = new string[G.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int k = 0; k < G.ComBoxDataTable.Rows.Count; k++)      //单选列表框
                                    {
                                        G.ComBox_Items[k] = G.ComBoxDataTable.Rows[k]["ComBox_text"].ToString();
                                    }

                                    //load明细的值
                                    try
                                    {
                                        // The shown value is the detail row's own value, not one
                                        // chosen from the price options just loaded.
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        // Trims trailing zeros after the decimal point for
                                        // display. If reading or formatting fails, the catch below
                                        // shows empty text.
                                        G.ShowText = FunctionSet.DecmailToString(G.ShowText.Trim());        //把小数点后多余的0去掉
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    catch
                                    {
                                        G.ShowText = "";
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            case "$VIP_Real$":
                                {
                                    // Nothing here catches a failure, so a missing column or a
                                    // failed conversion reaches the outer catch.
                                    G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                    G.ShowText = FunctionSet.DecmailToString(G.ShowText.Trim());        //把小数点后多余的0去掉
                                    if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }

                                    break;
                                }

                            case "$CheckBox$":
                                {
                                    try
                                    {
                                        // A missing column or a failed cast falls to the catch,
                                        // which clears the text.
                                        G.ShowText = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    catch
                                    {
                                        G.ShowText = "";
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }

                            default:
                                {
                                    try
                                    {
                                        User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref G);
                                        if (G.ColumnType.ToString().Trim() == "$Date$" || G.ColumnType.ToString().Trim() == "$Date_YYMMDD$")
                                        {
                                            if (Output_DataRow[G.Ctrl_DataRow["Column_Name"].ToString()].ToString() != "")       //是否为空值
                                            {
                                                G.ShowText = Convert.ToDateTime(Output_DataRow[G.Ctrl_DataRow["Column_Name"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                                if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                            }
                                        }
                                        else
                                        {
                                            // The value normally comes from the "Column_Name"
                                            // column. A control whose CtrlType is $TextView$ reads
                                            // the "names" column instead.
                                            string Combox_Column_Name = G.Ctrl_DataRow["Column_Name"].ToString();
                                            if (G.CtrlType == "$TextView$")     //只读
                                            {
                                                Combox_Column_Name = G.Ctrl_DataRow["names"].ToString();
                                            }
                                            // The column's .NET type name decides the formatting.
                                            // A column that does not exist throws here, and the
                                            // catch below then shows empty text.
                                            string Column_Data_Type = Output_DataRow.Table.Columns[Combox_Column_Name].DataType.Name;
                                            // Only Decimal, Double, Int32 and Int64 count as
                                            // numeric. Other types, such as Single, are shown with
                                            // plain ToString.
                                            if (Column_Data_Type == "Decimal" || Column_Data_Type == "Double" || Column_Data_Type == "Int32" || Column_Data_Type == "Int64")     //数值类型
                                            {
                                                G.ShowText = FunctionSet.DecmailToString(Output_DataRow[Combox_Column_Name].ToString());        //把小数点后多余的0去掉
                                                if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                            }
                                            else
                                            {
                                                G.ShowText = Output_DataRow[Combox_Column_Name].ToString();
                                                if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                            }
                                            // For these list types, ReturnID is read back from the
                                            // "names" column, so the stored ID follows the detail
                                            // row.
                                            if (G.CtrlType == "$CheckBoxlist$" || G.CtrlType == "$RadioButton$")
                                            {
                                                try
                                                {
                                                    G.ReturnID = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();        //如果单选值被单位改了,则反回来重新赋值
                                                }
                                                catch { }
                                                //加载下拉框列表
                                                try
                                                {
                                                    // Only $RadioButton$ controls reload their options
                                                    // here, and they reload on every call.
                                                    // $CheckBoxlist$ controls keep their current table.
                                                    if (G.CtrlType == "$RadioButton$")
                                                    {
                                                        G.ComBoxDataTable = FunctionSet.ExecuteFill(null, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref G, G.Ctrl_DataRow["ForeignKey"].ToString(), false, SelectRow), null, true, false);
                                                        Fill_ComBox_Items(ref G);
                                                    }
                                                }
                                                catch { }

                                            }

                                            //批次号列表
                                            try
                                            {
                                                // The conditions are checked left to right.
                                                // IsBatchonType is therefore called for every
                                                // $RadioButtonVIP$ control, even when its table is
                                                // already loaded, and the batch list is built only
                                                // when no table exists.
                                                if (G.CtrlType == "$RadioButtonVIP$" && User_ChangeClass.IsBatchonType(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref G) && G.ComBoxDataTable == null)
                                                {
                                                    string Batch_Stock_ID = "";
                                                    if (Ctrl_D_Stock != null)
                                                    {
                                                        Batch_Stock_ID = Ctrl_D_Stock.ReturnID;
                                                        // Unlike the $CheckBoxlist$ case, an empty detail
                                                        // stock ID falls back to the bill stock ID. A
                                                        // stock-count number control still replaces both.
                                                        if (Batch_Stock_ID == "" && Ctrl_Bill_Stock != null)
                                                        {
                                                            Batch_Stock_ID = Ctrl_Bill_Stock.ReturnID;
                                                        }
                                                    }
                                                    else if (Ctrl_Bill_Stock != null)
                                                    {
                                                        Batch_Stock_ID = Ctrl_Bill_Stock.ReturnID;
                                                    }

                                                    if (Ctrl_Bill_PD_Number != null)
                                                    {
                                                        Batch_Stock_ID = Ctrl_Bill_PD_Number.ReturnID;      //盘点单
                                                    }

                                                    string Batch_Stock_Location_ID = "";
                                                    if (Ctrl_D_Stock_Position != null)
                                                    {
                                                        Batch_Stock_Location_ID = Ctrl_D_Stock_Position.ReturnID;       //仓位ID
                                                    }
                                                    G.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Batch_Stock_ID, Batch_Stock_Location_ID, D_DataTable, "", "", "", "", "");

                                                    // With zero batch rows, the single slot is left
                                                    // null. Otherwise there is one item per row from
                                                    // "ComBox_text".
                                                    G.ComBox_Items = new string[1];
                                                    if (G.ComBoxDataTable.Rows.Count > 0)
                                                    {
                                                        G.ComBox_Items = new string[G.ComBoxDataTable.Rows.Count];
                                                    }
                                                    for (int k = 0; k < G.ComBoxDataTable.Rows.Count; k++)      //单选列表框
                                                    {
                                                        G.ComBox_Items[k] = G.ComBoxDataTable.Rows[k]["ComBox_text"].ToString();
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure while filling this control falls back to
                                        // empty text.
                                        G.ShowText = "";
                                        if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                                    }
                                    break;
                                }
                        }
                    }

                    //显示图片
                    try
                    {
                        // Image loading errors are swallowed so that the post-fill hook below
                        // still runs.
                        if (Bill_Custom != null)
                        {
                            // Detail images are skipped during fast barcode entry and when detail
                            // images are turned off.
                            if (IsDCtrl_ShowImage && Is_FastBarcode == false)       //如果是快捷录入就跳过
                            {
                                // The bitmap is returned by ref. If it comes back null, the
                                // ImageView keeps whatever image it showed before.
                                Bill_Custom.Detail_Image_Select(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);       //明细图片加载
                                if (Image_D_Ctrl_Bmp != null)
                                {
                                    // The bitmap is scaled to 100 by 100 before display, and
                                    // Image_D_Ctrl_Bmp keeps the unscaled bitmap.
                                    Bitmap _Bmp = FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                    Image_ImageView.SetImageBitmap(_Bmp);
                                }
                            }
                        }
                    }
                    catch { }

                    //单据控件加载后的方法
                    if (Bill_Custom != null)
                    {
                        // Runs after every control is filled. The row is passed by ref, so the
                        // hook may replace the caller's variable. It is skipped if an exception
                        // reached the outer catch.
                        Bill_Custom.Change_Fill_D_Ctrl_After(this, ref Output_DataRow);      //加载明细后的方法
                    }
                }
            }
            catch (Exception se)
            {
                // BillName may be null and is passed as an empty string in that case.
                FunctionSet.MessgeError(this, se, "", "error2189", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 是否为下拉列表类控件
        /// </summary>
        private bool Is_ComBox_CtrlType(string CtrlType)
        {
            // The comparison ignores case, so "$combox$" counts as a list type. The five list
            // types are $RadioButton$, $CheckBoxlist$, $ComBox$, $ComBoxList$ and
            // $RadioButtonVIP$. A null CtrlType throws.
            return CtrlType.ToUpper() == "$RadioButton$".ToUpper() || CtrlType.ToUpper() == "$CheckBoxlist$".ToUpper() || CtrlType.ToUpper() == "$ComBox$".ToUpper() || CtrlType.ToUpper() == "$ComBoxList$".ToUpper() || CtrlType.ToUpper() == "$RadioButtonVIP$".ToUpper();
        }

        /// <summary>
        /// 加载下拉框显示项,最后加一行空行
        /// </summary>
        private void Fill_ComBox_Items(ref FentaRix.Struct_Class.CtrlMessage G)
        {
            // A table with n rows gives n+1 items, the last one empty. For example, 3 rows give
            // items 0 to 2 from the table and an empty item at index 3. An empty table gives one
            // empty item.
            G.ComBox_Items = new string[1];      //默认1行空行
            if (G.ComBoxDataTable.Rows.Count > 0)
            {
                G.ComBox_Items = new string[G.ComBoxDataTable.Rows.Count + 1];
            }
            for (int k = 0; k < G.ComBoxDataTable.Rows.Count; k++)      //单选列表框
            {
                // The display text is the column named by the second entry of ComBox_Columns. A
                // value with no comma throws IndexOutOfRangeException.
                G.ComBox_Items[k] = G.ComBoxDataTable.Rows[k][G.Ctrl_DataRow["ComBox_Columns"].ToString().Split(',')[1]].ToString();
            }
            // Index Rows.Count is always the last slot: index 0 of the one-slot array when the
            // table is empty, otherwise the extra slot.
            G.ComBox_Items[G.ComBoxDataTable.Rows.Count] = "";
        }

        /// <summary>
        /// 按明细的值选中下拉框中对应的行
        /// </summary>
        private void Select_ComBox_Row(ref FentaRix.Struct_Class.CtrlMessage G, DataRow Output_DataRow)
        {
            // The value to match is read from the detail column named by "names". A missing column
            // throws to the caller, and every caller in this file wraps the call in a try.
            string Select_Value = Output_DataRow[G.Ctrl_DataRow["names"].ToString()].ToString();
            // The loop does not stop at the first hit, so when several rows match, the last one
            // sets the selection and the index.
            for (int k = 0; k < G.ComBoxDataTable.Rows.Count; k++)
            {
                // The match trims both sides and ignores case against the column named by the
                // first entry of ComBox_Columns. For example, " a01 " matches "A01".
                if (Select_Value.Trim().ToUpper() == G.ComBoxDataTable.Rows[k][G.Ctrl_DataRow["ComBox_Columns"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                {
                    // ReturnID keeps the untrimmed value from the detail row, not the option
                    // table's spelling.
                    G.ReturnID = Select_Value;
                    // The shown text comes from the detail row's "Column_Name" column, not from
                    // the option table.
                    G.ShowText = Output_DataRow[G.Ctrl_DataRow["Column_Name"].ToString()].ToString();
                    G.Ctrl_SelectDataRow = G.ComBoxDataTable.Rows[k];
                    G.ComBoxItem_Index = k;
                    if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
                }
            }
        }

        /// <summary>
        /// 没有显示值时默认选中下拉框第一行
        /// </summary>
        private void Select_ComBox_First(ref FentaRix.Struct_Class.CtrlMessage G)
        {
            // Acts only when nothing is shown and options exist. With an empty table the control
            // is left unchanged.
            if (G.ShowText == "" && G.ComBoxDataTable.Rows.Count > 0)
            {
                // Takes the ID from the first ComBox_Columns entry and the text from the second,
                // the same layout Select_ComBox_Row and Fill_ComBox_Items use.
                G.ReturnID = G.ComBoxDataTable.Rows[0][G.Ctrl_DataRow["ComBox_Columns"].ToString().Split(',')[0]].ToString();
                G.ShowText = G.ComBoxDataTable.Rows[0][G.Ctrl_DataRow["ComBox_Columns"].ToString().Split(',')[1]].ToString();
                G.Ctrl_SelectDataRow = G.ComBoxDataTable.Rows[0];
                G.ComBoxItem_Index = 0;
                if (((EditText)G.CtrlName).Text != G.ShowText) { ((EditText)G.CtrlName).Text = G.ShowText; }
            }
        }
    }
}
