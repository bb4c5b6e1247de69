/*
 * Fills the detail-line entry controls for one chosen goods row and, in fast barcode mode, adds
 * that line to the bill directly. FillControlValues walks D_CtrlList once, in list order, and
 * picks a branch for each entry by its ColumnType. Help-list controls get a cached lookup table,
 * an items array and a default selection, while plain controls copy the goods row's column or
 * their DefValue. Values set earlier in the loop, such as the unit, unit rate and stock, are read
 * by later entries like discount, price and batch, so the order of D_CtrlList decides what those
 * lookups see. After the loop, the optional billHandler hooks run, the scanned barcode values are
 * dropped and Goods_Select_DataSet is disposed. The method then either calls AddGoodsList and
 * returns its message, or posts the filled values to the UI thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Data;

using System.Data.SqlClient;
//线程操作类

using FentaRix;

using XH_Bill;


using static FentaRix.Global_Variables;

using Licensing.Core;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Activity : Activity
	{	

        /// <summary>
        /// Fills every detail control in D_CtrlList from the chosen goods row SelectRow. Returns ""
        /// on success or when an exception is caught, and in fast-barcode mode returns the text
        /// from AddGoodsList or a message asking for a serial-number policy. str_Number_p is the
        /// quantity to use. When it equals the stored resource string, the quantity is looked up
        /// through PD_Unit_Number instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]string FillControlValues(Context context_p,bool IsExeScript_p,bool inputAssistTitle_ShowBillMessage_p=true,string str_Number_p="1")
		{

            // Everything below sits in one try. Many steps have no inner try of their own, such as
            // a help-list query, an items loop reading a Bill_Select_Element column, or a
            // SelectRow lookup by D_GoodsID_ColumnName. An exception from any of them skips every
            // later control, the billHandler hooks, the clearing of BarCodeReturnValue and the
            // disposal of Goods_Select_DataSet, and ends in the catch at the end of the method.
            try
            {
                #region 单位换算比
                // The unit rate is reset to 1 before the loop. It is changed only when a unit help
                // list resolves a selected row with a rate column, so a goods row with no unit
                // control keeps a rate of 1.
                _FUnitRate = 1;
                #endregion

                // With no selected goods row the control loop is skipped, but the image,
                // Fill_Ctrl_Last and fast-barcode steps below still run and index SelectRow. Any
                // failure there ends in the outer catch.
                if (SelectRow != null)
                {
                    // Controls are handled strictly in list order. When a branch reads another
                    // control (unit, stock, position, batch, client), it sees that control's value
                    // from this pass only if the control comes earlier in D_CtrlList. Otherwise it
                    // sees the value the control held before this call.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        #region 变量定义
                        // This is a reference to the list entry, and the struct name aside it is
                        // treated as an object: assignments through it (ReturnID, ShowText,
                        // IsReadOnly) land on D_CtrlList[i], as the discount branch writing
                        // D_CtrlList[i] directly relies on.
                        Struct_Class.CtrlMessage D_CtrlList_SetNull =  D_CtrlList[i];

                        //辅助，促销策略等使用的 商品编号
                        string str_c_GoodsID = D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString();
                        #endregion

                        // ColumnType picks how the value is derived. CtrlType (combobox, list view
                        // and so on) then decides whether a help list is built or the value is
                        // copied straight from SelectRow.
                        string CtrlType_Value = D_CtrlList_SetNull.ColumnType.ToString().Trim();
                        // Cases match the trimmed ColumnType text exactly and case-sensitively. A
                        // type written in another case, for example "string" instead of "STRING",
                        // matches no label and goes to the default branch, where it is compared
                        // with the resource-string kinds and then handled by the generic code.
                        switch (CtrlType_Value)
                        {
                            // The six labels share one body, so stock fields, the string kinds,
                            // edit fields and auto-numbered fields all get the same help-list or
                            // plain-copy handling.
                            case "BD_Stock":
                            case "STRING":
                            case "STRING[]":
                            case "STRINGARRAY":
                            case "EDIT":
                            case "自动编号":
                            #region 字符串、EditText
                            // The same five control types mark a help-list control in every branch
                            // below. The comparison is case-insensitive. A new list-style control
                            // type has to be added to each copy of this condition.
                            if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                            {
                                #region 帮助列表
                                // A help list is built only once per control. On later fills the
                                // cached table and items are reused and only the default selection
                                // is recomputed.
                                if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                {
                                    #region 获取 帮助列表信息
                                    // A table named "<FieldsName>_其他" in Goods_Select_DataSet
                                    // overrides the query. It is copied because the DataSet is
                                    // disposed at the end of this method.
                                    if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                    {
                                        // The copy also gives the control a table of its own, so
                                        // the store RowFilter applied below changes only the
                                        // control's table and not the one held in
                                        // Goods_Select_DataSet.
                                        D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                    }
                                    else
                                    {
                                        // Bill_Select_Before_Judge receives the control lists and
                                        // the current entry by ref and returns the SQL that
                                        // ExecuteFill runs to build the list.
                                        string str_judgeSql = User_ChangeClass.Bill_Select_Before_Judge(context_p, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref D_CtrlList_SetNull, D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString(), false,  SelectRow);

                                        // The activity itself is passed as the query context here.
                                        // The returned table has to hold both columns named in
                                        // Bill_Select_Element. Otherwise the items loop below
                                        // throws on the missing column and the outer catch ends
                                        // the fill.
                                        D_CtrlList_SetNull.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, str_judgeSql, null, true, false);
                                    }
                                    #endregion

                                    #region 仓库权限
                                    // When the user has a store restriction list, the help list is
                                    // cut down to those stores. An empty list means no filter.
                                    if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        // Builds a quoted, comma-separated list, e.g. stores A1
                                        // and B2 give 'A1','B2'. The values are placed into the
                                        // filter text as they are.
                                        string str_storeNumber = "";
                                        for (int i_stoJursNum = 0; i_stoJursNum < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i_stoJursNum++)
                                        {
                                            if (i_stoJursNum == 0)
                                            {
                                                // The first store gets no leading comma. Each later
                                                // one is appended with ",'" before it, so the commas
                                                // fall only between entries.
                                                str_storeNumber = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i_stoJursNum].ToString() + "'";
                                            }
                                            else
                                            {
                                                str_storeNumber += ",'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i_stoJursNum].ToString() + "'";
                                            }
                                        }

                                        // Bill_Select_Element is read as "idColumn,textColumn".
                                        // The filter here tests the second (text) column, e.g.
                                        // "StockID,StockName" filters on StockName in ('A1','B2').
                                        D_CtrlList_SetNull.ComBoxDataTable.DefaultView.RowFilter = " " + D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString() + " in (" + str_storeNumber + ") ";

                                        // ToTable materialises the filtered view, so the stored
                                        // table holds only the permitted rows and row indexes
                                        // below refer to it.
                                        D_CtrlList_SetNull.ComBoxDataTable = D_CtrlList_SetNull.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                    #endregion

                                    #region 赋值
                                    // The items array always gets one extra trailing "" entry, so
                                    // the list shows a blank choice and is never empty. Three rows
                                    // give four items, the last being "".
                                    D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    // Items are built in table row order, so an item's index
                                    // equals its row index. ComBoxItem_Index, set when a default
                                    // is chosen, can therefore serve as both.
                                    for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                    {
                                        // Each item shows the text column, the second part of
                                        // Bill_Select_Element. The ID, taken from the first part,
                                        // is stored only in ReturnID when a row is chosen.
                                        D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    // Rows.Count is the last slot in both cases. With 0 rows it is
                                    // slot 0 of the one-element array, so an empty list holds
                                    // exactly one blank item.
                                    D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                    #endregion
                                }

                                //选项默认值
                                string input_AssistTitle_DefStockid = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BD_Stock");

                                // A non-blank bill-level stock selection overrides the configured
                                // default stock ID.
                                if ((Ctrl_Bill_Stock != null) && Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                {
                                    // ReturnID is taken untrimmed. Only the blank test above trims
                                    // it, so a value such as " S01" is passed on with its space
                                    // and still matches later, because that comparison trims.
                                    input_AssistTitle_DefStockid = Ctrl_Bill_Stock.ReturnID;
                                }

                                // Falls back to the configured default again when the bill-level
                                // stock ID is only whitespace, since the check above trims for
                                // blanks while this one tests for whitespace.
                                if (string.IsNullOrWhiteSpace(input_AssistTitle_DefStockid))
                                {
                                    input_AssistTitle_DefStockid = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BD_Stock");
                                }

                                // Required fields are always re-defaulted. Optional fields are
                                // defaulted only while they are still blank, so a value the user
                                // already picked survives a refill.
                                if (!(Convert.ToBoolean(D_CtrlList_SetNull.Ctrl_DataRow["AllowEmpty"]))  || D_CtrlList_SetNull.ShowText == "")
                                {
                                    // A missing FieldsName column in SelectRow, or a
                                    // Bill_Select_Element without a second part, throws inside
                                    // this try. Whatever was assigned before the throw stays, and
                                    // the fallback after the catch can still pick row 0.
                                    try
                                    {
                                        string str_SetValue = "";
                                        // When any stock default exists it takes priority over the
                                        // goods row's own field value, for every list control in
                                        // this branch, not only stock controls.
                                        if (input_AssistTitle_DefStockid != "")
                                        {
                                            // Any non-blank stock default is used as the value to
                                            // match. For a help list whose ID column holds
                                            // something other than stock IDs, this usually finds
                                            // no match and the first-row fallback decides.
                                            str_SetValue = input_AssistTitle_DefStockid; //仓库默认值
                                        }
                                        else
                                            str_SetValue = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();

                                        // Matches on the ID column (first part of
                                        // Bill_Select_Element), case- and
                                        // whitespace-insensitively. The loop does not break, so
                                        // with duplicate IDs the last matching row wins.
                                        for (int jj = 0; jj < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; jj++)
                                        {
                                            if (str_SetValue.Trim().ToUpper() == D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                // The four assignments below are made together, so
                                                // ReturnID, ShowText, the selected row and the item
                                                // index always refer to the same table row.
                                                D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();
                                                // The text comes from the same row's display column,
                                                // so the control shows the name while ReturnID holds
                                                // the ID. For example, row S01/Main shows "Main" and
                                                // stores "S01".
                                                D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                                D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj];
                                                // Since items were built in row order, jj is also
                                                // the position of this row in ComBox_Items.
                                                D_CtrlList_SetNull.ComBoxItem_Index = jj;
                                            }
                                        }

                                        // With no match the first list row becomes the selection.
                                        // An empty table leaves the control blank.
                                        if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            // Example: rows S01/Main and S02/Back with a value of
                                            // S09 give no match, so ReturnID becomes S01 and
                                            // ShowText becomes Main.
                                            D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                            D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                            D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                            // Index 0 here points at the first real item, not at
                                            // the trailing blank.
                                            D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Repeats the first-row fallback for optional fields that were
                                // skipped above but still have no text.
                                try
                                {
                                    if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // This fallback acts only when ShowText is still empty at
                                        // this point. That happens when the block above ended in
                                        // its catch before a row was chosen, or when the block ran
                                        // but matched a row whose display text is empty.
                                        D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                        D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                        D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                        D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                    }
                                }
                                catch
                                {
                                }
                                #endregion
                            }
                            else
                            {
                                // Plain controls take the goods row's column named by FieldsName
                                // when present, otherwise the configured DefValue.
                                if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                {
                                    // The column value is copied as text with ToString. No type
                                    // conversion or formatting is applied, and a DBNull value
                                    // gives an empty string.
                                    D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                }
                                else
                                {
                                    // DefValue is taken as it stands whenever the goods row has no
                                    // column named by FieldsName. An empty FieldsName also lands
                                    // here unless the row happens to have a column with an empty
                                    // name.
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                            }
                            #endregion
                            break;

                            // Same as the string branch except that the stock default comes only
                            // from the in/out stock control, with no configured fallback.
                            case "INT":
                            #region 整数
                            if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                            {
                                #region 帮助列表
                                // The query uses the current SelectRow only on the first fill. A
                                // list whose rows depend on the goods keeps the rows from that
                                // first goods on later fills, until ComBoxDataTable is null again.
                                if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                    {
                                        // Override tables bypass the query here too, and are still
                                        // filtered by store below when the user has a store
                                        // restriction list.
                                        D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                    }
                                    else
                                    {
                                        string xh_sqlJudgeSql = User_ChangeClass.Bill_Select_Before_Judge(context_p, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,ref D_CtrlList_SetNull, D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString(), false, SelectRow);
                                        // The SQL comes from the same judge call as in the string
                                        // branch and runs with the activity as its context.
                                        D_CtrlList_SetNull.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, xh_sqlJudgeSql, null, true, false);
                                    }

                                    #region 仓库权限
                                    if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string str_storeNumber = "";
                                        for (int i_stoJursNum = 0; i_stoJursNum < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i_stoJursNum++)
                                        {
                                            if (i_stoJursNum == 0)
                                            {
                                                str_storeNumber = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i_stoJursNum].ToString() + "'";
                                            }
                                            else
                                            {
                                                str_storeNumber += ",'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i_stoJursNum].ToString() + "'";
                                            }
                                        }

                                        D_CtrlList_SetNull.ComBoxDataTable.DefaultView.RowFilter = " " + D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString() + " in (" + str_storeNumber + ") ";

                                        // Example: a list of three stocks with only one permitted
                                        // leaves a one-row table, so ComBox_Items becomes two
                                        // entries, that stock's name and "".
                                        D_CtrlList_SetNull.ComBoxDataTable = D_CtrlList_SetNull.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                    #endregion

                                    #region  赋值
                                    D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    else
                                    {
                                        // With no rows, the one-element blank array is set again,
                                        // so an empty list still ends with a single blank item.
                                        D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    }

                                    for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                    {
                                        D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    // With 2 rows the array reads [name0, name1, ""], and index 2
                                    // is the trailing blank.
                                    D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                    #endregion
                                }

                                //选项默认值
                                string str_InOut_DefStockid = "";
                                // Only a non-blank in/out stock selection is used here. When it is
                                // blank, the goods row's own field value is matched instead.
                                if ((Ctrl_Bill_InOutStock != null) && Ctrl_Bill_InOutStock.ReturnID.Trim() != "")//仓库默认值
                                {
                                    // A blank in/out stock selection leaves the default empty. The
                                    // configured BD_Stock default used by the string branch is
                                    // never consulted here.
                                    str_InOut_DefStockid = Ctrl_Bill_InOutStock.ReturnID;
                                }

                                // Same rule as above: required fields are always re-defaulted,
                                // optional ones only while blank.
                                if (!(Convert.ToBoolean(D_CtrlList_SetNull.Ctrl_DataRow["AllowEmpty"])) || D_CtrlList_SetNull.ShowText == "")
                                {
                                    try
                                    {
                                        string str_SetValue = "";
                                        // With an in/out stock chosen, its ID is matched against
                                        // every INT help list in this branch, not only stock
                                        // lists. Without one, the goods row's own FieldsName value
                                        // is matched.
                                        if (str_InOut_DefStockid != "")
                                        {
                                            str_SetValue = str_InOut_DefStockid;  //仓库默认值
                                        }
                                        else
                                            str_SetValue = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();

                                        // Both sides are trimmed and upper-cased, so " s01 "
                                        // matches "S01". The stored ReturnID keeps the table's own
                                        // spelling. The loop does not break, so with duplicate IDs
                                        // the last matching row wins.
                                        for (int jj = 0; jj < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; jj++)
                                        {
                                            if (str_SetValue.Trim().ToUpper() == D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                // Writes go through the list entry, so D_CtrlList[i]
                                                // holds this selection once the loop moves on.
                                                D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();
                                                D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                                D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj];
                                                D_CtrlList_SetNull.ComBoxItem_Index = jj;
                                            }
                                        }

                                        // Row 0 is also taken when a row did match but its display
                                        // text is empty, since the test looks only at ShowText.
                                        if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                            D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                            D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                            D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // This second fallback matters only when the block above left
                                // ShowText empty. That happens when the block ended in its catch
                                // before choosing a row, or when the field was skipped while
                                // empty.
                                try
                                {
                                    if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                        D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                        D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                        D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                    }
                                }
                                catch
                                {
                                }
                                #endregion
                            }
                            else
                            {
                                #region 直接给值
                                if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                {
                                    // The value is copied as text. No integer parsing happens, so
                                    // a row value of "3.5" is shown unchanged in an INT control.
                                    D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                }
                                else
                                {
                                    // DefValue is used as it stands, with no check that it is a
                                    // whole number.
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                                #endregion
                            }
                            #endregion
                            break;
                            // Unlike the other branches, a DOUBLE help list has no store filter.
                            // It selects the first row only when the list is first built, so a
                            // cached list keeps the earlier selection.
                            case "DOUBLE":
                            #region Double
                            // The same five CtrlType names decide between a help list and a plain
                            // copy, compared after ToUpper on both sides.
                            if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                            {
                                #region 赋值
                                if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                    {
                                        // An override table replaces the judge query for this
                                        // control, as in the other branches.
                                        D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                    }
                                    else
                                    {
                                        // Here the Activity and context arguments are passed in
                                        // the reverse order from the string and integer branches.
                                        D_CtrlList_SetNull.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context_p, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,ref D_CtrlList_SetNull, D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString(), false, SelectRow), null, true, false);
                                    }

                                    #region 赋值
                                    // The array set here is replaced on the next lines in both
                                    // cases, with Rows.Count + 1 slots for a non-empty table or
                                    // one blank slot for an empty one.
                                    D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    else
                                    {
                                        D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    }

                                    for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                    {
                                        // Item text comes from the second Bill_Select_Element
                                        // column, so a DOUBLE help list needs that setting in
                                        // idColumn,textColumn form as well.
                                        D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";

                                    // Row 0 is chosen at build time regardless of AllowEmpty or
                                    // the goods row's own value. The string and integer branches
                                    // try to match the ID first.
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                        D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                        // The selected row is kept so that code reading
                                        // Ctrl_SelectDataRow later sees the same row as the
                                        // displayed text.
                                        D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                        D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                    }

                                    #endregion
                                }
                                #endregion
                            }
                            else
                            {
                                #region 直接显示
                                if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                {
                                    // The value is copied as its ToString text. No numeric parsing
                                    // or rounding happens in this branch, unlike the price and
                                    // discount handling in the default branch.
                                    D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                }
                                else
                                {
                                    //默认值赋值
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                                #endregion
                            }
                            #endregion
                            break;
                            case "DATETIME":
                            #region 赋值
                            // A date that already has text is left alone, so refilling for a new
                            // goods line does not reset dates the user entered.
                            if (!string.IsNullOrWhiteSpace(D_CtrlList_SetNull.ShowText))
                            {
                                // This break leaves only the switch, not the for loop, so the
                                // remaining controls are still filled.
                                break;
                            }

                            // A goods row column named by FieldsName wins over DefValue. The text
                            // is copied without date parsing or formatting.
                            if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                            {
                                D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                            }
                            else
                            {
                                try
                                {
                                    // DefValue is copied raw here. A token such as DATE3 is not
                                    // expanded in this branch, only in the DatePicker path of the
                                    // default branch.
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                                catch
                                {
                                }
                            }
                            #endregion
                            break;
                            // QR-code controls are never filled from the goods row.
                            case "QRCODE2":
                            {
                                // This break ends the case at once, so the control keeps whatever
                                // text and list it already had.
                                break;
                            }

                            // The three unit kinds share one body. The list is keyed on the goods,
                            // and the default unit comes from the row's URate_UnitID column,
                            // "UnitID" unless changed.
                            case "UNITRATENAME":
                            case "BILLUNITNAME":
                            case "UNITNAME":
                            if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                            {

                                #region 单位

                                try
                                {
                                    // A unit control with a blank FieldsName is given a default
                                    // column name. This writes into the control's configuration
                                    // row, so it persists for later fills.
                                    if (D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString().Trim() == "")
                                    {
                                        D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"] = "单位编号";
                                    }
                                }
                                catch
                                {
                                }
                                // As elsewhere, the unit list is built only on the first fill for
                                // this control. It then keeps the units of the goods that was
                                // selected at that time.
                                if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                    {
                                        // An override table stands in for the goods unit list and
                                        // must still hold the Bill_Select_Element columns and, for
                                        // rate linking, the URate_ColumnName column.
                                        D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                    }
                                    else
                                    {

                                        // Without an override table the unit list comes from the
                                        // goods' own units, keyed by the goods ID column.
                                        D_CtrlList_SetNull.ComBoxDataTable = User_ChangeClass.GoodsUnitList(context_p, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                    }

                                    #region 赋值
                                    // The items follow the same layout as the other help lists:
                                    // one slot per unit plus a trailing blank.
                                    D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                    {
                                        // Display text comes from the second Bill_Select_Element
                                        // column, so a unit control still needs
                                        // Bill_Select_Element set even though its rows come from
                                        // GoodsUnitList.
                                        D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                    #endregion

                                }

                                // A missing URate_UnitID column in SelectRow throws here. The
                                // catch leaves the unit as it was, and the fallback below may
                                // still choose row 0.
                                try
                                {
                                    // The goods row's unit ID chooses the default unit.
                                    // Optional-field rules do not apply here; the unit is
                                    // re-selected on every fill.
                                    string name = SelectRow[URate_UnitID].ToString();

                                    // The loop does not stop at a match, so with duplicate unit
                                    // IDs the last matching unit is kept and its rate is the one
                                    // mirrored.
                                    for (int j = 0; j < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        if (name.Trim().ToUpper() == D_CtrlList_SetNull.ComBoxDataTable.Rows[j][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                        {
                                            D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[j][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                            D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[j][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                            // Ctrl_SelectDataRow is set here because _FUnitRate is
                                            // read from this row after the fallback.
                                            D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[j];
                                            D_CtrlList_SetNull.ComBoxItem_Index = j;

                                            #region 配合单位联动
                                            // When the list has a rate column, the matching unit's
                                            // rate is mirrored into the unit-rate control as both
                                            // its ID and its text.
                                            if (Ctrl_D_UnitRate != null)
                                            {
                                                if (D_CtrlList_SetNull.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                                {
                                                    #region 单位联动
                                                    // Example: a box unit whose T_UnitRate is 12 sets
                                                    // both the rate control's ReturnID and its ShowText
                                                    // to "12".
                                                    Ctrl_D_UnitRate.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[j][URate_ColumnName].ToString();
                                                    Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                    #endregion
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                try
                                {
                                    // Falls back to the first unit when the goods row's unit is
                                    // not in the list, and keeps the unit-rate control in step
                                    // with that row.
                                    if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // Unlike the string and integer branches, this fallback
                                        // applies even to optional fields, because the unit is
                                        // re-selected on every fill.
                                        D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                        D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                        D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                        D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                        #region 配合单位联动
                                        if (Ctrl_D_UnitRate != null)
                                        {
                                            if (D_CtrlList_SetNull.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                            {
                                                #region 单位联动
                                                // The rate is mirrored from row 0 so the rate
                                                // control always describes the unit now shown.
                                                Ctrl_D_UnitRate.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][URate_ColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                #endregion
                                            }
                                        }
                                        #endregion
                                    }
                                }
                                catch
                                {
                                }
                                // _FUnitRate is a field, so the rate chosen here outlives this
                                // call. Code that runs after the fill reads it until the next fill
                                // resets it to 1.
                                try
                                {
                                    // The rate of the selected unit becomes _FUnitRate. With no
                                    // selected row or no rate column the exception is swallowed
                                    // and the value stays 1.
                                    _FUnitRate = Convert.ToDouble(D_CtrlList_SetNull.Ctrl_SelectDataRow[URate_ColumnName]);
                                }
                                catch
                                {

                                }
                                #endregion
                            }
                            else
                            {
                                if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                {
                                    // A plain unit control only shows the row's text. No list is
                                    // built, and _FUnitRate stays 1 for this control.
                                    D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                }
                                else
                                {
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                            }
                            break;
                            // The stock number is taken from the override table's first cell, or
                            // computed from stock, batch and position.
                            case "自动批号":
                            #region 自动批号
                            if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                            {
                                try
                                {
                                    // Only the first row and first column of the override table
                                    // are used. An empty table throws inside the try, and the text
                                    // keeps its earlier value.
                                    D_CtrlList_SetNull.ShowText = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Rows[0][0].ToString();
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                // The stock number is looked up unless barcode mode is on and the
                                // bill does not read stock numbers.
                                if (!Check_Barcode.Checked || User_ChangeClass.IsReadStockNum(BillName,false))
                                {
                                    #region 货仓
                                    // Stock key order: the detail stock, else the bill stock, then
                                    // the PD number over both. For example, detail stock W1 with
                                    // PD number P9 gives P9.
                                    string str_FieldsName_Stock = "";

                                    if (Ctrl_D_Stock != null)
                                    {
                                        // The detail stock's ReturnID is used even when blank, so
                                        // an empty detail stock wins over a bill stock that is
                                        // set.
                                        str_FieldsName_Stock = Ctrl_D_Stock.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        // The bill-level stock is used only when there is no
                                        // detail stock control at all.
                                        str_FieldsName_Stock = Ctrl_Bill_Stock.ReturnID;
                                    }

                                    // A PD number control, when present, overrides the detail and
                                    // bill stock as the stock key. The same precedence is used for
                                    // price and batch below.
                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        str_FieldsName_Stock = Ctrl_Bill_PD_Number.ReturnID;
                                    }
                                    #endregion

                                    #region 批号
                                    string str_BatchNo = "";

                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        // The batch is passed by its display text, while stock and
                                        // position are passed by ReturnID.
                                        str_BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    #endregion

                                    #region 货位
                                    string str_StockPosition = "";

                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        // An absent position control gives an empty position.
                                        str_StockPosition = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    #endregion

                                    // Passes 1 as a fixed argument together with the current batch
                                    // and position. Batch and position controls filled later in
                                    // D_CtrlList are still blank at this point.
                                    D_CtrlList_SetNull.ShowText = User_ChangeClass.SelectStockNum(context_p, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), str_BatchNo, str_FieldsName_Stock, str_StockPosition, 1, "", "", "", "");
                                }
                            }
                            #endregion
                            break;


                            // Both labels lead to the same body.
                            case "帮助列表.可否修改":
                        case "帮助列表.是否可改":
                            #region 帮助列表.可否修改

                            // Starts read-only. IsBatchonType gets the entry by ref and can change
                            // it for batch-tracked goods.
                            D_CtrlList_SetNull.IsReadOnly = true;
                            //批号跟踪类型
                            User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref D_CtrlList_SetNull);

                            #endregion
                            // This branch sets no text and builds no list. It leaves only the
                            // read-only state and whatever IsBatchonType changes on the entry.
                            break;

                        case "下拉框选择语句":
                           if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                            {
                                #region 下拉框选择语句
                                // For this type, a cached list skips the whole step, so the
                                // default selection is not recomputed on refill.
                                if (D_CtrlList_SetNull.ComBoxDataTable != null)
                                {
                                    // As in the DATETIME case, this break leaves the switch only,
                                    // and the loop goes on to the next control.
                                    break;
                                }

                                if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                {
                                    // An override table replaces the configured statement, and the
                                    // same column split is then applied to it.
                                    D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                }
                                else
                                {
                                    // Here Bill_Select_Element is itself the SQL statement. The
                                    // same field is still split on ',' for its column names below,
                                    // so the statement text must split to give usable column names
                                    // at positions 0 and 1.
                                    D_CtrlList_SetNull.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context_p, D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString(), null, true, false);
                                }
                                
                                #region 赋值
                                D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                {
                                    D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                }

                                for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                {
                                    D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                // Row 0 becomes the selection when the list is first built,
                                // without trying to match the goods row's value.
                                if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                {
                                    D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                    D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                    D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                }
                                #endregion
                                #endregion
                            }
                            else
                            {
                                if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                {
                                    // A plain control of this type just copies the goods column or
                                    // DefValue. The statement in Bill_Select_Element is not run.
                                    D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                }
                                else
                                {
                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                }
                            }

                            break;

                        default:
                            // Control kinds stored as resource strings are compared by their
                            // resolved text. Any kind that matches none of them goes to the
                            // generic branch at the end.
                            if (CtrlType_Value == ResourceStrings.ReadStoredString(9842))
                            {
                                #region 辅助属性
                                // The flag is set before the check, so the control is read-only
                                // unless IsBatchonType changes that through its ref argument.
                                D_CtrlList_SetNull.IsReadOnly = true;
                                // Auxiliary-attribute lists are built only when IsBatchonType
                                // returns true. Otherwise the control stays read-only and keeps
                                // its text.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref D_CtrlList_SetNull))
                                {
                                    if (D_CtrlList_SetNull.CtrlType.ToUpper() == "combobox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "CheckBox".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "手持机下拉框".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "listview".ToUpper() || D_CtrlList_SetNull.CtrlType.ToUpper() == "帮助列表".ToUpper())
                                    {
                                        if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                        {
                                            // The auxiliary list comes from GoodssAuxiliaryList
                                            // for this goods ID. No override table is consulted,
                                            // unlike the other help lists.
                                            D_CtrlList_SetNull.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                            D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                            if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                            {
                                                D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                            }
                                            D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        try
                                        {
                                            // Only an empty text gets row 0. A value already shown
                                            // is kept across fills, even if a different goods row
                                            // is now selected.
                                            if (D_CtrlList_SetNull.ShowText == "" && D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();

                                                D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[0][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();

                                                D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[0];
                                                D_CtrlList_SetNull.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                        {
                                            // A plain control of this kind copies the goods column
                                            // or DefValue, but only when IsBatchonType returned
                                            // true. Otherwise the text is not touched.
                                            D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                        }
                                        else
                                        {
                                            D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                        }
                                    }
                                }
                                #endregion
                            }
                            else if (CtrlType_Value == ResourceStrings.ReadStoredString(9744))
                            {
                                #region 折扣
                                try
                                {
                                    // The discount is keyed by the client or, failing that, the
                                    // supplier, plus the unit chosen earlier in this loop. The
                                    // unit control therefore has to come before the discount in
                                    // D_CtrlList.
                                    string str_ClientID = "";
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        // The client takes priority. The supplier is used only
                                        // when the bill has no client control at all, not when the
                                        // client ID is blank.
                                        str_ClientID = Ctrl_Bill_Client.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        str_ClientID = Ctrl_Bill_Supplier.ReturnID;
                                    }

                                    string str_UnitID = "";
                                    // The unit lookup has its own try, so a failure there still
                                    // lets the discount be fetched with an empty unit ID.
                                    try
                                    {
                                        if (Ctrl_D_UnitName != null)
                                        {
                                            str_UnitID = Ctrl_D_UnitName.ReturnID;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The goods ID comes from the D_GoodsID_ColumnName column of
                                    // SelectRow. If that column is missing, the throw is caught
                                    // and the control keeps its previous text. Example: a result
                                    // of 0.9 shows "0.9".
                                    double dou_Discount = User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), str_ClientID, str_UnitID);
                                    // A zero or negative discount falls back to DefValue.
                                    if (dou_Discount > 0)
                                    {
                                        D_CtrlList[i].ShowText = dou_Discount.ToString();
                                    }
                                    else
                                    {
                                        // DefValue is used unchanged before the rounding test, so
                                        // a DefValue without the marker is never rounded.
                                        D_CtrlList[i].ShowText = D_CtrlList[i].Ctrl_DataRow["DefValue"].ToString();
                                    }

                                    if (D_CtrlList[i].ShowText.Contains(ResourceStrings.ReadStoredString(13654)))
                                    {
                                        // Text containing the resource-string marker is rounded to
                                        // 2 decimals, e.g. 0.8567 becomes 0.86. A non-numeric
                                        // value is swallowed.
                                        D_CtrlList[i].ShowText = Math.Round(Convert.ToDouble(D_CtrlList[i].ShowText), 2).ToString();
                                    }
                                }
                                catch
                                {
                                }
                                #endregion
                            }
                            else if (CtrlType_Value == ResourceStrings.ReadStoredString(9378))
                            {
                                #region 价格
                                // The customer control passed on is the client, else the supplier,
                                // else null when the bill has neither.
                                Struct_Class.CtrlMessage ctrl_Customer = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    ctrl_Customer = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    ctrl_Customer = Ctrl_Bill_Supplier;
                                }

                                Struct_Class.CtrlMessage ctrl_Stock = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    // The same order as the stock number: detail stock, else bill
                                    // stock, with the PD number below taking precedence over both.
                                    ctrl_Stock = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    ctrl_Stock = Ctrl_Bill_Stock;
                                }

                                if (Ctrl_Bill_PD_Number != null)
                                {
                                    ctrl_Stock = Ctrl_Bill_PD_Number;
                                }

                                string str_VipCard = "";
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    // An absent VIP card control gives an empty card number, which
                                    // is still passed to PriceFollow and ReadPrice.
                                    str_VipCard = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                // The price list is built once per control from the client, stock,
                                // batch, VIP card and unit rate. Unlike the other lists it has no
                                // trailing blank item.
                                if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                {
                                    string str_BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        // The batch text is read before the list is built. A batch
                                        // control placed later in D_CtrlList has not been filled
                                        // on this pass yet.
                                        str_BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }

                                    if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                    {
                                        // An override table replaces the whole price lookup and
                                        // must contain the resource-named columns read below.
                                        D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                    }
                                    else
                                    {
                                        D_CtrlList_SetNull.ComBoxDataTable = User_ChangeClass.PriceFollow(context_p, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, ctrl_Customer, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), ctrl_Stock, IsExeScript_p, str_BatchNo, str_VipCard, M_CtrlList, D_CtrlList);
                                    }

                                    D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                    if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // With rows, the array is exactly Rows.Count long, so item
                                        // and row indexes line up with nothing after them. With no
                                        // rows, the single blank from the line above remains.
                                        D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                    {
                                        // Item text comes from a column named by a resource
                                        // string, not from Bill_Select_Element.
                                        D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][ResourceStrings.ReadStoredString(13964)].ToString();
                                    }
                                }

                                // The default price is applied only when ReadPrice agrees. It can
                                // change the price, stock and discount controls through ref.
                                if (User_ChangeClass.ReadPrice(this, BillName, ctrl_Customer, Ctrl_Bill_PricePlan, str_VipCard, ref Ctrl_D_Price, ref ctrl_Stock, ref Ctrl_D_Discount))
                                {
                                    try
                                    {
                                        if (D_CtrlList_SetNull.ShowText == "")
                                        {
                                            // An empty price text is first replaced by a stored
                                            // resource value before the numeric test below reads
                                            // it.
                                            D_CtrlList_SetNull.ShowText = ResourceStrings.ReadStoredString(1672);
                                        }

                                        // A zero price is replaced by the first nonzero entry in
                                        // the price list. ReturnID is cleared because a price has
                                        // no ID.
                                        if (Convert.ToDouble(D_CtrlList_SetNull.ShowText) == 0)
                                        {
                                            // Example: with list prices 0, 0 and 12.5, the third
                                            // row is chosen, ShowText becomes "12.5" and
                                            // ComBoxItem_Index becomes 2.
                                            for (int jj = 0; jj < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; jj++)
                                            {
                                                if (Convert.ToDouble(D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][ResourceStrings.ReadStoredString(13844)]) != 0)
                                                {
                                                    D_CtrlList_SetNull.ReturnID = "";
                                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][ResourceStrings.ReadStoredString(13844)].ToString();
                                                    D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj];
                                                    D_CtrlList_SetNull.ComBoxItem_Index = jj;
                                                    // The search stops at the first nonzero price, so
                                                    // earlier rows win over later ones. If every row is
                                                    // zero, the price stays zero.
                                                    break;
                                                }
                                            }
                                        }

                                        // Prices are kept to 4 decimals.
                                        D_CtrlList_SetNull.ShowText = FentaRix.Global_Variables.FunctionSet.Double_Round(D_CtrlList_SetNull.ShowText, 4);
                                    }
                                    catch
                                    {
                                    }
                                }

                                try
                                {
                                    // A price taken from the scanned barcode overrides every
                                    // computed price. It is cleared after the loop so that it
                                    // applies to one fill only.
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.PriceValue != "")
                                    {
                                        D_CtrlList_SetNull.ShowText = Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                    }
                                }
                                catch
                                {
                                }
                                #endregion
                            }
                            else if (CtrlType_Value == ResourceStrings.ReadStoredString(9644))
                            {
                                #region 数量
                                // Starts from the resource default. An explicit quantity wins;
                                // otherwise the per-unit quantity from PD_Unit_Number is used when
                                // it is not blank.
                                D_CtrlList_SetNull.ShowText = ResourceStrings.ReadStoredString(1338);
                                try
                                {
                                    if (str_Number_p != ResourceStrings.ReadStoredString(1338))
                                    {
                                        // An explicit quantity is used as given, with no numeric
                                        // check at this point.
                                        D_CtrlList_SetNull.ShowText = str_Number_p;
                                    }
                                    else
                                    {
                                        // PD_Unit_Number receives SelectRow and the unit control
                                        // by ref and can change either before it returns the
                                        // per-unit count.
                                        string str_UnitNumber = User_ChangeClass.PD_Unit_Number(context_p, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                        if (str_UnitNumber != "")
                                        {
                                            // An empty result keeps the resource default set
                                            // above.
                                            D_CtrlList_SetNull.ShowText = str_UnitNumber;
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // A quantity parsed from the scanned barcode overrides both.
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.NumberValue != "")
                                    {
                                        // A scanned quantity such as "3" replaces whatever was set
                                        // above. A non-numeric one throws into the catch and the
                                        // earlier quantity stays.
                                        D_CtrlList_SetNull.ShowText = Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                    }
                                }
                                catch
                                {
                                }
                                #endregion
                            }
                            else if (CtrlType_Value == ResourceStrings.ReadStoredString(9760))
                            {
                                #region 批号
                                D_CtrlList_SetNull.IsReadOnly = true;
                                // The batch list and the barcode batch apply only when
                                // IsBatchonType returns true. Otherwise the control stays
                                // read-only with its old text.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref D_CtrlList_SetNull))
                                {
                                    // The batch list is built once, from the stock/PD precedence
                                    // and the position, and existing detail rows (D_DataTable) are
                                    // passed in with it. The list has no trailing blank item.
                                    if (D_CtrlList_SetNull.ComBoxDataTable == null)
                                    {
                                        #region 货仓
                                        string str_FieldsName_Stock = "";

                                        if (Ctrl_D_Stock != null)
                                        {
                                            // As in the stock number branch, the detail stock
                                            // ReturnID is used even when blank, and the PD number
                                            // below overrides it.
                                            str_FieldsName_Stock = Ctrl_D_Stock.ReturnID;
                                        }
                                        else if (Ctrl_Bill_Stock != null)
                                        {
                                            str_FieldsName_Stock = Ctrl_Bill_Stock.ReturnID;
                                        }

                                        if (Ctrl_Bill_PD_Number != null)
                                        {
                                            str_FieldsName_Stock = Ctrl_Bill_PD_Number.ReturnID;
                                        }
                                        #endregion

                                        #region 货位
                                        string str_StockPosition = "";

                                        if (Ctrl_D_Stock_Position != null)
                                        {
                                            str_StockPosition = Ctrl_D_Stock_Position.ReturnID;
                                        }
                                        #endregion

                                        if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                        {
                                            // An override table replaces the BatchNoFollow lookup
                                            // and must contain the resource-named column read for
                                            // the items.
                                            D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                        }
                                        else
                                        {
                                            // Five empty strings are passed as fixed trailing
                                            // arguments together with the goods, stock, position
                                            // and current detail lines.
                                            D_CtrlList_SetNull.ComBoxDataTable = User_ChangeClass.BatchNoFollow(context_p, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), str_FieldsName_Stock, str_StockPosition, D_DataTable, "", "", "", "", "");
                                        }

                                        D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                        if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                        {
                                            // As with prices, the item text comes from a
                                            // resource-named column rather than from
                                            // Bill_Select_Element.
                                            D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][ResourceStrings.ReadStoredString(13964)].ToString();
                                        }
                                    }

                                    try
                                    {
                                        // A batch from the scanned barcode replaces the text even
                                        // when it is not in the list.
                                        if (BarCodeReturnValue != null && BarCodeReturnValue.BatchNoValue != "")
                                        {
                                            // The batch text is replaced, but ReturnID, the
                                            // selected row and the item index are left as they
                                            // were.
                                            D_CtrlList_SetNull.ShowText = BarCodeReturnValue.BatchNoValue;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                try
                                {
                                    // Exact, case-sensitive CtrlType match. DATE1 is the bill
                                    // start date, DATE2 the range "start~today", DATE3 today. Any
                                    // other DefValue leaves the text unchanged.
                                    if (D_CtrlList_SetNull.CtrlType == "DatePicker")
                                    {
                                        // An empty DefValue leaves a DatePicker untouched.
                                        if (D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString() != "")
                                        {
                                            // DefValue is upper-cased before the switch, so
                                            // "date3" works the same as DATE3.
                                            switch (D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString().ToUpper())
                                            {
                                                case "DATE1":
                                                    {
                                                        D_CtrlList_SetNull.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                                        break;
                                                    }
                                                case "DATE2":
                                                    {
                                                        // The range is written as two yyyy-MM-dd dates
                                                        // joined by "~", the bill start date first and the
                                                        // current local date second.
                                                        D_CtrlList_SetNull.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "~" + DateTime.Now.ToString("yyyy-MM-dd");
                                                        break;
                                                    }
                                                case "DATE3":
                                                    {
                                                        // DateTime.Now gives the device's local date.
                                                        D_CtrlList_SetNull.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An optional field that already has text is left
                                        // untouched. Every other field is refilled.
                                        if ((D_CtrlList_SetNull.ShowText != "") && Convert.ToBoolean(D_CtrlList_SetNull.Ctrl_DataRow["AllowEmpty"]))
                                        {
                                        }
                                        else
                                        {
                                            #region 帮助列表
                                            // Only an exact lower-case "combobox" builds a list in
                                            // this generic path. Other help-list spellings skip
                                            // straight to the plain copy below.
                                            if (D_CtrlList_SetNull.CtrlType == "combobox" && D_CtrlList_SetNull.ComBoxDataTable == null)
                                            {
                                                if (Goods_Select_DataSet.Tables.Contains(str_c_GoodsID + "_其他"))
                                                {
                                                    D_CtrlList_SetNull.ComBoxDataTable = Goods_Select_DataSet.Tables[str_c_GoodsID + "_其他"].Copy();
                                                }
                                                else
                                                {
                                                    // The judge SQL is run with context_p as its
                                                    // context, as in the DOUBLE branch.
                                                    D_CtrlList_SetNull.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context_p, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList,ref D_CtrlList_SetNull, D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString(), false, SelectRow), null, true, false);
                                                }
                                                #region 赋值
                                                D_CtrlList_SetNull.ComBox_Items = new string[1] { "" };
                                                if (D_CtrlList_SetNull.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    D_CtrlList_SetNull.ComBox_Items = new string[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count + 1];
                                                }

                                                for (int iii = 0; iii < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; iii++)
                                                {
                                                    D_CtrlList_SetNull.ComBox_Items[iii] = D_CtrlList_SetNull.ComBoxDataTable.Rows[iii][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                                }
                                                // As in the other branches, the last slot is the
                                                // trailing blank, and an empty table yields a single
                                                // blank item.
                                                D_CtrlList_SetNull.ComBox_Items[D_CtrlList_SetNull.ComBoxDataTable.Rows.Count] = "";
                                                #endregion
                                            }
                                            if (SelectRow.Table.Columns.Contains(D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()))
                                            {
                                                // Even with a list ready, a goods row column named
                                                // by FieldsName sets the text directly, and no ID is
                                                // matched for it. Only when the column is absent is
                                                // DefValue used and then matched to the list.
                                                D_CtrlList_SetNull.ShowText = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["FieldsName"].ToString()].ToString();
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // A missing DefValue column leaves the text as it
                                                    // was instead of ending this branch.
                                                    D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                                }
                                                catch
                                                {
                                                }

                                                #region 选项默认值
                                                try
                                                {
                                                    // A combobox's DefValue is text. It is matched
                                                    // against the display column and mapped to its ID.
                                                    // With no match, both ShowText and ReturnID end up
                                                    // blank.
                                                    if (D_CtrlList_SetNull.CtrlType == "combobox")
                                                    {
                                                        // DefValue is held aside because ShowText is cleared
                                                        // next and only a matching list row restores it.
                                                        string str_DefText = D_CtrlList_SetNull.ShowText;
                                                        D_CtrlList_SetNull.ReturnID = "";
                                                        D_CtrlList_SetNull.ShowText = "";
                                                        // The loop does not break, so with duplicate display
                                                        // texts the last match wins. Ctrl_SelectDataRow is
                                                        // read through D_CtrlList[i], the same entry.
                                                        for (int jj = 0; jj < D_CtrlList_SetNull.ComBoxDataTable.Rows.Count; jj++)
                                                        {
                                                            if (str_DefText.Trim().ToUpper() == D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString().Trim().ToUpper())
                                                            {
                                                                // ReturnID is taken from the ID column, the first
                                                                // part of Bill_Select_Element, of the row whose text
                                                                // matched.
                                                                D_CtrlList_SetNull.ReturnID = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[0].ToString()].ToString();
                                                                D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.ComBoxDataTable.Rows[jj][D_CtrlList_SetNull.Ctrl_DataRow["Bill_Select_Element"].ToString().Split(',')[1].ToString()].ToString();
                                                                D_CtrlList_SetNull.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[jj];
                                                                D_CtrlList_SetNull.ComBoxItem_Index = jj;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                #endregion
                                            }

                                            if (D_CtrlList_SetNull.CtrlType == "CheckBox" || D_CtrlList_SetNull.CtrlType == "combobox")
                                            {
                                                #region 下拉框用当前行的值赋予 ReturnID
                                                try
                                                {
                                                    // CheckBox and combobox IDs are then overwritten
                                                    // with the goods row's column named by the Forfeit
                                                    // setting, replacing any ID matched above whenever
                                                    // that column exists.
                                                    D_CtrlList_SetNull.ReturnID = SelectRow[D_CtrlList_SetNull.Ctrl_DataRow["Forfeit"].ToString()].ToString();
                                                }
                                                catch
                                                {

                                                }
                                                #endregion
                                            }
                                            #endregion
                                        }
                                    }
                                }
                                catch
                                {
                                    // On any failure a required field falls back to DefValue. An
                                    // optional one keeps whatever was set before the failure.
                                    if (!Convert.ToBoolean(D_CtrlList_SetNull.Ctrl_DataRow["AllowEmpty"]))
                                    {
                                        // If AllowEmpty is missing or not a boolean, the test
                                        // above throws out of this catch into the outer one. That
                                        // ends the fill for all later controls.
                                        D_CtrlList_SetNull.ShowText = D_CtrlList_SetNull.Ctrl_DataRow["DefValue"].ToString();
                                    }
                                }
                            }
                            // Every path through the default branch ends here, so the loop moves
                            // on to the next control.
                            break;

                        }
                    }
                }

                #region 设置商品图片

                // The image is not loaded during fast barcode entry or when the caller does not
                // want the bill message refreshed.
                if (billHandler != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                {
                    if (inputAssistTitle_ShowBillMessage_p)
                    {
                        // The image is passed by ref as Image_D_Ctrl_Bmp, so the handler can
                        // replace that bitmap field directly.
                        billHandler.Detail_Image_Select(context_p, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                    }
                }

                if (billHandler != null)
                {
                    // Fill_Ctrl_Last runs after every control has its default, so it can rely on
                    // the final values.
                    billHandler.Fill_Ctrl_Last(context_p, ref M_CtrlList, ref D_CtrlList, ref SelectRow);
                }
                #endregion

                // Clears the scanned values so that the next fill, from a list selection rather
                // than a scan, does not reuse them.
                BarCodeReturnValue = null;

                #region 释放下拉框的资源
                // The override tables were copied into the controls above, so disposing the source
                // DataSet leaves the lists intact.
                Goods_Select_DataSet.Dispose();
                #endregion

                #region 快速扫码填充单据
                // Is_FastBarcode is set by the scanning code and by batch selection of several
                // goods. In either mode the line is added here instead of being shown for editing.
                if (Is_FastBarcode)
                {
                    #region 获取商品编号
                    string str_goodsid_fastbarcode = "";

                    try
                    {
                        // A missing goods ID column leaves the ID empty, and that empty ID is
                        // still passed to Get_Goods_IsSN.
                        str_goodsid_fastbarcode = SelectRow[D_GoodsID_ColumnName].ToString();
                    }
                    catch
                    {
                    }
                    #endregion

                    DataTable dt_tableSerialNumber = null;
                    // For serial-numbered goods a chosen serial-number value is required. It is
                    // wrapped in a one-column table named by the serial-number settings.
                    if (SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref SelectRow, str_goodsid_fastbarcode) && SN_Privilege.SN_TableName != "")
                    {
                        #region 走表务策略
                        // This method never sets Select_SN_Value. Whatever value it holds when the
                        // fill starts is the one used for every line added in fast mode.
                        if (Select_SN_Value != "")
                        {
                            dt_tableSerialNumber = new DataTable();
                            // The column is named by Sn_SerialNumberColumn, so the table matches
                            // the serial-number settings used by AddGoodsList.
                            dt_tableSerialNumber.Columns.Add(SN_Privilege.Sn_SerialNumberColumn, typeof(string));
                            // Example: with Sn_SerialNumberColumn "SN" and Select_SN_Value "A",
                            // the table holds one row whose SN is "A".
                            dt_tableSerialNumber.Rows.Add(Select_SN_Value);
                        }
                        else
                        {
                            #region 终止
                            ((Activity)context_p).RunOnUiThread(ReportErrorChime);

                            // Plays the error chime on the UI thread and stops without adding the
                            // line.
                            return "请选择要执行的表务策略.";
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        // Goods without serial tracking, or a blank SN_TableName, pass null, and
                        // AddGoodsList adds the line without serial data.
                        dt_tableSerialNumber = null;
                    }

                    #region add
                    // Fast mode adds the line straight away. -1 is passed as the last argument,
                    // and null is passed for the serial table when the goods are not
                    // serial-numbered.
                    string str_returnValue = AddGoodsList(context_p, dt_tableSerialNumber, null, -1);

                    // Any non-empty message plays the notice on the UI thread. The same message is
                    // returned to the caller.
                    if (str_returnValue != "")
                    {
                        ((Activity)context_p).RunOnUiThread(ReportErrorNotice);
                    }

                    // Fast mode returns here and skips the UI refresh below.
                    return str_returnValue;

                    #endregion
                }

                #endregion

                // Pushes the filled values to the UI thread only when the caller asked for the
                // bill message to be shown.
                if (inputAssistTitle_ShowBillMessage_p)
                {
                    PostToUiThread(context_p);
                }

            }
            catch (Exception ex)
            {
                // Errors are shown only outside fast barcode mode. In fast mode a failure is
                // silent and the method returns "".
                if (!Is_FastBarcode)
                {
                    // BillName is passed as the message title, with null replaced by "".
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "Bill_SN_Activity-->ContorlValue_Set_Null", BillName == null ? "" : BillName, true);
                }
            }

			// A success outside fast mode and every caught failure both return "", so an empty
			// result does not prove that the fill worked.
			return "";
		}
	}
}
