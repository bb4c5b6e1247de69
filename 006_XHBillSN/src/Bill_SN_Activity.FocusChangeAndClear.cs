/*
 * Handles focus changes on the bill's header and detail input fields, and resets the bill screen
 * between documents. Focus events map a field's Tag to its CtrlMessage entry in M_CtrlList or
 * D_CtrlList and show or hide that entry's confirm button. When focus leaves a combo field, the
 * typed text is reconciled with the entry's ShowText and ReturnID. Clear_M_CtrlListText wipes the
 * header, detail and SN data, refills header fields from defaults, then calls the ClearValue hook
 * that subclasses can override. Clear_D_Message empties the detail data with its SQLite tables and
 * files, Clear_D_CtrlListText_UI resets only detail fields, and two of the clear methods set the
 * isComboTextPending flag that the focus handler checks.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using Android.Net;

namespace XH_Bill_SN
{
    /// <summary>
    /// 带SN
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        #region 单据控件事件--------------------------------------------------

        /// <summary>
        /// 选择对象焦点改变时
        /// 触发事件
        /// </summary>
        /// <param name="sender">事件的源</param>
        /// <param name="e">事件的数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // A null sender cannot be routed to a control, so the event is ignored.
            if (sender == null)
            {
                return;
            }
            // Only gaining focus is acted on. The sender is passed to ComBox_OnClick, so focusing
            // a selection field runs the same handler as clicking it.
            if (e.HasFocus)
            {
                ComBox_OnClick(sender, e);
            }
        }

        /// <summary>
        /// 编辑框焦点受到改变时
        /// 触发事件
        /// </summary>
        /// <param name="sender">事件的源</param>
        /// <param name="e">事件的数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Nothing is done for a null sender, because the control and its Tag are needed below.
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus)
            {
                // Any failure while gaining focus is swallowed, for example a sender that is not
                // an EditText or a Tag outside the lists. The field keeps focus without a confirm
                // button.
                try
                {
                    EditText ctrlView = (EditText)sender;
                    // Fields with InputTypes.Null or no text get no selection. Otherwise the whole
                    // text is selected, so the next keystroke replaces it instead of appending.
                    if (ctrlView.InputType != InputTypes.Null && ctrlView.Text != "")
                    {
                        ctrlView.SetCursorVisible(true);//添加全选效果
                        ctrlView.SetSelectAllOnFocus(true);
                        ctrlView.SetSelection(0, ctrlView.Text.Length);
                    }

                    #region 显示控件确认键
                    // The Tag tells which list owns the field. Zero or more indexes M_CtrlList
                    // directly, while a negative value is offset by 100 into D_CtrlList. For
                    // example, Tag -103 gives 103 - 100 = 3, which selects D_CtrlList[3].
                    int Ctrl_i = System.Convert.ToInt16(ctrlView.Tag);
                    FentaRix.Struct_Class.CtrlMessage _ctrl;
                    if (Ctrl_i >= 0)
                    {
                        _ctrl = M_CtrlList[Ctrl_i];
                    }
                    else
                    {
                        Ctrl_i = Math.Abs(Ctrl_i) - 100;
                        _ctrl = D_CtrlList[Ctrl_i];
                    }

                    // The confirm button is shown only while isComboTextPending is false. The
                    // clear methods set it to true, so right after a reset the button stays hidden
                    // on focus.
                    if (_ctrl.Ctrl_Button_Enter != null && isComboTextPending == false)
                    {
                        _ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
                    }
                    #endregion
                }
                catch
                {
                }
            }
            else
            {
                // Unlike the focus-gain branch, errors here are reported through MessgeError with
                // the bill name.
                try
                {
                    EditText ctrlView = (EditText)sender;
                    #region 隐藏软键盘
                    // Leaving an edit field closes the soft keyboard for that field's window; the
                    // flags value 0 asks for no special hiding behaviour.
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                    imm.HideSoftInputFromWindow(ctrlView.WindowToken, 0);
                    // Releases the managed wrapper for the system service obtained just above.
                    imm.Dispose();
                    #endregion

                    #region 隐藏控件确认键
                    // Uses the same Tag decoding as on focus gain: a non-negative Tag selects
                    // M_CtrlList, and a negative one selects D_CtrlList at the absolute value
                    // minus 100.
                    int Ctrl_i = System.Convert.ToInt16(ctrlView.Tag);
                    FentaRix.Struct_Class.CtrlMessage _ctrl;
                    if (Ctrl_i >= 0)
                    {
                        _ctrl = M_CtrlList[Ctrl_i];
                    }
                    else
                    {
                        Ctrl_i = Math.Abs(Ctrl_i) - 100;
                        _ctrl = D_CtrlList[Ctrl_i];
                    }
                    // The confirm button is hidden on every focus loss, whatever
                    // isComboTextPending holds.
                    if (_ctrl.Ctrl_Button_Enter != null)
                    {
                        _ctrl.Ctrl_Button_Enter.Visibility = ViewStates.Invisible;
                    }
                    #endregion

                    #region 判断文本是否已更改
                    // Only combo fields are reconciled against their stored selection when focus
                    // leaves; other control types keep whatever was typed.
                    if (_ctrl.CtrlType.ToUpper() == "COMBOX")
                    {
                        //清空
                        if (ctrlView.Text == "")
                        {
                            // An emptied field clears both the shown text and the selected ID, so
                            // erasing the text deselects the value.
                            _ctrl.ShowText = "";
                            _ctrl.ReturnID = "";
                        }
                        else if (_ctrl.Is_U_Button == false)
                        {
                            // For a combo without Is_U_Button, free-typed text that differs from
                            // the chosen item is reverted to ShowText, so only values picked from
                            // the list survive. ReturnID is not touched.
                            if (ctrlView.Text != _ctrl.ShowText)
                            {
                                ctrlView.Text = _ctrl.ShowText;
                            }
                        }
                        else
                        {
                            // With Is_U_Button set, the typed text is adopted as ShowText and
                            // ReturnID is left as it was.
                            _ctrl.ShowText = ctrlView.Text;
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + " - 单据控件事件异常！");
                }
            }
        }
        #endregion


        /// <summary>
        /// 清空页面数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear_M_CtrlListText(bool _IsDef = true)
        {
            // Everything below runs inside one try. A failure at any step, including inside
            // ClearValue, stops the remaining steps and is reported once through MessgeError.
            try
            {
                // Marks combo text as pending, so the focus handler does not show confirm buttons
                // after this reset.
                isComboTextPending = true;
                AutoBillNumber = "";
                // Clears the scanned barcode list and, when the SN helper and its table exist, the
                // serial-number table, so no serials carry over to the next bill.
                Add_BarCodeList.Clear();
                if (SN_Privilege != null && SN_Privilege.SN_Table != null)
                {
                    SN_Privilege.SN_Table.Clear();
                }
                Select_SN_Value = "";

                // The unit counter and the rows-and-units counter are both reset to zero. The null
                // checks cover layouts that lack these views.
                if (statusTextView != null)
                {
                    statusTextView.Text = "0台";
                }

                if (GoodsNumTextView != null)
                {
                    GoodsNumTextView.Text = "0行  0台";
                }

                // Flags the bill as new and drops its main ID and the IsCheck_IsPDA flag before
                // the header and detail tables are emptied.
                IsNewBill = true;
                IsCheck_IsPDA = false;
                M_Main_ID = "";
                M_DataTable.Rows.Clear();

                D_DataTable.Rows.Clear();
                D_DataTable_old.Rows.Clear();
                if (SelectRow != null)
                {
                    // Disposes the DataTable that the last selected row belongs to.
                    SelectRow.Table.Dispose();
                }
                // The detail list is shown either by GridView1 or by NewAdapter, depending on the
                // global Is_DataGridView setting. The active view is refreshed so it shows the now
                // empty D_DataTable.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false);
                }
                else
                {
                    NewAdapter.GoodsList.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }

                // Each header control is reset according to its CtrlType. The continue statements
                // end the work for a control once it has received a default with a non-empty ID,
                // or when it is kept as is.
                for (int i = 0; i < M_CtrlList.Count; i++)//清空
                {
                    FentaRix.Struct_Class.CtrlMessage _ctrl = M_CtrlList[i];
                    // With _IsDef true, an EDIT whose Is_Enabled flag is false and whose DefValue
                    // is not "0" gets DefValue written back. Passing _IsDef false leaves such
                    // fields untouched here.
                    if (_ctrl.CtrlType.ToUpper() == "EDIT" && _IsDef
                        && System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false
                        && _ctrl.Ctrl_DataRow["DefValue"].ToString() != "0")
                    {
                        _ctrl.ShowText = _ctrl.Ctrl_DataRow["DefValue"].ToString();
                        // The text is assigned only when it differs, which skips a redundant
                        // assignment and the text-changed notification it would raise.
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                    }
                    if (_ctrl.CtrlType.ToUpper() == "COMBOX")
                    {
                        #region 清空下拉控件
                        // A null ShowText is normalised to empty, so the comparisons and the later
                        // empty test work.
                        if (_ctrl.ShowText == null)
                        {
                            _ctrl.ShowText = "";
                        }
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                        // Department, business-type and store combos take a global default when
                        // they are empty or when Is_Enabled is false. If the default has an ID,
                        // the control is finished. If the ID is empty, the control falls through
                        // to the general reset below, which clears what was just set.
                        if (_ctrl.ColumnType == "BTDepartment")
                        {
                            if (((EditText)_ctrl.CtrlName).Text == "" || System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                _ctrl.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("BTDepartment");
                                _ctrl.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BTDepartment");
                                if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                {
                                    ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                }
                                if (_ctrl.ReturnID != "")
                                {
                                    continue;
                                }
                            }
                        }
                        // Follows the same rule as the department field, using the BTBusinessType
                        // default.
                        if (_ctrl.ColumnType == "BTBusinessType")
                        {
                            if (((EditText)_ctrl.CtrlName).Text == "" || System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                _ctrl.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("BTBusinessType");
                                _ctrl.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BTBusinessType");
                                if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                {
                                    ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                }
                                if (_ctrl.ReturnID != "")
                                {
                                    continue;
                                }
                            }
                        }
                        if (_ctrl.ColumnType == "BTStore")
                        {
                            if (((EditText)_ctrl.CtrlName).Text == "" || System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                string _StoreID = FentaRix.Global_Variables.FunctionSet.Get_DefValue("BTStore");
                                // The default store is used only if Store_Jurisdiction is empty or
                                // contains it. For example, with permitted stores A and B and a
                                // default of C, _StoreID becomes "" and the field falls through to
                                // the general reset.
                                if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0
                                    && !FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Contains(_StoreID))
                                {
                                    _StoreID = "";
                                }
                                if (_StoreID != "")
                                {
                                    _ctrl.ShowText = _StoreID;
                                    _ctrl.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BTStore");
                                    if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                    {
                                        ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                    }
                                    if (_ctrl.ReturnID != "")
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        // A combo that already has text and whose Is_Enabled flag is true is kept.
                        // Every other combo is reset and may then get its DefValue looked up.
                        if (_ctrl.ShowText != "" && System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]))
                        {
                            continue;
                        }
                        // Clears the selected ID, shown text, item index and selected row
                        // together, so no stale selection remains.
                        _ctrl.ReturnID = "";
                        _ctrl.ShowText = "";
                        _ctrl.ComBoxItem_Index = -1;
                        _ctrl.Ctrl_SelectDataRow = null;
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                        // A DefValue of "" or "0" means no default. ShowText is always "" at this
                        // point because of the reset just above.
                        if (_ctrl.Ctrl_DataRow["DefValue"].ToString() != "" && _ctrl.Ctrl_DataRow["DefValue"].ToString() != "0" && _ctrl.ShowText=="")
                        {
                            try
                            {
                                // The item table is built only when ComBoxDataTable is null and is
                                // then cached on the control, so later clears reuse it.
                                if (_ctrl.ComBoxDataTable == null)
                                {
                                    // Bill_Select_Before_Judge receives the control lists and the
                                    // control by ref, plus SelectRow, and returns the SQL text
                                    // that ExecuteFill then runs.
                                    string _SQL_Text = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _ctrl, _ctrl.Ctrl_DataRow["TableNameAlias"].ToString(), false, SelectRow: SelectRow);
                                    _ctrl.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, _SQL_Text);
                                    if (_ctrl.ColumnType == "BTStore" && FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        string StoreID_Text = "";
                                        // Builds a quoted, comma-separated list from
                                        // Store_Jurisdiction; for entries A and B the loop yields
                                        // 'A','B'.
                                        for (int S_i = 0; S_i < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; S_i++)
                                        {
                                            if (S_i == 0)
                                            {
                                                StoreID_Text = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[S_i] + "'";
                                            }
                                            else
                                            {
                                                StoreID_Text = StoreID_Text + ",'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[S_i] + "'";
                                            }
                                        }
                                        // ComboxContent is read as "idColumn,textColumn". The
                                        // filter keeps the permitted stores plus rows with an
                                        // empty BTID, for example: Name in ('A','B') or
                                        // isnull(BTID,'')=''.
                                        _ctrl.ComBoxDataTable.DefaultView.RowFilter = "" + _ctrl.Ctrl_DataRow["ComboxContent"].ToString().Split(',')[1] + " in (" + StoreID_Text + ") or isnull(BTID,'')=''";
                                        // ToTable copies the filtered view into a new table, so
                                        // the cache holds only the permitted rows.
                                        _ctrl.ComBoxDataTable = _ctrl.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // If loading failed and was swallowed above, the table stays null. In
                            // that case the default is not applied and the field stays empty.
                            if (_ctrl.ComBoxDataTable != null)
                            {
                                // The first row whose ID column matches DefValue, ignoring case,
                                // supplies both ShowText and ReturnID. For ComboxContent
                                // "BTID,Name" and DefValue "s01", a row with BTID "S01" matches
                                // and its Name is shown.
                                for (int j = 0; j < _ctrl.ComBoxDataTable.Rows.Count; j++)
                                {
                                    //判断是否包含内码
                                    if (_ctrl.Ctrl_DataRow["DefValue"].ToString().ToUpper() == _ctrl.ComBoxDataTable.Rows[j][_ctrl.Ctrl_DataRow["ComboxContent"].ToString().Split(',')[0]].ToString().ToUpper())
                                    {
                                        _ctrl.ShowText = _ctrl.ComBoxDataTable.Rows[j][_ctrl.Ctrl_DataRow["ComboxContent"].ToString().Split(',')[1]].ToString();
                                        _ctrl.ReturnID = _ctrl.ComBoxDataTable.Rows[j][_ctrl.Ctrl_DataRow["ComboxContent"].ToString().Split(',')[0]].ToString();
                                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                        {
                                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                        }
                                        // Stops at the first match, so duplicate IDs resolve to
                                        // the earliest row.
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // Currency and client U_BUTTON fields take their global defaults when they are
                    // empty or when Is_Enabled is false. Any other U_BUTTON is cleared only when
                    // Is_Enabled is false and otherwise keeps its text.
                    if (_ctrl.CtrlType.ToUpper() == "U_BUTTON")
                    {
                        if (_ctrl.ShowText == null)
                        {
                            _ctrl.ShowText = "";
                        }
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                        if (_ctrl.ColumnType == "BTCurrency")
                        {
                            if (((EditText)_ctrl.CtrlName).Text == "" || System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                _ctrl.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("BTCurrency");
                                _ctrl.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BTCurrency");
                                if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                {
                                    ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                }
                            }
                        }
                        else if (_ctrl.ColumnType == "BTClient")
                        {
                            if (((EditText)_ctrl.CtrlName).Text == "" || System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                _ctrl.ShowText = FentaRix.Global_Variables.FunctionSet.Get_DefValue("BTClient");
                                _ctrl.ReturnID = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("BTClient");
                                if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                {
                                    ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                }
                            }
                        }
                        else
                        {
                            if (System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                            {
                                _ctrl.ShowText = "";
                                _ctrl.ReturnID = "";
                                if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                                {
                                    ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                                }
                            }
                        }
                    }
                    // Date fields are reset only when Is_Enabled is false, then refilled from a
                    // DefValue token that is compared case-insensitively.
                    if (_ctrl.CtrlType.ToUpper() == "DATETIME" && System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                    {
                        _ctrl.ShowText = "";
                        _ctrl.ReturnID = "";
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                        if (_ctrl.Ctrl_DataRow["DefValue"].ToString() != "" && _ctrl.Ctrl_DataRow["DefValue"].ToString() != "0")
                        {
                            // Tokens other than the three cases below leave the date field empty.
                            switch (_ctrl.Ctrl_DataRow["DefValue"].ToString().ToUpper())
                            {
                                case @"@YX.MONTH.START":
                                    // The month-start token uses the global Bill_StartDate in
                                    // yyyy-MM-dd form.
                                    _ctrl.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                    break;
                                case @"@YX.MONTH.START_END":
                                    // The range token stores start and end as one string,
                                    // "yyyy-MM-dd,yyyy-MM-dd", running from Bill_StartDate to
                                    // today.
                                    _ctrl.ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "," + DateTime.Now.ToString("yyyy-MM-dd");
                                    break;
                                case @"@YX.TODAY":
                                    _ctrl.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
                                    break;
                            }
                        }
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                    }
                }
                try
                {
                    // ClearValue runs last, so an override sees the already reset controls and
                    // tables.
                    ClearValue(true);
                }
                catch (Exception ex)
                {
                    // Wraps the hook's error with a prefix naming the custom clear method and
                    // rethrows it, keeping the original as the inner exception for the outer catch
                    // to report.
                    throw new Exception("自定义清空方法" + System.Environment.NewLine + ex.Message, ex);
                }



            }
            catch (Exception ex)
            {
                // Reports the failure with the method name and bill name, so no exception leaves
                // this method.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "Clear_M_CtrlListText", BillName + "", true);
            }
        }
        //单据处理以后其它方法

        /// <summary>
        /// 清空页面数据以后单据自己的方法
        /// </summary>
        /// <param name="IsMater">是否只清空表头数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void ClearValue(bool IsMater)
        {

        }
        /// <summary>
        /// 清空删除表及临时表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Clear_D_Message()
        {
            // All steps share one empty catch. If any step throws, for instance when SN_Privilege
            // is null, the remaining steps are skipped without any message.
            try
            {
                Image_D_Ctrl_Bmp = null;
                D_DataTable.Rows.Clear();
                // D_DataTable_old is cleared with DataTable.Clear, which removes all of its rows.
                D_DataTable_old.Clear();
                SN_Privilege.SN_Table.Rows.Clear();
                // Refreshes whichever detail view is active; the list path also empties
                // GoodsListView.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false);
                }
                else
                {
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }

                //删除文件
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + ".bcp");
                // Deletes both the .bcp and the .xml file named after the detail table and after
                // the SN table.
                FentaRix.Global_Variables.FunctionSet.DeleteFile(D_TableName_CE + ".xml");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(SN_Privilege.SN_TableName_CE + ".bcp");
                FentaRix.Global_Variables.FunctionSet.DeleteFile(SN_Privilege.SN_TableName_CE + ".xml");

                //清空删除表及临时表数据
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Demo, "delete from " + D_TableName_CE + "");
                // Each table has a companion whose name adds a "_CE" suffix. Rows are deleted from
                // both on the Demo connection, while the tables themselves remain.
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Demo, "delete from " + D_TableName_CE + "_CE");
                //SN
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Demo, "delete from " + SN_Privilege.SN_TableName_CE + "");
                // Applies the same two-table delete to the SN data.
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, FentaRix.ConnectionType.Demo, "delete from " + SN_Privilege.SN_TableName_CE + "_CE");
            }
            catch
            {
            }
        }
        /// <summary>
        /// 清空页面表体数据
        /// </summary>
        /// <param name="_IsDef"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_UI(bool _IsDef = true, int IsBarCodeOrName = 0)
        {
            // Unlike Clear_M_CtrlListText, this touches only detail fields and leaves D_DataTable
            // and the header controls as they are.
            try
            {
                Image_D_Ctrl_Bmp = null;
                // Clearing the image view sits in its own try, so a failure there does not stop
                // the field reset.
                try
                {
                    if (Image_ImageView != null)
                    {
                        Image_ImageView.Background = null;
                        Image_ImageView.SetImageBitmap(Image_D_Ctrl_Bmp);
                    }
                }
                catch
                {
                }
                // Sets the same pending flag as the header reset, which keeps confirm buttons
                // hidden on focus.
                isComboTextPending = true;

                if (statusTextView != null)
                {
                    statusTextView.Text = "0台";
                }

                // IsBarCodeOrName 0 also drops the last barcode result. Values 1 and 2 keep it,
                // and they also keep the text of the barcode field or the goods-name field
                // respectively.
                if (IsBarCodeOrName == 0)
                {
                    BarCodeReturnValue = null;
                }
                // The unit rate goes back to 1, its neutral factor.
                _FUnitRate = 1d;
                for (int i = 0; i < D_CtrlList.Count; i++)//清空
                {
                    FentaRix.Struct_Class.CtrlMessage _ctrl = D_CtrlList[i];
                    // Only detail controls whose Is_Enabled flag is false are cleared; the others
                    // keep their text.
                    if (System.Convert.ToBoolean(_ctrl.Ctrl_DataRow["Is_Enabled"]) == false)
                    {
                        if (IsBarCodeOrName == 1)
                        {
                            try
                            {
                                // With IsBarCodeOrName 1, the barcode control is skipped so its
                                // text stays. The try guards the comparison.
                                if (_ctrl.Equals(Ctrl_D_BarCode))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                            }
                        }
                        if (IsBarCodeOrName == 2)
                        {
                            try
                            {
                                // With IsBarCodeOrName 2, the goods-name control is skipped in the
                                // same way.
                                if (_ctrl.Equals(Ctrl_D_GoodsName))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // ReturnID and ShowText are cleared together, and the field text is
                        // written only when it differs.
                        _ctrl.ReturnID = "";
                        _ctrl.ShowText = "";
                        if (((EditText)_ctrl.CtrlName).Text != _ctrl.ShowText)
                        {
                            ((EditText)_ctrl.CtrlName).Text = _ctrl.ShowText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports errors with the label "Clear_D_CtrlListText" and the bill name.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "Clear_D_CtrlListText", BillName + "", true);
            }
        }

    }




}
