/*
 * Converts configured default-value strings into typed control values, finds an existing
 * goods-list (shopping cart) row that matches the current input controls, and updates such a row
 * in place. FindGoodsList builds a DataTable.Select filter from the flagged input controls and
 * returns the first matching row. GoodsList_Updata2 adds the entered quantity to a row, can
 * overwrite price, discount and tax, and recomputes the formula columns. When tab child 1 is
 * selected, both methods use D_DataTable and GridView1; otherwise they use D_DataTable2 and
 * GridView2. This check is repeated at each step, so the tab should not change during a call.
 * Unless Is_FastBarcode is set, each changed value is also copied into the grid adapter's
 * SourceRow at the same index, and the grids are refreshed on the UI thread.
 */
using System;
using System.Data;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

using Environment = Android.OS.Environment;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 获取控件默认值
        /// </summary>
        /// <param name="ColumnType">字段类型</param>
        /// <param name="Value">字段值</param>
        /// <returns></returns>
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // p_Value starts as the raw string. If ColumnType matches none of the branches below,
            // or an exception is thrown before a branch assigns a value, the method returns Value
            // unchanged.
            object p_Value = Value;

            try
            {
                // Both null and the literal "(null)" map to DBNull.Value before ColumnType is
                // read, so a null ColumnType does not matter for these inputs.
                if (Value == null) return DBNull.Value;
                if (Value == "(null)") return DBNull.Value;

                if (ColumnType.ToUpper() == G_Enum.EnumDescription(Control_Type.DateTimePicker).ToUpper())
                {
                    // Only the four fixed keywords produce a value, and each becomes a formatted
                    // string such as "yyyy-MM-dd ~ yyyy-MM". Any other text, including a literal
                    // date, becomes DBNull.Value.
                    switch (Value.ToLower())
                    {
				        case "单据日期":
				                    p_Value = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                    break;
                        case "期初~本日":
				                    p_Value = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " ~ " + DateTime.Now.ToString("yyyy-MM-dd");
				                    break;
                        case "期初~本月":
				                    p_Value = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " ~ " + DateTime.Now.ToString("yyyy-MM");
				                    break;
                        case "本日~本月":
				                    p_Value = DateTime.Now.ToString("yyyy-MM-dd");
				                    break;
                        default:
				                    p_Value = DBNull.Value;
				                    break;
                    }
                }

                
                if (ColumnType.ToUpper() == G_Enum.EnumDescription(Control_Type.NumericUpDown).ToUpper() || ColumnType.ToUpper() == G_Enum.EnumDescription(Control_Type.IntegerUpDown).ToUpper())
                {
                    // The markers "(为空)" and "" both become 0, and "(最大)" becomes 999999999,
                    // before parsing.
                    if (Value == "(为空)") { Value = "0"; }
                    if (Value == "(最大)") { Value = "999999999"; }
                    if (Value == "") { Value = "0"; }
                    // Convert.ToInt32 on a string rejects fractional text. The fallback therefore
                    // parses the text as decimal and rounds half to even: "2.5" gives 2, "3.5"
                    // gives 4 and "12.7" gives 13. Non-numeric text also fails in the fallback and
                    // ends in the outer catch.
                    try { p_Value = Convert.ToInt32(Value); } catch { p_Value = Convert.ToInt32(Convert.ToDecimal(Value)); }

                }
                if (ColumnType.ToUpper() == G_Enum.EnumDescription(Control_Type.DecimalLabel).ToUpper())
                {
                    if (Value == "") { Value = "0"; }
                    p_Value = Convert.ToDouble(Value);
                }
                if (ColumnType.ToUpper() == G_Enum.EnumDescription(Control_Type.TextBox).ToUpper()) { p_Value = Value.ToString(); }

            }
            catch (System.Exception ex)
            {
                // After logging, control falls through to return whatever p_Value held when the
                // exception was thrown.
                FunctionSet.MessgeError(this,ex, "", "Get_Ctrl_DefValue报错信息：", BillName ?? "", true);
            }
            
            return p_Value;
        }

        /// <summary>
        /// 修改购物车中的记录
        /// </summary>
        /// <param name="UpdateRow">需要修改的行</param>
        public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow)
        {
            // The value in Ctrl_D_GoodsNumber is added to the row's quantity rather than written
            // over it, while price, discount, tax and formula columns are overwritten. The method
            // returns the same UpdateRow, or null when an error reaches the outer catch. Any
            // changes made to the row before the error stay in place.
            try
            {
                // The null-control and column checks run only when IsDebugState is set. Otherwise
                // a missing control or column shows up as a runtime exception that is caught
                // below.
                if (FentaRix.Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null) throw new Exception("控件不可以为null对象");
                string _QTY = Ctrl_D_GoodsNumber.ShowText;
                // Blank quantity text becomes "0", so the addition below leaves the quantity
                // unchanged.
                if (string.IsNullOrWhiteSpace(_QTY)) _QTY = "0";

                if (FentaRix.Global_Variables.IsDebugState)
                {
                    if (System.String.IsNullOrWhiteSpace(D_Qty_ColumnName)) throw new Exception("数量字段不可以为空");
                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName)) throw new Exception("字段" + D_Qty_ColumnName + "不在表中");
                }
                
                int TheIndex;
                // TheIndex is UpdateRow's position in the selected tab's table, and the same
                // position is used in that tab's grid adapter. IndexOf gives -1 when the row is
                // not in that table.
                if (tabhost.TabWidget.GetChildAt(1).Selected)
                {
                    TheIndex = D_DataTable.Rows.IndexOf(UpdateRow);
                }
                else
                {
                    TheIndex = D_DataTable2.Rows.IndexOf(UpdateRow);
                }

                UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) +Convert.ToDouble(_QTY);

                // In fast barcode mode the adapter copies here and the UI refresh at the end are
                // skipped, so only UpdateRow changes.
                if (!Is_FastBarcode)
                {
                    if (tabhost.TabWidget.GetChildAt(1).Selected)
                    {
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[TheIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                    }
                    else
                    {
                        ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter)[TheIndex].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                    }
                }

                DataTable NewTable;
                DataRow NewRow;

                // Price, discount and tax are copied from the input controls only when the
                // "PriceIsValue" login setting is not "(启用)" or when IsEditGoodsRow is set.
                if (FunctionSet.ReadLoginSetValue(this, BillName + "PriceIsValue", "").ToString() != "(启用)" || IsEditGoodsRow)
                {
                    // Price, discount and tax each sit in their own try with an empty catch.
                    // Non-numeric text in one control leaves that column as it was, and the other
                    // columns still update.
                    try
                    {
                        // An empty D_Price_ColumnName skips the price step entirely.
                        if (D_Price_ColumnName != "")
                        {
                            if (FentaRix.Global_Variables.IsDebugState)
                            {
                                if (!UpdateRow.Table.Columns.Contains(D_Price_ColumnName)) throw new Exception("字段" + D_Price_ColumnName + "不在表中");
                            }
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);

                            if (!Is_FastBarcode)
                            {
                                if (tabhost.TabWidget.GetChildAt(1).Selected)
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[TheIndex].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                                }
                                else
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter)[TheIndex].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            // The target column name comes from the control's own config row (its
                            // d_columnname field), not from a fixed member.
                            string discount_fieldname = Ctrl_D_Discount.Ctrl_DataRow[d_columnname.Name].ToString();
                            UpdateRow[discount_fieldname] = Convert.ToDouble(Ctrl_D_Discount.ShowText);

                            if (!Is_FastBarcode)
                            {
                                if (tabhost.TabWidget.GetChildAt(1).Selected)
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[TheIndex].SourceRow[discount_fieldname] = UpdateRow[discount_fieldname];
                                }
                                else
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter)[TheIndex].SourceRow[discount_fieldname] = UpdateRow[discount_fieldname];
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            // Tax follows the discount pattern, with its column name also taken
                            // from the control's config row.
                            string discount_fieldname = Ctrl_D_Tax.Ctrl_DataRow[d_columnname.Name].ToString();
                            UpdateRow[discount_fieldname] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            if (!Is_FastBarcode)
                            {
                                if (tabhost.TabWidget.GetChildAt(1).Selected)
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[TheIndex].SourceRow[discount_fieldname] = UpdateRow[discount_fieldname];
                                }
                                else
                                {
                                    ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter)[TheIndex].SourceRow[discount_fieldname] = UpdateRow[discount_fieldname];
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                #region 扩展字段

                // The row is copied by ordinal into a one-row clone of the selected table.
                // DataTable.Compute then evaluates each formula against this row alone, so an
                // aggregate such as Sum(col) returns only this row's value.
                if (tabhost.TabWidget.GetChildAt(1).Selected)
                {
                    NewTable = D_DataTable.Clone();
                    NewRow = NewTable.NewRow();
                    for (int i = 0; i < D_DataTable.Columns.Count; i++)
                    {
                        NewRow[i] = UpdateRow[i];
                    }
                }
                else
                {
                    NewTable = D_DataTable2.Clone();
                    NewRow = NewTable.NewRow();
                    for (int i = 0; i < D_DataTable2.Columns.Count; i++)
                    {
                        NewRow[i] = UpdateRow[i];
                    }
                }

                // NewRow must be added to NewTable before Compute runs, because Compute reads only
                // rows that belong to the table.
                NewTable.Rows.Add(NewRow);
                // FormulaList is built once and reused on later calls. Each entry holds the target
                // column, its caption and the expression. If no D_CtrlRows entry has a formula,
                // the list stays empty and this scan repeats on every call.
                if (FormulaList.Count == 0)// 仅第一次修改数据时读取
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        string DColumnName = D_CtrlRows[i][d_columnname.Name].ToString();
                        string DColumnCaption = D_CtrlRows[i][h_name.Name].ToString();
                        if (D_CtrlRows[i][h_formula.Name].ToString() != "")
                        {
                            string[] DD = { DColumnName, DColumnCaption, D_CtrlRows[i][h_formula.Name].ToString() };
                            FormulaList.Add(DD);
                        }
                    }
                }

                // This hook gets both rows by ref before any formula runs, so it can change values
                // the formulas read or replace either row.
                if (User_Change != null)
                {
                    User_Change.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref NewRow);
                }
                // Formulas run in D_CtrlRows order, and each result is written back into NewRow,
                // so later formulas see earlier results. If the first formula sets X to 10 and the
                // second is "X*2", the second yields 20.
                for (int i = 0; i < FormulaList.Count; i++)
                {
                    string[] MyStr = FormulaList[i];
                    try
                    {
                        // With an empty filter, Compute covers every row of NewTable, which is
                        // just the copied row.
                        object Result = NewTable.Compute(MyStr[2].ToString(), "");

                        NewRow[MyStr[0]] = Result;
                        UpdateRow[MyStr[0]] = Result;
                        if (!Is_FastBarcode)
                        {
                            if (tabhost.TabWidget.GetChildAt(1).Selected)
                            {
                                ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter)[TheIndex].SourceRow[MyStr[0]] = Result;
                            }
                            else
                            {
                                ((DataGridView_MultiLine_ItemAdapter)GridView2.DataGrid_ListView.Adapter)[TheIndex].SourceRow[MyStr[0]] = Result;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The rethrow adds the target column, caption and expression to the
                        // original message. The outer catch then reports it and returns null, and
                        // results from earlier formulas are already stored in UpdateRow.
                        throw new Exception("公式：" + MyStr[0] + System.Environment.NewLine + "字段：" + MyStr[1] + System.Environment.NewLine + "公式：" + MyStr[2] + System.Environment.NewLine + "错误：" + e.Message, e);
                    }
                }
                // The scratch table is only used for Compute. The after-hook below receives only
                // UpdateRow.
                NewTable.Dispose();
                if (User_Change != null)
                {
                    User_Change.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);
                }
                #endregion
                // context is cast to Activity, so it must be one. The refresh is posted to the UI
                // thread and may run after this method returns. Both grids are refreshed at the
                // same TheIndex, whichever tab is selected.
                if (!Is_FastBarcode)
                {
                    //更新到界面上
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        FunctionSet.ShowSound(this, 0);
                        GridView2.DataGrid_ListView.RefreshDataRow(TheIndex, UpdateRow);
                        GridView1.DataGrid_ListView.RefreshDataRow(TheIndex, UpdateRow);
                    });
                }
                
                return UpdateRow;
            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this,ex, "", "GoodsList_Updata2报错信息：", BillName ?? "", true);
                // A null return tells the caller the update failed.
                return null;
            }
        }

        /// <summary>
        /// 查找购物车是否有这条记录
        /// </summary>
        protected virtual DataRow FindGoodsList()
        {
            // Returns the first row in the selected tab's table that meets every condition. It
            // returns null when no control is flagged, when nothing matches, or when an error
            // occurs.
            try
            {
                string filterstr = "";
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    var item = D_CtrlList[i];
                    // Only controls whose d_findgoodsbool config value is true add a condition.
                    // Conditions are joined with "and".
                    if (Convert.ToBoolean(item.Ctrl_DataRow[d_findgoodsbool.Name]) == true)
                    {
                        string _Value = item.ShowText;
                        string _surplus = item.Ctrl_DataRow[m_surplus.Name].ToString();
                        if (item.CtrlType.ToUpper() == G_Enum.EnumDescription(Control_Type.ComboBox).ToUpper() || item.CtrlType.ToUpper() == G_Enum.EnumDescription(Control_Type.TableComboBox).ToUpper())
                        {
                            // ComboBox and TableComboBox controls are matched on ReturnID instead
                            // of their displayed text.
                            _Value = item.ReturnID;
                        }
                        // Doubling single quotes keeps a value inside a quoted expression literal:
                        // A'1 becomes 'A''1'.
                        string _FilterValue = _Value == null ? null : _Value.Replace("'", "''");

                        // This numeric branch tests DataType, while the combo-box test above uses
                        // CtrlType.
                        if (item.DataType.ToUpper() == G_Enum.EnumDescription(Control_Type.NumericUpDown).ToUpper() || item.DataType.ToUpper() == G_Enum.EnumDescription(Control_Type.IntegerUpDown).ToUpper())
                        {
                            // A blank numeric input falls back to the control's m_surplus config
                            // value.
                            if (_Value == null || _Value.Trim() == "")
                            {
                                bool panduan = false;
                                // With a numeric surplus, the filter asks for the column to be
                                // both at least minus surplus and at most surplus. For a surplus
                                // of 5 that is ">= -5 and <= 5".
                                if (_surplus != "")
                                {
                                    if (FunctionSet.IsNumberic(_surplus)) panduan = true;
                                }
                                if (panduan)
                                {
                                    if (filterstr == "")
                                    {
                                        filterstr = "convert(" + item.Ctrl_DataRow[d_columnname.Name].ToString() + ",'System.int32') >= -" + _surplus + " and convert(" + item.Ctrl_DataRow[d_columnname.Name].ToString() + ",'System.int32') <= " + _surplus;
                                    }
                                    else
                                    {
                                        filterstr = filterstr + " and  convert(" + item.Ctrl_DataRow[d_columnname.Name].ToString() + ",'System.int32') >= -" + _surplus + " and convert(" + item.Ctrl_DataRow[d_columnname.Name].ToString() + ",'System.int32') <= " + _surplus;
                                    }
                                }
                                else
                                {
                                    // A surplus that is not numeric is inserted into the
                                    // expression as it stands.
                                    if (filterstr == "") { filterstr = item.Ctrl_DataRow[d_columnname.Name].ToString() + "=" + _surplus; }
                                    else { filterstr = filterstr + " and  " + item.Ctrl_DataRow[d_columnname.Name].ToString() + " = " + _surplus; }
                                }
                            }
                            else
                            {
                                // A non-blank numeric value is inserted unquoted, e.g. "Qty = 5".
                                if (filterstr == "") { filterstr = item.Ctrl_DataRow[d_columnname.Name].ToString() + "=" + _Value; }
                                else { filterstr = filterstr + " and  " + item.Ctrl_DataRow[d_columnname.Name].ToString() + " = " + _Value; }
                            }
                        }
                        else if (item.DataType.ToUpper() == G_Enum.EnumDescription(Control_Type.DecimalLabel).ToUpper() && D_DataTable.Columns[item.Ctrl_DataRow[d_columnname.Name].ToString()].DataType.ToString() == "System.Int32")
                        {
                            // This branch handles a DecimalLabel bound to an Int32 column of
                            // D_DataTable. A non-blank value is quoted and converted by the
                            // expression engine, and a blank value falls back to the surplus.
                            if (filterstr == "")
                            {
                                if (_Value == null || _Value.Trim() == "")
                                {
                                    filterstr = item.Ctrl_DataRow[d_columnname.Name].ToString() + "=" + _surplus;
                                }
                                else
                                {
                                    filterstr = item.Ctrl_DataRow[d_columnname.Name].ToString() + "=convert('" + _FilterValue + "','System.Int32')";
                                }
                            }
                            else
                            {
                                if (_Value == null || _Value.Trim() == "")
                                {
                                    filterstr = filterstr + " and " + item.Ctrl_DataRow[d_columnname.Name].ToString() + "=" + _surplus;
                                }
                                else
                                {
                                    filterstr = filterstr + " and " + item.Ctrl_DataRow[d_columnname.Name].ToString() + "=convert('" + _FilterValue + "','System.Int32')";
                                }
                            }
                        }
                        else
                        {
                            // Every other type becomes a quoted equality. For example, flagged
                            // controls GoodsID = A'1 and Qty = 5 yield "GoodsID='A''1' and  Qty =
                            // 5".
                            if (filterstr == "") { filterstr = item.Ctrl_DataRow[d_columnname.Name].ToString() + "='" + _FilterValue + "'"; }
                            else { filterstr = filterstr + " and  " + item.Ctrl_DataRow[d_columnname.Name].ToString() + "='" + _FilterValue + "'"; }
                        }
                    }
                }
                // The filter is passed by ref to Bill_FindGoodsList_Filter, which can rewrite it.
                // If it comes back empty, no lookup is made and null is returned.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, BillName, ref filterstr, false, "", false, Check_Barcode.Checked, Ctrl_D_GoodsNumber);
                if (filterstr != "")
                {
                    // The table is chosen by the selected tab, the same test GoodsList_Updata2
                    // uses.
                    if (tabhost.TabWidget.GetChildAt(1).Selected)
                    {
                        DataRow[] S_Rows = D_DataTable.Select(filterstr);
                        if (S_Rows.Length > 0)
                        {
                            // When several rows match, only the first in table order is returned.
                            return S_Rows[0];
                        }
                    }
                    else
                    {
                        DataRow[] S_Rows = D_DataTable2.Select(filterstr);
                        if (S_Rows.Length > 0)
                        {
                            return S_Rows[0];
                        }
                    }

                }
                return null;
            }
            catch (System.Exception ex)
            {
                // The error is logged, and the caller gets null, the same result as when no row is
                // found.
                FunctionSet.MessgeError(this, ex, "", "FindGoodsList报错信息：", BillName ?? "", true);
                return null;
            }
        }
    }
}
