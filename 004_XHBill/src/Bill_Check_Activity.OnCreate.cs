/*
 * Builds the goods-check screen for the bill named in the launching intent. It loads the layout
 * and wires the title buttons, then lets an optional hook object adjust image display and print
 * mode. On the first layout pass it builds four tabs and three goods views: multi-line data grids
 * or adapter-backed list views, chosen by a global switch. It then copies rows for the device's
 * current row number from Data_1 or Data_2 into the check table in the user-data SQLite database,
 * sets up both side menus and may run a database backup. Update_UnCheckGridData later refills the
 * fourth tab's view with source rows whose quantity is zero or less. Nearly every step sits inside
 * an empty catch, so a failure silently skips the rest of its block, or of OnCreate itself,
 * without telling the user.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Android.Database;

using System.Data;
using System.Data.SqlClient;

using System.Runtime.CompilerServices;

using FentaRix;

namespace XH_Bill
{
    #region CheckBill 01
    public partial class Bill_Check_Activity : Activity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // RequestWindowFeature has to come before SetContentView, and the FindViewById calls
            // below only work once the layout is set. Because the title bar is removed, the title
            // is shown later in Title_TextView instead.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Bill_Show_Check);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            try
            {
                #region 事件实例化

                // The hook object is this activity itself when the partial class implements
                // IBill_Check_Activity. Otherwise Bill_Check_Event stays null and every hook call below
                // is skipped.
                if (this is IBill_Check_Activity)
                { Bill_Check_Event = ((IBill_Check_Activity)this); }

                // The container is put into check mode here, before Init_Bill_Layout runs further
                // down.
                Bill_Container = FindViewById<BillContainer>(Resource.Id.BillContainer);
                Bill_Container.IsCheckBill = true;

                // This handler, and the left and right button handlers below, are attached outside
                // the Init_Layout_State guard, so they are attached again on every pass through
                // OnCreate.
                FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add).Click += Left_Menu_Add;

                Title_TextView = FindViewById<TextView>(Resource.Id.BillCheck_Title_TextView);
                Check_Barcode = FindViewById<CheckBox>(Resource.Id.BillCheck_D_CheckBox);
                Bill_Btn_New = FindViewById<Button>(Resource.Id.BillCheck_Btn_New);
                Bill_Btn_Select = FindViewById<Button>(Resource.Id.BillCheck_Btn_Select);
                Bill_Btn_Save = FindViewById<Button>(Resource.Id.BillCheck_Btn_Save);

                Btn_Left = FindViewById<Button>(Resource.Id.BillCheck_BtnLeft);
                Btn_Right = FindViewById<Button>(Resource.Id.BillCheck_BtnRight);
                Btn_Left.Click += this.BtnLeft_Click;
                Btn_Right.Click += this.BtnRight_Click;

                Right_Set_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);
                Left_Set_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);

                #endregion

                #region 页面载入事件

                try
                {
                    // If the caller set no "BillName" extra, BillName is null and the string
                    // concatenations below treat it as empty. OnCreate_Before is handed the name
                    // before any layout is built.
                    BillName = Intent.GetStringExtra("BillName");
                    if (Bill_Check_Event != null) { Bill_Check_Event.OnCreate_Before(this, BillName); }
                }
                catch { }

                try
                {
                    if (Bill_Check_Event != null)
                    {
                        // IsDCtrl_ShowImage is passed by ref so the hook can change it. Without a
                        // hook, the field keeps whatever value it already had.
                        Bill_Check_Event.IsShow_Detail_Image(this, BillName, ref IsDCtrl_ShowImage);
                    }
                }
                catch { }

                try
                {
                    if (Bill_Check_Event != null)
                    {
                        // Setting W119003 picks the default print mode: any value other than "1"
                        // means network printing, and "1" means Bluetooth. The hook may then
                        // override both the flag and the button text. All of this runs only when a
                        // hook exists, so without one both fields keep their previous values.
                        if (FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID("W119003") != "1")
                        {
                            IsPC_BillPrint = true;
                            PC_Print_BtnText = "网络打印";
                        }
                        else
                        {
                            IsPC_BillPrint = false;
                            PC_Print_BtnText = "蓝牙打印";
                        }

                        Bill_Check_Event.IsBluetooth_BillPrint(this, BillName, ref IsPC_BillPrint, ref PC_Print_BtnText);
                    }
                }
                catch { }

                // The layout work runs only while Init_Layout_State is 0. It is set to 1 after
                // Init_Bill_Layout, so a second pass through here will not add tabs or views
                // twice.
                if (this.Init_Layout_State == 0)
                {
                    //设置字体
                    try
                    {
                        string IsSetTextSize = "";
                        // The setting is read under the bill name plus a fixed suffix, with an
                        // empty default.
                        IsSetTextSize = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "ï", "").ToString();

                        // Only the stored value "1" turns the text-size option on. A read failure
                        // leaves the previous value of IsBarCode_Rule unchanged.
                        this.IsBarCode_Rule = IsSetTextSize == "1";
                    }
                    catch { }

                    // Only the non-PDA branch pings the configured SQL server address and port
                    // before going on.
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    { this.Title = "I-Bill v8.9 验单 " + BillName + " (PDA用户)"; }
                    else
                    {
                        this.Title = "I-Bill v8.9 验单 " + BillName + " (WIN用户)";
                        // If the ping fails, a dialog is shown and OnCreate returns at once. No
                        // tabs, grids, row copy, side menus or backup are set up, and
                        // Init_Layout_State stays 0.
                        if (!FentaRix.Global_Variables.FunctionSet.Ping_IP
                            (FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP,
                           FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
                        {
                            User_Dialog myDialog = new User_Dialog(this, Resource.Style.MyDialog);
                            myDialog.SetMessage("网络连接不正常,如连接P服务器先开启应用服务器软件!!!");
                            myDialog.SetButton1("确定", new EventHandler(MyDialog_Click_PCloudLock));
                            // Because the dialog cannot be cancelled, the user can only leave
                            // through the button, and MyDialog_Click_PCloudLock decides what
                            // happens next.
                            myDialog.SetCancelable(false);
                            myDialog.Show();
                            return;
                        }
                    }

                    Title_TextView.Text = this.Title;

                    tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
                    // Setup must run before AddTab when the TabHost comes from FindViewById. The
                    // tabs are added in the order header, body, checked goods and checkable goods.
                    // The styling lines below reach them by child index 0 to 3, so these indices
                    // depend on that order.
                    tabhost.Setup();
                    tabhost.AddTab(tabhost.NewTabSpec("T1").SetIndicator("表头").SetContent(Resource.Id.BillCheck_Main_Layout));
                    tabhost.AddTab(tabhost.NewTabSpec("T2").SetIndicator("表体").SetContent(Resource.Id.BillCheck_Content_LinearLayout_Tab_D));
                    tabhost.AddTab(tabhost.NewTabSpec("T3").SetIndicator("已验货物").SetContent(Resource.Id.Bill_Check_Tabs_LayOut3));
                    tabhost.AddTab(tabhost.NewTabSpec("T4").SetIndicator("可验货物").SetContent(Resource.Id.Bill_Check_Tabs_LayOut4));

                    ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                    ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                    ((TextView)tabhost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                    ((TextView)tabhost.TabWidget.GetChildAt(3).FindViewById(Android.Resource.Id.Title)).TextSize = 18;

                    ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                    ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                    ((TextView)tabhost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                    ((TextView)tabhost.TabWidget.GetChildAt(3).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                    // When the flag is off, the checkable-goods tab is hidden.
                    // Update_UnCheckGridData checks the same flag, so that tab's view is also
                    // never filled.
                    if (!this.IsShow_UnCheckGridData)
                    {
                        tabhost.TabWidget.GetChildAt(3).Visibility = ViewStates.Gone;
                    }

                    #region 表间关系

                    // The detail (D) and master (M) relation column lists are both looked up by
                    // bill name.
                    Relation_Column_List = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);
                    Relation_Column_List_M = User_ChangeClass.Check_Get_Relation_Column_List_M(BillName);

                    #endregion

                    Check_Barcode.Click += Check_Barcode_Click;
                    Bill_Btn_Select.Click += Select_Btn_Click;
                    Bill_Btn_New.Click += New_Btn_Click;
                    this.Bill_Btn_Save.Click += this.Save_Btn_Click;

                    // These views are looked up only inside the first-layout block, so on a later
                    // pass the fields keep the views found the first time.
                    EText_Barcode = FindViewById<EditText>(Resource.Id.BillCheck_D_BarCode);
                    D_Btn_Group = FindViewById<ImageButton>(Resource.Id.BillCheck_D_Btn);
                    D_Btn_Group.SetImageResource(Resource.Drawable.Group2);

                    GoodsNumTextView = FindViewById<TextView>(Resource.Id.BillCheck_BillFrm_TxtNum);
                    D_TextView1 = FindViewById<TextView>(Resource.Id.BillCheck_D_Text1);
                    TextView textView1 = FindViewById<TextView>(Resource.Id.textView1);

                    Main_Layout = FindViewById<LinearLayout>(Resource.Id.BillCheck_Main_Layout);
                    M_Layout = FindViewById<LinearLayout>(Resource.Id.BillCheck_M_Layout);
                    D_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut1);

                    D_Content_Layout = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D);
                    LinearLayout Goods_LinearLayout2 =
                            FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut3);
                    LinearLayout Goods_LinearLayout3 =
                            FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut4);
                    ScrollView Goods_ScrollView = FindViewById<ScrollView>(Resource.Id.BillCheck_Content_scrollView1);

                    // The grid and list setup below reads D_SqlRow, D_Qty_ColumnName and
                    // D_GoodsID_ColumnName after this call.
                    Init_Bill_Layout();
                    this.Init_Layout_State = 1;

                    // The defaults are no image column and a width of 120. The helper may change
                    // both by ref; if it throws, these defaults stand and no image column is set.
                    bool Is_O = false;
                    int V_Width = 120;
                    try { User_ChangeClass.Bill_SetShowImageGoodsColumn(this, this.BillName, ref Is_O, ref V_Width); }
                    catch { }

                    // This global switch chooses between the two view families. The fields of the
                    // unchosen family stay unset, which is why Update_UnCheckGridData tests the
                    // same switch.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        // Three grids are created: GridView1 goes in the body tab, GridView1_Old
                        // in the checked-goods tab and GridView1_Old2 in the checkable-goods tab.
                        // All three share Goods_ScrollView as their parent scroll.
                        GridView1 = new DataGridView_MultiLine(this);
                        GridView1.ParentScroll = Goods_ScrollView;
                        D_Content_Layout.AddView(GridView1);

                        GridView1_Old = new DataGridView_MultiLine(this);
                        GridView1_Old.ParentScroll = Goods_ScrollView;
                        Goods_LinearLayout2.AddView(GridView1_Old);

                        GridView1_Old2 = new DataGridView_MultiLine(this);
                        GridView1_Old2.ParentScroll = Goods_ScrollView;
                        Goods_LinearLayout3.AddView(GridView1_Old2);

                        // LayoutParameters exists here because AddView has already run. The main
                        // grid gets a height from GetAndroid_Height(450), and -1 is Android's
                        // MATCH_PARENT, so the other two grids fill their tabs.
                        GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                        GridView1.LayoutParameters.Width = -1;

                        GridView1_Old.LayoutParameters.Height = -1;
                        GridView1_Old.LayoutParameters.Width = -1;

                        GridView1_Old2.LayoutParameters.Height = -1;
                        GridView1_Old2.LayoutParameters.Width = -1;

                        // The sum-row setting is read once per grid, each time with the same
                        // arguments and a default of false.
                        GridView1.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, this.BillName, false);
                        GridView1_Old.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, this.BillName, false);
                        GridView1_Old2.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, this.BillName, false);

                        GridView1.IsShow_RowSN = true;
                        GridView1.DataRow_Height = 40;
                        GridView1.ChangeColumn_ReductionButton = false;

                        // Only GridView1 gets the image column. The other two grids show the
                        // goods-ID column as plain data.
                        if (Is_O)
                        {
                            GridView1.SetImageColumn_Format(true, this.D_GoodsID_ColumnName, V_Width);
                        }

                        GridView1_Old.IsShow_RowSN = true;
                        GridView1_Old.DataRow_Height = 40;
                        GridView1_Old.ChangeColumn_ReductionButton = false;

                        GridView1_Old2.IsShow_RowSN = true;
                        GridView1_Old2.DataRow_Height = 40;
                        GridView1_Old2.ChangeColumn_ReductionButton = false;

                        // All three grids get identical row-check settings, with the quantity
                        // column paired with the checked-quantity caption.
                        GridView1.SetRowCheck_Format(true, 80, "方式", "状态", this.D_Qty_ColumnName, "已验货数量", 40);
                        GridView1_Old.SetRowCheck_Format(true, 80, "方式", "状态", this.D_Qty_ColumnName, "已验货数量", 40);
                        GridView1_Old2.SetRowCheck_Format(true, 80, "方式", "状态", this.D_Qty_ColumnName, "已验货数量", 40);

                        //////默认显示列
                        string ShowColumnString = "";
                        // ShowColumnList0 is tried first. If it is empty or missing,
                        // CustomPrintFiled is used with every '&' and ',' turned into '|'; for
                        // example "A&B,C" becomes "A|B|C". If both reads fail, an empty string is
                        // passed to SetDataGroidColumn.
                        try
                        {
                            ShowColumnString = this.D_SqlRow["ShowColumnList0"].ToString();
                        }
                        catch { }
                        //新版数据持久化
                        try
                        {
                            if (ShowColumnString == "")
                            { ShowColumnString = this.D_SqlRow["CustomPrintFiled"].ToString().Replace('&', '|').Replace(',', '|'); }
                        }
                        catch { }

                        // Price hiding is applied to all three grids.
                        GridView1.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;
                        GridView1_Old.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;
                        GridView1_Old2.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;

                        GridView1.SetDataGroidColumn(ShowColumnString);
                        GridView1_Old.SetDataGroidColumn(ShowColumnString);

                        GridView1_Old2.SetDataGroidColumn(ShowColumnString);
                        // Only the main grid reports changes to its column list.
                        GridView1.ChangedColumnList_Event += GridView1_ChangedColumnList_Event;

                        // These handlers are attached only when the grid has a list view.
                        // Long-click and click go to the same handlers the list-view branch uses.
                        if (GridView1.DataGrid_ListView != null)
                        {
                            GridView1.DataListView_ItemClick +=
                                delegate(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
                                {
                                };

                            GridView1.DataListView_ItemLongClick += Goods_ListView_LongItemClick;
                            GridView1.DataListView_ItemClick += Goods_ListView_ItemClick;

                        }

                        try
                        {
                            // GridView1_Old sends item clicks to the source handler.
                            // GridView1_Old2 gets no click handler.
                            GridView1_Old.DataListView_ItemClick += Goods_ListView_Source_ItemClick;
                        }
                        catch { }

                    }
                    else
                    {
                        // Three list views are created, all sharing Goods_ScrollView, each going
                        // into the same tab as its grid counterpart.
                        Goods_ListView = new User_ListView(this, Goods_ScrollView);
                        Goods_ListView_Source = new User_ListView(this, Goods_ScrollView);
                        Goods_ListView_Source2 = new User_ListView(this, Goods_ScrollView);

                        D_Content_Layout.AddView(Goods_ListView);
                        Goods_LinearLayout2.AddView(Goods_ListView_Source);
                        Goods_LinearLayout3.AddView(Goods_ListView_Source2);

                        Goods_ListView.LayoutParameters.Width = -1;
                        Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);

                        Goods_ListView_Source.LayoutParameters.Width = -1;
                        Goods_ListView_Source.LayoutParameters.Height = -1;

                        Goods_ListView_Source2.LayoutParameters.Width = -1;
                        Goods_ListView_Source2.LayoutParameters.Height = -1;

                        Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                        Goods_ListView_Source.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                        Goods_ListView_Source2.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                        // Unlike the grid branch, this reads CustomPrintFiled directly, and the
                        // result is shared by all three adapters. If that column is missing, the
                        // exception reaches the outer catch, and the rest of OnCreate is skipped
                        // with Init_Layout_State already set to 1.
                        GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList
                           (this, D_SqlRow["CustomPrintFiled"].ToString(), false);

                        // Each adapter is built on its own backing list: GoodsListView,
                        // GoodsListView_Source or GoodsListView_Source2. Update_UnCheckGridData
                        // clears both a backing list and its adapter's GoodsList.
                        NewAdapter = new GridViewAdapter(this, this.D_Qty_ColumnName, "已验货数量",
                            GoodsListView, GoodsShowCSS, false, false, false);
                        NewAdapter.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;

                        if (Is_O)
                        {
                            NewAdapter.SetImageColumn_Format(true, this.D_GoodsID_ColumnName, V_Width);
                        }

                        // The main adapter adds System_TextSize to its own label size. The two
                        // source adapters add System_TextSize to the main adapter's already-raised
                        // value. For example, if Lab_TextSize starts at 2 and System_TextSize is
                        // 3, NewAdapter ends at 5 and the other two end at 8.
                        NewAdapter.Lab_TextSize =
                        FentaRix.Global_Variables.CommonVariable.System_TextSize + NewAdapter.Lab_TextSize;

                        Goods_ListView.Adapter = NewAdapter;

                        NewAdapter_Source = new GridViewAdapter(this, this.D_Qty_ColumnName, "已验货数量",
                            GoodsListView_Source, GoodsShowCSS, false, false, false);
                        NewAdapter_Source.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;

                        NewAdapter_Source.Lab_TextSize =
                        FentaRix.Global_Variables.CommonVariable.System_TextSize + NewAdapter.Lab_TextSize;

                        Goods_ListView_Source.Adapter = NewAdapter_Source;

                        NewAdapter_Source2 = new GridViewAdapter(this, this.D_Qty_ColumnName, "已验货数量",
                            GoodsListView_Source2, GoodsShowCSS, false, false, false);
                        NewAdapter_Source2.IsNotShowPrice = Bill_Check_Activity.User_Privilege.IsNotShowPrice;

                        NewAdapter_Source2.Lab_TextSize =
                        FentaRix.Global_Variables.CommonVariable.System_TextSize + NewAdapter.Lab_TextSize;

                        Goods_ListView_Source2.Adapter = NewAdapter_Source2;

                        // Each adapter is also its list's scroll listener.
                        Goods_ListView.SetOnScrollListener(NewAdapter);
                        Goods_ListView_Source.SetOnScrollListener(NewAdapter_Source);
                        Goods_ListView_Source2.SetOnScrollListener(NewAdapter_Source2);

                        Goods_ListView.ItemLongClick += Goods_ListView_LongItemClick;
                        Goods_ListView.ItemClick += Goods_ListView_ItemClick;
                        try
                        {
                            Goods_ListView_Source.ItemClick += Goods_ListView_Source_ItemClick;
                        }
                        catch { }
                    }

                    // The group image button and D_TextView1 both trigger the same GroupClick2
                    // handler.
                    D_Btn_Group.Click += GroupClick2;
                    D_TextView1.Click += GroupClick2;

                    FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.BillCheck_frameLayout1),
                        -100);
                }

                #endregion

                #region 保存数据库备份
                try
                {
                    // This step reads the distinct RowNum values in the check table and filters
                    // them in memory for the device's row number. Rows from Data_1 are copied only
                    // when that number is absent. The second check queries the table again, so
                    // Data_2 is copied only when Data_1 supplied no rows for that number. Because
                    // this block sits outside the Init_Layout_State guard, it runs on every pass.
                    if (FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.DB_UserData,
                           "select RowNum from " + this.D_TableName_CE + " group by RowNum",
                        false, "", 60, false, true).Select("RowNum='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'").Length == 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DB_UserData,
                        "insert into " + this.D_TableName_CE + " select * from Data_1 where RowNum='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'",
                        false, 60, false, true);
                    }

                    if (FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.DB_UserData,
                          "select RowNum from " + this.D_TableName_CE + " group by RowNum",
                          false, "", 60, false, true).Select("RowNum='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'").Length == 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.DB_UserData,
                        "insert into " + this.D_TableName_CE + " select * from Data_2 where RowNum='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'",
                        false, 60, false, true);
                    }
                }
                catch { }
                #endregion

                // The image set during first layout is repeated here, so it also applies on later
                // passes.
                this.D_Btn_Group.SetImageResource(Resource.Drawable.Group2);

                // The right-hand menu is set up before the left-hand one.
                Right_Menu_Set();
                Left_Menu_Set();

                #region PDA客户端压缩数据库 备份

                // The backup runs only while this global flag is set. It comes last, after the
                // copy into the check table above.
                if (FentaRix.Global_Variables.CommonVariable.Temporary_Check_BackUp)
                {
                    Firm_BackUp_DataBase();
                }
                #endregion

            }
            catch
            {
            }
        }

        #region 更新未验货物列表
        /// <summary>
        /// 更新未验货物列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update_UnCheckGridData()
        {
            // Nothing happens unless the checkable-goods view is enabled. Any failure leaves that
            // view with its previous contents.
            try
            {
                if (this.IsShow_UnCheckGridData)
                {
                    // The filter is applied to a copy, so the DefaultView of D_DataTable_Source is
                    // left untouched.
                    System.Data.DataTable UnGoodsGridView_SqlDataTable = this.D_DataTable_Source.Copy();
                    // For a quantity column named Qty, the filter is "Qty<= 0.00". Rows with 0 or
                    // -1 are kept, and a row with 2 is dropped. ToTable then builds a new table
                    // holding only the kept rows.
                    UnGoodsGridView_SqlDataTable.DefaultView.RowFilter = "" + D_Qty_ColumnName + "<= 0.00";
                    DataTable new_UnGoodsGridView = UnGoodsGridView_SqlDataTable.DefaultView.ToTable();

                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        // In the grid branch, the filtered table is handed straight to the
                        // checkable-goods grid.
                        GridView1_Old2.Set_SourceDataTable(new_UnGoodsGridView, false, "",
                            0, 0, 0, "", "");
                    }
                    else
                    {
                        // In the list branch, both the backing list and the adapter's list are
                        // emptied first. The new rows are then added one by one, each unchecked,
                        // and NotifyDataSetChanged redraws the view once at the end.
                        this.GoodsListView_Source2.Clear();
                        this.NewAdapter_Source2.GoodsList.Clear();

                        for (int i = 0; i < new_UnGoodsGridView.Rows.Count; i++)
                        {
                            FentaRix.GridViewType type = new FentaRix.GridViewType();
                            type.SourceRow = new_UnGoodsGridView.Rows[i];
                            type.CheckedValue = false;
                            this.NewAdapter_Source2.AddItem(type);
                        }
                        this.NewAdapter_Source2.NotifyDataSetChanged();
                    }
                }
            }

            catch { }
        }
        #endregion

    }
    #endregion
}
