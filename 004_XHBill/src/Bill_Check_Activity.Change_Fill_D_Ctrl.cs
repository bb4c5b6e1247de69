/*
 * Refreshes every detail-line input control from one data row after a goods row has been chosen,
 * picking the fill rule from each control's column type. Lookup-backed controls (class, colour,
 * unit, auxiliary, batch validity) load a lookup table once, cache it on the control, and then
 * match the row's source value against it to set the control's ID, display text and selected row.
 * The unit branch also stores the chosen unit's rate in _FUnitRate, which is reset to 1.0 on every
 * call. Once the loop ends, an optional hook object can load a product image and run its own
 * after-fill step. Any exception that is not caught inside a branch ends the whole refresh and is
 * reported through MessgeError.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Android.Media;
using Android.Webkit;
using Android.Graphics.Drawables;
using Org.Json;

using Android.Content.PM;
using Android.Content.Res;

using Lib.JavaBadgeViews;

using Java.Lang;

using Javax.Security.Auth;

using Android.Provider;


using static FentaRix.Global_Variables;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Data;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 验单引用.
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Data_Rows_Row supplies the values to show, and each control's config row (Ctrl_DataRow)
        /// names the columns to read from it. The method writes ShowText, ReturnID,
        /// ComBoxDataTable, ComBox_Items, Ctrl_SelectDataRow and ComBoxItem_Index straight onto the
        /// shared D_CtrlList entries. Later code reads the user's detail choices from those
        /// entries, so what this method leaves there is the state that counts. It returns nothing
        /// and reports errors itself.
        /// </summary>
        private void Change_Fill_D_Ctrl(System.Data.DataRow Data_Rows_Row)
        {
            try
            {
                // The rate defaults to 1.0 on each call. Only the COMPANYCODE branch can overwrite
                // it, so if no control has that type, or reading the rate fails, the unit rate
                // stays 1.0.
                _FUnitRate = 1.0;

                // When no goods row is selected, nothing is refreshed. The image step and the
                // after-fill hook are skipped as well, because almost every branch reads
                // SelectRow[D_GoodsID_ColumnName].
                if (SelectRow != null)
                {
                    // Controls are handled in list order. An exception that escapes a branch jumps
                    // to the outer catch, so every control after it keeps its old values and the
                    // hook below does not run.
                    for (int Ctrl_Index = 0; Ctrl_Index < D_CtrlList.Count; Ctrl_Index++)
                    {
                        var NewCtrlList = D_CtrlList[Ctrl_Index];

                        // The column type is trimmed before matching, so padded values still hit
                        // their case. English and Chinese aliases share a branch, and any type
                        // that is not listed falls to the default branch.
                        switch (NewCtrlList.ColumnType.ToString().Trim())
                        {
                            case "BATCH":
                            case "批号":
                                // Batch controls start locked and are unlocked only when the goods
                                // item is batch-managed. For other items the control stays
                                // read-only and its text is left unchanged.
                                NewCtrlList.IsReadOnly = true;
                                // IsBatchonType gets the control by ref, so it can change the
                                // control's fields as well as return the batch decision. The same
                                // call appears in the INVALIDITY, 辅助 and default branches.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref NewCtrlList) == true)
                                {
                                    NewCtrlList.IsReadOnly = false;
                                    // The config row's 来源字段 names the column in Data_Rows_Row
                                    // whose value is shown. If that column is missing, the indexer
                                    // throws, and the exception goes to the outer catch.
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    // Text is assigned only when it differs. Setting identical
                                    // text on an Android EditText would still fire any attached
                                    // text-change listeners.
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                }
                                break;
                            case "INVALIDITY":
                                // This control is locked here and never unlocked in this branch,
                                // even for batch-managed goods. Only its list and its text are
                                // refreshed.
                                NewCtrlList.IsReadOnly = true;
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref NewCtrlList) == true)
                                {
                                    // The batch list is fetched only while no table is cached on
                                    // the control. Later calls for the same control reuse it, even
                                    // when the stock or goods has since changed.
                                    if (NewCtrlList.ComBoxDataTable == null)
                                    {
                                        var stockID = "";
                                        // The detail-line stock wins over the bill-level stock. If
                                        // a Ctrl_Bill_PD_Number control exists, its ReturnID then
                                        // replaces whichever stock ID was chosen. For example,
                                        // with both a detail stock and a PD control present, the
                                        // PD control's ID is passed on.
                                        if (Ctrl_D_Stock != null) stockID = Ctrl_D_Stock.ReturnID;
                                        else if (Ctrl_Bill_Stock != null) stockID = Ctrl_Bill_Stock.ReturnID;
                                        if (Ctrl_Bill_PD_Number != null) stockID = Ctrl_Bill_PD_Number.ReturnID;
                                        var stockPositionID = "";
                                        // When there is no stock-position control, the position ID
                                        // is passed as an empty string.
                                        if (Ctrl_D_Stock_Position != null) stockPositionID = Ctrl_D_Stock_Position.ReturnID;
                                        // BatchNoFollow returns the candidate batch rows for this
                                        // goods item, stock and position, and it also receives the
                                        // current detail table. The trailing empty strings fill
                                        // the remaining parameters.
                                        NewCtrlList.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), stockID, stockPositionID, D_DataTable, "", "", "", "", "");
                                        // Unlike the other lookups, this list has exactly one
                                        // entry per batch row and no trailing blank. With zero
                                        // rows it is a single null slot. For example, 4 rows give
                                        // an array of length 4 filled from the BatchNo column.
                                        NewCtrlList.ComBox_Items = new string[1];
                                        if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count];
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i]["BatchNo"].ToString();
                                        }
                                    }

                                    // The displayed value comes straight from the source column.
                                    // It is not checked against the batch list that was just
                                    // loaded.
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                }
                                break;
                            case "CLASS":
                            case "分类":


                                // The type check ignores case and accepts five edit-style control
                                // types. Every other control type only gets the raw source value
                                // shown, in the else branch, with no lookup.
                                if (NewCtrlList.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditSendKey".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditText_Check".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts_Check".ToUpper())
                                {
                                    // The lookup table is built on first use only. After that,
                                    // only the matching and default-selection steps below run
                                    // again on each call.
                                    if (NewCtrlList.ComBoxDataTable == null)
                                    {
                                        // Bill_Select_Before_Judge builds the lookup query from
                                        // the control's 订单过滤 value and the current master and
                                        // detail control lists. ExecuteFill then runs it into a
                                        // DataTable.
                                        var queryRefer = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref NewCtrlList, NewCtrlList.Ctrl_DataRow["订单过滤"].ToString(), false, SelectRow);
                                        NewCtrlList.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, queryRefer, null);
                                        // When the user has store permissions, the lookup keeps
                                        // only rows whose display column is one of them. For
                                        // example, with permissions S01 and S02 and 下拉框显示绑定数据字段
                                        // set to "ID,Name", the filter becomes "[Name] in
                                        // ('S01','S02')". This field must contain a comma, or
                                        // Split(',')[1] throws.
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string storeFilter = "";
                                            for (int i = 0; i < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
                                            {
                                                if (i == 0)
                                                    storeFilter = "\'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "\'";
                                                else
                                                    storeFilter = storeFilter + "," + "\'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "\'";
                                            }
                                            NewCtrlList.ComBoxDataTable.DefaultView.RowFilter = "[" + NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1] + "] in (" + storeFilter + ")";//行过滤
                                            // ToTable copies only the rows that pass the filter
                                            // into a new table. The unfiltered result is dropped,
                                            // so later matching sees only the permitted rows.
                                            NewCtrlList.ComBoxDataTable = NewCtrlList.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        // The item list has one entry per row plus a trailing
                                        // blank. For example, 3 rows give a length-4 array with
                                        // indices 0 to 2 taken from the display column and index 3
                                        // set to "". With 0 rows, the single "" slot stays.
                                        NewCtrlList.ComBox_Items = new string[1] { "" };
                                        if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count + 1];
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                        }
                                        NewCtrlList.ComBox_Items[NewCtrlList.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        string sourceValue = "";
                                        sourceValue = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                        // Each row whose first bound field (the ID part of
                                        // 下拉框显示绑定数据字段) equals the source value, ignoring case and
                                        // surrounding spaces, becomes the selection. The loop does
                                        // not stop at a hit, so the last matching row wins.
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            if (sourceValue.Trim().ToUpper() == NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                // ReturnID keeps the source value untrimmed, as read
                                                // from the data row. The trimmed, upper-cased form
                                                // is used only for the comparison.
                                                NewCtrlList.ReturnID = sourceValue;
                                                // On a match, the display text comes from the data
                                                // row's 主表返回字段 column, not from the lookup row's
                                                // display column. Any failure is swallowed by the
                                                // empty catch, which can leave the fields partly
                                                // updated.
                                                NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString()].ToString();
                                                NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[i];
                                                NewCtrlList.ComBoxItem_Index = i;
                                                if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            }

                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // When nothing matched and ShowText is still empty, the
                                        // first lookup row becomes the selection. ShowText is not
                                        // cleared before matching, so a value left from an earlier
                                        // fill also stops this default from being applied.
                                        if (NewCtrlList.ShowText == "" && NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            NewCtrlList.ReturnID = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString();
                                            NewCtrlList.ShowText = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                            NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[0];
                                            NewCtrlList.ComBoxItem_Index = 0;
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // For non-edit control types, the raw source value is shown,
                                    // and ReturnID and the selection are left as they were.
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                }

                                break;
                            case "CLASSIFICATION":
                            case "分类2":
                                // This branch repeats the CLASS logic step for step, using the
                                // same store filter, trailing blank item, matching and first-row
                                // default.
                                if (NewCtrlList.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditSendKey".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditText_Check".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts_Check".ToUpper())
                                {
                                    if (NewCtrlList.ComBoxDataTable == null)
                                    {
                                        var ExecSq = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref NewCtrlList, NewCtrlList.Ctrl_DataRow["订单过滤"].ToString(), false, SelectRow);
                                        NewCtrlList.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, ExecSq, null);
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string storeFilter = "";
                                            for (int i = 0; i < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
                                            {
                                                if (i == 0)
                                                    storeFilter = "\'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "\'";
                                                else
                                                    storeFilter = storeFilter + "," + "\'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "\'";
                                            }
                                            NewCtrlList.ComBoxDataTable.DefaultView.RowFilter = "[" + NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1] + "] in (" + storeFilter + ")";//行过滤
                                            NewCtrlList.ComBoxDataTable = NewCtrlList.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        NewCtrlList.ComBox_Items = new string[1] { "" };
                                        if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count + 1];
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                        }
                                        NewCtrlList.ComBox_Items[NewCtrlList.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        string sourceValue = "";
                                        sourceValue = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            if (sourceValue.Trim().ToUpper() == NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                NewCtrlList.ReturnID = sourceValue;
                                                NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString()].ToString();
                                                NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[i];
                                                NewCtrlList.ComBoxItem_Index = i;
                                                if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            }

                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        if (NewCtrlList.ShowText == "" && NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            NewCtrlList.ReturnID = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString();
                                            NewCtrlList.ShowText = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                            NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[0];
                                            NewCtrlList.ComBoxItem_Index = 0;
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;

                                }
                                break;
                            case "COLOR":
                            case "颜色":
                                if (NewCtrlList.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditSendKey".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditText_Check".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts_Check".ToUpper())
                                {
                                    // Unlike CLASS, colours get no store filter. The table is
                                    // loaded once; matching and the first-row default run on every
                                    // call.
                                    if (NewCtrlList.ComBoxDataTable == null)
                                    {
                                        // The colour lookup query is built and run in one
                                        // expression. Its item list gets the same trailing blank
                                        // entry as the other lookups.
                                        NewCtrlList.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref NewCtrlList, NewCtrlList.Ctrl_DataRow["订单过滤"].ToString(), false, SelectRow), null);
                                        NewCtrlList.ComBox_Items = new string[1] { "" };
                                        if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count + 1];
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();

                                        }
                                        NewCtrlList.ComBox_Items[NewCtrlList.ComBoxDataTable.Rows.Count] = "";
                                    }
                                        try
                                        {
                                            string sourceValue = "";
                                            sourceValue = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                            for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                            {
                                                if (sourceValue.Trim().ToUpper() == NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                                {
                                                    NewCtrlList.ReturnID = sourceValue;
                                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString()].ToString();
                                                    NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[i];
                                                    NewCtrlList.ComBoxItem_Index = i;
                                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                                }

                                            }
                                        }
                                        catch { }
                                        // This first-row default is not wrapped in its own try. A
                                        // bad column name here goes to the outer catch and stops
                                        // the refresh of every control after this one.
                                        if (NewCtrlList.ShowText == "" && NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            NewCtrlList.ReturnID = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString();
                                            NewCtrlList.ShowText = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                            NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[0];
                                            NewCtrlList.ComBoxItem_Index = 0;
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                        }

                                    if (Convert.ToBoolean(NewCtrlList.Ctrl_DataRow["是否默认绑定ID"])) { }

                                }
                                else
                                {
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;

                                }
                                break;
                            case "COMPANYCODE":

                                if (NewCtrlList.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditSendKey".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditText_Check".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts_Check".ToUpper())
                                {
                                    if (NewCtrlList.ComBoxDataTable == null)
                                    {
                                        // The unit list comes from GoodsUnitList for the selected
                                        // goods item, not from a configured query. Because it is
                                        // cached on first load, a later change of goods item keeps
                                        // the earlier list unless ComBoxDataTable is cleared
                                        // elsewhere.
                                        NewCtrlList.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        NewCtrlList.ComBox_Items = new string[1] { "" };
                                        if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count + 1];
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                        }
                                        NewCtrlList.ComBox_Items[NewCtrlList.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        string sourceValue = "";
                                        sourceValue = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                        for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            if (sourceValue.Trim().ToUpper() == NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                NewCtrlList.ReturnID = sourceValue;
                                                NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString()].ToString();
                                                NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[i];
                                                NewCtrlList.ComBoxItem_Index = i;
                                                if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            }

                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        if (NewCtrlList.ShowText == "" && NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            NewCtrlList.ReturnID = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString();
                                            NewCtrlList.ShowText = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                            NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[0];
                                            NewCtrlList.ComBoxItem_Index = 0;
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // The chosen unit row's rate column becomes _FUnitRate. If
                                        // nothing is selected, or the value is not numeric, the
                                        // empty catch keeps the 1.0 set at the start. For example,
                                        // a selected row with rate "12" gives 12.0.
                                        _FUnitRate = Convert.ToDouble(NewCtrlList.Ctrl_SelectDataRow[URate_ColumnName]);

                                    }
                                    catch { }
                                }
                                else
                                {
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;

                                }
                                break;
                            case "辅助":
                                if (NewCtrlList.CtrlType.ToUpper() == "EDITTEXT".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditSendKey".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "EditText_Check".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts".ToUpper() || NewCtrlList.CtrlType.ToUpper() == "MultiEditTexts_Check".ToUpper())
                                {
                                    // The auxiliary list is loaded and matched only for goods
                                    // where IsBatchonType returns true. Otherwise an edit-type
                                    // control is left completely untouched, not even given the
                                    // source text.
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref NewCtrlList))
                                    {
                                        if (NewCtrlList.ComBoxDataTable == null)
                                        {
                                            // GoodssAuxiliaryList supplies this goods item's
                                            // auxiliary rows. They are cached the same way as the
                                            // unit list.
                                            NewCtrlList.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            NewCtrlList.ComBox_Items = new string[1] { "" };
                                            if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                                NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count + 1];
                                            for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                            {
                                                NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                            }
                                            NewCtrlList.ComBox_Items[NewCtrlList.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        try
                                        {
                                            string sourceValue = "";
                                            sourceValue = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                            for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                            {
                                                if (sourceValue.Trim().ToUpper() == NewCtrlList.ComBoxDataTable.Rows[i][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                                {
                                                    NewCtrlList.ReturnID = sourceValue;
                                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString()].ToString();
                                                    NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[i];
                                                    NewCtrlList.ComBoxItem_Index = i;
                                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                                }

                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            if (NewCtrlList.ShowText == "" && NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                NewCtrlList.ReturnID = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[0]].ToString();
                                                NewCtrlList.ShowText = NewCtrlList.ComBoxDataTable.Rows[0][NewCtrlList.Ctrl_DataRow["下拉框显示绑定数据字段"].ToString().Split(',')[1]].ToString();
                                                NewCtrlList.Ctrl_SelectDataRow = NewCtrlList.ComBoxDataTable.Rows[0];
                                                NewCtrlList.ComBoxItem_Index = 0;
                                                if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;

                                }
                                break;
                            case "PRICE":
                                {
                                    FentaRix.Struct_Class.CtrlMessage priceClientCtrl = null;
                                    // The price partner is the customer control when there is one,
                                    // otherwise the supplier control, and null when neither
                                    // exists. The stock follows the same order, detail-line stock
                                    // first and bill-level stock second.
                                    if (Ctrl_Bill_Client != null) priceClientCtrl = Ctrl_Bill_Client;
                                    else if (Ctrl_Bill_Supplier != null) priceClientCtrl = Ctrl_Bill_Supplier;
                                    FentaRix.Struct_Class.CtrlMessage priceStockCtrl = null;
                                    if (Ctrl_D_Stock != null) priceStockCtrl = Ctrl_D_Stock;
                                    else if (Ctrl_Bill_Stock != null) priceStockCtrl = Ctrl_Bill_Stock;
                                    string priceBatchNo = "";
                                    // The batch number is passed as the batch control's displayed
                                    // text. The VIP card is passed as its ID. Each becomes an
                                    // empty string when its control is absent.
                                    if (Ctrl_D_BatchNo != null) priceBatchNo = Ctrl_D_BatchNo.ShowText;
                                    string priceVIPCard = "";
                                    if (Ctrl_Bill_VIPCard != null) priceVIPCard = Ctrl_Bill_VIPCard.ReturnID;
                                    string priceUnitID = "";
                                    string priceUnitName = "";
                                    string priceUnitRate = "1";
                                    // Unit ID, name and rate come from the unit control's selected
                                    // lookup row. Each falls back to the goods row when that
                                    // control, its table or its index is missing or out of range.
                                    // The rate defaults to "1" only until one of these reads
                                    // succeeds.
                                    try
                                    {
                                        priceUnitID = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_UnitID].ToString();
                                    }
                                    catch
                                    {
                                        priceUnitID = SelectRow[URate_UnitID].ToString();
                                    }
                                    try
                                    {
                                        priceUnitName = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_UnitName].ToString();
                                    }
                                    catch
                                    {
                                        priceUnitName = SelectRow[URate_UnitName].ToString();
                                    }
                                    try
                                    {
                                        priceUnitRate = Ctrl_D_UnitName.ComBoxDataTable.Rows[Ctrl_D_UnitName.ComBoxItem_Index][URate_ColumnName].ToString();
                                    }
                                    catch
                                    {
                                        priceUnitRate = SelectRow[URate_ColumnName].ToString();
                                    }
                                    NewCtrlList.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, priceClientCtrl, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), priceUnitID, priceUnitName, Convert.ToDouble(priceUnitRate), priceStockCtrl, false, priceBatchNo, priceVIPCard, M_CtrlList, D_CtrlList);
                                    // The item list starts as a single "" slot. It is resized to
                                    // exactly one entry per price row, taken from the BatchNo
                                    // column, with no trailing blank.
                                    NewCtrlList.ComBox_Items = new string[1];
                                    NewCtrlList.ComBox_Items[0] = "";
                                    if (NewCtrlList.ComBoxDataTable.Rows.Count > 0)
                                        NewCtrlList.ComBox_Items = new string[NewCtrlList.ComBoxDataTable.Rows.Count];
                                    for (int i = 0; i < NewCtrlList.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        NewCtrlList.ComBox_Items[i] = NewCtrlList.ComBoxDataTable.Rows[i]["BatchNo"].ToString();
                                    }
                                    try
                                    {
                                        // The displayed price is the source column's value,
                                        // trimmed and passed through DecmailToString for number
                                        // formatting. It is not taken from the price table loaded
                                        // above.
                                        NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                        NewCtrlList.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(NewCtrlList.ShowText.Trim());
                                        if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                    }
                                    catch
                                    {
                                        // If reading or formatting the source value fails, the
                                        // control shows the literal text of its 下拉框返回和绑定数据字段
                                        // config value instead.
                                        NewCtrlList.ShowText = NewCtrlList.Ctrl_DataRow["下拉框返回和绑定数据字段"].ToString();
                                        if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                    }
                                }
                                break;
                            case "CUSTOM":
                                // Custom fields are formatted like numbers but have no local try.
                                // A missing source column, or a value DecmailToString rejects,
                                // goes to the outer catch and stops the remaining controls.
                                NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                NewCtrlList.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(NewCtrlList.ShowText.Trim());
                                if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                break;
                            case "商品":
                                try
                                {
                                    NewCtrlList.ShowText = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                }
                                catch
                                {

                                    // When the goods source column can't be read, the control
                                    // shows "0" rather than keeping its old text.
                                    NewCtrlList.ShowText = "0";

                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;



                                }
                                break;
                            default:
                                try
                                {
                                    // The batch check runs only for its effect on the control
                                    // through ref. Its boolean result is not used here.
                                    User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref NewCtrlList);

                                    var columnName = NewCtrlList.Ctrl_DataRow["主表返回字段"].ToString();

                                    // The column shown is normally the 主表返回字段 entry. Only controls
                                    // of type exactly EditText_K read the 来源字段 column instead.
                                    if (NewCtrlList.CtrlType == "EditText_K")
                                    {
                                        columnName = NewCtrlList.Ctrl_DataRow["来源字段"].ToString();

                                    }

                                    // The column's .NET type name picks the formatting. Decimal,
                                    // Single and Double values go through DecmailToString, and
                                    // every other type is shown with plain ToString. A missing
                                    // column throws here and leads to the fallback text below.
                                    string DataType = Data_Rows_Row.Table.Columns[columnName].DataType.Name;
                                    switch (DataType)
                                    {
                                        case "Decimal":
                                        case "Single":
                                        case "Int":
                                        case "Double":
                                            NewCtrlList.ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(Data_Rows_Row[columnName].ToString());
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            break;
                                        default:
                                            NewCtrlList.ShowText = Data_Rows_Row[columnName].ToString();
                                            if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                            break;
                                    }

                                    // These two type checks are case-sensitive, unlike the
                                    // upper-cased checks in the lookup branches. Only these two
                                    // types also take their ReturnID from 来源字段, and failures there
                                    // are ignored.
                                    if (NewCtrlList.CtrlType == "EditSendKey" || NewCtrlList.CtrlType == "EDITTEXT")
                                    {
                                        try
                                        {
                                            NewCtrlList.ReturnID = Data_Rows_Row[NewCtrlList.Ctrl_DataRow["来源字段"].ToString()].ToString();
                                        }
                                        catch
                                        {
                                        }
                                    }


                                }
                                catch
                                {
                                    // If anything in this branch fails, the control shows its
                                    // 下拉框返回和绑定数据字段 config text as a fixed default.
                                    NewCtrlList.ShowText = NewCtrlList.Ctrl_DataRow["下拉框返回和绑定数据字段"].ToString();
                                    if (((EditText)NewCtrlList.CtrlName).Text != NewCtrlList.ShowText) ((EditText)NewCtrlList.CtrlName).Text = NewCtrlList.ShowText;
                                }

                                break;

                        }
                    }
                    try
                    {




                        // The product image is loaded only when the hook object exists, detail
                        // images are enabled and fast barcode mode is off. Any failure here is
                        // swallowed, so the after-fill hook below still runs.
                        if (m_CustomFunctionOrder_111 != null)
                        {
                            if (IsDCtrl_ShowImage == true && Is_FastBarcode == false)
                            {
                                // Detail_Image_Select fills Image_D_Ctrl_Bmp by ref. If it leaves
                                // the bitmap null, the image view keeps its previous picture.
                                m_CustomFunctionOrder_111.Detail_Image_Select(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                                if (Image_D_Ctrl_Bmp != null)
                                {
                                    // The bitmap is scaled by ZoomBitmap to 100 by 100 before it
                                    // is put into the detail image view.
                                    var newBmp = FentaRix.Global_Variables.FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                    Image_ImageView.SetImageBitmap(newBmp);
                                }
                            }
                        }

                    }
                    catch { }
                    if (m_CustomFunctionOrder_111 != null)
                    {
                        // The hook runs after all controls are filled, so it sees their final
                        // values and can adjust them. It receives the data row by ref, but this
                        // method does not read the row again afterwards.
                        m_CustomFunctionOrder_111.Change_Fill_D_Ctrl_After(this, ref Data_Rows_Row);

                    }
                }

            }
            catch (System.Exception ex)
            {
                // Uncaught errors from the fill are reported with the 更新明细错误 title and the bill
                // type name. The method then returns normally, leaving any controls not yet
                // reached unchanged.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新明细错误", "单据类型：" + BillName, true);
            }
        }

    }
}
