/*
 * Finds the first existing detail row that matches the current inputs, and pushes a control's
 * selected row out to the controls that depend on it. FindGoodsList builds a DataTable.Select
 * filter from every control in D_CtrlList flagged IsMapping_DtM. It then lets
 * User_ChangeClass.Bill_FindGoodsList_Filter rewrite that filter, adds a clause on the sign of the
 * entered quantity, and returns the first matching row of D_DataTable or null. M_Ctrl_SetValue
 * finds each control whose DataBack names the changed control's TableColumn. It then refreshes
 * that control's candidate list or copies a value into it, and calls itself so chains of dependent
 * controls update in turn. Both methods read shared state: the control lists, D_DataTable,
 * Ctrl_D_GoodsNumber, D_Qty_ColumnName and CommonVariable.Store_Jurisdiction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace XH_Bill_SN
{
    /// <summary>
    /// 单据主功能类
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 查找货品列表与输数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DataRow FindGoodsList()
        {
            // Any exception thrown while building or running the filter, such as an unknown column
            // name or a malformed expression, is caught below, reported through
            // FunctionSet.MessgeError, and turned into a null result.
            try
            {
                #region 获取主表的与子表的关联用于子表单据列表输入的匹配查询
                // str_Info accumulates a DataTable.Select expression whose clauses are joined with
                // " And "; it stays empty when no control contributes a clause.
                string str_Info = "";
                // Only controls whose config row has IsMapping_DtM set add a clause, each pairing
                // the control's value with its D_TableColumn.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage Ctrl_DM = D_CtrlList[i];

                    if (Convert.ToBoolean(Ctrl_DM.Ctrl_DataRow["IsMapping_DtM"]))
                    {
                        //要关联的值
                        string MValue = Ctrl_DM.Ctrl_DataRow["M_TableColumn"].ToString();
                        // The control's displayed text is the default value; for TextViewComBox
                        // and ComBoxCommon the selected ReturnID is used instead, so the clause
                        // compares against the ID rather than the shown text.
                        string ChildValue = Ctrl_DM.ShowText;

                        if (Ctrl_DM.CtrlType.ToUpper() == "TextViewComBox".ToUpper() || Ctrl_DM.CtrlType.ToUpper() == "ComBoxCommon".ToUpper())
                            ChildValue = Ctrl_DM.ReturnID;

                        // Int and Decimal values are written without quotes, e.g. D_TableColumn
                        // "StoreID" with value "5" gives "StoreID=5".
                        if (Ctrl_DM.DataType.ToUpper() == "Int".ToUpper() || Ctrl_DM.DataType.ToUpper() == "Decimal".ToUpper())
                        {
                            // An empty numeric value cannot be written after "=", so the clause
                            // falls back to a null test, optionally widened by M_TableColumn when
                            // that setting is a number.
                            if (ChildValue == null || ChildValue.Trim() == "")
                            {
                                bool IsNum = false;
                                // IsNum is true only when M_TableColumn is non-empty and
                                // FunctionSet.IsNumberic accepts it.
                                if (MValue != "")
                                {
                                    if (FunctionSet.IsNumberic(MValue))
                                        IsNum = true;
                                }

                                // When the header column setting is itself numeric, it is combined
                                // with "is null". Either may hold, so this clause matches when the
                                // column equals that number or is null.
                                if (IsNum)
                                {
                                    // Example: D_TableColumn "ColorID" and M_TableColumn "0" give
                                    // "(ColorID=0 Or ColorID is null)"; the parentheses keep a
                                    // following " And " from binding to only one side of the Or.
                                    if (str_Info == "")
                                        str_Info = "(" + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "=" + MValue + " Or " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null)";
                                    else
                                        str_Info += " And (" + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "=" + MValue + " Or " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null)";
                                }
                                else
                                {
                                    // A non-numeric or empty M_TableColumn leaves only the null
                                    // test, e.g. "ColorID is null".
                                    if (str_Info == "")
                                        str_Info = Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null";
                                    else
                                        str_Info += " And " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null";
                                }
                            }
                            else
                            {
                                // A filled numeric value is matched exactly, e.g. " And StoreID=5"
                                // when this is not the first clause.
                                if (str_Info == "")
                                    str_Info = Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "=" + ChildValue;
                                else
                                    str_Info += " And " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "=" + ChildValue;
                            }
                        }
                        else if (Ctrl_DM.DataType.ToUpper() == "Date".ToUpper() && D_DataTable.Columns[Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString()].DataType.ToString() == "System.DateTime")
                        {
                            // This branch runs only when the control is a Date and the detail
                            // table column really is System.DateTime; the value is quoted so
                            // Select reads it as a date literal, and an empty date becomes "is
                            // null".
                            if (str_Info == "")
                            {
                                if (ChildValue == null || ChildValue.Trim() == "")
                                    str_Info = Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null";
                                else
                                    str_Info = Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "='" + ChildValue + "'";
                            }
                            else
                            {
                                if (ChildValue == null || ChildValue.Trim() == "")
                                    str_Info += " And " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + " is null";
                                else
                                    str_Info += " And " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "='" + ChildValue + "'";
                            }
                        }
                        else
                        {
                            // All other cases, including Date controls whose detail column is not
                            // DateTime, compare as quoted text; an empty or null value produces
                            // "=''" rather than a null test.
                            if (str_Info == "")
                                str_Info = Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "='" + ChildValue + "'";
                            else
                                str_Info += " And " + Ctrl_DM.Ctrl_DataRow["D_TableColumn"].ToString() + "='" + ChildValue + "'";
                        }
                    }
                }
                #endregion

                // The hook receives the filter by ref together with the barcode checkbox state and
                // the goods-number control, and may rewrite or clear it; only its result decides
                // whether a search happens.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref str_Info, false, "", false, this.Check_Barcode.Checked, Ctrl_D_GoodsNumber);
                // An empty filter means there is nothing to match on, so null is returned instead
                // of running Select.
                if (str_Info != "")
                {
                    //判断录入数量是否>0
                    try
                    {
                        // The entered amount picks the sign of matching rows: "3" or "0" appends "
                        // And Qty>0", while "-2" appends " And Qty< 0", where Qty stands for
                        // D_Qty_ColumnName.
                        if (Ctrl_D_GoodsNumber != null)
                        {
                            if (Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText.Trim()) >= 0)
                            {
                                str_Info += " And " + D_Qty_ColumnName + ">0";
                            }
                            else
                            {
                                str_Info += " And " + D_Qty_ColumnName + "< 0";
                            }
                        }
                    }
                    catch { }

                    //查找是否有符合列表
                    DataRow[] Find_Rows = this.D_DataTable.Select(str_Info);
                    // When several rows match, only the first row Select returns is used.
                    if (Find_Rows.Length > 0)
                        return Find_Rows[0];
                }

                return null;
            }
            catch (Exception ex)
            {
                // The error is shown with the "goods not found" text and the bill name, which is
                // replaced by an empty string when null.
                FunctionSet.MessgeError(this, ex, "", "货品不存在", (this.BillName == null ? "" : this.BillName), true);
                return null;
            }
        }


        /// <summary>
        /// 控件的值改变后,对关联的值进行设置与刷新下拉框内容(主要是针对仓库库存)
        /// </summary>
        /// <param name="_Ctrl">值改变后的控件</param>
        /// <param name="SelCtrlList">主头或是子表列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl, ref List<CtrlMessage> SelCtrlList)
        {
            // Every value pushed to dependents is read from _Ctrl.Ctrl_SelectDataRow, so without a
            // selection there is nothing to propagate.
            if (_Ctrl.Ctrl_SelectDataRow == null)
                return;

            // A control with a blank TableColumn has no dependents; a match requires the trimmed
            // DataBack of another control to equal this trimmed TableColumn.
            if (_Ctrl.Ctrl_DataRow["TableColumn"].ToString().Trim() != "")
            {
                // Each matching control is passed through the ComBoxSum block and then through one
                // branch of the separate ComBoxBase / DataTimePicker / ComBoxCommon chain.
                for (int i = 0; i < SelCtrlList.Count; i++)
                {
                    CtrlMessage Ctrl = SelCtrlList[i];
                    if (Ctrl.Ctrl_DataRow["DataBack"].ToString().Trim() == _Ctrl.Ctrl_DataRow["TableColumn"].ToString().Trim())
                    {
                        #region 下拉框-改变后刷新下拉候选列表
                        // ComBoxSum: rebuild the candidate list and, when possible, reselect the
                        // entry matching the changed control's value.
                        if (Ctrl.CtrlType.ToUpper() == "ComBoxSum".ToUpper())
                        {
                            #region 刷新下拉框
                            try
                            {
                                bool IsExtraWhere = false; //额外的过滤

                                #region 判断下拉框的SQL语句里是否有额外的过滤，如果有额外的过滤:进行重组设为额外过滤
                                // The raw SelectSQL first goes through the
                                // Bill_Select_Before_Judge hook, which can rewrite it using the
                                // header and detail lists and the current control.
                                string str_sql = User_ChangeClass.Bill_Select_Before_Judge(null, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["SelectSQL"].ToString(), false, this.SelectRow);
                                string str_IDColumn = Ctrl.Ctrl_DataRow["TableColumn"].ToString();
                                string str_FindColumn = "";
                                // ComBoxExtraFilter is read only when the config table has that
                                // column, so config rows without it do not throw here.
                                if (Ctrl.Ctrl_DataRow.Table.Columns.Contains("ComBoxExtraFilter"))
                                {
                                    str_FindColumn = Ctrl.Ctrl_DataRow["ComBoxExtraFilter"].ToString();
                                }
                                if (!string.IsNullOrEmpty(str_FindColumn))
                                {
                                    // The filter value is the changed control's selected row at
                                    // this dependent's TableColumn; single quotes are doubled, so
                                    // O'Neil becomes 'O''Neil'.
                                    string str_ColumnValue = _Ctrl.Ctrl_SelectDataRow[str_IDColumn].ToString();

                                    str_sql = "Select * From ( " + str_sql + ") T Where " + str_FindColumn + "='" + str_ColumnValue.Replace("'", "''") + "'";
                                    IsExtraWhere = true;

                                    // Clearing str_IDColumn skips the reselection step below, and
                                    // the dependent's selection and text are reset so the user
                                    // picks again from the narrowed list.
                                    str_IDColumn = "";
                                    Ctrl.Ctrl_SelectDataRow = null;
                                    Ctrl.ReturnID = "";
                                    Ctrl.ShowText = "";
                                    if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
                                        ((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
                                }
                                #endregion

                                // A cached ComBoxDataTable is reused unless none exists yet or the
                                // extra filter made the query depend on the selected value, which
                                // needs a fresh fetch.
                                if (Ctrl.ComBoxDataTable == null || IsExtraWhere)//可能是带多条件从服务器中找数据
                                {
                                    Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, str_sql, null, true, false);
                                }

                                #region 根据单位与仓库类数据启用的数据权限
                                string str_Type = Ctrl.ColumnType;
                                // The store permission filter applies only to these four
                                // ColumnType values and only when Store_Jurisdiction is non-empty.
                                // With entries A and B it builds " 'A', 'B'", giving "Name in (
                                // 'A', 'B')", where Name is the second part of IDColumn.
                                if (str_Type == "BaseID/OrgUID" || str_Type == "BaseID/MD5Search" || str_Type == "HaveStore" || str_Type == "BommHaveStore")
                                {
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string Str_FilterValue = "";
                                        foreach (string Str_Juridiction in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(Str_FilterValue))
                                                Str_FilterValue += ",";

                                            Str_FilterValue = Str_FilterValue + " '" + Str_Juridiction + "'";
                                        }

                                        Ctrl.ComBoxDataTable.DefaultView.RowFilter = "" + Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[1] + " in (" + Str_FilterValue + ")";
                                        // DefaultView.ToTable materialises the filtered rows, so
                                        // ComBoxDataTable itself, and with it any later cached
                                        // use, holds only permitted rows.
                                        Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                                #endregion

                                // ComBox_Items has one slot per row plus a trailing empty entry: 3
                                // rows give length 4 with items[3] = "", and 0 rows give a single
                                // "".
                                Ctrl.ComBox_Items = new string[1];
                                if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];

                                for (int j = 0; j < Ctrl.ComBoxDataTable.Rows.Count; j++)
                                {
                                    Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[1]].ToString();
                                }
                                Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";

                                // Without an extra filter, the row whose ID (the first part of
                                // IDColumn) equals the changed control's value is reselected,
                                // comparing trimmed, upper-cased text.
                                if (!string.IsNullOrEmpty(str_IDColumn))
                                {
                                    string Str_CheckValue = _Ctrl.Ctrl_SelectDataRow[str_IDColumn].ToString();
                                    string Str_IDColumn = Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[0];
                                    string Str_ShowColumn = Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[1];

                                    for (int k = 0; k < Ctrl.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        if (Ctrl.ComBoxDataTable.Rows[k][Str_IDColumn].ToString().Trim().ToUpper() == Str_CheckValue.Trim().ToUpper())
                                        {
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[k];
                                            Ctrl.ComBoxItem_Index = k;
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[k][Str_IDColumn].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[k][Str_ShowColumn].ToString();
                                            if (((EditText)Ctrl.CtrlName).Text != Ctrl.ComBoxDataTable.Rows[k][Str_ShowColumn].ToString())
                                                ((EditText)Ctrl.CtrlName).Text = Ctrl.ComBoxDataTable.Rows[k][Str_ShowColumn].ToString();
                                            // Selecting this dependent recurses so its own
                                            // dependents update; break stops at the first matching
                                            // row.
                                            M_Ctrl_SetValue(Ctrl, ref SelCtrlList);
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { }
                            #endregion
                        }
                        #endregion

                        #region 选择框-刷新关联的值信息
                        // ComBoxBase copies the same-named column from the changed control's
                        // selected row into the text field.
                        if (Ctrl.CtrlType.ToUpper() == "ComBoxBase".ToUpper())
                        {
                            #region 类型相关则等于返回值
                            // String, Decimal, Int32 and Double columns pass through
                            // FunctionSet.DecmailToString; columns of any other type use plain
                            // ToString.
                            if (_Ctrl.Ctrl_SelectDataRow.Table.Columns[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].DataType.Name == "String"
                                || _Ctrl.Ctrl_SelectDataRow.Table.Columns[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].DataType.Name == "Decimal"
                                || _Ctrl.Ctrl_SelectDataRow.Table.Columns[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].DataType.Name == "Int32"
                                || _Ctrl.Ctrl_SelectDataRow.Table.Columns[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].DataType.Name == "Double")
                            {
                                ((EditText)Ctrl.CtrlName).Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].ToString());
                            }
                            else
                            {
                                ((EditText)Ctrl.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].ToString();
                            }
                            #endregion
                        }
                        else if (Ctrl.CtrlType.ToUpper() == "DataTimePicker".ToUpper())
                        {
                            #region 日期转换
                            // The value is written as yyyy-MM-dd; if it cannot be parsed as a
                            // date, Convert.ToDateTime throws and the empty catch leaves the text
                            // unchanged.
                            try
                            {
                                ((EditText)Ctrl.CtrlName).Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].ToString()).ToString("yyyy-MM-dd");
                            }
                            catch { }
                            #endregion
                        }
                        else if (Ctrl.CtrlType.ToUpper() == "ComBoxCommon".ToUpper())
                        {
                            #region 普通框-刷新下拉候选列表与默认选择
                            try
                            {
                                #region 刷新内容
                                // Here the first part of IDColumn is the filter column
                                // (str_ShowColumn) and the second part is the displayed value
                                // (str_IDValue).
                                string str_sql = Ctrl.Ctrl_DataRow["SelectSQL"].ToString();
                                string str_IDColumn = Ctrl.Ctrl_DataRow["TableColumn"].ToString();
                                string str_ColumnValue = _Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["TableColumn"].ToString()].ToString();
                                string str_ShowColumn = Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[0];
                                string str_IDValue = Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[1];


                                #region 判断下拉框的SQL语句里是否有额外的过滤，如果有额外的过滤:进行重组设为额外过滤
                                // The SQL is always wrapped to keep only rows matching the changed
                                // value. Example: SelectSQL "Select * From X" with IDColumn
                                // "Code,Name" and value A1 gives "Select * From ( Select * From X)
                                // T Where Code='A1'".
                                str_sql = "Select * From ( " + str_sql + ") T Where " + str_ShowColumn + "='" + str_ColumnValue.Replace("'", "''") + "'";

                                // Unlike ComBoxExtraFilter, ComBoxCommonFilter is read without a
                                // Contains check; a missing column throws, and the empty catch
                                // skips this control's refresh.
                                string str_FindColumn = Ctrl.Ctrl_DataRow["ComBoxCommonFilter"].ToString();
                                if (!string.IsNullOrEmpty(str_FindColumn))
                                {
                                    // str_FindValue is read from the same column as
                                    // str_ColumnValue, so the extra wrap filters
                                    // ComBoxCommonFilter by that same value and clears the
                                    // dependent's current selection.
                                    string str_FindValue = _Ctrl.Ctrl_SelectDataRow[str_IDColumn].ToString();
                                    str_sql = "Select * From ( " + str_sql + ") T Where " + str_FindColumn + "='" + str_FindValue.Replace("'", "''") + "'";
                                    Ctrl.Ctrl_SelectDataRow = null;
                                    Ctrl.ReturnID = "";
                                    Ctrl.ShowText = "";
                                    if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
                                        ((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
                                }

                                #region 业务过滤
                                // Here the hook sees the already wrapped SQL, unlike the ComBoxSum
                                // branch, where it receives the raw SelectSQL.
                                str_sql = User_ChangeClass.Bill_Select_Before_Judge(null, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref Ctrl, str_sql, false, this.SelectRow);
                                #endregion

                                #endregion

                                // The result stays local: ComBoxDataTable and ComBox_Items are not
                                // updated by this branch.
                                DataTable tmp_DataTable = FunctionSet.ExecuteFill(this, str_sql, null, false, false);

                                #region 根据仓库类数据启用的数据权限
                                // The same store permission filter as above narrows the fetched
                                // rows by the second part of IDColumn.
                                string str_Type = Ctrl.ColumnType;
                                if (str_Type == "BaseID/OrgUID" || str_Type == "BaseID/MD5Search" || str_Type == "HaveStore" || str_Type == "BommHaveStore")
                                {
                                    if (CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string Str_FilterValue = "";
                                        foreach (string Str_Juridiction in CommonVariable.Store_Jurisdiction)
                                        {
                                            if (!string.IsNullOrWhiteSpace(Str_FilterValue))
                                                Str_FilterValue += ",";

                                            Str_FilterValue = Str_FilterValue + " '" + Str_Juridiction + "'";
                                        }

                                        tmp_DataTable.DefaultView.RowFilter = "" + Ctrl.Ctrl_DataRow["IDColumn"].ToString().Split(',')[1] + " in (" + Str_FilterValue + ")";
                                        tmp_DataTable = tmp_DataTable.DefaultView.ToTable();
                                    }
                                }
                                #endregion
                                #endregion

                                #region 选择默认值
                                // The first row becomes the default selection, and ReturnID takes
                                // the changed control's value rather than a value read from that
                                // row. With no rows, the control keeps its state, which is cleared
                                // only if the ComBoxCommonFilter branch ran.
                                if (tmp_DataTable.Rows.Count > 0)
                                {
                                    #region 在选项中找返回值，并设置控件的值与选择值
                                    Ctrl.Ctrl_SelectDataRow = tmp_DataTable.Rows[0];
                                    Ctrl.ComBoxItem_Index = 0;
                                    Ctrl.ShowText = Ctrl.Ctrl_SelectDataRow[str_IDValue].ToString();
                                    Ctrl.ReturnID = str_ColumnValue;
                                    if (((EditText)Ctrl.CtrlName).Text != Ctrl.Ctrl_SelectDataRow[str_IDValue].ToString())
                                        ((EditText)Ctrl.CtrlName).Text = Ctrl.Ctrl_SelectDataRow[str_IDValue].ToString();

                                    //向下递归
                                    M_Ctrl_SetValue(Ctrl, ref SelCtrlList);
                                    #endregion
                                }
                                #endregion
                            }
                            catch { }
                            #endregion
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// 用于特定过滤部是，比如重量单据中的商品与包装返回
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {
        }
    }
}
