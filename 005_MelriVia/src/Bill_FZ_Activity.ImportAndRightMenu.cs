/*
 * Loads a bill's detail rows and size/colour table from local XML files, either reopening an
 * existing bill (master row fetched from SQLite or SQL Server) or after starting a new one, then
 * fills the grid or list adapter and the totals line. A payment dialog sums the money column of
 * the detail rows into an amount field. The right-side menu is built from edit boxes, buttons and
 * check boxes appended to menuContainer. Edit boxes and check boxes are also registered in
 * Right_Menu_CtrlList, which Right_Menu_Ctrl_SetValue walks to restore saved values and
 * Right_Menu_CheckBox_Select searches by tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;
using static XH_Bill.User_ChangeClass;



namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region  ============ （临时）数据录入和填充 ============


        /// <summary>
        /// 可能有未完成的数据
        /// </summary>
        /// <param name="context"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Import_incomplete_data(Context context)
        {
            // Every failure below, including the exceptions thrown when no master row is found and
            // any index or conversion error, lands in the catch at the end, which reports it with
            // the bill name.
            try
            {
                // When IsReadOnlyMode is true, the master row is looked up by an ID stored in the
                // first detail row. Otherwise Enter_NewOrderBill runs first and only the XML
                // tables are loaded. The two branches also pass false and true respectively to
                // Bill_TemporaryFill_Last.
                if (IsReadOnlyMode == true)
                {
                    DataSet ds = new DataSet();

                    // 单身数据
                    ds = FunctionSet.ReadXML(D_TableName_CE + ".xml", "");
                    // ReadXML may give null; swapping in an empty DataSet lets one Tables.Count
                    // test cover both a missing file and a file with no tables.
                    if (ds == null) ds = new DataSet();

                    // Returning here stops before D_DataTable or the size table is replaced, so
                    // the previous contents stay in place.
                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "很抱歉，您找不到尺码及颜色数据！", "请拍下本消息并联系管理员", "", true);
                        return;
                    }

                    // Only the first table in the file is used; any further tables are ignored.
                    D_DataTable = ds.Tables[0];

                    // 尺码及颜色数据
                    ds = FunctionSet.ReadXML(SizeColor_Privilege.SizeTableName_CE + ".xml", "");
                    if (ds == null) ds = new DataSet();

                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "很抱歉，您找不到尺码及颜色数据！", "请拍下本消息并联系管理员", "", true);
                        return;
                    }

                    // The size/colour table is stored on SizeColor_Privilege rather than in a
                    // field of this activity.
                    SizeColor_Privilege.GoodsSize_Table = ds.Tables[0];

                    // Row 0 must exist. An empty detail file throws here and is reported by the
                    // outer catch. DataSet_TN carries the master ID and Main_Flag chooses where
                    // the master row is read from.
                    string Main_sID = D_DataTable.Rows[0]["DataSet_TN"].ToString();
                    int Main_Flag = 0;

                    // Main_Flag goes through a string to Convert.ToInt32, so a blank or
                    // non-numeric value throws a FormatException into the outer catch.
                    Main_Flag = Convert.ToInt32(D_DataTable.Rows[0]["Main_Flag"].ToString());

                    // The two helper columns are dropped only after their values were read above;
                    // removing them first would make the reads at the previous lines fail. Errors
                    // while removing are ignored.
                    try         // 去除和表里字段重复的 已添加的表
                    {
                        if (D_DataTable.Columns.Contains("DataSet_TN")) D_DataTable.Columns.Remove("DataSet_TN");
                        if (D_DataTable.Columns.Contains("Main_Flag")) D_DataTable.Columns.Remove("Main_Flag");
                    }
                    catch { }

                    try
                    {
                        if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("DataSet_TN")) SizeColor_Privilege.GoodsSize_Table.Columns.Remove("DataSet_TN");
                        if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("Main_Flag")) SizeColor_Privilege.GoodsSize_Table.Columns.Remove("Main_Flag");
                    }
                    catch { }

                    // 处理主表数据
                    if (Main_Flag == 1)
                        M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.GlobaConn, @"Select * from " + M_TableName_CE + @" where  " + M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(Main_sID, M_ID_ColumnType), true, "", 60, false);
                    else
                    {
                        // A Main_Flag other than 1 reads the master row from SQL Server, using the
                        // table name in M_SqlRow. The ID is still formatted by SetSqliteValue for
                        // M_ID_ColumnType.
                        M_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, @"select * from " + M_SqlRow["tableName"].ToString().Trim() + @" where " + M_ID_ColumnName + @" = " + FunctionSet.SetSqliteValue(Main_sID, M_ID_ColumnType), true, "", 60, false);

                        // These checks exist only on the server path. On the SQLite path an empty
                        // result instead fails at Rows[0] further down, which the outer catch also
                        // reports.
                        if (M_DataTable == null) throw new Exception("无法获取当前单据!");
                        if (M_DataTable.Rows.Count == 0) throw new Exception("无法获取当前单据!");
                        //服务器去的可能有guid类型的需要拷贝成string
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                // The column list is split on commas without trimming, so every
                                // entry must match a column name exactly, spaces included.
                                string[] M_GuidArr= M_GuidColumns.Split(',');
                                // Clone copies the schema but no rows. ADO.NET only lets a
                                // column's DataType change while the table holds no data, so the
                                // Guid-to-string change is made on the empty clone and the rows
                                // are copied in afterwards.
                                DataTable M_DataTable_2 = M_DataTable.Clone();
                                bool HasGuid = false;
                                foreach (string M_Guid in M_GuidArr)
                                {
                                    if (M_DataTable_2.Columns.Contains(M_Guid))
                                    {
                                        DataColumn M_DataCol = M_DataTable_2.Columns[M_Guid];
                                        // System.Guid reports its type name as "Guid"; comparing
                                        // in upper case makes the match ignore case.
                                        if (M_DataCol.DataType.Name.ToUpper() == "guid".ToUpper())
                                        {
                                            HasGuid = true;
                                            M_DataCol.DataType = typeof(string);
                                        }
                                    }
                                }
                                // The table is rebuilt only if at least one listed column really
                                // was a Guid. Otherwise the original M_DataTable is kept
                                // untouched.
                                if (HasGuid == true)
                                {
                                    foreach(DataRow dr in M_DataTable.Rows)
                                    {
                                        // Each source row's values are added to the clone, where
                                        // the former Guid columns are now typed as string.
                                        M_DataTable_2.Rows.Add(dr.ItemArray);
                                    }
                                    M_DataTable = M_DataTable_2;
                                }
                            }
                        }
                        // Both tables and both control lists are passed by ref, so this call may
                        // replace any of them. It runs only on the server path.
                        User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                    }

                    IsNewBill = false;

                    // A master row from the server always sets M_Main_ID. A local (SQLite) master
                    // row sets it only on a PDA, where IsCheck_IsPDA is also raised.
                    if (Main_Flag == 0)
                    {
                        M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                    }
                    else
                    {
                        if (Global_Variables.CommonVariable.System_IsPDA == true)  // 判断是否PDA
                        {
                            M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                            IsCheck_IsPDA = true;
                        }
                    }

                    // Only the first master row is bound to the controls, even if the query
                    // returned more.
                    BindRowToControls(M_DataTable.Rows[0]);

                    // Is_DataGridView selects between the grid control and the ListView adapter.
                    // The same detail table feeds whichever one is chosen.
                    if (Global_Variables.Is_DataGridView == true)
                    {
                        GridView1.Set_SourceDataTable(D_DataTable, false);
                    }
                    else
                    {

                        // The adapter list and the ListView are both emptied first, so reopening a
                        // bill never appends to rows left over from before.
                        NewAdapter.GoodsList.Clear();                    // 先清除原有记录
                        GoodsListView.Clear();

                        for (int i = 0; i < D_DataTable.Rows.Count; i++)      //显示原有表身数据
                        {
                            GridViewType _GridViewType = new GridViewType();
                            // DataRow is a reference type, so each GridViewType points at the very
                            // row object inside D_DataTable rather than a copy of it.
                            _GridViewType.SourceRow = D_DataTable.Rows[i];
                            _GridViewType.CheckedValue = false;
                            NewAdapter.AddItem(_GridViewType);
                        }

                        // The adapter is told to refresh once, after all the items have been
                        // added.
                        NewAdapter.NotifyDataSetChanged();
                    }

                    // The footer text is "row count , quantity sum , money sum", for example "3 ,
                    // …, …" for three detail rows. The sums come from GoodsSumValue with the
                    // quantity column and the money column named in M_SqlRow.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + " , " + GoodsSumValue(D_Qty_ColumnName, "共") + " , " + GoodsSumValue(M_SqlRow["MoneyName"].ToString(), "共");          //显示表身合计

                    // 临时填充后反馈
                    if (billExtension != null) billExtension.Bill_TemporaryFill_Last(this, BillName, false);
                }
                else
                {
                    // The new-bill setup runs before the XML tables are loaded, so the D_DataTable
                    // it leaves behind is replaced just below.
                    Enter_NewOrderBill(); // 新增单据

                    DataSet ds = new DataSet();

                    // 单身数据
                    ds = FunctionSet.ReadXML(D_TableName_CE + ".xml", "");
                    if (ds == null) ds = new DataSet();

                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "很抱歉，您找不到尺码及颜色数据！", "请拍下本消息并联系管理员", "", true);
                        return;
                    }

                    D_DataTable = ds.Tables[0];

                    ds = FunctionSet.ReadXML(SizeColor_Privilege.SizeTableName_CE + ".xml", "");
                    if (ds == null) ds = new DataSet();

                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "很抱歉，您找不到尺码及颜色数据！", "请拍下本消息并联系管理员", "", true);
                        return;
                    }

                    SizeColor_Privilege.GoodsSize_Table = ds.Tables[0];

                    // This branch reads no ID from the detail rows, but the same helper columns
                    // are still removed so both branches leave the table shaped the same way.
                    try         // 去除和表里字段重复的 已添加的表
                    {
                        if (D_DataTable.Columns.Contains("DataSet_TN")) D_DataTable.Columns.Remove("DataSet_TN");
                        if (D_DataTable.Columns.Contains("Main_Flag")) D_DataTable.Columns.Remove("Main_Flag");
                    }
                    catch { }

                    try
                    {
                        if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("DataSet_TN")) SizeColor_Privilege.GoodsSize_Table.Columns.Remove("DataSet_TN");
                        if (SizeColor_Privilege.GoodsSize_Table.Columns.Contains("Main_Flag")) SizeColor_Privilege.GoodsSize_Table.Columns.Remove("Main_Flag");
                    }
                    catch { }

                    if (Global_Variables.Is_DataGridView == true)
                    {
                        GridView1.Set_SourceDataTable(D_DataTable, false);
                    }
                    else
                    {

                        NewAdapter.GoodsList.Clear();                    // 先清除原有记录
                        GoodsListView.Clear();

                        for (int i = 0; i < D_DataTable.Rows.Count; i++)      //显示原有表身数据
                        {
                            GridViewType _GridViewType = new GridViewType();
                            _GridViewType.SourceRow = D_DataTable.Rows[i];
                            _GridViewType.CheckedValue = false;
                            NewAdapter.AddItem(_GridViewType);
                        }

                        NewAdapter.NotifyDataSetChanged();
                    }

                    // An empty detail table is allowed here and shows a row count of 0.
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + " , " + GoodsSumValue(D_Qty_ColumnName, "共") + " , " + GoodsSumValue(M_SqlRow["MoneyName"].ToString(), "共");          //显示表身合计

                    // 临时填充后反馈
                    if (billExtension != null) billExtension.Bill_TemporaryFill_Last(this, BillName, true);
                }
            }
            catch (Exception MsgError)
            {
                // The message passed to MessgeError is the bill name plus a fixed label, with the
                // caught exception attached.
                FunctionSet.MessgeError(this, MsgError, "", "", BillName + "--<录入和填充>--数据填充失败[", true);
            }
        }

        #endregion

        #region  ============ （流程）支付代码 ============

        /// <summary>
        /// Click handler that totals the money column of the detail rows and shows a dialog holding
        /// the amount and a payment-code field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWxPayDialog(object sender, EventArgs e)
        {
            try
            {
                decimal Pay_Money = 0;
                try
                {
                    // The per-row try skips any value Convert.ToDecimal cannot take, such as
                    // DBNull or non-numeric text. For example, rows holding 10.456, DBNull and 2.5
                    // add up to 12.956.
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try { Pay_Money += Convert.ToDecimal(D_DataTable.Rows[i][M_SqlRow["MoneyName"].ToString()]); }
                        catch { }
                    }
                }
                catch { }

                // Math.Round defaults to rounding half to even, so 12.956 becomes 12.96, while an
                // exact midpoint like x.xx5 rounds toward the even last digit.
                string Order_Money = Math.Round(Pay_Money, 2).ToString();

                try
                {
                    string Goods_Info = "";

                    EditText Money_Edit = new EditText(this);
                    EditText PayCode_Edit = new EditText(this);
                    // The edit boxes are passed by ref, so Pay_SelectType may replace them with
                    // ones inside its layout. The amount is written afterwards so it lands in
                    // whichever box the layout really uses.
                    LinearLayout DialogView = WxPayApi.Pay_SelectType(this, false, Goods_Info, ref Money_Edit, ref PayCode_Edit);
                    Money_Edit.Text = Order_Money;

                    // The view is built before this test, but if any of APPID, MCHID or KEY is
                    // empty, only a toast is shown and the dialog never opens.
                    if (WxPayConfig.APPID == "" || WxPayConfig.MCHID == "" || WxPayConfig.KEY == "")
                    {
                        Toast.MakeText(this, "请联系主管设置支付！", ToastLength.Long).Show();
                        return;
                    }
                    else
                    {
                        User_Dialog Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                        Pay_Dialog.SetTitle("订单支付");
                        Pay_Dialog.SetTitleSize(25);

                        Pay_Dialog.SetMessageView(DialogView);

                        // The pay button compares the trimmed text of both fields against an empty
                        // string and shows a toast, then returns, if either is blank.
                        Pay_Dialog.SetButton1("支付", (sender_s, e_s) =>
                        {
                            if (Money_Edit.Text.ToString().Trim() == "")
                            {
                                Toast.MakeText(this, Language_Class.Get_Language_Text("金额为零，无法支付!"), ToastLength.Long).Show();
                                return;
                            }

                            if (PayCode_Edit.Text.ToString().Trim() == "")
                            {
                                Toast.MakeText(this, Language_Class.Get_Language_Text("付款码为空，无法支付!"), ToastLength.Long).Show();
                                return;
                            }
                        });

                        Pay_Dialog.SetButton2("取消", (sender_s, e_s) => { });
                        Pay_Dialog.Show();

                        // The dialog height is set to 220 scaled by GetAndroid_Height, after Show
                        // has been called.
                        DialogView.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(220);
                    }
                }
                catch { }
            }
            catch { }
        }

        #endregion

        #region  ============ （流程）右边菜单栏 ============

        /// <summary>
        /// 右边菜单栏控件显示更新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            // Any exception, such as a registered control with a null Tag, stops the loop, leaving
            // the remaining controls unrestored.
            try
            {
                // Each registered control's saved value is read under the key BillName_Tag, with
                // an empty string as the default.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string UserValue = "";
                    string ButtonTag = "";
                    // The switch uses the runtime type's short name, so only exact EditText and
                    // CheckBox instances match; a subclass has a different name and is skipped.
                    switch (Right_Menu_CtrlList[i].GetType().Name)
                    {
                        case "EditText":
                            EditText btn_E = (EditText)Right_Menu_CtrlList[i];
                            ButtonTag = btn_E.Tag.ToString();
                            UserValue = Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_" + ButtonTag, "").ToString();
                            // Setting Text raises the TextChanged handler attached in
                            // Right_Menu_Edit_Add, so restoring a value also passes it through
                            // Right_Menu_Edit_Save.
                            btn_E.Text = UserValue;
                            break;
                        case "CheckBox":
                            CheckBox CBox = (CheckBox)Right_Menu_CtrlList[i];
                            ButtonTag = CBox.Tag.ToString();
                            UserValue = Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_" + ButtonTag, "").ToString();
                            // Auto_Next_Edit is checked unless the stored value is exactly "NO",
                            // so an empty setting leaves it checked. Any other check box is only
                            // ever set to checked, on "YES", and is never cleared here.
                            if (ButtonTag == "Auto_Next_Edit")
                            {
                                if (UserValue == "NO")
                                {
                                    CBox.Checked = false;
                                }
                                else
                                {
                                    CBox.Checked = true;
                                }
                            }
                            else
                            {
                                if (UserValue == "YES")
                                {
                                    CBox.Checked = true;
                                }
                            }
                            break;
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// 右边菜单栏添加编辑框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                // Right_Menu_Ctrl_Height is scaled by GetAndroid_Height to give the edit box's
                // pixel height.
                int ButtonHeight = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                TextView lbl_E = new TextView(this); ;
                // Each entry adds three views in a fixed order: label, edit box, then a 2-pixel
                // white divider. Only the edit box is registered in Right_Menu_CtrlList.
                menuContainer.AddView(lbl_E);
                lbl_E.SetTextColor(Color.White);
                lbl_E.Text = Lab_Text;
                // -1 and -2 are Android's MATCH_PARENT and WRAP_CONTENT. The layout parameters
                // exist at this point only because AddView has already attached the view.
                lbl_E.LayoutParameters.Width = -1;
                lbl_E.LayoutParameters.Height = -2;

                EditText btn_E = new EditText(this);
                menuContainer.AddView(btn_E);
                btn_E.Text = "";
                btn_E.SetTextColor(Color.Blue);
                btn_E.SetBackgroundResource(Resource.Drawable.bg_edittext);
                btn_E.Tag = Edit_Tag;
                btn_E.LayoutParameters.Width = -1;
                btn_E.LayoutParameters.Height = ButtonHeight;

                LinearLayout ll = new LinearLayout(this);
                menuContainer.AddView(ll);
                ll.LayoutParameters.Width = -1;
                ll.LayoutParameters.Height = 2;
                ll.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)ll.LayoutParameters).SetMargins(0, 8, 0, 8);

                // Right_Menu_Edit_Save runs on every text change, including the change made by the
                // dialog's confirm button and the one made by Right_Menu_Ctrl_SetValue.
                btn_E.TextChanged += Right_Menu_Edit_Save;
                btn_E.SetCursorVisible(false);
                // With no input type and a hidden cursor, tapping the box opens no keyboard; the
                // value is edited in the dialog opened by Click instead.
                btn_E.InputType = InputTypes.Null;
                btn_E.Click += delegate
                {
                    switch (btn_E.Tag.ToString())
                    {
                        // A box tagged Login_PrinterPOS does nothing when clicked.
                        case "Login_PrinterPOS":

                            break;
                        default:
                            User_Dialog User_WarehouseDialog = new User_Dialog(this, Resource.Style.MyDialog);
                            User_WarehouseDialog.SetTitle(Language_Class.Get_Language_Text("设置"));
                            User_WarehouseDialog.SetTitleSize(20);

                            var User_layout = (LinearLayout)View.Inflate(this, Resource.Layout.CSS_Input_Login_Dialog, null);

                            TextView User_title = User_layout.FindViewById<TextView>(Resource.Id.User_Dialog_Title);
                            Button User_clewBtn = User_layout.FindViewById<Button>(Resource.Id.User_Dialog_ClewBtn);
                            Button User_deletBtn = User_layout.FindViewById<Button>(Resource.Id.User_Dialog_RemoveBtn);
                            EditText User_edit = User_layout.FindViewById<EditText>(Resource.Id.User_Dialog_Edit);
                            Button User_ClewBtn1 = User_layout.FindViewById<Button>(Resource.Id.User_Dialog_ClewBtn1);
                            Button User_ClewBtn2 = User_layout.FindViewById<Button>(Resource.Id.User_Dialog_ClewBtn2);

                            // The dialog starts with the box's current text, all of it selected,
                            // so typing replaces it.
                            User_edit.Text = btn_E.Text.ToString();
                            User_title.Text = Lab_Text;
                            User_title.SetTextSize(Android.Util.ComplexUnitType.Fraction, 15);
                            User_edit.RequestFocus();
                            User_edit.Focusable = true;
                            User_edit.FocusableInTouchMode = true;
                            User_edit.SetSelectAllOnFocus(true);
                            if (User_edit.RequestFocusFromTouch()) User_edit.SelectAll();               //使editview获取焦点  

                            // menuContainer's height is set to its own width, or to 250 scaled by
                            // GetAndroid_Width while the width is still 0, and the menu is then
                            // hidden before the dialog appears.
                            menuContainer.Visibility = ViewStates.Visible;
                            ViewGroup.LayoutParams LayoutMenu1params = menuContainer.LayoutParameters;
                            int LayoutMenu1Width = menuContainer.Width;
                            if (LayoutMenu1Width == 0) LayoutMenu1Width = FunctionSet.GetAndroid_Width(250);
                            LayoutMenu1params.Height = LayoutMenu1Width;
                            menuContainer.LayoutParameters = LayoutMenu1params;
                            menuContainer.Visibility = ViewStates.Gone;

                            User_ClewBtn1.Click += delegate
                            {
                                // Nothing changes unless the trimmed input differs from the
                                // current text. Writing btn_E.Text then fires
                                // Right_Menu_Edit_Save.
                                if (btn_E.Text != User_edit.Text.ToString().Trim())
                                {
                                    btn_E.Text = User_edit.Text.ToString().Trim();

                                    // Only Cache_Before and Cache_After are also written to the
                                    // "Setting" app settings under BillName_Tag. A false return
                                    // from WriteAppSetting shows an error, but the new text stays
                                    // in the box.
                                    switch (btn_E.Tag.ToString())
                                    {
                                        case "Cache_Before":
                                            if (!FunctionSet.WriteAppSetting(BillName + "_Cache_Before", btn_E.Text, "Setting"))
                                                FunctionSet.MessgeError(this, null, "", "", Language_Class.Get_Language_Text("请拍照该页面并联系管理员！"), true);
                                            break;
                                        case "Cache_After":
                                            if (!FunctionSet.WriteAppSetting(BillName + "_Cache_After", btn_E.Text, "Setting"))
                                                FunctionSet.MessgeError(this, null, "", "", Language_Class.Get_Language_Text("请拍照该页面并联系管理员！"), true);
                                            break;
                                    }
                                }
                                // The dialog closes whether or not the value changed.
                                User_WarehouseDialog.Dismiss();
                            };

                            // The clear button only empties the input; the dialog stays open until
                            // confirm or cancel is pressed.
                            User_clewBtn.Click += delegate { User_edit.Text = ""; };

                            User_ClewBtn2.Click += delegate { User_WarehouseDialog.Dismiss(); };

                            User_WarehouseDialog.SetMessageView(User_layout);

                            // The soft keyboard is requested before the dialog is shown.
                            FunctionSet.OpenSoftKeyboard(this);

                            User_WarehouseDialog.Show();
                            // The layout has its parent only once the dialog is shown.
                            ((View)User_layout.Parent).SetBackgroundResource(Resource.Color.white);
                            break;
                    }
                };

                // Registering the box lets Right_Menu_Ctrl_SetValue restore it and lets
                // Right_Menu_CheckBox_Select find it by tag.
                Right_Menu_CtrlList.Add(btn_E);
            }
            catch { }
        }

        /// <summary>
        /// 右边菜单栏添加按钮
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                // Plain buttons are not added to Right_Menu_CtrlList, so they are neither restored
                // nor found by tag.
                int ButtonHeight = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                Button Btn = new Button(this);
                menuContainer.AddView(Btn);
                Btn.Text = Button_Text;
                Btn.SetTextColor(Color.White);
                Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Btn.LayoutParameters.Width = -1;
                Btn.LayoutParameters.Height = ButtonHeight;

                LinearLayout ll = new LinearLayout(this);
                menuContainer.AddView(ll);
                ll.LayoutParameters.Width = -1;
                ll.LayoutParameters.Height = 2;
                ll.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)ll.LayoutParameters).SetMargins(0, 8, 0, 8);

                // The caller's handler is attached as given; this method adds no click behaviour
                // of its own.
                Btn.Click += Right_Btn_Click;
            }
            catch { }
        }

        /// <summary>
        /// 右边菜单栏自定义 按钮，主要应用与自定义后续修改
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Button_Text"></param>
        /// <param name="_Btn"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            // This overload styles and places a button the caller created, so the caller keeps a
            // reference to wire events or change it later. The button must not already have a
            // parent, because AddView then throws, and that error is swallowed here.
            try
            {
                int ButtonHeight = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                menuContainer.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = ButtonHeight;

                LinearLayout ll = new LinearLayout(this);
                menuContainer.AddView(ll);
                ll.LayoutParameters.Width = -1;
                ll.LayoutParameters.Height = 2;
                ll.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)ll.LayoutParameters).SetMargins(0, 8, 0, 8);
            }
            catch { }
        }

        /// <summary>
        /// 右边菜单栏添加CheckBox
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            // The check box shows CheckBox_Text and carries CheckBox_Tag. The tag is used both for
            // the saved-setting key and for lookup through Right_Menu_CheckBox_Select.
            try
            {
                int ButtonHeight = Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                CheckBox CBox = new CheckBox(this);
                menuContainer.AddView(CBox);
                CBox.SetTextColor(Color.White);
                CBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox.LayoutParameters.Width = -1;
                CBox.LayoutParameters.Height = ButtonHeight;
                CBox.Text = CheckBox_Text;
                CBox.Tag = CheckBox_Tag;
                // Clicks go to Right_Menu_CheckBox_Save, while Right_Menu_Ctrl_SetValue later
                // restores the checked state from the same BillName_Tag key.
                CBox.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(CBox);

                LinearLayout ll = new LinearLayout(this);
                menuContainer.AddView(ll);
                ll.LayoutParameters.Width = -1;
                ll.LayoutParameters.Height = 2;
                ll.SetBackgroundColor(Color.White);
                ((ViewGroup.MarginLayoutParams)ll.LayoutParameters).SetMargins(0, 8, 0, 8);

                Right_Menu_CtrlList.Add(CBox);
            }
            catch { }
        }

        /// <summary>
        /// 通过CheckBox的Tab查找当前list的编号
        /// </summary>
        /// <param name="TabStr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            // The result stays -1 when no tag matches. The loop never breaks, so if several
            // entries share a tag the last matching index is returned; for example, with entries
            // tagged A, B and B, asking for "B" gives 2 and asking for "C" gives -1.
            int iFlag = -1;
            try
            {
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string BtnTag = "";
                    switch (Right_Menu_CtrlList[i].GetType().Name)
                    {
                        case "EditText":
                        case "CheckBox":
                            // A control with a null Tag throws here, and the catch returns
                            // whatever index had been found up to that point.
                            BtnTag = ((View)Right_Menu_CtrlList[i]).Tag.ToString();
                            if (TabStr == BtnTag)
                            {
                                iFlag = i;
                            }
                            break;
                    }

                }
            }
            catch { }
            return iFlag;
        }

        #endregion
    }
}
