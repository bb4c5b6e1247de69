/*
 * Fills each detail control descriptor in D_CtrlList with its starting display text, selected ID,
 * dropdown rows and picker items for the goods row in SelectRow, and the control's ColumnType
 * decides how each value is found. Dropdown rows come from a table prepared in
 * Goods_Select_DataSet under the column name plus a suffix when one exists, and otherwise from
 * query helpers on User_ChangeClass and FunctionSet. Several branches read what other controls
 * hold right now, such as Ctrl_Bill_Stock, Ctrl_Bill_Client, Ctrl_D_UnitName or Ctrl_D_BatchNo,
 * and that includes values set earlier in this same loop. After the loop it runs the optional
 * Bill_FillExtend hook, clears the one-shot barcode result and disposes the goods dataset. It then
 * either hands over to AddGoodsList in fast-barcode mode or calls FormData. An exception that no
 * local catch handles ends the whole fill, and it is reported unless fast-barcode mode is on.
 */
using System;
using System.Linq;

using Android;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;


using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using eMlAynQCPv3KvOqdFS;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity
    {
        /// <summary>
        /// 生成控件
        /// </summary>
        private string ControlAssemble(Context e, bool i, bool isFillForm = true, string defaultNumber = "1")
        {
            // TableName holds what Bill_Select_Before_Judge returns for the current control and is
            // only passed straight on to ExecuteFill. Value1 holds the ID to preselect in the
            // first family of dropdowns below.
            string TableName = "", Value1 = "";
            try
            {
                // Reset the unit rate to 1 on every call. Only the main-unit branch replaces it,
                // taking the rate from the selected unit row. A goods row with no unit control, or
                // whose rate can't be converted, keeps a rate of 1.
                _FUnitRate = 1;

                // With no selected row there is nothing to read values from, so the whole
                // per-control loop is skipped. The extension hook, the barcode reset, the dispose
                // and the fast-barcode or FormData step below still run.
                if (SelectRow != null)
                {
                    // Walks the detail control list by index. Each pass reads the control's
                    // configuration row (Ctrl_DataRow) and its ColumnType, and exactly one branch
                    // of the if/else chain below handles it. A type that matches no listed value
                    // falls to the final else.
                    for (int v = 0; v < D_CtrlList.Count; v++)
                    {
                        var af = D_CtrlList[v];
                        // MyColumnName is the bound column from the configuration row. That name
                        // plus the vsHMfvwbmB(13428) suffix is the key of a prepared table in
                        // Goods_Select_DataSet, and every dropdown branch checks for that table
                        // before running its own query.
                        var MyColumnName = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2346)].ToString();
                        // Trim removes any padding in the stored type so the exact string
                        // comparisons below still match.
                        string cType = af.ColumnType.ToString().Trim();

                        // First dropdown family (3700/3708). The preselected ID comes from
                        // Ctrl_Bill_Stock or a configured default, and the rows can be narrowed by
                        // the user's Store_Jurisdiction list.
                        if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3700) || cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3708))
                        {
                            // These five CtrlType values, compared upper-cased so letter case
                            // doesn't matter, mark a control as list-backed in every branch that
                            // checks them. Any other control of the same column type only gets
                            // plain text, in the else below.
                            if (af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10748).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10568).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(11202).ToUpper())
                            {
                                // Rows are loaded only once per control. A ComBoxDataTable kept
                                // from an earlier call is reused as it is, which also skips the
                                // permission filter and the item list rebuild.
                                if (af.ComBoxDataTable == null)
                                {
                                    // A prepared table is copied rather than shared. The copy
                                    // keeps the control's rows independent of the
                                    // RowFilter/ToTable replacement below and of the Dispose of
                                    // Goods_Select_DataSet at the end of this method.
                                    if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                    {
                                        af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                    }
                                    else
                                    {
                                        // Without a prepared table, Bill_Select_Before_Judge works
                                        // from the control's vsHMfvwbmB(3678) setting, the bill
                                        // context and the current row. It takes both control lists
                                        // and af by ref, so it can change them.
                                        TableName = User_ChangeClass.Bill_Select_Before_Judge(e, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref af
                                            , af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678)].ToString(), false, SelectRow);
                                        // ExecuteFill turns that result into the control's row
                                        // table.
                                        af.ComBoxDataTable = FunctionSet.ExecuteFill(this, TableName, null, true, false);
                                    }


                                    // An empty Store_Jurisdiction list means no narrowing.
                                    // Otherwise only rows whose display-column value appears in
                                    // the list are kept.
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string Filter = "";
                                        // Builds the permitted-value text. The first value is
                                        // wrapped by vsHMfvwbmB(262) on both sides, and each later
                                        // value is appended as vsHMfvwbmB(3748) + value +
                                        // vsHMfvwbmB(262). Two values A and B give the pieces 262,
                                        // A, 262, 3748, B, 262 in that order.
                                        for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                        {
                                            if (j == 0)
                                            {
                                                Filter = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262) + CommonVariable.Store_Jurisdiction[j].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262);
                                            }
                                            else
                                            {
                                                Filter = Filter + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3748) + CommonVariable.Store_Jurisdiction[j].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262);
                                            }
                                        }
                                        // The filter targets the display column, which is the
                                        // second comma-separated entry of the vsHMfvwbmB(3756)
                                        // setting, wrapped by the 1204, 3782 and 3796 pieces. A
                                        // setting without a comma makes Split(',')[1] throw, and
                                        // the outer catch then ends the whole fill.
                                        af.ComBoxDataTable.DefaultView.RowFilter = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3782) + Filter + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3796);
                                        // ToTable materializes only the rows visible through the
                                        // filter. The loops below index Rows, which ignore a
                                        // view's RowFilter, so without this the filter would have
                                        // no effect on them.
                                        af.ComBoxDataTable = af.ComBoxDataTable.DefaultView.ToTable();
                                    }

                                    // Picker items are one entry per row plus a trailing empty
                                    // entry. For example, 3 rows give 4 items and index 3 is
                                    // blank. With no rows the list is a single blank entry.
                                    af.ComBox_Items = new string[1];
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        // Item text is each row's display column, kept in table
                                        // order. Item index j therefore matches row j, which lets
                                        // ComBoxItem_Index address both the picker and the table.
                                        af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    // Writes the trailing blank. Index Rows.Count is the last slot
                                    // in both the sized and the one-element case.
                                    af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";
                                }

                                // The default ID comes from Get_DefValue_ID, keyed by the same
                                // string as the first column-type test. A non-blank ReturnID on
                                // the bill-level stock control replaces it.
                                Value1 = FunctionSet.Get_DefValue_ID(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3700));

                                if (Ctrl_Bill_Stock != null && Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                {
                                    Value1 = Ctrl_Bill_Stock.ReturnID;
                                }

                                if (string.IsNullOrWhiteSpace(Value1))
                                {
                                    Value1 = FunctionSet.Get_DefValue_ID(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3700));
                                }

                                // The selection is recomputed when the vsHMfvwbmB(16252) flag in
                                // the configuration row is false or nothing is shown yet. With the
                                // flag true and text already present, the earlier selection
                                // stands. Convert.ToBoolean throws on a non-boolean value, and
                                // that reaches the outer catch.
                                if (Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false || af.ShowText == "")
                                {
                                    try
                                    {
                                        // The value to look up is Value1 when it is set. Otherwise
                                        // it is the current row's value in the bound column named
                                        // by vsHMfvwbmB(2346).
                                        string _ShowData = "";
                                        if (Value1 != "")
                                        {
                                            _ShowData = Value1;
                                        }
                                        else
                                        {
                                            _ShowData = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2346)].ToString()].ToString();
                                        }

                                        // Matching uses the ID column (the first entry of the
                                        // vsHMfvwbmB(3756) setting), trimmed and upper-cased on
                                        // both sides, so " s1 " matches "S1". The loop has no
                                        // break, so when several rows match, the last one ends up
                                        // selected.
                                        for (int q = 0; q < af.ComBoxDataTable.Rows.Count; q++)
                                        {
                                            if (_ShowData.Trim().ToUpper() == af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                // Each match sets all four selection fields together
                                                // (ReturnID, ShowText, the row and its index), so
                                                // they always describe the same row.
                                                af.ReturnID = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                af.ShowText = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[q];
                                                af.ComBoxItem_Index = q;
                                            }
                                        }

                                        // When nothing matched, row 0 is selected so that a list
                                        // with rows never starts blank. An empty table leaves
                                        // every field untouched.
                                        if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                            af.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                }

                                // The row-0 fallback is repeated outside the try above. It still
                                // applies when that block threw before reaching its own fallback,
                                // for instance when SelectRow lacks the bound column.
                                try
                                {
                                    //当找不到的时候选择第一行记录
                                    if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                        af.ComBoxItem_Index = 0;
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // A non-list control takes its text from SelectRow's column named
                                // by vsHMfvwbmB(14510) when the row has that column. Otherwise it
                                // uses the configured default in vsHMfvwbmB(14164). The later
                                // branches repeat this same source order.
                                if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                {
                                    af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                }
                                else
                                {
                                    af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }

                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3720) || cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3732))
                        {
                            // Second dropdown family (3720/3732). Loading, permission filtering,
                            // matching and fallback work as in the first family. The preselected
                            // ID comes only from Ctrl_Bill_InOutStock, and there is no
                            // Get_DefValue_ID default here.
                            if (af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10748).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10568).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(11202).ToUpper())
                            {
                                if (af.ComBoxDataTable == null)
                                {
                                    // A prepared goods table is again copied, so that the filter
                                    // replacement and the later Dispose leave the control's rows
                                    // alone.
                                    if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                    {
                                        af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                    }
                                    else
                                    {
                                        // The same two-step load as the first family:
                                        // Bill_Select_Before_Judge can change af and both lists by
                                        // ref, and ExecuteFill then runs its result.
                                        TableName = User_ChangeClass.Bill_Select_Before_Judge(e, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref af
                                            , af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678)].ToString(), false, SelectRow);
                                        af.ComBoxDataTable = FunctionSet.ExecuteFill(this, TableName, null, true, false);
                                    }


                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string Filter = "";
                                        for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
                                        {
                                            if (j == 0)
                                            {
                                                Filter = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262) + CommonVariable.Store_Jurisdiction[j].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262);
                                            }
                                            else
                                            {
                                                Filter = Filter + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3748) + CommonVariable.Store_Jurisdiction[j].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(262);
                                            }
                                        }
                                        // The permission filter applies to the display column.
                                        // ToTable then makes the filtered rows the ones the
                                        // index-based loops see.
                                        af.ComBoxDataTable.DefaultView.RowFilter = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString() + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3782) + Filter + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3796);
                                        af.ComBoxDataTable = af.ComBoxDataTable.DefaultView.ToTable();
                                    }

                                    // The picker item list gets one entry per row plus a trailing
                                    // blank, and a single blank entry when the table has no rows.
                                    af.ComBox_Items = new string[1];
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";
                                }

                                // _Value1 stays empty unless the in/out stock control has a
                                // non-blank ReturnID. When it is empty, matching falls back to the
                                // bound column of SelectRow.
                                string _Value1 = "";
                                if (Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ReturnID.Trim() != "")
                                {
                                    _Value1 = Ctrl_Bill_InOutStock.ReturnID;
                                }

                                // The same refresh rule as the first family applies: recompute
                                // when the flag is false or nothing is shown.
                                if (Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false || af.ShowText == "")
                                {
                                    try
                                    {
                                        string _ShowData = "";
                                        if (_Value1 != "")
                                        {
                                            _ShowData = _Value1;
                                        }
                                        else
                                        {
                                            _ShowData = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2346)].ToString()].ToString();
                                        }

                                        for (int q = 0; q < af.ComBoxDataTable.Rows.Count; q++)
                                        {
                                            // The same case-insensitive, trimmed comparison on the
                                            // ID column is used here, and again the last matching
                                            // row wins.
                                            if (_ShowData.Trim().ToUpper() == af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                af.ReturnID = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                af.ShowText = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[q];
                                                af.ComBoxItem_Index = q;
                                            }
                                        }

                                        // When nothing matched, row 0 is selected, as long as the
                                        // table has rows.
                                        if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                            af.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                }

                                // This outer fallback still selects row 0 when the matching block
                                // threw partway through.
                                try
                                {
                                    //当找不到的时候选择第一行记录
                                    if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                        af.ComBoxItem_Index = 0;
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // Text-only controls of this family read the row column first and
                                // the configured default second.
                                if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                {
                                    af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                }
                                else
                                {
                                    af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }

                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12708) || cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12698))
                        {
                            // Third family (12708/12698). Rows load without the permission filter,
                            // and on first load row 0 is always selected. There is no matching
                            // against SelectRow, so a control whose table already exists keeps
                            // whatever it had.
                            if (af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10748).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10568).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(11202).ToUpper())
                            {
                                if (af.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                    {
                                        af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                    }
                                    else
                                    {
                                        // The source is built as in the first family, but the
                                        // Bill_Select_Before_Judge result is passed straight into
                                        // ExecuteFill.
                                        af.ComBoxDataTable = FunctionSet.ExecuteFill(e, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref af
                                            , af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678)].ToString(), false, SelectRow), null, true, false);
                                    }

                                    // Picker items are one per row plus a trailing blank, or a
                                    // single blank entry for an empty table.
                                    af.ComBox_Items = new string[1];
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";

                                    // Row 0 is selected only when rows exist. An empty table
                                    // leaves ReturnID and ShowText as they were.
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                        af.ComBoxItem_Index = 0;
                                    }
                                }
                            }
                            else
                            {
                                // Non-list controls of this family take the row column when it
                                // exists and the configured default otherwise.
                                if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                {
                                    af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                }
                                else
                                {
                                    af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }

                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12646)) //主单位
                        {
                            // Main unit (12646). The unit list belongs to the goods in SelectRow,
                            // and the unit already on the row is preselected. The chosen unit's
                            // rate is copied to the unit-rate control and to _FUnitRate.
                            if (af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10748).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10568).ToUpper()
                                || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(11202).ToUpper())
                            {
                                try
                                {
                                    // An empty vsHMfvwbmB(3756) setting is replaced with
                                    // vsHMfvwbmB(16270) before any Split, because Split(',')[1] on
                                    // an empty string would throw. The write goes into the
                                    // configuration row itself, so later calls see the replaced
                                    // value.
                                    if (af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Trim() == "")
                                    {
                                        af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)] = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16270);
                                    }
                                }
                                catch { }

                                // The unit rows are fetched only when the control has no table
                                // yet, so a reused control keeps its earlier unit list.
                                if (af.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                    {
                                        af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                    }
                                    else
                                    {
                                        // GoodsUnitList receives the goods ID from SelectRow's
                                        // D_GoodsID_ColumnName column.
                                        af.ComBoxDataTable = User_ChangeClass.GoodsUnitList(e, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                    }

                                    // The unit picker gets one display entry per unit row plus a
                                    // trailing blank.
                                    af.ComBox_Items = new string[1];
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";
                                }

                                try
                                {
                                    // The row's unit ID (the URate_UnitID column) is matched
                                    // against the ID column. A missing column throws into the
                                    // empty catch, and the row-0 fallback below then takes over.
                                    string _UnitID = SelectRow[URate_UnitID].ToString();
                                    for (int q = 0; q < af.ComBoxDataTable.Rows.Count; q++)
                                    {
                                        if (_UnitID.Trim().ToUpper() == af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                        {
                                            af.ReturnID = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            af.ShowText = af.ComBoxDataTable.Rows[q][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[q];
                                            af.ComBoxItem_Index = q;

                                            // Each match also copies that row's URate_ColumnName
                                            // value into Ctrl_D_UnitRate as both ReturnID and
                                            // ShowText. This happens only when that control exists
                                            // and the table has the column.
                                            if (Ctrl_D_UnitRate != null && af.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                            {
                                                Ctrl_D_UnitRate.ReturnID = af.ComBoxDataTable.Rows[q][URate_ColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                            }
                                        }
                                    }
                                }
                                catch { }

                                //当找不到的时候选择第一行记录
                                try
                                {
                                    // The row-0 fallback also copies row 0's rate, so the rate
                                    // control agrees with the unit shown.
                                    if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                        af.ComBoxItem_Index = 0;

                                        if (Ctrl_D_UnitRate != null && af.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                        {
                                            Ctrl_D_UnitRate.ReturnID = af.ComBoxDataTable.Rows[0][URate_ColumnName].ToString();
                                            Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                        }
                                    }
                                }
                                catch { }

                                try
                                {
                                    // When Ctrl_SelectDataRow is null or the rate isn't numeric,
                                    // the exception is swallowed and _FUnitRate keeps its earlier
                                    // value, which is 1 from the reset above. For example, a
                                    // selected row whose rate is "12" sets _FUnitRate to 12.
                                    _FUnitRate = Convert.ToDouble(af.Ctrl_SelectDataRow[URate_ColumnName]);
                                }
                                catch { }
                            }
                            else
                            {
                                // Non-list unit controls take the row column first and the
                                // configured default second.
                                if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                {
                                    af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                }
                                else
                                {
                                    af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }

                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12654))
                        {
                            // 12654: the text is filled only when the control shows nothing or
                            // whitespace, so existing text is never overwritten here. The source
                            // is the row column, else the configured default.
                            if (string.IsNullOrWhiteSpace(af.ShowText))
                            {
                                if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                {
                                    af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                }
                                else
                                {
                                    try
                                    {
                                        af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                    }
                                    catch { }
                                }
                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12736))
                        {
                            // 12736: the control is made read-only first. IsBatchonType receives
                            // af by ref and its return decides whether anything more is done. When
                            // it returns false, this branch sets no value.
                            af.IsReadOnly = true;
                            if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref af))
                            {
                                // List-backed controls get rows from GoodssAuxiliaryList for the
                                // row's goods ID. Other control types get text from the row column
                                // or the default.
                                if (af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966).ToUpper()
                                    || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10748).ToUpper() || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(10568).ToUpper()
                                    || af.CtrlType.ToUpper() == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(11202).ToUpper())
                                {
                                    // Rows load once per control. There is no matching against
                                    // SelectRow afterwards, only the row-0 fallback.
                                    if (af.ComBoxDataTable == null)
                                    {
                                        af.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        // Picker items are one per row plus a trailing blank
                                        // entry.
                                        af.ComBox_Items = new string[1];
                                        if (af.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                        }

                                        for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        //当找不到的时候选择第一行记录
                                        if (af.ShowText == "" && af.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            // Row 0 is selected only when nothing is shown yet and
                                            // rows exist.
                                            af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                            af.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Text for a non-list control comes from the row column when
                                    // present, else from the configured default.
                                    if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                    {
                                        af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                    }
                                }
                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12666))
                        {
                            try
                            {
                                // 12666: _dh is the client's ReturnID, or the supplier's when
                                // there is no client control. It stays empty when neither control
                                // exists.
                                string _dh = "";
                                if (Ctrl_Bill_Client != null)
                                {
                                    _dh = Ctrl_Bill_Client.ReturnID;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    _dh = Ctrl_Bill_Supplier.ReturnID;
                                }

                                // _dh2 is the ID of the currently selected unit, so this result
                                // depends on the main unit having been resolved beforehand.
                                string _dh2 = "";
                                try
                                {
                                    if (Ctrl_D_UnitName != null)
                                    {
                                        _dh2 = Ctrl_D_UnitName.ReturnID;
                                    }
                                }
                                catch { }
                                // DiscountFollow gets the goods ID together with the partner and
                                // unit IDs.
                                double _PriceSupp = User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), _dh, _dh2);

                                // A positive result is shown as it is. Zero or a negative value
                                // falls back to the configured default text.
                                if (_PriceSupp > 0)
                                {
                                    D_CtrlList[v].ShowText = _PriceSupp.ToString();
                                }
                                else
                                {
                                    D_CtrlList[v].ShowText = D_CtrlList[v].Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }

                                // Text containing vsHMfvwbmB(2544) is parsed and rounded to two
                                // decimals, so 0.8567 becomes 0.86. Non-numeric text throws, and
                                // the catch leaves it unrounded.
                                if (D_CtrlList[v].ShowText.Contains(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2544)) == true)
                                {
                                    D_CtrlList[v].ShowText = Math.Round(Convert.ToDouble(D_CtrlList[v].ShowText), 2).ToString();
                                }
                            }
                            catch { }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12338))
                        {
                            // 12338: price. The partner passed on is the client control, or the
                            // supplier control when there is no client.
                            CtrlMessage _PriceClient = null;
                            if (Ctrl_Bill_Client != null)
                            {
                                _PriceClient = Ctrl_Bill_Client;
                            }
                            else if (Ctrl_Bill_Supplier != null)
                            {
                                _PriceClient = Ctrl_Bill_Supplier;
                            }

                            // The stock source is the line stock before the bill stock. When a
                            // Ctrl_Bill_PD_Number control exists, it replaces both.
                            CtrlMessage _PriceStock = null;
                            if (Ctrl_D_Stock != null)
                            {
                                _PriceStock = Ctrl_D_Stock;
                            }
                            else if (Ctrl_Bill_Stock != null)
                            {
                                _PriceStock = Ctrl_Bill_Stock;
                            }

                            if (Ctrl_Bill_PD_Number != null)
                            {
                                _PriceStock = Ctrl_Bill_PD_Number;
                            }

                            // The VIP card ID stays empty when the bill has no VIP card control.
                            string _VIPCard = "";
                            if (Ctrl_Bill_VIPCard != null)
                            {
                                _VIPCard = Ctrl_Bill_VIPCard.ReturnID;
                            }

                            // The price rows load once per control. The batch passed on is the
                            // batch control's shown text, not its ID.
                            if (af.ComBoxDataTable == null)
                            {
                                string _BatchNo = "";
                                if (Ctrl_D_BatchNo != null)
                                {
                                    _BatchNo = Ctrl_D_BatchNo.ShowText;
                                }

                                // A prepared goods table is copied so that the later Dispose
                                // doesn't affect it.
                                if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                {
                                    af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                }
                                else
                                {
                                    af.ComBoxDataTable = User_ChangeClass.PriceFollow(e, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,
                                        _PriceClient, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                        SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]),
                                        _PriceStock, i, _BatchNo, _VIPCard, M_CtrlList, D_CtrlList);
                                }

                                // Price items are exactly one per row, taken from column
                                // vsHMfvwbmB(16170), with no trailing blank. Only an empty table
                                // leaves a single blank entry.
                                af.ComBox_Items = new string[1];
                                af.ComBox_Items[0] = "";
                                if (af.ComBoxDataTable.Rows.Count > 0)
                                {
                                    af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count];
                                }

                                for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                {
                                    af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16170)].ToString();
                                }
                            }

                            // The shown price is adjusted only when ReadPrice returns true.
                            // ReadPrice may also change the price, stock and discount controls
                            // through ref.
                            if (User_ChangeClass.ReadPrice(this, BillName, _PriceClient, Ctrl_Bill_PricePlan, _VIPCard, ref Ctrl_D_Price, ref _PriceStock, ref Ctrl_D_Discount))
                            {
                                try
                                {
                                    // Empty text is replaced by vsHMfvwbmB(5830) so the numeric
                                    // check below has something to parse.
                                    if (af.ShowText == "")
                                    {
                                        af.ShowText = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(5830);
                                    }

                                    // When the current price is zero, the first row whose
                                    // vsHMfvwbmB(16028) column is non-zero supplies it. Unlike the
                                    // list matches above, this loop stops at the first hit.
                                    // ReturnID is cleared because this value is a price, not an
                                    // ID.
                                    if (Convert.ToDouble(af.ShowText) == 0)
                                    {
                                        for (int q = 0; q < af.ComBoxDataTable.Rows.Count; q++)
                                        {
                                            if (Convert.ToDouble(af.ComBoxDataTable.Rows[q][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16028)]) != 0)
                                            {
                                                af.ReturnID = "";
                                                af.ShowText = af.ComBoxDataTable.Rows[q][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16028)].ToString();
                                                af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[q];
                                                af.ComBoxItem_Index = q;
                                                break;
                                            }
                                        }
                                    }

                                    // The shown price is rounded to 4 decimals on this path
                                    // whether or not a row was picked. Non-numeric text throws and
                                    // is left as it was.
                                    af.ShowText = FunctionSet.Double_Round(af.ShowText, 4);
                                }
                                catch { }
                            }

                            try
                            {
                                if (BarCodeReturnValue != null && BarCodeReturnValue.PriceValue != "")
                                {
                                    af.ShowText = Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                }
                            }
                            catch { }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12610))
                        {
                            try
                            {
                                // 12610: quantity. Blank text, or a false vsHMfvwbmB(16252) flag,
                                // is replaced by vsHMfvwbmB(6136).
                                if (af.ShowText.Trim() == "")
                                {
                                    af.ShowText = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6136);
                                }

                                if (Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false)
                                {
                                    af.ShowText = NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6136);
                                }
                            }
                            catch { }


                            try
                            {
                                // A caller's defaultNumber that differs from vsHMfvwbmB(6136)
                                // takes priority. Otherwise, when the flag is false,
                                // PD_Unit_Number may supply a value, and it receives SelectRow and
                                // the unit control by ref. An empty result keeps the text set
                                // above.
                                if (defaultNumber != NKWZLPCDSITfyQNXX6.vsHMfvwbmB(6136))
                                {
                                    af.ShowText = defaultNumber;
                                }
                                else if (Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false)
                                {
                                    string _Data = User_ChangeClass.PD_Unit_Number(e, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                    if (_Data != "")
                                    {
                                        af.ShowText = _Data;
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                // A scanned barcode quantity is applied last, so it overrides the
                                // caller's default and the looked-up value.
                                if (BarCodeReturnValue != null && BarCodeReturnValue.NumberValue != "")
                                {
                                    af.ShowText = Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                }
                            }
                            catch { }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12682))
                        {
                            // 12682: batch number. The control is read-only, and rows load only
                            // when IsBatchonType returns true for this goods.
                            af.IsReadOnly = true;
                            if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref af))
                            {
                                if (af.ComBoxDataTable == null)
                                {
                                    // _bnValue is the line stock, else the bill stock, and a PD
                                    // number control replaces it when present. _bnValue2 is the
                                    // stock position, and both stay empty when their controls are
                                    // missing.
                                    string _bnValue = "", _bnValue2 = "";
                                    if (Ctrl_D_Stock != null)
                                    {
                                        _bnValue = Ctrl_D_Stock.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        _bnValue = Ctrl_Bill_Stock.ReturnID;
                                    }

                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        _bnValue = Ctrl_Bill_PD_Number.ReturnID;
                                    }

                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        _bnValue2 = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                    {
                                        af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                    }
                                    else
                                    {
                                        // BatchNoFollow also receives D_DataTable, the detail
                                        // table.
                                        af.ComBoxDataTable = User_ChangeClass.BatchNoFollow(e, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _bnValue, _bnValue2, D_DataTable, "", "", "", "", "");
                                    }

                                    // Items are one per row from column vsHMfvwbmB(16170) with no
                                    // trailing blank. No row is preselected here, so ShowText
                                    // changes only when a scanned batch number sets it.
                                    af.ComBox_Items = new string[1];
                                    if (af.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count];
                                    }

                                    for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16170)].ToString();
                                    }
                                }

                                try
                                {
                                    // A scanned batch number is shown as it is, without checking
                                    // it against the loaded rows.
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.BatchNoValue != "")
                                    {
                                        af.ShowText = BarCodeReturnValue.BatchNoValue;
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12720) || cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12728))
                        {
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(8996))
                        {
                            // 8996: stock quantity. A prepared table supplies its first cell. An
                            // empty table throws, and the catch leaves the text unchanged.
                            if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                            {
                                try
                                {
                                    af.ShowText = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Rows[0][0].ToString();
                                }
                                catch { }
                            }
                            else
                            {
                                // Otherwise the quantity is looked up only when the barcode
                                // checkbox is off or IsReadStockNum(BillName, false) returns true.
                                // When neither holds, the text is left as it is.
                                if (Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(BillName, false))
                                {
                                    // Bill stock comes first, and it is replaced only by a line
                                    // stock whose ReturnID is non-empty. The batch is taken as
                                    // shown text and the position as an ID.
                                    string Value11 = "";
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        Value11 = Ctrl_Bill_Stock.ReturnID;
                                    }

                                    if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                                    {
                                        Value11 = Ctrl_D_Stock.ReturnID;
                                    }

                                    string _BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        _BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    string _Position = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        _Position = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    // The string from SelectStockNum is shown without any numeric
                                    // formatting.
                                    af.ShowText = User_ChangeClass.SelectStockNum(e, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _BatchNo, Value11, _Position, 1, "", "", "", "");
                                }
                            }
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12430) || cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12442))
                        {
                            // 12430/12442: read-only. IsBatchonType is called only for its effect
                            // on af through ref, and its return value is not used.
                            af.IsReadOnly = true;
                            User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref af);
                        }
                        else if (cType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(12690))
                        {
                            // 12690: rows come from ExecuteFill on the control's vsHMfvwbmB(3678)
                            // setting directly, without Bill_Select_Before_Judge. Row 0 is
                            // selected on first load only.
                            if (af.ComBoxDataTable == null)
                            {
                                if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                {
                                    af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                }
                                else
                                {
                                    af.ComBoxDataTable = FunctionSet.ExecuteFill(e, af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678)].ToString(), null, true, false);
                                }

                                // Picker items are one per row plus a trailing blank, or a single
                                // blank entry for an empty table.
                                af.ComBox_Items = new string[1];
                                if (af.ComBoxDataTable.Rows.Count > 0)
                                {
                                    af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                }

                                for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                {
                                    af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                }
                                af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";

                                if (af.ComBoxDataTable.Rows.Count > 0)
                                {
                                    af.ReturnID = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                    af.ShowText = af.ComBoxDataTable.Rows[0][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    af.Ctrl_SelectDataRow = af.ComBoxDataTable.Rows[0];
                                    af.ComBoxItem_Index = 0;
                                }
                            }
                        }
                        else
                        {
                            // Fallback for every other column type. Any exception inside lands in
                            // the catch at the end, which restores the configured default when the
                            // flag is false.
                            try
                            {
                                //自定义时间
                                if (af.CtrlType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2322))
                                {
                                    // For date controls (CtrlType vsHMfvwbmB(2322)), the
                                    // configured default, upper-cased, selects one of three
                                    // fillings. An empty or unrecognised default leaves ShowText
                                    // unchanged.
                                    if (af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString() != "")
                                    {
                                        string _DateType = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString().ToUpper();
                                        if (_DateType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16304))
                                        {
                                            // vsHMfvwbmB(16304) shows Bill_StartDate alone.
                                            // vsHMfvwbmB(16318) shows the start date,
                                            // vsHMfvwbmB(1204) and the current time.
                                            // vsHMfvwbmB(16340) shows the current time alone.
                                            af.ShowText = CommonVariable.Bill_StartDate.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286));
                                        }
                                        else if (_DateType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16318))
                                        {
                                            af.ShowText = CommonVariable.Bill_StartDate.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1286)) + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(1204) + DateTime.Now.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(9884));
                                        }
                                        else if (_DateType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16340))
                                        {
                                            af.ShowText = DateTime.Now.ToString(NKWZLPCDSITfyQNXX6.vsHMfvwbmB(9884));
                                        }
                                    }
                                }
                                else
                                {
                                    // Other controls are refilled only when empty or when the
                                    // vsHMfvwbmB(16252) flag is false.
                                    if (af.ShowText == "" || Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false)
                                    {
                                        // This vsHMfvwbmB(2946) check is case-sensitive, unlike
                                        // the upper-cased checks in other branches, so only an
                                        // exact CtrlType match loads rows here.
                                        if (af.CtrlType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946) && af.ComBoxDataTable == null)
                                        {
                                            if (Goods_Select_DataSet.Tables.Contains(MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)))
                                            {
                                                af.ComBoxDataTable = Goods_Select_DataSet.Tables[MyColumnName + NKWZLPCDSITfyQNXX6.vsHMfvwbmB(13428)].Copy();
                                            }
                                            else
                                            {
                                                // Rows are loaded through Bill_Select_Before_Judge
                                                // and ExecuteFill, with the same ref access to af
                                                // and both lists as above.
                                                af.ComBoxDataTable = FunctionSet.ExecuteFill(e, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref af, af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3678)].ToString(), false, SelectRow), null, true, false);
                                            }

                                            // Picker items are one per row plus a trailing blank
                                            // entry.
                                            af.ComBox_Items = new string[1];
                                            if (af.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                af.ComBox_Items = new string[af.ComBoxDataTable.Rows.Count + 1];
                                            }

                                            for (int j = 0; j < af.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                af.ComBox_Items[j] = af.ComBoxDataTable.Rows[j][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            }
                                            af.ComBox_Items[af.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        // The row column is preferred. When SelectRow lacks it,
                                        // the configured default is used instead.
                                        if (SelectRow.Table.Columns.Contains(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()))
                                        {
                                            af.ShowText = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14510)].ToString()].ToString();
                                        }
                                        else
                                        {
                                            try
                                            {
                                                af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                            }
                                            catch { }


                                            try
                                            {
                                                // For a vsHMfvwbmB(2946) list whose text came from
                                                // the default, that text is treated as a display
                                                // name and looked up in the display column. It is
                                                // replaced by the matched row's ID and display text.
                                                // With no match, ReturnID and ShowText both end up
                                                // empty, and when several rows match, the last one
                                                // wins.
                                                if (af.CtrlType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946))
                                                {
                                                    string MyV = af.ShowText;
                                                    af.ReturnID = "";
                                                    af.ShowText = "";
                                                    for (int y = 0; y < af.ComBoxDataTable.Rows.Count; y++)
                                                    {
                                                        if (MyV.Trim().ToUpper() == af.ComBoxDataTable.Rows[y][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString().Trim().ToUpper())
                                                        {
                                                            af.ReturnID = af.ComBoxDataTable.Rows[y][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                            af.ShowText = af.ComBoxDataTable.Rows[y][af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                            // The row is read through D_CtrlList[v] rather than
                                                            // af.
                                                            af.Ctrl_SelectDataRow = D_CtrlList[v].ComBoxDataTable.Rows[y];
                                                            af.ComBoxItem_Index = y;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }

                                        // For both vsHMfvwbmB(2966) and vsHMfvwbmB(2946), ReturnID
                                        // is then taken from SelectRow's bound column, replacing
                                        // any ID found above. A missing column throws into the
                                        // catch, and the earlier ID is kept.
                                        if (af.CtrlType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2966) || af.CtrlType == NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2946))
                                        {
                                            try
                                            {
                                                af.ReturnID = SelectRow[af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(2346)].ToString()].ToString();
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // The Convert.ToBoolean here can throw as well, and that exception
                                // would reach the outer catch and end the fill.
                                if (Convert.ToBoolean(af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16252)]) == false)
                                {
                                    af.ShowText = af.Ctrl_DataRow[NKWZLPCDSITfyQNXX6.vsHMfvwbmB(14164)].ToString();
                                }
                            }
                        }
                    }
                }

                // The extension hook runs after every control is filled. It receives both lists
                // and SelectRow by ref, so it can adjust any value set above before the next step.
                if (Bill_FillExtend != null)
                {
                    Bill_FillExtend.Fill_Ctrl_Last(e, ref M_CtrlList, ref D_CtrlList, ref SelectRow);
                }

                // The barcode result is cleared so that scanned price, quantity and batch apply to
                // this one fill only. The goods dataset is disposed because the controls that need
                // its tables have taken copies.
                BarCodeReturnValue = null;
                Goods_Select_DataSet.Dispose();

                // In fast-barcode mode FormData is skipped. AddGoodsList is called with (e, null,
                // -1, true), and a non-empty result runs Play_ErrorPrompt_ClearBarcode on the UI
                // thread. That result is what this method returns, and the cast requires e to be
                // an Activity.
                if (Is_FastBarcode)
                {
                    string myValue = AddGoodsList(e, null, -1, true);
                    if (myValue != "")
                    {
                        ((Activity)e).RunOnUiThread(Play_ErrorPrompt_ClearBarcode);
                    }
                    return myValue;
                }
                else
                {
                    // FormData is called only when isFillForm is true, which lets callers fill the
                    // descriptors without calling it.
                    if (isFillForm)
                    {
                        FormData(e);
                    }
                }
            }
            catch (Exception err)
            {
                // In fast-barcode mode errors are dropped silently. Otherwise MessgeError reports
                // the exception, with an empty string in place of a null BillName. In both cases
                // the method goes on to return "".
                if (Is_FastBarcode == false)
                {
                    FunctionSet.MessgeError(e, err, "", NKWZLPCDSITfyQNXX6.vsHMfvwbmB(16352), BillName != null ? BillName : "", true);
                }
            }

            // Every path outside fast-barcode mode, including the error path, returns an empty
            // string.
            return "";
        }
	}
}
