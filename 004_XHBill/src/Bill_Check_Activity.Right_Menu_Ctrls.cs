/*
 * Part of the bill-check activity that reloads a saved, unfinished check from XML files, takes a
 * WeChat card payment for the detail total, and builds the settings controls of the right-hand
 * menu. Import_incomplete_data rebuilds the master table, the detail table and its source copy
 * from three XML files, writes them to temporary SQLite storage, then binds the rows either to
 * grid views or to list adapters, depending on Global_Variables.Is_DataGridView. The right-menu
 * add methods put their controls into Right_Set_Layout. Edit boxes and check boxes are also put
 * into Right_Menu_CtrlList, which Right_Menu_Ctrl_SetValue and Right_Menu_CheckBox_Select later
 * walk to restore values and find controls by tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using Global_Variables = FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        #region 导入单据

        /// <summary>
        /// 引用验单
        /// </summary>
        /// <param name="context"></param>
        public void Import_incomplete_data(Context context)
        {
            try
            {
                // The "1<>1" filter returns no rows, so this only fetches the table's column
                // schema; Clear then guarantees the table starts empty before rows are copied in.
                M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.AutoConnection, "select * from " + M_TableName_CE + " where 1<>1", true, "", 60, false, true);
                M_DataTable.Clear();
                // The limit clause has no effect here because "1<>1" already yields zero rows; the
                // call only supplies the detail schema.
                D_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.AutoConnection, "select * from " + D_TableName_CE + " where 1<>1  limit " + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);
                D_DataTable.Clear();
                // D_DataTable_Source gets the same detail schema but is filled from the .bak_xml
                // file, giving a second copy of the details shown in the "old" grid or list.
                D_DataTable_Source = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.AutoConnection, "select * from " + D_TableName_CE + " where 1<>1  limit " + Global_Variables.CommonVariable.PDA_RowNum, true, "", 60, false, true);
                D_DataTable_Source.Clear();
                DataSet ds_M = Global_Variables.FunctionSet.ReadXML(M_TableName_CE + ".xml");

                // A missing file (null) is handled like a file with no tables, so both cases show
                // the same "invalid bill" message and stop before any table is changed further.
                if (ds_M == null)
                {
                    ds_M = new DataSet();
                }
                if (ds_M.Tables.Count == 0)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "处理失败", "当前要引用的单据号无效，请重新选择");
                    return;
                }
                // Values are copied by column name, so every column in the XML must also exist in
                // the SQLite schema; an unknown column throws and ends in the outer catch.
                foreach (DataRow drS in ds_M.Tables[0].Rows)
                {
                    DataRow drT = M_DataTable.NewRow();
                    foreach (DataColumn dc in ds_M.Tables[0].Columns)
                    {
                        drT[dc.ColumnName] = drS[dc.ColumnName];
                    }
                    M_DataTable.Rows.Add(drT);
                }
                // This runs before M_Main_ID is reassigned, so the save uses the id held before
                // the import. An XML table with no rows makes Rows[0] throw here.
                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save_M(context, M_TableName_CE, M_DataTable.Rows[0], M_Main_ID);
                // The master id comes from the imported row itself; an empty value later marks the
                // bill as new and triggers number, date and creator defaults.
                M_Main_ID = M_DataTable.Rows[0]["main_id"].ToString();
                // main_id is dropped from the in-memory master table once read, so later code sees
                // only the bill's visible fields.
                M_DataTable.Columns.Remove("main_id");
                //明细
                DataSet ds_D = Global_Variables.FunctionSet.ReadXML(D_TableName_CE + ".xml");
                if (ds_D == null)
                {
                    ds_D = new DataSet();
                }
                if (ds_D.Tables.Count == 0)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "处理失败", "当前要引用的单据号无效，请重新选择");
                    return;
                }
                foreach (DataRow drS in ds_D.Tables[0].Rows)
                {
                    DataRow drT = D_DataTable.NewRow();
                    foreach (DataColumn dc in ds_D.Tables[0].Columns)
                    {
                        drT[dc.ColumnName] = drS[dc.ColumnName];
                    }
                    D_DataTable.Rows.Add(drT);
                }

                DataSet ds_Sp = Global_Variables.FunctionSet.ReadXML(D_TableName_CE + ".bak_xml");
                if (ds_Sp == null)
                {
                    ds_Sp = new DataSet();
                }
                if (ds_Sp.Tables.Count == 0)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "处理失败", "当前要引用的单据号无效，请重新选择");
                    return;
                }
                foreach (DataRow drS in ds_Sp.Tables[0].Rows)
                {
                    DataRow drT = D_DataTable_Source.NewRow();
                    foreach (DataColumn dc in ds_Sp.Tables[0].Columns)
                    {
                        drT[dc.ColumnName] = drS[dc.ColumnName];
                    }
                    D_DataTable_Source.Rows.Add(drT);
                }
                // Only the source-detail copy is written to temporary storage here; D_DataTable
                // stays in memory.
                Global_Variables.FunctionSet.Temporary_Sqlite_Check_ALLSave(context, D_TableName_CE, D_DataTable_Source, "");
                try
                {
                    // main_BillQty is replaced by an int-typed column of the same name. A
                    // temporary column is added, values are converted row by row, the old column
                    // is removed, and the new one is renamed. The column therefore ends up last in
                    // column order.
                    D_DataTable.Columns.Add("main_BillQtyO", typeof(int));
                    D_DataTable_Source.Columns.Add("main_BillQtyO", typeof(int));


                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try
                        {
                            // A value that Convert.ToInt32 cannot handle is skipped by the empty
                            // catch, so that row's quantity stays DBNull. For example, a text
                            // value "3" becomes 3, but a text value "2.5" fails to parse.
                            D_DataTable.Rows[i]["main_BillQtyO"] = Convert.ToInt32(D_DataTable.Rows[i]["main_BillQty"]);
                        }
                        catch { }
                    }
                    D_DataTable.Columns.Remove("main_BillQty");
                    D_DataTable.Columns["main_BillQtyO"].ColumnName = "main_BillQty";
                    for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                    {
                        try
                        {
                            D_DataTable_Source.Rows[i]["main_BillQtyO"] = Convert.ToInt32(D_DataTable_Source.Rows[i]["main_BillQty"]);
                        }
                        catch { }
                    }
                    D_DataTable_Source.Columns.Remove("main_BillQty");
                    D_DataTable_Source.Columns["main_BillQtyO"].ColumnName = "main_BillQty";
                }
                catch
                { }
                // The labels are refreshed from the first master row; the column-type swap above
                // has already run by this point.
                LabelChange(M_DataTable.Rows[0]);
                // An empty id means the imported bill was never saved under an id, so fresh
                // defaults are filled in instead of the stored ones.
                if (M_Main_ID == "")
                {
                    if (Ctrl_Bill_Number != null)
                    {
                        //单据编号
                        (Ctrl_Bill_Number.CtrlName as EditText).Text =
                            User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName,
                                M_TableName_CE);
                        Ctrl_Bill_Number.ShowText = (Ctrl_Bill_Number.CtrlName as EditText).Text;
                        (Ctrl_Bill_Number.CtrlName as EditText).Selected = true;
                    }
                    else
                    {
                        // With no dedicated bill-number control, the first master control is used
                        // instead, and it must be an EditText for the cast to work.
                        CtrlMessage _mctrl = M_CtrlList[0];
                        (_mctrl.CtrlName as EditText).Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID,
                            M_BillNo_ColumnName, M_TableName, M_TableName_CE);
                        _mctrl.ShowText = (_mctrl.CtrlName as EditText).Text;
                        (_mctrl.CtrlName as EditText).Selected = true;
                    }
                    //日期
                    if (this.Ctrl_Bill_DateTime != null)
                    {
                        // The date is stored as text in yyyy-MM-dd form, in both the shown text
                        // and the edit box.
                        Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
                        (Ctrl_Bill_DateTime.CtrlName as EditText).Text = DateTime.Today.ToString("yyyy-MM-dd");
                    }
                    if (this.Ctrl_Bill_Creater != null)
                    {
                        Ctrl_Bill_Creater.ShowText = Global_Variables.CommonVariable.OpenName;
                        (Ctrl_Bill_Creater.CtrlName as EditText).Text = Global_Variables.CommonVariable.OpenName;
                    }
                }
                else
                {
                    // A bill with an id is treated as existing, so IsNewBill and IsCheck_IsPDA are
                    // both turned off.
                    IsNewBill = false;
                    IsCheck_IsPDA = false;
                }
                //绑定表格
                //--把统计行加载到主窗口中
                if (Global_Variables.Is_DataGridView)
                {
                    // In grid mode the tables are handed over directly; the current details and
                    // the source details go to two separate grids.
                    GridView1.Set_SourceDataTable(D_DataTable);
                    GridView1_Old.Set_SourceDataTable(D_DataTable_Source);
                    // The summary reads "<rows>行,<quantity sum>,<amount sum>"; M_SqlRow["mon"]
                    // holds the name of the detail column that stores amounts.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + "行," + GoodsSumValue(D_Qty_ColumnName) + "," +
                                            GoodsSumValue(M_SqlRow["mon"].ToString(), "总金额:");
                }
                else
                {
                    // In list mode both adapters are emptied and refilled with one unchecked
                    // GridViewType per row, then told to redraw.
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear();
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        GridViewType gv = new GridViewType();
                        gv.SourceRow = D_DataTable.Rows[i];
                        gv.CheckedValue = false;
                        NewAdapter.AddItem(gv);
                    }
                    NewAdapter.NotifyDataSetChanged();
                    //--把统计行加载到主窗口中
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + "行," + GoodsSumValue(D_Qty_ColumnName) + "," +
                                            GoodsSumValue(M_SqlRow["mon"].ToString(), "总金额:");
                    NewAdapter_Source.GoodsList.Clear();
                    GoodsListView_Source.Clear();
                    for (int i = 0; i < D_DataTable_Source.Rows.Count; i++)
                    {
                        GridViewType gv = new GridViewType();
                        gv.SourceRow = D_DataTable_Source.Rows[i];
                        gv.CheckedValue = false;
                        NewAdapter_Source.AddItem(gv);
                    }
                    NewAdapter_Source.NotifyDataSetChanged();
                }

                // The unchecked-data view and the optional Bill_TemporaryFill_Last hook run only
                // after both tables are bound, so they see the imported rows.
                Update_UnCheckGridData();
                if (this.Bill_Check_Event != null)
                {
                    this.Bill_Check_Event.Bill_TemporaryFill_Last(this, this.BillName, false);
                }
            }
            catch (Exception ex)
            {
                // Any failure not caught earlier, such as a missing column or an empty master
                // table, ends up here and is shown as an import error.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "处理失败", "导入" + BillName, true);
            }
        }
        /// <summary>
        /// 合计明细金额并选择收款方式
        /// </summary>
        private void btnOnClickSum(object sender, EventArgs e)
        {
            try
            {
                // The amount column is named by M_SqlRow["mon"]; a row whose value cannot be
                // converted to decimal is left out of the sum instead of stopping it.
                decimal _SumValue = 0;//临时存储合计的金额值
                try
                {
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try { _SumValue += Convert.ToDecimal(D_DataTable.Rows[i][this.M_SqlRow["mon"].ToString()]); }
                        catch { }
                    }
                }
                catch { }
                // Math.Round uses banker's rounding by default. For example, 12.345 + 7.5 = 19.845
                // rounds to 19.84, and that string becomes the suggested amount.
                string AmountStr = Math.Round(_SumValue, 2).ToString();
                string[] _StrArray = { "手工输入金额", "微信支付" };
                try
                {
                    EditText Money_Edit = new EditText(this);
                    EditText PayCode_Edit = new EditText(this);
                    // Pay_SelectType builds the payment layout and hands back its amount and
                    // pay-code boxes through the ref arguments. The amount box is filled only
                    // after this call returns.
                    LinearLayout _Layout = WxPayApi.Pay_SelectType(this, false, "", ref Money_Edit, ref PayCode_Edit);
                    Money_Edit.Text = AmountStr;
                    // If any of APPID, MCHID or KEY is empty, the method stops before any dialog
                    // is shown.
                    if (WxPayConfig.APPID == "" || WxPayConfig.MCHID == "" || WxPayConfig.KEY == "")
                    {
                        Toast.MakeText(this, "请联系管理员完成微信支付配置后在使用！", ToastLength.Long).Show();
                        return;
                    }
                    User_Dialog Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);

                    Pay_Dialog.SetTitle("选择收款方式");
                    Pay_Dialog.SetTitleSize(25);
                    Pay_Dialog.SetMessageView(_Layout);
                    // The first button checks that a pay code and an amount were entered, then
                    // compares the typed amount with the rounded total. The payment is sent only
                    // when the two are equal.
                    Pay_Dialog.SetButton1("使用微信支付", delegate
                    {
                        if (PayCode_Edit.Text.Trim() == "")
                        {
                            //二维码没有获取到
                            Toast.MakeText(this, "二维码没有录入！", ToastLength.Short).Show();
                            return;
                        }
                        if (Money_Edit.Text.Trim() == "")
                        {
                            Toast.MakeText(this, "收款金额没有录入！", ToastLength.Short).Show();
                            return;
                        }
                        //判断金额是否相符 否则提示录入者是否继续选择收款
                        decimal Pay_Money;
                        try
                        {
                            Pay_Money = Convert.ToDecimal(Money_Edit.Text);
                        }
                        catch
                        {
                            Pay_Money = 0;
                        }
                        decimal _SumValue2 = 0;
                        try
                        {
                            // The payment is checked against the line total put into the amount
                            // box, rounded to 2 places. Typed text that does not parse counts as
                            // 0, so the amounts must match exactly to the cent.
                            _SumValue2 = Math.Round(_SumValue, 2);
                        }
                        catch
                        {
                            _SumValue2 = 0;
                        }
                        if (_SumValue2 == Pay_Money)
                        {
                            //调出微信支付
                            WxPayData data = new WxPayData();
                            data.SetValue("body", "刷卡支付测试"); 
                          // MicroPay is called with a 60 timeout argument and the scanned code.
                          WxPayData result = WxPayApi.MicroPay(data, 60, PayCode_Edit.Text);
                            // Both return_code and result_code must be SUCCESS; only then is the
                            // payment result saved and the dialog closed.
                            if (result.GetValue("return_code").ToString().Trim() == "SUCCESS" &&
                                result.GetValue("result_code").ToString().Trim() == "SUCCESS")
                            {
                                Pay_Result_Save(sender, e);
                                Pay_Dialog.Dismiss();
                                Toast.MakeText(this, "支付成功！", ToastLength.Long).Show();
                            }
                            else
                            {
                                // On failure the dialog stays open, so the cashier can rescan or
                                // retry; the toast shows return_code and err_code_des.
                                Toast.MakeText(this,
                                    "支付失败！" + result.GetValue("return_code").ToString() + result.GetValue("err_code_des").ToString()
                                    ,
                                    ToastLength.Long).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "收款金额与当前金额不符，请检查！", ToastLength.Short).Show();
                            return;
                        }
                    });
                    Pay_Dialog.SetButton2("取消", delegate { Pay_Dialog.Dismiss(); });
                    Pay_Dialog.Show();
                    // The layout height is set after Show, using 220 scaled through
                    // GetAndroid_Height.
                    _Layout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(220);
                }
                catch { }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 右侧菜单控件值设定
        /// </summary>
        public void Right_Menu_Ctrl_SetValue()
        {
            try
            {
                // Controls are matched by the exact runtime type name, so a subclass of EditText
                // or CheckBox matches neither case and is skipped.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string _ShowValue = "";
                    string _Tag = "";
                    string _Type = Right_Menu_CtrlList[i].GetType().Name;
                    switch (_Type)
                    {
                        case "EditText":
                            {
                                EditText _Edit = (EditText)Right_Menu_CtrlList[i];
                                // A control with a null Tag throws here, and the outer catch then
                                // ends the whole loop, so the remaining controls are not restored.
                                _Tag = _Edit.Tag.ToString();
                                // Stored settings are keyed as BillName + "_Set_" + tag, with ""
                                // as the default when nothing was stored.
                                _ShowValue = Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "_Set_" + _Tag, "").ToString();
                                _Edit.Text = _ShowValue;
                                break;
                            }
                        case "CheckBox":
                            {
                                CheckBox _CB = (CheckBox)Right_Menu_CtrlList[i];
                                _Tag = _CB.Tag.ToString();
                                _ShowValue = Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "_Set_" + _Tag, "").ToString();
                                // AutoSelect defaults to checked: only a stored "0" unchecks it,
                                // so the empty default leaves it on.
                                if (_Tag == "AutoSelect")
                                {
                                    if (_ShowValue == "0")
                                    {
                                        _CB.Checked = false;
                                    }
                                    else
                                    {
                                        _CB.Checked = true;
                                    }
                                }
                                else
                                {
                                    // Other check boxes are turned on only by a stored "1"; any
                                    // other value leaves the box as it already was and never
                                    // unchecks it.
                                    if (_ShowValue == "1")
                                    {
                                        _CB.Checked = true;
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 右侧菜单添加 编辑控件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Lab_Text"></param>
        /// <param name="Edit_Tag">控件的用途tag</param>
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            #region 右侧菜单 菜单项动态生成
            try
            {
                // The configured menu row height is scaled through GetAndroid_Height before use,
                // and the same scaled height is used for the edit box.
                int _Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                //Text
                TextView Lab1 = new TextView(this);
                // A view only gets LayoutParameters after it is added to a parent, so AddView must
                // come before the width and height are set. Width -1 means match parent and height
                // -2 means wrap content.
                Right_Set_Layout.AddView(Lab1);
                Lab1.SetTextColor(Color.White);
                Lab1.Text = Lab_Text;
                Lab1.LayoutParameters.Width = -1;
                Lab1.LayoutParameters.Height = -2;
                //EditText
                EditText Btn_1 = new EditText(this);
                Right_Set_Layout.AddView(Btn_1);
                Btn_1.Text = "";
                Btn_1.SetTextColor(Color.Blue);
                Btn_1.SetBackgroundResource(Resource.Drawable.bg_edittext);
                Btn_1.Tag = Edit_Tag;
                Btn_1.LayoutParameters.Width = -1;
                Btn_1.LayoutParameters.Height = _Height;
                // Each menu entry is followed by a 2-pixel white divider with 8-pixel margins
                // above and below.
                LinearLayout _LL_Line1 = new LinearLayout(this);
                Right_Set_Layout.AddView(_LL_Line1);
                _LL_Line1.LayoutParameters.Width = -1;
                _LL_Line1.LayoutParameters.Height = 2;
                _LL_Line1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)_LL_Line1.LayoutParameters).SetMargins(0, 8, 0, 8);
                // Every text change is saved at once through Right_Menu_Edit_Save, using the Tag
                // set above as the key.
                Btn_1.TextChanged += Right_Menu_Edit_Save;
                Btn_1.SetCursorVisible(false);
                // With a hidden cursor and a null input type, the soft keyboard does not open for
                // this field.
                Btn_1.InputType = Android.Text.InputTypes.Null;
                Btn_1.Click += delegate
                {
                };
                #endregion
                // Only the edit box goes into Right_Menu_CtrlList; the label and the divider are
                // layout only and are never looked up.
                Right_Menu_CtrlList.Add(Btn_1);
            }
            catch { }
        }
        /// <summary>
        /// 菜单右侧添加按钮
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Button_Text"></param>
        /// <param name="Right_Btn_Click"></param>
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                // Buttons are not added to Right_Menu_CtrlList, so Right_Menu_Ctrl_SetValue and
                // Right_Menu_CheckBox_Select never see them.
                int _Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                Button _btn = new Button(this);
                Right_Set_Layout.AddView(_btn);
                _btn.Text = Button_Text;
                _btn.SetTextColor(Color.White);
                _btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _btn.LayoutParameters.Width = -1;
                _btn.LayoutParameters.Height = _Height;
                LinearLayout Line1 = new LinearLayout(this);
                Right_Set_Layout.AddView(Line1);
                Line1.LayoutParameters.Width = -1;
                Line1.LayoutParameters.Height = 2;
                Line1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line1.LayoutParameters).SetMargins(0, 8, 0, 8);
                // The caller's handler is the only click action attached to the new button.
                _btn.Click += Right_Btn_Click;
            }
            catch { }
        }
        /// <summary>
        /// 菜单右侧添加按钮-传入按钮
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Button_Text"></param>
        /// <param name="_Btn"></param>
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            try
            {
                int _Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                // The button passed in must not already have a parent; AddView would throw, and
                // the empty catch would leave it unstyled.
                Right_Set_Layout.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = _Height;
                LinearLayout Line1 = new LinearLayout(this);
                Right_Set_Layout.AddView(Line1);
                Line1.LayoutParameters.Width = -1;
                Line1.LayoutParameters.Height = 2;
                Line1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line1.LayoutParameters).SetMargins(0, 8, 0, 8);
            }
            catch { }
        }
        /// <summary>
        /// 右侧菜单添加复选框
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CheckBox_Text"></param>
        /// <param name="CheckBox_Tag"></param>
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                int _Height = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                CheckBox _cb = new CheckBox(this);
                Right_Set_Layout.AddView(_cb);
                _cb.SetTextColor(Color.White);
                // The check box uses the same scaled row height and a custom button drawable; its
                // Tag is the settings key suffix.
                _cb.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                _cb.LayoutParameters.Width = -1;
                _cb.LayoutParameters.Height = _Height;
                _cb.Text = CheckBox_Text;
                _cb.Tag = CheckBox_Tag;
                // Clicks are saved through Right_Menu_CheckBox_Save, so a restored value is
                // written back only when the user changes it.
                _cb.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(_cb);
                LinearLayout Line1 = new LinearLayout(this);
                Right_Set_Layout.AddView(Line1);
                Line1.LayoutParameters.Width = -1;
                Line1.LayoutParameters.Height = 2;
                Line1.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)Line1.LayoutParameters).SetMargins(0, 8, 0, 8);
                Right_Menu_CtrlList.Add(_cb);
            }
            catch { }
        }
        /// <summary>
        /// 设置对象列表中checkbox标记的Index
        /// </summary>
        /// <param name="TabStr"></param>
        /// <returns></returns>
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            // The result stays -1 when no EditText or CheckBox carries the tag, or when reading a
            // Tag throws.
            int _Index = -1;
            try
            {
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string _ShowValue = "";
                    string _Type = Right_Menu_CtrlList[i].GetType().Name;
                    if (_Type == "EditText" || _Type == "CheckBox")
                    {
                        _ShowValue = ((View)Right_Menu_CtrlList[i]).Tag.ToString();
                        // The scan does not stop at a match, so the last matching index wins. For
                        // example, with tags ["A","B","B"], searching "B" returns 2.
                        if (TabStr == _ShowValue) { _Index = i; }
                    }
                }
            }
            catch { }
            return _Index;
        }
        #endregion
    }
}
