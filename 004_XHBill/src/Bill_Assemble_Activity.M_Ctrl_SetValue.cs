/*
 * Pushes a selection made in one bill input control into the controls in the passed list whose
 * Field equals the source's SelField, then lets each updated control cascade further by calling
 * M_Ctrl_SetValue again with itself as the source. Edit controls get their item table reused or
 * reloaded, narrowed by store jurisdiction for some column types, and the matching item picked.
 * Spinners query for the rows keyed by the source value, while labels and datetime controls copy a
 * formatted value. Queries pass through User_ChangeClass.Bill_Select_Before_Judge and
 * FunctionSet.ExecuteFill, and Ret_Col is read as a comma pair of return column then display
 * column. Btn_Select_After is an empty overridable hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Android.Graphics;
using Android.Text;
using Android.Provider;
using Android.Net;
using System.Data;
using Android.Text.Format;
using Android.Locations;
using FentaRix;

/// <summary>
/// 单据管理的类库，对应 HTML5 平台端的类库，用户进行单据的创建和编辑以及查询等操作
/// </summary>
namespace XH_Bill
{
    /// <summary>
    /// 单据管理的类库，对应 HTML5 平台端的类库，用户进行单据的创建和编辑以及查询等操作
    /// </summary>
    public partial class Bill_Assemble_Activity : Activity
    {
        #region 输入值变化的处理

        /// <summary>
        /// 输入控件的值发生改变之后的处理
        /// </summary>
        /// <param name="_Ctrl">需要赋值（联动）的控件对象</param>
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl,ref List<CtrlMessage> SelCtrlList)
        {
            // Every branch below reads values from the source's selected row, so without one there
            // is nothing to propagate and the method stops.
            if (_Ctrl.Ctrl_SelectDataRow == null)
            {
                return;
            }
            // Only controls configured with a SelField drive others; the whole list is scanned, so
            // several controls can be fed from one selection.
            if (_Ctrl.Ctrl_DataRow["SelField"].ToString().Trim() !="")
            {
                for(int A=0;A<SelCtrlList.Count;A++){
                    CtrlMessage CurrCtrl = SelCtrlList[A];
                    if (CurrCtrl.Ctrl_DataRow["Field"].ToString().Trim() == _Ctrl.Ctrl_DataRow["SelField"].ToString().Trim())
                    {
                        // An edit control works as a drop-down: its item table and item texts are
                        // rebuilt and the item matching the source selection is chosen. Any
                        // exception inside leaves the control at whatever state it had reached.
                        if (CurrCtrl.CtrlType.ToUpper() == "EDIT")
                        {
                            try
                            {
                                bool ChangeSourback = false;
                                // The base query is the control's Requester after
                                // Bill_Select_Before_Judge has had a chance to alter it; a WHERE
                                // clause is appended afterwards only when a SourID is configured.
                                string macrostr = User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrCtrl.Ctrl_DataRow["Requester"].ToString(), false, SelectRow);
                                // Ret_Col holds "returncolumn,displaycolumn"; the first part here
                                // also names the column read from the source's selected row when
                                // looking for the matching item.
                                string defaultfield = CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[0];
                                string SourIDField = "";
                                // SourID is an optional column in the configuration table, so its
                                // presence is checked before reading it.
                                if (CurrCtrl.Ctrl_DataRow.Table.Columns.Contains("SourID"))
                                {
                                    SourIDField = CurrCtrl.Ctrl_DataRow["SourID"].ToString();
                                }
                                // With a SourID the item list depends on the source selection:
                                // SourID "ClassID" and source value A'1 give "... WHERE ClassID =
                                // 'A''1'", quotes doubled. The previous choice is cleared and
                                // defaultfield emptied, so no item is auto-selected further down.
                                if (!string.IsNullOrEmpty(SourIDField))
                                {
                                    string SourID = _Ctrl.Ctrl_SelectDataRow[defaultfield].ToString();
                                    macrostr = macrostr + " WHERE " + SourIDField + " = '" + SourID.Replace("'", "''") + "'";
                                    //调用MinorEvent的主从联动时，之前选择数据清除
                                    ChangeSourback = true;
                                    defaultfield = "";
                                    CurrCtrl.Ctrl_SelectDataRow = null;
                                    CurrCtrl.ReturnID = "";
                                    CurrCtrl.ShowText = "";
                                    if (CurrCtrl.CtrlName.Text != CurrCtrl.ShowText)
                                    {
                                        CurrCtrl.CtrlName.Text = (CurrCtrl.ShowText);
                                    }
                                }
                                // The item table is cached on the control and is only queried
                                // again when it is absent or when the source-dependent filter
                                // above changed it.
                                if (CurrCtrl.ComBoxDataTable == null || ChangeSourback)
                                {
                                    CurrCtrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, macrostr, null, true);
                                }
                                switch (CurrCtrl.ColumnType.ToUpper())
                                {
                                    case "SELLER":
                                    case "VENDOR":
                                    case "STORE":
                                    case "MATERIAL":
                                        // For seller, vendor, store and material columns, items
                                        // are narrowed to the user's store jurisdictions when that
                                        // list is non-empty; jurisdictions S01 and S02 give the
                                        // filter "[displaycolumn] IN ('S01','S02')", and ToTable
                                        // replaces the cached table with the filtered copy.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            //过滤门店权限数据
                                            string defaultcol = "";
                                            foreach (string jur in CommonVariable.Store_Jurisdiction)
                                            {
                                                if (!string.IsNullOrWhiteSpace(defaultcol))
                                                {
                                                    defaultcol = defaultcol + ",";
                                                }
                                                defaultcol = defaultcol + "'" + jur + "'";
                                            }
                                            CurrCtrl.ComBoxDataTable.DefaultView.RowFilter = "[" + CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[1] + "] IN ("+ defaultcol + ")";
                                            CurrCtrl.ComBoxDataTable = CurrCtrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        break;
                                    default:
                                        break;
                                }


                                // The item array always has one more slot than the table has rows,
                                // the last holding an empty string: 3 rows give 4 entries with
                                // index 3 empty, and an empty table gives a single empty entry.
                                CurrCtrl.ComBox_Items = new string[1];
                                if (CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    CurrCtrl.ComBox_Items = new string[CurrCtrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int C = 0; C < CurrCtrl.ComBoxDataTable.Rows.Count; C++)
                                {
                                    // Item texts come from the display column, so entry C of
                                    // ComBox_Items corresponds to row C of ComBoxDataTable, the
                                    // same index stored as ComBoxItem_Index below.
                                    CurrCtrl.ComBox_Items[C] = CurrCtrl.ComBoxDataTable.Rows[C][CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[1]].ToString();
                                }

                                CurrCtrl.ComBox_Items[CurrCtrl.ComBoxDataTable.Rows.Count] = "";

                                // Items are matched by a trimmed, case-insensitive comparison of
                                // the return column with the source's value, and the widget text
                                // is only written when it differs.
                                if (!string.IsNullOrEmpty(defaultfield))
                                {
                                    string ReturnID = _Ctrl.Ctrl_SelectDataRow[defaultfield].ToString();
                                    string Ret_Col = CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[0];
                                    string Show_Col = CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[1];
                                    for (int D = 0; D < CurrCtrl.ComBoxDataTable.Rows.Count; D++)
                                    {
                                        if (CurrCtrl.ComBoxDataTable.Rows[D][Ret_Col].ToString().Trim().ToUpper() == ReturnID.Trim().ToUpper())
                                        {
                                            CurrCtrl.Ctrl_SelectDataRow = CurrCtrl.ComBoxDataTable.Rows[D];
                                            CurrCtrl.ComBoxItem_Index = D;
                                            CurrCtrl.ReturnID = CurrCtrl.ComBoxDataTable.Rows[D][Ret_Col].ToString();
                                            CurrCtrl.ShowText = CurrCtrl.ComBoxDataTable.Rows[D][Show_Col].ToString();
                                            if (CurrCtrl.CtrlName.Text != CurrCtrl.ComBoxDataTable.Rows[D][Show_Col].ToString())
                                            {
                                                CurrCtrl.CtrlName.Text = (CurrCtrl.ComBoxDataTable.Rows[D][Show_Col].ToString());
                                            }
                                            // Recursing with this control as the source updates
                                            // the controls that list it in turn, so chains of
                                            // linked controls fill in one pass; the break keeps
                                            // only the first matching row.
                                            M_Ctrl_SetValue(CurrCtrl, ref SelCtrlList);
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                        // A label shows the source row's value from the column named by the
                        // label's own SelField.
                        if (CurrCtrl.CtrlType.ToUpper() == "LABEL")
                        {
                            // The column's type name decides formatting; decimal and floating
                            // values use the source control's Ctrl_Tag and DecPoint, so "money"
                            // gives money formatting and anything else the plain decimal
                            // conversion. This branch has no try block, so exceptions here reach
                            // the caller.
                            string Dectype = _Ctrl.Ctrl_SelectDataRow.Table.Columns[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].DataType.Name;
                            if (Dectype == "Decimal" || Dectype == "Double" || Dectype == "Float" || Dectype == "Single")
                            {
                                if (_Ctrl.Ctrl_DataRow["Ctrl_Tag"].ToString().ToLower() == "money")
                                {
                                    CurrCtrl.CtrlName.Text = FunctionSet.DecmailToMoneyString(_Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].ToString(), _Ctrl.Ctrl_DataRow["DecPoint"].ToString());
                                }
                                else
                                {
                                    string DecPoint = "";
                                    if (!string.IsNullOrEmpty(_Ctrl.Ctrl_DataRow["DecPoint"].ToString()))
                                    {
                                        DecPoint = _Ctrl.Ctrl_DataRow["DecPoint"].ToString();
                                    }
                                    CurrCtrl.CtrlName.Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].ToString(), DecPoint);
                                        
                                }
                            }
                            else
                            {
                                CurrCtrl.CtrlName.Text = _Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].ToString();
                            }
                        }
                        // Date values are shown as yyyy-MM-dd; a value that does not convert
                        // leaves the text unchanged.
                        if (CurrCtrl.CtrlType.ToUpper() == "DATETIME")
                        {
                            try
                            {
                                CurrCtrl.CtrlName.Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].ToString()).ToString("yyyy-MM-dd");
                            }
                            catch { }
                        }
                        // A spinner loads the rows whose return column equals the source value,
                        // e.g. Ret_Col "ID,Name" and value 7 give "... WHERE ID = '7'", plus an
                        // AND on SourID taken from the same source row when configured. Here the
                        // WHERE is appended before Bill_Select_Before_Judge, whereas the edit
                        // branch appends it afterwards.
                        if (CurrCtrl.CtrlType.ToUpper() == "SPINNER")
                        {
                            try
                            {
                                string macrostr = CurrCtrl.Ctrl_DataRow["Requester"].ToString();
                                string ReturnID = _Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["SelField"].ToString()].ToString();
                                string Ret_Col = CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[0];
                                string Show_Col = CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[1];
                                macrostr = macrostr + " WHERE " + Ret_Col + " = '" + ReturnID.Replace("'", "''") + "'";
                                // SourID is read here without checking the column exists; if it is
                                // absent the indexer throws and the catch below abandons the
                                // spinner update.
                                string SourIDField = CurrCtrl.Ctrl_DataRow["SourID"].ToString();
                                if (!string.IsNullOrEmpty(SourIDField))
                                {
                                    string SourID = _Ctrl.Ctrl_SelectDataRow[SourIDField].ToString();
                                    macrostr = macrostr + " AND " + SourIDField + " = '" + SourID.Replace("'", "''") + "'";
                                    CurrCtrl.Ctrl_SelectDataRow = null;
                                    CurrCtrl.ReturnID = "";
                                    CurrCtrl.ShowText = "";
                                    if (CurrCtrl.CtrlName.Text != CurrCtrl.ShowText)
                                    {
                                        CurrCtrl.CtrlName.Text = (CurrCtrl.ShowText);
                                    }
                                }
                                macrostr = User_ChangeClass.Bill_Select_Before_Judge(null, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, macrostr, false, SelectRow);
                                DataTable dt = FunctionSet.ExecuteFill(this, macrostr, null, false);
                                // Same jurisdiction filter as the edit branch, applied to the
                                // freshly queried table; nothing is cached on the control here.
                                switch (CurrCtrl.ColumnType.ToUpper())
                                {
                                    case "SELLER":
                                    case "VENDOR":
                                    case "STORE":
                                    case "MATERIAL":
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            //过滤门店权限数据
                                            string defaultcol = "";
                                            foreach (string jur in CommonVariable.Store_Jurisdiction)
                                            {
                                                if (!string.IsNullOrWhiteSpace(defaultcol))
                                                {
                                                    defaultcol = defaultcol + ",";
                                                }
                                                defaultcol = defaultcol + "'" + jur + "'";
                                            }
                                            dt.DefaultView.RowFilter = "[" + CurrCtrl.Ctrl_DataRow["Ret_Col"].ToString().Split(',')[1] + "] IN (" + defaultcol + ")";
                                            dt = dt.DefaultView.ToTable();
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // The first returned row becomes the selection while ReturnID
                                // keeps the source value; with no rows the fields cleared above
                                // stay empty and no cascade happens.
                                if (dt.Rows.Count > 0)
                                {
                                    CurrCtrl.Ctrl_SelectDataRow = dt.Rows[0];
                                    CurrCtrl.ComBoxItem_Index = 0;
                                    CurrCtrl.ShowText = CurrCtrl.Ctrl_SelectDataRow[Show_Col].ToString();
                                    CurrCtrl.ReturnID = ReturnID;
                                    if (CurrCtrl.CtrlName.Text != CurrCtrl.Ctrl_SelectDataRow[Show_Col].ToString())
                                    {
                                        CurrCtrl.CtrlName.Text = (CurrCtrl.Ctrl_SelectDataRow[Show_Col].ToString());
                                    }
                                    // As in the edit branch, recursion carries the new selection
                                    // on to the controls fed by this spinner.
                                    M_Ctrl_SetValue(CurrCtrl, ref SelCtrlList);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        #endregion

        #region 选择按钮点击之后的回调
        /// <summary>
        /// 选择数据之后的触发事件，可以在IIS进行二次开发的处理
        /// </summary>
        /// <param name="CurrCtrl">当前选择的按钮所对应的输入控件对象</param>
        /// <param name="IsM">当前控件是否在主数据</param>
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {

        }
        #endregion
    }
}
