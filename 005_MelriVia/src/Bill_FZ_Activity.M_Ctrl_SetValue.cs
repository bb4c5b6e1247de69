/*
 * Pushes a selection made in one bill control into the controls that depend on it. M_Ctrl_SetValue
 * takes the changed control and the candidate list, finds every control whose ColumnName equals
 * the changed control's Effect_F_ColumnName, and refills it by CtrlType: combo boxes reload and
 * filter their item table and pick the matching row, autocomplete fields query for one matching
 * row, labels copy a column value, and text boxes copy a date. Whenever a combo or autocomplete
 * control ends up with a selected row, the method calls itself on that control with the same list,
 * so changes cascade down a chain of dependent controls. Btn_Select_After is an empty virtual hook
 * that derived bill activities can override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Database.Sqlite;
using Android.Database;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using System.Data;
using XH_Bill;
using Android.Support.V4.App;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// 所有单据管理基类
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 选择控件变动的填值方法
        /// </summary>
        /// <param name="_Ctrl">变动控件</param>
        /// <param name="SelCtrlList">受影响控件</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl, ref List<CtrlMessage> SelCtrlList)
        {
            // The null check sits in a try so that a null _Ctrl, which throws on the property
            // access, also just returns instead of failing.
            try
            {
                if (_Ctrl.Ctrl_SelectDataRow == null)
                {
                    return;
                }
            }
            catch
            {
                return;
            }
            // A blank Effect_F_ColumnName means this control drives no other control; a DBNull
            // value also reads as "" through ToString and is skipped the same way.
            if (_Ctrl.Ctrl_DataRow["Effect_F_ColumnName"].ToString().Trim() != "")
            {
                // The whole list is scanned and no break follows a match, so every control sharing
                // the target ColumnName is refilled; the name comparison is trimmed but
                // case-sensitive.
                for (int r = 0; r < SelCtrlList.Count; r++)
                {
                    CtrlMessage _CurrCtrl = SelCtrlList[r];
                    if (_CurrCtrl.Ctrl_DataRow["ColumnName"].ToString().Trim() == _Ctrl.Ctrl_DataRow["Effect_F_ColumnName"].ToString().Trim())
                    {
                        // CtrlType is matched case-insensitively by upper-casing both sides, so
                        // "ComBoxCtrl" and "comboxctrl" both hit this branch.
                        if (_CurrCtrl.CtrlType.ToUpper() == "COMBOXCTRL".ToUpper())
                        {
                            try
                            {
                                // Set when the SQL gets an extra filter, which forces the item
                                // table to be re-queried instead of reusing the cached one.
                                bool IsChangeFString = false;
                                // The SQL string actually run is whatever Bill_Select_Before_Judge
                                // returns for this control's FillSql; _CurrCtrl is passed by ref.
                                string _DataSql = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _CurrCtrl, _CurrCtrl.Ctrl_DataRow["FillSql"].ToString(), false, SelectRow);
                                // Logic_F_ColumnName names the column in the source control's
                                // selected row whose value this combo should select.
                                string Logic_F_ClmnName = _CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString();
                                String _InertClmnName = "";
                                // InertClmnName is optional in the control definition table, so
                                // its presence is checked before the row is read.
                                if (_CurrCtrl.Ctrl_DataRow.Table.Columns.Contains("InertClmnName"))
                                {
                                    _InertClmnName = _CurrCtrl.Ctrl_DataRow["InertClmnName"].ToString();
                                }
                                if (!string.IsNullOrEmpty(_InertClmnName))
                                {
                                    string _Value = _Ctrl.Ctrl_SelectDataRow[Logic_F_ClmnName].ToString();
                                    // Wraps the query as a subquery filtered on InertClmnName;
                                    // single quotes are doubled, e.g. a source value O'Neil
                                    // becomes 'O''Neil'.
                                    _DataSql = " Select * from (" + _DataSql + ") a where " + _InertClmnName + "='" + _Value.Replace("'", "''") + "'";
                                    IsChangeFString = true;

                                    // Emptying Logic_F_ClmnName skips the matching step further
                                    // down, so a filtered combo is reloaded with no item selected,
                                    // and its current selection and text are cleared here.
                                    Logic_F_ClmnName = "";
                                    _CurrCtrl.Ctrl_SelectDataRow = null;
                                    _CurrCtrl.ReturnID = "";
                                    _CurrCtrl.ShowText = "";
                                    // The EditText is written only when its text actually differs.
                                    if (((EditText)_CurrCtrl.CtrlName).Text != _CurrCtrl.ShowText)
                                    {
                                        ((EditText)_CurrCtrl.CtrlName).Text = _CurrCtrl.ShowText;
                                    }
                                }
                                // Without a filter the item table is loaded once and reused on
                                // later changes; a filtered query is always re-run.
                                if (_CurrCtrl.ComBoxDataTable == null || IsChangeFString)
                                {
                                    _CurrCtrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, _DataSql);
                                }
                                // The store restriction applies only when ColumnType is exactly
                                // one of these four strings; the comparison is case-sensitive.
                                if(_CurrCtrl.ColumnType== "char(1)" || _CurrCtrl.ColumnType== "char" || _CurrCtrl.ColumnType== "varchar(20)" || _CurrCtrl.ColumnType== "varchar")
                                {
                                    // An empty Store_Jurisdiction list leaves the item table
                                    // unfiltered.
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string StoreQuerySql = "";
                                        // Builds a quoted, comma-separated list; for items A1 and
                                        // B2 the loop yields 'A1','B2', with no comma before the
                                        // first because the accumulator is still empty then.
                                        foreach (string _item in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(StoreQuerySql))
                                            {
                                                StoreQuerySql += ",";
                                            }
                                            StoreQuerySql += "'" + _item + "'";
                                        }
                                        // FillColumnName holds "returnColumn,showColumn"; the
                                        // filter tests the second (show) column, giving a
                                        // RowFilter such as "[show] in ('A1','B2')".
                                        _CurrCtrl.ComBoxDataTable.DefaultView.RowFilter = "[" + _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[1] + "] in (" + StoreQuerySql + ")";
                                        // ToTable replaces the cached table with the filtered
                                        // copy, so row indexes used below and stored in
                                        // ComBoxItem_Index refer to the filtered rows.
                                        _CurrCtrl.ComBoxDataTable = _CurrCtrl.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                                // The item array always has one slot more than the row count,
                                // ending in "": zero rows give [""], three rows give four entries
                                // with the last one blank.
                                _CurrCtrl.ComBox_Items = new string[1];
                                if (_CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    _CurrCtrl.ComBox_Items = new string[_CurrCtrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int j = 0; j < _CurrCtrl.ComBoxDataTable.Rows.Count; j++)
                                {
                                    // Items hold the show-column text of each row, in table order,
                                    // so ComBox_Items[j] lines up with ComBoxDataTable.Rows[j].
                                    _CurrCtrl.ComBox_Items[j] = _CurrCtrl.ComBoxDataTable.Rows[j][_CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[1]].ToString();
                                }
                                _CurrCtrl.ComBox_Items[_CurrCtrl.ComBoxDataTable.Rows.Count] = "";
                                // Selection runs only when a Logic_F column is still set, i.e.
                                // when no InertClmnName filter was applied above.
                                if (!string.IsNullOrEmpty(Logic_F_ClmnName))
                                {
                                    string _Value = _Ctrl.Ctrl_SelectDataRow[Logic_F_ClmnName].ToString();
                                    string ComBoxCtrl_ReturnClmnName = _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[0];
                                    string ComBoxCtrl_ShowClmnName = _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[1];
                                    for (int i = 0; i < _CurrCtrl.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        // Rows are matched on the return column, trimmed and
                                        // case-insensitive, so " ab " in the source selects a row
                                        // holding "AB"; the first match wins because of the break.
                                        if (_CurrCtrl.ComBoxDataTable.Rows[i][ComBoxCtrl_ReturnClmnName].ToString().Trim().ToUpper() == _Value.Trim().ToUpper())
                                        {
                                            _CurrCtrl.Ctrl_SelectDataRow = _CurrCtrl.ComBoxDataTable.Rows[i];
                                            _CurrCtrl.ComBoxItem_Index = i;
                                            _CurrCtrl.ReturnID = _CurrCtrl.ComBoxDataTable.Rows[i][ComBoxCtrl_ReturnClmnName].ToString();
                                            _CurrCtrl.ShowText = _CurrCtrl.ComBoxDataTable.Rows[i][ComBoxCtrl_ShowClmnName].ToString();
                                            if (((EditText)_CurrCtrl.CtrlName).Text != _CurrCtrl.ComBoxDataTable.Rows[i][ComBoxCtrl_ShowClmnName].ToString())
                                            {
                                                ((EditText)_CurrCtrl.CtrlName).Text = _CurrCtrl.ComBoxDataTable.Rows[i][ComBoxCtrl_ShowClmnName].ToString();
                                            }
                                            // Now that this combo has a selected row, recursing
                                            // with it as the changed control refills the controls
                                            // that depend on this combo in turn.
                                            M_Ctrl_SetValue(_CurrCtrl, ref SelCtrlList);
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                        // A label copies the source row's Logic_F column straight into its text,
                        // with no lookup query.
                        if (_CurrCtrl.CtrlType.ToUpper() == "LABELCTRL".ToUpper())
                        {
                            // DataType.Name is the CLR type's short name, e.g. System.Decimal
                            // gives "Decimal"; these four numeric types go through
                            // FunctionSet.DecmailToString before display.
                            string FieldType = _Ctrl.Ctrl_SelectDataRow.Table.Columns[_CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString()].DataType.Name;
                            if (FieldType == "Decimal" || FieldType == "Double" || FieldType == "Single" || FieldType == "Int32")
                            {
                                ((EditText)_CurrCtrl.CtrlName).Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[_CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString()].ToString());
                            }
                            else
                            {
                                ((EditText)_CurrCtrl.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow[_CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString()].ToString();
                            }
                        }
                        // A text box takes the source value as a date shown as yyyy-MM-dd; a
                        // DBNull value reads as "", fails to parse, and the empty catch leaves the
                        // old text in place.
                        if (_CurrCtrl.CtrlType.ToUpper() == "TEXTBOXCTRL".ToUpper())
                        {
                            try
                            {
                                ((EditText)_CurrCtrl.CtrlName).Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[_CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString()].ToString()).ToString("yyyy-MM-dd");
                            }
                            catch { }
                        }
                        // Unlike the combo branch, an autocomplete field keeps no cached table:
                        // each change queries for just the rows whose return column equals the
                        // source value.
                        if (_CurrCtrl.CtrlType.ToUpper() == "AUTOCOMPLETECTRL".ToUpper())
                        {
                            try
                            {
                                string _DataSql2 = _CurrCtrl.Ctrl_DataRow["FillSql"].ToString();
                                string _Value = _Ctrl.Ctrl_SelectDataRow[_CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString()].ToString();
                                string ComBoxCtrl_ReturnClmnName = _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[0];
                                string ComBoxCtrl_ShowClmnName = _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[1];
                                // The return column is taken from FillColumnName before the comma;
                                // the source value has its quotes doubled as in the combo branch.
                                _DataSql2 = " Select * from (" + _DataSql2 + ") a where " + ComBoxCtrl_ReturnClmnName + "='" + _Value.Replace("'", "''") + "' ";
                                string Logic_F_ClmnName = _CurrCtrl.Ctrl_DataRow["Logic_F_ColumnName"].ToString();
                                string _InertClmnName = _CurrCtrl.Ctrl_DataRow["InertClmnName"].ToString();
                                if (!string.IsNullOrEmpty(_InertClmnName))
                                {
                                    // The extra InertClmnName filter compares against the same
                                    // Logic_F column value already used for the return column, and
                                    // the current selection is cleared before the query.
                                    _DataSql2 = " Select * from (" + _DataSql2 + ") a where " + _InertClmnName + "='" + _Ctrl.Ctrl_SelectDataRow[Logic_F_ClmnName].ToString().Replace("'", "''") + "' ";

                                    _CurrCtrl.Ctrl_SelectDataRow = null;
                                    _CurrCtrl.ReturnID = "";
                                    _CurrCtrl.ShowText = "";
                                    if (((EditText)_CurrCtrl.CtrlName).Text != _CurrCtrl.ShowText)
                                    {
                                        ((EditText)_CurrCtrl.CtrlName).Text = _CurrCtrl.ShowText;
                                    }
                                }
                                // Here Bill_Select_Before_Judge receives the already-wrapped SQL,
                                // whereas the combo branch passes the raw FillSql and wraps it
                                // afterwards.
                                _DataSql2 = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _CurrCtrl, _DataSql2, false, SelectRow);
                                DataTable _FillTable = FunctionSet.ExecuteFill(this, _DataSql2, null, false);
                                // Same store restriction as in the combo branch, applied to this
                                // query's result on its show column.
                                if (_CurrCtrl.ColumnType == "char(1)" || _CurrCtrl.ColumnType == "char" || _CurrCtrl.ColumnType == "varchar(20)" || _CurrCtrl.ColumnType == "varchar")
                                {
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string StoreQuerySql = "";
                                        foreach (string _item in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(StoreQuerySql))
                                            {
                                                StoreQuerySql += ",";
                                            }
                                            StoreQuerySql += "'" + _item + "'";
                                        }
                                        _FillTable.DefaultView.RowFilter = "[" + _CurrCtrl.Ctrl_DataRow["FillColumnName"].ToString().Split(',')[1] + "] in (" + StoreQuerySql + ")";
                                        _FillTable = _FillTable.DefaultView.ToTable();
                                    }
                                }
                                // With no rows the control is left as is, which means cleared if
                                // the InertClmnName step ran and untouched otherwise.
                                if (_FillTable.Rows.Count > 0)
                                {
                                    // Only the first row is taken; ReturnID is set to the source
                                    // value itself, which equals that row's return column through
                                    // the SQL filter.
                                    _CurrCtrl.Ctrl_SelectDataRow = _FillTable.Rows[0];
                                    _CurrCtrl.ComBoxItem_Index = 0;
                                    _CurrCtrl.ShowText = _CurrCtrl.Ctrl_SelectDataRow[ComBoxCtrl_ShowClmnName].ToString();
                                    _CurrCtrl.ReturnID = _Value;
                                    if (((EditText)_CurrCtrl.CtrlName).Text != _CurrCtrl.Ctrl_SelectDataRow[ComBoxCtrl_ShowClmnName].ToString())
                                    {
                                        ((EditText)_CurrCtrl.CtrlName).Text = _CurrCtrl.Ctrl_SelectDataRow[ComBoxCtrl_ShowClmnName].ToString();
                                    }
                                    // Recursing carries the new selection on to this field's own
                                    // dependent controls, just as the combo branch does.
                                    M_Ctrl_SetValue(_CurrCtrl, ref SelCtrlList);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 选择单据之后执行
        /// </summary>
        /// <param name="CurrCtrl">当前控件</param>
        /// <param name="IsM">主表</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM) { }
    }
}
