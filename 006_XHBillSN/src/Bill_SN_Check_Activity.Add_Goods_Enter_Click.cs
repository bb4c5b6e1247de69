/*
 * Handles two actions on the serial-number bill check screen. The first is Enter on a lookup
 * field. It builds a filter from that field's configuration row, fills the shared
 * Struct_SelectData fields, and starts XH_Bill.Select_Activity for a result. The second is the
 * add-goods click. A serial held in Select_SN_Value is checked for duplicates and added at once.
 * Otherwise, for serial-managed goods, a dialog opens where serials are typed, scanned or
 * generated. Both actions depend on class state set elsewhere: M_CtrlList, D_CtrlList, SelectRow,
 * Select_SN_Value and the SN_Privilege tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using XH_Bill;
using FentaRix;
using System.Text.RegularExpressions;
using Android.Media;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using Android.Text;
using Android.Bluetooth;
using Android.Views.InputMethods;
using Java.IO;
using Java.Text;
using Android.Net;
namespace XH_Bill_SN
{
    #region 验单引用开窗序列号类
    /// <summary>
    /// 验单引用开窗序列号类
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Returns true when Enter was handled, including when the field is empty and nothing is
        /// launched. Returns false for other keys, for read-only controls, and when any step
        /// throws.
        /// </summary>
        public bool SelectText_KeyUpEvent(View v, KeyEvent e)
        {
            try
            {
                // A null event counts as Enter, so the method can also be called directly to run a
                // lookup.
                Keycode kc = e == null ? Keycode.Enter : e.KeyCode;
                if (kc == Keycode.Enter)
                {
                    bool IsCheck = false;
                    // barCodeMessage is cleared on every lookup so that no earlier scan carries
                    // over.
                    barCodeMessage = null;
                    EditText et = (EditText)v;
                    // The tag sets the control list. A tag of zero or more indexes M_CtrlList; a
                    // negative tag is decoded into D_CtrlList by taking its absolute value minus
                    // 100, so a tag of -103 gives D_CtrlList[3]. A tag that is not numeric or is
                    // outside the Int16 range throws here and reaches the outer catch.
                    int index = Convert.ToInt16(et.Tag);
                    SelectedRowIndex = index;
                    CtrlMessage CM;
                    if (index >= 0)
                    {
                        // IsCheck records which list the control came from, and it is sent later
                        // as Users_Variables_IsDetails.
                        IsCheck = true;
                        CM = M_CtrlList[index];
                    }
                    else
                    {
                        IsCheck = false;
                        index = Math.Abs(index) - 100;
                        CM = D_CtrlList[index];
                    }
                    // Whitespace-only input skips the lookup but still consumes the key, because
                    // true is returned below.
                    if (et.Text.Trim() != "")
                    {
                        // The soft keyboard is hidden before the selection screen opens, so it
                        // does not stay over the new activity.
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);//(非常重要!!!)让键盘显示或隐藏     
                        imm.HideSoftInputFromWindow(et.WindowToken, HideSoftInputFlags.None);
                        imm.Dispose();

                        // Ctrl_Table is a comma-separated list, and its second entry is the key
                        // column used by the IsRead filter. With fewer than two entries the
                        // indexer throws, and the outer catch handles it.
                        string[] strDataTable = CM.Ctrl_DataRow["Ctrl_Table"].ToString().Split(',');
                        string strDataC = strDataTable[1];
                        string strDataT1 = CM.Ctrl_DataRow["Ctrl_Source_Colunm"].ToString();
                        string[] strDataColunm = strDataT1.Split(',');

                        // strOtherFiler collects a SQL-style condition text. strLike is appended
                        // unchanged after each quoted value; on PDA devices it is empty.
                        string strOtherFiler = "";
                        string strLike = "%";
                        #region PDA模式下关键字LIKE方式上下模糊可调 comment by:20151226 for:比如检索物流单号的时候不让向下模糊，可以设置关键字输入方式为 下 即可
                        if (CommonVariable.System_IsPDA)
                        {
                            strLike = "";
                        } 
                        #endregion
                        //如果后台配置了查询的字段
                        if (Convert.ToBoolean(CM.Ctrl_DataRow["IsFind"]) && strDataT1 != "")
                        {
                            // Each non-empty source column adds one condition. The first column
                            // sets the filter: on a PDA it is an exact equality, otherwise it
                            // comes from FunctionSet.HelpCode_FindStr. Each later column is
                            // appended with " or ".
                            for (int i = 0; i < strDataColunm.Length; i++)
                            {
                                if (strDataColunm[i] != "")
                                {
                                    if (i == 0)
                                    {

                                        #region PDA状态下，首列按等值检索
                                        if (CommonVariable.System_IsPDA)
                                        {
                                            strOtherFiler = strDataColunm[i] + "=\'" + et.Text.Trim().Replace("\'", "\'\'") + "\' ";
                                        }
                                        else
                                        {
                                            strOtherFiler = FunctionSet.HelpCode_FindStr(strDataColunm[i], et.Text.Trim()); 
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        // Single quotes in the typed text are doubled so that they
                                        // stay inside the literal. Input O'Neil becomes 'O''Neil'.
                                        strOtherFiler += " or " + strDataColunm[i] + "=\'" + et.Text.Trim().Replace("\'", "\'\'") + "\' " + strLike;
                                    }
                                }
                            }
                        }
                        // When IsRead is set, a match on the key column is added. If other
                        // conditions already exist, the whole set is wrapped in parentheses, so it
                        // stays one OR group when joined to other SQL.
                        if (Convert.ToBoolean(CM.Ctrl_DataRow["IsRead"]))
                        {
                            if (strOtherFiler == "")
                            {
                                strOtherFiler = strDataC + "=\'" + et.Text.Trim().Replace("\'", "\'\'") + "\' " + strLike;
                            }
                            else
                            {
                                strOtherFiler = "(" + strOtherFiler + " or " + strDataC + "=\'" + et.Text.Trim().Replace("\'", "\'\'") + "\' " + strLike + ")";
                            }
                        }

                        // A read-only control gets no selection screen, and false lets the key
                        // event go on to other handlers.
                        if (CM.IsReadOnly)
                        {
                            return false;
                        }
                        #region 如果存在读取的字段，则改变 comment by:20150805
                        List<string> ShowColumnList = new List<string>();
                        // The result of Get_ShowColumnList replaces the empty list created just
                        // above.
                        ShowColumnList = FunctionSet.Get_ShowColumnList(this, CM.Ctrl_DataRow["Ctrl_ShowColumn"].ToString(), false);

                        Struct_SelectData.FilerList = CM.Ctrl_DataRow["Ctrl_Filter"].ToString();
                        Struct_SelectData.SqlString = CM.Ctrl_DataRow["Ctrl_Select_Sql"].ToString();
                        #region 获取下级要查询的数据库
                        // The configured Ctrl_Select_Sql set just above is overwritten by what
                        // Bill_Select_Before_Judge returns. CM and both control lists are passed
                        // by ref, so that call may replace them.
                        Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CM, CM.Ctrl_DataRow["Ctrl_Select_Sql"].ToString(), false, SelectRow);
                        #endregion
                        Struct_SelectData.OtherFiler = strOtherFiler;
                        #region 如果sql字符串中存在 where 判断
                        // A plain substring test after upper-casing and removing line breaks. Any
                        // SQL text containing WHERE anywhere sets IsSqlStringWhere.
                        if ((Struct_SelectData.SqlString.ToUpper()).Replace("\r", "").Replace("\n", "").Contains("WHERE"))
                        {
                            Struct_SelectData.IsSqlStringWhere = true;//where和关键性过滤SQL放到拼接字符串
                        }
                        else
                        {
                            Struct_SelectData.IsSqlStringWhere = false;//where 和关键性过滤SQL放到 find 方法
                        } 
                        #endregion
                        Struct_SelectData.ShowColumnList = ShowColumnList; //显示列名此数组会替换数据库查询的列名。
                        // The table behind the previous selection row is disposed before a new
                        // selection starts. Any error from the dispose is ignored.
                        if (Struct_SelectData.Select_DataRow != null)
                        {
                            try
                            {
                                Struct_SelectData.Select_DataRow.Table.Dispose();
                            }
                            catch { }
                        }
                        #region 是否显示复选框 comment by 20151223 for 是否在开窗的时候显示复选框 关触发控件ctlxml的ctl_xml_check1
                        // Defaults are reset first because the optional columns below may be
                        // missing from the row. When the indexer throws, the default stays.
                        Struct_SelectData.IsShowCheckBox = false;
                        Struct_SelectData.IsSelect = false;
                        Struct_SelectData.ShowColumnList2 = "";
                        try
                        {
                            Struct_SelectData.ShowColumnList2 = CM.Ctrl_DataRow["Ctrl_ShowColumn2"].ToString();
                        }
                        catch { }
                        try
                        {
                            Struct_SelectData.IsShowCheckBox = Convert.ToBoolean(CM.Ctrl_DataRow["Ctrl_check1"]);
                        }
                        catch { }
                        #endregion
                        // The values passed to the selection activity go in a Bundle.
                        // Struct_SelectData is already filled at this point.
                        Intent SelectActivityIntent = new Intent(this, typeof(XH_Bill.Select_Activity));
                        Bundle b = new Bundle();
                        // The raw signed tag is sent, not the decoded list index.
                        b.PutInt("Bill_Ctrl_FindLog", Convert.ToInt16(et.Tag));//接完参数返回调用
                        // The control name is sent with any "Client_" or "Supplier_" text removed.
                        b.PutString("Select_Ctrl_Name", CM.Ctrl_DataRow["Ctrl_Name"].ToString().Trim().Replace("Client_", "").Replace("Supplier_", "")); //控件的名称
                        // The search text is read again from CM.CtrlName, not from et.
                        b.PutString("Edit_Key_Text", ((EditText)CM.CtrlName).Text);
                        b.PutBoolean("IsColumns", true); //不在开窗的时候显示列名
                        try
                        {
                            b.PutString("Ctrl_Expand_Global_Value", CM.Ctrl_DataRow["Expand_Global_Value"].ToString().Trim()); //控件的扩展属性
                        }
                        catch { }
                        try
                        {
                            b.PutBoolean("Users_Variables_IsDetails", IsCheck);
                            b.PutString("Users_Variables_Bill_Name", CM.Ctrl_DataRow["Bill_Name"].ToString());
                            b.PutString("Bill_XMLID", Bill_XMLID);
                        }
                        catch { }
                        #endregion
                        SelectActivityIntent.PutExtras(b);
                        // The selection activity is started with request code 0.
                        StartActivityForResult(SelectActivityIntent, 0);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                // Errors are reported with the bill name as context. The key is then left
                // unconsumed.
                FunctionSet.MessgeError(this, exp, "", "减速器新增商品自定义货输入关键字检索", "单据:" + BillName, true);
                return false;
            }
        }

        /// <summary>
        /// 单据选择器新增商品
        /// </summary>
        public virtual void Add_Goods_Enter_Click(object sender, EventArgs e)
        {
            // Without a selected goods row there is nothing to add to.
            if (SelectRow == null)
            {
                return;
            }
            // AccurateCheck is read per bill from the login settings. "0" turns off matching
            // against SN_Table_Check, and any other value turns it on.
            string AccurateCheck = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_AccurateCheck", "").ToString();//获取一个单据的精确检查属性                     
            try
            {
                if (AccurateCheck == "")
                {
                    AccurateCheck = "0";
                }
                // An empty check table forces "0". If reading the table throws, the current value
                // is kept.
                if (SN_Privilege.SN_Table_Check.Rows.Count == 0) //如果无验证表则必须全查询,如果配置验证表也配置为N
                {
                    AccurateCheck = "0";
                }
            }
            catch { }
            // AccurateCheck stays on only if all of these hold: the setting is not "0", the check
            // table has rows, FindGoodsList_Old returns a row, and Get_Goods_SNList returns at
            // least one serial.
            DataRow Souce_GoodsRow = FindGoodsList_Old();
            try
            {
                if (Souce_GoodsRow == null) //没有数据时，则按非精确检测来
                {
                    AccurateCheck = "0";
                }
                else
                {
                    // Passing null or an empty serial list makes the check fall back to "0". An
                    // exception here also leaves the value unchanged.
                    DataRow[] drs = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table_Check, ref Souce_GoodsRow);
                    if (drs==null) //如果此时还是没有数据时，则按非精确检测来 comment by:20150911 for:如果未配置验证表也是按非精确检测来
                    {
                        AccurateCheck = "0";
                    }
                    else if(drs.Length==0)
                    {
                        AccurateCheck = "0";
                    }
                }
            }
            catch { }
            string SNSelectstr;

            #region 判断单据为单商品单据 如果是的就不限定检测序列号的时候要限定商品编码ID
            // SNSelectstr is a DataTable.Select fragment that starts with "and". It is appended to
            // every serial lookup below, so a serial only counts as a duplicate for the same
            // goods.
            SNSelectstr = "";
            // m_isOneGoods starts as true. The optional billCheckHandler may set it to false,
            // which removes the goods restriction, leaving SNSelectstr empty.
            bool m_isOneGoods = true;
            try
            {
                if (billCheckHandler != null)
                {
                    billCheckHandler.SN_isOneGoods_Handle(this, BillName, ref m_isOneGoods);
                }
            }
            catch { }

            if (m_isOneGoods)
            {
                // An Int32 goods column is compared unquoted, and any other type as a quoted
                // literal with quotes doubled. With GoodsID 15 in an Int32 column the fragment is
                // "and  GoodsID=15 ".
                if (D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "System.Int32".ToUpper())
                {
                    SNSelectstr = "and  " + D_GoodsID_ColumnName + "=" + SelectRow[D_GoodsID_ColumnName].ToString() + " ";
                }
                else
                {
                    SNSelectstr = "and  " + D_GoodsID_ColumnName + "=\'" + SelectRow[D_GoodsID_ColumnName].ToString().Replace("\'", "\'\'") + "\'";
                }
            } 
            #endregion

            #region 如果用户输入扫入，则直接加载并返回
            // A serial already held in Select_SN_Value is added directly, and the dialog is not
            // opened.
            if (Select_SN_Value != "")
            {
                #region 数据表中找是否是重复的 comment by:20151016 for 重复录入EDITTEXT的时候要写一个filter 
                // A serial that is already in SN_Table for this goods is rejected with a toast.
                // The toast is posted through RunOnUiThread.
                if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "=\'" + Select_SN_Value.Replace("\'", "\'\'") + "\' " + SNSelectstr).Length != 0) //如果不是第一次，数据表中找是否是重复的 
                {
                    try
                    {
                        RunOnUiThread(() => FentaRix.User_Dialog.Show_Toast(this, "工单重复请换一个！"));
                    }
                    catch { }
                    return;
                }
                // When accurate checking is on, a serial that has a matching row in SN_Table_Check
                // is also rejected with a toast.
                if (AccurateCheck != "0" && SN_Privilege.SN_Table_Check.Select(SN_Privilege.Sn_SerialNumberColumn + "=\'" + Select_SN_Value.Replace("\'", "\'\'") + "\' " + SNSelectstr).Length != 0)
                {
                    try
                    {
                        RunOnUiThread(() => FentaRix.User_Dialog.Show_Toast(this, "工单在关联单据列表中不存在则不引用"));
                    }
                    catch { }
                    return;
                }
                #endregion

                // AddGoodsList receives the serial as a one-row, one-column table, with the column
                // named after Sn_SerialNumberColumn.
                DataTable dt = new DataTable();
                dt.Columns.Add(SN_Privilege.Sn_SerialNumberColumn, typeof(String));
                dt.Rows.Add(Select_SN_Value);

                AddGoodsList(this, dt, false, null);
            } 
            #endregion
            #region 如果没有动态扫描属性，则直接滑动到最后一行
            else
            {
                // When SN_Type is 0, the dialog is skipped and the code goes straight to the
                // AddGoodsList call at the end.
                if (SN_Privilege.SN_Type != 0) //如果有序列号没有验单列则只能单个引用无法使用动态扫描
                {
                    string GoodsID = "";
                    try
                    {
                        // If the row has no goods column, the error is ignored and the empty ID is
                        // passed on.
                        GoodsID = SelectRow[D_GoodsID_ColumnName].ToString();
                    }
                    catch { }

                    // The dialog opens only for goods that Get_Goods_IsSN reports as
                    // serial-managed and when a serial table name is set. Otherwise control
                    // reaches the final AddGoodsList call.
                    if (SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref SelectRow, GoodsID))
                    {
                        if (SN_Privilege.SN_TableName != "")
                        {
                            // v111 is only a parent for layout parameters. With attachToRoot
                            // false, the inflated view is not added to it.
                            LinearLayout v111 = new LinearLayout(this);
                            View view = LayoutInflater.Inflate(Resource.Layout.Add_SN_List_Check, v111, false);
                            var linearLayout11 = view.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout11);
                            LinearLayout tableLayout1 = view.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout_In_1);
                            TableLayout tableLayout2 = view.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_In_2);
                            TableLayout tableLayout3 = view.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_Select);
                            var button_Create = view.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_In_Create);
                            var button_Select = view.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_Select);
                            var button_BarCodeAdd = view.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_BarCodeAdd);
                            var Edit_Sn_In_Code = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_In_Code);
                            var Edit_Sn_In_CSS = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_In_CSS);
                            var Edit_Sn_In_Start = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_In_Start);
                            var Edit_Sn_In_End = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_In_End);
                            var Edit_Sn_Select_Txt = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_Select_Txt);
                            var Edit_Sn_BarCode = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_BarCode);
                            var Edit_Sn_No_Number = view.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_No_Number);
                            var SN_LView = view.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView);
                            var SN_LView_Out = view.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView2);
                            var tabhost = view.FindViewById<TabHost>(Resource.Id.Add_SN_Check_tabHost1);
                            // Setup must run before AddTab. Tab 0 shows the detail data and tab 1
                            // shows the selection data, and the two title styling lines below use
                            // these positions.
                            tabhost.Setup();
                            tabhost.AddTab(tabhost.NewTabSpec("tag1").SetIndicator("明细数据").SetContent(Resource.Id.Add_SN_Check_linearLayout2));
                            tabhost.AddTab(tabhost.NewTabSpec("tag2").SetIndicator("选择数据").SetContent(Resource.Id.Add_SN_Check_linearLayout3));
                            TabWidget wid = tabhost.TabWidget;
                            ((TextView)wid.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18f;
                            ((TextView)wid.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18f;
                            ((TextView)wid.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                            ((TextView)wid.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                            // Two adapters are created. MyAdapter holds serials entered in this
                            // dialog, and MyAdapter_Out holds the source serials offered for
                            // picking.
                            List<ComBoxItemData> ListItem = new List<ComBoxItemData>();
                            SN_ItemAdapter MyAdapter = new SN_ItemAdapter(this, ListItem);
                            SN_LView.Adapter = MyAdapter;
                            List<ComBoxItemData> ListItem_out = new List<ComBoxItemData>();
                            SN_ItemAdapter MyAdapter_Out = new SN_ItemAdapter(this, ListItem_out);
                            SN_LView_Out.Adapter = MyAdapter_Out;

                            #region 如果是第一次输入的话，则限定序列号不仓库数一样 
                            // The source serials are read again for the picking list. Each one is
                            // pre-checked when SN_Table already has it for this goods.
                            DataRow[] drs = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table_Check, ref Souce_GoodsRow);
                            List<string> SouceList = new List<string>();
                            try
                            {
                                // The loop runs only when a source row exists. An exception inside
                                // it is swallowed, which skips the refresh and leaves the list as
                                // it was.
                                if (Souce_GoodsRow != null)
                                {
                                    for (int i = 0; i < drs.Length; i++)
                                    {
                                        SouceList.Add(drs[i][SN_Privilege.Sn_SerialNumberColumn].ToString());
                                        ComBoxItemData CD = new ComBoxItemData();
                                        CD.ItemText = drs[i][SN_Privilege.Sn_SerialNumberColumn].ToString();
                                        CD.TagObj3 = "1";
                                        #region 如果存在直接选中
                                        if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "=\'" + CD.ItemText.Replace("\'", "\'\'") + "\' " + SNSelectstr).Length != 0)
                                        {
                                            CD.TagObj1 = true;
                                        }
                                        else
                                        {
                                            CD.TagObj1 = false;
                                        }
                                        #endregion
                                        ((SN_ItemAdapter)SN_LView_Out.Adapter).ListItem.Add(CD);
                                    }
                                }
                                ((SN_ItemAdapter)SN_LView_Out.Adapter).NotifyDataSetChanged();
                            }
                            catch
                            {
                            } 
                            #endregion
                            
                            #region 后面的数字
                            // The saved start number is shown plus one, so a saved "41" appears as
                            // "42". A blank value becomes "0" and then "1", and a non-numeric
                            // value is left unchanged.
                            Edit_Sn_In_Start.Text = FunctionSet.ReadLoginSetValue(null, "InCreate_Start", "");
                            if (Edit_Sn_In_Start.Text.Trim() == "")
                            {
                                Edit_Sn_In_Start.Text = "0";
                            }
                            try
                            {
                                Edit_Sn_In_Start.Text =(Convert.ToInt32(Edit_Sn_In_Start.Text) + 1).ToString();
                            }
                            catch { }
                            #endregion

                            #region 前面的字母
                            // The prefix and count come from the same setting keys that the close
                            // button writes. The count defaults to "1".
                            Edit_Sn_In_Code.Text = FunctionSet.ReadLoginSetValue(null, "InCreate_Code", "");
                            #endregion

                            #region 个数
                            Edit_Sn_No_Number.Text = FunctionSet.ReadLoginSetValue(null, "InCreate_No_Number", "");
                            if (Edit_Sn_No_Number.Text.Trim() == "")
                            {
                                Edit_Sn_No_Number.Text = "1";
                            }
                            #endregion

                            #region
                            // These are the fixed options for the container picker.
                            string[] SN_CSS = new[] {  "xs4",  "xs6",  "Sm4","s5",   "yx12",   "a5"  }; 
                            #endregion

                            #region PDA输入条码
                            // Keys on the barcode field go to SN_Check_Create_KeyUpEvent.
                            FentaRix.EditTextKeyListener keyListener_BarCode = new EditTextKeyListener(); //设置主表按键响应此时不是委托所以esc等键不能响应
                            keyListener_BarCode.KeyUpEvent += new KeyEventHander(SN_Check_Create_KeyUpEvent);
                            Edit_Sn_BarCode.SetOnKeyListener(keyListener_BarCode); //添加主表按键响应 
                            #endregion

                            #region 盛装方式不可编辑
                            // With a null input type and a hidden cursor, the container field
                            // cannot be typed into, so it changes only through the picker below.
                            Edit_Sn_In_CSS.InputType = InputTypes.Null; //禁用输入法
                            Edit_Sn_In_CSS.SetCursorVisible(false);


                            Edit_Sn_In_CSS.Text = FunctionSet.ReadLoginSetValue(null, "InCreate_CCSS", "");
                            if (Edit_Sn_In_CSS.Text.Trim() == "")
                            {
                                Edit_Sn_In_CSS.Text = "xs4";

                            }
                            // Each tap builds a new dialog and adapter, so the list is empty every
                            // time and is refilled from SN_CSS.
                            Edit_Sn_In_CSS.Click += (oo, gg) => //设置验证消息的输入框点击时选定自身消息
                            {
                                #region 重新屏幕布局盛装方式开窗
                                FentaRix.User_Dialog m_Dialog_CSS = new FentaRix.User_Dialog(this);//先实例化此DialogView
                                LinearLayout v1_CSS = new LinearLayout(this);
                                View view_CSS = LayoutInflater.Inflate(Resource.Layout.Select_Pallet, v1_CSS, false);
                                var listView1_CSS = view_CSS.FindViewById<ListView>(Resource.Id.listView1); // 产品列表
                                List<ComBoxItemData> ListItem_CSS = new List<ComBoxItemData>();
                                CSS_ItemAdapter MyAdapter_CSS = new CSS_ItemAdapter(this, ListItem_CSS);
                                listView1_CSS.Adapter = MyAdapter_CSS;
                                //改变屏幕布局为windows流模式 
                                m_Dialog_CSS.SetMessageView(view_CSS);
                                m_Dialog_CSS.SetTitle("请选择盛装方式");
                                // The OK button reads the item at the list's SelectedItemId. An
                                // empty result falls back to "xs4", and focus then returns to the
                                // barcode field.
                                EventHandler listener_OK_css = (ooo, ggg) =>
                                {
                                    m_Dialog_CSS.Cancel();
                                    #region 选择一个嵌入的盛装方式 comment by:20151016
                                    ListView lVew_Pallet = MyAdapter_CSS.GetListView();
                                    Edit_Sn_In_CSS.Text = lVew_Pallet.GetItemAtPosition((int)lVew_Pallet.SelectedItemId).ToString();
                                    #endregion

                                    if (Edit_Sn_In_CSS.Text.Trim() == "")
                                    {
                                        Edit_Sn_In_CSS.Text = "xs4";

                                    }
                                    Edit_Sn_BarCode.Focusable = true;
                                    Edit_Sn_BarCode.FocusableInTouchMode = true;
                                    Edit_Sn_BarCode.RequestFocus();
                                };

                                m_Dialog_CSS.SetButton1("确定", listener_OK_css);

                                #region 显示盛装方式
                                if (MyAdapter_CSS.ListItem.Count == 0)
                                {
                                    if (SN_CSS != null)
                                    {
                                        for (int i = 0; i < SN_CSS.Length; i++)
                                        {
                                            // The option that matches the current text has TagObj1
                                            // set, so the current choice shows as selected.
                                            ComBoxItemData ComBox = new ComBoxItemData(SN_CSS[i], SN_CSS[i], false);

                                            #region 修改为嵌入一个属性comment by:20150916
                                            if (SN_CSS[i]==Edit_Sn_In_CSS.Text)
                                            {
                                                ComBox.TagObj1 = true;
                                            }
                                            else
                                            {
                                                ComBox.TagObj1 = false;
                                            }
                                            #endregion
                                            MyAdapter_CSS.ListItem.Add(ComBox);
                                        }
                                    }
                                    System.Threading.Thread.Sleep(1);
                                }
                                #endregion
                                // Tapping an item closes the picker at once and takes the text at
                                // the tapped id. It uses the same "xs4" fallback and returns focus
                                // the same way.
                                listView1_CSS.ItemClick += (index, args) =>
                                {
                                    m_Dialog_CSS.Cancel();
                                    #region 修改为选择完会变成提示选择数据 还是原来的方式 comment by:20151009
                                    ListView lVew_Pallet = MyAdapter_CSS.GetListView();
                                    Edit_Sn_In_CSS.Text = lVew_Pallet.GetItemAtPosition((int)args.Id).ToString();
                                    
                                    #endregion

                                    if (Edit_Sn_In_CSS.Text.Trim() == "")
                                    {
                                        Edit_Sn_In_CSS.Text = "xs4";
                                    }
                                    
                                    Edit_Sn_BarCode.FocusableInTouchMode = true;
                                    Edit_Sn_BarCode.RequestFocus();

                                };
                                m_Dialog_CSS.Show();
                                #endregion
                            };
                            #endregion
                            
                            #region 验证模式下选择器
                            // When Is_Out is 0, the dialog is in input mode and the selection
                            // table is hidden. Otherwise both input tables are hidden, and the
                            // select button is wired to Select_Check_Out_Click.
                            if (SN_Privilege.Is_Out == 0)
                            {
                                tableLayout3.Visibility = ViewStates.Gone;
                            }                            
                            else
                            {
                                tableLayout1.Visibility = ViewStates.Gone;
                                tableLayout2.Visibility = ViewStates.Gone;
                                button_Select.Click += Select_Check_Out_Click;//商品信息为空时获取列表处理
                            }
                            #endregion

                            #region 自动生成序列号
                            // The generate handler reads the current field values on each click.
                            // Note that end is taken from the container field, not from a separate
                            // end field.
                            button_Create.Click += (oo, gg) =>//序列号自动生成
                            {
                                string type = Edit_Sn_In_Code.Text;
                                string start = Edit_Sn_In_Start.Text;
                                string end = Edit_Sn_In_CSS.Text;
                                string count = Edit_Sn_No_Number.Text;
                                SN_LView.RequestFocus();

                                #region 判断是否可动态扫描添加
                                // For goods without dynamic serial scanning, the data table is
                                // changed directly and the bill list is refreshed. The handler
                                // then returns and leaves the dialog open.
                                if (!SN_ChangeClass.Get_Goods_DynamicSN(this, BillName, ref SelectRow))
                                {
                                    // The goods ID is the selected goods' ID, as SNSelectstr above uses it.
                                    string goodsID = SelectRow[D_GoodsID_ColumnName].ToString();
                                    SN_ChangeClass.AlterDataTable(Souce_GoodsRow, goodsID, type, start, end, count, SN_Privilege.SN_TableName, SN_Privilege.Flag);
                                    AddGoodsList(this, null, false, null);
                                    return;
                                }
                                #endregion
                                #region 创建
                                try
                                {
                                    #region  指定数据类型

                                    #region 种类连续数量
                                    // The run-length branch applies only when the container text
                                    // is exactly "4". Start and end are parsed with invariant
                                    // culture, and a value that fails to parse becomes 0.
                                    if (Edit_Sn_In_CSS.Text == "4")
                                    {
                                        decimal mStart, mEnd, mLength;	//The start , end number and length for create.
                                        int length0, length1; string word0, word1;
                                        string lastStr;	//The last number.
                                        int index = 0;
                                        Regex rg = new Regex(@"^\d+$");	//The regular expression for check if a string is a pure number.
                                        decimal x1;
                                        decimal.TryParse(start, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x1);
                                        decimal x2;
                                        decimal.TryParse(end, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x2);
                                        mStart = x1;
                                        mEnd = x2;	//First parse the static start and end string to decimal data type.
                                        // A checked show-index box adds 3 characters to the
                                        // expected code length.
                                        if (checkBox_ShowIndex.Checked)	//The show index property is checked.
                                            index = 3; //The length will add 3 because for show the index in the prefix of the string with 3 characters.
                                        length0 = start.Length + index + type.Length; //Sum the length of the three string.
                                        length1 = start.Length;
                                        lastStr = start;	//Save this last string.
                                        // Every value from start to end must give a code of length
                                        // length0, as measured by ComRetrun output plus digits
                                        // plus index. If the prefix is empty and the previous
                                        // value is all digits, each value must also be exactly one
                                        // more than the previous one. A failure shows a toast and
                                        // stops.
                                        while (mStart <= mEnd)	//Loop from ths start string to the end string.
                                        {
                                            if (length0 != (mLength = ComRetrun(type.Length).Length + mStart.ToString().Length + index))
                                            {
                                                FentaRix.User_Dialog.Show_Toast(this, "生成的编码与现有的编码长度不一致请重新检查输入框");//This length is not equal with static string.
                                                return;
                                            }
                                            word0 = mStart.ToString();
                                            if (type == "" && rg.IsMatch(lastStr))
                                            {
                                                decimal x0;
                                                decimal.TryParse(lastStr, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x0);
                                                if (x0 + 1 != mStart)	//The two string is not sequential string.
                                                {
                                                    FentaRix.User_Dialog.Show_Toast(this, "生成的编码与现有的编码不连续，请重新检查输入框");
                                                    return;
                                                }
                                            }
                                            if (checkBox_ShowIndex.Checked)
                                                word1 = ComRetrun(start.Length + index - mStart.ToString().Length) + mStart.ToString(); //With index.
                                            else
                                                word1 = ComRetrun((start.Length) - mStart.ToString().Length) + mStart.ToString();	//Without index.
                                            lastStr = word0;
                                            mStart += 1;	//Add the end string 1.
                                        }
                                    }
                                    #endregion

                                    #region 非连续数
                                    else
                                    {
                                        // Both start and end become prefix plus start, so the two
                                        // lengths always match at this point.
                                        start = type + "" + start;
                                        end = type + "" + start;

                                        int number;
                                        // A count that fails to parse becomes 0, and 0 then fails
                                        // the range check.
                                        int.TryParse(count, out number);

                                        if (start.Length != end.Length)
                                        {
                                            User_Dialog.Show_Toast(this, "输入框编码与生成的数量不匹配！");
                                            return;
                                        }
                                        // With no prefix, end minus start plus one must equal the
                                        // count. Start and end are the same here, so a count of
                                        // "1" passes and "3" shows the mismatch toast.
                                        if (type == "")
                                        {
                                            decimal x_0;
                                            decimal x_1;
                                            decimal.TryParse(end, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x_0);
                                            decimal.TryParse(start, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x_1);
                                            if (x_0 - x_1 + 1 != number)
                                            {
                                                User_Dialog.Show_Toast(this, "输入框编码与生成的数量不匹配！");
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            string s0;
                                            string s1;
                                            decimal x_0;
                                            decimal x_1;
                                            // With a prefix, only the digits after it are
                                            // compared, using the same rule. A code made of the
                                            // prefix alone allows only a count of 1.
                                            if (start.Length > type.Length)
                                            {
                                                s0 = start.Substring(type.Length);
                                                s1 = end.Substring(type.Length);
                                                decimal.TryParse(s1, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x_0);
                                                decimal.TryParse(s0, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out x_1);
                                                if (x_0 - x_1 + 1 != number)
                                                {
                                                    User_Dialog.Show_Toast(this, "输入框编码与生成的数量不匹配！");
                                                    return;
                                                }
                                            }
                                            else if (start.Length == type.Length)
                                            {
                                                if (number != 1)
                                                {
                                                    User_Dialog.Show_Toast(this, "输入框编码与生成的数量不匹配！");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    #endregion 
                                    #endregion
                                }
                                catch
                                {
                                    User_Dialog.Show_Toast(this, "输入框编码与生成的数量不匹配！");
                                    return;
                                }
                                #endregion 
                                Edit_Sn_BarCode.RequestFocus();
                                // Validated input is added to the list, filtered by goods through
                                // SNSelectstr. The start number then goes up by one, ready for the
                                // next code; a non-numeric start is left unchanged.
                                AddListItem(this, type, end, count, SNSelectstr);
                                #region 自动复制扫描框
                                #region +1
                                try
                                {
                                    Edit_Sn_In_Start.Text = (Convert.ToInt32(Edit_Sn_In_Start.Text) + 1).ToString();
                                }
                                catch { }
                                #endregion
                                #endregion
                            }; 
                            #endregion

                            Edit_Sn_BarCode.SetSingleLine(true);

                            // One dialog holds the whole view inflated above. The buttons set
                            // below decide how it closes.
                            FentaRix.User_Dialog SN_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);//先实例化此DialogView
                            SN_Dialog.SetMessageView(view);
                            SN_Dialog.SetTitle("选择产品");

                            #region 确定

                            // "Continue input" closes the dialog and passes the entered list, the
                            // fields, the source row, the goods filter and the accurate-check mode
                            // to ListView_All_Listener.
                            EventHandler listener_OK = (oo, gg) =>
                            {
                                #region 刷新列表
                                SN_Dialog.Cancel();

                                ListView_All_Listener(SN_LView, Edit_Sn_In_CSS, Edit_Sn_BarCode, tableLayout3, this, Souce_GoodsRow, SNSelectstr, AccurateCheck);
                                #endregion
                            };
                            #endregion

                            #region 触发新建序列号按钮
                            button_BarCodeAdd.Click += (oo, gg) => //PDD键盘监听
                            {                               

                                // The scanned text is split on '-' and passed along. An empty
                                // start number defaults to "1".
                                string[] str = Edit_Sn_BarCode.Text.Split('-'); //经验参照法则
                                #region  类型
                                //经验参照  回车个数+1
                                if (Edit_Sn_In_Start.Text.Trim() == "")
                                {
                                    Edit_Sn_In_Start.Text = "1";
                                }
                                string tagInt = Edit_Sn_In_Start.Text;
                                string mixCode = "";
                                string start = "";
                                string end = "";
                                #endregion


                                // mixCode, start and end are passed in empty;
                                // SN_ListView_In_Listener receives them along with the four input
                                // fields.
                                SN_ListView_In_Listener(Edit_Sn_BarCode, mixCode, tagInt, start, end, str, Edit_Sn_In_Code, Edit_Sn_In_Start, Edit_Sn_In_CSS, Edit_Sn_No_Number);
                            };
                            #endregion

                            // Focus starts on the barcode field so the first scan goes there.
                            Edit_Sn_BarCode.Focusable = true;
                            Edit_Sn_BarCode.FocusableInTouchMode = true;
                            Edit_Sn_BarCode.RequestFocus();

                            #region 取消
                            // Closing clears the entered list and saves start, prefix, count and
                            // container under the keys read when the dialog opens. The saved start
                            // is shown plus one next time.
                            EventHandler listener_Cancle = (gg, ff) =>
                            {
                                MyAdapter.ListItem.Clear();
                                MyAdapter.NotifyDataSetChanged();

                                FunctionSet.WriteLoginSetValue(this, "InCreate_Start", Edit_Sn_In_Start.Text);
                                FunctionSet.WriteLoginSetValue(this, "InCreate_Code", Edit_Sn_In_Code.Text);
                                FunctionSet.WriteLoginSetValue(this, "InCreate_No_Number", Edit_Sn_No_Number.Text);
                                FunctionSet.WriteLoginSetValue(this, "InCreate_CCSS", Edit_Sn_In_CSS.Text);

                                SN_Dialog.Cancel();
                            };
                            #endregion

                            SN_Dialog.SetButton1("继续输入", listener_OK);
                            SN_Dialog.SetButton2("关闭", listener_Cancle);
                            // The dialog is non-cancelable, and its two buttons are set just
                            // above.
                            SN_Dialog.SetCancelable(false);

                            SN_Dialog.Show();

                            // This return skips the final AddGoodsList call, which runs only when
                            // no dialog was shown.
                            return;
                        }
                    }
                }

                // This is reached when SN_Type is 0, when the goods are not serial-managed, or
                // when no serial table name is set.
                AddGoodsList(this, null, false, null);
            } 
            #endregion
        }
    }
    #endregion
}
