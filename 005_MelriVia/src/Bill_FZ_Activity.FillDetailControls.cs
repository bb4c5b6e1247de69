/*
 * Copies one detail DataRow into the bill's detail input controls. FillDetailControls walks
 * D_CtrlList and, by each control's trimmed ColumnType, writes a value from the row into the
 * control's ShowText and its EditText. For lookup controls (CtrlType "消费条码" or "自定义") it also
 * builds or reuses a ComBoxDataTable, fills ComBox_Items from it, finds the row matching the
 * stored value and records ReturnID, Ctrl_SelectDataRow and ComBoxItem_Index, falling back to the
 * first row when nothing is shown. The unit case sets the shared _FUnitRate and the price case
 * reads the unit control's selection, so results depend on the order of D_CtrlList. After the loop
 * it may load a goods image and then calls the billExtension hook; an exception that escapes the
 * inner handlers ends the whole fill and is reported through MessgeError.
 */
using System;
using System.Data;

using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Media;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Android.Support.V4;

using FentaRix;
using static FentaRix.Global_Variables;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Views.InputMethods;

namespace MelriVia
{
	public partial class Bill_FZ_Activity : Activity
	{
        /// <summary>
        /// Fills every detail control from row e. Most values come from e, but goods-dependent
        /// lookups (units, auxiliary lists, price follow, image) use SelectRow and its
        /// D_GoodsID_ColumnName column instead. Lookup tables cached on a control survive between
        /// calls, so a later fill reuses the table built by an earlier one unless the case below
        /// rebuilds it.
        /// </summary>
        private void FillDetailControls(System.Data.DataRow e)
        {
            try
            {
                // Reset before the loop so that a fill in which no unit control selects a row, or
                // the rate can't be read, leaves the rate at 1 rather than the value from the
                // previous row.
                _FUnitRate = 1;
                // With no SelectRow nothing is filled at all, not even the image or the extension
                // hook; only the _FUnitRate reset above has taken effect.
                if (SelectRow != null)
                {
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // CtrlMessage is a reference type (null is assigned to one further down),
                        // so writes through data_ctrlTemp change the element held in D_CtrlList,
                        // unless a call that takes it by ref replaces the local reference.
                        FentaRix.Struct_Class.CtrlMessage data_ctrlTemp = D_CtrlList[i];
                        // Every case ends in continue; since nothing follows the switch inside the
                        // loop, this just moves on to the next control.
                        switch (D_CtrlList[i].ColumnType.ToString().Trim())
                        {
                            case "仓库":
                                // ToUpper leaves these Chinese characters unchanged, so this is an
                                // exact match on the two lookup control types; any other CtrlType
                                // takes the plain copy in the else branch.
                                if ("消费条码" == data_ctrlTemp.CtrlType.ToUpper() || "自定义" == data_ctrlTemp.CtrlType.ToUpper())
                                {
                                    // The lookup table is built once per control and kept, so
                                    // later fills skip the query, the store filter and the item
                                    // list and go straight to matching.
                                    if (null == data_ctrlTemp.ComBoxDataTable)
                                    {
                                        // The COMBOXSQL text is handed to
                                        // Bill_Select_Before_Judge, which returns the SQL actually
                                        // run; it gets both control lists and this control by ref,
                                        // so it can alter them before the query.
                                        string s_SQLTemp = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref data_ctrlTemp, data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString(), false, SelectRow);
                                        data_ctrlTemp.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, s_SQLTemp, null, true, false);
                                        // When the shared Store_Jurisdiction list is empty no
                                        // filter is applied and every fetched row is kept.
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            // Builds a quoted, comma-separated list: with entries
                                            // S1 and S2 the loop gives 'S1' and then 'S1','S2'.
                                            string TempArray = "";
                                            for (int j = 0; j < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    TempArray = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                                else
                                                {
                                                    TempArray = TempArray + "," + "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                            }
                                            // The COMBOXSQL text is split on commas and its second
                                            // token names the column being filtered; with the list
                                            // above the filter reads " col in ('S1','S2')" where
                                            // col is that token.
                                            data_ctrlTemp.ComBoxDataTable.DefaultView.RowFilter = " " + data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1] + " in (" + TempArray + ")"; //筛选出SQL语句中设置的字段等于编码
                                            // ToTable replaces the cached table with a filtered
                                            // copy, so the rows left out are gone for all later
                                            // matching and the fallback to row 0.
                                            data_ctrlTemp.ComBoxDataTable = data_ctrlTemp.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        // The item array has one slot per row plus a trailing
                                        // empty string; with no rows it is a single "" entry. For
                                        // example, 3 rows give 4 items with items[3] = "".
                                        data_ctrlTemp.ComBox_Items = new string[1];
                                        if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            // Item text comes from the same second COMBOXSQL token
                                            // used by the store filter, read from each table row.
                                            data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                        }
                                        data_ctrlTemp.ComBox_Items[data_ctrlTemp.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        string Textss = "";
                                        // The stored key for this control is read from e using the
                                        // column named in CTRLFIELD; a missing column throws, and
                                        // the empty catch below leaves the control as it was.
                                        Textss = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        for (int j = 0; j < data_ctrlTemp.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The key is compared trimmed and upper-cased against
                                            // the column named by the first COMBOXSQL token. The
                                            // loop does not stop at a match, so with duplicate
                                            // keys the last matching row wins.
                                            if (Textss.Trim().ToUpper() == data_ctrlTemp.ComBoxDataTable.Rows[j][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString().Trim().ToUpper())
                                            {
                                                // ReturnID keeps the untrimmed value from e, while
                                                // the shown text comes from e's SHOWFIELD column
                                                // rather than from the lookup table.
                                                data_ctrlTemp.ReturnID = Textss;
                                                data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString();
                                                data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[j];
                                                data_ctrlTemp.ComBoxItem_Index = j;
                                                // The EditText is written only when its text
                                                // differs, so unchanged controls don't raise
                                                // text-change listeners again.
                                                if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                    ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }

                                    try
                                    {
                                        // Fallback when no text is shown: the first table row
                                        // supplies ReturnID from the first token column and
                                        // ShowText from the second. ShowText is not cleared at the
                                        // start of a fill, so text left by an earlier fill also
                                        // suppresses this default.
                                        if (data_ctrlTemp.ShowText == "" && data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ReturnID = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString();
                                            data_ctrlTemp.ShowText = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                            data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[0];
                                            data_ctrlTemp.ComBoxItem_Index = 0;
                                            if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    continue;
                                }
                                else
                                {
                                    // Non-lookup control types just show the raw CTRLFIELD value
                                    // from e, with no lookup table.
                                    data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                    if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                    {
                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                    }
                                }
                                continue;
                            // These column types follow exactly the same steps as the "仓库" case:
                            // cached query, store filter, item list, key match and first-row
                            // fallback.
                            case "仓库辅助码":
                            case "kctbmm":
                            case "department辅助码":
                            case "供应商辅助码":
                            case "客户辅助码":
                                if ("消费条码" == data_ctrlTemp.CtrlType.ToUpper() || "自定义" == data_ctrlTemp.CtrlType.ToUpper())
                                {
                                    if (null == data_ctrlTemp.ComBoxDataTable)
                                    {
                                        string s_SQLTemp = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref data_ctrlTemp, data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString(), false, SelectRow);
                                        data_ctrlTemp.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, s_SQLTemp, null, true, false);
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string TempArray = "";
                                            for (int j = 0; j < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    TempArray = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                                else
                                                {
                                                    TempArray = TempArray + "," + "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[j].ToString() + "'";
                                                }
                                            }
                                            data_ctrlTemp.ComBoxDataTable.DefaultView.RowFilter = " " + data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1] + " in (" + TempArray + ")"; //筛选出SQL语句中设置的字段等于编码
                                            data_ctrlTemp.ComBoxDataTable = data_ctrlTemp.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        data_ctrlTemp.ComBox_Items = new string[1];
                                        if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                        }
                                        data_ctrlTemp.ComBox_Items[data_ctrlTemp.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        string Textss = "";
                                        Textss = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        for (int j = 0; j < data_ctrlTemp.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (Textss.Trim().ToUpper() == data_ctrlTemp.ComBoxDataTable.Rows[j][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString().Trim().ToUpper())
                                            {
                                                data_ctrlTemp.ReturnID = Textss;
                                                data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString();
                                                data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[j];
                                                data_ctrlTemp.ComBoxItem_Index = j;
                                                if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                    ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }

                                    try
                                    {
                                        if (data_ctrlTemp.ShowText == "" && data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ReturnID = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString();
                                            data_ctrlTemp.ShowText = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                            data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[0];
                                            data_ctrlTemp.ComBoxItem_Index = 0;
                                            if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    continue;
                                }
                                else
                                {
                                    data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                    if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                    {
                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                    }
                                }
                                continue;
                            // Same lookup steps but without the Store_Jurisdiction filter, so
                            // every row the query returns stays in the list.
                            case "czyp":
                            case "portch":
                            case "销售员":
                            case "采购员":
                                if ("消费条码" == data_ctrlTemp.CtrlType.ToUpper() || "自定义" == data_ctrlTemp.CtrlType.ToUpper())
                                {
                                    if (null == data_ctrlTemp.ComBoxDataTable)
                                    {
                                        // Only the table and items are built inside the null
                                        // check. The matching and the first-row default below run
                                        // on every call.
                                        data_ctrlTemp.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref data_ctrlTemp, data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString(), false, SelectRow), null, true, false);
                                        data_ctrlTemp.ComBox_Items = new string[1];
                                        if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                        }
                                        data_ctrlTemp.ComBox_Items[data_ctrlTemp.ComBoxDataTable.Rows.Count] = "";
                                    }
                                        try
                                        {
                                            string Textss = "";
                                            Textss = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                            for (int j = 0; j < data_ctrlTemp.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (Textss.Trim().ToUpper() == data_ctrlTemp.ComBoxDataTable.Rows[j][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString().Trim().ToUpper())
                                                {
                                                    data_ctrlTemp.ReturnID = Textss;
                                                    data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString();
                                                    data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[j];
                                                    data_ctrlTemp.ComBoxItem_Index = j;
                                                    if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        // Unlike the other lookup cases this fallback has no try
                                        // of its own; an exception here reaches the outer handler
                                        // and stops the fill of all remaining controls.
                                        if (data_ctrlTemp.ShowText == "" && data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ReturnID = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString();
                                            data_ctrlTemp.ShowText = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                            data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[0];
                                            data_ctrlTemp.ComBoxItem_Index = 0;
                                            if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    if (Convert.ToBoolean(data_ctrlTemp.Ctrl_DataRow["BILLLOCK"]))
                                    {
                                    }
                                    continue;
                                }
                                else
                                {
                                    data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                    if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                    {
                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                    }
                                }
                                continue;
                            // Unit controls: the unit list belongs to the goods in SelectRow, so
                            // it cannot be reused from an earlier row.
                            case "smdwmm":
                            case "规格单位":
                                if ("消费条码" == data_ctrlTemp.CtrlType.ToUpper() || "自定义" == data_ctrlTemp.CtrlType.ToUpper())
                                {
                                    // Clearing the cached table forces the null check below to
                                    // pass, so GoodsUnitList runs on every fill.
                                    data_ctrlTemp.ComBoxDataTable = null;
                                    if (null == data_ctrlTemp.ComBoxDataTable)
                                    {
                                        // Units are listed for the goods of SelectRow. The table
                                        // is rebuilt on every call, and no store
                                        // filter applies.
                                        data_ctrlTemp.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        data_ctrlTemp.ComBox_Items = new string[1];
                                        if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                        }
                                        data_ctrlTemp.ComBox_Items[data_ctrlTemp.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        string Textss = "";
                                        Textss = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        for (int j = 0; j < data_ctrlTemp.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (Textss.Trim().ToUpper() == data_ctrlTemp.ComBoxDataTable.Rows[j][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString().Trim().ToUpper())
                                            {
                                                data_ctrlTemp.ReturnID = Textss;
                                                data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString();
                                                data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[j];
                                                data_ctrlTemp.ComBoxItem_Index = j;
                                                if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                    ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    try
                                    {
                                        if (data_ctrlTemp.ShowText == "" && data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            data_ctrlTemp.ReturnID = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString();
                                            data_ctrlTemp.ShowText = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                            data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[0];
                                            data_ctrlTemp.ComBoxItem_Index = 0;
                                            if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // The unit rate is taken from the PriceColumnName column of
                                    // the selected unit row; if that row holds 12, _FUnitRate
                                    // becomes 12. With no selected row or an unconvertible value
                                    // the exception is swallowed and the rate stays at the 1 set
                                    // on entry.
                                    try
                                    {
                                        _FUnitRate = Convert.ToDouble(data_ctrlTemp.Ctrl_SelectDataRow[PriceColumnName]);
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    continue;
                                }
                                else
                                {
                                    data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                    if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                    {
                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                    }
                                }
                                continue;
                            // Only goods for which IsBatchonType returns true get a lookup list
                            // for this control, built once from GoodssAuxiliaryList and then
                            // cached.
                            case "smdwbm":
                                {
                                    if ("消费条码" == data_ctrlTemp.CtrlType.ToUpper() || "自定义" == data_ctrlTemp.CtrlType.ToUpper())
                                    {
                                        // IsBatchonType receives this control by ref and may
                                        // change it before the list is built.
                                        if (true == XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref data_ctrlTemp))
                                        {
                                            if (null == data_ctrlTemp.ComBoxDataTable)
                                            {
                                                data_ctrlTemp.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                                data_ctrlTemp.ComBox_Items = new string[1];
                                                if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count + 1];
                                                }
                                                for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                                {
                                                    data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                                }
                                                data_ctrlTemp.ComBox_Items[data_ctrlTemp.ComBoxDataTable.Rows.Count] = "";
                                            }
                                            try
                                            {
                                                string Textss = "";
                                                Textss = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                                for (int j = 0; j < data_ctrlTemp.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    if (Textss.Trim().ToUpper() == data_ctrlTemp.ComBoxDataTable.Rows[j][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString().Trim().ToUpper())
                                                    {
                                                        data_ctrlTemp.ReturnID = Textss;
                                                        data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString();
                                                        data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[j];
                                                        data_ctrlTemp.ComBoxItem_Index = j;
                                                        if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }
                                            try
                                            {
                                                if (data_ctrlTemp.ShowText == "" && data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    data_ctrlTemp.ReturnID = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[0]].ToString();
                                                    data_ctrlTemp.ShowText = data_ctrlTemp.ComBoxDataTable.Rows[0][data_ctrlTemp.Ctrl_DataRow["COMBOXSQL"].ToString().Split(new char[] { ',' })[1]].ToString();
                                                    data_ctrlTemp.Ctrl_SelectDataRow = data_ctrlTemp.ComBoxDataTable.Rows[0];
                                                    data_ctrlTemp.ComBoxItem_Index = 0;
                                                    if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                        {
                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                        continue;
                                    }
                                }
                                // A lookup-type control whose goods is not batch-type reaches here
                                // untouched: its text, ReturnID and selection keep whatever they
                                // held before.
                                continue;
                            case "SupPiceType":
                            case "CusPiceType":
                                {
                                    // The client control takes precedence; the supplier control is
                                    // used only when no client control exists, and the result
                                    // stays null if neither does.
                                    Struct_Class.CtrlMessage SupplierOrCustomerCtrl = null;
                                    if (null != Ctrl_Bill_Client)
                                    {
                                        SupplierOrCustomerCtrl = Ctrl_Bill_Client;
                                    }
                                    else if (null != Ctrl_Bill_Supplier)
                                    {
                                        SupplierOrCustomerCtrl = Ctrl_Bill_Supplier;
                                    }
                                    Struct_Class.CtrlMessage StockctrlTemp = null;
                                    // Detail stock is preferred over header stock.
                                    if (null != Ctrl_D_Stock)
                                    {
                                        StockctrlTemp = Ctrl_D_Stock; //配件配置中仓库
                                    }
                                    else if (null != Ctrl_Bill_Stock)
                                    {
                                        StockctrlTemp = Ctrl_Bill_Stock; //表头选择的仓库
                                    }
                                    // When a Ctrl_Bill_PD_Number control exists it replaces either
                                    // stock control chosen above.
                                    if (null != Ctrl_Bill_PD_Number)
                                    {
                                        StockctrlTemp = Ctrl_Bill_PD_Number; //盘点专用
                                    }
                                    string BatchNo = "";
                                    if (null != Ctrl_D_BatchNo) //批次控件
                                    {
                                        BatchNo = Ctrl_D_BatchNo.ShowText; //批次号
                                    }
                                    string VIPCardID = "";
                                    if (null != Ctrl_Bill_VIPCard)
                                    {
                                        VIPCardID = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    string UnitID = "";
                                    string UnitRate = "";
                                    // FunitRate starts at "0" but is always overwritten by one of
                                    // the two reads below.
                                    string FunitRate = "0";
                                    // Each unit value is read from the unit control's currently
                                    // selected row; if that control, its table or its index is
                                    // missing or out of range, the same column is read from
                                    // SelectRow. If the unit control comes later in D_CtrlList,
                                    // the index used is the one left by the previous fill.
                                    try
                                    {
                                        UnitID = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][ColorColumnName].ToString();
                                    }
                                    catch
                                    {
                                        UnitID = SelectRow[ColorColumnName].ToString();
                                    }
                                    try
                                    {
                                        UnitRate = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][SizeColumnName].ToString();
                                    }
                                    catch
                                    {
                                        UnitRate = SelectRow[SizeColumnName].ToString();
                                    }
                                    try
                                    {
                                        FunitRate = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][PriceColumnName].ToString();
                                    }
                                    catch
                                    {
                                        FunitRate = SelectRow[PriceColumnName].ToString();
                                    }

                                    data_ctrlTemp.ComBoxDataTable = XH_Bill.User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,
                                        SupplierOrCustomerCtrl, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), UnitID, UnitRate, Convert.ToDouble(FunitRate),
                                        StockctrlTemp, false, BatchNo, VIPCardID, M_CtrlList, D_CtrlList);
                                    // Unlike the lookup cases there is no trailing blank item: n
                                    // rows give exactly n items from PriceRemarks, and an empty
                                    // table leaves a single "" entry.
                                    data_ctrlTemp.ComBox_Items = new string[1];
                                    data_ctrlTemp.ComBox_Items[0] = "";
                                    if (data_ctrlTemp.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        data_ctrlTemp.ComBox_Items = new string[data_ctrlTemp.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int k = 0; k < data_ctrlTemp.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        data_ctrlTemp.ComBox_Items[k] = data_ctrlTemp.ComBoxDataTable.Rows[k]["PriceRemarks"].ToString();
                                    }
                                    try
                                    {
                                        // The control shows the price stored in e, formatted by
                                        // DecmailToString; the price table only feeds the item
                                        // list and is not used to choose the shown value.
                                        data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        data_ctrlTemp.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(data_ctrlTemp.ShowText.Trim());
                                        if (((EditText)data_ctrlTemp.CtrlName).Text != data_ctrlTemp.ShowText)
                                        {
                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                        continue;

                                    }
                                    catch
                                    {
                                        // If reading or formatting the stored price fails, the
                                        // control shows the configured COLUMNNAME text instead.
                                        data_ctrlTemp.ShowText = data_ctrlTemp.Ctrl_DataRow["COLUMNNAME"].ToString();
                                        if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                        {
                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                        continue;
                                    }
                                }
                            case "pghtp":
                            case "rkdjmc":
                            case "cgddbh":
                            case "ckdjmc":
                            case "xsddbh":
                            case "pkdjmc":
                            case "ddmxmc":
                            case "ckdjmc1":
                                // These column types show the CTRLFIELD value passed through
                                // DecmailToString, with no lookup; there is no inner try, so a
                                // missing column reaches the outer handler.
                                data_ctrlTemp.ShowText = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                data_ctrlTemp.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(data_ctrlTemp.ShowText.Trim());
                                if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                {
                                    ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                }
                                continue;
                            default:
                                try
                                {
                                    // Called only for its effect on data_ctrlTemp through ref; the
                                    // returned flag is ignored here.
                                    XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref data_ctrlTemp);
                                    // Date columns are read from SHOWFIELD; an empty value leaves
                                    // the control's current text unchanged.
                                    if (data_ctrlTemp.ColumnType.ToString().Trim() == "vouchdate"
                                            || data_ctrlTemp.ColumnType.ToString().Trim() == "ptyxkrq")
                                    {
                                        if (e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString() != "")
                                        {
                                            // The stored text is parsed with Convert.ToDateTime
                                            // and shown as year-month-day; text that can't be
                                            // parsed jumps to the catch below and shows
                                            // COLUMNNAME.
                                            data_ctrlTemp.ShowText = Convert.ToDateTime(e[data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                            if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                            {
                                                ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                            }
                                        }
                                        continue;
                                    }
                                    // SHOWFIELD is the column shown by default, but a "文本框"
                                    // control shows its CTRLFIELD column instead.
                                    string columnNameTemp = data_ctrlTemp.Ctrl_DataRow["SHOWFIELD"].ToString();
                                    if (data_ctrlTemp.CtrlType == "文本框")
                                    {
                                        columnNameTemp = data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString();
                                    }
                                    string columnDataTypeTemp = e.Table.Columns[columnNameTemp].DataType.Name;
                                    // Only Double, Decimal, Single and Int32 columns go through
                                    // DecmailToString; any other type, Int64 included, is shown as
                                    // its plain ToString.
                                    if (columnDataTypeTemp == "Double" || columnDataTypeTemp == "Decimal" || columnDataTypeTemp == "Single" || columnDataTypeTemp == "Int32")
                                    {
                                        data_ctrlTemp.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(e[columnNameTemp].ToString());
                                        if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                        {
                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        data_ctrlTemp.ShowText = e[columnNameTemp].ToString();
                                        if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                        {
                                            ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                        }
                                    }
                                    // Lookup-type controls that land in the default case still get
                                    // ReturnID from CTRLFIELD, so their stored key matches the row
                                    // even without a lookup table.
                                    if (data_ctrlTemp.CtrlType == "自定义" || data_ctrlTemp.CtrlType == "消费条码")
                                    {
                                        try
                                        {
                                            data_ctrlTemp.ReturnID = e[data_ctrlTemp.Ctrl_DataRow["CTRLFIELD"].ToString()].ToString();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any failure in the default case, such as a column that e
                                    // lacks, leaves the control showing its configured COLUMNNAME
                                    // text.
                                    data_ctrlTemp.ShowText = data_ctrlTemp.Ctrl_DataRow["COLUMNNAME"].ToString();
                                    if (((EditText)data_ctrlTemp.CtrlName).Text != (data_ctrlTemp.ShowText))
                                    {
                                        ((EditText)data_ctrlTemp.CtrlName).Text = data_ctrlTemp.ShowText;
                                    }
                                }
                                continue;
                        }
                    }
                    // Image loading runs after all controls are filled, and its errors are
                    // swallowed so the extension hook below still runs.
                    try
                    {
                        if (billExtension != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                        {
                            // Detail_Image_Select fills the shared Image_D_Ctrl_Bmp field through
                            // ref.
                            billExtension.Detail_Image_Select(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                            // When no bitmap is returned the ImageView is not touched and keeps
                            // whatever image it showed before.
                            if (null != Image_D_Ctrl_Bmp)
                            {
                                // The bitmap is scaled to 100 by 100 before display; the unscaled
                                // bitmap stays in Image_D_Ctrl_Bmp.
                                Bitmap mb = FentaRix.Global_Variables.FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                Image_ImageView.SetImageBitmap(mb);
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (billExtension != null)
                    {
                        // The extension hook runs last, after every control and the image, and
                        // gets e by ref; it is skipped if the control loop threw.
                        billExtension.Change_Fill_D_Ctrl_After(this, ref e);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the per-case handlers ends the fill at that control
                // and is reported here; a null BillName is passed as "".
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "单据列表中添加数据失败", BillName ?? "", true);
            }
        }
    }
}
