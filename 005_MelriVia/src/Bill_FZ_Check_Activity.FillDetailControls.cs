/*
 * Refills the detail-line input controls of a bill-check screen from one detail DataRow. It walks
 * D_CtrlList and handles each control by its ColumnType: lookup-style controls load a lookup table
 * once and cache it on the control, then match the row's id against it or fall back to the first
 * lookup row; unit controls also set _FUnitRate; sum, photo, date and plain text controls are
 * formatted straight from the row. After the loop it may load and show a goods image through
 * checkHandler, then calls checkHandler's after-fill hook. SelectRow must be set, because it gates
 * the whole fill and supplies the goods id used by the unit lookups.
 */
using System;
using System.Data;

using Android.Text;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Android.Graphics;
using Android.Widget;
using Android.Speech;
using Android.Text.Method;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;

//引用当地类库
using FentaRix;
using static FentaRix.Global_Variables;

using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {

        //用于UI表单重新赋值
        private void FillDetailControls(System.Data.DataRow e)
        {
            // Any exception that the inner handlers do not catch ends the whole refill at that
            // control. It is reported once in the catch at the bottom, and every later control
            // keeps its old text.
            try
            {
                //以下用于重新绑定控件的值
                _FUnitRate = 1.0;
                // _FUnitRate has just been reset to 1.0, so each fill starts from a neutral rate.
                // Nothing below runs when SelectRow is null, even though the values themselves are
                // read from e.
                if (SelectRow != null)
                {
                    // Every branch ends with continue, so each control is handled by exactly one
                    // branch. If several single-unit controls exist, the last one in list order
                    // sets _FUnitRate.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // Local alias for the current control's descriptor. All reads and writes
                        // below go through it.
                        Struct_Class.CtrlMessage CtrlMessage = this.D_CtrlList[i];
                        // List-backed controls. The single '|' evaluates every comparison, and any
                        // one match enters the branch.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "ComBoxString" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "ComBoxInt" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "SpinnerString" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "DropDownString" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "CompleteInt")
                        {
                            // The lookup table is loaded only when none is cached. Later calls
                            // reuse it, so the list reflects the data seen at the first fill.
                            if (CtrlMessage.ComBoxDataTable == null)
                            {
                                // Builds the lookup SQL from the control's BindingUrl and the
                                // current bill, both control lists and SelectRow. The next line
                                // runs it into a DataTable.
                                string sqlstr = User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref CtrlMessage, CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString(), false, this.SelectRow);
                                CtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, sqlstr, null, true);
                                // When the user has store jurisdictions, the lookup rows are
                                // narrowed to those stores before the item list is built.
                                if (CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    // Collects the jurisdiction values as a quoted,
                                    // comma-separated list for an IN filter.
                                    string storeJuris = "";
                                    for (int i1 = 0; i1 < CommonVariable.Store_Jurisdiction.Count; i1++)
                                    {
                                        if (i1 == 0)
                                        {
                                            // Embedded single quotes are doubled to escape them in
                                            // the RowFilter expression. For example, O'B becomes
                                            // 'O''B'.
                                            storeJuris = "'" + CommonVariable.Store_Jurisdiction[i1].ToString().Replace("'", "''") + "'";
                                        }
                                        else
                                        {
                                            // Every later value is appended with a leading comma.
                                            // For values A and B the result is 'A','B'.
                                            storeJuris = storeJuris + ",'" + CommonVariable.Store_Jurisdiction[i1].ToString().Replace("'", "''") + "'";
                                        }
                                    }
                                    // BindingUrl is read as "idColumn,displayColumn". The filter
                                    // applies to the second (display) column, so BindingUrl "X,Y"
                                    // with values A and B gives the filter Y in ('A','B').
                                    CtrlMessage.ComBoxDataTable.DefaultView.RowFilter = "" + CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString() + " in (" + storeJuris + ")";
                                    // ToTable copies only the rows that pass the filter. All later
                                    // row indexes, including ComBoxItem_Index, refer to this
                                    // filtered table.
                                    CtrlMessage.ComBoxDataTable = CtrlMessage.ComBoxDataTable.DefaultView.ToTable();
                                }
                                // Default for an empty table: a single blank item.
                                CtrlMessage.ComBox_Items = new string[] { "" };
                                if (CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // One slot per row plus a trailing blank. With 3 rows the
                                    // array has 4 entries.
                                    CtrlMessage.ComBox_Items = new string[CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int j = 0; j < CtrlMessage.ComBoxDataTable.Rows.Count; j++)
                                {
                                    // Item text comes from the display column, which is the second
                                    // part of BindingUrl.
                                    CtrlMessage.ComBox_Items[j] = CtrlMessage.ComBoxDataTable.Rows[j][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                // Writes the trailing blank at index Rows.Count. With 0 rows this
                                // is index 0 of the one-element default array.
                                CtrlMessage.ComBox_Items[CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                            }
                            // Matching step. Exceptions such as a missing column in e are
                            // swallowed, which leaves the fallback below to pick a value.
                            try
                            {
                                string str11 = "";
                                //匹配id
                                str11 = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                // Compares e's id value with each row's id column (first part of
                                // BindingUrl), trimmed and case-insensitive, so "ab " matches
                                // "AB". There is no break, so if several rows match, the last one
                                // wins.
                                for (int k = 0; k < CtrlMessage.ComBoxDataTable.Rows.Count; k++)
                                {
                                    if (str11.Trim().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[k][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                    {
                                        // ReturnID takes e's value from the column named by
                                        // DisPlayName. ShowText takes e's value from the column
                                        // named by ReturnID, so the shown text comes from the
                                        // detail row, not from the lookup table.
                                        CtrlMessage.ReturnID = str11;
                                        CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString();
                                        CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[k];
                                        CtrlMessage.ComBoxItem_Index = k;
                                        // The text is assigned only when it differs, so an
                                        // unchanged value does not fire the EditText's text-change
                                        // listeners again.
                                        if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                        {
                                            ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                        }
                                    }
                                }
                            }
                            catch { }
                            //.............................................................返回.............................................................
                            try
                            {
                                // Fallback: if nothing set ShowText and the lookup has rows, the
                                // first lookup row becomes the selection.
                                if (CtrlMessage.ShowText == "" && CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // Row 0's id column becomes ReturnID and its display column
                                    // becomes ShowText, the reverse of the matched case, which
                                    // took both values from e.
                                    CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString();
                                    CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                    CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[0];
                                    CtrlMessage.ComBoxItem_Index = 0;
                                    if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                    {
                                        ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                    }
                                }
                            }
                            catch { }
                            // Skips the remaining type checks for this control.
                            continue;
                        }
                        // Auto-complete controls. They load the same kind of lookup as above, but
                        // without the store-jurisdiction filter.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "AutoCompleteString" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "AutoCompleteInt")
                        {
                            // Everything inside this block, including the first match and the
                            // fallback, runs only on the call that loads the lookup table.
                            if (CtrlMessage.ComBoxDataTable == null)
                            {
                                // The query is built and executed in one step. Its result is
                                // cached on the control just like the list types above.
                                CtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref CtrlMessage, CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString(), false, this.SelectRow), null, true);
                                CtrlMessage.ComBox_Items = new string[] { "" };
                                if (CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    CtrlMessage.ComBox_Items = new string[CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int j = 0; j < CtrlMessage.ComBoxDataTable.Rows.Count; j++)
                                {
                                    CtrlMessage.ComBox_Items[j] = CtrlMessage.ComBoxDataTable.Rows[j][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                CtrlMessage.ComBox_Items[CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                // Initial match against e, the same as in the list branch.
                                try
                                {
                                    string str11 = "";
                                    //匹配id
                                    str11 = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                    for (int k = 0; k < CtrlMessage.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        if (str11.Trim().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[k][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                        {
                                            CtrlMessage.ReturnID = str11;
                                            CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString();
                                            CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[k];
                                            CtrlMessage.ComBoxItem_Index = k;
                                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                            {
                                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                            }
                                        }
                                    }
                                }
                                catch { }
                                //.............................................................返回.............................................................
                                try
                                {
                                    // Initial fallback to the first lookup row when nothing
                                    // matched.
                                    if (CtrlMessage.ShowText == "" && CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString();
                                        CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                        CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[0];
                                        CtrlMessage.ComBoxItem_Index = 0;
                                        if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                        {
                                            ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                            // Runs on every call, whether the table was just loaded or cached. The
                            // value_member flag decides between re-matching by id and the
                            // first-row fallback.
                            try
                            {
                                // If value_member is DBNull or not boolean, Convert.ToBoolean
                                // throws. The outer catch then swallows it, and the control is
                                // left as the steps above set it.
                                if (Convert.ToBoolean(CtrlMessage.Ctrl_DataRow["value_member"]) == true)
                                {
                                    string str11 = "";
                                    //匹配id
                                    str11 = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                    // Re-match by id on every fill, so a cached lookup still
                                    // follows the current row's id.
                                    for (int k = 0; k < CtrlMessage.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        if (str11.Trim().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[k][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                        {
                                            CtrlMessage.ReturnID = str11;
                                            CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString();
                                            CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[k];
                                            CtrlMessage.ComBoxItem_Index = k;
                                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                            {
                                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //.............................................................返回.............................................................
                                    try
                                    {
                                        // When value_member is false, the control is only filled
                                        // from row 0 while ShowText is still empty. A value chosen
                                        // earlier is kept.
                                        if (CtrlMessage.ShowText == "" && CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString();
                                            CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                            CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[0];
                                            CtrlMessage.ComBoxItem_Index = 0;
                                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                            {
                                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                            continue;
                        }
                        // Single (base) unit controls. Their lookup is the list of units for the
                        // goods on the selected line.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "ComGoodsSingleUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "SpinnerGoodsSingleUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "CompleteGoodsSingleUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "DropDownGoodsSingleUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "AutomatchGoodsSingleUnit")
                        {
                            if (CtrlMessage.ComBoxDataTable == null)
                            {
                                // The goods id comes from SelectRow through D_GoodsID_ColumnName,
                                // not from e. The table is cached, so it stays tied to the goods
                                // present when it was first loaded.
                                CtrlMessage.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, this.BillName, this.SelectRow, this.SelectRow[this.D_GoodsID_ColumnName].ToString());
                                CtrlMessage.ComBox_Items = new string[] { "" };
                                if (CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    CtrlMessage.ComBox_Items = new string[CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int j = 0; j < CtrlMessage.ComBoxDataTable.Rows.Count; j++)
                                {
                                    CtrlMessage.ComBox_Items[j] = CtrlMessage.ComBoxDataTable.Rows[j][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                CtrlMessage.ComBox_Items[CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                            }
                            try
                            {
                                string str11 = "";
                                //匹配id
                                str11 = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                // Matches e's unit id against the id column of the unit list, the
                                // same way as the list controls.
                                for (int k = 0; k < CtrlMessage.ComBoxDataTable.Rows.Count; k++)
                                {
                                    if (str11.Trim().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[k][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                    {
                                        CtrlMessage.ReturnID = str11;
                                        CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString();
                                        //当前选择明细数据
                                        CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[k];
                                        CtrlMessage.ComBoxItem_Index = k;
                                        if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                        {
                                            ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                        }
                                    }
                                }
                            }
                            catch { }
                            //.............................................................返回.............................................................
                            try
                            {
                                // Falls back to the first unit when no id matched and ShowText is
                                // still empty.
                                if (CtrlMessage.ShowText == "" && CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                {
                                    CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString();
                                    CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                    //当前选择明细数据
                                    CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[0];
                                    CtrlMessage.ComBoxItem_Index = 0;
                                    if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                    {
                                        ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                    }
                                }
                            }
                            catch { }
                            //..............百分比.................................
                            try
                            {
                                // The chosen unit row's rate column becomes _FUnitRate. For
                                // example, a rate of 12 gives 12.0. If Ctrl_SelectDataRow is null
                                // or lacks URate_ColumnName, the conversion fails and the rate
                                // stays 1.0 or the value a previous unit control set.
                                _FUnitRate = Convert.ToDouble(CtrlMessage.Ctrl_SelectDataRow[this.URate_ColumnName]);
                            }
                            catch { }
                            continue;
                        }
                        // Auxiliary unit controls. They are filled only for goods that
                        // IsBatchonType accepts.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "ComGoodsAuxiliaryUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "SpinnerGoodsAuxiliaryUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "CompleteGoodsAuxiliaryUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "DropDownGoodsAuxiliaryUnit" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "AutomatchGoodsAuxiliaryUnit")
                        {
                            // IsBatchonType gets CtrlMessage by ref, so it may change the
                            // descriptor before the fill. When it returns false, the control is
                            // skipped and keeps its current text.
                            if (User_ChangeClass.IsBatchonType(this, this.BillName, this.SelectRow, this.SelectRow[this.D_GoodsID_ColumnName].ToString(), ref CtrlMessage))
                            {
                                if (CtrlMessage.ComBoxDataTable == null)
                                {
                                    // The auxiliary unit list is keyed by the same goods id from
                                    // SelectRow and cached like the other lookups.
                                    CtrlMessage.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, this.BillName, this.SelectRow, this.SelectRow[this.D_GoodsID_ColumnName].ToString());
                                    CtrlMessage.ComBox_Items = new string[] { "" };
                                    if (CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        CtrlMessage.ComBox_Items = new string[CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < CtrlMessage.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        CtrlMessage.ComBox_Items[j] = CtrlMessage.ComBoxDataTable.Rows[j][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    CtrlMessage.ComBox_Items[CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                }
                                try
                                {
                                    string str11 = "";
                                    //匹配id
                                    str11 = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                    // Matches e's id against the id column of the auxiliary list.
                                    // With no break, the last match wins.
                                    for (int k = 0; k < CtrlMessage.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        if (str11.Trim().ToUpper() == CtrlMessage.ComBoxDataTable.Rows[k][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                        {
                                            CtrlMessage.ReturnID = str11;
                                            CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString();
                                            //当前选择明细数据
                                            CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[k];
                                            CtrlMessage.ComBoxItem_Index = k;
                                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                            {
                                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                            }
                                        }
                                    }
                                }
                                catch { }
                                //.............................................................返回.............................................................
                                try
                                {
                                    // First-row fallback, used only when nothing set ShowText.
                                    if (CtrlMessage.ShowText == "" && CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        CtrlMessage.ReturnID = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[0].ToString()].ToString();
                                        CtrlMessage.ShowText = CtrlMessage.ComBoxDataTable.Rows[0][CtrlMessage.Ctrl_DataRow["BindingUrl"].ToString().Split(',')[1].ToString()].ToString();
                                        //当前选择明细数据
                                        CtrlMessage.Ctrl_SelectDataRow = CtrlMessage.ComBoxDataTable.Rows[0];
                                        CtrlMessage.ComBoxItem_Index = 0;
                                        if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                        {
                                            ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                        }
                                    }
                                }
                                catch { }
                            }
                            // Also reached when IsBatchonType returned false.
                            continue;
                        }
                        // Total fields: the row value is normalised through DecmailToString.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "TextSumTotalBox")
                        {
                            try
                            {
                                CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                // DecmailToString formats the trimmed numeric text before it is
                                // shown.
                                CtrlMessage.ShowText = FunctionSet.DecmailToString(CtrlMessage.ShowText.Trim());
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            catch
                            {
                                // If the column is missing or formatting throws, the configured
                                // default TxtBoxValue is shown instead.
                                CtrlMessage.ShowText = CtrlMessage.Ctrl_DataRow["TxtBoxValue"].ToString();
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            continue;
                        }
                        // Unlike the total box, this branch has no local try. A missing column or
                        // formatting error goes to the outer handler and stops the refill of every
                        // later control, the image and the after-fill hook.
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "TextSumDecimalBox")
                        {
                            CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                            CtrlMessage.ShowText = FunctionSet.DecmailToString(CtrlMessage.ShowText.Trim());
                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                            {
                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                            }
                            continue;
                        }
                        //验单签名控件
                        if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "TakePhotoDialog")
                        {
                            // The photo or signature field shows the row's raw value, with
                            // TxtBoxValue as the fallback on error.
                            try
                            {
                                CtrlMessage.ShowText = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            catch
                            {
                                CtrlMessage.ShowText = CtrlMessage.Ctrl_DataRow["TxtBoxValue"].ToString();
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            continue;
                        }

                        // Default path for every other column type, including dates and plain
                        // text. Any failure here falls back to TxtBoxValue.
                        try
                        {
                            // The return value is ignored. The call is made only for what it may
                            // do to CtrlMessage through ref, and it runs before the date and text
                            // handling.
                            User_ChangeClass.IsBatchonType(this, this.BillName, this.SelectRow, this.SelectRow[this.D_GoodsID_ColumnName].ToString(), ref CtrlMessage);
                            // Both date types are shown as yyyy-MM-dd, so any time part is
                            // dropped.
                            if (this.D_CtrlList[i].ColumnType.ToString().Trim() == "TextDateBox" | this.D_CtrlList[i].ColumnType.ToString().Trim() == "TextDateTimeBox")
                            {
                                // An empty date leaves the control's current text unchanged. An
                                // unparsable one throws into the catch and shows TxtBoxValue.
                                if (e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString() != "")
                                {
                                    CtrlMessage.ShowText = Convert.ToDateTime(e[CtrlMessage.Ctrl_DataRow["ReturnID"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                    if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                    {
                                        ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                    }
                                }
                                // Skips the generic text handling below. The continue sits inside
                                // the try and applies to the for loop.
                                continue;
                            }
                            // The column named by ReturnID is read by default. For CtrlType
                            // CompleteInt, the DisPlayName column is used instead.
                            string ColumnName = CtrlMessage.Ctrl_DataRow["ReturnID"].ToString();
                            if (CtrlMessage.CtrlType == "CompleteInt")
                            {
                                ColumnName = CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString();
                            }
                            // If e's table has no such column, the name lookup returns null, and
                            // reading DataType throws into the catch, which shows TxtBoxValue.
                            string ColumnTypeName = e.Table.Columns[ColumnName].DataType.Name;
                            // Decimal, string, date-time and double columns go through
                            // DecmailToString. Other types, such as integers, are shown as plain
                            // ToString text.
                            if (ColumnTypeName == "Decimal" || ColumnTypeName == "String" || ColumnTypeName == "DateTime" || ColumnTypeName == "Double")
                            {
                                CtrlMessage.ShowText = FunctionSet.DecmailToString(e[ColumnName].ToString());
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            else
                            {
                                CtrlMessage.ShowText = e[ColumnName].ToString();
                                if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                                {
                                    ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                                }
                            }
                            // Combo controls that reach this path also record the id column from e
                            // as ReturnID. A failure here is ignored, and the text already shown
                            // stays.
                            if (CtrlMessage.CtrlType == "ComBoxInt" | CtrlMessage.CtrlType == "ComBoxString")
                            {
                                try
                                {
                                    CtrlMessage.ReturnID = e[CtrlMessage.Ctrl_DataRow["DisPlayName"].ToString()].ToString();
                                }
                                catch { }
                            }
                        }
                        catch
                        {
                            // Fallback for any failure in the default path: show the configured
                            // default value.
                            CtrlMessage.ShowText = CtrlMessage.Ctrl_DataRow["TxtBoxValue"].ToString();
                            if (((EditText)CtrlMessage.CtrlName).Text != CtrlMessage.ShowText)
                            {
                                ((EditText)CtrlMessage.CtrlName).Text = CtrlMessage.ShowText;
                            }
                        }
                    }
                    // Image errors are swallowed, so the after-fill hook below still runs.
                    try
                    {
                        //获取所选单据和所选货品编号,查询图片,图片不为空，显示
                        if (checkHandler != null && IsDCtrl_ShowImage == true && Is_FastBarcode == false)
                        {
                            // The handler fills Image_D_Ctrl_Bmp through ref, using the bill name,
                            // the goods id from SelectRow and SelectRow itself.
                            checkHandler.Detail_Image_Select(this, this.BillName, SelectRow[this.D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                            // A null bitmap means there is no image to show, and the ImageView
                            // keeps what it showed before.
                            if (Image_D_Ctrl_Bmp != null)
                            {
                                // The bitmap is scaled to 100 by 100 before it is shown.
                                Bitmap zoomPic = FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                this.Image_ImageView.SetImageBitmap(zoomPic);
                            }
                        }
                    }
                    catch { }
                    //控件赋值后
                    if (checkHandler != null)
                    {
                        // Runs after every control and the image are set, and receives e by ref.
                        // It is skipped when an exception reached the outer catch.
                        checkHandler.Change_Fill_D_Ctrl_After(this, ref e);
                    }
                }
            }
            catch (Exception eMessage)
            {
                // Reports the exception once, with the bill name as context. Controls filled
                // before the failure keep their new values.
                FunctionSet.MessgeError(this, eMessage, "", "重新赋值错误!", "验单业务下," + this.BillName + "");

            }
        }
    }
}
