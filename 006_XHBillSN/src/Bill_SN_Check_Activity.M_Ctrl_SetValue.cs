/*
 * Pushes a selection made in one control on to the controls that depend on it. When the source
 * control names a header-reference field, each control in SelCtrlList whose detail-to-header
 * property matches that field is refreshed by its control type. Non-ledger combo boxes reload
 * their item table and reselect the matching row, text boxes copy the value, date boxes reformat
 * it, and editable combo boxes query one row. A combo-type control that gets a new selection calls
 * M_Ctrl_SetValue again with itself as the source, so changes cascade along chains of linked
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace XH_Bill_SN
{
    /// <summary>
    /// 验单引用
    /// </summary>
    public partial class Bill_SN_Check_Activity : Android.App.Activity
    {
        /// <summary>
        /// 控件值设置
        /// </summary>
        /// <param name="_Ctrl">当前正在选择返回值的控件</param>
        /// <param name="SelCtrlList">控件列表【流水账明细、工厂采购单明细、工厂订货明细列表集合】</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void M_Ctrl_SetValue(FentaRix.Struct_Class.CtrlMessage _Ctrl, ref System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> SelCtrlList)
        {
            // Without a selected row there is nothing to propagate, and every branch below reads
            // its values from _Ctrl.Ctrl_SelectDataRow.
            if (_Ctrl.Ctrl_SelectDataRow == null)
            {
                return;
            }

            //对已有对所选中的值相关连的控件进行重新赋值
            if (_Ctrl.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.引用头表字段名.ToString()].ToString().Trim() != "")
            {
                // This loop runs only when the source control's header-reference field is
                // non-blank after trimming. The whole list is scanned, so one selection can update
                // several controls.
                for (int i = 0; i < SelCtrlList.Count; i++)
                {
                    FentaRix.Struct_Class.CtrlMessage _Ctrl_2 = SelCtrlList[i];
                    // Both sides are trimmed before comparing, so stray spaces in the relation
                    // settings do not stop a match.
                    if (_Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.明细里对头表属性.ToString()].ToString().Trim() == _Ctrl.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.引用头表字段名.ToString()].ToString().Trim())
                    {
                        #region  10000 不参与流水账的控件,再次赋值
                        // Control types are compared case-insensitively by upper-casing both
                        // sides. The four type blocks are separate if statements, and each control
                        // matches at most one of them.
                        if (_Ctrl_2.CtrlType.ToUpper() == XH_Struct_Class_2017SN.CtrlMessage_str.EnumSType.COMBOBOX_不参与流水账的控件.ToString().ToUpper())
                        {
                            // Any exception in this block is swallowed. The control keeps whatever
                            // state it had reached, and the loop moves on to the next control.
                            try
                            {
                                bool ReturnValueTable_WhereBool = false;//是否通过限制表值来设置下拉框的范围
                                // The dropdown query starts from the helper-table setting passed
                                // through Bill_Select_Before_Judge, together with the bill name,
                                // type id, both control lists and SelectRow. The returned string
                                // is the query text used below.
                                string Bill_SetBefore_ShowString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref _Ctrl_2, _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉框协助表.ToString()].ToString(), true, this.SelectRow);//执行下拉框前需要执行的SQL语句（已把原值变为替换符号）,参数Bill_SetBefore_ShowString\n
                                // This names the column in the source's selected row whose value
                                // drives this control. The column is read from the relation row
                                // under the name returned by ReadStoredString(13096).
                                string ValueTable_LinkColumns = _Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString();
                                string ValueTable_WhereLink = "";
                                // The relation table may not contain the link column. Checking
                                // first avoids the DataRow indexer throwing for a missing column.
                                if (_Ctrl_2.Ctrl_DataRow.Table.Columns.Contains(XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.协助表联系字段.ToString()))//检测一下是否表中包括外键关联字段
                                {
                                    ValueTable_WhereLink = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.协助表联系字段.ToString()].ToString();
                                }
                                //////检测流水账主表是否有关系字段
                                if (!string.IsNullOrEmpty(ValueTable_WhereLink))
                                {
                                    // When a link field is set, the query is wrapped with stored
                                    // text and a condition of the form link='value'. Single quotes
                                    // are doubled so that a value such as O'Neil becomes O''Neil
                                    // inside the literal.
                                    string VT_M_value = _Ctrl.Ctrl_SelectDataRow[ValueTable_LinkColumns].ToString();
                                    Bill_SetBefore_ShowString = Licensing.Core.ResourceStrings.ReadStoredString(9132) + Bill_SetBefore_ShowString + Licensing.Core.ResourceStrings.ReadStoredString(13174) + ValueTable_WhereLink + "='" + VT_M_value.Replace("'", "''") + "'";
                                    // This flag forces the item table to be reloaded below, even
                                    // when one is already cached.
                                    ReturnValueTable_WhereBool = true;

                                    //清空值
                                    ValueTable_LinkColumns = "";
                                    // The item list is now scoped to a new link value, so the old
                                    // selection is cleared. Because ValueTable_LinkColumns was
                                    // emptied just above, the reselection step further down is
                                    // skipped on this path. The EditText is written only when its
                                    // text actually differs.
                                    _Ctrl_2.Ctrl_SelectDataRow = null;
                                    _Ctrl_2.ReturnID = "";
                                    _Ctrl_2.ShowText = "";
                                    if (((Android.Widget.EditText)_Ctrl_2.CtrlName).Text != _Ctrl_2.ShowText)
                                    {
                                        ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = _Ctrl_2.ShowText;
                                    }
                                }
                                // The item table is cached in ComBoxDataTable. It is queried again
                                // only when missing or when a link condition changed the query.
                                if (_Ctrl_2.ComBoxDataTable == null || ReturnValueTable_WhereBool)
                                {
                                    _Ctrl_2.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, Bill_SetBefore_ShowString, null, true);
                                }

                                switch (_Ctrl_2.ColumnType)
                                {
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_NumberString://数字编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_NumberInt://数字编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_CharString://字符编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_CharInt://字符编号
                                        // For the four numbered and coded kinds, a non-empty
                                        // Store_Jurisdiction restricts rows to those whose display
                                        // column (the second comma-separated part of the
                                        // dropdown-value field) is in that list. An empty list
                                        // applies no filter.
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)//大于零时有值
                                        {
                                            string WhereStr = "";
                                            foreach (string item_where in FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction)
                                            {
                                                // The comma goes only before items after the first.
                                                // For example, entries A and B give 'A','B', and the
                                                // filter becomes [col] in('A','B').
                                                if (!string.IsNullOrWhiteSpace(WhereStr))
                                                {
                                                    WhereStr += ",";
                                                }
                                                WhereStr += "'" + item_where + "'";
                                            }
                                            _Ctrl_2.ComBoxDataTable.DefaultView.RowFilter = "[" + _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[1] + @"] in(" + WhereStr + ")";//条件(Where场合)
                                            // ToTable copies the filtered view into a new table
                                            // that replaces the cached one. Later uses of
                                            // ComBoxDataTable therefore see only the permitted
                                            // rows.
                                            _Ctrl_2.ComBoxDataTable = _Ctrl_2.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                        break;
                                    default:
                                        break;
                                }
                                //重设下拉框对象
                                _Ctrl_2.ComBox_Items = new string[1];
                                // The array holds one slot per row plus a final blank slot, which
                                // lets the user pick again. For example, 3 rows give length 4,
                                // with items 0 to 2 filled from the display column and item 3 set
                                // to "". With zero rows the array keeps length 1 and holds only
                                // the blank.
                                if (_Ctrl_2.ComBoxDataTable.Rows.Count > 0)
                                {
                                    _Ctrl_2.ComBox_Items = new string[_Ctrl_2.ComBoxDataTable.Rows.Count + 1];//最后一个是让用户重新选择
                                }
                                for (int idex = 0; idex < _Ctrl_2.ComBoxDataTable.Rows.Count; idex++)
                                {
                                    // The dropdown-value field must have at least two
                                    // comma-separated parts: the first is the key column and the
                                    // second the display column. With fewer parts, Split(',')[1]
                                    // throws into the catch above.
                                    _Ctrl_2.ComBox_Items[idex] = _Ctrl_2.ComBoxDataTable.Rows[idex][_Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[1]].ToString();
                                }
                                _Ctrl_2.ComBox_Items[_Ctrl_2.ComBoxDataTable.Rows.Count] = "";//最后一个是让用户重新选择

                                //当找到数据时开始赋值
                                if (ValueTable_LinkColumns != "")
                                {
                                    // This runs only when no link condition was applied. The
                                    // source row's value in the link column is compared with each
                                    // row's key column, trimmed and case-insensitively. The first
                                    // matching row supplies the selection, its index, ReturnID and
                                    // ShowText.
                                    string M_Column_value = _Ctrl.Ctrl_SelectDataRow[ValueTable_LinkColumns].ToString();//主表中要替换的值
                                    string V_KeyColumn = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[0];//当前要替换的对象字段名-Key（ReturnID）
                                    string V_ShowColumns = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[1];//当前要替换的对象字段名-Value(ShowText)

                                    for (int idexM = 0; idexM < _Ctrl_2.ComBoxDataTable.Rows.Count; idexM++)
                                    {
                                        if (_Ctrl_2.ComBoxDataTable.Rows[idexM][V_KeyColumn].ToString().Trim().ToUpper() == M_Column_value.Trim().ToUpper())
                                        {
                                            _Ctrl_2.Ctrl_SelectDataRow = _Ctrl_2.ComBoxDataTable.Rows[idexM];
                                            _Ctrl_2.ComBoxItem_Index = idexM;
                                            _Ctrl_2.ReturnID = _Ctrl_2.ComBoxDataTable.Rows[idexM][V_KeyColumn].ToString();
                                            _Ctrl_2.ShowText = _Ctrl_2.ComBoxDataTable.Rows[idexM][V_ShowColumns].ToString();

                                            if (((Android.Widget.EditText)_Ctrl_2.CtrlName).Text != _Ctrl_2.ComBoxDataTable.Rows[idexM][V_ShowColumns].ToString())
                                            {
                                                ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = _Ctrl_2.ComBoxDataTable.Rows[idexM][V_ShowColumns].ToString();
                                            }
                                            // Recursing with _Ctrl_2 as the source pushes its new
                                            // selection on to the controls linked to it. The break
                                            // stops at the first matching row.
                                            this.M_Ctrl_SetValue(_Ctrl_2, ref SelCtrlList);//继续并联替换
                                            break;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        #endregion

                        #region  20000 文本型
                        // Text boxes take their value straight from the source's selected row. The
                        // column name comes from the same relation field that the combo branch
                        // uses as its link column.
                        if (_Ctrl_2.CtrlType.ToUpper() == XH_Struct_Class_2017SN.CtrlMessage_str.EnumSType.TEXT_文本框.ToString().ToUpper())//文本型
                        {

                            // The column's .NET type name is compared with DbType member names.
                            // Decimal, Double, Int32 and Single have the same names in both, so
                            // those numeric columns are formatted by DecmailToString. Other types,
                            // such as String, are copied as raw text.
                            string ColumnType = _Ctrl.Ctrl_SelectDataRow.Table.Columns[_Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString()].DataType.Name;
                            if (ColumnType == System.Data.DbType.Decimal.ToString() || ColumnType == System.Data.DbType.Double.ToString() || ColumnType == System.Data.DbType.Int32.ToString() || ColumnType == System.Data.DbType.Single.ToString())
                            {
                                ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[_Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString()].ToString());
                            }
                            else
                            {
                                ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow[_Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString()].ToString();
                            }
                       
                        }
                        #endregion

                        #region  30000 日期型
                        // Date boxes are parsed with Convert.ToDateTime and shown in a
                        // year-month-day pattern with Chinese unit characters.
                        if (_Ctrl_2.CtrlType.ToUpper() == XH_Struct_Class_2017SN.CtrlMessage_str.EnumSType.DATE_日期框.ToString().ToUpper())//日期型
                        {
                            // A value that is empty or cannot be parsed as a date throws. The
                            // exception is swallowed and the box keeps its previous text.
                            try
                            {
                                ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[_Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString()].ToString()).ToString("yyyy年MM月dd日");
                            }
                            catch { }
                        }
                        #endregion

                        #region  40000 可编辑对象
                        // Editable combo boxes are filled by querying the helper table for the
                        // single row whose key equals the source's value.
                        if (_Ctrl_2.CtrlType.ToUpper() == XH_Struct_Class_2017SN.CtrlMessage_str.EnumSType.EDITTEXT_可编辑下拉框.ToString().ToUpper())//规格
                        {
                            try
                            {
                                // The key column (VK_1) and display column (VS_1) come from the
                                // dropdown-value field split on commas.
                                string Bill_SetBefore_ShowString_1 = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉框协助表.ToString()].ToString();
                                string _M_IDvalue_1 = _Ctrl.Ctrl_SelectDataRow[_Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString()].ToString();
                                string VK_1 = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[0];
                                string VS_1 = _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[1];
                                // For example, key column Code and source value abc produce the
                                // stored prefix, then the helper table, then WHERE Code='abc'.
                                // Quotes in the value are doubled, as in the other branch.
                                Bill_SetBefore_ShowString_1 = Licensing.Core.ResourceStrings.ReadStoredString(6192) + Bill_SetBefore_ShowString_1 + " WHERE " + VK_1 + "='" + _M_IDvalue_1.Replace("'", "''") + "'";
                                string ValueTable_LinkColumns_1 = _Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13096)].ToString();
                                // The optional link field is read here without a column-presence
                                // check. A missing column raises into the catch below, and the
                                // control is left unchanged.
                                string ValueTable_WhereLink_1 = _Ctrl_2.Ctrl_DataRow[Licensing.Core.ResourceStrings.ReadStoredString(13204)].ToString();
                                // A link value wraps the query in an extra condition and clears
                                // the control's previous selection and text, as in the non-ledger
                                // branch.
                                if (!string.IsNullOrEmpty(ValueTable_WhereLink_1))
                                {
                                    string VT_M_value_1 = _Ctrl.Ctrl_SelectDataRow[ValueTable_LinkColumns_1].ToString();
                                    Bill_SetBefore_ShowString_1 = Licensing.Core.ResourceStrings.ReadStoredString(9132) + Bill_SetBefore_ShowString_1 + Licensing.Core.ResourceStrings.ReadStoredString(13174) + ValueTable_WhereLink_1 + "='" + VT_M_value_1.Replace("'", "''") + "'";
                                    _Ctrl_2.Ctrl_SelectDataRow = null;
                                    _Ctrl_2.ReturnID = "";
                                    _Ctrl_2.ShowText = "";
                                    if (((Android.Widget.EditText)_Ctrl_2.CtrlName).Text != _Ctrl_2.ShowText)
                                    {
                                        ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = _Ctrl_2.ShowText;
                                    }
                                }
                                //执行替换
                                Bill_SetBefore_ShowString_1 = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(null, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref _Ctrl_2, Bill_SetBefore_ShowString_1, true, this.SelectRow);//执行下拉框前需要执行的SQL语句（已把原值变为替换符号）,参数Bill_SetBefore_ShowString\n
                                // Unlike the non-ledger branch, this branch applies
                                // Bill_Select_Before_Judge only after the WHERE clauses are added.
                                // Its result is held in a local table and never cached on the
                                // control, so it is queried again on every propagation.
                                System.Data.DataTable ComBoxDataTable_1 = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, Bill_SetBefore_ShowString_1, null);

                                switch (_Ctrl_2.ColumnType)
                                {
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_NumberString://数字编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_NumberInt://数字编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_CharString://字符编号
                                    case XH_Struct_Class_2017SN.UserTableNotice.UserBillKind.Kind_CharInt://字符编号
                                        if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)//大于零时有值
                                        {
                                            string WhereStr = "";
                                            foreach (string item_where in FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction)
                                            {
                                                if (!string.IsNullOrWhiteSpace(WhereStr))
                                                {
                                                    WhereStr += ",";
                                                }
                                                WhereStr += "'" + item_where + "'";
                                            }
                                            ComBoxDataTable_1.DefaultView.RowFilter = "[" + _Ctrl_2.Ctrl_DataRow[XH_Struct_Class_2017SN.CtrlRelationMessage_str.Column_OrderByEnum.下拉值字段.ToString()].ToString().Split(',')[1] + @"] in(" + WhereStr + ")";//条件(Where场合)
                                            ComBoxDataTable_1 = ComBoxDataTable_1.DefaultView.ToTable();
                                        }

                                        break;
                                    default:
                                        break;
                                }
                                // The first returned row becomes the selection. ReturnID is set to
                                // the source's value rather than read from the row. With no rows,
                                // the control keeps its earlier or just-cleared state and the
                                // cascade stops here.
                                if (ComBoxDataTable_1.Rows.Count > 0)
                                {
                                    _Ctrl_2.Ctrl_SelectDataRow = ComBoxDataTable_1.Rows[0];
                                    _Ctrl_2.ComBoxItem_Index = 0;
                                    _Ctrl_2.ShowText = _Ctrl_2.Ctrl_SelectDataRow[VS_1].ToString();
                                    _Ctrl_2.ReturnID = _M_IDvalue_1;
                                    if (((Android.Widget.EditText)_Ctrl_2.CtrlName).Text != _Ctrl_2.Ctrl_SelectDataRow[VS_1].ToString())
                                    {
                                        ((Android.Widget.EditText)_Ctrl_2.CtrlName).Text = _Ctrl_2.Ctrl_SelectDataRow[VS_1].ToString();
                                    }
                                    // The cascade continues from this control, so anything linked
                                    // to it is refreshed in turn.
                                    this.M_Ctrl_SetValue(_Ctrl_2, ref SelCtrlList);//继续并联替换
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

        /// <summary>
        /// Does nothing in this class. Being protected virtual, it can be overridden in a derived
        /// class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Btn_Select_After(ref FentaRix.Struct_Class.CtrlMessage CurrCtrl, bool IsM)
        {
        }
    }
}
