/*
 * Drives the pick-lists of a bill entry screen: button clicks open either a quick list dialog or a
 * full selection activity, and a finished goods pick refills the dependent detail fields. The
 * click handlers decode the button Tag the same way. A non-negative Tag indexes M_CtrlList, and a
 * negative one indexes D_CtrlList after Abs minus 100. The control's SQL is routed through
 * User_ChangeClass.Bill_Select_Before_Judge before it is used. Btn_SelectClick and
 * Bind_SelectClick share CommonVariable.System_IsDialogState. Btn_SelectClick fills
 * Struct_SelectData before starting the picker activity, and billHandler can veto a click or
 * supply the intent.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Android.App.Activity
    {
        /// <summary>
        /// 选择商品完成响应事件
        /// </summary>
        /// <param name="sender">First为True为扫描条码 False为手动输入 </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Goods_SelectMessageComplete(params object[] sender)
        {
            // Runs after a goods pick. sender[0] tells a scan (true) from manual entry and
            // defaults to false, and sender[1] is passed on as the goods code, defaulting to "T".
            // In fast-barcode mode only the values are cleared, and a non-empty message from
            // FillControlValues becomes an exception for the caller. Otherwise the detail UI is
            // reset as well and the fill result is not checked.
            try
            {
                bool IsSearchEvent = false;

                if (sender.Length > 0)
                {
                    IsSearchEvent = (bool)sender[0];
                }

                string GoodsCode_Net = "T";

                if (sender.Length > 1)
                {
                    GoodsCode_Net = (string)sender[1];
                }

                // The filter state is 1 for a scan and 2 for manual entry, and both clear calls
                // receive it unchanged.
                int FilterStatus = 1;//过滤不想要的

                if (IsSearchEvent == false)
                {
                    FilterStatus = 2;
                }

                if (Is_FastBarcode)
                {
                    Clear_D_CtrlListText_Value(false, FilterStatus);//是否清空从表除商品的值,检索过滤状态

                    // The third argument is false here and true on the other path. Only this path
                    // inspects the returned text, and any non-empty string counts as failure.
                    string ReturnValue = FillControlValues(this, IsSearchEvent, false, GoodsCode_Net);

                    if (ReturnValue != "")
                    {
                        throw new Exception(ReturnValue);
                    }
                }
                else
                {
                    Clear_D_CtrlListText_Value(false, FilterStatus);//是否清空从表除商品的值,检索过滤状态
                    Clear_D_CtrlListText_UI(false, FilterStatus);//是否初始化从表除商品的UI,检索过滤状态

                    FillControlValues(this, IsSearchEvent, true, GoodsCode_Net);
                }
            }
            catch (Exception ex)
            {
                // In fast-barcode mode the error is rethrown to the caller wrapped with the same
                // message. Only the manual path reports it in a message dialog here.
                if (Is_FastBarcode)
                {
                    throw new Exception(ex.Message, ex);
                }

                FunctionSet.MessgeError(this, ex, "", "商品选择完成响应", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 释放选择的数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReleaseSelectData(params object[] sender)
        {
            try
            {
                // Clears the remembered selection row, then disposes the goods selection data set
                // when one exists. Errors are reported under the same caption as the
                // goods-complete handler.
                SelectRow = null;

                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "商品选择完成响应", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 下拉框单击Click事件响应
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Btn_Edit_SelectClick(object sender, EventArgs e)
        {
            // Opens a simple list dialog for the clicked control by querying its rows and listing
            // one display column. A null sender does nothing.
            if (sender == null)
            {
                return;
            }

            try
            {
                Button Btn_Sel = (Button)sender;

                // The soft keyboard is hidden before the dialog appears, and the manager wrapper
                // is disposed right after that call.
                InputMethodManager Manager = (InputMethodManager)GetSystemService(Context.InputMethodService);

                Manager.HideSoftInputFromWindow(Btn_Sel.WindowToken, HideSoftInputFlags.None);

                Manager.Dispose();

                // Decodes the Tag. A Tag of 5 selects M_CtrlList[5], and a Tag of -103 gives
                // Abs(-103) - 100 = 3 and selects D_CtrlList[3]. LastKeyControlTag keeps the raw
                // signed value, and Convert.ToInt16 requires the Tag to fit a short.
                int BtnTag = Convert.ToInt16(Btn_Sel.Tag);

                LastKeyControlTag = BtnTag;

                CtrlMessage CurrCtrl;

                if (BtnTag >= 0)
                {
                    CurrCtrl = M_CtrlList[BtnTag];
                }
                else
                {
                    BtnTag = Math.Abs(BtnTag) - 100;

                    CurrCtrl = D_CtrlList[BtnTag];
                }

                // The stored Ctrl_SqlStr goes to the bill hook with a null context, a false flag
                // and the current SelectRow, and its return value is the query actually run.
                // CurrCtrl and both lists are passed by ref, so the hook can replace them.
                string SqlString = User_ChangeClass.Bill_Select_Before_Judge(
                    null,
                    BillName,
                    Bill_TypeID,
                    ref M_CtrlList,
                    ref D_CtrlList,
                    ref CurrCtrl,
                    CurrCtrl.Ctrl_DataRow["Ctrl_SqlStr"].ToString(),
                    false,
                    SelectRow);

                // Any failure in the query or the item build is swallowed. The dialog then shows
                // whatever ComBox_Items holds at that moment, which may be a partly filled array.
                try
                {
                    CurrCtrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SqlString);

                    // The array gets one extra trailing slot that is set to "". For example, 3
                    // rows give 4 items with items[3] = "", and 0 rows give a single "" item.
                    CurrCtrl.ComBox_Items = new string[1];

                    if (CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                    {
                        CurrCtrl.ComBox_Items = new string[CurrCtrl.ComBoxDataTable.Rows.Count + 1];
                    }

                    for (int i = 0; i < CurrCtrl.ComBoxDataTable.Rows.Count; i++)
                    {
                        // Display text comes from the column named by the second comma part of
                        // Ctrl_Exec, so "ID,Name" reads the column Name.
                        CurrCtrl.ComBox_Items[i] = CurrCtrl.ComBoxDataTable.Rows[i][CurrCtrl.Ctrl_DataRow["Ctrl_Exec"].ToString().Split(',')[1]].ToString();
                    }

                    CurrCtrl.ComBox_Items[CurrCtrl.ComBoxDataTable.Rows.Count] = "";
                }
                catch
                {

                }

                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);

                // The title is "选择", then the control caption trimmed with '*' and '|' removed,
                // then a full-width colon.
                ShowList.SetTitle("选择" + CurrCtrl.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("*", "").Replace("|", "") + "：");

                ShowList.SetTitleSize(25);

                // Each item the user picks is handled by ComBox_ItemSelected.
                ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, new EventHandler<AdapterView.ItemClickEventArgs>(ComBox_ItemSelected), false, false, true);

                ShowList.Show();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + "下拉框单击Click事件响应", true);
            }
        }

        /// <summary>
        /// 弹出框单击Click事件响应
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Btn_SelectClick(object sender, EventArgs e)
        {
            // The main picker entry checks gates in this order: unsaved bill, control not
            // selectable, billHandler veto, price and batch-number shortcuts, debug config checks,
            // then the dialog-state toggle. Only a click that passes every gate fills
            // Struct_SelectData and starts a picker activity.
            if (sender == null)
            {
                return;
            }

            try
            {
                // When a bill-number control exists and shows empty text, picking is refused with
                // a prompt to save first.
                if (Ctrl_Bill_Number != null)
                {
                    if (Ctrl_Bill_Number.ShowText == "")
                    {
                        FunctionSet.MessgeError(this, null, "该单据为初次编写,请先点击保存按钮.", "", "", true);

                        return;
                    }
                }

                bool IsMaster = false;

                // Clears any barcode result left over from an earlier pick before this one starts.
                BarCodeReturnValue = null;

                Button Btn_Sel = (Button)sender;

                InputMethodManager Manager = (InputMethodManager)GetSystemService(Context.InputMethodService);

                Manager.HideSoftInputFromWindow(Btn_Sel.WindowToken, HideSoftInputFlags.None);

                Manager.Dispose();

                int BtnTag = Convert.ToInt16(Btn_Sel.Tag);

                CtrlMessage CurrCtrl;

                // Uses the same Tag decoding as Btn_Edit_SelectClick. IsMaster records which list
                // was used and is sent to the picker.
                if (BtnTag >= 0)
                {
                    IsMaster = true;
                    CurrCtrl = M_CtrlList[BtnTag];
                }
                else
                {
                    BtnTag = Math.Abs(BtnTag) - 100;

                    CurrCtrl = D_CtrlList[BtnTag];
                }

                if (CurrCtrl.IsButtonSelete == false)
                {
                    return;
                }

                if (billHandler != null)
                {
                    // LastKeyControlTag is set before the handler runs, so the handler can read
                    // it. A false return from the handler cancels the click.
                    LastKeyControlTag = Convert.ToInt32(Btn_Sel.Tag);

                    if (billHandler.Btn_SelectClick_OnClick(this, CurrCtrl) == false)
                    {
                        return;
                    }
                }

                // Price and batch-number controls use the in-memory dialog of Bind_SelectClick
                // instead of an activity, and each has its own item handler.
                if (Ctrl_D_Price != null && CurrCtrl.Equals(Ctrl_D_Price))
                {
                    LastKeyControlTag = Convert.ToInt32(Btn_Sel.Tag);

                    Bind_SelectClick(this, CurrCtrl, new EventHandler<AdapterView.ItemClickEventArgs>(Price_ItemSelected));

                    return;
                }

                if (Ctrl_D_BatchNo != null && CurrCtrl.Equals(Ctrl_D_BatchNo))
                {
                    LastKeyControlTag = Convert.ToInt32(Btn_Sel.Tag);

                    Bind_SelectClick(this, CurrCtrl, new EventHandler<AdapterView.ItemClickEventArgs>(BatchNo_ItemSelected));

                    return;
                }

                // When IsDebugState is set, the control's configuration is validated, except for
                // combo boxes and date pickers. Ctrl_Exec must split into exactly two comma parts:
                // "ID,Name" passes, while "Name" or "ID,Name,Code" fails. The rethrown exception
                // reaches the outer catch and is shown as an error.
                if (FentaRix.Global_Variables.IsDebugState)
                {
                    try
                    {
                        if (CurrCtrl.CtrlType.ToLower() != ControlsTypeEnum.cComBoBox.ToLower() && CurrCtrl.CtrlType.ToLower() != ControlsTypeEnum.cDateTimePicker.ToLower())
                        {
                            string ShowCtrlName = CurrCtrl.Ctrl_DataRow["Ctrl_ShowCtrlName"].ToString();

                            string TableName = CurrCtrl.Ctrl_DataRow["TableName"].ToString();

                            string ColumnNameEXEC = CurrCtrl.Ctrl_DataRow["Ctrl_Exec"].ToString();

                            string ColumnNameLabel = CurrCtrl.Ctrl_DataRow["Ctrl_Name"].ToString();

                            string ColumnNameProText = CurrCtrl.Ctrl_DataRow["Ctrl_Command"].ToString();

                            if (string.IsNullOrWhiteSpace(CurrCtrl.Ctrl_DataRow["Ctrl_SqlStr"].ToString()))
                            {
                                throw new Exception("【" + ColumnNameLabel + "】" + Environment.NewLine + "控件【" + ColumnNameProText + "】" + Environment.NewLine + "未找到SQL语句,重新生成Xml.");
                            }

                            if (string.IsNullOrWhiteSpace(ShowCtrlName))
                            {
                                throw new Exception("【" + ColumnNameLabel + "】" + Environment.NewLine + "控件【" + ColumnNameProText + "】" + Environment.NewLine + "未选择显示列,重新生成Xml.");
                            }

                            if (string.IsNullOrWhiteSpace(TableName))
                            {
                                throw new Exception("【" + ColumnNameLabel + "】" + Environment.NewLine + "控件【" + ColumnNameProText + "】" + Environment.NewLine + "未选择表,重新生成Xml.");
                            }

                            if (string.IsNullOrWhiteSpace(ColumnNameEXEC))
                            {
                                throw new Exception("【" + ColumnNameLabel + "】" + Environment.NewLine + "控件【" + ColumnNameProText + "】" + Environment.NewLine + "未选择名称列,重新生成Xml.");
                            }

                            if (ColumnNameEXEC.Split(',').Length != 2)
                            {
                                throw new Exception("【" + ColumnNameLabel + "】" + Environment.NewLine + "控件【" + ColumnNameProText + "】" + Environment.NewLine + "未选择名称列,重新生成Xml." + Environment.NewLine + "绑定列格式  名称/绑定列" + Environment.NewLine + "名称列:【" + ColumnNameEXEC + "】");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message, ex);
                    }
                }

                // If the dialog flag is already set, this click only clears it and returns, so the
                // following click opens a picker again.
                if (CommonVariable.System_IsDialogState)
                {
                    CommonVariable.System_IsDialogState = false;
                    return;
                }

                CommonVariable.System_IsDialogState = true;

                List<string> lstShowCtrl = new List<string>();

                lstShowCtrl = FunctionSet.Get_ShowColumnList(this, CurrCtrl.Ctrl_DataRow["Ctrl_ShowCtrlName"].ToString(), false);

                Struct_SelectData.FilerList = CurrCtrl.Ctrl_DataRow["TableName"].ToString();

                Struct_SelectData.SqlString = CurrCtrl.Ctrl_DataRow["Ctrl_SqlStr"].ToString();

                // Unlike the list dialog, the hook receives this activity and a true flag here.
                Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(
                    this,
                    BillName,
                    Bill_TypeID,
                    ref M_CtrlList,
                    ref D_CtrlList,
                    ref CurrCtrl,
                    Struct_SelectData.SqlString,
                    true,
                    SelectRow);

                // The flag becomes true when the upper-cased SQL, with AND and WHERE blanked out,
                // still contains ORDER. For example, "... where a=1 order by b" gives true, and
                // "... where a=1" gives false.
                if (Struct_SelectData.SqlString.ToUpper().Replace("AND", "  ").Replace("WHERE", "  ").Contains("ORDER"))
                {
                    Struct_SelectData.IsSqlStringWhere = true;
                }
                else
                {
                    Struct_SelectData.IsSqlStringWhere = false;
                }

                Struct_SelectData.ShowColumnList = lstShowCtrl;

                Struct_SelectData.ShowColumnList2 = "";

                // Ctrl_ShowCtrlName2 is optional, and the empty default stays if reading it fails.
                try
                {
                    Struct_SelectData.ShowColumnList2 = CurrCtrl.Ctrl_DataRow["Ctrl_ShowCtrlName2"].ToString();
                }
                catch
                {

                }

                // The table behind the previous selection row is disposed before a new pick, and
                // failures there are ignored.
                if (Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch
                    {

                    }
                }

                Struct_SelectData.IsShowCheckBox = false;

                try
                {
                    // Multi-select comes from Ctrl_IsMultiselect and stays off if that value is
                    // missing or cannot be converted.
                    Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(CurrCtrl.Ctrl_DataRow["Ctrl_IsMultiselect"]);
                }
                catch
                {

                }

                Struct_SelectData.IsSelect = false;

                // billHandler.IsShowSelectFrm may change both IsSelectActivity and MyIntent, and
                // they decide below which activity starts.
                bool IsSelectActivity = true;

                Intent MyIntent = null;

                if (billHandler != null)
                {
                    billHandler.IsShowSelectFrm(this, ref CurrCtrl, ref MyIntent, ref IsSelectActivity);
                }

                Bundle BundleMain = new Bundle();

                // CtrlTag carries the raw signed Tag, so the receiver gets the same encoding as
                // the button.
                BundleMain.PutInt("CtrlTag", Convert.ToInt16(Btn_Sel.Tag));

                BundleMain.PutString("Text", CurrCtrl.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("*", "").Replace("|", ""));

                BundleMain.PutString("ControlsName", CurrCtrl.CtrlName.Text);

                try
                {
                    // The ShowCtrl_Exce key carries the trimmed MustFill value. Missing columns in
                    // this block and the next are skipped silently.
                    BundleMain.PutString("ShowCtrl_Exce", CurrCtrl.Ctrl_DataRow["MustFill"].ToString().Trim());
                }
                catch
                {

                }

                try
                {
                    BundleMain.PutBoolean("IsMaster", IsMaster);

                    BundleMain.PutString("BillHM", CurrCtrl.Ctrl_DataRow["Ctrl_Hm"].ToString());

                    BundleMain.PutString("Bill_XMLID", Bill_XMLID);
                }
                catch
                {

                }

                // The goods-name control opens the image picker when IsSelectActivity is still
                // true, and this replaces any intent the handler set.
                if (CurrCtrl.Equals(Ctrl_D_GoodsName) && IsSelectActivity)
                {
                    MyIntent = new Intent(this, typeof(Select_Image_Activity));

                    string SelectFormat = "";
                    string SelectFormat_Helper = "";
                    string AutoCompleteFormat = "";

                    try
                    {
                        // For goods, the login setting BillName + "LoginBillGoodsMultiSelect"
                        // decides multi-select, with "T" meaning on, and it overrides the
                        // control's own value.
                        if (FunctionSet.ReadLoginSetValue(this, BillName + "LoginBillGoodsMultiSelect", "").ToString() == "T")
                        {
                            Struct_SelectData.IsShowCheckBox = true;
                        }
                        else
                        {
                            Struct_SelectData.IsShowCheckBox = false;
                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        // The helper string is built from the second show list, or from
                        // Ctrl_ShowCtrlName when that list is empty, with '&' and ',' both treated
                        // as '|'. Each "a/b" entry becomes "a:b", joined by '|', except the one
                        // whose column matches Ctrl_Exec's second part regardless of case. For
                        // example, "x/GoodsName&y/Spec,z/Unit" with Ctrl_Exec "ID,GoodsName" gives
                        // "y:Spec|z:Unit". An entry without '/' stops the loop with the helper as
                        // built so far.
                        string ShowColumnList2Copy = Struct_SelectData.ShowColumnList2;

                        if (ShowColumnList2Copy == "")
                        {
                            ShowColumnList2Copy = CurrCtrl.Ctrl_DataRow["Ctrl_ShowCtrlName"].ToString().Replace('&', '|').Replace(',', '|');
                        }

                        ShowColumnList2Copy = ShowColumnList2Copy.Replace('&', '|').Replace(',', '|');

                        foreach (string lst in ShowColumnList2Copy.Split('|'))
                        {
                            string[] lstTemp = lst.Split('/');

                            if (lstTemp[1].ToUpper() != CurrCtrl.Ctrl_DataRow["Ctrl_Exec"].ToString().Split(',')[1].ToUpper())
                            {
                                if (SelectFormat_Helper == "")
                                {
                                    SelectFormat_Helper = lstTemp[0] + ":" + lstTemp[1];
                                }
                                else
                                {
                                    SelectFormat_Helper = SelectFormat_Helper + "|" + lstTemp[0] + ":" + lstTemp[1];
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    bool IsMultiselect = false;

                    try
                    {
                        // The bill hook may rewrite the multi-select flag and all three format
                        // strings. If it throws, whatever the variables hold at that point is
                        // sent.
                        User_ChangeClass.SelectGoods_Image_Format(this, BillName, ref IsMultiselect, ref SelectFormat, ref AutoCompleteFormat, ref SelectFormat_Helper, false);
                    }
                    catch
                    {

                    }

                    BundleMain.PutString("BillName", BillName);

                    BundleMain.PutString("SelectFormat", SelectFormat);

                    BundleMain.PutString("AutoCompleteFormat", AutoCompleteFormat);

                    BundleMain.PutString("SelectFormat_Helper", SelectFormat_Helper);

                    BundleMain.PutBoolean("IsMultiselect", IsMultiselect);

                    // The unit-rate column and unit fields go to the image picker along with the
                    // formats.
                    BundleMain.PutString("URate_ColumnName", URate_ColumnName);

                    BundleMain.PutString("URate_UnitID", URate_UnitID);

                    BundleMain.PutString("URate_UnitName", URate_UnitName);
                }
                else
                {
                    // Other controls open Select_Activity when IsSelectActivity is true. When the
                    // handler cleared it, the handler's intent is used, and Select_Activity is
                    // still the fallback if no intent was supplied.
                    if (IsSelectActivity)
                    {
                        MyIntent = new Intent(this, typeof(Select_Activity));
                    }

                    if (MyIntent == null)
                    {
                        MyIntent = new Intent(this, typeof(Select_Activity));
                    }
                }

                MyIntent.PutExtras(BundleMain);

                // Every picker started here uses request code 0.
                StartActivityForResult(MyIntent, 0);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "处理选择器事件--", BillName ?? "", true);
            }
        }

        /// <summary>
        /// 绑定关联控件控件的按钮单击Click事件响应
        /// </summary>
        /// <param name="context">当前上下文</param>
        /// <param name="CurrCtrl">当前控件</param>
        /// <param name="Event">列表项单击事件</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Bind_SelectClick(Context context, CtrlMessage CurrCtrl, EventHandler<AdapterView.ItemClickEventArgs> Event)
        {
            // Shows ComBox_Items in a dialog with a cancel button, plus an add button for editable
            // controls that opens Edit_Activity. It follows the same toggle as Btn_SelectClick: a
            // call while the flag is set only clears it.
            if (CommonVariable.System_IsDialogState)
            {
                CommonVariable.System_IsDialogState = false;
                return;
            }

            CommonVariable.System_IsDialogState = true;

            // The dialog is built on this activity, and context is used only for the add intent.
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);

            ShowList.SetTitle("选择" + CurrCtrl.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("*", "").Replace("|", "") + "：");

            ShowList.SetListView_CheckBox(CurrCtrl.ComBox_Items, Event, true, true, false);

            ShowList.SetButton1("取消", delegate (object sender, EventArgs e)
            {
                // Cancel clears the flag so the next click opens the dialog again.
                CommonVariable.System_IsDialogState = false;
                ShowList.Close();
            });

            if (CurrCtrl.IsReadOnly == false)
            {
                // The add button builds Edit_Activity extras from the control's row. ShowCtrl_Exce
                // lists the code column, then the shown columns, then the noshow columns, each as
                // "name/TableColumnName".
                ShowList.SetButton2("新增", delegate (object sender, EventArgs e)
                {
                    Intent MyIntent = new Intent(context, typeof(Edit_Activity));

                    Bundle BundleMain = new Bundle();

                    BundleMain.PutString("BillName", BillName);

                    BundleMain.PutString("FormName", Bill_XMLID);

                    BundleMain.PutString("Ctrl_DbName", CurrCtrl.Ctrl_DataRow["Ctrl_DbName"].ToString());

                    BundleMain.PutString("Ctrl_TableName", CurrCtrl.Ctrl_DataRow["TableName"].ToString());

                    BundleMain.PutString("Ctrl_Exec", CurrCtrl.Ctrl_DataRow["Ctrl_Exec"].ToString());

                    BundleMain.PutString("Ctrl_Hm", CurrCtrl.Ctrl_DataRow["Ctrl_Hm"].ToString());


                    try
                    {
                        BundleMain.PutString("Ctrl_MustFields", CurrCtrl.Ctrl_DataRow["MustFill"].ToString().Trim());
                    }
                    catch
                    {

                    }

                    string ShowCtrl_Exce = CurrCtrl.Ctrl_DataRow["Ctrl_ShowCtrlName"].ToString();

                    string ShowValue = "";
                    string NoShowValue = "";

                    string _ColumnNameCode = CurrCtrl.Ctrl_DataRow["Ctrl_Code"].ToString();

                    bool IsNotName = false;

                    // A Ctrl_Code such as "[x]GoodsCode" keeps only the text after the first ']'
                    // and sets IsNotName. Without both brackets the code is used unchanged.
                    if (_ColumnNameCode.Contains("[") && _ColumnNameCode.Contains("]"))
                    {
                        IsNotName = true;
                        _ColumnNameCode = _ColumnNameCode.Split(new char[] { ']' })[1];
                    }

                    // Each name is looked up in ComBoxDataTable and replaced by that column's
                    // stored name. The DataColumnCollection name lookup ignores case, and a name
                    // not in the table returns null, which throws on .ColumnName.
                    ShowValue = ShowValue + _ColumnNameCode + "/" + CurrCtrl.ComBoxDataTable.Columns[_ColumnNameCode].ColumnName;

                    // Entries are "use/column". A use of "noshow" in any case goes to the hidden
                    // list, and any other use goes to the shown list, skipping empty column names.
                    // For example, "GoodsCode" with "show/GoodsName,noshow/GoodsID" gives
                    // "GoodsCode/GoodsCode,GoodsName/GoodsName,GoodsID/GoodsID", and with no
                    // noshow entry the result ends in a comma.
                    string[] strShowCtrl = ShowCtrl_Exce.Split(',');

                    for (int j = 0; j < strShowCtrl.Length; j++)
                    {
                        string[] _str = strShowCtrl[j].Split('/');

                        string _ColumnName = _str[1].ToString();

                        string _ColumnUse = _str[0].ToString();

                        if (_ColumnUse.ToLower() == "noshow")
                        {
                            if (NoShowValue.Trim() == "")
                            {
                                NoShowValue = _ColumnName + "/" + CurrCtrl.ComBoxDataTable.Columns[_ColumnName].ColumnName;
                            }
                            else
                            {
                                NoShowValue = NoShowValue + "," + _ColumnName + "/" + CurrCtrl.ComBoxDataTable.Columns[_ColumnName].ColumnName;
                            }
                        }
                        else
                        {
                            if (ShowValue == "")
                            {
                                ShowValue = _ColumnName + "/" + CurrCtrl.ComBoxDataTable.Columns[_ColumnName].ColumnName;
                            }
                            else
                            {
                                if (_ColumnName != "")
                                {
                                    ShowValue = ShowValue + "," + _ColumnName + "/" + CurrCtrl.ComBoxDataTable.Columns[_ColumnName].ColumnName;
                                }
                            }
                        }
                    }

                    string ReturnValue = "";

                    try
                    {
                        ReturnValue = ShowValue + "," + NoShowValue;
                        BundleMain.PutString("ShowCtrl_Exce", ReturnValue);

                    }
                    catch
                    {

                    }

                    BundleMain.PutBoolean("IsNotName", IsNotName);

                    MyIntent.PutExtras(BundleMain);

                    // SingleTop reuses an Edit_Activity already at the top of the stack, and it is
                    // started without a result request.
                    MyIntent.SetFlags(ActivityFlags.SingleTop);

                    StartActivity(MyIntent);
                });
            }

            ShowList.Show();
        }
    }
}
