/*
 * Fills the detail-entry controls of a bill from one selected goods row, SelectRow. It walks
 * D_CtrlList and switches on each control's column type. It builds or reuses a drop-down table
 * from the per-selection cache Goods_Select_DataSet, from an SQL query or from an
 * XH_Bill.User_ChangeClass helper, then sets ReturnID, ShowText, Ctrl_SelectDataRow and
 * ComBoxItem_Index. Cases read shared controls such as Ctrl_Bill_Client, Ctrl_D_UnitName and the
 * IDs in SizeColor_Privilege as they stand when each case is reached. After the loop it runs the
 * extension hooks, clears the scan result and the cache, and in fast-barcode mode adds the line
 * and returns a message; otherwise it returns "".
 */
using System;
using System.Linq;
using System.Data;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// Tells the JIT never to inline this method, so it always runs as its own call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private String FillControlValues(Context context, bool isBill, bool isControl = true, String inputValue = "1")
        {
            // Everything, the steps after the loop included, sits in this one try. An exception
            // that escapes the inner catches ends the fill at that control. Controls filled
            // earlier keep their new values, and the later steps are skipped: the
            // BarCodeReturnValue reset, the cache disposal and the fast-barcode add. The method
            // then returns "".
            try
            {
                // Reset on every call, so a goods item without a unit control, or with an
                // unreadable rate, never inherits the rate of the previous item.
                _FUnitRate = 1;

                // With no selected row, no control is touched, but the steps after this block
                // still run.
                if (SelectRow != null)
                {
                    // Nothing follows the switch inside this loop body, so inside the switch a
                    // continue and a break have the same effect: both move on to the next control.
                    // The condition reads D_CtrlList.Count on every pass, so it follows whatever
                    // list the ref arguments to the helpers below leave in that field.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // T_Ctrl is passed by ref to Bill_Select_Before_Judge and IsBatchonType,
                        // so those helpers may replace this local before the case goes on using
                        // it.
                        CtrlMessage T_Ctrl = D_CtrlList[i];
                        // BillColumn_Name is the prefix of every cache key in
                        // Goods_Select_DataSet. For example, an ID_ColumnName of "StockID" and the
                        // 存放仓库 case look for a table named "StockID存放仓库".
                        String BillColumn_Name = T_Ctrl.Ctrl_DataRow["ID_ColumnName"].ToString();

                        // The trimmed text of ColumnType must equal one of the case labels
                        // exactly. Any other value, or a blank one, is handled by the default
                        // branch at the end.
                        switch (T_Ctrl.ColumnType.ToString().Trim())
                        {
                            case "客户编号":
                                // The control type is compared without regard to case against five
                                // combo-type names from CommonVariable. Any other control type
                                // skips the list entirely and takes its text from the row's
                                // ShowColumnName column, or else from DefaultValue.
                                if (T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditText_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_TextView_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_Button_ComBox.ToUpper())
                                {
                                    // The list is built only while ComBoxDataTable is null. Once
                                    // it is set, later calls of this method reuse the same table
                                    // and only the selection steps below run again.
                                    if (T_Ctrl.ComBoxDataTable == null)
                                    {
                                        // Goods_Select_DataSet holds tables prepared for this
                                        // selection, keyed by column ID plus column type. A copy
                                        // is taken so that filtering below never changes the
                                        // cached table.
                                        if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "客户编号"))
                                            T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "客户编号"].Copy();
                                        else
                                        {
                                            // The SelectSql text and the selected row go to
                                            // Bill_Select_Before_Judge, which produces the SQL
                                            // that is actually run. The result is cast with as
                                            // string, so a result that is not a string reaches
                                            // ExecuteFill as null.
                                            String sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref T_Ctrl, T_Ctrl.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow) as string;
                                            // The table returned by ExecuteFill becomes the
                                            // control's list and is later narrowed by the
                                            // permission filter.
                                            T_Ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql);
                                        }

                                        //过滤客户权限
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            // The filter is built only when the permitted list is
                                            // non-empty. With no entries the whole list is kept,
                                            // blank names included.
                                            string storeJurisdictionFilter = "";
                                            // Each permitted value goes between single quotes as
                                            // its ToString text, one term per entry, in list
                                            // order.
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                    storeJurisdictionFilter = " ID = '" + CommonVariable.Store_Jurisdiction[j].ToString() + "' ";
                                                else
                                                    storeJurisdictionFilter += " or ID = '" + CommonVariable.Store_Jurisdiction[j].ToString() + "' ";
                                            }
                                            // Keeps only rows whose display column is non-empty
                                            // and whose ID is in the permitted store list. For
                                            // example, permitted IDs A and B give "[Name] <> ''
                                            // And ( ID = 'A'  or ID = 'B' )". The filter always
                                            // tests a column literally named ID, whatever the
                                            // first SelectSql field is.
                                            T_Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString() + "] <> '' And (" + storeJurisdictionFilter + ")";
                                            // ToTable materialises the filtered view, so the row
                                            // indexes used below refer to permitted rows only.
                                            T_Ctrl.ComBoxDataTable = T_Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                        // ComBox_Items always holds one more slot than there are
                                        // rows, with a trailing "" entry. With zero rows it is a
                                        // single "" slot, so the last assignment below never goes
                                        // out of range.
                                        T_Ctrl.ComBox_Items = new String[1];
                                        if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                        for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // SelectSql here is a comma list. Field 1 is the
                                            // display column and field 0 is the ID column. A
                                            // SelectSql with fewer than two fields throws and
                                            // aborts the whole fill through the outer catch.
                                            T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    // The customer ID comes from, in order: the signed contract
                                    // company chosen in Ctrl_Bill_Stock, then the configured
                                    // default ID, and only when both are empty, the goods row's
                                    // own ID column.
                                    String defaultContractCompanyID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("客户编号"); ;

                                    // 选择签约公司之后,客户全部用签约公司
                                    if (Ctrl_Bill_Stock != null && Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                        defaultContractCompanyID = Ctrl_Bill_Stock.ReturnID;

                                    //网店的客户编号应该为默认值
                                    if (string.IsNullOrWhiteSpace(defaultContractCompanyID))
                                        defaultContractCompanyID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("客户编号");

                                    // A default-flagged control that already has text keeps it.
                                    // Otherwise the ID is looked up in the list.
                                    if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]) || T_Ctrl.ShowText == "")
                                        try
                                        {
                                            // The ID to look for starts from the resolved default.
                                            // When that is empty, it comes from the goods row's
                                            // ID_ColumnName column. A row without that column
                                            // throws here, and the empty catch below then skips
                                            // both the match and the first-row fallback in this
                                            // try.
                                            string returnID = "";
                                            if (defaultContractCompanyID != "")
                                                returnID = defaultContractCompanyID;
                                            else
                                                returnID = SelectRow[T_Ctrl.Ctrl_DataRow["ID_ColumnName"].ToString()].ToString();

                                            // The comparison trims and ignores case, and it does
                                            // not stop at the first match, so with duplicate IDs
                                            // the last matching row is selected.
                                            for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (returnID.Trim().ToUpper() == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                    T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                    T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[j];
                                                    // ComBoxItem_Index lines up with ComBox_Items
                                                    // because both were built from the same table in the
                                                    // same row order. Index j names the display text
                                                    // stored in ComBox_Items[j].
                                                    T_Ctrl.ComBoxItem_Index = j;
                                                }
                                            }

                                            // With no ID match, the first list row is used, so a
                                            // non-empty list always ends with a selection.
                                            if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                                T_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        { }

                                    // Runs even for default-flagged controls, so one that reached
                                    // here with blank text still gets the first row.
                                    try
                                    {
                                        if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                            T_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                else
                                    T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                // This ends the 客户编号 case. The display list, the selection and the
                                // default ID rules above are repeated almost line for line by 存放仓库
                                // below.
                                break;
                            // The 存放仓库 case follows the same steps as 客户编号: it builds or reuses
                            // the list, applies the Store_Jurisdiction filter, matches an ID, then
                            // falls back to the first row. It differs only in where the preferred
                            // ID comes from. There is no configured default here, only
                            // Ctrl_Bill_InOutStock.
                            case "存放仓库":
                                if (T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditText_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_TextView_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_Button_ComBox.ToUpper())
                                {
                                    // The table is built once per control, as in the customer
                                    // case. The cached copy, when present, also skips
                                    // Bill_Select_Before_Judge.
                                    if (T_Ctrl.ComBoxDataTable == null)
                                    {
                                        // The cache key is this control's ID column name followed
                                        // by 存放仓库.
                                        if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "存放仓库"))
                                            T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "存放仓库"].Copy();
                                        else
                                        {
                                            // The SQL from Bill_Select_Before_Judge is run by
                                            // ExecuteFill in the next line, with the activity
                                            // itself as context.
                                            String sql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref T_Ctrl, T_Ctrl.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow) as string;
                                            T_Ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql);
                                        }

                                        //过滤仓库权限
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            // The same permitted-ID list is used as for customers.
                                            // Its terms always test a column named ID, and the
                                            // display column must be non-empty.
                                            string storeJurisdictionFilter = "";
                                            for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                    storeJurisdictionFilter = " ID = '" + CommonVariable.Store_Jurisdiction[j].ToString() + "' ";
                                                else
                                                    storeJurisdictionFilter += " or ID = '" + CommonVariable.Store_Jurisdiction[j].ToString() + "' ";
                                            }
                                            // After ToTable the list holds only permitted rows
                                            // with a non-empty display field. For example,
                                            // permitted IDs W1 and W2 keep just those two
                                            // warehouses. Row indexes from here on refer to that
                                            // reduced table.
                                            T_Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString() + "] <> '' And (" + storeJurisdictionFilter + ")";
                                            T_Ctrl.ComBoxDataTable = T_Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                        // This follows the same item-array rule as the other
                                        // lists: one slot per row plus a trailing "" slot, or a
                                        // single "" slot for an empty list.
                                        T_Ctrl.ComBox_Items = new String[1];
                                        if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                        for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                        }

                                        T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    // theReturnID stays empty when Ctrl_Bill_InOutStock is null or
                                    // has a blank ReturnID. The goods row's own column is then
                                    // used instead.
                                    String theReturnID = "";
                                    // The warehouse taken from Ctrl_Bill_InOutStock takes priority
                                    // over the goods row's own warehouse ID.
                                    if (Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ReturnID.Trim() != "")
                                        theReturnID = Ctrl_Bill_InOutStock.ReturnID;

                                    // A default-flagged warehouse control that already shows text
                                    // keeps its selection. Every other case looks the ID up again
                                    // on each call.
                                    if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]) || T_Ctrl.ShowText == "")
                                        try
                                        {
                                            // Both branches below assign returnID, so it is never
                                            // read unset.
                                            string returnID;

                                            if (theReturnID != "")
                                                returnID = theReturnID;
                                            else
                                                returnID = SelectRow[T_Ctrl.Ctrl_DataRow["ID_ColumnName"].ToString()].ToString();

                                            // The match trims both sides and ignores case. It
                                            // scans every row and does not stop early, so with
                                            // duplicate IDs the last match is the one selected.
                                            for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (returnID.Trim().ToUpper() == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                    T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                    T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[j];
                                                    T_Ctrl.ComBoxItem_Index = j;
                                                }
                                            }
                                            // With no match, a non-empty list takes its first row.
                                            // An empty list leaves ReturnID and ShowText as they
                                            // were.
                                            if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                                T_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        { }

                                    // This second check also covers default-flagged controls that
                                    // skipped the block above with blank text.
                                    try
                                    {
                                        if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                            T_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch
                                    { }
                                }
                                else if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                else
                                    T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                // This ends the 存放仓库 case. Non-combo control types reach it after
                                // copying ShowColumnName or DefaultValue.
                                break;
                            // The 盘点库存编号 case builds its list without the Store_Jurisdiction
                            // filter. Its selection is made only inside the build step, so it does
                            // not depend on the goods row's ID column.
                            case "盘点库存编号":
                                if (T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditText_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_TextView_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_Button_ComBox.ToUpper())
                                {
                                    // Because the selection below sits inside this null check, a
                                    // second call with the list already built changes nothing for
                                    // this control.
                                    if (T_Ctrl.ComBoxDataTable == null)
                                    {
                                        // The cache key is the ID column name followed by 盘点库存编号.
                                        // With no cached table, the SelectSql passes through
                                        // Bill_Select_Before_Judge and the result goes straight to
                                        // ExecuteFill.
                                        if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "盘点库存编号"))
                                            T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "盘点库存编号"].Copy();
                                        else
                                            T_Ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref T_Ctrl, T_Ctrl.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow));

                                        // This uses the same item layout as the other combo lists:
                                        // Count + 1 slots with a trailing "".
                                        T_Ctrl.ComBox_Items = new String[1];
                                        if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                        for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        // The trailing "" is written before the first-row
                                        // selection, so the selection does not depend on the items
                                        // array.
                                        T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";

                                        // The stocktake number always takes the first row, and
                                        // only when the list is first built. A later call leaves
                                        // the previous selection unchanged.
                                        if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                            T_Ctrl.ComBoxItem_Index = 0;
                                        }
                                    }

                                    // A control that is not default-flagged skips the shared
                                    // break. Either way its first-row selection is only made when
                                    // the list is first built.
                                    if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]))
                                        continue;
                                }
                                else if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                else
                                    T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                // Both this break and the continue above move on to the next
                                // control.
                                break;
                            // The 商品单位 case lists the units of the current goods item. It selects
                            // the unit matching the goods row, and it also feeds the unit rate,
                            // written into Ctrl_D_UnitRate and into _FUnitRate.
                            case "商品单位":
                                if (T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditText_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_TextView_ComBox.ToUpper()
                                    || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_Button_ComBox.ToUpper())
                                {
                                    // This try only wraps the SelectSql fallback. A control row
                                    // whose SelectSql cannot be read or written is left as it is.
                                    try
                                    {
                                        // An empty unit SelectSql falls back to the Goods_Unit
                                        // fields, so that fields 0 and 1 resolve to ID and Name.
                                        if (T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Trim() == "")
                                            T_Ctrl.Ctrl_DataRow["SelectSql"] = "ID,Name,Goods_Unit,UnitRate";
                                    }
                                    catch { }

                                    // The unit list is built once per control. With no cached
                                    // table, GoodsUnitList gets the goods ID from the row's
                                    // D_GoodsID_ColumnName column.
                                    if (T_Ctrl.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "商品单位"))
                                            T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "商品单位"].Copy();
                                        else
                                            T_Ctrl.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                        // This follows the same layout rule as the other lists.
                                        // Under the fallback SelectSql, the items hold the Name
                                        // field of each unit.
                                        T_Ctrl.ComBox_Items = new String[1];
                                        if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                        // Field 1 of SelectSql is the display column. Under the
                                        // fallback "ID,Name,Goods_Unit,UnitRate" that is Name.
                                        for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                        }

                                        T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    // The unit match and the rate copy share one try. A failure
                                    // anywhere in it leaves the unit selection for the fallback
                                    // below.
                                    try
                                    {
                                        // The unit ID to match is read from the goods row's
                                        // ColorColumnName column. The match trims and ignores
                                        // case, so a row value of "box " selects a list ID of
                                        // "BOX".
                                        string returnID = SelectRow[ColorColumnName].ToString();
                                        for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // Field 0 of SelectSql names the unit ID column, ID
                                            // under the fallback list.
                                            if (returnID.Trim().ToUpper() == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[j];
                                                T_Ctrl.ComBoxItem_Index = j;

                                                // When the unit list carries the PriceColumnName
                                                // column, its value for the chosen unit is copied
                                                // into the unit-rate control.
                                                if (Ctrl_D_UnitRate != null && T_Ctrl.ComBoxDataTable.Columns.Contains(PriceColumnName))
                                                {
                                                    // The rate control gets the chosen unit's
                                                    // PriceColumnName value as both ID and text. It
                                                    // changes only when the unit list has that column
                                                    // and the control exists.
                                                    Ctrl_D_UnitRate.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][PriceColumnName].ToString();
                                                    Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // This runs when no unit matched and the text is still blank.
                                    // It picks the first unit and its rate the same way.
                                    try
                                    {
                                        // A unit control that kept text from an earlier call is
                                        // not reset here, even if the goods row now names a
                                        // different unit.
                                        if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                            T_Ctrl.ComBoxItem_Index = 0;

                                            // The first-row fallback copies the rate under the
                                            // same two conditions as the match above.
                                            if (Ctrl_D_UnitRate != null && T_Ctrl.ComBoxDataTable.Columns.Contains(PriceColumnName))
                                            {
                                                Ctrl_D_UnitRate.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][PriceColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // _FUnitRate was reset to 1 at the start. It changes only when
                                    // a unit row is selected and its PriceColumnName value
                                    // converts to double. Otherwise the conversion fails quietly
                                    // and the rate stays 1.
                                    try
                                    {
                                        // When neither step above changed the selection,
                                        // Ctrl_SelectDataRow still holds the row chosen on an
                                        // earlier call, and the rate is read from that row. A null
                                        // row or a missing column throws into the empty catch.
                                        _FUnitRate = System.Convert.ToDouble(T_Ctrl.Ctrl_SelectDataRow[PriceColumnName]);
                                    }
                                    catch { }
                                }
                                else if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                else
                                    T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                // This ends the 商品单位 case. Non-combo unit controls take text only
                                // and leave _FUnitRate at 1.
                                break;
                            // The 仓位编号 case never builds a list. It only sets text, and only while
                            // the text is blank or whitespace.
                            case "仓位编号":
                                // A warehouse position that already has text is never overwritten.
                                // Only an empty one is filled, from the row or else from the
                                // default.
                                if (string.IsNullOrWhiteSpace(T_Ctrl.ShowText))
                                {
                                    // The row's ShowColumnName column is preferred. When it
                                    // exists, the control moves straight on to the next one.
                                    if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    {
                                        T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // DefaultValue is read inside a try, so a control row
                                            // without that column leaves the text blank.
                                            T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                                            continue;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                // This is reached only by controls that already had text, or when
                                // reading the default threw.
                                break;
                            // The 批号 case has three outcomes. Batch-managed goods with a combo
                            // control get a list. Batch-managed goods with another control type
                            // get nothing. All other goods copy the row's ShowColumnName column or
                            // DefaultValue.
                            case "批号":
                                // Batch controls are always read-only. They get a list only when
                                // IsBatchonType says the goods item is batch-managed.
                                T_Ctrl.IsReadOnly = true;
                                // IsBatchonType gets the goods ID and T_Ctrl by ref, so it can
                                // adjust the control as well as answer the question.
                                if (XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref T_Ctrl))
                                {
                                    if (T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_ComBox.ToUpper()
                                        || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditComBox.ToUpper()
                                        || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_EditText_ComBox.ToUpper()
                                        || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_TextView_ComBox.ToUpper()
                                        || T_Ctrl.CtrlType.ToUpper() == FentaRix.Global_Variables.CommonVariable.ControlName_Button_ComBox.ToUpper())
                                    {
                                        // The batch list ignores Goods_Select_DataSet. It is
                                        // always fetched through GoodssAuxiliaryList the first
                                        // time, then reused.
                                        if (T_Ctrl.ComBoxDataTable == null)
                                        {
                                            T_Ctrl.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            // The item array follows the same shape as the other
                                            // lists: one entry per batch plus a trailing "".
                                            T_Ctrl.ComBox_Items = new String[1];

                                            if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                                T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                            for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            }

                                            T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        try
                                        {
                                            // A batch that already shows text, from an earlier
                                            // call or from the helper above, keeps it.
                                            if (T_Ctrl.ShowText == "" && T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                                T_Ctrl.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // The batch list skips the shared break, with the first
                                        // batch preselected when the text was empty.
                                        continue;
                                    }
                                }
                                else if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                    T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                else
                                    T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                // This ends the 批号 case. It is reached only by goods that are not
                                // batch-managed, after the text has been copied.
                                break;
                            // The 商品折扣 case works for any control type. The whole case is one try,
                            // so a failed lookup or a failed number conversion leaves the text as
                            // far as it got.
                            case "商品折扣"://打折跟客户
                                try
                                {
                                    // The discount partner is the customer control when one
                                    // exists, even if its ReturnID is blank. The supplier is used
                                    // only when there is no customer control.
                                    String clientID = "";
                                    // Discounts follow the customer, falling back to the supplier,
                                    // together with the currently chosen unit.
                                    if (Ctrl_Bill_Client != null)
                                        clientID = Ctrl_Bill_Client.ReturnID;
                                    else if (Ctrl_Bill_Supplier != null)
                                        clientID = Ctrl_Bill_Supplier.ReturnID;

                                    // unitID stays empty when there is no unit control. The lookup
                                    // then runs without a unit.
                                    String unitID = "";
                                    try
                                    {
                                        if (Ctrl_D_UnitName != null)
                                            unitID = Ctrl_D_UnitName.ReturnID;
                                    }
                                    catch
                                    {
                                    }

                                    // DiscountFollow gets the goods ID from D_GoodsID_ColumnName,
                                    // the partner ID and the unit ID. Only its positive results
                                    // are shown.
                                    double returnValueD = XH_Bill.User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), clientID, unitID);

                                    // Only a positive discount is used. Zero or a negative value
                                    // falls back to the configured default text.
                                    if (returnValueD > 0.0)
                                        D_CtrlList[i].ShowText = returnValueD.ToString();
                                    else
                                        D_CtrlList[i].ShowText = D_CtrlList[i].Ctrl_DataRow["DefaultValue"].ToString();

                                    // Only text with a decimal point is rounded, to 2 places. For
                                    // example, 0.8333 becomes 0.83. Integer text such as "9" is
                                    // left as it is.
                                    if (D_CtrlList[i].ShowText.Contains("."))
                                        D_CtrlList[i].ShowText = (Math.Round(System.Convert.ToDouble(D_CtrlList[i].ShowText), 2)).ToString();

                                }
                                catch
                                {

                                }
                                // The discount case writes through D_CtrlList[i] rather than
                                // T_Ctrl, but the value ends up in the same control slot.
                                break;
                            // The 允许折扣 case gathers the partner, the stock source and the VIP
                            // card. It builds a price list once through PriceFollow, then picks a
                            // value when ReadPrice allows it. A scanned price overrides whatever
                            // was picked.
                            case "允许折扣":
                                // Ctrl_Client stays null when there is neither a customer nor a
                                // supplier control, and it is passed to PriceFollow and ReadPrice
                                // that way.
                                CtrlMessage Ctrl_Client = null;

                                if (Ctrl_Bill_Client != null)
                                    Ctrl_Client = Ctrl_Bill_Client;
                                else if (Ctrl_Bill_Supplier != null)
                                    Ctrl_Client = Ctrl_Bill_Supplier;

                                // The stock source is the detail warehouse, then the header
                                // warehouse, then, overriding both, the stocktake number below.
                                CtrlMessage Ctrl_Stock = null;

                                if (Ctrl_D_Stock != null)
                                    Ctrl_Stock = Ctrl_D_Stock;
                                else if (Ctrl_Bill_Stock != null)
                                    Ctrl_Stock = Ctrl_Bill_Stock;

                                // A stocktake number, when present, replaces any warehouse as the
                                // stock source for the price lookup.
                                if (Ctrl_Bill_PD_Number != null)
                                    Ctrl_Stock = Ctrl_Bill_PD_Number;

                                // The VIP card ID is empty unless a VIP card control exists.
                                String returnValueStr = "";
                                if (Ctrl_Bill_VIPCard != null)
                                    returnValueStr = Ctrl_Bill_VIPCard.ReturnID;

                                // The price list is built only the first time. Later calls keep
                                // the old list even if the stock, partner or batch has changed,
                                // and only rerun the selection below.
                                if (T_Ctrl.ComBoxDataTable == null)
                                {

                                    // The batch passed on is the batch control's display text, not
                                    // its ID.
                                    String batchNoText = "";
                                    if (Ctrl_D_BatchNo != null)
                                        batchNoText = Ctrl_D_BatchNo.ShowText;

                                    // With no cached table, PriceFollow receives the goods, colour
                                    // and size IDs from the row. The row's PriceColumnName value
                                    // must convert to double, or the outer catch ends the whole
                                    // fill here.
                                    if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "允许折扣"))
                                        T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "允许折扣"].Copy();
                                    else
                                        T_Ctrl.ComBoxDataTable = XH_Bill.User_ChangeClass.PriceFollow(context, BillName, M_TableName, M_TableName_CE, D_TableName
                                            , D_TableName_CE, Bill_TypeID, Ctrl_Client, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[ColorColumnName].ToString()
                                            , SelectRow[SizeColumnName].ToString(), System.Convert.ToDouble(SelectRow[PriceColumnName]), Ctrl_Stock, isBill, batchNoText, returnValueStr, M_CtrlList, D_CtrlList);

                                    // Unlike the other lists, this one has exactly one item per
                                    // row and no trailing blank. It is a single "" entry only when
                                    // PriceFollow returns no rows.
                                    T_Ctrl.ComBox_Items = new String[1];
                                    // The single slot is set to "" for the case where PriceFollow
                                    // returns no rows.
                                    T_Ctrl.ComBox_Items[0] = "";

                                    // The array is resized to exactly Count entries, so
                                    // ComBox_Items[j] matches row j with no blank at the end.
                                    if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count];

                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        // The items show each row's Is_Discount text, while the
                                        // selection below reads the IsControl column.
                                        T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j]["Is_Discount"].ToString();
                                    }
                                }

                                // The price result is used only when ReadPrice returns true. Zero
                                // or empty text then takes the first row whose IsControl is
                                // non-zero.
                                if (XH_Bill.User_ChangeClass.ReadPrice(this, BillName, Ctrl_Client, Ctrl_Bill_PricePlan, returnValueStr, ref Ctrl_D_Price, ref Ctrl_Stock, ref Ctrl_D_Discount))
                                {
                                    // ReadPrice receives Ctrl_D_Price, Ctrl_Stock and
                                    // Ctrl_D_Discount by ref, so it may replace those controls
                                    // before the selection below runs.
                                    try
                                    {
                                        // Blank text is turned into "0" so that the numeric test
                                        // below can run rather than throw.
                                        if (T_Ctrl.ShowText == "")
                                            T_Ctrl.ShowText = "0";

                                        // Any text equal to zero, such as "0" or "0.00", triggers
                                        // the IsControl scan. Non-numeric text throws, which skips
                                        // both the scan and the rounding.
                                        if (System.Convert.ToDouble(T_Ctrl.ShowText) == 0)
                                        {
                                            for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                // A row whose IsControl cannot be converted throws
                                                // and ends the scan, leaving the text as "0".
                                                if (System.Convert.ToDouble(T_Ctrl.ComBoxDataTable.Rows[j]["IsControl"]) != 0)
                                                {
                                                    // The list rows carry no ID for this control, so
                                                    // ReturnID is cleared. The first non-zero IsControl
                                                    // value becomes the text, and break stops at that
                                                    // row.
                                                    T_Ctrl.ReturnID = "";
                                                    T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j]["IsControl"].ToString();
                                                    T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[j];
                                                    T_Ctrl.ComBoxItem_Index = j;
                                                    break;
                                                }
                                            }
                                        }

                                        // The value is rounded to 4 decimal places.
                                        T_Ctrl.ShowText = FentaRix.Global_Variables.FunctionSet.Double_Round(T_Ctrl.ShowText, 4);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The scan override runs whether or not ReadPrice returned true.
                                try
                                {
                                    // A scanned price overrides whatever ReadPrice and the
                                    // IsControl lookup produced. A non-numeric value throws and is
                                    // ignored, leaving the earlier text.
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.PriceValue != "")
                                        T_Ctrl.ShowText = System.Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                }
                                catch
                                {
                                }
                                // BarCodeReturnValue is still set at this point. It is cleared
                                // only after the loop.
                                break;
                            // The 数量 case resolves the quantity in a fixed order. It starts from
                            // the default, which inputValue then replaces. When inputValue is the
                            // sentinel, PD_Unit_Number may supply a value. A scanned quantity is
                            // applied last and wins over all of these.
                            case "数量":
                                // The two default steps share one try. A control row whose
                                // Is_Default cannot be converted keeps whatever the first step
                                // set.
                                try
                                {
                                    // A blank quantity first becomes the configured default, or
                                    // "0.0000" when there is none.
                                    if (T_Ctrl.ShowText.Trim() == "")
                                    {
                                        // An empty DefaultValue gives "0.0000", the same text that
                                        // inputValue uses as its sentinel.
                                        if (T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                            T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                                        else
                                            T_Ctrl.ShowText = "0.0000";
                                    }

                                    // A control that is not default-flagged is reset to the
                                    // default on every call, discarding any earlier entry.
                                    if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]))
                                    {
                                        // For a default-flagged control only the blank check above
                                        // applies. For example, default-flagged text "3" stays "3"
                                        // until inputValue is applied.
                                        if (T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                            T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                                        else
                                            T_Ctrl.ShowText = "0.0000";
                                    }
                                }
                                catch
                                { }

                                // The text becomes inputValue as given, with no numeric check. A
                                // caller passing "5" gets "5" even when the default is "1".
                                try
                                {
                                    // inputValue wins over any default unless it is the sentinel
                                    // "0.0000". Because the parameter defaults to "1", a caller
                                    // that passes nothing gets quantity 1, not the configured
                                    // default.
                                    if (inputValue != "0.0000")
                                        T_Ctrl.ShowText = inputValue;
                                    else if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]))
                                    {
                                        // PD_Unit_Number runs only for the sentinel with a control
                                        // that is not default-flagged. It gets SelectRow and
                                        // Ctrl_D_UnitName by ref, and a non-empty result replaces
                                        // the default.
                                        String pd_Unit_Number = XH_Bill.User_ChangeClass.PD_Unit_Number(context, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);

                                        if (pd_Unit_Number != "")
                                            T_Ctrl.ShowText = pd_Unit_Number;
                                    }
                                }
                                catch
                                {

                                }
                                // A non-numeric scanned quantity throws inside this try and leaves
                                // the earlier text in place.
                                try
                                {

                                    // A scanned quantity, when present, overrides both inputValue
                                    // and the defaults. It is normalised through double, so "2.0"
                                    // becomes "2".
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.NumberValue != "")
                                        T_Ctrl.ShowText = System.Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                }
                                catch
                                {
                                }
                                // After this case the quantity text is final for the fast-barcode
                                // grid, which reads Ctrl_D_GoodsNumber.ShowText after the loop.
                                break;
                            #region 隐藏
                            // The 货品颜色 case runs for every control type. It always builds a list,
                            // and it keeps SizeColor_Privilege.GoodsColorID in step with the
                            // selection.
                            case "货品颜色":
                                // The colour list is built once per control, from the cache or
                                // from Get_GoodsColorList for the row's goods ID.
                                if (T_Ctrl.ComBoxDataTable == null)
                                {
                                    // The cache key is the ID column name followed by 货品颜色.
                                    if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "货品颜色"))
                                        T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "货品颜色"].Copy();
                                    else
                                        T_Ctrl.ComBoxDataTable = SizeColor_ChangeClass.Get_GoodsColorList(context, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                    // The same layout applies here: one display entry per colour
                                    // plus a trailing "".
                                    T_Ctrl.ComBox_Items = new String[1];
                                    if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                }

                                // An empty colour list skips the control and leaves GoodsColorID
                                // as it was, including any preset value.
                                if (T_Ctrl.ComBoxDataTable == null || T_Ctrl.ComBoxDataTable.Rows.Count <= 0)
                                    continue;

                                // A colour ID may already be set, for example by a scan. Only a
                                // row with exactly that ID is selected, compared case-sensitively
                                // and without trimming. With several matches the last one wins.
                                if (SizeColor_Privilege.GoodsColorID != "")
                                {
                                    // Field 0 of SelectSql names the colour ID column used for the
                                    // match.
                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        if (SizeColor_Privilege.GoodsColorID == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString())
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
                                            T_Ctrl.ComBoxItem_Index = j;
                                        }
                                    }

                                    // A match was found, so the preset colour ID is kept for the
                                    // fast-barcode step below.
                                    if (T_Ctrl.ShowText != "")
                                        continue;

                                    // No row matched. The stale colour ID is cleared so the
                                    // fast-barcode step refuses to add the line. The goods list is
                                    // also scrolled back one position on the UI thread.
                                    SizeColor_Privilege.GoodsColorID = "";
                                    ((Activity)context).RunOnUiThread(delegate {
                                        // Runs later on the UI thread, so GoodsList_Position is
                                        // read and reset after this method may have moved on. Both
                                        // writes happen on the UI thread.
                                        GoodsList_Listview.SetSelection(GoodsList_Position - 1);
                                        // Setting GoodsList_Position to -1 after the scroll marks
                                        // that the list position has been consumed.
                                        GoodsList_Position = -1;
                                    });

                                    // In fast-barcode mode, a missing colour ends the whole fill
                                    // here and returns the message. Controls after this one stay
                                    // unfilled, and BarCodeReturnValue and Goods_Select_DataSet
                                    // are not reset, because that cleanup runs only after the
                                    // loop.
                                    if (Is_FastBarcode)
                                    {
                                        // This message is the method's return value, so a
                                        // fast-barcode caller sees it instead of the add result.
                                        return "没有货品颜色相匹配的数据!";
                                    }
                                    else
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, "没有货品颜色相匹配的数据!");

                                    // Outside fast-barcode mode the error is shown, and the
                                    // remaining controls are still filled.
                                    continue;
                                }

                                // With several colours and no preset ID, nothing is auto-selected
                                // and the user must choose. Only a single colour is taken
                                // automatically.
                                if (T_Ctrl.ComBoxDataTable.Rows.Count != 1)
                                    continue;

                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                T_Ctrl.ComBoxItem_Index = 0;

                                // Recording the auto-picked colour lets the fast-barcode step find
                                // it even when no colour was scanned.
                                SizeColor_Privilege.GoodsColorID = T_Ctrl.ReturnID;
                                break;
                            // The 货品尺码 case repeats the colour logic for sizes, using
                            // Get_GoodsSizeList and SizeColor_Privilege.GoodsSizeID.
                            case "货品尺码":
                                // The size list is built once per control, like the colour list.
                                if (T_Ctrl.ComBoxDataTable == null)
                                {
                                    // The cache key is the ID column name followed by 货品尺码.
                                    if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "货品尺码"))
                                        T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + "货品尺码"].Copy();
                                    else
                                        T_Ctrl.ComBoxDataTable = SizeColor_ChangeClass.Get_GoodsSizeList(context, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                    T_Ctrl.ComBox_Items = new String[1];
                                    if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                        T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                    }

                                    T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                }

                                // An empty size list leaves GoodsSizeID unchanged and moves on.
                                if (T_Ctrl.ComBoxDataTable == null || T_Ctrl.ComBoxDataTable.Rows.Count <= 0)
                                    continue;

                                // Size uses the same rule as colour: a preset ID must match a row
                                // exactly, or it is cleared and an error is raised.
                                if (SizeColor_Privilege.GoodsSizeID != "")
                                {
                                    // The match compares the preset ID exactly against field 0 of
                                    // each row. The last matching row wins.
                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        if (SizeColor_Privilege.GoodsSizeID == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString())
                                        {
                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            T_Ctrl.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
                                            T_Ctrl.ComBoxItem_Index = j;
                                        }
                                    }

                                    if (T_Ctrl.ShowText != "")
                                        continue;

                                    // The stale size ID is cleared, so the fast-barcode check
                                    // after the loop refuses to add the line.
                                    SizeColor_Privilege.GoodsSizeID = "";
                                    ((Activity)context).RunOnUiThread(delegate {

                                        // This runs later on the UI thread, reading and resetting
                                        // GoodsList_Position there, as in the colour case.
                                        GoodsList_Listview.SetSelection(GoodsList_Position - 1);
                                        GoodsList_Position = -1;
                                    });
                                    // As with colour, a missing size returns at once in
                                    // fast-barcode mode. The later controls and the cleanup after
                                    // the loop are skipped.
                                    if (Is_FastBarcode)
                                    {
                                        return "没有货品尺码相匹配的数据!";
                                    }
                                    else
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, "没有货品尺码相匹配的数据!");

                                    // Outside fast-barcode mode the size error is shown and the
                                    // loop goes on.
                                    continue;
                                }

                                // Only a single size is picked automatically. With more than one
                                // size, no preset and no ShowText are set here.
                                if (T_Ctrl.ComBoxDataTable.Rows.Count != 1)
                                    continue;

                                T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[0][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                T_Ctrl.Ctrl_SelectDataRow = T_Ctrl.ComBoxDataTable.Rows[0];
                                T_Ctrl.ComBoxItem_Index = 0;

                                // Records the auto-picked size for the fast-barcode check that
                                // needs both IDs.
                                SizeColor_Privilege.GoodsSizeID = T_Ctrl.ReturnID;
                                break;
                            // The 货品数量 case fills stock on hand. It first tries a cached figure,
                            // then may skip the lookup in barcode mode, and otherwise queries
                            // SelectStockNum.
                            case "货品数量":
                                // A cached stock figure is used as is, from the first cell of its
                                // table. A missing row or column leaves the text unchanged.
                                if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + "货品数量"))
                                {
                                    // The cached figure is the first cell of the first row. A
                                    // table with no rows throws into the empty catch and leaves
                                    // the text unchanged.
                                    try
                                    {
                                        T_Ctrl.ShowText = Goods_Select_DataSet.Tables[BillColumn_Name + "货品数量"].Rows[0][0].ToString();
                                    }
                                    catch { }
                                    continue;
                                }
                                else if (Check_Barcode.Checked && !XH_Bill.User_ChangeClass.IsReadStockNum(BillName, false))
                                    continue;

                                // This is reached only when there is no cached figure and the
                                // barcode check box is not ticked. It is also reached when
                                // IsReadStockNum(BillName, false) returns true.
                                String returnStockIDNum = "";
                                if (Ctrl_D_Stock != null)
                                    returnStockIDNum = Ctrl_D_Stock.ReturnID;
                                else if (Ctrl_Bill_Stock != null)
                                    returnStockIDNum = Ctrl_Bill_Stock.ReturnID;
                                // For stock on hand the stocktake number again overrides the
                                // detail or header warehouse. The lookup also uses the batch text
                                // and the position ID.
                                if (Ctrl_Bill_PD_Number != null)
                                    returnStockIDNum = Ctrl_Bill_PD_Number.ReturnID;

                                // The batch is passed as display text, as in the price lookup.
                                String batchNoTextNum = "";
                                if (Ctrl_D_BatchNo != null)
                                    batchNoTextNum = Ctrl_D_BatchNo.ShowText;

                                // stockPositionIDNum is empty unless a position control exists.
                                String stockPositionIDNum = "";
                                if (Ctrl_D_Stock_Position != null)
                                    stockPositionIDNum = Ctrl_D_Stock_Position.ReturnID;

                                // Whatever SelectStockNum returns replaces the text outright. The
                                // literal arguments after the position ID are passed as they
                                // stand.
                                T_Ctrl.ShowText = XH_Bill.User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString()
                                    , batchNoTextNum, returnStockIDNum, stockPositionIDNum, 1, "", "", "", "");
                                break;
                            // The 印花代码 case only sets the control read-only and asks
                            // IsBatchonType. Its text is never set here.
                            case "印花代码":
                                T_Ctrl.IsReadOnly = true;
                                // The print code control is read-only in all cases and skips the
                                // shared break when the goods item is not batch-managed.
                                if (!XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref T_Ctrl))
                                    continue;
                                break;
                            #endregion
                            // The default branch covers every column type not named above. Date
                            // controls are chosen by CtrlType 日期, not by column type.
                            default:
                                // A failure anywhere in this branch lands in the catch below,
                                // which may reset the text to DefaultValue.
                                try
                                {
                                    // Date controls take the bill start date, that date joined
                                    // with the current hour and minute, or the current time,
                                    // depending on the DefaultValue token.
                                    if (T_Ctrl.CtrlType == "日期")
                                    {
                                        // A date control with an empty DefaultValue keeps its
                                        // current text. The token is compared in upper case, so
                                        // "bill_start_date" also matches.
                                        if (T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                            switch (T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString().ToUpper())
                                            {
                                                case "BILL_START_DATE":
                                                    T_Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString(CommonVariable.DateTime_Format_DateOnly);
                                                    break;
                                                case "BILL_END_DATE":
                                                    T_Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString(CommonVariable.DateTime_Format_DateOnly) + "-" + System.DateTime.Now.ToString(CommonVariable.DateTime_Format_HourMinute_2);
                                                    break;
                                                // Any token that is not one of the two names gives
                                                // the current time in the HourMinute_2 format.
                                                default:
                                                    T_Ctrl.ShowText = System.DateTime.Now.ToString(CommonVariable.DateTime_Format_HourMinute_2);
                                                    break;
                                            }
                                    }
                                    else
                                    {
                                        // A default-flagged control that already has text keeps it
                                        // on later selections.
                                        if (T_Ctrl.ShowText != "" && System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]))
                                            continue;

                                        // This exact, case-sensitive comparison to 下拉框 differs
                                        // from the case-insensitive combo checks above. Only that
                                        // control type gets a list here.
                                        if (T_Ctrl.CtrlType == "下拉框" && T_Ctrl.ComBoxDataTable == null)
                                        {
                                            // The cache key uses the control's own column type, so
                                            // each generic column type has its own cached table.
                                            if (Goods_Select_DataSet.Tables.Contains(BillColumn_Name + T_Ctrl.ColumnType.ToString()))
                                                T_Ctrl.ComBoxDataTable = Goods_Select_DataSet.Tables[BillColumn_Name + T_Ctrl.ColumnType.ToString()].Copy();
                                            else
                                                T_Ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref T_Ctrl, T_Ctrl.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow));

                                            T_Ctrl.ComBox_Items = new String[1];
                                            if (T_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                                T_Ctrl.ComBox_Items = new String[T_Ctrl.ComBoxDataTable.Rows.Count + 1];

                                            for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                T_Ctrl.ComBox_Items[j] = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                            }

                                            T_Ctrl.ComBox_Items[T_Ctrl.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        // When the row has the ShowColumnName column, its text is
                                        // used as is. No list match is attempted, so
                                        // Ctrl_SelectDataRow and ComBoxItem_Index keep their
                                        // earlier values.
                                        if (SelectRow.Table.Columns.Contains(T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()))
                                            T_Ctrl.ShowText = SelectRow[T_Ctrl.Ctrl_DataRow["ShowColumnName"].ToString()].ToString();
                                        else
                                        {
                                            try
                                            {
                                                T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();

                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                // The default text is matched against display names,
                                                // ignoring case and surrounding spaces. With no
                                                // match, both ID and text end up empty.
                                                if (T_Ctrl.CtrlType == "下拉框")
                                                {
                                                    // The default text is kept in tempStr because both
                                                    // fields are cleared before the scan.
                                                    String tempStr = T_Ctrl.ShowText;
                                                    T_Ctrl.ReturnID = "";
                                                    T_Ctrl.ShowText = "";
                                                    // The scan compares display names, field 1 of
                                                    // SelectSql, and the last match wins.
                                                    for (int j = 0; j < T_Ctrl.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        if (tempStr.Trim().ToUpper() == T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString().Trim().ToUpper())
                                                        {
                                                            T_Ctrl.ReturnID = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0].ToString()].ToString();
                                                            T_Ctrl.ShowText = T_Ctrl.ComBoxDataTable.Rows[j][T_Ctrl.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1].ToString()].ToString();
                                                            T_Ctrl.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
                                                            T_Ctrl.ComBoxItem_Index = j;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }

                                        // For list controls the ID is finally taken from the goods
                                        // row's ID column whenever that column exists, even after
                                        // a match by name.
                                        if (T_Ctrl.CtrlType == "下拉框" || T_Ctrl.CtrlType == "编辑框下拉")
                                        {
                                            // Reading the ID column sits in its own try. A missing
                                            // ID_ColumnName column leaves ReturnID as it was.
                                            try
                                            {
                                                T_Ctrl.ReturnID = SelectRow[T_Ctrl.Ctrl_DataRow["ID_ColumnName"].ToString()].ToString();
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // On any failure a control that is not default-flagged falls
                                    // back to its default text.
                                    if (!System.Convert.ToBoolean(T_Ctrl.Ctrl_DataRow["Is_Default"]))
                                        T_Ctrl.ShowText = T_Ctrl.Ctrl_DataRow["DefaultValue"].ToString();
                                }
                                // This is the last case. After the loop every control in
                                // D_CtrlList has been visited, unless a fast-barcode return ended
                                // it early.
                                break;
                        }
                    }
                }

                // The detail image is loaded only outside fast-barcode mode and only when
                // isControl is true.
                if (billExtension != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                {
                    //选择条码完毕也不显示图片
                    if (isControl)
                        billExtension.Detail_Image_Select(context, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                }

                // Fill_Ctrl_Last runs after every control is set, so it sees the final values of
                // both control lists.
                if (billExtension != null)
                    billExtension.Fill_Ctrl_Last(context, ref M_CtrlList, ref D_CtrlList, ref SelectRow);

                // Clears the scanned price and quantity and disposes the per-selection cache only
                // after every control has read them. Moving these lines above the loop would stop
                // the barcode overrides and the cached tables from reaching any control.
                BarCodeReturnValue = null;
                // The controls hold tables made by DataTable.Copy, so their lists do not depend on
                // this set after it is disposed.
                Goods_Select_DataSet.Dispose();

                // Fast-barcode mode adds the line straight to the document. This needs both a
                // colour ID and a size ID, recorded by the colour and size cases above or set
                // before the call. If either is empty, the method returns
                // SeverConnectionErrorMesssage and nothing is added.
                if (Is_FastBarcode)
                {
                    // When either ID is empty, the method returns SeverConnectionErrorMesssage
                    // without adding anything.
                    if (SizeColor_Privilege.GoodsSizeID != "" && SizeColor_Privilege.GoodsColorID != "")
                    {
                        // With no billExtension, isMulti stays false and the single-line path is
                        // taken.
                        bool isMulti = false;

                        // Add_GoodsSizeColor_ALLNumber decides through isMulti whether the
                        // quantity is entered as a grid or as a single line.
                        if (billExtension != null)
                            billExtension.Add_GoodsSizeColor_ALLNumber(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), ref isMulti);

                        // returnMessgae is what a fast-barcode call returns. An empty value also
                        // skips the UI refresh.
                        string returnMessgae = "";
                        if (isMulti)
                        {
                            // 按尺码颜色添加数量

                            DataTable dt_FZColor = new DataTable();
                            // These scratch tables collect the ID and name of each colour and size
                            // from the detail list controls.
                            dt_FZColor.Columns.Add("FZ_ColorID", typeof(string));
                            dt_FZColor.Columns.Add("FZ_ColorName", typeof(string));
                            DataTable dt_FZSize = new DataTable();
                            dt_FZSize.Columns.Add("FZ_SizeID", typeof(string));
                            dt_FZSize.Columns.Add("FZ_SizeName", typeof(string));

                            // With no colour control, dt_FZColor stays empty, and so does the grid
                            // built below.
                            if (Ctrl_D_Color != null)
                            {
                                dt_FZColor.Clear();
                                // Ctrl_D_Color.ComBoxDataTable must be non-null here, or the outer
                                // catch ends the fill before anything is added.
                                for (int i = 0; i < Ctrl_D_Color.ComBoxDataTable.Rows.Count; i++)
                                {
                                    // Colour IDs are read from the column named by
                                    // SizeColor_Privilege.ColorColumn_ID and names from the column
                                    // "Name", so the colour list must contain both columns.
                                    dt_FZColor.Rows.Add(Ctrl_D_Color.ComBoxDataTable.Rows[i][SizeColor_Privilege.ColorColumn_ID].ToString()
                                        , Ctrl_D_Color.ComBoxDataTable.Rows[i]["Name"].ToString());
                                }
                            }
                            if (Ctrl_D_Size != null)
                            {
                                dt_FZSize.Clear();
                                for (int i = 0; i < Ctrl_D_Size.ComBoxDataTable.Rows.Count; i++)
                                {
                                    // Size IDs come from the column named by
                                    // SizeColor_Privilege.SizeColumn_ID and names from the column
                                    // "Name".
                                    dt_FZSize.Rows.Add(Ctrl_D_Size.ComBoxDataTable.Rows[i][SizeColor_Privilege.SizeColumn_ID].ToString(),
                                        Ctrl_D_Size.ComBoxDataTable.Rows[i]["Name"].ToString());
                                }
                            }

                            // The grid's column names come from SizeColor_Class. The quantity
                            // column is typed string, so "" marks an empty cell.
                            DataTable dt = new DataTable();
                            dt.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
                            dt.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                            dt.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
                            dt.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
                            dt.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));

                            // Builds the full colour-by-size grid, one row for every pair. Only
                            // the scanned pair gets the quantity from Ctrl_D_GoodsNumber; every
                            // other cell gets "". For example, 3 colours and 4 sizes give 12 rows
                            // with one quantity filled. With no colour or size rows the grid is
                            // empty.
                            for (int i = 0; i < dt_FZColor.Rows.Count; i++)
                            {
                                for (int ii = 0; ii < dt_FZSize.Rows.Count; ii++)
                                {
                                    // Here the IDs are trimmed before comparing, while the colour
                                    // and size cases matched preset IDs without trimming.
                                    if (SizeColor_Privilege.GoodsColorID.Trim() == dt_FZColor.Rows[i]["FZ_ColorID"].ToString().Trim()
                                        && SizeColor_Privilege.GoodsSizeID.Trim() == dt_FZSize.Rows[ii]["FZ_SizeID"].ToString().Trim())
                                    {
                                        // The scanned cell takes the trimmed text of
                                        // Ctrl_D_GoodsNumber. That control must exist, or the
                                        // outer catch ends the fill.
                                        dt.Rows.Add(dt_FZColor.Rows[i]["FZ_ColorID"].ToString()
                                            , dt_FZColor.Rows[i]["FZ_ColorName"].ToString()
                                            , dt_FZSize.Rows[ii]["FZ_SizeID"].ToString()
                                            , dt_FZSize.Rows[ii]["FZ_SizeName"].ToString()
                                            , Ctrl_D_GoodsNumber.ShowText.Trim());
                                    }
                                    else
                                    {
                                        // Every other colour and size pair is added with an empty
                                        // quantity, so the grid always has colours × sizes rows.
                                        dt.Rows.Add(dt_FZColor.Rows[i]["FZ_ColorID"].ToString()
                                            , dt_FZColor.Rows[i]["FZ_ColorName"].ToString()
                                            , dt_FZSize.Rows[ii]["FZ_SizeID"].ToString()
                                            , dt_FZSize.Rows[ii]["FZ_SizeName"].ToString()
                                            , "");
                                    }
                                }
                            }

                            // A non-empty result from AddGoodsList triggers the UI refresh and the
                            // size and colour quantity screen on the UI thread. An empty result
                            // skips both.
                            returnMessgae = AddGoodsList(context, dt);
                            // The refresh and the follow-up screen are queued to the UI thread, so
                            // they run after this method has returned.
                            if (returnMessgae != "")
                            {
                                ((Activity)context).RunOnUiThread(delegate {
                                    FillOrder_List(context);
                                    FillBill_GoodsList();
                                    // 添加一个新窗口

                                    FentaRix.Ctrl_SizeColor.Ctrl_SizeColorList_Activity ctrl_SizeColorList_Activity = new FentaRix.Ctrl_SizeColor.Ctrl_SizeColorList_Activity();
                                    // The follow-up screen receives the goods ID, the row's table,
                                    // the bill tables and isMulti.
                                    ctrl_SizeColorList_Activity.GoodsSizeColor_Num(context, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow.Table, M_TableName, D_TableName, D_TableName_CE, BillName, isMulti);
                                });
                            }
                        }
                        else
                        {
                            // The single-line path adds the current control values without a grid
                            // but opens the same follow-up screen.
                            returnMessgae = AddGoodsList(context, null);
                            // The single-line path uses the same test on the AddGoodsList result
                            // before queuing the UI work.
                            if (returnMessgae != "")
                            {
                                ((Activity)context).RunOnUiThread(delegate {
                                    FillOrder_List(context);
                                    FillBill_GoodsList();

                                    FentaRix.Ctrl_SizeColor.Ctrl_SizeColorList_Activity ctrl_SizeColorList_Activity = new FentaRix.Ctrl_SizeColor.Ctrl_SizeColorList_Activity();
                                    // isMulti is false on this path, and that is what the
                                    // follow-up screen receives.
                                    ctrl_SizeColorList_Activity.GoodsSizeColor_Num(context, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow.Table, M_TableName, D_TableName, D_TableName_CE, BillName, isMulti);
                                });
                            }
                        }
                        // Both fast-barcode paths return the AddGoodsList result, whether it is
                        // empty or not.
                        return returnMessgae;
                    }
                    else
                        return FentaRix.Global_Variables.CommonVariable.SeverConnectionErrorMesssage;
                }
                else
                {
                    // Outside fast-barcode mode the order list is refreshed only for interactive
                    // calls, where isControl is true.
                    if (isControl)
                        FillOrder_List(context);
                }

            }
            catch (Exception ex)
            {
                // Errors are shown only outside fast-barcode mode. In fast-barcode mode they are
                // dropped and "" is returned.
                if (!Is_FastBarcode)
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "获取下拉框数据", (BillName == null ? "" : BillName));//获取下拉框数据
            }
            // Non-fast calls always return "" here, as does any call whose exception was caught
            // above.
            return "";
        }
    }
}
