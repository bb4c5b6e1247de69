/*
 * Copies one detail record into the detail-entry controls of a bill-check screen, turning each
 * control's column into display text in a way chosen by its column type. For each entry in
 * D_CtrlList, a switch on ColumnType picks the path. Lookup types load an ID/display table once
 * per control and cache it, match the record's ID against it, and fall back to the first row.
 * Numeric, integer, auto-number, date and other columns are formatted straight from the record. A
 * goods-unit selection also sets _FUnitRate, which is reset to 1.00 at the start of each call.
 * After the controls are filled, an optional handler may load a goods image and then receives the
 * record through Change_Fill_D_Ctrl_After; nothing runs at all while SelectRow is null.
 */
using System;
using System.Data;

using Android.App;
using Android.Graphics;
using Android.Widget;
using Licensing.Core;
using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{

		/// <summary>
		/// Fills the detail controls from dataRow_Result, whose columns are found through each
		/// control's Col_Name and Col_Name_Show settings. Controls are handled in D_CtrlList order,
		/// so a later control can overwrite shared state, such as _FUnitRate, that an earlier
		/// control set during the same pass.
		/// </summary>
		private void Change_Fill_D_Ctrl_Template_1(System.Data.DataRow dataRow_Result)
		{
			// An exception not caught inside a case ends the whole pass. This can come from the
			// Integer case, the CheckBox default step or a non-lookup control with a missing
			// column. The remaining controls, the image and the after-hook are then skipped, and
			// the error is reported at the bottom.
			try
			{
                // Reset on every call before the loop. Only the two goods-unit cases change it, so
                // it stays 1.00 unless a selected unit row converts. For example, a rate cell
                // holding "12" gives 12.0.
                _FUnitRate = 1.00;
                // With no selected detail row, no control is touched, no image is loaded and the
                // after-hook is not called. The goods-based lookups below also read the goods ID
                // from SelectRow.
                if (SelectRow != null)
                {
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        FentaRix.Struct_Class.CtrlMessage ctrlD;
                        // All writes below go through ctrlD. It is also passed by ref to the
                        // helper calls, which may change it before it is used here.
                        ctrlD = D_CtrlList[i];

                        // ColumnType is trimmed and then matched exactly and case-sensitively. Any
                        // type that is not listed falls to the default branch.
                        switch (D_CtrlList[i].ColumnType.ToString().Trim())
						{
							case "ComBox":
                            case "DownList":
                            case "Department_ComBox":
                            case "Store_ComBox":
                            case "Supplier_ComBox":
                            case "Operator_ComBox":
                            // CtrlType is compared upper-cased against "CheckBox", "ComBox" and
                            // three stored names. A control of any other type skips the lookup
                            // entirely and gets the raw Col_Name value in the else branch.
                            if (ctrlD.CtrlType.ToUpper() == "CheckBox".ToUpper() || ctrlD.CtrlType.ToUpper() == "ComBox".ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7492).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7312).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(9680).ToUpper())
                            {
                                // The lookup table is built only while it is null, so later calls
                                // reuse it. The query, built from SelectRow at first load, and any
                                // store filter applied then both stay in effect until the table is
                                // cleared elsewhere.
                                if(ctrlD.ComBoxDataTable == null)
                                {
                                    String sql_Combox = "";

                                    // Builds the lookup query from the control's Table_Name and
                                    // the current master and detail control lists. ctrlD and both
                                    // lists go by ref, so the helper can adjust them.
                                    sql_Combox = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlD, ctrlD.Ctrl_DataRow["Table_Name"].ToString(), false, SelectRow);

                                    // The result is read for Rows.Count right after this line, so
                                    // a null table here throws and is not caught until the outer
                                    // handler.
                                    ctrlD.ComBoxDataTable = global::FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql_Combox);

                                    // The store restriction applies only when Store_Jurisdiction
                                    // has entries. With an empty list the full query result is
                                    // kept.
                                    if (global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        String juTemp = "";

                                        // Joins the entries into a quoted, comma-separated list.
                                        // For example, entries S1 and S2 give 'S1','S2'.
                                        for (int k = 0; k < global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; k++)
                                        {
                                            if (k == 0)
                                            {
                                                juTemp = "'" + global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                            }
                                            else
                                            {
                                                juTemp = juTemp + ",'" + global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                            }
                                        }

                                        // The filter tests the column named by the second part of
                                        // Colums_Zhi, the same column used below for display text,
                                        // and keeps only rows whose value is in the list.
                                        ctrlD.ComBoxDataTable.DefaultView.RowFilter = ResourceStrings.ReadStoredString(2798) + ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1] + " in  (" + juTemp + ") ";

                                        // ToTable copies the filtered view into a new table that
                                        // replaces the cached one. Row indexes used below
                                        // therefore count only the rows that passed the filter.
                                        ctrlD.ComBoxDataTable = ctrlD.ComBoxDataTable.DefaultView.ToTable();
                                    }

                                    // Length 1 for an empty table, so the trailing blank slot
                                    // still exists.
                                    ctrlD.ComBox_Items = new string[1];
                                    if (ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // One extra slot for the blank entry. For example, 3 rows
                                        // give an array of length 4.
                                        ctrlD.ComBox_Items = new string[ctrlD.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < ctrlD.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        // Colums_Zhi is read as "idColumn,displayColumn". Part 1
                                        // supplies the item text, part 0 the ID used for matching.
                                        // A value without a comma makes Split(',')[1] throw.
                                        ctrlD.ComBox_Items[j] = ctrlD.ComBoxDataTable.Rows[j][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();
                                    }
                                    // The last slot holds a blank item; with 0 rows that is
                                    // ComBox_Items[0].
                                    ctrlD.ComBox_Items[ctrlD.ComBoxDataTable.Rows.Count] = "";
                                }
                                // Any failure while matching, such as a missing column in the
                                // record, is swallowed. The control then keeps whatever ReturnID
                                // and ShowText it already had.
                                try
                                {
                                    String diaoyongID = "";

                                    diaoyongID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                    for (Int32 k = 0; k < ctrlD.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        // The IDs are compared trimmed and upper-cased, so " a01"
                                        // matches "A01". The loop does not stop at a match, so if
                                        // several rows match, the last one wins.
                                        if (diaoyongID.Trim().ToUpper() == ctrlD.ComBoxDataTable.Rows[k][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                        {
                                            // ReturnID keeps the record's untrimmed value, not the
                                            // table's spelling.
                                            ctrlD.ReturnID = diaoyongID;
                                            // The shown text comes from the record's Col_Name_Show
                                            // column, not from the lookup row's display column.
                                            ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString();
                                            ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[k];
                                            // This index lines up with ComBox_Items, because both
                                            // follow the table's row order.
                                            ctrlD.ComBoxItem_Index = k;

                                            // The text is assigned only when it differs, so an
                                            // unchanged value does not retrigger text-change
                                            // handling. CtrlName must be an EditText for this cast
                                            // to succeed.
                                            if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                            {
                                                ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                            }
                                        }
                                    }
                                }
                                catch { }

                                try
                                {
                                    // The fallback runs only when ShowText is still empty. A
                                    // ShowText left over from an earlier call blocks it even when
                                    // this record matched nothing. For example, a record with an
                                    // empty ID and a 2-row table selects row 0.
                                    if (ctrlD.ShowText == "" && ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // The first row supplies both the ID (part 0) and the text
                                        // (part 1), so ReturnID and ShowText stay consistent with
                                        // Ctrl_SelectDataRow.
                                        ctrlD.ReturnID = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString();

                                        ctrlD.ShowText = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();

                                        ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[0];
                                        ctrlD.ComBoxItem_Index = 0;

                                        if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                        {
                                            ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // A plain control shows the raw record value. A missing column
                                // here is not caught locally and ends the pass.
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;

                            // Follows the same steps as the first lookup group, including the
                            // store filter, and only the case labels differ.
                            case "Warehouse_ComBox":
                            case "Account_ComBox":
                            case "Merchant_ComBox":
                            if (ctrlD.CtrlType.ToUpper() == "CheckBox".ToUpper() || ctrlD.CtrlType.ToUpper() == "ComBox".ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7492).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7312).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(9680).ToUpper())
                            {
                                if (ctrlD.ComBoxDataTable == null)
                                {
                                    String sql_Combox = "";

                                    // The query is built from this control's own Table_Name, as in
                                    // the first group.
                                    sql_Combox = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlD, ctrlD.Ctrl_DataRow["Table_Name"].ToString(), false, SelectRow);

                                    ctrlD.ComBoxDataTable = global::FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql_Combox);

                                    if (global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        String juTemp = "";

                                        for (int k = 0; k < global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; k++)
                                        {
                                            if (k == 0)
                                            {
                                                juTemp = "'" + global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                            }
                                            else
                                            {
                                                juTemp = juTemp + ",'" + global::FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[k].ToString() + "'";
                                            }
                                        }

                                        // The filter is again on the display column named by part
                                        // 1 of Colums_Zhi.
                                        ctrlD.ComBoxDataTable.DefaultView.RowFilter = ResourceStrings.ReadStoredString(2798) + ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1] + " in  (" + juTemp + ") ";

                                        ctrlD.ComBoxDataTable = ctrlD.ComBoxDataTable.DefaultView.ToTable();
                                    }

                                    ctrlD.ComBox_Items = new string[1];
                                    if (ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        // Again sized at one more than the row count, for the
                                        // trailing blank item.
                                        ctrlD.ComBox_Items = new string[ctrlD.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < ctrlD.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        ctrlD.ComBox_Items[j] = ctrlD.ComBoxDataTable.Rows[j][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();
                                    }
                                    ctrlD.ComBox_Items[ctrlD.ComBoxDataTable.Rows.Count] = "";
                                }
                                try
                                {
                                    String diaoyongID = "";

                                    diaoyongID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                    // Same last-match-wins scan as the first group, comparing on
                                    // the ID column named by part 0.
                                    for (Int32 k = 0; k < ctrlD.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        if (diaoyongID.Trim().ToUpper() == ctrlD.ComBoxDataTable.Rows[k][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                        {
                                            ctrlD.ReturnID = diaoyongID;
                                            ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString();
                                            ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[k];
                                            ctrlD.ComBoxItem_Index = k;

                                            if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                            {
                                                ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                            }
                                        }
                                    }
                                }
                                catch { }

                                try
                                {
                                    // The first-row fallback applies only when nothing has set
                                    // ShowText.
                                    if (ctrlD.ShowText == "" && ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlD.ReturnID = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString();

                                        ctrlD.ShowText = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();

                                        ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[0];
                                        ctrlD.ComBoxItem_Index = 0;

                                        if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                        {
                                            ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // Non-lookup control types show the raw Col_Name value.
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;

                            // Same loading as the lookup groups, but with no store filter.
                            case "CheckBox":
                            if (ctrlD.CtrlType.ToUpper() == "CheckBox".ToUpper() || ctrlD.CtrlType.ToUpper() == "ComBox".ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7492).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7312).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(9680).ToUpper())
                            {
                                // Only the lookup sits inside the null check. The matching and
                                // the default row run on every call, from the new row.
                                if (ctrlD.ComBoxDataTable == null)
                                {
                                    String sql_BoolNoExist = "";

                                    sql_BoolNoExist = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlD, ctrlD.Ctrl_DataRow["Table_Name"].ToString(), false, SelectRow);

                                    // The query result fills the cached table; as above, it must
                                    // not be null for the item build that follows.
                                    ctrlD.ComBoxDataTable = global::FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, sql_BoolNoExist);

                                    ctrlD.ComBox_Items = new string[1];
                                    if (ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlD.ComBox_Items = new string[ctrlD.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < ctrlD.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        ctrlD.ComBox_Items[j] = ctrlD.ComBoxDataTable.Rows[j][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();
                                    }
                                    // The blank last item is added here too.
                                    ctrlD.ComBox_Items[ctrlD.ComBoxDataTable.Rows.Count] = "";
                                }

                                    // Only the ID match is wrapped here, and its failures leave
                                    // earlier values.
                                    try
                                    {
                                        String diaoyongID = "";

                                        diaoyongID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                        for (Int32 k = 0; k < ctrlD.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            if (diaoyongID.Trim().ToUpper() == ctrlD.ComBoxDataTable.Rows[k][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                ctrlD.ReturnID = diaoyongID;
                                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString();
                                                ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[k];
                                                ctrlD.ComBoxItem_Index = k;

                                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                                {
                                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                                }
                                            }
                                        }
                                    }
                                    catch { }

                                    // Unlike the other lookup cases, this fallback is not inside a
                                    // local try. An exception here, for example from a Colums_Zhi
                                    // with no comma, goes to the outer handler and ends the pass.
                                    if (ctrlD.ShowText == "" && ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlD.ReturnID = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString();

                                        ctrlD.ShowText = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();

                                        ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[0];
                                        ctrlD.ComBoxItem_Index = 0;

                                        if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                        {
                                            ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                        }
                                    }
                            }
                            else
                            {
                                // Raw record value for other control types.
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;


                            // Unit choices depend on the goods in the selected row, and the
                            // selected unit also sets the unit rate.
                            case "Goods_Unit_ComBox":
                            case "Goods_Next_Unit_ComBox":
                            if (ctrlD.CtrlType.ToUpper() == "CheckBox".ToUpper() || ctrlD.CtrlType.ToUpper() == "ComBox".ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7492).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7312).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(9680).ToUpper())
                            {
                                if(ctrlD.ComBoxDataTable == null)
                                {
                                    // Units are listed for the goods ID in SelectRow. Because the
                                    // table is cached, changing the goods in SelectRow does not
                                    // reload the units while this table is non-null.
                                    ctrlD.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                    ctrlD.ComBox_Items = new string[1];
                                    if (ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlD.ComBox_Items = new string[ctrlD.ComBoxDataTable.Rows.Count + 1];
                                    }

                                    for (int j = 0; j < ctrlD.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        ctrlD.ComBox_Items[j] = ctrlD.ComBoxDataTable.Rows[j][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();
                                    }
                                    ctrlD.ComBox_Items[ctrlD.ComBoxDataTable.Rows.Count] = "";
                                }
                                try
                                {
                                    String diaoyongID = "";

                                    diaoyongID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                    for (Int32 k = 0; k < ctrlD.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        // The record's unit ID is matched against part 0 of
                                        // Colums_Zhi, last match winning.
                                        if (diaoyongID.Trim().ToUpper() == ctrlD.ComBoxDataTable.Rows[k][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                        {
                                            ctrlD.ReturnID = diaoyongID;
                                            ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString();
                                            ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[k];
                                            ctrlD.ComBoxItem_Index = k;

                                            if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                            {
                                                ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                            }
                                        }
                                    }
                                }
                                catch { }

                                try
                                {
                                    // With no match and an empty ShowText, the first unit is
                                    // selected.
                                    if (ctrlD.ShowText == "" && ctrlD.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlD.ReturnID = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString();

                                        ctrlD.ShowText = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();

                                        ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[0];
                                        ctrlD.ComBoxItem_Index = 0;

                                        if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                        {
                                            ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                        }

                                    }
                                }
                                catch { }

                                try
                                {
                                    // The rate is read from the selected unit row's
                                    // URate_ColumnName cell. If the conversion fails or no row is
                                    // selected, the previous value stays. If both unit controls
                                    // convert, the one later in D_CtrlList wins.
                                    _FUnitRate = Convert.ToDouble(ctrlD.Ctrl_SelectDataRow[URate_ColumnName]);
                                }
                                catch { }
                            }
                            else
                            {
                                // Raw record value for other control types.
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;

                            // The auxiliary list applies only to goods that IsBatchonType accepts.
                            case "Goods_Auxiliary_ComBox":
                            if (ctrlD.CtrlType.ToUpper() == "CheckBox".ToUpper() || ctrlD.CtrlType.ToUpper() == "ComBox".ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7492).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7312).ToUpper() || ctrlD.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(9680).ToUpper())
                            {
                                // When this returns false the control is left untouched for this
                                // call: no text, ID or selection is written, and no else branch
                                // resets it.
                                if (XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlD))
                                {
                                    if (ctrlD.ComBoxDataTable == null)
                                    {
                                        // Auxiliary entries are loaded for the goods ID in
                                        // SelectRow and cached like the other lookup tables.
                                        ctrlD.ComBoxDataTable = XH_Bill.User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());

                                        ctrlD.ComBox_Items = new string[1];
                                        if (ctrlD.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlD.ComBox_Items = new string[ctrlD.ComBoxDataTable.Rows.Count + 1];
                                        }

                                        for (int j = 0; j < ctrlD.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            ctrlD.ComBox_Items[j] = ctrlD.ComBoxDataTable.Rows[j][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();
                                        }
                                        ctrlD.ComBox_Items[ctrlD.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        String diaoyongID = "";

                                        diaoyongID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                        for (Int32 k = 0; k < ctrlD.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            // Same trimmed, case-insensitive ID match, with the
                                            // last matching row kept.
                                            if (diaoyongID.Trim().ToUpper() == ctrlD.ComBoxDataTable.Rows[k][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                ctrlD.ReturnID = diaoyongID;
                                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString();
                                                ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[k];
                                                ctrlD.ComBoxItem_Index = k;

                                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                                {
                                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                                }
                                            }
                                        }
                                    }
                                    catch { }

                                    try
                                    {
                                        // The first-row fallback applies only when ShowText is
                                        // still empty.
                                        if (ctrlD.ShowText == "" && ctrlD.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlD.ReturnID = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[0]].ToString();

                                            ctrlD.ShowText = ctrlD.ComBoxDataTable.Rows[0][ctrlD.Ctrl_DataRow["Colums_Zhi"].ToString().Split(',')[1]].ToString();

                                            ctrlD.Ctrl_SelectDataRow = ctrlD.ComBoxDataTable.Rows[0];
                                            ctrlD.ComBoxItem_Index = 0;

                                            if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                            {
                                                ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                            }
                                        }
                                    }
                                    catch { }

                                }
                            }
                            else
                            {
                                // Raw record value when the control type is not a lookup type.
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;

                            // Numeric columns are formatted through DecmailToString.
                            case "Number":
                            case "Quantity":
                            case "Price":
                            case "Money":
                            try
                            {
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();
                                // The value is trimmed before formatting. Any failure, whether
                                // reading the column or formatting it, shows the control's
                                // Defalut_Value instead.
                                ctrlD.ShowText = global::FentaRix.Global_Variables.FunctionSet.DecmailToString(ctrlD.ShowText.Trim());

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            catch
                            {
                                // Fallback text comes from the control's own configuration row.
                                ctrlD.ShowText = ctrlD.Ctrl_DataRow["Defalut_Value"].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            break;

                            // Integer uses the same formatting, but without a local try: a missing
                            // column or bad value goes to the outer handler and stops the
                            // remaining controls.
                            case "Integer":
                            ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();
                            ctrlD.ShowText = global::FentaRix.Global_Variables.FunctionSet.DecmailToString(ctrlD.ShowText.Trim());

                            if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                            {
                                ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                            }
                            break;

                            // Shows the stored number when it can be read.
                            case "Auto_Number":
                            try
                            {
                                ctrlD.ShowText = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                            catch
                            {
                                // When the column cannot be read, the literal "<自动>" is shown in
                                // its place.
                                ctrlD.ShowText = "<自动>";

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                                break;

                            // All other column types, including the two date types, come through
                            // here.
                            default:
                            try
                            {
                                // The return value is ignored; only the changes this call makes to
                                // ctrlD through ref matter here.
                                XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlD);

                                if (ctrlD.ColumnType.ToString().Trim() == "Apply_DateTime" || ctrlD.ColumnType.ToString().Trim() == "Custom_DateTime")
                                {
                                    // An empty date leaves the control's current text unchanged.
                                    if (dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString() != "")
                                    {
                                        // Convert.ToDateTime parses the text with the current
                                        // culture, and the result is shown as four-digit year,
                                        // month and day joined by dashes.
                                        ctrlD.ShowText = Convert.ToDateTime(dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                        if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                        {
                                            ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                        }
                                    }
                                    // This break leaves the switch, so the column-type formatting
                                    // below is skipped for dates.
                                    break;
                                }

                                String sqlcolumn = ctrlD.Ctrl_DataRow["Col_Name_Show"].ToString();

                                // This comparison is exact and case-sensitive, unlike the
                                // upper-cased CtrlType checks in the other cases. A CheckBox shows
                                // its Col_Name value rather than Col_Name_Show.
                                if (ctrlD.CtrlType == "CheckBox")
                                {
                                    sqlcolumn = ctrlD.Ctrl_DataRow["Col_Name"].ToString();
                                }

                                // The column's .NET type name picks the formatting. A missing
                                // column throws and leads to Defalut_Value.
                                String  TypeColum = dataRow_Result.Table.Columns[sqlcolumn].DataType.Name;

                                // Only Decimal, Double, Single and Int32 go through
                                // DecmailToString. Other types, for example Int64, are shown with
                                // a plain ToString.
                                if (TypeColum == "Decimal" || TypeColum == "Double" || TypeColum == "Single" || TypeColum == "Int32")
                                {
                                    ctrlD.ShowText = global::FentaRix.Global_Variables.FunctionSet.DecmailToString(dataRow_Result[sqlcolumn].ToString());
                                    if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                    {
                                        ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                    }
                                }
                                else
                                {

                                    ctrlD.ShowText = dataRow_Result[sqlcolumn].ToString();
                                    if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                    {
                                        ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                    }
                                }

                                // ComBox and CheckBox controls also take their ID from Col_Name; a
                                // failure here keeps the text already set.
                                if (ctrlD.CtrlType == "ComBox" || ctrlD.CtrlType == "CheckBox")
                                {
                                    try
                                    {
                                        ctrlD.ReturnID = dataRow_Result[ctrlD.Ctrl_DataRow["Col_Name"].ToString()].ToString();
                                    }
                                    catch { }
                                }
                            }
                            catch
                            {
                                // Any failure in this branch shows the control's configured
                                // default.
                                ctrlD.ShowText = ctrlD.Ctrl_DataRow["Defalut_Value"].ToString();

                                if (((EditText)ctrlD.CtrlName).Text != ctrlD.ShowText)
                                {
                                    ((EditText)ctrlD.CtrlName).Text = ctrlD.ShowText;
                                }
                            }
                                break;

						}
					}



                    try
                    {
                        // The image is loaded only when a handler exists, detail images are
                        // switched on and fast-barcode mode is off.
                        if (billCheckHandler != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                        {
                            // The handler fills Image_D_Ctrl_Bmp by ref for the goods in
                            // SelectRow. Image errors are swallowed and never stop the after-hook.
                            billCheckHandler.Detail_Image_Select(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);

                            // A null bitmap leaves the view showing whatever image it had before.
                            if (Image_D_Ctrl_Bmp != null)
                            {
                                // The bitmap is zoomed to 100 by 100 before it is placed in the
                                // view.
                                Bitmap bmpCheckImage = global::FentaRix.Global_Variables.FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                Image_ImageView.SetImageBitmap(bmpCheckImage);
                            }

                        }
                    }
                    catch { }

                    // The hook runs only after every control has been filled, and it gets the
                    // record by ref.
                    if (billCheckHandler != null)
                    {
                        billCheckHandler.Change_Fill_D_Ctrl_After(this, ref dataRow_Result);
                    }
                    
                }
			}
			catch (Exception error)
			{
                // Reports any error that was not handled inside the cases, with text taken from
                // stored strings and BillName appended.
                global::FentaRix.Global_Variables.FunctionSet.MessgeError(this, error, "", ResourceStrings.ReadStoredString(18172), String.Concat(ResourceStrings.ReadStoredString(14718), BillName), true);
			}

		}

	}
}
