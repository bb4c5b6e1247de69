using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill {
    /// <summary>
    /// 验查单的扫描
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity {
#if REPEATED_MEMBER // declared in Bill_Check_Activity.cs and Bill_Check_Activity.ALL_Check.cs
        /// <summary>
        /// 数量控件
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsNumber;
        /// <summary>
        /// 选择行
        /// </summary>
        protected DataRow SelectRow = null;
        /// <summary>
        /// 以条码扫描的复选框
        /// </summary>
        protected CheckBox Check_Barcode = null;
        /// <summary>
        /// 源单据名称
        /// </summary>
        protected string Source_BillName = "";
#endif

        #region 继承父类验单的变量及函数
#if REPEATED_MEMBER // declared in Bill_Check_Activity.ALL_Check.cs
        /// <summary>
        /// 存储主表控件信息列表
        /// </summary>
        public List<CtrlMessage> M_CtrlList;
        /// <summary>
        /// 存储明细表控件信息列表
        /// </summary>
        public List<CtrlMessage> D_CtrlList;
        /// <summary>
        /// 单据名称
        /// </summary>
        public string BillName;
        /// <summary>
        /// 单据类型
        /// </summary>
        protected string Bill_TypeID = "-1";


        public DataTable D_DataTable_Source;
        public DataTable D_DataTable;
#endif

        /// <summary>
        /// 返回经过累加的商品数据
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual DataRow[] FindGoodsList_Old_Sum() {
            try {
                string Condition = "";
                for (int i = 0; i < D_CtrlList.Count; i++) {
                    CtrlMessage _Ctrl = D_CtrlList[i];
                    if (Convert.ToBoolean(_Ctrl.Ctrl_DataRow["Ctrl_IsCondition"])) {
                        string _Ctrl_Condition = _Ctrl.ShowText;
                        string _Ctrl_Source = _Ctrl.Ctrl_DataRow["Ctrl_Source"].ToString();
                        // Button-2 and combobox controls filter by their stored id. Other controls
                        // filter by their shown text.
                        if (_Ctrl.CtrlType.ToUpper() == "CtrlType_Btn_2".ToUpper() || _Ctrl.CtrlType.ToUpper() == "CtrlType_Combox".ToUpper()) {
                            _Ctrl_Condition = _Ctrl.ReturnID;
                        }
                        // The hook decides per control whether it takes part in the goods filter
                        // for this document and source document.
                        if (User_ChangeClass.Check_Is_SourceGoods_Filer(this, BillName, Source_BillName, _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString(), _Ctrl_Condition)) {
                            if (_Ctrl.DataType.ToUpper() == "String".ToUpper() || _Ctrl.DataType.ToUpper() == "System.String".ToUpper()) {
                                // An empty string condition matches rows whose column is empty or
                                // null. When Ctrl_Source is numeric, rows equal to that value are
                                // also accepted.
                                if (_Ctrl_Condition == null || _Ctrl_Condition.Trim() == "") {
                                    //源单据对应 字段的值
                                    bool _Ctrl_B = false;
                                    if (_Ctrl_Source != "" && FunctionSet.IsNumberic(_Ctrl_Source)) {
                                        _Ctrl_B = true;
                                    }
                                    if (_Ctrl_B) {
                                        if (Condition == "") {
                                            Condition = "Convert(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'System.String')='" + _Ctrl_Source + "' or Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                        }
                                        else {
                                            Condition += " and Convert(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'System.String')='" + _Ctrl_Source + "' or Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                        }
                                    }
                                    else if (Condition == "") {
                                        Condition = "Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                    }
                                    else {
                                        Condition += " and Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                    }
                                }
                                else if (Condition == "") {
                                    // A non-empty string condition is compared with the control's
                                    // Ctrl_Source value.
                                    Condition = "Convert(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'System.String')='" + _Ctrl_Source + "'";
                                }
                                else {
                                    Condition += " and Convert(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'System.String')='" + _Ctrl_Source + "'";
                                }
                            }
                            else if (_Ctrl.DataType.ToUpper() == "Array".ToUpper() && D_DataTable.Columns[_Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString()].DataType.ToString() == "System.DateTime") {
                                if (Condition == "") {
                                    if (_Ctrl_Condition == null || _Ctrl_Condition.Trim() == "") {
                                        Condition = "Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                    }
                                    else {
                                        Condition = "Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')>=" + FunctionSet.ConvertToDateTime(_Ctrl_Condition).ToString("yyyy-MM-dd HH:mm:ss") + "";
                                    }
                                }
                                else if (_Ctrl_Condition == null || _Ctrl_Condition.Trim() == "") {
                                    Condition += " and Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')=''";
                                }
                                else {
                                    Condition += " and Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",'')>=" + FunctionSet.ConvertToDateTime(_Ctrl_Condition).ToString("yyyy-MM-dd HH:mm:ss") + "";
                                }
                            }
                            else if (Condition == "") {
                                Condition = "Convert(Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",''),'System.String')='" + _Ctrl_Condition + "'";
                            }
                            else {
                                Condition += " and Convert(Isnull(" + _Ctrl.Ctrl_DataRow["Ctrl_Name"].ToString() + ",''),'System.String')='" + _Ctrl_Condition + "'";
                            }
                        }
                    }
                }
                // The hook may still rewrite the finished filter, taking into account the barcode
                // check box and the quantity control.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, BillName, ref Condition, true, Source_BillName, true, Check_Barcode.Checked, Ctrl_D_GoodsNumber);

                // An empty filter returns null rather than every row, so nothing matches when no
                // condition applies.
                if (Condition != "") {
                    return D_DataTable_Source.Select(Condition);
                }
                else {
                    return null;
                }
            }
            catch (Exception e) {
                FunctionSet.MessgeError(this, e, "", "Messge_Text_6", "操作商品数据时发生异常\n单据：" + BillName, true);
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl, ref List<CtrlMessage> SelCtrlList) {
            // Nothing was picked on this control, so there is no row to copy values from and no
            // dependent control is touched.
            if (_Ctrl.Ctrl_SelectDataRow == null) {
                return;
            }
            // A blank Ctrl_RelateCtrl means no other control depends on this one.
            if (_Ctrl.Ctrl_DataRow["Ctrl_RelateCtrl"].ToString().Trim() != "") {
                for (int j = 0; j < SelCtrlList.Count; j++) {
                    CtrlMessage CurrCtrl = SelCtrlList[j];
                    // Dependents are matched by comparing trimmed names, so a stray space in the
                    // configuration does not break the link.
                    if (CurrCtrl.Ctrl_DataRow["Ctrl_SetValueName"].ToString().Trim() == _Ctrl.Ctrl_DataRow["Ctrl_RelateCtrl"].ToString().Trim()) {
                        if (CurrCtrl.CtrlType.ToUpper() == "CtrlType_Btn_1".ToUpper()) {
                            try {
                                bool _b_comboxClear = false;
                                string _CommandText = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrCtrl.Ctrl_DataRow["Ctrl_Fill_Source"].ToString(), true, SelectRow);
                                string _FindColumn = CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString();
                                string _FindColumn_Value = "";
                                if (CurrCtrl.Ctrl_DataRow.Table.Columns.Contains("Ctrl_SourceSetOrWhereCol")) {
                                    _FindColumn_Value = CurrCtrl.Ctrl_DataRow["Ctrl_SourceSetOrWhereCol"].ToString();
                                }
                                // A where column narrows the dependent's lookup to the parent's
                                // selected value. The dependent's current choice no longer fits,
                                // so it is cleared. _FindColumn is blanked so the matching step
                                // below is skipped.
                                if (!string.IsNullOrEmpty(_FindColumn_Value)) {
                                    string _cmd = _Ctrl.Ctrl_SelectDataRow[_FindColumn].ToString();
                                    _CommandText = _CommandText + " and [" + _FindColumn_Value + "]='" + _cmd.Replace("'", "''") + "'";
                                    _b_comboxClear = true;
                                    _FindColumn = "";
                                    CurrCtrl.Ctrl_SelectDataRow = null;
                                    CurrCtrl.ReturnID = "";
                                    CurrCtrl.ShowText = "";
                                    if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ShowText) {
                                        ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ShowText;
                                    }
                                }
                                // The lookup table is cached on the control. It is reloaded only
                                // when nothing is cached yet or when the parent restriction above
                                // has changed the query.
                                if (CurrCtrl.ComBoxDataTable == null || _b_comboxClear) {
                                    CurrCtrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, _CommandText, null, true, false);
                                }
                                // For these four document kinds, goods being checked should belong
                                // to the user's own stores, so the lookup rows are cut down to the
                                // permitted stores.
                                if (new List<String> { //以下这几种单据的验单是比较标准的，验单时标签商品应该只在本店
                            "零售单",
                            "配货单",
                            "要货单",
                            "进货退出单"}.
                                    Contains(CurrCtrl.ColumnType)) {
                                    //只能添加本店的
                                    if (CommonVariable.Store_Jurisdiction.Count > 0) {
                                        string StoreID = "";
                                        foreach (string s in CommonVariable.Store_Jurisdiction) {
                                            // A comma goes before every id except the first. For
                                            // example, stores 01 and 02 give "'01','02'".
                                            if (!string.IsNullOrWhiteSpace(StoreID)) { StoreID += ","; }
                                            StoreID += "'" + s+"'";
                                        }

                                        // Ctrl_Source holds "returnColumn,showColumn". The store
                                        // filter is applied to the show column, at index 1.
                                        // ToTable copies only the filtered rows, so the cached
                                        // table keeps just the permitted stores.
                                        CurrCtrl.ComBoxDataTable.DefaultView.RowFilter = "[" + CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[1] + "] in (" + StoreID + ") ";
                                        CurrCtrl.ComBoxDataTable = CurrCtrl.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                                // The item array is always one longer than the row count, and its
                                // last slot is an empty entry. With 3 rows it has length 4 and
                                // index 3 is "". With no rows it holds only the empty entry.
                                CurrCtrl.ComBox_Items = new string[1];
                                if (CurrCtrl.ComBoxDataTable.Rows.Count > 0) {
                                    CurrCtrl.ComBox_Items = new string[CurrCtrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int k = 0; k < CurrCtrl.ComBoxDataTable.Rows.Count; k++) {
                                    CurrCtrl.ComBox_Items[k] = CurrCtrl.ComBoxDataTable.Rows[k][CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[1]].ToString();
                                }
                                CurrCtrl.ComBox_Items[CurrCtrl.ComBoxDataTable.Rows.Count] = "";

                                //查找对应的数据项
                                if (!string.IsNullOrEmpty(_FindColumn)) {
                                    string _FindString = _Ctrl.Ctrl_SelectDataRow[_FindColumn].ToString();
                                    string ReturnCol = CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[0];
                                    string ShowCol = CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[1];
                                    for (int k = 0; k < CurrCtrl.ComBoxDataTable.Rows.Count; k++) {
                                        if (CurrCtrl.ComBoxDataTable.Rows[k][ReturnCol].ToString().Trim().ToUpper() == _FindString.Trim().ToUpper()) {
                                            CurrCtrl.Ctrl_SelectDataRow = CurrCtrl.ComBoxDataTable.Rows[k];
                                            // The index, id, shown text and edit box are kept in
                                            // step. The text is written only when it differs, so
                                            // change handlers on the box do not fire for nothing.
                                            CurrCtrl.ComBoxItem_Index = k;
                                            CurrCtrl.ReturnID = CurrCtrl.ComBoxDataTable.Rows[k][ReturnCol].ToString();
                                            CurrCtrl.ShowText = CurrCtrl.ComBoxDataTable.Rows[k][ShowCol].ToString();
                                            if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ComBoxDataTable.Rows[k][ShowCol].ToString()) {
                                                ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ComBoxDataTable.Rows[k][ShowCol].ToString();
                                            }
                                            //这里有一个递归，当上一级控件的值变化了，下面的控件值也会跟着变化，直到没有下级控件为止
                                            M_Ctrl_SetValue(CurrCtrl, ref SelCtrlList);
                                            break;
                                        }
                                    }
                                }
                            }
                            catch {
                            }
                        }

                        if (CurrCtrl.CtrlType.ToUpper() == "CtrlType_Entry".ToUpper()) {
                            // Decimal columns go through DecmailToString before display. Every
                            // other type is shown as its plain string form.
                            string _typename = _Ctrl.Ctrl_SelectDataRow.Table.Columns[CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString()].DataType.Name;
                            if (_typename == "Decimal" || _typename == "System.Decimal" || _typename == "float" || _typename == "double") {
                                ((EditText)CurrCtrl.CtrlName).Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString()].ToString());
                            }
                            else {
                                ((EditText)CurrCtrl.CtrlName).Text = _Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString()].ToString();
                            }
                        }

                        // If the source value cannot be read as a date, the box keeps its old text
                        // and no error is shown.
                        if (CurrCtrl.CtrlType.ToUpper() == "CtrlType_Date".ToUpper()) {
                            try {
                                ((EditText)CurrCtrl.CtrlName).Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString()].ToString()).ToString("yyyy-MM-dd");
                            }
                            catch {
                            }
                        }

                        if (CurrCtrl.CtrlType.ToUpper() == "CtrlType_Btn_2".ToUpper()) {
                            try {
                                string _CommandText = CurrCtrl.Ctrl_DataRow["Ctrl_Fill_Source"].ToString();
                                string _Value = _Ctrl.Ctrl_SelectDataRow[CurrCtrl.Ctrl_DataRow["Ctrl_SourceFindCol"].ToString()].ToString();
                                string ReturnCol = CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[0];
                                string ShowCol = CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[1];
                                // Single quotes in the value are doubled so the value stays inside
                                // its SQL string literal.
                                _CommandText = _CommandText + " and [" + ReturnCol + "]='" + _Value.Replace("'", "''") + "'";

                                //添加关系的数据限制
                                string _CtrlWhere = CurrCtrl.Ctrl_DataRow["Ctrl_SourceSetOrWhereCol"].ToString();
                                // The extra where column further limits the lookup to the parent's
                                // value. Any old selection on the dependent is cleared before the
                                // new lookup.
                                if (!string.IsNullOrEmpty(_CtrlWhere)) {
                                    string _CtrlName = _Ctrl.Ctrl_SelectDataRow[_CtrlWhere].ToString();
                                    _CommandText = _CommandText + " and [" + _CtrlWhere + "]='" + _CtrlName.Replace("'", "''") + "'";
                                    CurrCtrl.Ctrl_SelectDataRow = null;
                                    CurrCtrl.ReturnID = "";
                                    CurrCtrl.ShowText = "";
                                    if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.ShowText) {
                                        ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.ShowText;
                                    }
                                }

                                // The filter hook sees the query after both restrictions are
                                // added, so it can still change or extend it.
                                _CommandText = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, _CommandText, true, SelectRow);
                                DataTable dt = FunctionSet.ExecuteFill(this, _CommandText, null, false, false);

                                if (new List<string> { //以下这几种单据的验单是比较标准的，验单时标签商品应该只在本店
                            "零售单",
                            "配货单",
                            "要货单",
                            "进货退出单"}.
                                    Contains(CurrCtrl.ColumnType)) {
                                    //只能添加本店的
                                    if (CommonVariable.Store_Jurisdiction.Count > 0) {
                                        string StoreID = "";
                                        foreach (string s in CommonVariable.Store_Jurisdiction) {
                                            if (!string.IsNullOrWhiteSpace(StoreID)) { StoreID += ","; }
                                            StoreID += "'" + s + "'";
                                        }

                                        dt.DefaultView.RowFilter = "[" + CurrCtrl.Ctrl_DataRow["Ctrl_Source"].ToString().Split(',')[1] + "] in (" + StoreID + ") ";
                                        dt = dt.DefaultView.ToTable();
                                    }
                                }
                                // Only the first returned row is used. When no row comes back, the
                                // dependent stays as it was, or cleared if the where column
                                // emptied it.
                                if (dt.Rows.Count > 0) {
                                    CurrCtrl.Ctrl_SelectDataRow = dt.Rows[0];
                                    CurrCtrl.ComBoxItem_Index = 0;
                                    CurrCtrl.ShowText = CurrCtrl.Ctrl_SelectDataRow[ShowCol].ToString();
                                    // ReturnID takes the parent's source value directly rather
                                    // than a value read back from the returned row.
                                    CurrCtrl.ReturnID = _Value;
                                    if (((EditText)CurrCtrl.CtrlName).Text != CurrCtrl.Ctrl_SelectDataRow[ShowCol].ToString()) {
                                        ((EditText)CurrCtrl.CtrlName).Text = CurrCtrl.Ctrl_SelectDataRow[ShowCol].ToString();
                                    }
                                    // The cascade continues from this dependent down to its own
                                    // dependents.
                                    M_Ctrl_SetValue(CurrCtrl, ref SelCtrlList);
                                }
                            }
                            catch {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 控件2点击选择之后触发的方法
        /// </summary>
        /// <param name="CurrCtrl"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM) {



        }
        #endregion

    }
}
