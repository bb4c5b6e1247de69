using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Data;
using Mono.Data.Sqlite;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;


namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
#if REPEATED_MEMBER // declared in Bill_Activity.cs
        /// <summary>
        /// 商品数量
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsNumber;
        /// <summary>
        /// 选择行
        /// </summary>
        protected DataRow SelectRow;

        /// <summary>
        /// 扫码输入
        /// </summary>
        protected CheckBox Check_Barcode;
#endif
        /// <summary>
        /// 设置字段值
        /// </summary>
        protected virtual void M_Ctrl_SetValue(CtrlMessage _Ctrl, ref List<CtrlMessage> SelCtrlList)
        {
            // A control with no selected row has nothing to pass on, so the linked controls are
            // left as they are.
            if ((_Ctrl.Ctrl_SelectDataRow == null))
            {
                return;
            }
            // Only controls with a LinkName push values to others. Every control in SelCtrlList
            // whose Name equals that LinkName is updated from the selected row.
            if ((_Ctrl.Ctrl_DataRow["LinkName"].ToString().Trim() != ""))
            {
                for (
                var i = 0; (i <= (SelCtrlList.Count - 1)); i++)
                {
                    var Ctrl = SelCtrlList[i];
                    if (Ctrl.Ctrl_DataRow["Name"].ToString().Trim() == _Ctrl.Ctrl_DataRow["LinkName"].ToString().Trim())
                    {
                        if (Ctrl.CtrlType.ToUpper() == "CTRLCOMBOXINT".ToUpper())
                        {
                            try
                            {
                                var Extra_Where = false;
                                // The user hook may rewrite the base query and the Ctrl reference
                                // before it is run.
                                string SelectStr = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["SelectStr"].ToString(), false, SelectRow);
                                string KeyField = Ctrl.Ctrl_DataRow["KeyField"].ToString();
                                var D = "";
                                // SelectStr_D is optional. Its column is checked first, so tables
                                // without it still work.
                                if ((Ctrl.Ctrl_DataRow.Table.Columns.Contains("SelectStr_D")))
                                {
                                    D = Ctrl.Ctrl_DataRow["SelectStr_D"].ToString();
                                }
                                // With SelectStr_D, the list is narrowed to rows whose SelectStr_D
                                // column equals the parent's KeyField value. The old selection is
                                // cleared, and KeyField is blanked so the match loop below is
                                // skipped. The user then picks from the narrowed list.
                                if (!string.IsNullOrEmpty(D))
                                {
                                    string KeyField_M = _Ctrl.Ctrl_SelectDataRow[KeyField].ToString();
                                    // Quotes in the value are doubled so that it stays inside one
                                    // SQL string literal, e.g. O'Neil becomes 'O''Neil'.
                                    SelectStr = "select * from (" + SelectStr + ") Temp where " + D + " ='" + KeyField_M.Replace("'", "''") + "'";
                                    Extra_Where = true;
                                    KeyField = "";
                                    Ctrl.Ctrl_SelectDataRow = null;
                                    Ctrl.ReturnID = "";
                                    Ctrl.ShowText = "";
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                }
                                // The cached list is reused unless it was never loaded or the
                                // query was just narrowed. A narrowed query always reloads.
                                if (((Ctrl.ComBoxDataTable == null) || Extra_Where))
                                {
                                    Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SelectStr, new List<SqliteParameter> { }, true, false);
                                }
                                switch (Ctrl.ColumnType)
                                {
                                    case "CtrlControl_StoreList":
                                    case "CtrlControl_Store":
                                    case "CtrlControl_PStoreList":
                                    case "CtrlControl_PStore":
                                        // With an empty Store_Jurisdiction no store filter is
                                        // applied, so all stores show. The second name in
                                        // TableName ("IDField,TextField") is the column tested
                                        // against the allowed store list.
                                        if (((CommonVariable.Store_Jurisdiction.Count > 0)))
                                        {
                                            string StorStr = "";
                                            foreach (string Str in CommonVariable.Store_Jurisdiction)
                                            {
                                                if (!string.IsNullOrWhiteSpace(StorStr))
                                                {
                                                    StorStr += ",";
                                                }
                                                // Builds a quoted list, e.g. 'S01','S02' for two
                                                // stores.
                                                StorStr += "'" + Str + "'";
                                            }
                                            Ctrl.ComBoxDataTable.DefaultView.RowFilter = " " + Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[1] + " in (" + StorStr + ")";
                                            // ToTable replaces the cached table with the filtered
                                            // copy. Later reuse of the cache therefore never shows
                                            // stores outside the list.
                                            Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                        }
                                        break;
                                }
                                // The items array always has one more slot than there are rows.
                                // The last slot holds an empty entry, e.g. 3 rows give 4 items,
                                // with index 3 set to "". With no rows it holds only that empty
                                // entry.
                                Ctrl.ComBox_Items = new string[1];
                                if ((Ctrl.ComBoxDataTable.Rows.Count > 0))
                                {
                                    Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (
                                    var j = 0; (j <= (Ctrl.ComBoxDataTable.Rows.Count - 1)); j++)
                                {
                                    // Items show the second TableName column, the display text.
                                    Ctrl.ComBox_Items[j] = Ctrl.ComBoxDataTable.Rows[j][Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[1]].ToString();
                                }
                                Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                                // Picks the row whose first TableName column equals the parent's
                                // KeyField value, ignoring case and surrounding spaces. Only the
                                // first match is taken. With no match the previous selection is
                                // kept.
                                if ((KeyField != ""))
                                {
                                    string IntID = _Ctrl.Ctrl_SelectDataRow[KeyField].ToString();
                                    string Field1 = Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[0];
                                    string Field2 = Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[1];
                                    for (
                                    var k = 0; (k <= (Ctrl.ComBoxDataTable.Rows.Count - 1)); k++)
                                    {
                                        if ((Ctrl.ComBoxDataTable.Rows[k][Field1].ToString().Trim().ToUpper() == IntID.Trim().ToUpper()))
                                        {
                                            Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[k];
                                            // The selected index matches the row index because the
                                            // item order follows the table rows.
                                            Ctrl.ComBoxItem_Index = k;
                                            Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[k][Field1].ToString();
                                            Ctrl.ShowText = Ctrl.ComBoxDataTable.Rows[k][Field2].ToString();
                                            if (Ctrl.CtrlName.Text != Ctrl.ComBoxDataTable.Rows[k][Field2].ToString())
                                            {
                                                Ctrl.CtrlName.Text = Ctrl.ComBoxDataTable.Rows[k][Field2].ToString();
                                            }
                                            // Passes the new selection on to the controls linked
                                            // to this one.
                                            M_Ctrl_SetValue(Ctrl, ref SelCtrlList);
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                        if (Ctrl.CtrlType.ToUpper() == "CTRLTEXT".ToUpper())
                        {
                            // The column type in the parent's row decides the formatting. "int32"
                            // and "Int32" are both listed, so the check works in either case.
                            string TypeName = _Ctrl.Ctrl_SelectDataRow.Table.Columns[Ctrl.Ctrl_DataRow["KeyField"].ToString()].DataType.Name;
                            if ((TypeName == "Decimal" || TypeName == "int32" || TypeName == "DateTime" || TypeName == "Int32"))
                            {
                                Ctrl.CtrlName.Text = FunctionSet.DecmailToString(_Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["KeyField"].ToString()].ToString());
                            }
                            else
                            {
                                Ctrl.CtrlName.Text = _Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["KeyField"].ToString()].ToString();
                            }
                        }
                        // Dates are shown as yyyy-MM-dd. A value that cannot be parsed leaves the
                        // text unchanged.
                        if (Ctrl.CtrlType.ToUpper() == "CTRLDATETIME".ToUpper())
                        {
                            try
                            {
                                Ctrl.CtrlName.Text = Convert.ToDateTime(_Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["KeyField"].ToString()].ToString()).ToString("yyyy-MM-dd");
                            }
                            catch (Exception e)
                            {
                            }
                        }
                        // Text drop-downs are looked up by the parent's KeyField value against the
                        // first TableName column, and the first row found is selected.
                        if (Ctrl.CtrlType.ToUpper() == "CtrlComBoxText".ToUpper())
                        {
                            try
                            {
                                string SelectStr = Ctrl.Ctrl_DataRow["SelectStr"].ToString();
                                string IntID = _Ctrl.Ctrl_SelectDataRow[Ctrl.Ctrl_DataRow["KeyField"].ToString()].ToString();
                                string Field1 = Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[0];
                                string Field2 = Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[1];
                                SelectStr = "select * from (" + SelectStr + ") Temp where " + Field1 + " ='" + IntID.Replace("'", "''") + "'";
                                string KeyField = Ctrl.Ctrl_DataRow["KeyField"].ToString();
                                // This column is optional and is checked first, like the integer
                                // drop-down branch above.
                                string SelectStr_D = Ctrl.Ctrl_DataRow.Table.Columns.Contains("SelectStr_D") ? Ctrl.Ctrl_DataRow["SelectStr_D"].ToString() : "";
                                if (!string.IsNullOrEmpty(SelectStr_D))
                                {
                                    string KeyField_M = _Ctrl.Ctrl_SelectDataRow[KeyField].ToString();
                                    SelectStr = "select * from (" + SelectStr + ") Temp where " + SelectStr_D + " ='" + KeyField_M.Replace("'", "''") + "'";
                                    Ctrl.Ctrl_SelectDataRow = null;
                                    Ctrl.ReturnID = "";
                                    Ctrl.ShowText = "";
                                    if (Ctrl.CtrlName.Text != Ctrl.ShowText)
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                                    }
                                }
                                // The hook runs after the key filters are added, so it sees the
                                // narrowed query.
                                SelectStr = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, SelectStr, false, SelectRow);
                                DataTable _Table = FunctionSet.ExecuteFill(this, SelectStr, new List<SqliteParameter> { }, false, false);
                                switch (Ctrl.ColumnType)
                                {
                                    case "CtrlControl_StoreList":
                                    case "CtrlControl_Store":
                                    case "CtrlControl_PStoreList":
                                    case "CtrlControl_PStore":
                                        if (((CommonVariable.Store_Jurisdiction.Count > 0)))
                                        {
                                            string StorStr = "";
                                            foreach (string Str in CommonVariable.Store_Jurisdiction)
                                            {
                                                if (!string.IsNullOrWhiteSpace(StorStr))
                                                {
                                                    StorStr += ",";
                                                }
                                                StorStr += "'" + Str + "'";
                                            }
                                            _Table.DefaultView.RowFilter = " " + Ctrl.Ctrl_DataRow["TableName"].ToString().Split(',')[1] + " in (" + StorStr + ")";
                                            _Table = _Table.DefaultView.ToTable();
                                        }
                                        break;
                                }
                                // With no row found, the control keeps whatever was cleared or set
                                // before.
                                if ((_Table.Rows.Count > 0))
                                {
                                    Ctrl.Ctrl_SelectDataRow = _Table.Rows[0];
                                    Ctrl.ComBoxItem_Index = 0;
                                    Ctrl.ShowText = Ctrl.Ctrl_SelectDataRow[Field2].ToString();
                                    // ReturnID is the parent's key value, not a value read from
                                    // the found row.
                                    Ctrl.ReturnID = IntID;
                                    if (Ctrl.CtrlName.Text != Ctrl.Ctrl_SelectDataRow[Field2].ToString())
                                    {
                                        Ctrl.CtrlName.Text = Ctrl.Ctrl_SelectDataRow[Field2].ToString();
                                    }
                                    M_Ctrl_SetValue(Ctrl, ref SelCtrlList);
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                }
            }
        }
#if REPEATED_MEMBER // declared in Bill_Activity.FastBarcodeAndMenus.cs
        protected List<CtrlMessage> M_CtrlList;
        protected List<CtrlMessage> D_CtrlList;
        protected string BillName;
        protected string Bill_TypeID;
        public DataTable D_DataTable;
#endif

        /// <summary>
        /// 是否匹配商品
        /// </summary>
        public virtual DataRow FindGoodsList()
        {
            try
            {
                string Filter = "";
                for (
                 var i = 0; (i <= (D_CtrlList.Count - 1)); i++)
                {
                    var Ctrl = D_CtrlList[i];
                    if (Convert.ToBoolean(Ctrl.Ctrl_DataRow["NoJudge"]))
                    {
                        // Drop-downs are matched on their ReturnID key, other controls on their
                        // shown text.
                        string ShowText = Ctrl.ShowText;
                        // The BarCode column of the control definition gives the fallback value
                        // used when the control is empty.
                        var TempValue = Ctrl.Ctrl_DataRow["BarCode"].ToString();
                        if ((Ctrl.CtrlType.ToUpper() == "CtrlComBoxInt".ToUpper()) || (Ctrl.CtrlType.ToUpper() == "CtrlComBoxText".ToUpper()))
                        {
                            ShowText = Ctrl.ReturnID;
                        }
                        if ((Ctrl.DataType.ToUpper() == "nvarchar".ToUpper()) || (Ctrl.DataType.ToUpper() == "ntext".ToUpper()))
                        {
                            // For an empty text field, the filter accepts the BarCode value or
                            // null when that value is numeric, and only null otherwise. Example:
                            // BarCode "12" gives "and (Col ='12' or Col is null)".
                            if (((ShowText == null) || (ShowText.Trim() == "")))
                            {
                                var IsBarCode = false;
                                if ((TempValue != "") && (FunctionSet.IsNumberic(TempValue)))
                                {
                                    IsBarCode = true;
                                }
                                if (IsBarCode)
                                {
                                    if ((Filter == ""))
                                    {
                                        Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " ='" + TempValue + "' or " + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                    }
                                    else
                                    {
                                        Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " ='" + TempValue + "' or " + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                    }
                                }
                                else
                                {
                                    if ((Filter == ""))
                                    {
                                        Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                    }
                                    else
                                    {
                                        Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                    }
                                }
                            }
                            else
                            {
                                if ((Filter == ""))
                                {
                                    Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "='" + ShowText + "')";
                                }
                                else
                                {
                                    Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "='" + ShowText + "')";
                                }
                            }
                        }
                        else if ((Ctrl.DataType.ToUpper() == "number".ToUpper() || Ctrl.DataType.ToUpper() == "decimal".ToUpper()))
                        {
                            // For an empty numeric field, a null value counts as 0. Example:
                            // BarCode "5" gives "isnull(Col,0) =5", and with no numeric BarCode
                            // the test is "=0".
                            if (((ShowText == null) || (ShowText.Trim() == "")))
                            {
                                bool IsBarCode = false;
                                if ((TempValue != "") && (FunctionSet.IsNumberic(TempValue)))
                                {
                                    IsBarCode = true;
                                }
                                if (IsBarCode)
                                {
                                    if ((Filter == ""))
                                    {
                                        Filter = " and (isnull(" + Ctrl.Ctrl_DataRow["Name"].ToString() + ",0) =" + TempValue + ")";
                                    }
                                    else
                                    {
                                        Filter = Filter + " and (isnull(" + Ctrl.Ctrl_DataRow["Name"].ToString() + ",0) =" + TempValue + ")";
                                    }
                                }
                                else
                                {
                                    if ((Filter == ""))
                                    {
                                        Filter = " and (isnull(" + Ctrl.Ctrl_DataRow["Name"].ToString() + ",0) =0)";
                                    }
                                    else
                                    {
                                        Filter = Filter + " and (isnull(" + Ctrl.Ctrl_DataRow["Name"].ToString() + ",0) =0)";
                                    }
                                }
                            }
                            else
                            {
                                if ((Filter == ""))
                                {
                                    // Numeric values go in unquoted, so ShowText must be a plain
                                    // number here.
                                    Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "=" + ShowText + ")";
                                }
                                else
                                {
                                    Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "=" + ShowText + ")";
                                }
                            }
                        }
                        else if ((Ctrl.DataType.ToUpper() == "datetime".ToUpper() && (D_DataTable.Columns[Ctrl.Ctrl_DataRow["Name"].ToString()].DataType).ToString() == "System.DateTime"))
                        {
                            if ((Filter == ""))
                            {
                                if (((ShowText == null) || (ShowText.Trim() == "")))
                                {
                                    Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                }
                                else
                                {
                                    Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "='" + ShowText + "' )";
                                }
                            }
                            else
                            {
                                if (((ShowText == null) || (ShowText.Trim() == "")))
                                {
                                    Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " is null)";
                                }
                                else
                                {
                                    Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + "='" + ShowText + "' )";
                                }
                            }
                        }
                        else
                        {
                            // For other data types the BarCode value is compared and the control's
                            // own value is ignored.
                            if ((Filter == ""))
                            {
                                Filter = " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " ='" + TempValue + "' )";
                            }
                            else
                            {
                                Filter = Filter + " and (" + Ctrl.Ctrl_DataRow["Name"].ToString() + " ='" + TempValue + "' )";
                            }
                        }
                    }
                }
                // The hook may change or replace the filter, and it gets the scan-mode checkbox
                // state and the quantity control.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, BillName, ref  Filter, false, "", false, Check_Barcode.Checked, Ctrl_D_GoodsNumber);
                // An empty filter means nothing to match, so null is returned and no arbitrary
                // first row is picked.
                if (Filter != "")
                {
                    var Temp = D_DataTable.Select(Filter);
                    if ((Temp.Length > 0))
                    {
                        // Only the first matching row is used when several goods lines match.
                        return Temp[0];
                    }
                }
                return null;
            }
            catch (Exception E)
            {
                // Errors are reported to the user and treated as no match.
                FunctionSet.MessgeError(this, E, "", "FindGoodsList", BillName ?? "", true);
                return null;
            }

        }
        /// <summary>
        /// 选择某行后执行
        /// </summary>
        protected virtual void Btn_Select_After(ref CtrlMessage CurrCtrl, Boolean IsM)
        {

        }
    }
}
