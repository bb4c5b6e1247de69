/*
 * Looks up scanned goods in the source bill's detail rows and copies a chosen header value into
 * the header controls that depend on it. FindGoodsList_Old turns every shown detail control into a
 * DataTable filter clause and joins the clauses with "and".
 * User_ChangeClass.Bill_FindGoodsList_Filter may then change the filter before it is run against
 * D_DataTable_Source. The method returns the first matching row that still has quantity left, and
 * adds the quantity of every match to the caller's SumNumber. M_Ctrl_SetValue reads the selected
 * row of one control, fills each control whose data field equals its Ctrl_DataField_Subordinate,
 * and calls itself on that control so chains of dependent fields update in order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Media;

using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 旧货号查找是否存在货号资料
        /// <summary>
        /// 旧货号查找是否存在货号资料
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual DataRow FindGoodsList_Old(ref double SumNumber)
        {
             
            // Any exception in building or running the filter is reported as a query failure, and
            // the method then returns null.
            try
            {
                // An empty string means no clause has been added yet, so the first clause gets no
                // "and" prefix and each later one does.
                string query_filter = "";
                for (int i = 0; i < this.D_CtrlList.Count; i++)
                {//查询的时候都是根据详细资料为基础的
                    CtrlMessage ctrl = this.D_CtrlList[i];
                    // Only controls whose configuration row has Ctrl_Show set to true add a
                    // condition, so hidden fields never narrow the match.
                    if (Convert.ToBoolean(ctrl.Ctrl_DataRow["Ctrl_Show"]))
                    {
                        // When FZ_Type is 1, a size control left blank is skipped instead of
                        // becoming an "is empty" clause, so rows of any size still match.
                        if (SizeColor_Class.FZ_Type == 1 && ctrl.ColumnType == User_ChangeClass.SizeFlag && ctrl.ShowText == "") { continue; }

                        // Ctrl_ControlField from the control's configuration row is a fallback
                        // value, used below only when a string control is blank and this value is
                        // numeric.
                        string queryValue = ctrl.Ctrl_DataRow["Ctrl_ControlField"].ToString();
                        string querywhere = ctrl.ShowText;
                        #region 特殊处理
                        // Combo boxes are matched on the stored id in ReturnID rather than on the
                        // text the user sees.
                        if (ctrl.CtrlType.ToUpper() == "CtrlComboBox".ToUpper() || ctrl.CtrlType.ToUpper() == "CtrlComboBox_NoEdit".ToUpper())
                        {
                            querywhere = ctrl.ReturnID;
                        }
                        #endregion

                      
				 // The per-field check gets the value before quotes are escaped; when it returns
				 // false, the field adds no clause at all.
				 if (!User_ChangeClass.Check_Is_SourceGoods_Filer(this, BillName, Source_BillName, ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString(), querywhere)){continue;}
                        // Single quotes are doubled so the value stays inside its quoted literal,
                        // for example O'Neil becomes O''Neil.
                        if (querywhere != null) { querywhere = querywhere.Replace("'", "''"); }
					
                        // String fields: a non-empty value becomes a contains match; a blank value
                        // becomes either an exact match on the numeric fallback or a null-or-empty
                        // test.
                        if (ctrl.DataType.ToUpper() == "System.String".ToUpper() || ctrl.DataType.ToUpper() == "StringBuilder".ToUpper())
                        {
                            if (querywhere == null || querywhere.Trim() == "")
                            {
                                bool IS_Svalue = false;
                                // For example, a Ctrl_ControlField of "0" is numeric, so a blank
                                // control gives the clause (Field='0').
                                if (queryValue != "" && FunctionSet.IsNumberic(queryValue))
                                {
                                    IS_Svalue = true;
                                }
                                // A blank string control whose fallback is empty or not numeric
                                // requires the column to be null or empty.
                                if (IS_Svalue)
                                {
                                    if (query_filter == "")
                                    {
                                        query_filter = "(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + "='" + queryValue + "')";
                                    }
                                    else
                                    {
                                        query_filter += "and (" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + "='" + queryValue + "')";
                                    }
                                }
                                else
                                {
                                    if (query_filter == "")
                                    {
                                        // isnull(field,'') turns DBNull into '', so the in-test
                                        // matches both missing and empty values.
                                        query_filter = "(isnull(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'') in (null,'') )";
                                    }
                                    else
                                    {
                                        query_filter += "and (isnull(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'') in (null,'') )";
                                    }
                                }

                            }
                            else
                            {
                                if (query_filter == "")
                                {
                                    // The value is wrapped in % wildcards, so "AB" matches a
                                    // stored "XABY".
                                    query_filter = "(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + " like '%" + querywhere + "%')";
                                }
                                else
                                {
                                    query_filter += "and (" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + " like '%" + querywhere + "%')";
                                }
                            }
                        }
                        else if (ctrl.DataType.ToUpper() == "System.DateTime".ToUpper() && this.D_DataTable.Columns[ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString()].DataType.ToString() == "System.DateTime")
                        {
                            // This branch runs only when both the control and the detail table
                            // column are DateTime; any other date setup falls through to the plain
                            // equality branch.
                            if (query_filter == "")
                            {
                                if (querywhere == null || querywhere.Trim() == "")
                                {
                                    query_filter = "isnull(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'') in (null,'')";
                                }
                                else
                                {
                                    // The column is converted to DateTime and compared with the
                                    // control text, which the DataTable expression parser reads as
                                    // a date literal.
                                    query_filter = "CONVERT(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'System.DateTime')='" + querywhere + "'";
                                }

                            }
                            else
                            {
                                if (querywhere == null || querywhere.Trim() == "")
                                {
                                    query_filter += "and (isnull(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'') in (null,'') )";
                                }
                                else
                                {
                                    query_filter += "and ( CONVERT(" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + ",'System.DateTime')='" + querywhere + "')";
                                }
                            }
                        }
                        else
                        {
                            // All other data types use exact equality against the quoted value; a
                            // blank value here compares with '' and does not match null.
                            if (query_filter == "")
                            {
                                query_filter = "" + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + "='" + querywhere + "'";
                            }
                            else
                            {
                                query_filter += "and " + ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString() + "='" + querywhere + "'";
                            }
                        }


                    }
                }

                //判断单据是否存在自定义的查询条件
                User_ChangeClass.Bill_FindGoodsList_Filter(null, BillName, ref query_filter, true, Source_BillName, true, Check_Barcode.Checked, Ctrl_D_GoodsNumber);
                // With no clauses left after the custom hook, nothing is selected, so an empty
                // filter never returns the whole source table.
                if (query_filter != "")
                {
                    // The search runs against the source bill's rows, not against the rows already
                    // in the current detail table.
                    DataRow[] drGoods = D_DataTable_Source.Select(query_filter);
                    if (drGoods.Length >= 1)
                    {
                        // -1 marks that no match with quantity left has been found yet.
                        int IIndex = -1;
                        for (int i = 0; i < drGoods.Length; i++)
                        {
                            // A row whose Bill_Qty is greater than the value in D_Qty_ColumnName
                            // still has quantity left; only the first such row is kept, but the
                            // loop goes on so every match is summed.
                            if (Convert.ToDouble(drGoods[i]["Bill_Qty"]) > Convert.ToDouble(drGoods[i][D_Qty_ColumnName]))
                            {
                                if (IIndex == -1)
                                {
                                    IIndex = i;
                                }
                            }
                            // SumNumber is added to, not reset. For example, matches with Bill_Qty
                            // 5 (5 done) and 3 (1 done) pick the second row, and SumNumber grows
                            // by 8.
                            SumNumber += Convert.ToDouble(drGoods[i]["Bill_Qty"]);

                        }
                        // When every match is already fully counted, the first match is returned
                        // anyway, so the caller can compare SumNumber itself.
                        if (IIndex == -1)
                        {
                            IIndex = 0;
                        }
                        return drGoods[IIndex];
                    }
                }
                // Reached when the filter is empty or no source row matches.
                return null;
            }
            catch (Exception Err)
            {
                // The error is shown with the Query_Fail resource text and a tag built from
                // "HandScanBarcode" plus the bill name.
                FunctionSet.MessgeError(this, Err, "", Application.Context.GetString(Resource.String.Query_Fail), "HandScanBarcode" + this.BillName, true);
                return null;
            }
             
        }
        #endregion
        #region 主表控件赋值
        /// <summary>
        /// 主要为赊销单设计
        /// </summary>
        /// <param name="_Ctrl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl, ref List<CtrlMessage> SelCtrlList)
        {
            // With no selected row there is nothing to copy, and this check also ends the
            // recursion when a dependent control received no row.
            if (_Ctrl.Ctrl_SelectDataRow == null)
            {
                return;
            }

            // Ctrl_DataField_Subordinate names the data field of the control that depends on this
            // one; blank means it has no dependent.
            if (_Ctrl.Ctrl_DataRow["Ctrl_DataField_Subordinate"].ToString().Trim() != "")
            {
                // Every control whose trimmed data field equals that name is updated, so more than
                // one control can be filled.
                for (int i = 0; i < SelCtrlList.Count; i++)
                {//查询的时候都是根据详细资料为基础的
                    CtrlMessage ctrl = SelCtrlList[i];

                    if (ctrl.Ctrl_DataRow["Ctrl_DataField"].ToString().Trim() == _Ctrl.Ctrl_DataRow["Ctrl_DataField_Subordinate"].ToString().Trim())
                    {
                        #region 下拉框
                        // Editable combo: its list is loaded from its own query, and the entry
                        // whose id equals the source value is selected.
                        if (ctrl.CtrlType.ToUpper() == "CtrlComboBox".ToUpper())
                        {
                            // Exceptions are caught and ignored, so a failed query stops the rest
                            // of this combo's update while the loop carries on with the other
                            // controls.
                            try
                            {
                                #region 下拉框查询赋值
                                bool rebindTable = false;
                                // The control's query declaration passes through
                                // Bill_Select_Before_Judge, which may rewrite it with the bill's
                                // current values before it is executed.
                                string strSql = User_ChangeClass.Bill_Select_Before_Judge((Context)null, BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref ctrl, ctrl.Ctrl_DataRow["Ctrl_QueryDeclaration"].ToString(), true, this.SelectRow);
                                // Ctrl_FieldMapping is split on commas below: part 0 is the id
                                // column and part 1 is the display column.
                                string datacolumn = ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString();

                                string datacolumn_Name = "";
                                if (ctrl.Ctrl_DataRow.Table.Columns.Contains("Ctrl_FieldMapping_Name"))
                                {
                                    datacolumn_Name = ctrl.Ctrl_DataRow["Ctrl_FieldMapping_Name"].ToString();
                                }
                                // When a name mapping is set, the list is narrowed to rows whose
                                // name column equals the source value and the control is cleared;
                                // datacolumn is emptied so no entry is picked automatically below.
                                if (!string.IsNullOrEmpty(datacolumn_Name))
                                {
                                    string Ctrl_FieldMapping_Value = _Ctrl.Ctrl_SelectDataRow[datacolumn].ToString();
                                    strSql = "select convert(" + datacolumn + ",'System.String') as '" + datacolumn + "',"
                                            + strSql + " and " + datacolumn_Name + "='" + Ctrl_FieldMapping_Value.Replace("'", "''") + "'";
                                    rebindTable = true;
                                    datacolumn = "";
                                    ctrl.Ctrl_SelectDataRow = null;
                                    ctrl.ReturnID = "";
                                    ctrl.ShowText = "";
                                    if (((EditText)ctrl.CtrlName).Text != ctrl.ShowText)
                                    {
                                        ((EditText)ctrl.CtrlName).Text = ctrl.ShowText;
                                    }
                                }
                                // The list is queried once and kept in ComBoxDataTable, and it is
                                // queried again only when it was just narrowed.
                                if (ctrl.ComBoxDataTable == null || rebindTable)
                                {
                                    ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, strSql, null, true, false);
                                }
                                //判断是否根据操作员权限读取数据
                                if (ctrl.ColumnType == User_ChangeClass.StoreFlag || ctrl.ColumnType == User_ChangeClass.DepartFlag
                                        || ctrl.ColumnType == User_ChangeClass.AttributeFlag || ctrl.ColumnType == User_ChangeClass.StaffFlag)
                                {
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string store_value = "";
                                        foreach (string store_jurisdiction in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(store_value))
                                            {
                                                store_value += ",";
                                            }
                                            // For example, the entries S01 and S02 build the
                                            // filter isnull(Name,'') in ('S01','S02').
                                            store_value += "'" + store_jurisdiction + "'";
                                        }
                                        ctrl.ComBoxDataTable.DefaultView.RowFilter = "isnull(" + ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[1] + ",'') in (" + store_value + ") ";
                                        // ToTable copies only the rows visible through the filter,
                                        // so the cached list holds just the permitted rows.
                                        ctrl.ComBoxDataTable = ctrl.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                                //查询数据
                                ctrl.ComBox_Items = new string[1];
                                // The item array has one slot more than the row count, and the
                                // last slot holds "": 3 rows give 4 items, and 0 rows give a
                                // single "".
                                if (ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    ctrl.ComBox_Items = new string[ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int m = 0; m < ctrl.ComBoxDataTable.Rows.Count; m++)
                                {
                                    ctrl.ComBox_Items[m] = ctrl.ComBoxDataTable.Rows[m][ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[1]].ToString();
                                }
                                ctrl.ComBox_Items[ctrl.ComBoxDataTable.Rows.Count] = "";


                                // An entry is picked automatically only when the list was not
                                // narrowed above.
                                if (!string.IsNullOrEmpty(datacolumn))
                                {
                                    string Ctrl_FieldMapping_Value = _Ctrl.Ctrl_SelectDataRow[datacolumn].ToString();
                                    string headercolumnname = ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[0];
                                    string bodycolumnname = ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[1];

                                    for (int m = 0; m < ctrl.ComBoxDataTable.Rows.Count; m++)
                                    {
                                        // The id comparison ignores case and surrounding spaces,
                                        // so " a1" matches "A1".
                                        if (ctrl.ComBoxDataTable.Rows[m][headercolumnname].ToString().Trim().ToUpper() == Ctrl_FieldMapping_Value.Trim().ToUpper())
                                        {

                                            // The selected row, its index, the id and the display
                                            // text are stored together, and the text box is
                                            // written only when its text differs.
                                            ctrl.Ctrl_SelectDataRow = ctrl.ComBoxDataTable.Rows[m];
                                            ctrl.ComBoxItem_Index = m;
                                            ctrl.ReturnID = ctrl.ComBoxDataTable.Rows[m][headercolumnname].ToString();
                                            ctrl.ShowText = ctrl.ComBoxDataTable.Rows[m][bodycolumnname].ToString();
                                            if (((EditText)ctrl.CtrlName).Text != ctrl.ComBoxDataTable.Rows[m][bodycolumnname].ToString())
                                            {
                                                ((EditText)ctrl.CtrlName).Text = ctrl.ComBoxDataTable.Rows[m][bodycolumnname].ToString();
                                            }
                                            // Calling itself on this control passes the new
                                            // selection on to its own dependents; the loop stops
                                            // at the first matching entry.
                                            M_Ctrl_SetValue(ctrl, ref SelCtrlList);
                                            break;  //找到后就退出循环，节省时间
                                        }
                                    }


                                }
                                #endregion
                            }
                            catch
                            {
                            }
                        }
                        #endregion

                        #region 输入框
                        //输入框
                        if (ctrl.CtrlType.ToUpper() == "EditTextValueType".ToUpper())
                        {
                            // Plain input box: its text is taken from the column of the source row
                            // named by Ctrl_FieldMapping, and numeric columns are formatted
                            // through DecmailToString.
                            string CtrlType = _Ctrl.Ctrl_SelectDataRow.Table.Columns[ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString()].DataType.Name;
                            if (CtrlType == "System.Decimal" || CtrlType == "Decimal" || CtrlType == "System.Double" || CtrlType == "Double")
                            {
                                ((EditText)ctrl.CtrlName).Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString()].ToString());
                            }
                            else
                            {
                                ((EditText)ctrl.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString()].ToString();
                            }
                        }
                        #endregion

                        #region "时间控件"
                        // The date is written as yyyy/MM/dd; if the value cannot be parsed as a
                        // date, the text box keeps its old text.
                        if (ctrl.CtrlType.ToUpper() == "CtrlDateTime".ToUpper())
                        {
                            try
                            {
                                ((EditText)ctrl.CtrlName).Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString()].ToString()).ToString("yyyy/MM/dd");
                            }
                            catch { }
                        }
                        #endregion

                        #region "CtrlComboBox_NoEdit"
                        // Non-editable combo: no list is cached; a single lookup query finds the
                        // entry for the source value.
                        if (ctrl.CtrlType.ToUpper() == "CtrlComboBox_NoEdit".ToUpper())
                        {
                            try
                            {
                                string strSql = ctrl.Ctrl_DataRow["Ctrl_QueryDeclaration"].ToString();
                                // Despite the name, this holds the source row's value, not a
                                // column name.
                                string headercolumnname = _Ctrl.Ctrl_SelectDataRow[ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString()].ToString();
                                string headertext = ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[0];
                                string bodytext = ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[1];

                                // The query declaration becomes subquery "a", filtered to rows
                                // whose id column equals the source value with quotes doubled.
                                strSql = "select convert(" + headercolumnname + ",'System.String') as '" + headercolumnname + "' ," + headertext + " as '" + headertext + "' ,"
                                        + bodytext + " as '" + bodytext + "' from (" + strSql + ") a where " + headertext + "='" + headercolumnname.Replace("'", "''") + "'";

                                // When narrowing by name, this control's own
                                // Ctrl_DataField_Subordinate gives the column of the source row to
                                // read.
                                string datacolumn = ctrl.Ctrl_DataRow["Ctrl_DataField_Subordinate"].ToString();
                                string datacolumn_Name = "";

                                if (ctrl.Ctrl_DataRow.Table.Columns.Contains("Ctrl_FieldMapping_Name"))
                                {
                                    datacolumn_Name = ctrl.Ctrl_DataRow["Ctrl_FieldMapping_Name"].ToString();
                                }
                                if (!string.IsNullOrEmpty(datacolumn_Name))
                                {
                                    string Ctrl_FieldMapping_Value = _Ctrl.Ctrl_SelectDataRow[datacolumn].ToString();
                                    strSql = "select convert(" + datacolumn + ",'System.String') as '" + datacolumn + "',"
                                            + strSql + " and " + datacolumn_Name + "='" + Ctrl_FieldMapping_Value.Replace("'", "''") + "'";
                                    ctrl.Ctrl_SelectDataRow = null;
                                    ctrl.ReturnID = "";
                                    ctrl.ShowText = "";
                                    if (((EditText)ctrl.CtrlName).Text != ctrl.ShowText)
                                    {
                                        ((EditText)ctrl.CtrlName).Text = ctrl.ShowText;
                                    }
                                }
                                // Here the custom hook sees the fully built query, whereas the
                                // editable combo branch passes only the raw declaration to it.
                                strSql = User_ChangeClass.Bill_Select_Before_Judge((Context)null, BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref ctrl, strSql, true, this.SelectRow);
                                DataTable TemDtblen = FunctionSet.ExecuteFill(this, strSql, null, false, false);

                                // The same operator permission filter as the editable combo is
                                // applied, here to the single lookup result.
                                if (ctrl.ColumnType == User_ChangeClass.StoreFlag || ctrl.ColumnType == User_ChangeClass.DepartFlag
                                      || ctrl.ColumnType == User_ChangeClass.AttributeFlag || ctrl.ColumnType == User_ChangeClass.StaffFlag)
                                {
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string store_value = "";
                                        foreach (string store_jurisdiction in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(store_value))
                                            {
                                                store_value += ",";
                                            }
                                            store_value += "'" + store_jurisdiction + "'";
                                        }
                                        TemDtblen.DefaultView.RowFilter = "isnull(" + ctrl.Ctrl_DataRow["Ctrl_FieldMapping"].ToString().Split(',')[1] + ",'') in (" + store_value + ") ";
                                        TemDtblen = TemDtblen.DefaultView.ToTable();
                                    }
                                }

                                 
                                // The first returned row is selected, its id becomes the source
                                // value, and the change is passed on to this control's dependents;
                                // with no rows the control is left unchanged, or left cleared if
                                // it was narrowed.
                                if (TemDtblen.Rows.Count > 0)
                                {
                                    ctrl.Ctrl_SelectDataRow = TemDtblen.Rows[0];
                                    ctrl.ComBoxItem_Index = 0;
                                    ctrl.ShowText = ctrl.Ctrl_SelectDataRow[bodytext].ToString();
                                    ctrl.ReturnID = headercolumnname;
                                    if (((EditText)ctrl.CtrlName).Text != ctrl.Ctrl_SelectDataRow[bodytext].ToString())
                                    {
                                        ((EditText)ctrl.CtrlName).Text = ctrl.Ctrl_SelectDataRow[bodytext].ToString();
                                    }
                                    M_Ctrl_SetValue(ctrl, ref SelCtrlList);
                                }
                            }
                            catch
                            {
                            }
                        }
                        #endregion
                    }
                }
            }
        }
        #endregion
                #region "选择条件之后方法" 

        /// <summary>
        ///点击了查询按钮之后执行的方法
        /// </summary>
        /// <param name="CurrCtrl"></param>
        /// <param name="IsM"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {


        }
        #endregion
    }
}
