/*
 * Turns the current values of the detail controls marked as filters into a DataTable.Select
 * expression and returns one matching row. FindGoodsList searches D_DataTable, optionally narrowed
 * to a given PDA_OldRowIndex. FindGoodsList_Old searches D_DataTable_Source, lets
 * User_ChangeClass.Check_Is_SourceGoods_Filer drop individual fields, and among several matches
 * prefers a row whose Bal_CheckQty is still above its quantity column. In both methods, the
 * finished clause is handed by ref to User_ChangeClass.Bill_FindGoodsList_Filter, which may
 * rewrite it before Select runs. Any exception is reported through FunctionSet.MessgeError and
 * ends in a null result.
 */
namespace XH_Bill
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Data;
    using Android.App;
    using Android.Widget;
    using static FentaRix.Global_Variables;
    using static FentaRix.Struct_Class;
    using XH_Bill;

    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Returns the first D_DataTable row that meets every filter control's condition, or null
        /// when nothing matches, the final clause is empty or an exception is thrown. Passing ""
        /// for PDA_OldRowIndex adds no row-index condition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual DataRow FindGoodsList(string PDA_OldRowIndex = "")
        {
            try
            {
                // The first condition is assigned as it stands and each later one is prefixed with
                // " AND ", so the clause never begins with a connector.
                string DefaultValueClause = "";
                for (int i = 0; i < this.D_CtrlList.Count; i++)
                {
                    CtrlMessage CtrlMessage_Item = this.D_CtrlList[i];
                    // Only controls whose IsFilter cell converts to true add a condition; a value
                    // Convert.ToBoolean cannot convert throws and lands in the catch below.
                    if (Convert.ToBoolean(CtrlMessage_Item.Ctrl_DataRow["IsFilter"]))
                    {
                        string CtrlValue = CtrlMessage_Item.ShowText.Trim();
                        string DefaultValue = CtrlMessage_Item.Ctrl_DataRow["DefaultValue"].ToString();
                        // Popup and help controls are matched on their stored ReturnID rather than
                        // the text on screen. Type names are compared case-insensitively by
                        // upper-casing both sides.
                        if (CtrlMessage_Item.CtrlType.ToUpper() == ("XPopupText").ToUpper() || CtrlMessage_Item.CtrlType.ToUpper() == ("XHelp").ToUpper()) { CtrlValue = CtrlMessage_Item.ReturnID.Trim(); }
                        // For String and Char fields, a value is matched exactly. A blank value
                        // becomes either a default-or-null test or a plain null test, depending on
                        // DefaultValue.
                        if (CtrlMessage_Item.DataType.ToUpper() == ("String").ToUpper() || CtrlMessage_Item.DataType.ToUpper() == ("Char").ToUpper())
                        {
                            if (CtrlValue == null || CtrlValue.Trim() == "")
                            {
                                bool isNumber = false;
                                // A numeric default is written unquoted. Example: Field Lot with
                                // DefaultValue "0" and a blank control gives "(Lot = 0 OR Lot is
                                // NULL)"; with an empty or non-numeric default it gives "Lot is
                                // NULL".
                                if (DefaultValue != "" && FunctionSet.IsNumberic(DefaultValue)) { isNumber = true; }
                                if (isNumber)
                                {
                                    if (DefaultValueClause == "")
                                    {
                                        DefaultValueClause = "(" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = " + DefaultValue + " OR " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL)";
                                    }
                                    else
                                    {
                                        DefaultValueClause += " AND (" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = " + DefaultValue + " OR " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL)";
                                    }
                                }
                                else
                                {
                                    if (DefaultValueClause == "")
                                    {
                                        DefaultValueClause = CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                    }
                                    else
                                    {
                                        DefaultValueClause += " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                    }
                                }
                            }
                            else
                            {
                                if (DefaultValueClause == ""){
                                    // The value is inserted as a quoted string literal.
                                    DefaultValueClause = CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                                }
                                else{
                                    DefaultValueClause += " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                                }
                            }
                        }
                        else if (CtrlMessage_Item.DataType.ToUpper() == ("DefaultValue").ToUpper() && this.D_DataTable.Columns[CtrlMessage_Item.Ctrl_DataRow["Field"].ToString()].DataType.ToString() == ("System.String"))
                        {
                            // A DataType of "DefaultValue" on a string column matches by prefix. A
                            // value "AB" gives "Field like 'AB%'", and a blank value gives "Field
                            // is NULL".
                            if (DefaultValueClause == "")
                            {
                                if (CtrlValue == null || CtrlValue.Trim() == "")
                                {
                                    DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                }
                                else
                                {
                                    DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " like '" + CtrlValue + "%'";
                                }
                            }
                            else if (CtrlValue == null || CtrlValue.Trim() == "")
                            {
                                DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                            }
                            else
                            {
                                DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " like '" + CtrlValue + "%'";
                            }
                        }
                        else if (DefaultValueClause == "")
                        {
                            // The value is quoted as a literal; Select converts it to the
                            // column's type for the comparison.
                            DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                        }
                        else
                        {
                            // All remaining types take exact equality even when the value is
                            // blank, so a blank control yields "Field = ''" here, not an is NULL
                            // test.
                            DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                        }
                    }
                }
                // The index is appended unquoted and exactly as passed. For example, "5" adds
                // "PDA_OldRowIndex=5" to whatever the controls produced.
                if (PDA_OldRowIndex != "")
                {
                    if (DefaultValueClause == "") { DefaultValueClause = "PDA_OldRowIndex=" + PDA_OldRowIndex; }
                    else { DefaultValueClause += " AND PDA_OldRowIndex=" + PDA_OldRowIndex; }
                }
                // The hook receives the clause by ref and can extend, replace or clear it. It also
                // gets the barcode checkbox state and the goods-number control. The sixth argument
                // is false here and true in FindGoodsList_Old.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref DefaultValueClause, true, this.Source_BillName, false, this.Check_Barcode.Checked,this.Ctrl_D_GoodsNumber);
                // Select with an empty expression would return every row. This check makes an
                // empty filter give null rather than an arbitrary first row.
                if (DefaultValueClause != "")
                {
                    // When several rows match, only the first one Select returns is used; the rest
                    // are ignored.
                    DataRow[] FindRow_DataRow = this.D_DataTable.Select(DefaultValueClause);
                    if (FindRow_DataRow.Length > 0) { return FindRow_DataRow[0]; }
                }
                return null;
            }
            catch (Exception EX)
            {
                // The failure is reported together with the bill name, and null is returned, so
                // callers see a failed search the same way as no match.
                FunctionSet.MessgeError( this, EX, "", "查找目标单身出现错误：", "单头:" + this.BillName, true);
                return null;
            }
        }

        /// <summary>
        /// Builds its clause the same way as FindGoodsList but searches D_DataTable_Source, takes
        /// no row-index argument, and can skip fields through a per-field check. When several rows
        /// match, it picks among them by remaining balance instead of taking the first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual DataRow FindGoodsList_Old()
        {
            try
            {
                string DefaultValueClause = "";
                for (int i = 0; i < this.D_CtrlList.Count; i++)
                {
                    CtrlMessage CtrlMessage_Item = this.D_CtrlList[i];
                    if (Convert.ToBoolean(CtrlMessage_Item.Ctrl_DataRow["IsFilter"]))
                    {
                        // The value is not trimmed here, unlike in FindGoodsList. Surrounding
                        // spaces therefore stay inside the quoted literal and can prevent an exact
                        // match.
                        string CtrlValue = CtrlMessage_Item.ShowText;
                        string DefaultValue = CtrlMessage_Item.Ctrl_DataRow["DefaultValue"].ToString();
                        if (CtrlMessage_Item.CtrlType.ToUpper() == ("XPopupText").ToUpper() || CtrlMessage_Item.CtrlType.ToUpper() == ("XHelp").ToUpper())
                        {
                            CtrlValue = CtrlMessage_Item.ReturnID;
                        }
                        // A false result leaves this control out of the clause entirely, whatever
                        // its value. A true result falls through to the same type-based conditions
                        // as in FindGoodsList.
                        if (User_ChangeClass.Check_Is_SourceGoods_Filer(this, this.BillName, this.Source_BillName, CtrlMessage_Item.Ctrl_DataRow["Field"].ToString(), CtrlValue))
                        {
                            if (CtrlMessage_Item.DataType.ToUpper() == ("String").ToUpper() || CtrlMessage_Item.DataType.ToUpper() == ("Char").ToUpper())
                            {
                                if (CtrlValue == null || CtrlValue.Trim() == "")
                                {
                                    bool isNumber = false;
                                    if (DefaultValue != "" && FunctionSet.IsNumberic(DefaultValue)) { isNumber = true; }
                                    if (isNumber)
                                    {
                                        if (DefaultValueClause == "")
                                        {
                                            DefaultValueClause = "(" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = " + DefaultValue + " OR " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL)";
                                        }
                                        else
                                        {
                                            DefaultValueClause += " AND (" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = " + DefaultValue + " OR " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL)";
                                        }
                                    }
                                    else
                                    {
                                        if (DefaultValueClause == "")
                                        {
                                            DefaultValueClause = CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                        }
                                        else
                                        {
                                            DefaultValueClause += " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                        }
                                    }
                                }
                                else
                                {
                                    if (DefaultValueClause == ""){
                                        DefaultValueClause = CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                                    }else{
                                        DefaultValueClause += " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                                    }
                                }
                            }
                            else if (CtrlMessage_Item.DataType.ToUpper() == ("DefaultValue").ToUpper() && this.D_DataTable.Columns[CtrlMessage_Item.Ctrl_DataRow["Field"].ToString()].DataType.ToString() == ("System.String"))
                            {
                                if (DefaultValueClause == "")
                                {
                                    if (CtrlValue == null || CtrlValue.Trim() == "")
                                    {
                                        DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                    }
                                    else
                                    {
                                        DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " like '" + CtrlValue + "%'";
                                    }
                                }
                                else if (CtrlValue == null || CtrlValue.Trim() == "")
                                {
                                    DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " is NULL";
                                }
                                else
                                {
                                    DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " like '" + CtrlValue + "%'";
                                }
                            }
                            else if (DefaultValueClause == "")
                            {
                                DefaultValueClause = "" + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                            }
                            else
                            {
                                DefaultValueClause = DefaultValueClause + " AND " + CtrlMessage_Item.Ctrl_DataRow["Field"].ToString() + " = '" + CtrlValue + "'";
                            }
                        }
                    }
                }
                // The sixth argument is true here, which lets the shared hook tell a source search
                // apart from a target search.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref DefaultValueClause, true, this.Source_BillName, true, this.Check_Barcode.Checked,this.Ctrl_D_GoodsNumber);
                if (DefaultValueClause != "")
                {
                    DataRow[] FindRow_DataRow = this.D_DataTable_Source.Select(DefaultValueClause);
                    // With several matches, the first row whose Bal_CheckQty exceeds the value in
                    // the D_Qty_ColumnName column wins. Example: rows (Bal 10, qty 10) and (Bal 5,
                    // qty 2) give the second row. If no row has such headroom, the last match is
                    // returned.
                    if (FindRow_DataRow.Length > 1)
                    {
                        for (int r_i = 0; r_i < FindRow_DataRow.Length; r_i++)
                        {
                            if (Convert.ToDouble(FindRow_DataRow[r_i]["Bal_CheckQty"]) > Convert.ToDouble(FindRow_DataRow[r_i][this.D_Qty_ColumnName]))
                            {
                                return FindRow_DataRow[r_i];
                            }
                        }
                        return FindRow_DataRow[FindRow_DataRow.Length - 1];
                    }
                    // A single match is returned directly, without the balance comparison.
                    if (FindRow_DataRow.Length > 0) { return FindRow_DataRow[0]; }
                }
                return null;
            }
            catch (Exception EX)
            {
                // The failure is reported the same way as in FindGoodsList, with its own message
                // text, and null is returned.
                FunctionSet.MessgeError( this, EX, "", "查找源单身出现错误：", "单头:" + this.BillName, true);
                return null;
            }
        }
    }
}
