/*
 * Fills the detail-row controls of a bill screen from the currently selected goods row. In
 * quick-scan mode it then checks the scanned serial number and adds the goods to the bill.
 * FillBillRowControls walks D_CtrlList in order and handles each CtrlMessage by its column type:
 * it loads or copies a lookup table, builds the item list and picks a selection from SelectRow,
 * the stock and partner controls, barcode data or configured defaults. The controls share state
 * while the loop runs. The unit branch sets _FUnitRate and the unit-rate control, and the price,
 * batch and stock-number branches read the batch, stock, unit and client controls, so list order
 * decides which of those values are already set. After the loop it applies a goods-list price,
 * calls the handler hooks, clears barcodeMessage and disposes CacheDataSet, so a new cache is
 * needed before the next call. The serial checks then query the used and check tables of
 * SN_Privilege before AddGoodsList runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Licensing.Core;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 添加商品
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="CopyBill">是否复制单</param>
        /// <param name="IsImage">是否要读取图片</param>
        /// <param name="Store_Num">库存数量</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FillBillRowControls(Context e, bool CopyBill, bool IsImage = true, string Store_Num = "1")
        {
            // Fills every detail control in D_CtrlList from SelectRow and then, in quick-scan
            // mode, checks the serial number and adds the goods. It returns an empty string on
            // success or when nothing was added, and a message when the serial check or
            // AddGoodsList refuses. Exceptions are reported through MessgeError and also end in an
            // empty string.
            try
            {
                // The rate starts at 1 for every fill. Only the SelectD_Unit branch overwrites it,
                // so a bill without a unit control, or a unit row without a numeric rate column,
                // keeps a rate of 1.
                _FUnitRate = 1.0;
                // A null SelectRow skips only the control loop. The price override, handler calls,
                // cache disposal and add steps after the loop still run.
                if (SelectRow != null)
                {
                    // Controls are handled strictly in list order. Later branches read ShowText
                    // and ReturnID of the batch, stock and unit controls, which earlier iterations
                    // of this same loop may just have set.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // The element is read into ctrlMessage and all work below goes through
                        // this variable. Several lookups also receive it by ref, so they may
                        // change its fields too.
                        CtrlMessage ctrlMessage = D_CtrlList[i];
                        // cacheKey is the value held in the column of the control's definition row
                        // that stored string 10734 names. Every cache lookup below uses cacheKey +
                        // "_DetailLeftCtrl" as the table name in CacheDataSet.
                        string cacheKey = ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString();
                        // ColumnType is trimmed before matching, so trailing spaces in the
                        // configuration do not send a control to the default branch. Each case
                        // label appears in two spellings that lead to the same code.
                        string columnType = ctrlMessage.ColumnType.ToString().Trim();
                        // Every case ends with break. The only continue, in the generic path of
                        // the default branch, jumps straight to the next control.
                        switch (columnType)
                        {
                            // Edit-style controls of this type are handled as a lookup list. They
                            // get a list table, an optional store-permission filter and a
                            // selection driven by the bill stock ID or the row value.
                            case "DataTime":
                            case "日期型":
                                {
                                    // Both sides are uppercased, so the type is compared
                                    // case-insensitively against five edit-style names. Only these
                                    // take the list path. Every other control type goes to the
                                    // plain row-or-default assignment at the end of the case.
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        // A list already on the control is kept with its items and
                                        // filtered rows. On a refill only the selection steps
                                        // below are computed again.
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            // A cached table, when present, replaces the query
                                            // entirely. The SQL built from Ctrl_QuerySQL_Before
                                            // runs only when CacheDataSet has no entry for this
                                            // control.
                                            if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                            {
                                                // A copy is taken because the cached table is
                                                // filtered and replaced below. CacheDataSet is also
                                                // disposed at the end of this method, so the control
                                                // must not keep a reference into it.
                                                ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                            }
                                            else
                                            {
                                                // Bill_Select_Before_Judge receives both control
                                                // lists and this control by ref and returns the SQL
                                                // text that ExecuteFill runs next. SelectRow is
                                                // passed so the query can depend on the current
                                                // goods row.
                                                string sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlMessage, ctrlMessage.Ctrl_DataRow["Ctrl_QuerySQL_Before"].ToString(), true, SelectRow);
                                                // The filled table becomes the control's own list.
                                                // The store filter below may replace it with a
                                                // filtered copy.
                                                ctrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, sql, null, true, false);
                                            }
                                            // Store filtering applies only when the user has store
                                            // permissions listed. An empty Store_Jurisdiction
                                            // leaves the whole list available.
                                            if (CommonVariable.Store_Jurisdiction.Count > 0)
                                            {
                                                string storeList = "";
                                                for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                                {
                                                    // The first entry opens the list without a comma and
                                                    // each later one adds ",'ID'". With stores A and B
                                                    // the text is 'A' after the first pass and 'A','B'
                                                    // after the second.
                                                    if (j == 0)
                                                    {
                                                        storeList = "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                    }
                                                    else
                                                    {
                                                        storeList = storeList + ",'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                    }
                                                }
                                                // Ctrl_BindField holds "idColumn,textColumn". Index
                                                // 0 is the ID and index 1 is the display column, and
                                                // a value without a comma makes every [1] lookup
                                                // throw. The store list is a quoted, comma-separated
                                                // list: two allowed stores S1 and S2 give 'S1','S2'.
                                                ctrlMessage.ComBoxDataTable.DefaultView.RowFilter = ResourceStrings.ReadStoredString(2798) + ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString() + ResourceStrings.ReadStoredString(10720) + storeList + ResourceStrings.ReadStoredString(8678);
                                                // ToTable materialises the filtered view. Later code
                                                // indexes Rows directly, so it must see only the
                                                // allowed stores and not the whole table.
                                                ctrlMessage.ComBoxDataTable = ctrlMessage.ComBoxDataTable.DefaultView.ToTable();
                                            }
                                            // Items get one more slot than there are rows, and the
                                            // last slot is a blank choice. With 3 rows there are 4
                                            // items and index 3 is "". With no rows the single
                                            // slot holds the blank.
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            // Item k is the display column of row k, in table
                                            // order. This keeps ComBox_Items[k] and Rows[k]
                                            // aligned, so ComBoxItem_Index can point into both.
                                            for (int k = 0; k < ctrlMessage.ComBoxDataTable.Rows.Count; k++)
                                            {
                                                ctrlMessage.ComBox_Items[k] = ctrlMessage.ComBoxDataTable.Rows[k][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                            }
                                            // Writing the blank at index Rows.Count fills the
                                            // extra slot. With zero rows that index is 0, which
                                            // the one-element array created above still has.
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        // The bill-level stock control wins over the configured
                                        // default. The default is read again if the control's ID
                                        // turns out blank.
                                        string stockID = FunctionSet.Get_DefValue_ID(ResourceStrings.ReadStoredString(6300));
                                        // ReturnID is trimmed only for this check. An ID with
                                        // surrounding spaces is stored as it is, and the matching
                                        // loop below trims both sides.
                                        if (this.Ctrl_Bill_Stock != null && this.Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                        {
                                            stockID = this.Ctrl_Bill_Stock.ReturnID;
                                        }
                                        if (string.IsNullOrWhiteSpace(stockID))
                                        {
                                            stockID = FunctionSet.Get_DefValue_ID(ResourceStrings.ReadStoredString(6300));
                                        }
                                        // The selection is computed again when the control is not
                                        // editable or shows nothing yet, so an editable control
                                        // with text keeps its current choice. Ctrl_Can_Eit must
                                        // convert to a boolean. A DBNull there throws outside the
                                        // inner try and ends in the method's outer catch.
                                        if (!Convert.ToBoolean(ctrlMessage.Ctrl_DataRow["Ctrl_Can_Eit"]) || ctrlMessage.ShowText == "")
                                        {
                                            try
                                            {
                                                string id = "";
                                                // Any stock ID, default or chosen, takes precedence
                                                // over the value already stored in the row. The row
                                                // value is used only when both are empty.
                                                if (stockID != "")
                                                {
                                                    id = stockID;
                                                }
                                                else
                                                {
                                                    // With no stock ID, the control's current value in
                                                    // SelectRow is matched instead. It is read through
                                                    // the same column name that supplies cacheKey.
                                                    id = SelectRow[ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString();
                                                }
                                                // There is no break, so when several rows share the
                                                // ID the last matching row is selected.
                                                for (int n = 0; n < ctrlMessage.ComBoxDataTable.Rows.Count; n++)
                                                {
                                                    // Both sides are trimmed and uppercased, so " s01"
                                                    // and "S01" count as the same ID. Index 0 of
                                                    // Ctrl_BindField names the ID column compared here.
                                                    if (id.Trim().ToUpper() == ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[0].ToString()].ToString().Trim().ToUpper())
                                                    {
                                                        // ReturnID, ShowText, the selected DataRow and the
                                                        // item index are always set together. They must
                                                        // describe the same list row, because other code may
                                                        // read any one of them.
                                                        ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                                                        ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                                                        ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[n];
                                                        ctrlMessage.ComBoxItem_Index = n;
                                                    }
                                                }
                                                // When no row matched, the first row becomes the
                                                // selection, so a non-empty list never leaves the
                                                // control blank.
                                                if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                                                    ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                                                    ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                    ctrlMessage.ComBoxItem_Index = 0;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        try
                                        {
                                            // This runs again outside the lookup above. It covers
                                            // editable controls that were skipped, and the case
                                            // where the lookup threw before its own fallback ran.
                                            if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                            }
                                            // Edit-type controls leave the switch here. The
                                            // NewColumnName and default-value assignment below
                                            // applies only to other control types.
                                            break;
                                        }
                                        catch
                                        {
                                            // A failing fallback, such as one caused by a bind
                                            // field without a comma, still leaves the switch and
                                            // keeps any fields it set before the exception.
                                            break;
                                        }
                                    }
                                    // Non-edit controls take the row's value when SelectRow has
                                    // the column named by NewColumnName. A DBNull row value shows
                                    // as empty text, because DBNull.ToString returns an empty
                                    // string.
                                    if (this.SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = this.SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                        break;
                                    }
                                    // Without such a column the configured default is copied as
                                    // text, with no parsing.
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                            // This case follows the date case step by step. It differs only in the
                            // context and flag passed to Bill_Select_Before_Judge and in where the
                            // ID comes from: here it is the in/out stock control.
                            case "SelectString":
                            case "选择字符型":
                                {
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                            {
                                                ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                            }
                                            else
                                            {
                                                // Unlike the other lookups, this call passes the
                                                // Context e and false as its flag argument.
                                                string sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(e, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlMessage, ctrlMessage.Ctrl_DataRow["Ctrl_QuerySQL_Before"].ToString(), false, SelectRow);
                                                // The SQL is still executed with this activity as
                                                // its context, although the query text was built
                                                // with e.
                                                ctrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, sql, null, true, false);
                                            }
                                            // The same store-permission filter as in the date
                                            // branch applies, so in/out stock lists are also
                                            // limited to permitted stores.
                                            if (CommonVariable.Store_Jurisdiction.Count > 0)
                                            {
                                                string storeList = "";
                                                for (int l = 0; l < CommonVariable.Store_Jurisdiction.Count; l++)
                                                {
                                                    if (l == 0)
                                                    {
                                                        storeList = "'" + CommonVariable.Store_Jurisdiction[l].ToString() + "'";
                                                    }
                                                    else
                                                    {
                                                        storeList = storeList + ",'" + CommonVariable.Store_Jurisdiction[l].ToString() + "'";
                                                    }
                                                }
                                                ctrlMessage.ComBoxDataTable.DefaultView.RowFilter = ResourceStrings.ReadStoredString(2798) + ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString() + ResourceStrings.ReadStoredString(10720) + storeList + ResourceStrings.ReadStoredString(8678);
                                                ctrlMessage.ComBoxDataTable = ctrlMessage.ComBoxDataTable.DefaultView.ToTable();
                                            }
                                            // The items use the same layout as in the date branch:
                                            // one slot per row and a trailing blank.
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int m = 0; m < ctrlMessage.ComBoxDataTable.Rows.Count; m++)
                                            {
                                                ctrlMessage.ComBox_Items[m] = ctrlMessage.ComBoxDataTable.Rows[m][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                            }
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        // Only the in/out stock control supplies the ID here.
                                        // There is no default-value fallback as in the date
                                        // branch.
                                        string inOutStockID = "";
                                        if (this.Ctrl_Bill_InOutStock != null && this.Ctrl_Bill_InOutStock.ReturnID.Trim() != "")
                                        {
                                            inOutStockID = this.Ctrl_Bill_InOutStock.ReturnID;
                                        }
                                        // When neither the in/out stock control nor the row value
                                        // finds a match, the first list row is chosen. The control
                                        // therefore never shows an ID that is missing from its
                                        // list.
                                        if (!Convert.ToBoolean(ctrlMessage.Ctrl_DataRow["Ctrl_Can_Eit"]) || ctrlMessage.ShowText == "")
                                        {
                                            try
                                            {
                                                string id = "";
                                                if (inOutStockID != "")
                                                {
                                                    id = inOutStockID;
                                                }
                                                else
                                                {
                                                    // If the definition column or the row column is
                                                    // missing, this read throws. The empty catch then
                                                    // leaves the selection to the fallback that follows
                                                    // the try.
                                                    id = SelectRow[ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString();
                                                }
                                                for (int n = 0; n < ctrlMessage.ComBoxDataTable.Rows.Count; n++)
                                                {
                                                    if (id.Trim().ToUpper() == ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[0].ToString()].ToString().Trim().ToUpper())
                                                    {
                                                        ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                        {
                                                            ','
                                                        })[0].ToString()].ToString();
                                                        ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                        {
                                                            ','
                                                        })[1].ToString()].ToString();
                                                        ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[n];
                                                        ctrlMessage.ComBoxItem_Index = n;
                                                    }
                                                }
                                                if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[0].ToString()].ToString();
                                                    ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[1].ToString()].ToString();
                                                    ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                    ctrlMessage.ComBoxItem_Index = 0;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        try
                                        {
                                            // This fallback runs whether or not the lookup above
                                            // succeeded. It is the only selection step for
                                            // editable controls that already had text but whose
                                            // ShowText was later found blank.
                                            if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                            }
                                            break;
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    // Non-edit controls copy the row value or the default, as in
                                    // the date branch.
                                    if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                        break;
                                    }
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                            // Decimal edit controls get a list only once. Unlike the two branches
                            // above, no ID matching against SelectRow or any stock control takes
                            // place.
                            case "DecimalPoint":
                            case "小数类型":
                                {
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            // Decimal lists are never filtered by store
                                            // permission.
                                            if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                            {
                                                ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                            }
                                            else
                                            {
                                                // For decimal controls, a freshly loaded list always
                                                // selects its first row. An already loaded list is
                                                // left untouched.
                                                ctrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlMessage, ctrlMessage.Ctrl_DataRow["Ctrl_QuerySQL_Before"].ToString(), true, SelectRow), null, true, false);
                                            }
                                            // The items are one per row plus a trailing blank, as
                                            // in the other list branches.
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                            }
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                            }
                                        }
                                        // Edit-style decimal controls leave here whether or not a
                                        // list was loaded, so a preloaded list keeps its earlier
                                        // selection and text.
                                        break;
                                    }
                                    // Other control types show the row's NewColumnName value or,
                                    // when the row lacks that column, Ctrl_DefValue.
                                    if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                        break;
                                    }
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                            // This is the only case that sets _FUnitRate and the unit-rate
                            // control. The price lookup further down reads unit ID, name and rate
                            // from SelectRow, not from this control.
                            case "SelectD_Unit":
                                {
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        try
                                        {
                                            // A blank bind field is given a placeholder name.
                                            // Without a comma, the Split(...)[1] lookups below
                                            // still throw, and the surrounding catches swallow
                                            // that.
                                            if (ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Trim() == "")
                                            {
                                                // Writing to Ctrl_DataRow changes the control's
                                                // definition row itself, so later fills see "Temp"
                                                // as well.
                                                ctrlMessage.Ctrl_DataRow["Ctrl_BindField"] = "Temp";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // As elsewhere, a list already on the control is reused,
                                        // and only the selection is done again.
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                            {
                                                ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                            }
                                            else
                                            {
                                                // The unit list is built per goods ID from SelectRow
                                                // whenever no cached table exists.
                                                ctrlMessage.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString());
                                            }
                                            // The unit items follow the same layout: the display
                                            // column of each row and then one trailing blank.
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                            }
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        try
                                        {
                                            // Units are matched against the row's unit ID column,
                                            // not against Ctrl_DataRow's own column.
                                            string id = SelectRow[this.URate_UnitID].ToString();
                                            // Unlike the stock lookups, the unit selection runs
                                            // even for editable controls that already show text,
                                            // so every fill brings the unit back in line with the
                                            // row's unit ID.
                                            for (int o = 0; o < ctrlMessage.ComBoxDataTable.Rows.Count; o++)
                                            {
                                                if (id.Trim().ToUpper() == ctrlMessage.ComBoxDataTable.Rows[o][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[o][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[0].ToString()].ToString();
                                                    ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[o][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[1].ToString()].ToString();
                                                    ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[o];
                                                    ctrlMessage.ComBoxItem_Index = o;
                                                    // The unit-rate control mirrors the rate of
                                                    // whichever unit ends up selected. The fallback
                                                    // below repeats this, so both paths keep the two
                                                    // controls in step.
                                                    if (this.Ctrl_D_UnitRate != null && ctrlMessage.ComBoxDataTable.Columns.Contains(this.URate_ColumnName))
                                                    {
                                                        this.Ctrl_D_UnitRate.ReturnID = ctrlMessage.ComBoxDataTable.Rows[o][this.URate_ColumnName].ToString();
                                                        this.Ctrl_D_UnitRate.ShowText = this.Ctrl_D_UnitRate.ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            // The fallback fires only when nothing matched. A
                                            // matched unit has already set ShowText, so its rate
                                            // is not overwritten with row 0's rate here.
                                            if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                                // Example: with no matching unit and row 0 holding
                                                // rate 6, both the ID and the text of the unit-rate
                                                // control become "6".
                                                if (this.Ctrl_D_UnitRate != null && ctrlMessage.ComBoxDataTable.Columns.Contains(this.URate_ColumnName))
                                                {
                                                    this.Ctrl_D_UnitRate.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][this.URate_ColumnName].ToString();
                                                    this.Ctrl_D_UnitRate.ShowText = this.Ctrl_D_UnitRate.ReturnID;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        // Example: a selected unit row whose rate column holds 12
                                        // sets _FUnitRate to 12.0 for the rest of this fill.
                                        try
                                        {
                                            // This throws and keeps the rate at 1 when no unit was
                                            // selected or the rate column is missing or not
                                            // numeric.
                                            this._FUnitRate = Convert.ToDouble(ctrlMessage.Ctrl_SelectDataRow[this.URate_ColumnName]);
                                            break;
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    // Non-edit unit controls receive text only and never touch
                                    // _FUnitRate or the unit-rate control.
                                    if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                        break;
                                    }
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                            case "SelectD_StockEnterState":
                                // A state that is already shown is kept. Only an empty control is
                                // filled from the row or the default.
                                if (!string.IsNullOrWhiteSpace(ctrlMessage.ShowText))
                                {
                                    break;
                                }
                                // The row's column wins over the default. Ctrl_DefValue is read
                                // only when SelectRow lacks the NewColumnName column.
                                if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                {
                                    ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                    break;
                                }
                                try
                                {
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                                catch
                                {

                                }
                                // This is reached only when reading Ctrl_DefValue throws, and the
                                // control then keeps its empty text.
                                break;
                            case "SelectD_Batchon":
                                {
                                    // Batch controls are read-only unless IsBatchonType, which
                                    // receives the control by ref, lets the lookup go on. For
                                    // goods without batches the branch stops here.
                                    ctrlMessage.IsReadOnly = true;
                                    // IsBatchonType gets SelectRow and the goods ID from the
                                    // D_GoodsID_ColumnName column. A false result leaves the
                                    // control read-only and otherwise as it was.
                                    if (!XH_Bill.User_ChangeClass.IsBatchonType(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), ref ctrlMessage))
                                    {
                                        break;
                                    }
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        // Batch-attribute lists always come from
                                        // GoodssAuxiliaryList for the current goods and never from
                                        // CacheDataSet.
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            ctrlMessage.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodssAuxiliaryList(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString());
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                            }
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        // Only an empty control gets the first row. No ID matching
                                        // takes place, so a selection already shown is kept.
                                        try
                                        {
                                            if (ctrlMessage.ShowText == "" && ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                {
                                                    ','
                                                })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                            }
                                            break;
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    // Non-edit batch controls that pass IsBatchonType show the row
                                    // value or the default.
                                    if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                        break;
                                    }
                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    break;
                                }
                            case "SelectD_Price":
                                {
                                    // The client takes precedence over the supplier, and the
                                    // line-level stock over the bill stock. The batch and
                                    // stock-number branches use the opposite stock order.
                                    CtrlMessage partnerCtrl = null;
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        partnerCtrl = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        partnerCtrl = Ctrl_Bill_Supplier;
                                    }
                                    CtrlMessage stockCtrl = null;
                                    if (Ctrl_D_Stock != null)
                                    {
                                        stockCtrl = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        stockCtrl = Ctrl_Bill_Stock;
                                    }
                                    // The VIP card ID, when that control exists, goes both to the
                                    // price-follow lookup and to ReadPrice. Otherwise both receive
                                    // an empty ID.
                                    string id = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        id = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    // Price lists load once per control. A list already present is
                                    // not loaded again, even if the unit or batch has changed
                                    // since.
                                    if (ctrlMessage.ComBoxDataTable == null)
                                    {
                                        // The batch number is read from whatever the batch control
                                        // holds when this row is reached, so the control order in
                                        // D_CtrlList matters.
                                        string batchNo = "";
                                        if (Ctrl_D_BatchNo != null)
                                        {
                                            batchNo = Ctrl_D_BatchNo.ShowText;
                                        }
                                        if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                        {
                                            ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                        }
                                        else
                                        {
                                            ctrlMessage.ComBoxDataTable = XH_Bill.User_ChangeClass.PriceFollow(this, this.BillName, this.M_TableName, this.M_TableName_CE, this.D_TableName, this.D_TableName_CE, this.Bill_TypeID, partnerCtrl, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), SelectRow[this.URate_UnitID].ToString(), SelectRow[this.URate_UnitName].ToString(), Convert.ToDouble(SelectRow[this.URate_ColumnName]), stockCtrl, CopyBill, batchNo, id, M_CtrlList, D_CtrlList);
                                        }
                                        // Price items have no trailing blank entry. With no rows
                                        // the list is the single blank item, and otherwise it is
                                        // one item per row.
                                        ctrlMessage.ComBox_Items = new string[1];
                                        ctrlMessage.ComBox_Items[0] = "";
                                        if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The items show the column named by stored string
                                            // 13964. The zero-price search below reads the "Price"
                                            // column directly.
                                            ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ResourceStrings.ReadStoredString(13964)].ToString();
                                        }
                                    }
                                    // Price selection runs only when ReadPrice allows it.
                                    // ReadPrice may also replace the price, stock and discount
                                    // controls passed by ref.
                                    if (XH_Bill.User_ChangeClass.ReadPrice(this, this.BillName, partnerCtrl, Ctrl_Bill_PricePlan, id, ref Ctrl_D_Price, ref stockCtrl, ref Ctrl_D_Discount))
                                    {
                                        try
                                        {
                                            // A blank price is turned into "0" so the zero check
                                            // below can parse it.
                                            if (ctrlMessage.ShowText == "")
                                            {
                                                ctrlMessage.ShowText = "0";
                                            }
                                            // A blank or zero price is replaced by the first
                                            // non-zero "Price" row. ReturnID is cleared because
                                            // the price text is not an ID. If every row is zero
                                            // the price stays "0".
                                            if (Convert.ToDouble(ctrlMessage.ShowText) == 0.0 || ctrlMessage.ShowText == "")
                                            {
                                                // Example: prices 0, 0 and 8.5 in rows 0 to 2 select
                                                // row 2 and show 8.5. The search stops at the first
                                                // non-zero row.
                                                for (int priceIndex = 0; priceIndex < ctrlMessage.ComBoxDataTable.Rows.Count; priceIndex++)
                                                {
                                                    if (Convert.ToDouble(ctrlMessage.ComBoxDataTable.Rows[priceIndex]["Price"]) != 0.0)
                                                    {
                                                        ctrlMessage.ReturnID = "";
                                                        ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[priceIndex]["Price"].ToString();
                                                        ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[priceIndex];
                                                        ctrlMessage.ComBoxItem_Index = priceIndex;
                                                        break;
                                                    }
                                                }
                                            }
                                            // This rounds to 4 decimals. A non-numeric price
                                            // throws and leaves the text unrounded.
                                            ctrlMessage.ShowText = FunctionSet.Double_Round(ctrlMessage.ShowText, 4);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    try
                                    {
                                        // A price carried in the scanned barcode overrides the
                                        // looked-up price.
                                        if (this.barCodeMessage != null && this.barCodeMessage.PriceValue != "")
                                        {
                                            // The text is parsed to a double and written back, so
                                            // a barcode price of "012.50" shows as 12.5.
                                            // Non-numeric barcode text throws here, and the
                                            // looked-up price stays.
                                            ctrlMessage.ShowText = Convert.ToDouble(this.barCodeMessage.PriceValue).ToString();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        // With a unit control the filter matches goods and unit.
                                        // Without one it matches the goods ID alone, so any unit's
                                        // price for that goods can apply.
                                        string unitColumnName = "";
                                        string priceFilter = "";
                                        if (Ctrl_D_UnitName != null)
                                        {
                                            // The unit column in the filter is the column that
                                            // stored string 18094 names in the unit control's
                                            // definition. The compared value is the unit ID in
                                            // SelectRow.
                                            unitColumnName = Ctrl_D_UnitName.Ctrl_DataRow[ResourceStrings.ReadStoredString(18094)].ToString();
                                            // The filter matches goods ID and unit ID as quoted
                                            // text, so a value that contains a quote breaks the
                                            // Select and lands in the catch.
                                            priceFilter = D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + ResourceStrings.ReadStoredString(18078) + unitColumnName + "='" + SelectRow[URate_UnitID].ToString() + "'";
                                        }
                                        else
                                        {
                                            priceFilter = D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + ResourceStrings.ReadStoredString(18118);
                                        }
                                        // A price already present for the same goods (and unit) in
                                        // the source table wins over both the lookup and the
                                        // barcode, because it is applied last.
                                        System.Data.DataRow[] priceRows = D_DataTable_Source.Select(priceFilter);
                                        // Only the first matching source row is used. Any later
                                        // rows for the same goods and unit are ignored.
                                        if (priceRows.Length != 0)
                                        {
                                            ctrlMessage.ShowText = FunctionSet.DecmailToString(priceRows[0][D_Price_ColumnName].ToString());
                                        }
                                        // Success and failure both leave the switch here, and
                                        // price controls take no other step in this loop.
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                            // Here IsBatchonType is consulted for every control type, not only for
                            // the edit-style ones.
                            case "SelectD_BatchNo":
                                {
                                    ctrlMessage.IsReadOnly = true;
                                    if (!XH_Bill.User_ChangeClass.IsBatchonType(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), ref ctrlMessage))
                                    {
                                        break;
                                    }
                                    if (ctrlMessage.ComBoxDataTable == null)
                                    {
                                        // The bill stock is checked before the line stock here,
                                        // the reverse of the price branch.
                                        string stockID = "";
                                        if (Ctrl_Bill_Stock != null)
                                        {
                                            stockID = Ctrl_Bill_Stock.ReturnID;
                                        }
                                        else if (Ctrl_D_Stock != null)
                                        {
                                            stockID = Ctrl_D_Stock.ReturnID;
                                        }
                                        // The stock position is optional. Without that control an
                                        // empty position ID is passed on.
                                        string stockPositionID = "";
                                        if (Ctrl_D_Stock_Position != null)
                                        {
                                            stockPositionID = Ctrl_D_Stock_Position.ReturnID;
                                        }
                                        if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                        {
                                            ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                        }
                                        else
                                        {
                                            // BatchNoFollow receives D_DataTable together with the
                                            // goods ID, stock ID and position ID. The five empty
                                            // strings at the end are fixed arguments.
                                            ctrlMessage.ComBoxDataTable = XH_Bill.User_ChangeClass.BatchNoFollow(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), stockID, stockPositionID, this.D_DataTable, "", "", "", "", "");
                                        }
                                        // Batch items also have no trailing blank entry.
                                        ctrlMessage.ComBox_Items = new string[1];
                                        if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The items use the same stored string 13964 column as
                                            // the price list, with one item per row and no blank.
                                            ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ResourceStrings.ReadStoredString(13964)].ToString();
                                        }
                                    }
                                    try
                                    {
                                        // A batch number carried in the barcode overrides the
                                        // control's text but does not change ReturnID or the
                                        // selected row.
                                        if (this.barCodeMessage != null && this.barCodeMessage.BatchNoValue != "")
                                        {
                                            ctrlMessage.ShowText = this.barCodeMessage.BatchNoValue;
                                        }
                                        // No selection from the batch list happens here, so
                                        // ReturnID and Ctrl_SelectDataRow keep whatever they held
                                        // before.
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                            case "SelectD_StockNum":
                                {
                                    // A cached stock figure is the first cell of the cached table.
                                    // An empty cached table throws, and the control keeps its
                                    // text.
                                    if (this.CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                    {
                                        try
                                        {
                                            // Rows[0][0] reads the first column of the first row,
                                            // whatever that column is called.
                                            ctrlMessage.ShowText = this.CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Rows[0][0].ToString();
                                            break;
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    // In barcode mode the stock figure is queried only when the
                                    // bill is configured for it, which saves a query per scan.
                                    if (this.Check_Barcode.Checked && !XH_Bill.User_ChangeClass.IsReadStockNum(this.BillName, false))
                                    {
                                        break;
                                    }
                                    // The stock comes from the bill first and the line second, the
                                    // same order as in the batch-number branch.
                                    string stockID = "";
                                    if (this.Ctrl_Bill_Stock != null)
                                    {
                                        stockID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    else if (Ctrl_D_Stock != null)
                                    {
                                        stockID = Ctrl_D_Stock.ReturnID;
                                    }
                                    // The batch number is the batch control's text. If that
                                    // control comes earlier in D_CtrlList, a batch from the
                                    // barcode has already been written there in this loop.
                                    string BatchNoValue = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        BatchNoValue = Ctrl_D_BatchNo.ShowText;
                                    }
                                    string StockPositionValue = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        StockPositionValue = Ctrl_D_Stock_Position.ReturnID;
                                    }
                                    // The stock is queried with a rate of 1.0, not _FUnitRate.
                                    ctrlMessage.ShowText = XH_Bill.User_ChangeClass.SelectStockNum(this, this.BillName, this.SelectRow, this.SelectRow[this.D_GoodsID_ColumnName].ToString(), BatchNoValue, stockID, StockPositionValue, 1.0, "", "", "", "");
                                    // The queried stock figure replaces any text on the control
                                    // each time this path runs, editable or not.
                                    break;
                                }
                            // These types are filled elsewhere and are left as they are here.
                            case "SelectD_BillRowNum":
                            case "SelectD_StockNum_Direct":
                                break;
                            default:
                                // The remaining column types are compared with stored strings in
                                // sequence. A type that matches none of them goes to the generic
                                // path at the end.
                                if (columnType == ResourceStrings.ReadStoredString(9752))
                                {
                                    try
                                    {
                                        // The default is written first, so it stays if the select
                                        // or the parse below fails.
                                        ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                        // Source rows are matched on goods ID and on the unit name
                                        // column that URate_UnitName names, not on the unit ID.
                                        System.Data.DataRow[] sourceRows = D_DataTable_Source.Select(D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + ResourceStrings.ReadStoredString(18078) + URate_UnitName + "='" + SelectRow[URate_UnitName].ToString() + "'");
                                        // The source table's value replaces the default only when
                                        // it parses above zero. A zero or negative value keeps
                                        // Ctrl_DefValue.
                                        if (sourceRows.Length != 0 && Convert.ToDouble(FunctionSet.DecmailToString(sourceRows[0][ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString())) > 0.0)
                                        {
                                            ctrlMessage.ShowText = FunctionSet.DecmailToString(sourceRows[0][ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString());
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (columnType == ResourceStrings.ReadStoredString(9744))
                                {
                                    try
                                    {
                                        // As in the price branch, the client takes precedence over
                                        // the supplier. With neither control an empty partner ID
                                        // is passed.
                                        string partnerID = "";
                                        if (Ctrl_Bill_Client != null)
                                        {
                                            partnerID = Ctrl_Bill_Client.ReturnID;
                                        }
                                        else if (Ctrl_Bill_Supplier != null)
                                        {
                                            partnerID = Ctrl_Bill_Supplier.ReturnID;
                                        }
                                        string unitID = "";
                                        try
                                        {
                                            // The unit ID comes from the unit control, not from
                                            // SelectRow, so it is the unit that an earlier
                                            // iteration of this loop selected.
                                            if (Ctrl_D_UnitName != null)
                                            {
                                                unitID = Ctrl_D_UnitName.ReturnID;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // A discount from DiscountFollow is used only when it is
                                        // above zero. Otherwise the configured default applies.
                                        double discount = XH_Bill.User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), partnerID, unitID);
                                        // Example: a DiscountFollow result of 0.9 shows "0.9". A
                                        // result of 0 or less shows Ctrl_DefValue instead.
                                        if (discount > 0.0)
                                        {
                                            ctrlMessage.ShowText = discount.ToString();
                                        }
                                        else
                                        {
                                            ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                        }
                                        // The marker check decides only whether rounding is tried.
                                        // Text without the marker is kept exactly as produced
                                        // above.
                                        if (ctrlMessage.ShowText.Contains(ResourceStrings.ReadStoredString(13654)))
                                        {
                                            // Text containing the stored marker is rounded to 2
                                            // decimals. A value that is not numeric throws and
                                            // keeps the unrounded text.
                                            ctrlMessage.ShowText = Math.Round(Convert.ToDouble(ctrlMessage.ShowText), 2).ToString();
                                        }
                                        try
                                        {
                                            // A positive value already held for the same goods and
                                            // unit name in the source table overrides the
                                            // discount.
                                            System.Data.DataRow[] sourceRows = D_DataTable_Source.Select(D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + ResourceStrings.ReadStoredString(18078) + URate_UnitName + "='" + SelectRow[URate_UnitName].ToString() + "'");
                                            if (sourceRows.Length != 0 && Convert.ToDouble(FunctionSet.DecmailToString(sourceRows[0][ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString())) > 0.0)
                                            {
                                                ctrlMessage.ShowText = FunctionSet.DecmailToString(sourceRows[0][ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString());
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (columnType == ResourceStrings.ReadStoredString(9644))
                                {
                                    // Quantity starts from the stored text. A caller-supplied
                                    // Store_Num (default "1") is used unless it equals that stored
                                    // text, in which case the unit number from PD_Unit_Number is
                                    // used when it is not blank.
                                    ctrlMessage.ShowText = ResourceStrings.ReadStoredString(1338);
                                    try
                                    {
                                        try
                                        {
                                            // Example: Store_Num "3" shows 3 unless the barcode
                                            // carries a quantity. A Store_Num equal to the stored
                                            // string asks PD_Unit_Number instead, which may also
                                            // change SelectRow and the unit control through ref.
                                            if (Store_Num != ResourceStrings.ReadStoredString(1338))
                                            {
                                                ctrlMessage.ShowText = Store_Num;
                                            }
                                            else
                                            {
                                                // PD_Unit_Number is called with the Context e, not
                                                // with this activity.
                                                string unitNumber = XH_Bill.User_ChangeClass.PD_Unit_Number(e, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                                if (unitNumber != "")
                                                {
                                                    ctrlMessage.ShowText = unitNumber;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // A quantity carried in the barcode wins over both.
                                        // Non-numeric barcode text throws and leaves the previous
                                        // value.
                                        if (this.barCodeMessage != null && this.barCodeMessage.NumberValue != "")
                                        {
                                            ctrlMessage.ShowText = Convert.ToDouble(this.barCodeMessage.NumberValue).ToString();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (columnType == ResourceStrings.ReadStoredString(9482) || columnType == ResourceStrings.ReadStoredString(9494))
                                {
                                    // These two types are always made read-only, whatever
                                    // IsBatchonType returns.
                                    ctrlMessage.IsReadOnly = true;
                                    // The result of IsBatchonType is not used here. Only the
                                    // read-only flag and whatever the call sets on the control
                                    // matter.
                                    XH_Bill.User_ChangeClass.IsBatchonType(this, this.BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), ref ctrlMessage);
                                }
                                else if (columnType == ResourceStrings.ReadStoredString(9768))
                                {
                                    // Edit-style controls of this type take the first list row
                                    // when the list is freshly loaded. No matching against
                                    // SelectRow or the stock controls takes place.
                                    if (ctrlMessage.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "EDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDIT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "MULTIEDITTEXT".ToUpper() || ctrlMessage.CtrlType.ToUpper() == "AUTOEDITTEXT".ToUpper())
                                    {
                                        if (ctrlMessage.ComBoxDataTable == null)
                                        {
                                            if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                            {
                                                ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                            }
                                            else
                                            {
                                                // This branch runs Ctrl_QuerySQL_Before as it is,
                                                // without passing it through
                                                // Bill_Select_Before_Judge.
                                                ctrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, ctrlMessage.Ctrl_DataRow["Ctrl_QuerySQL_Before"].ToString(), null, true, false);
                                            }
                                            // The items are one per row plus a trailing blank, as
                                            // in the other list branches.
                                            ctrlMessage.ComBox_Items = new string[1];
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                                            }
                                            ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                            if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[0].ToString()].ToString();
                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[0][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[] { ',' })[1].ToString()].ToString();
                                                ctrlMessage.Ctrl_SelectDataRow = ctrlMessage.ComBoxDataTable.Rows[0];
                                                ctrlMessage.ComBoxItem_Index = 0;
                                            }
                                        }
                                    }
                                    else if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                    {
                                        ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Button controls are recognised by an exact,
                                        // case-sensitive type name, unlike the uppercased
                                        // comparisons above. Their default value chooses which
                                        // date or time text is shown.
                                        if (ctrlMessage.CtrlType == "Button")
                                        {
                                            if (ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString() != "")
                                            {
                                                // The default is uppercased before it is compared,
                                                // so configuration written in lower case still
                                                // matches the stored keys.
                                                string defValue = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString().ToUpper();
                                                if (defValue == ResourceStrings.ReadStoredString(14098))
                                                {
                                                    // The pattern yyyy/MM/dd uses "/" as the .NET
                                                    // date-separator placeholder, so the separator
                                                    // actually shown follows the current culture.
                                                    ctrlMessage.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy/MM/dd");
                                                }
                                                else if (defValue == ResourceStrings.ReadStoredString(14112))
                                                {
                                                    // This joins the bill start date and the current
                                                    // time with stored string 2798. The time is
                                                    // formatted with stored string 6078.
                                                    ctrlMessage.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy/MM/dd") + ResourceStrings.ReadStoredString(2798) + System.DateTime.Now.ToString(ResourceStrings.ReadStoredString(6078));
                                                }
                                                else if (defValue == ResourceStrings.ReadStoredString(14134))
                                                {
                                                    ctrlMessage.ShowText = System.DateTime.Now.ToString(ResourceStrings.ReadStoredString(6078));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An editable control that already shows text is
                                            // skipped entirely, so user input survives a refill.
                                            if (ctrlMessage.ShowText != "" && Convert.ToBoolean(ctrlMessage.Ctrl_DataRow["Ctrl_Can_Eit"]))
                                            {
                                                continue;
                                            }
                                            // Only the exact type "EditText" loads a list here.
                                            // Other edit-style spellings go straight to the row
                                            // value or the default text.
                                            if (ctrlMessage.CtrlType == "EditText" && ctrlMessage.ComBoxDataTable == null)
                                            {
                                                if (CacheDataSet.Tables.Contains(cacheKey + "_DetailLeftCtrl"))
                                                {
                                                    ctrlMessage.ComBoxDataTable = CacheDataSet.Tables[cacheKey + "_DetailLeftCtrl"].Copy();
                                                }
                                                else
                                                {
                                                    ctrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlMessage, ctrlMessage.Ctrl_DataRow["Ctrl_QuerySQL_Before"].ToString(), true, SelectRow), null, true, false);
                                                }
                                                ctrlMessage.ComBox_Items = new string[1];
                                                if (ctrlMessage.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    ctrlMessage.ComBox_Items = new string[ctrlMessage.ComBoxDataTable.Rows.Count + 1];
                                                }
                                                for (int j = 0; j < ctrlMessage.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    ctrlMessage.ComBox_Items[j] = ctrlMessage.ComBoxDataTable.Rows[j][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                    {
                                                        ','
                                                    })[1].ToString()].ToString();
                                                }
                                                ctrlMessage.ComBox_Items[ctrlMessage.ComBoxDataTable.Rows.Count] = "";
                                            }
                                            // When the row has the column, its value becomes the
                                            // shown text with no list matching. Only the
                                            // default-value path below maps text onto a list row.
                                            if (SelectRow.Table.Columns.Contains(ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()))
                                            {
                                                ctrlMessage.ShowText = SelectRow[ctrlMessage.Ctrl_DataRow["NewColumnName"].ToString()].ToString();
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                                }
                                                catch
                                                {

                                                }
                                                try
                                                {
                                                    if (ctrlMessage.CtrlType == "EditText")
                                                    {
                                                        // The default text is matched against the display
                                                        // column of the list. Both fields are cleared first,
                                                        // so a default with no match leaves the control
                                                        // blank.
                                                        string showText = ctrlMessage.ShowText;
                                                        ctrlMessage.ReturnID = "";
                                                        ctrlMessage.ShowText = "";
                                                        // Example: a default of "kg" and rows whose display
                                                        // texts are "KG" and "Box" select row 0 and take its
                                                        // ID. A default of "g" matches neither row and
                                                        // leaves the control blank.
                                                        for (int n = 0; n < ctrlMessage.ComBoxDataTable.Rows.Count; n++)
                                                        {
                                                            if (showText.Trim().ToUpper() == ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                            {
                                                                ','
                                                            })[1].ToString()].ToString().Trim().ToUpper())
                                                            {
                                                                ctrlMessage.ReturnID = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                                {
                                                                    ','
                                                                })[0].ToString()].ToString();
                                                                ctrlMessage.ShowText = ctrlMessage.ComBoxDataTable.Rows[n][ctrlMessage.Ctrl_DataRow["Ctrl_BindField"].ToString().Split(new char[]
                                                                {
                                                                    ','
                                                                })[1].ToString()].ToString();
                                                                ctrlMessage.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[n];
                                                                ctrlMessage.ComBoxItem_Index = n;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            // Stored string 7528 names a second control type that
                                            // also takes its ID from the row.
                                            if (ctrlMessage.CtrlType == ResourceStrings.ReadStoredString(7528) || ctrlMessage.CtrlType == "EditText")
                                            {
                                                try
                                                {
                                                    // The row's own column value becomes the ID after
                                                    // any list match, replacing the ID found above.
                                                    ctrlMessage.ReturnID = SelectRow[ctrlMessage.Ctrl_DataRow[ResourceStrings.ReadStoredString(10734)].ToString()].ToString();
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // A failure blanks nothing on editable controls. Read-only
                                        // ones fall back to the default value.
                                        if (!Convert.ToBoolean(ctrlMessage.Ctrl_DataRow["Ctrl_Can_Eit"]))
                                        {
                                            ctrlMessage.ShowText = ctrlMessage.Ctrl_DataRow["Ctrl_DefValue"].ToString();
                                        }
                                    }
                                }
                                // The default branch always leaves through this break, unless the
                                // continue above has already skipped the control.
                                break;
                        }
                    }
                }
                try
                {
                    // This runs once after all controls are filled and addresses Ctrl_D_Price
                    // directly, not through D_CtrlList.
                    if (this.Ctrl_D_Price != null)
                    {
                        // When a goods-list entry exists for this row, its price, rounded to 2
                        // decimals, overrides every price chosen above.
                        System.Data.DataRow goodsRow = FindGoodsList_Old();
                        // Example: a goods-list price of 12.3456 shows as 12.35. This replaces the
                        // 4-decimal price set in the price case.
                        if (goodsRow != null)
                        {
                            this.Ctrl_D_Price.ShowText = FunctionSet.DecmailToString(FunctionSet.Math_Round(Convert.ToDouble(goodsRow[this.D_Price_ColumnName]), 2).ToString());
                        }
                    }
                }
                catch
                {
                }
                // Images load only outside quick-scan mode and when the caller asks for them.
                if (this.billCheckHandler != null && this.IsDCtrl_ShowImage && !this.Is_FastBarcode && IsImage)
                {
                    // Image_D_Ctrl_Bmp is passed by ref, so the handler can replace the bitmap
                    // field.
                    this.billCheckHandler.Detail_Image_Select(e, this.BillName, SelectRow[this.D_GoodsID_ColumnName].ToString(), this.SelectRow, ref this.Image_D_Ctrl_Bmp);
                }
                if (this.billCheckHandler != null)
                {
                    // Fill_Ctrl_Last runs after all controls are filled, so it sees the final
                    // values.
                    this.billCheckHandler.Fill_Ctrl_Last(e, ref this.M_CtrlList, ref this.D_CtrlList, ref this.SelectRow);
                }
                // Barcode data is consumed by one fill. Clearing it keeps the next row from
                // reusing the scanned price, batch or quantity. The cache is disposed for the same
                // reason, so the next fill needs a fresh one.
                this.barCodeMessage = null;
                this.CacheDataSet.Dispose();
                // While the barcode scanner is running, nothing is added here and the call ends
                // successfully.
                if (this.barcodeStarted)
                {
                    return "";
                }
                string goodsFilter = "";
                // String goods IDs are quoted and others are used bare. The leading "and " lets
                // this clause be appended to the serial-number filter.
                if (this.D_DataTable.Columns[this.D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "SYSTEM.STRING".ToUpper())
                {
                    // Example: for an ID column called ID, the string value G01 gives "and
                    // ID='G01'", while the integer value 17 gives "and ID=17".
                    goodsFilter = "and " + this.D_GoodsID_ColumnName + "='" + this.SelectRow[this.D_GoodsID_ColumnName].ToString() + "'";
                }
                else
                {
                    goodsFilter = "and " + this.D_GoodsID_ColumnName + "=" + this.SelectRow[this.D_GoodsID_ColumnName].ToString() + "";
                }
                // Only quick-scan mode adds goods in this method. Otherwise the filled controls
                // are only shown, and the result is an empty string.
                if (this.Is_FastBarcode)
                {
                    string goodsID = "";
                    try
                    {
                        // If the goods column is missing, goodsID stays empty, and Get_Goods_IsSN
                        // is then asked about an empty ID.
                        goodsID = this.SelectRow[this.D_GoodsID_ColumnName].ToString();
                    }
                    catch
                    {

                    }
                    System.Data.DataTable addTable = null;
                    // Goods without serial tracking, or a bill without a serial table, are added
                    // with a null table.
                    if (SN_ChangeClass.Get_Goods_IsSN(this, this.BillName, ref this.SelectRow, goodsID) && this.SN_Privilege.SN_TableName != "")
                    {
                        // Select_SN_Value must be non-empty before any serial check or add can
                        // happen.
                        if (this.Select_SN_Value != "")
                        {
                            // The setting is read per bill. Its key is BillName followed by
                            // "-ALLOW_MULTIPLE_CHOICE", and its default is empty.
                            string isMultipleChoice = FunctionSet.ReadLoginSetValue(this, this.BillName + "-ALLOW_MULTIPLE_CHOICE", "").ToString();
                            try
                            {
                                // Duplicate-selection checking is on only when the setting is
                                // non-blank and not "0", the check table has rows, and this goods
                                // has matching serials in it.
                                if (isMultipleChoice == "")
                                {
                                    isMultipleChoice = "0";
                                }
                                // If SN_Table_Check is null, the exception is swallowed and the
                                // setting keeps the value that was read.
                                if (this.SN_Privilege.SN_Table_Check.Rows.Count == 0)
                                {
                                    isMultipleChoice = "0";
                                }
                            }
                            catch
                            {

                            }
                            // The goods-list row found here is passed by ref to Get_Goods_SNList,
                            // which looks up this goods' rows in the check table.
                            System.Data.DataRow GoodsList = FindGoodsList_Old();
                            try
                            {
                                if (GoodsList == null)
                                {
                                    isMultipleChoice = "0";
                                }
                                else
                                {
                                    // Example: setting "1", a goods-list row found and two
                                    // matching check rows keep duplicate checking on. No
                                    // goods-list row, a null result or an empty array each turn it
                                    // off.
                                    System.Data.DataRow[] goodsEqualDR = SN_ChangeClass.Get_Goods_SNList(this, this.BillName, ref this.SN_Privilege.SN_Table_Check, ref GoodsList);
                                    if (goodsEqualDR == null)
                                    {
                                        isMultipleChoice = "0";
                                    }
                                    else if (goodsEqualDR.Length == 0)
                                    {
                                        isMultipleChoice = "0";
                                    }
                                }
                            }
                            catch
                            {

                            }
                            // Single quotes are doubled so a serial number cannot break the
                            // DataTable filter expression.
                            string snFilterValue = (this.Select_SN_Value ?? "").Replace("'", "''");
                            // A serial already present in the used table for this goods is
                            // rejected before anything is added.
                            if (this.SN_Privilege.SN_Table.Select(string.Concat(new string[]
                            {
                                this.SN_Privilege.Sn_SerialNumberColumn,
                                "='",
                                snFilterValue,
                                "'",
                                goodsFilter
                            })).Length != 0)
                            {
                                ((Activity)e).RunOnUiThread(new Action(PlayErrorFeedbackOnce));
                                // A used serial returns at once, so the check table is not
                                // consulted and nothing is added.
                                return "该SN[SN " + this.Select_SN_Value + "]已使用!";
                            }
                            // A serial already selected for this goods is rejected only when
                            // duplicate checking stayed on.
                            if (isMultipleChoice != "0" && this.SN_Privilege.SN_Table_Check.Select(string.Concat(new string[]
                            {
                                this.SN_Privilege.Sn_SerialNumberColumn,
                                "='",
                                snFilterValue,
                                "'",
                                goodsFilter
                            })).Length != 0)
                            {
                                ((Activity)e).RunOnUiThread(new Action(PlayErrorFeedbackAgain));
                                return "该SN[SN " + this.Select_SN_Value + "]已选择!";
                            }
                            // AddGoodsList receives a one-column, one-row table holding the
                            // scanned serial.
                            addTable = new System.Data.DataTable();
                            // The one column takes its name from Sn_SerialNumberColumn, the same
                            // column that both Select filters above test.
                            addTable.Columns.Add(this.SN_Privilege.Sn_SerialNumberColumn, typeof(string));
                            addTable.Rows.Add(new object[]
                            {
                                this.Select_SN_Value
                            });
                        }
                        else
                        {
                            ((Activity)e).RunOnUiThread(new Action(PlayErrorFeedbackRetry));
                            // Serial-tracked goods cannot be added until a serial number has been
                            // found.
                            return "请先找到SN再添加商品!";
                        }
                    }
                    // addTable stays null unless the serial checks passed and the one-row table
                    // was built above.
                    string addResult = this.AddGoodsList(e, addTable, false, null);
                    if (addResult != "")
                    {
                        ((Activity)e).RunOnUiThread(new Action(PlayErrorFeedbackFinal));
                    }
                    // An empty result means the goods were added. Any other text is the message to
                    // show, and the error feedback has already been queued on the UI thread.
                    return addResult;
                }
                if (IsImage)
                {
                    // Outside quick-scan mode the filled controls are shown, but only when the
                    // caller asked for images.
                    this.ShowOnUiThread(e);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported here and not rethrown, so the caller still receives an empty
                // string.
                FunctionSet.MessgeError(this, ex, "", "添加商品失败!", "添加商品失败!\r\nBillName：" + this.BillName, true);
            }
            // Outside quick-scan mode the result is always empty. Only the serial and add steps
            // above return text.
            return "";
        }
        #endregion

    }
}
