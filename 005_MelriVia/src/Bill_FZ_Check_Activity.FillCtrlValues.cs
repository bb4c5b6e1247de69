/*
 * Fills the detail controls of the check bill from the selected goods row (SelectRow), choosing a
 * source for each control by its column type: a prefetched table in Goods_Select_DataSet named
 * after the column plus "_New", a list query, a User_ChangeClass or SizeColor_ChangeClass lookup,
 * values from the scanned barcode, or configured defaults. After the control loop it replaces the
 * price from the goods list, loads the item image, lets the check handler adjust all controls,
 * then clears BarCodeReturnValue and disposes the prefetched set. The ids in SizeColor_Privilege
 * are shared with the size and colour picker and decide in fast-barcode mode whether the item is
 * added to the bill at once. In fill-only mode it stops after filling; otherwise it shows the
 * filled fields.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Database;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Data.SqlClient;
using XH_Bill;
using Mono.Data.Sqlite;

namespace MelriVia
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
	{

        #region 明细资料选择
        /// <summary>
        /// 明细资料选择
        /// </summary>
        private string FillCtrlValues(Context cContext, bool x_Add, bool isFillCtrl = true, string qtyValue = "1")
        {
            // Returns an empty string on success, in fill-only mode and after an error has been
            // shown. Otherwise it returns the text of the message for the caller: a missing colour
            // or size in fast-barcode mode, or the result of adding the item to the bill.
            try
            {
                // The unit rate is reset to 1 on every fill so that a rate left over from the
                // previous item is never reused. It keeps the value 1 when the item has no unit
                // list or the rate cannot be read from the chosen unit row.
                _FUnitRate = 1;
                // With no selected item row the control loop is skipped, but the price, image,
                // last-fill and cleanup steps below still run.
                if (SelectRow != null)
                {
                    // Controls are handled in list order. Branches that read other controls, such
                    // as Ctrl_D_UnitName, Ctrl_D_BatchNo or the stock controls, see whatever those
                    // hold at the moment the branch runs.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // ColName is used only to find a prefetched table named ColName + "_New"
                        // in Goods_Select_DataSet.
                        string ColName = D_CtrlList[i].Ctrl_DataRow["ColumnName"].ToString();
                        // ColumnType picks the branch below after trimming. A type that no case
                        // names falls to the generic default branch.
                        string ColType = D_CtrlList[i].ColumnType.ToString().Trim();
                        // Item_Ctrl is passed by ref to several helpers. If one of them assigns a
                        // new value to the variable, only this local changes, not the entry in
                        // D_CtrlList.
                        CtrlMessage Item_Ctrl = D_CtrlList[i];
                        switch (ColType)//控件绑定字段
                        {
                            #region 验单类型
                            case "FZLXID":
                            case "BillType":
                                // CtrlType is upper-cased first, so the five list types match
                                // whatever case the configuration uses.
                                if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                {
                                    // The list is loaded only while ComBoxDataTable is null. Later
                                    // fills reuse it, and only the selection below changes.
                                    if (Item_Ctrl.ComBoxDataTable == null)
                                    {
                                        // A table named after the column with the suffix "_New" in
                                        // the prefetched set takes priority over running the list
                                        // query. A copy is used because the set is disposed at the
                                        // end of the fill.
                                        if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                        {
                                            Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                        }
                                        else
                                        {
                                            // For this case the ListSQL text goes through
                                            // Bill_Select_Before_Judge with this activity and the
                                            // flag true, and the SQL it returns is what gets run.
                                            string SqlStr1 = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item_Ctrl, Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString(), true, SelectRow);
                                            Item_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlStr1, null, true);
                                        }
                                        #region 控制门店权限
                                        // An empty store permission list means no filtering, so
                                        // every row of the list is kept.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string ss = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    // The first id is quoted without a leading comma.
                                                    // Each later id is appended as ,'id'.
                                                    ss = "" + "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                                else
                                                {
                                                    ss = ss + "," + "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                            }
                                            // The second entry of ListSQL, split on commas, names
                                            // the display column, and the first entry names the id
                                            // column. This rule holds for every list below. Only
                                            // rows whose display value is in the store permission
                                            // list are kept. For stores A and B the filter reads
                                            // [col] In ('A','B').
                                            Item_Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1] + "] In (" + ss + ")";
                                            // ToTable copies only the rows the filter lets through
                                            // into a new table. Without it the filter would apply
                                            // only to the view, and the index loops below would
                                            // still see every row.
                                            Item_Ctrl.ComBoxDataTable = Item_Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        #endregion

                                        // The item array is one longer than the row count, and its
                                        // last entry is blank. For 3 rows it holds 3 names plus ""
                                        // at index 3. With no rows it is just {""}.
                                        Item_Ctrl.ComBox_Items = new string[] { "" };
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                        }
                                        // Index Rows.Count is always the last slot. With rows it
                                        // is the extra slot; with none it is index 0 of {""}.
                                        Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    // Precedence for the chosen type: the header stock control's
                                    // id if it is set, otherwise the configured default. The item
                                    // row's own column is used only when both are empty.
                                    string TypeId1 = FunctionSet.Get_DefValue_ID("FZLXID");
                                    // The emptiness test trims the id, but the untrimmed id is
                                    // what is stored.
                                    if ((Ctrl_Bill_Stock != null) && (Ctrl_Bill_Stock.ReturnID.Trim() != ""))
                                    {
                                        TypeId1 = Ctrl_Bill_Stock.ReturnID;
                                    }

                                    // The default is looked up again with the same key whenever
                                    // TypeId1 is null, empty or only spaces at this point.
                                    if (string.IsNullOrWhiteSpace(TypeId1))
                                    {
                                        TypeId1 = FunctionSet.Get_DefValue_ID("FZLXID");
                                    }
                                    // An editable field, or a read-only one that is still empty,
                                    // is refreshed. A read-only field that already has text keeps
                                    // it.
                                    if ((Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == false) || (Item_Ctrl.ShowText == ""))//非锁定值刷新引用值
                                    {
                                        try
                                        {
                                            string ReadID = "";
                                            // Any non-empty TypeId1, whether from the stock
                                            // control or from the default, takes priority over the
                                            // item row's own column.
                                            if (TypeId1 != "")
                                            {
                                                ReadID = TypeId1;
                                            }
                                            else
                                            {
                                                // A missing column throws here. The catch below then
                                                // leaves the selection as it was.
                                                ReadID = SelectRow[Item_Ctrl.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                            }
                                            // The loop does not stop on a match, so when ids
                                            // repeat the last matching row wins. The id comparison
                                            // ignores case and surrounding spaces.
                                            for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                //有默认选中值
                                                if ((ReadID.Trim().ToUpper() == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString().Trim().ToUpper()))
                                                {
                                                    // ReturnID and ShowText take the list's values
                                                    // exactly, without the trim and case change used for
                                                    // comparing. ComBoxItem_Index equals j because
                                                    // ComBox_Items follows row order.
                                                    Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                    Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                    Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[j];
                                                    Item_Ctrl.ComBoxItem_Index = j;
                                                }
                                            }
                                            // When no id matched, the first row is taken as the
                                            // default.
                                            if (((Item_Ctrl.ShowText == "") && (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)))
                                            {
                                                // If no id matched but the control already shows
                                                // text, for example from an earlier fill, this
                                                // fallback does not run and the earlier selection
                                                // stays.
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                                Item_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }
                                    try
                                    {
                                        // This runs even for locked fields, so a list with rows
                                        // never leaves the control blank.
                                        if (Item_Ctrl.ShowText == "" && Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                    // Leaves the switch for list controls. The else below handles
                                    // plain input controls of the same type.
                                    break;
                                }
                                else
                                {
                                    // For controls that are not lists, the text comes from the
                                    // item row column named by UnitDataCheck when that column
                                    // exists. Otherwise it comes from the configured default.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        // The item row column named by UnitDataCheck feeds the
                                        // text directly. No list lookup or id is involved.
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        // The configured default is used as is. ReturnID is not
                                        // touched.
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion
                            #region 仓库类型
                            // The stock case repeats the type case, but it passes cContext and the
                            // flag false to Bill_Select_Before_Judge and has no configured default
                            // id.
                            case "InOutStockType":
                            case "StockType":
                                if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                {
                                    if (Item_Ctrl.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                        {
                                            Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                        }
                                        else
                                        {
                                            string SqlStr1 = User_ChangeClass.Bill_Select_Before_Judge(cContext, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item_Ctrl, Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString(), false, SelectRow);
                                            // The query result is used at once, and its rows feed
                                            // both the permission filter and the item array below.
                                            Item_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlStr1, null, true);
                                        }
                                        #region 控制门店权限
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string ss = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    ss = "" + "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                                else
                                                {
                                                    ss = ss + "," + "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                            }
                                            Item_Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1] + "] In (" + ss + ")";
                                            // As in the type case, the filtered rows become the
                                            // new list table, so only permitted stocks remain.
                                            Item_Ctrl.ComBoxDataTable = Item_Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        #endregion
                                        Item_Ctrl.ComBox_Items = new string[] { "" };
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                        }
                                        // The blank entry is written at index Rows.Count, the last
                                        // slot whether or not the table has rows.
                                        Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    // Unlike the type case there is no configured default here.
                                    // Only the header in/out stock id, or else the item row's own
                                    // column, selects a row.
                                    string TypeId2 = "";
                                    // Only a non-blank header in/out stock id is taken. Otherwise
                                    // TypeId2 stays empty and the item row decides below.
                                    if ((Ctrl_Bill_InOutStock != null) && (Ctrl_Bill_InOutStock.ReturnID.Trim() != ""))
                                    {
                                        TypeId2 = Ctrl_Bill_InOutStock.ReturnID;
                                    }
                                    // The lock rule is the same as in the type case: a read-only
                                    // field that already shows text is not changed here.
                                    if ((Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == false) || (Item_Ctrl.ShowText == ""))//非锁定值刷新引用值
                                    {
                                        try
                                        {
                                            string ReadID = "";
                                            if (TypeId2 != "")
                                            {
                                                ReadID = TypeId2;
                                            }
                                            else
                                            {
                                                // With no header id, the id stored on the item row
                                                // under this control's ColumnName is matched.
                                                ReadID = SelectRow[Item_Ctrl.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                            }
                                            // Matching ignores case and surrounding spaces, and
                                            // does not stop early, so with repeated ids the last
                                            // matching row is selected.
                                            for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                //有默认选中值
                                                if ((ReadID.Trim().ToUpper() == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString().Trim().ToUpper()))
                                                {
                                                    Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                    Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                    Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[j];
                                                    Item_Ctrl.ComBoxItem_Index = j;
                                                }
                                            }
                                            // With no match and no current text, the first stock
                                            // row becomes the selection.
                                            if (((Item_Ctrl.ShowText == "") && (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)))
                                            {
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                                Item_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }
                                    try
                                    {
                                        // This runs whatever the lock, so a list with rows always
                                        // ends with a selected stock.
                                        if (Item_Ctrl.ShowText == "" && Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }

                                    break;
                                }
                                else
                                {
                                    // For non-list stock controls the text comes from the item row
                                    // or the default, as in the type case.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion
                            #region 下拉引用（默认首项）
                            // Both column types share one branch. There is no store permission
                            // filter and no lock check here.
                            case "BillSelect":
                            case "BillSelectD":
                                if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                {
                                    if (Item_Ctrl.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                        {
                                            Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                        }
                                        else
                                        {
                                            // Unlike the type and stock cases, this list ignores
                                            // locking and any current value: a fresh list always
                                            // selects its first row. A list loaded earlier is left
                                            // untouched.
                                            Item_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item_Ctrl, Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString(), true, SelectRow), null, true);
                                        }
                                        // This block and the first-row selection below run only in
                                        // the call that loads the list, whether it came from the
                                        // prefetched table or from the query.
                                        Item_Ctrl.ComBox_Items = new string[] { "" };
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                        }
                                        Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        // A list with no rows leaves ReturnID, ShowText and the
                                        // selected row unchanged.
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    // For non-list controls of this type, the item row column or
                                    // the default fills the text.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion
                            #region 商品单位
                            // The unit list depends on the goods id, so its entries and rate feed
                            // later steps such as the price lookups.
                            case "ProdUnit":
                                if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                {
                                    try
                                    {
                                        // A blank ListSQL is given a default query so that the
                                        // column split below has names to work with.
                                        if (Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Trim() == "")
                                        {
                                            // The write goes into the control's configuration row,
                                            // so the default query stays in place for every later
                                            // fill of this control.
                                            Item_Ctrl.Ctrl_DataRow["ListSQL"] = "select UnitID,GoodsID,UnitName,URate from XH_Goods_Unit where ISDel=0 order by UnitName asc";
                                        }
                                    }
                                    catch { }
                                    if (Item_Ctrl.ComBoxDataTable == null)
                                    {
                                        // A prefetched unit table takes priority over the
                                        // per-goods lookup.
                                        if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                        {
                                            Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                        }
                                        else
                                        {
                                            // The unit list is built for this item's goods id
                                            // rather than from ListSQL.
                                            Item_Ctrl.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        }
                                        // Within this method the unit list is loaded only while
                                        // ComBoxDataTable is null, so a list loaded for an earlier
                                        // item is reused unless it was cleared before the call.
                                        Item_Ctrl.ComBox_Items = new string[] { "" };
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                        }
                                        Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        // The unit is matched against the unit id stored on the
                                        // item row. When a match is found and the rate control
                                        // exists, the rate is copied from the matching row into
                                        // that control.
                                        string ReadID = SelectRow[this.URate_UnitID].ToString();
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            //有默认选中值
                                            if ((ReadID.Trim().ToUpper() == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString().Trim().ToUpper()))
                                            {
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[j];
                                                Item_Ctrl.ComBoxItem_Index = j;

                                                // The rate is copied only when the rate control
                                                // exists and the unit table has the rate column. The
                                                // rate control shows the same text as its id.
                                                if ((Ctrl_D_UnitRate != null) && (Item_Ctrl.ComBoxDataTable.Columns.Contains(URate_ColumnName)))
                                                {
                                                    Ctrl_D_UnitRate.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][URate_ColumnName].ToString();
                                                    Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // With no matching unit and empty text, the first unit row
                                        // is selected and its rate is copied in the same way.
                                        if (((Item_Ctrl.ShowText == "") && (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)))
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                            if ((Ctrl_D_UnitRate != null) && (Item_Ctrl.ComBoxDataTable.Columns.Contains(URate_ColumnName)))
                                            {
                                                Ctrl_D_UnitRate.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][URate_ColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                            }
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // The rate of whichever unit row ended up selected feeds
                                        // the unit rate. If the row or column is missing, the 1
                                        // set at the start stays.
                                        _FUnitRate = Convert.ToDouble(Item_Ctrl.Ctrl_SelectDataRow[URate_ColumnName]);
                                    }
                                    catch { }
                                    // Leaves the switch for list unit controls. _FUnitRate now
                                    // holds the selected unit's rate, or 1.
                                    break;
                                }
                                else
                                {
                                    // A plain unit control gets its text from the item row or the
                                    // default, and _FUnitRate stays at 1.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion
                            #region 颜色
                            case "Color":
                                // A colour already shown is never replaced by this branch, whether
                                // the field is locked or not. Only an empty or blank text is
                                // filled.
                                if (string.IsNullOrWhiteSpace(Item_Ctrl.ShowText))//非锁定值刷新引用值
                                {
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // A failure reading the default leaves the text empty.
                                            Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                        }
                                        catch { }
                                    }
                                }
                                break;
                            #endregion
                            #region 批发数量
                            case "BatonQty":
                                // Batch-wholesale fields are always locked. The list is only
                                // loaded when the item is of batch type.
                                Item_Ctrl.IsReadOnly = true;
                                // IsBatchonType takes the control by ref and decides from the
                                // goods id whether the item is batch-typed. For a batch item that
                                // is not a list control, this branch sets nothing.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Item_Ctrl) == true)
                                {
                                    if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                    {
                                        if (Item_Ctrl.ComBoxDataTable == null)
                                        {
                                            // Unlike the other lists, this one is never taken from
                                            // the prefetched set. It always comes from
                                            // GoodssAuxiliaryList for the item's goods id.
                                            Item_Ctrl.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            Item_Ctrl.ComBox_Items = new string[] { "" };
                                            if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            }
                                            Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        try
                                        {
                                            // The first entry is chosen only when the text is
                                            // empty, so an earlier choice stays.
                                            if (((Item_Ctrl.ShowText == "") && (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)))
                                            {
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                                Item_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // A non-batch item's field gets the item row column or the
                                    // default, although it stays locked.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion

                            #region 价格资料
                            case "Price":
                                try
                                {
                                    // The default is written first, so a price left from an
                                    // earlier item is replaced even when the lookup below finds
                                    // nothing or throws.
                                    D_CtrlList[i].ShowText = D_CtrlList[i].Ctrl_DataRow["DefValues"].ToString();
                                    // The price comes from the source row with the same goods id
                                    // and unit name, and only when it is above zero. Otherwise the
                                    // configured default stays.
                                    DataRow[] Price_DataRows0 = D_DataTable_Source.Select(D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + "' and " + URate_UnitName + "='" + SelectRow[URate_UnitName].ToString() + "'");
                                    if (Price_DataRows0.Length > 0)
                                    {
                                        // The source value is normalised by DecmailToString before
                                        // the test. A value of 0 or below, or one that fails to
                                        // convert, keeps the default.
                                        if (Convert.ToDouble(FunctionSet.DecmailToString(Price_DataRows0[0][D_CtrlList[i].Ctrl_DataRow["ColumnName"].ToString()].ToString())) > 0)
                                        {
                                            D_CtrlList[i].ShowText = FunctionSet.DecmailToString(Price_DataRows0[0][D_CtrlList[i].Ctrl_DataRow["ColumnName"].ToString()].ToString());
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            #endregion
                            #region 优惠组合
                            //使用客户优惠
                            case "ZH":
                                try
                                {
                                    // The client id is preferred, and the supplier id is used when
                                    // there is no client control. Both the id and the unit name
                                    // feed the discount lookup.
                                    string ClientID = "";
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        ClientID = Ctrl_Bill_Client.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        ClientID = Ctrl_Bill_Supplier.ReturnID;
                                    }
                                    string Zdw = "";
                                    try
                                    {
                                        if (Ctrl_D_UnitName != null)
                                        {
                                            // Zdw takes the unit control's ReturnID, its id rather
                                            // than its shown name.
                                            Zdw = Ctrl_D_UnitName.ReturnID;
                                        }
                                    }
                                    catch { }

                                    // DiscountFollow gets the bill name, the goods id from the
                                    // item row, the client or supplier id and the unit id.
                                    double dvalue = User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), ClientID, Zdw);
                                    // A discount of zero or below falls back to the configured
                                    // default.
                                    if (dvalue > 0)
                                    {
                                        D_CtrlList[i].ShowText = (dvalue).ToString();
                                    }
                                    else
                                    {
                                        D_CtrlList[i].ShowText = D_CtrlList[i].Ctrl_DataRow["DefValues"].ToString();
                                    }

                                    // Text containing "Zero" is parsed and rounded to 2 places. If
                                    // it cannot be parsed, the exception skips the source-row
                                    // override below and the text stays as it is.
                                    if (D_CtrlList[i].ShowText.Contains("Zero"))
                                    {
                                        D_CtrlList[i].ShowText = Math.Round(Convert.ToDouble(D_CtrlList[i].ShowText), 2).ToString();

                                    }
                                    try
                                    {
                                        // A positive value in the matching source row (same goods
                                        // and unit) overrides the discount computed above.
                                        DataRow[] DisCount_DataRow0 = D_DataTable_Source.Select(D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + "' and " + URate_UnitName + "='" + SelectRow[URate_UnitName].ToString() + "'");
                                        if (DisCount_DataRow0.Length > 0)
                                        {
                                            // As with the price, the source value must be above 0
                                            // after DecmailToString to replace the discount.
                                            if (Convert.ToDouble(FunctionSet.DecmailToString(DisCount_DataRow0[0][D_CtrlList[i].Ctrl_DataRow["ColumnName"].ToString()].ToString())) > 0)
                                            {
                                                D_CtrlList[i].ShowText = FunctionSet.DecmailToString(DisCount_DataRow0[0][D_CtrlList[i].Ctrl_DataRow["ColumnName"].ToString()].ToString());
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch { }

                                break;
                            #endregion

                            #region 剩余数量
                            case "Residue_Qty":
                                // The price source is the client if present, otherwise the
                                // supplier. The stock control is the detail stock if present,
                                // otherwise the header stock.
                                CtrlMessage Ctrl_Pcs = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    Ctrl_Pcs = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    Ctrl_Pcs = Ctrl_Bill_Supplier;
                                }
                                CtrlMessage Ctrl_Zdw = null;
                                // The detail stock control is checked first here. The batch and
                                // stock-quantity branches look at the header stock first.
                                if (Ctrl_D_Stock != null)
                                {
                                    Ctrl_Zdw = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    Ctrl_Zdw = Ctrl_Bill_Stock;
                                }
                                string VipCardID = "";
                                // Without a VIP card control, an empty card id is passed to the
                                // price lookups.
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    VipCardID = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                // The price list is built only once per control. Later fills reuse
                                // it, and only the chosen price changes.
                                if (Item_Ctrl.ComBoxDataTable == null)
                                {
                                    string SelectBatchNo = "";
                                    try
                                    {
                                        if (Ctrl_D_BatchNo != null)
                                        {
                                            // The batch text, not its id, narrows the price list.
                                            SelectBatchNo = this.Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                    catch { }

                                    if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                    {
                                        Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Pcs, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), Ctrl_Zdw, x_Add, SelectBatchNo, VipCardID, M_CtrlList, D_CtrlList);
                                    }
                                    // This list has no trailing blank entry: its length equals the
                                    // row count. Each entry is the row's Expr_Text.
                                    Item_Ctrl.ComBox_Items = new string[] { "" };
                                    Item_Ctrl.ComBox_Items[0] = "";
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // With rows, the array is replaced by one of exactly
                                        // Rows.Count entries, so no blank slot remains.
                                        Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        // Each entry is the row's Expr_Text. A row without that
                                        // column throws to the outer catch.
                                        Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j]["Expr_Text"].ToString();
                                    }
                                }
                                // Only when price reading is enabled for this bill does an empty
                                // or zero price take the first row whose Expr_price is non-zero.
                                // The ReturnID is left empty. The result is rounded to 4 places.
                                if (User_ChangeClass.ReadPrice(this, BillName, Ctrl_Pcs, Ctrl_Bill_PricePlan, VipCardID, ref this.Ctrl_D_Price, ref Ctrl_Zdw, ref Ctrl_D_Discount) == true)
                                {
                                    try
                                    {
                                        if (Item_Ctrl.ShowText == "")
                                        {
                                            // An empty text is set to "0" so that the zero test
                                            // below selects a list price.
                                            Item_Ctrl.ShowText = "0";//1本次出库，2上次出库，3上次进货,4门市价
                                        }
                                        if ((Convert.ToDouble(Item_Ctrl.ShowText) == 0) || (Item_Ctrl.ShowText == ""))
                                        {
                                            for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                // Any non-zero Expr_price qualifies, negative values
                                                // included.
                                                if (Convert.ToDouble(Item_Ctrl.ComBoxDataTable.Rows[j]["Expr_price"]) != 0)
                                                {
                                                    Item_Ctrl.ReturnID = "";
                                                    Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j]["Expr_price"].ToString();
                                                    Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[j];
                                                    Item_Ctrl.ComBoxItem_Index = j;
                                                    // Here the first qualifying row wins, unlike the id
                                                    // matching in the list branches, where the last
                                                    // match wins.
                                                    break;
                                                }
                                            }
                                        }
                                        Item_Ctrl.ShowText = FunctionSet.Double_Round(Item_Ctrl.ShowText, 4);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // A price read from the barcode overrides the value above.
                                try
                                {
                                    if ((BarCodeReturnValue != null) && (BarCodeReturnValue.PriceValue != ""))
                                    {
                                        // The barcode price is parsed and printed again, so under
                                        // a culture that uses a dot as decimal separator "12.50"
                                        // becomes "12.5". A value that cannot be parsed leaves the
                                        // earlier price.
                                        Item_Ctrl.ShowText = Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                    }
                                }
                                catch { }

                                // A source row matching the goods and unit, or when there is no
                                // unit control the goods with a current sales-order date range,
                                // overrides the price again. This is the last of three price
                                // sources.
                                try
                                {
                                    string UnitName = "";
                                    string strWhere = "";
                                    if (Ctrl_D_UnitName != null)
                                    {
                                        // UnitName holds the unit control's column name. The
                                        // filter compares that column in the source table with the
                                        // item row's unit id.
                                        UnitName = Ctrl_D_UnitName.Ctrl_DataRow["ColumnName"].ToString();
                                        strWhere = D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + "' and " + UnitName + "='" + SelectRow[URate_UnitID].ToString() + "'";
                                    }
                                    else
                                    {
                                        // The # delimiters and the invariant MM/dd/yyyy HH:mm:ss
                                        // format form a date literal in DataTable expression
                                        // syntax.
                                        string NowDate = "#" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
                                        // A row qualifies when its BeginDate is not after now, its
                                        // ValidataDate is not before now and its BillType is
                                        // XH_SalesOrder_Simple.
                                        strWhere = D_GoodsID_ColumnName + "='" + SelectRow[D_GoodsID_ColumnName].ToString() + "' and ValidataDate>=" + NowDate + " and BeginDate<=" + NowDate + " and BillType='XH_SalesOrder_Simple'";
                                    }
                                    DataRow[] P_Rows = D_DataTable_Source.Select(strWhere);
                                    if (P_Rows.Length > 0)
                                    {
                                        // The first matching row's price column, normalised by
                                        // DecmailToString, replaces any price set above. If no row
                                        // matches, the price stays.
                                        Item_Ctrl.ShowText = FunctionSet.DecmailToString(P_Rows[0][D_Price_ColumnName].ToString());
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            #endregion
                            #region 数量
                            case "Qty":
                                try
                                {
                                    // An empty quantity takes the configured default, or 1 when
                                    // none is set. An editable quantity is reset the same way even
                                    // when it already holds a value.
                                    if (Item_Ctrl.ShowText.Trim() == "")
                                    {
                                        // DefValues is compared untrimmed, so a default made only
                                        // of spaces is copied as it is.
                                        if (Item_Ctrl.Ctrl_DataRow["DefValues"].ToString() != "")
                                        {
                                            Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                        }
                                        else
                                        {
                                            Item_Ctrl.ShowText = "1";
                                        }
                                    }
                                    // For an editable quantity this overwrites the value just
                                    // checked, so only a read-only quantity keeps text it already
                                    // held.
                                    if (Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == false)
                                    {
                                        if (Item_Ctrl.Ctrl_DataRow["DefValues"].ToString() != "")
                                        {
                                            Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                        }
                                        else
                                        {
                                            Item_Ctrl.ShowText = "1";
                                        }
                                    }
                                }
                                catch { }
                                try
                                {
                                    try
                                    {
                                        // A caller-passed quantity other than "1" wins. Otherwise
                                        // an editable field may take the item's unit number. A
                                        // barcode quantity overrides both.
                                        if (qtyValue != "1")
                                        {
                                            Item_Ctrl.ShowText = qtyValue;
                                        }
                                        else if (Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == false)
                                        {
                                            // PD_Unit_Number takes the item row and the unit
                                            // control by ref. An empty result leaves the default
                                            // or 1 set above.
                                            string UnitNumber = User_ChangeClass.PD_Unit_Number(cContext, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                            if (UnitNumber != "")
                                            {
                                                Item_Ctrl.ShowText = UnitNumber;
                                            }
                                        }
                                    }
                                    catch { }
                                    // The barcode quantity is applied last and is parsed and
                                    // printed again like the barcode price. A value that cannot be
                                    // parsed leaves the earlier quantity.
                                    if ((BarCodeReturnValue != null) && (BarCodeReturnValue.NumberValue != ""))
                                    {
                                        Item_Ctrl.ShowText = Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                    }
                                }
                                catch { }
                                break;
                            #endregion
                            #region 明细批号
                            case "BillD_Stock":
                                Item_Ctrl.IsReadOnly = true;
                                // Batch numbers apply only to batch-type items. Otherwise the
                                // branch ends with the field locked and empty of a list.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Item_Ctrl) == false)
                                {
                                    // For a non-batch item nothing else in this branch runs, so
                                    // the barcode batch below is ignored too.
                                    break;
                                }
                                if (Item_Ctrl.ComBoxDataTable == null)
                                {
                                    string SelectStockID = "";
                                    // The header stock is preferred over the detail stock when
                                    // looking up batches. The position id is included when that
                                    // control exists.
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        // The header stock id wins when that control exists, even
                                        // if its id is empty.
                                        SelectStockID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    else if (Ctrl_D_Stock != null)
                                    {
                                        SelectStockID = Ctrl_D_Stock.ReturnID;
                                    }
                                    string SelectStockPosition = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        SelectStockPosition = Ctrl_D_Stock_Position.ReturnID;
                                    }
                                    if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                    {
                                        Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                    }
                                    else
                                    {
                                        // BatchNoFollow gets the goods id, the stock and position
                                        // ids and the detail table D_DataTable. The five trailing
                                        // empty strings are passed as they stand.
                                        Item_Ctrl.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectStockID, SelectStockPosition, D_DataTable, "", "", "", "", "");
                                    }
                                    // As with the price list, there is no trailing blank entry.
                                    // Items are taken from Expr_Text.
                                    Item_Ctrl.ComBox_Items = new string[] { "" };
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j]["Expr_Text"].ToString();
                                    }
                                }
                                try
                                {
                                    // A batch number from the barcode replaces the displayed
                                    // batch.
                                    if ((this.BarCodeReturnValue != null) && (BarCodeReturnValue.BatchNoValue != ""))
                                    {
                                        // Only the shown text changes. ReturnID, the selected row
                                        // and the index keep their earlier values.
                                        Item_Ctrl.ShowText = BarCodeReturnValue.BatchNoValue;
                                    }
                                }
                                catch { }
                                break;
                            #endregion

                            #region 颜色资料
                            case "ColorD":
                                // The colour list is loaded only once per control, from the
                                // prefetched table or from the goods' colour list.
                                if (Item_Ctrl.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                    {
                                        Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ComBoxDataTable = SizeColor_ChangeClass.Get_GoodsColorList(cContext, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                    }
                                    Item_Ctrl.ComBox_Items = new string[] { "" };
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                    }
                                    Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                }


                                // An empty colour list skips every step below, so no colour is
                                // chosen and no id is stored.
                                if (Item_Ctrl.ComBoxDataTable != null && Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // SizeColor_Privilege.GoodsColorID is shared with the size and
                                    // colour picker and outlives this call. A value set by an
                                    // earlier choice is matched here.
                                    if (SizeColor_Privilege.GoodsColorID != "")
                                    {
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The comparison is exact and case-sensitive, unlike
                                            // the id matching in the type and stock cases.
                                            if (SizeColor_Privilege.GoodsColorID == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString())
                                            {
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = this.D_CtrlList[i].ComBoxDataTable.Rows[j];
                                                Item_Ctrl.ComBoxItem_Index = j;
                                            }
                                        }
                                        // The check reads ShowText, so a colour still shown from
                                        // an earlier fill counts as found even when the stored id
                                        // matched no row.
                                        if (Item_Ctrl.ShowText == "")
                                        {
                                            // The stored colour id matches no colour of this item,
                                            // so it is cleared and the size/colour picker is
                                            // opened on the UI thread. In fast-barcode mode the
                                            // whole fill stops with this message. Otherwise the
                                            // error is shown and the loop moves on to the next
                                            // control.
                                            SizeColor_Privilege.GoodsColorID = "";
                                            ((Activity)(cContext)).RunOnUiThread(() => { SelectSizeColor(this); });
                                            // Returning here skips the rest of the loop, the
                                            // goods-list price, the image, Fill_Ctrl_Last, and the
                                            // clearing of BarCodeReturnValue and the prefetched
                                            // set.
                                            if (Is_FastBarcode == true)
                                            {
                                                return "未读取到颜色";
                                            }
                                            else
                                            {
                                                FunctionSet.MessgeError(cContext, null, "未读取到颜色");
                                                // Only this control is skipped. The controls after
                                                // it are still filled.
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no stored colour id, a colour is picked only when
                                        // the item has exactly one. That id is then stored so the
                                        // fast-barcode check below can pass. With several colours,
                                        // the choice is left to the user.
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count == 1)
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                            // Storing the id lets the fast-barcode check after the
                                            // loop see a colour when the item has only one.
                                            SizeColor_Privilege.GoodsColorID = Item_Ctrl.ReturnID;
                                        }
                                    }
                                }
                                break;
                            #endregion
                            #region 尺码资料
                            case "SizeD":
                                // The size list is built like the colour list, from the prefetched
                                // table or the goods' size list.
                                if (Item_Ctrl.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                    {
                                        Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ComBoxDataTable = SizeColor_ChangeClass.Get_GoodsSizeList(cContext, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                    }
                                    Item_Ctrl.ComBox_Items = new string[] { "" };
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                    }
                                    Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                }
                                if (Item_Ctrl.ComBoxDataTable != null && Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    if (SizeColor_Privilege.GoodsSizeID != "")
                                    {
                                        for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The stored size id must equal the row's id column
                                            // exactly, case included.
                                            if (SizeColor_Privilege.GoodsSizeID == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString())
                                            {
                                                Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                Item_Ctrl.Ctrl_SelectDataRow = this.D_CtrlList[i].ComBoxDataTable.Rows[j];
                                                Item_Ctrl.ComBoxItem_Index = j;
                                            }
                                        }
                                        if (Item_Ctrl.ShowText == "")
                                        {
                                            // Same rule as for colour: an unmatched size id is
                                            // cleared, the picker opens, and fast-barcode mode
                                            // returns the message.
                                            SizeColor_Privilege.GoodsSizeID = "";
                                            ((Activity)(cContext)).RunOnUiThread(() => { SelectSizeColor(this); });
                                            if (Is_FastBarcode == true)
                                            {
                                                // This return also skips everything after the loop,
                                                // including clearing BarCodeReturnValue.
                                                return "未读取到尺码";
                                            }
                                            else
                                            {
                                                FunctionSet.MessgeError(cContext, null, "未读取到尺码");
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A single size is chosen automatically and its id stored.
                                        // With several sizes the field is left for the user.
                                        if (Item_Ctrl.ComBoxDataTable.Rows.Count == 1)
                                        {
                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                            Item_Ctrl.ComBoxItem_Index = 0;
                                            // The single size's id is stored for the fast-barcode
                                            // check, as with colour.
                                            SizeColor_Privilege.GoodsSizeID = Item_Ctrl.ReturnID;
                                        }
                                    }
                                }
                                break;
                            #endregion
                            #region 库存数量
                            case "Stock_Qty":
                                // A prefetched stock table supplies the quantity from its first
                                // cell. Otherwise stock is queried only when the barcode box is
                                // unchecked or the bill is set to read stock numbers.
                                if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                {
                                    try
                                    {
                                        // An empty prefetched table makes Rows[0] throw. The catch
                                        // leaves the earlier text in place.
                                        Item_Ctrl.ShowText = Goods_Select_DataSet.Tables[(ColName + "_New")].Rows[0][0].ToString();
                                    }
                                    catch { }
                                }
                                else if (Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(BillName, false) == true)
                                {
                                    string SelectStockID = "";
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        SelectStockID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    else if (Ctrl_D_Stock != null)
                                    {
                                        SelectStockID = Ctrl_D_Stock.ReturnID;
                                    }
                                    string SelectBatchNo = "";
                                    try
                                    {
                                        if (Ctrl_D_BatchNo != null)
                                        {
                                            SelectBatchNo = this.Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                    catch { }
                                    string SelectStockPosition = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        SelectStockPosition = Ctrl_D_Stock_Position.ReturnID;
                                    }
                                    // The header stock is preferred over the detail stock. The
                                    // batch text and position are passed to narrow the count.
                                    Item_Ctrl.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectBatchNo, SelectStockID, SelectStockPosition, 1, "", "", "", "");
                                }
                                break;
                            #endregion
                            #region 批发配置
                            case "BatonPrice":
                            case "BatonAmount":
                                // Both price and amount fields are always locked, whether or not
                                // the item is batch-typed.
                                Item_Ctrl.IsReadOnly = true;
                                // The call runs only for its effect on the control. Its result is
                                // not used here.
                                User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Item_Ctrl);//批发配置计算
                                break;
                            #endregion
                            #region 下拉资料
                            case "ComBoxD":
                                if (Item_Ctrl.CtrlType.ToUpper() == "COMBOX" || Item_Ctrl.CtrlType.ToUpper() == "COMBOBOX" || Item_Ctrl.CtrlType.ToUpper() == "SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "XH_SPINNER" || Item_Ctrl.CtrlType.ToUpper() == "MULTISPINNER")
                                {
                                    // An already loaded list is kept as is, including its
                                    // selection.
                                    if (Item_Ctrl.ComBoxDataTable != null)
                                    {
                                        // Leaving here keeps the list and the current selection as
                                        // they are, even for a different item.
                                        break;
                                    }
                                    if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                    {
                                        Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                    }
                                    else
                                    {
                                        // ListSQL is run directly here, without going through
                                        // Bill_Select_Before_Judge as the type and BillSelect
                                        // lists do.
                                        Item_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString(), null, true);
                                    }
                                    Item_Ctrl.ComBox_Items = new string[] { "" };
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                    }
                                    Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    // A freshly loaded list always selects its first row, whatever
                                    // the lock setting.
                                    if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                        Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[0][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                        Item_Ctrl.Ctrl_SelectDataRow = Item_Ctrl.ComBoxDataTable.Rows[0];
                                        Item_Ctrl.ComBoxItem_Index = 0;
                                    }
                                    break;
                                }
                                else
                                {
                                    // A plain control of this type gets its text from the item row
                                    // column or the default.
                                    if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                    {
                                        Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                            #endregion

                            //其他控件通用读取如输入框
                            default:
                                try
                                {
                                    // For date fields the default is a keyword. STARTDATE gives
                                    // the bill start date as yyyy-MM-dd, STARTDATETIME adds the
                                    // current time as HH:mm:ss, and NOWTIME gives the time only.
                                    // Other values leave the text unchanged.
                                    if (Item_Ctrl.CtrlType == "DATETIME")
                                    {
                                        // An empty default leaves the date text unchanged, and so
                                        // does any keyword other than the three below.
                                        if (Item_Ctrl.Ctrl_DataRow["DefValues"].ToString() != "")
                                        {
                                            // The keyword is upper-cased, so configuration may
                                            // write it in any case. CtrlType itself must be
                                            // exactly DATETIME.
                                            string DefType = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString().ToUpper();
                                            switch (DefType)
                                            {
                                                case "STARTDATE":
                                                    // Bill_StartDate is a shared setting, and only its
                                                    // date part is used.
                                                    Item_Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                                    break;
                                                case "STARTDATETIME":
                                                    Item_Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                                                    break;
                                                case "NOWTIME":
                                                    Item_Ctrl.ShowText = DateTime.Now.ToString("HH:mm:ss");
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A read-only field that already has text keeps it.
                                        if (Item_Ctrl.ShowText != "" && Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == true)
                                        {
                                            // This break leaves the whole switch for this control.
                                            break;
                                        }
                                        // Only the exact type COMBOX gets a list loaded here.
                                        // COMBOBOX and other spellings do not.
                                        if (Item_Ctrl.CtrlType == "COMBOX" && Item_Ctrl.ComBoxDataTable == null)
                                        {
                                            if (Goods_Select_DataSet.Tables.Contains(ColName + "_New"))
                                            {
                                                Item_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[(ColName + "_New")].Copy();
                                            }
                                            else
                                            {
                                                // The list query passes through
                                                // Bill_Select_Before_Judge with the flag true before
                                                // it is run.
                                                Item_Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item_Ctrl, Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString(), true, SelectRow), null, true);
                                            }
                                            Item_Ctrl.ComBox_Items = new string[] { "" };
                                            if (Item_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                Item_Ctrl.ComBox_Items = new string[Item_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                Item_Ctrl.ComBox_Items[j] = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                            }
                                            Item_Ctrl.ComBox_Items[Item_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        // When the item row has the UnitDataCheck column, its
                                        // value is used and the default-matching step below is
                                        // skipped.
                                        if (SelectRow.Table.Columns.Contains(Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()))
                                        {
                                            Item_Ctrl.ShowText = SelectRow[Item_Ctrl.Ctrl_DataRow["UnitDataCheck"].ToString()].ToString();
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // A failure reading the default leaves the current
                                                // text.
                                                Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                            }
                                            catch { }
                                            try
                                            {
                                                if (Item_Ctrl.CtrlType == "COMBOX")
                                                {
                                                    // For COMBOX the default text is matched against
                                                    // display names, ignoring case. With no match both
                                                    // the id and the text end up empty.
                                                    string DefText = Item_Ctrl.ShowText;
                                                    // Both values are cleared before matching, so a
                                                    // default that matches no list entry leaves the
                                                    // control empty.
                                                    Item_Ctrl.ReturnID = "";
                                                    Item_Ctrl.ShowText = "";
                                                    for (int j = 0; j < Item_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        // Matching compares display names, not ids, ignoring
                                                        // case and surrounding spaces. The last match wins.
                                                        if (DefText.Trim().ToUpper() == Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString().Trim().ToUpper())
                                                        {
                                                            Item_Ctrl.ReturnID = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[0]].ToString();
                                                            Item_Ctrl.ShowText = Item_Ctrl.ComBoxDataTable.Rows[j][Item_Ctrl.Ctrl_DataRow["ListSQL"].ToString().Split(',')[1]].ToString();
                                                            Item_Ctrl.Ctrl_SelectDataRow = this.D_CtrlList[i].ComBoxDataTable.Rows[j];
                                                            Item_Ctrl.ComBoxItem_Index = j;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                        // For combo controls the id is finally taken from the item
                                        // row's own column. This replaces any id matched above.
                                        if (Item_Ctrl.CtrlType == "COMBOBOX" || Item_Ctrl.CtrlType == "COMBOX")
                                        {
                                            try
                                            {
                                                // The id comes from the item row column named by
                                                // ColumnName. If that column is missing, the catch
                                                // keeps whichever id was set above.
                                                Item_Ctrl.ReturnID = SelectRow[Item_Ctrl.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                catch
                                {
                                    // If anything above fails, an editable field falls back to its
                                    // configured default.
                                    if (Convert.ToBoolean(Item_Ctrl.Ctrl_DataRow["IsReadOnly"]) == false)
                                    {
                                        // A read-only field keeps whatever text it had when the
                                        // failure happened.
                                        Item_Ctrl.ShowText = Item_Ctrl.Ctrl_DataRow["DefValues"].ToString();
                                    }
                                }
                                break;
                        }
                    }
                }

                //价格资料
                try
                {
                    // After the loop, a price found from the goods list replaces the price text,
                    // rounded to 2 places.
                    if (Ctrl_D_Price != null)
                    {
                        // jhDWB is passed by ref to the lookup, but its value is not read
                        // afterwards in this method.
                        double jhDWB = 0;
                        // FindGoodsList_Old returns the goods-list row whose price is used, or
                        // null when none applies.
                        DataRow Price_DataRow = FindGoodsList_Old(ref jhDWB);
                        if (Price_DataRow != null)
                        {
                            // The price column is rounded to 2 places with Math_Round and then
                            // normalised by DecmailToString. A missing or non-numeric value is
                            // absorbed by the catch, and the price from the loop stays.
                            Ctrl_D_Price.ShowText = FunctionSet.DecmailToString(FunctionSet.Math_Round(Convert.ToDouble(Price_DataRow[this.D_Price_ColumnName]), 2).ToString());
                        }
                    }
                }
                catch { }

                // The item image is loaded only outside fast-barcode mode, when images are enabled
                // and the caller asked for the controls to be filled.
                if ((checkHandler != null) && (this.IsDCtrl_ShowImage == true) && (Is_FastBarcode == false))
                {
                    if (isFillCtrl == true)
                    {
                        // Detail_Image_Select receives the goods id and the item row, and the
                        // bitmap field by ref.
                        checkHandler.Detail_Image_Select(cContext, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                    }
                }

                if (checkHandler != null)
                {
                    // The handler's last-fill step runs after every control is set, so it sees the
                    // final values.
                    checkHandler.Fill_Ctrl_Last(cContext, ref M_CtrlList, ref D_CtrlList, ref SelectRow);
                }

                // The scanned barcode values are cleared here so the next fill does not apply this
                // scan's price, quantity or batch again. The prefetched lists are disposed because
                // every branch above either copied them or has finished reading them.
                BarCodeReturnValue = null;
                // The colour and size returns inside the loop and the outer catch all leave before
                // this line, so in those cases the set is not disposed here.
                Goods_Select_DataSet.Dispose();
                // Fill-only mode stops after the fields are filled, so the item is neither added
                // to the bill nor shown.
                if (Is_OnlyFill == true)
                {
                    // An empty string tells the caller there is no message.
                    return "";
                }
                if (Is_FastBarcode)
                {
                    // Both ids are set by the colour and size branches when a match or a single
                    // choice is found. The item is added to the bill straight away only when both
                    // are present.
                    if ((SizeColor_Privilege.GoodsSizeID != "") && (SizeColor_Privilege.GoodsColorID != ""))
                    {
                        // AddGoodsList is called with null for both of its last two arguments. Its
                        // text result becomes this method's result.
                        string res = AddGoodsList(cContext, null, null);
                        // A non-empty result from adding the item is treated as a message, and the
                        // alert sound is played on the UI thread.
                        if (res != "")
                        {
                            ((Activity)(cContext)).RunOnUiThread(() => { PlayErrorFeedback(); });
                        }
                        // An empty string means the item was added with no message.
                        return res;
                    }
                    else
                    {
                        // This message is returned without any sound, unlike the result of adding
                        // the item.
                        return "未读取到颜色或尺码";
                    }
                }
                else
                {
                    // Outside fast-barcode mode the filled fields are shown only when the caller
                    // asked for it.
                    if (isFillCtrl == true)
                    {
                        // ShowSet pushes the filled values to the screen, and it runs only when
                        // the caller asked for the controls to be filled.
                        ShowSet(cContext);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error is shown with the bill name, and the method then returns an empty
                // string.
                FunctionSet.MessgeError(this, ex, "", "明细资料选择", "读取商品信息" + BillName);
            }
            // Every path that does not return earlier, including the error path, ends with an
            // empty string.
            return "";
        }
        #endregion
    }
}
