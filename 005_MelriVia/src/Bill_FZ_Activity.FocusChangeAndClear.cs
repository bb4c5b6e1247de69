/*
 * Handles focus changes on the bill's input controls and resets the header and detail controls and
 * the data behind them. Each control is described by a CtrlMessage held in M_CtrlList for the
 * header or D_CtrlList for the detail, and that entry carries a ShowText/ReturnID pair that the
 * code keeps in step with the EditText. Clear_M_CtrlListText starts a fresh bill by emptying the
 * tables and restoring each header control from its Ctrl_DataRow settings. The detail clears
 * remove the detail rows, cached files and Sqlite rows, or reset the detail controls.
 * Clear_M_CtrlListText and Clear_D_CtrlListText_Value finish by calling the ClearValue hook.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region ClickChange 响应事件
        /// <summary>
        /// When a select-style text box gains focus, it is treated as a click and passed to
        /// ComBox_OnClick. Losing focus, or a null sender, does nothing here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;

            if (e.HasFocus)
                ComBox_OnClick(sender, e);
        }

        /// <summary>
        /// On gaining focus, selects the field's text and shows the control's enter button. On
        /// losing focus, hides the soft keyboard and the enter button, and for TextBox_Select
        /// controls brings the typed text back in line with ShowText and ReturnID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
                return;
            if (e.HasFocus)
            {
                // Errors while gaining focus are swallowed, so a bad Tag or index only leaves the
                // enter button as it was.
                try
                {
                    EditText NewEditText = (EditText)sender;
                    // Selection is skipped for fields whose input type is Null and for empty text,
                    // since there is nothing to select.
                    if (NewEditText.InputType != Android.Text.InputTypes.Null && NewEditText.Text != "")
                    {
                        NewEditText.SetCursorVisible(true);    //设置输入框中的光标可见
                        // SetSelectAllOnFocus only affects later focus changes; focus has already
                        // arrived, so SetSelection selects the current text directly, for example
                        // 0..4 for "12.5".
                        NewEditText.SetSelectAllOnFocus(true);  //获得焦点域触发全选 
                        NewEditText.SetSelection(0, NewEditText.Text.Length);
                    }

                    // The Tag encodes both the list and the index. A value of 0 or more indexes
                    // M_CtrlList; a negative value indexes D_CtrlList after removing the offset of
                    // 100, so Tag -103 gives |-103| - 100 = 3, which is D_CtrlList[3]. A Tag that
                    // does not fit in Int16 throws and is swallowed.
                    Int32 IsD = Convert.ToInt16(NewEditText.Tag);
                    CtrlMessage r;
                    if (IsD >= 0)
                        r = M_CtrlList[IsD];
                    else
                    {
                        IsD = Math.Abs(IsD) - 100;
                        r = D_CtrlList[IsD];
                    }

                    // The enter button is shown only when the form is not read-only. Hiding it on
                    // focus loss happens in every case.
                    if (r.Ctrl_Button_Enter != null && !IsReadOnlyMode)
                        r.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                }
                catch { }
            }
            else
            {
                try
                {
                    EditText NewEditText = (EditText)sender;
                    // The keyboard is hidden using the window token of the view that just lost
                    // focus.
                    var v = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    v.HideSoftInputFromWindow(((View)sender).WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    ((View)sender).Invalidate();
                    v.Dispose();

                    // The Tag is decoded the same way as in the focus-gain branch, so the same
                    // CtrlMessage is found.
                    Int32 IsD = Convert.ToInt16(NewEditText.Tag);
                    CtrlMessage r;
                    if (IsD >= 0)
                        r = M_CtrlList[IsD];
                    else
                    {
                        IsD = Math.Abs(IsD) - 100;
                        r = D_CtrlList[IsD];
                    }

                    if (r.Ctrl_Button_Enter != null)
                        r.Ctrl_Button_Enter.Visibility = ViewStates.Gone;

                    // Only TextBox_Select fields are reconciled. If the text was emptied, both
                    // ShowText and ReturnID are cleared, so a blank field keeps no old id.
                    if (r.CtrlType.ToUpper() == "TextBox_Select".ToUpper())
                        if (NewEditText.Text == "")
                        {
                            r.ShowText = "";
                            r.ReturnID = "";
                        }
                        else if (!r.Is_U_Button)
                        {
                            // Without Is_U_Button, free typing is not accepted and the text goes
                            // back to the last chosen value. For example, if ShowText is "A01" and
                            // the user typed "A0", the field shows "A01" again.
                            if (NewEditText.Text != r.ShowText)
                                NewEditText.Text = r.ShowText;
                        }
                        else
                        {
                            // With Is_U_Button, the typed text becomes ShowText while ReturnID is
                            // left unchanged.
                            r.ShowText = NewEditText.Text;
                        }
                }
                catch (Exception Message)
                {
                    // Unlike the focus-gain branch, errors here are reported through MessgeError
                    // together with the bill name.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, Message, "", "", BillName + "-> Reponse's Edit Control(FocusChange) is Error!");
                }
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Resets the form for a new bill. It clears the bill-level state and all tables, empties
        /// the detail view, restores every header control according to its type and Ctrl_DataRow
        /// settings, and then calls ClearValue(true).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_M_CtrlListText(Boolean _IsDef = true)
        {
            //单据字段清空
            try
            {
                // These fields are cleared first so the form holds a new, unnumbered bill with no
                // main id, no scanned barcodes and a goods count of zero.
                AutoBillNumber = "";
                Add_BarCodeList.Clear();
                GoodsNumTextView.Text = "0";
                SizeColor_Privilege.GoodsColorID = "";
                SizeColor_Privilege.GoodsSizeID = "";
                SizeColor_Privilege.GoodsSize_Table.Rows.Clear();
                IsNewBill = true;
                IsCheck_IsPDA = false;
                M_Main_ID = "";

                M_DataTable.Rows.Clear();
                D_DataTable.Rows.Clear();
                D_DataTable_old.Rows.Clear();
                // Disposes the table behind the currently selected row.
                if (SelectRow != null)
                    SelectRow.Table.Dispose();
                // The detail view is either a grid or an adapter list, depending on a global flag.
                // The grid is rebound to the now empty D_DataTable, while the adapter's list is
                // cleared and the adapter notified.
                if (FentaRix.Global_Variables.Is_DataGridView)
                    GridView1.Set_SourceDataTable(D_DataTable, false);
                else
                {
                    NewAdapter.GoodsList.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }

                // Each header control's CtrlType is compared case-insensitively against TextBox,
                // ComboBox, TextBox_Select and DateBox.
                for (Int32 i = 0; i < M_CtrlList.Count; i++)
                {
                    CtrlMessage r = M_CtrlList[i];
                    //文本框
                    if (r.CtrlType.ToUpper() == "TextBox".ToUpper())
                        if (!Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            if (r.Ctrl_DataRow["Ctrl_Value"].ToString() != " ")
                            {
                                // A TextBox whose Ctrl_IsDef is false is reset to its configured
                                // Ctrl_Value, unless that value is a single space, in which case
                                // the field keeps its text.
                                r.ShowText = r.Ctrl_DataRow["Ctrl_Value"].ToString();
                                // The EditText is written only when its text differs, which avoids
                                // firing text-change listeners when nothing changes. The same
                                // pattern appears throughout.
                                if (((EditText)r.CtrlName).Text != r.ShowText)
                                    ((EditText)r.CtrlName).Text = r.ShowText;
                            }
                    //下拉框
                    if (r.CtrlType.ToUpper() == "ComboBox".ToUpper())
                    {
                        // A null ShowText is turned into "" so the comparisons below never see
                        // null.
                        if (r.ShowText == null)
                            r.ShowText = "";
                        if (((EditText)r.CtrlName).Text != r.ShowText)
                            ((EditText)r.CtrlName).Text = r.ShowText;
                        // An employee field is filled from the global default text and id when it
                        // is empty or Ctrl_IsDef is false. If that default id is non-empty,
                        // `continue` skips the generic reset below; otherwise the control falls
                        // through and is wiped.
                        if (r.ColumnType == "Mh_Emp_ID")
                        {
                            if (((EditText)r.CtrlName).Text == "" || !Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            {
                                r.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Mh_Emp_ID");
                                r.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Mh_Emp_ID");
                                if (((EditText)r.CtrlName).Text != r.ShowText)
                                    ((EditText)r.CtrlName).Text = r.ShowText;
                                if (r.ReturnID != "")
                                    continue;
                            }
                        }
                        // A Mh_Dw_ID field follows the same default-then-continue rule as the
                        // employee field.
                        if (r.ColumnType == "Mh_Dw_ID")
                        {
                            if (((EditText)r.CtrlName).Text == "" || !Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            {
                                r.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Mh_Dw_ID");
                                r.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Mh_Dw_ID");
                                if (((EditText)r.CtrlName).Text != r.ShowText)
                                    ((EditText)r.CtrlName).Text = r.ShowText;
                                if (r.ReturnID != "")
                                    continue;
                            }
                        }
                        if (r.ColumnType == "Mh_Store_ID")
                        {
                            if (((EditText)r.CtrlName).Text == "" || !Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            {
                                var _Store_ID = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Mh_Store_ID");
                                // The default store is used only if Store_Jurisdiction is empty or
                                // contains it. For example, a default "S01" with jurisdiction
                                // {"S02","S03"} becomes "", so the control falls through to the
                                // generic reset.
                                if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0 && !FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Contains(_Store_ID))
                                    _Store_ID = "";
                                if (_Store_ID != "")
                                {
                                    r.ShowText = _Store_ID;
                                    r.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Mh_Store_ID");
                                    if (((EditText)r.CtrlName).Text != r.ShowText)
                                        ((EditText)r.CtrlName).Text = r.ShowText;
                                    if (r.ReturnID != "")
                                        continue;
                                }
                            }
                        }

                        // A combo box with Ctrl_IsDef true and non-empty text keeps its value
                        // across bills. Every other combo box is wiped below.
                        if (r.ShowText != "" && Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            continue;
                        r.ReturnID = "";
                        r.ShowText = "";
                        // An index of -1 and a null Ctrl_SelectDataRow mean no dropdown item is
                        // chosen.
                        r.ComBoxItem_Index = -1;
                        r.Ctrl_SelectDataRow = null;
                        if (((EditText)r.CtrlName).Text != r.ShowText)
                            ((EditText)r.CtrlName).Text = r.ShowText;

                        // After the wipe, ShowText is always "", so this test only checks for a
                        // preset Ctrl_Value other than "" or " ". That preset is then looked up in
                        // the dropdown data.
                        if (r.Ctrl_DataRow["Ctrl_Value"].ToString() != "" && r.Ctrl_DataRow["Ctrl_Value"].ToString() != " " && r.ShowText == "")
                        {
                            try
                            {
                                // The dropdown table is loaded only when none is cached. The
                                // configured Ctrl_ComBox_SelectSQL is passed through
                                // Bill_Select_Before_Judge, and the returned text is executed.
                                // Load errors are swallowed and leave the control blank.
                                if (r.ComBoxDataTable == null)
                                {
                                    String SelectText = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref r, r.Ctrl_DataRow["Ctrl_ComBox_SelectSQL"].ToString(), false, SelectRow);
                                    r.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SelectText);

                                    if (r.ColumnType == "Mh_Store_ID" && FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        // Builds a quoted list of the stores the user may access.
                                        // For example, {"S01","S02"} becomes 'S01','S02' and the
                                        // filter becomes [column] in ('S01','S02').
                                        String storeRowFilter = "";
                                        for (Int32 stores = 0; stores < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; stores++)
                                        {
                                            if (stores == 0)
                                                storeRowFilter = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[stores] + "'";
                                            else
                                                storeRowFilter += ",'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[stores] + "'";
                                        }
                                        // Ctrl_ComBox_ReturnFields is comma-separated: entry 0
                                        // names the id column and entry 1 the display column. The
                                        // store filter is applied to the display column.
                                        r.ComBoxDataTable.DefaultView.RowFilter = "[" + r.Ctrl_DataRow["Ctrl_ComBox_ReturnFields"].ToString().Split(',')[1] + "] in (" + storeRowFilter + ")";
                                        // ToTable copies the filtered rows into a new table, which
                                        // replaces the unfiltered one in the cache.
                                        r.ComBoxDataTable = r.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                            }
                            catch { }
                            // Searches for the first row whose display column matches the preset,
                            // ignoring case, and takes its text and id. For example, the preset
                            // "main" matches a row "Main" and shows "Main". If nothing matches,
                            // the control stays blank.
                            if (r.ComBoxDataTable != null)
                                for (Int32 ID = 0; ID < r.ComBoxDataTable.Rows.Count; ID++)
                                    if (r.Ctrl_DataRow["Ctrl_Value"].ToString().ToUpper() == r.ComBoxDataTable.Rows[ID][r.Ctrl_DataRow["Ctrl_ComBox_ReturnFields"].ToString().Split(',')[1].ToString()].ToString().ToUpper())
                                    {
                                        r.ShowText = r.ComBoxDataTable.Rows[ID][r.Ctrl_DataRow["Ctrl_ComBox_ReturnFields"].ToString().Split(',')[1].ToString()].ToString();
                                        r.ReturnID = r.ComBoxDataTable.Rows[ID][r.Ctrl_DataRow["Ctrl_ComBox_ReturnFields"].ToString().Split(',')[0].ToString()].ToString();
                                        if (((EditText)r.CtrlName).Text != r.ShowText)
                                            ((EditText)r.CtrlName).Text = r.ShowText;
                                        break;
                                    }
                        }
                    }
                    //值选择
                    if (r.CtrlType.ToUpper() == "TextBox_Select".ToUpper())
                    {
                        // A null ShowText is turned into "" before the TextBox_Select handling
                        // below.
                        if (r.ShowText == null)
                            r.ShowText = "";
                        if (((EditText)r.CtrlName).Text != r.ShowText)
                            ((EditText)r.CtrlName).Text = r.ShowText;
                        // Sales-person and order-number fields take the global default when they
                        // are empty or Ctrl_IsDef is false. Unlike combo boxes, an empty default
                        // is simply shown, with no further fallback.
                        if (r.ColumnType == "Mh_Dw_SalesID")
                        {
                            if (((EditText)r.CtrlName).Text == "" || !Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            {
                                r.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Mh_Dw_SalesID");
                                r.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Mh_Dw_SalesID");
                                if (((EditText)r.CtrlName).Text != r.ShowText)
                                    ((EditText)r.CtrlName).Text = r.ShowText;
                            }
                        }
                        else if (r.ColumnType == "Mh_OrderNumber")
                        {
                            if (((EditText)r.CtrlName).Text == "" || !Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                            {
                                r.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("Mh_OrderNumber");
                                r.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("Mh_OrderNumber");
                                if (((EditText)r.CtrlName).Text != r.ShowText)
                                    ((EditText)r.CtrlName).Text = r.ShowText;
                            }
                        }
                        else if (!Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                        {
                            // Any other TextBox_Select with Ctrl_IsDef false is cleared.
                            r.ShowText = "";
                            r.ReturnID = "";
                            if (((EditText)r.CtrlName).Text != r.ShowText)
                                ((EditText)r.CtrlName).Text = r.ShowText;
                        }
                    }
                    //日期选择框
                    if (r.CtrlType.ToUpper() == "DateBox".ToUpper())
                        if (!Convert.ToBoolean(r.Ctrl_DataRow["Ctrl_IsDef"]))
                        {
                            // A DateBox with Ctrl_IsDef false starts blank, and its preset key
                            // picks a value. D4_1 gives the bill start date, D5_A gives a
                            // "yyyy-MM-dd,yyyy-MM-dd" range from the start date to today, and
                            // D5_NOW gives today. Any other key leaves it blank.
                            r.ShowText = "";
                            r.ReturnID = "";
                            if (r.Ctrl_DataRow["Ctrl_Value"].ToString() != "" && r.Ctrl_DataRow["Ctrl_Value"].ToString() != " ")
                                switch (r.Ctrl_DataRow["Ctrl_Value"].ToString().ToUpper())
                                {
                                    case "D4_1":
                                        r.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                        break;
                                    case "D5_A":
                                        r.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "," + System.DateTime.Now.ToString("yyyy-MM-dd");
                                        break;
                                    case "D5_NOW":
                                        r.ShowText = System.DateTime.Now.ToString("yyyy-MM-dd");
                                        break;
                                }
                            if (((EditText)r.CtrlName).Text != r.ShowText)
                                ((EditText)r.CtrlName).Text = r.ShowText;
                        }
                }

                try
                {
                    // ClearValue runs after the built-in reset, so an override sees the cleared
                    // controls. Its exception is wrapped with an explanatory message and rethrown
                    // to the outer catch, which reports it.
                    ClearValue(true);
                }
                catch (Exception e)
                {
                    throw new Exception("Call User Write's ClearValue Function is Error!" + System.Environment.NewLine + e.Message, e);
                }
            }
            catch (Exception Message)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Message, "", "Clear_M_CtrlListText", BillName + "");
            }
        }
        /// <summary>
        /// Hook for derived activities, empty by default. It receives true from the header clear
        /// and false from the detail value clear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ClearValue(Boolean IsMater)
		{ }

        /// <summary>
        /// 清空DataTable 及 清空临时缓存文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Clear_D_Message()
        {
            // Every error is swallowed. A failure therefore stops the remaining steps without any
            // report, for example leaving the cache files or Sqlite rows in place.
            try
            {
                // Drops the goods image held for the detail entry.
                Image_D_Ctrl_Bmp = null;    //商品图片
                
                D_DataTable.Rows.Clear();
                D_DataTable_old.Clear();
                SizeColor_Privilege.GoodsSize_Table.Rows.Clear();
                // The empty table is rebound to the grid, or the adapter's lists are cleared and
                // the adapter notified, so the screen shows no rows.
                if (FentaRix.Global_Variables.Is_DataGridView)
                    GridView1.Set_SourceDataTable(D_DataTable, false);
                else
                {
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }

                // Cache files are named after the detail and size table names, with the .xml and
                // .sidecar extensions.
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + ".xml");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + ".sidecar");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(SizeColor_Privilege.SizeTableName_CE + ".xml");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(SizeColor_Privilege.SizeTableName_CE + ".sidecar");

                // The table names are joined into the SQL text, and rows flagged Columns_IsHide =
                // 'True' are deleted through the global Sqlite connection.
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Global, "Delete From " + D_TableName_CE + " Where Columns_IsHide = 'True'", false);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Global, "Delete From " + D_TableName_CE + " Where Columns_IsHide = 'True'", false);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Global, "Delete From " + SizeColor_Privilege.SizeTableName_CE + " Where Columns_IsHide = 'True'", false);
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Global, "Delete From " + SizeColor_Privilege.SizeTableName_CE + " Where Columns_IsHide = 'True'", false);
            }
            catch { }
        }

        /// <summary>
        /// Resets what the detail controls display: it clears the goods image, sets the counter to
        /// "(0/0)" and blanks each control whose Ctrl_IsDef is false. IsBarCodeOrName 0 also clears
        /// BarCodeReturnValue, 1 spares Ctrl_D_BarCode, and 2 spares Ctrl_D_GoodsName. It neither
        /// releases dropdown data nor calls ClearValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_UI(Boolean _IsDef = true, Int32 IsBarCodeOrName = 0)
        {
            try
            {
                Image_D_Ctrl_Bmp = null;
                // The image is reset in its own try block, so a failure there does not stop the
                // controls from being cleared.
                try
                {
                    if (Image_ImageView != null)
                    {
                        Image_ImageView.Background = null;
                        // Passes the now-null bitmap, which leaves the ImageView empty.
                        Image_ImageView.SetImageBitmap(Image_D_Ctrl_Bmp);
                    }
                }
                catch { }
                if (extraTextView != null)
                    extraTextView.Text = "(0/0)";

                if (IsBarCodeOrName == 0)
                    BarCodeReturnValue = null;
                _FUnitRate = 1;
                for (Int32 i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage _CM = D_CtrlList[i];
                    if (!Convert.ToBoolean(_CM.Ctrl_DataRow["Ctrl_IsDef"]))
                    {
                        // In modes 1 and 2, the spared control keeps both its text and its
                        // ReturnID.
                        if (IsBarCodeOrName == 1 && _CM.Equals(Ctrl_D_BarCode))
                            continue;
                        if (IsBarCodeOrName == 2 && _CM.Equals(Ctrl_D_GoodsName))
                            continue;

                        _CM.ReturnID = "";
                        _CM.ShowText = "";
                        if (((EditText)_CM.CtrlName).Text != _CM.ShowText)
                            ((EditText)_CM.CtrlName).Text = _CM.ShowText;
                    }
                }
            }
            catch (Exception Message)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Message, "", "Clear_D_CtrlListText_UI", BillName + "");
            }
        }

        /// <summary>
        /// Resets the values behind the detail controls but does not write to their EditText. For
        /// each control with Ctrl_IsDef false, it clears the id, text and index, disposes the
        /// cached dropdown table and the selected row's table, drops all three references, and
        /// finally calls ClearValue(false). IsBarCodeOrName follows the same rules as in
        /// Clear_D_CtrlListText_UI.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_Value(Boolean _IsDef = true, Int32 IsBarCodeOrName = 0)
        {
            try
            {
                if (IsBarCodeOrName == 0)
                    BarCodeReturnValue = null;
                _FUnitRate = 1;
                for (Int32 i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage _CM = D_CtrlList[i];
                    if (!Convert.ToBoolean(_CM.Ctrl_DataRow["Ctrl_IsDef"]))
                    {
                        if (IsBarCodeOrName == 1 && _CM.Equals(Ctrl_D_BarCode))
                            continue;
                        if (IsBarCodeOrName == 2 && _CM.Equals(Ctrl_D_GoodsName))
                            continue;

                        _CM.ReturnID = "";
                        _CM.ShowText = "";
                        _CM.ComBoxItem_Index = -1;
                        // Each dispose has its own try block, so a failure there does not stop the
                        // references from being nulled below.
                        try
                        {
                            if (_CM.ComBoxDataTable != null)
                                _CM.ComBoxDataTable.Dispose();
                        }
                        catch { }
                        try
                        {
                            if (_CM.Ctrl_SelectDataRow != null)
                                _CM.Ctrl_SelectDataRow.Table.Dispose();
                        }
                        catch { }
                        // References are dropped after disposal, so any null check on them sees
                        // the control's data as not loaded.
                        _CM.Ctrl_SelectDataRow = null;
                        _CM.ComBoxDataTable = null;
                        _CM.ComBox_Items = null;
                    }
                }

                try
                {
                    // Errors from the hook are wrapped and rethrown to the outer catch, which
                    // reports them.
                    ClearValue(false);
                }
                catch (Exception e)
                {
                    throw new Exception("Call User Write's ClearValue Function is Error!" + System.Environment.NewLine + e.Message, e);
                }
            }
            catch (Exception Message)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Message, "", "Clear_D_CtrlListText_UI", BillName + "");
            }
        }
        #endregion
    }
}
