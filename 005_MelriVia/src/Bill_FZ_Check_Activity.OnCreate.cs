/*
 * Sets up the bill check screen. It loads the layout in portrait, binds controls and buttons,
 * reads the bill name from the launching Intent, and lets an optional IBill_FZ_Check_Activity
 * implementation on the activity hook into setup. While initState is 0 it reads a per-bill barcode
 * setting, checks server reachability on non-PDA devices, builds three tabs, loads the bill data
 * and creates two detail lists, either as multi-line grids or as list views with adapters. It then
 * adds two columns to the local SQLite detail table when a schema check finds no match, and sets
 * up the side menus. Most steps sit in try blocks with empty catches, so a failing step leaves its
 * fields unset and setup goes on.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using System;
using System.Data.SqlTypes;
using Mono.Data.Sqlite;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Android.Text.Method;
using Android.Views;
using XH_Bill;
using Android.Media;
using System.Net.Sockets;
using Android.Bluetooth;
using FentaRix;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The helper dialog is shown before base.OnCreate runs; keep this order when moving
            // the call.
            LoginDialogs.DialogHelper.ShowDialog(this); base.OnCreate(bundle);
            // Create your application here
            RequestWindowFeature(WindowFeatures.NoTitle);
            // RequestWindowFeature must come before SetContentView or Android throws. Because the
            // window has no title bar, Title is later copied into statusTextView.
            SetContentView(Resource.Layout.Bill_Show_Check);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            #region 取得控件
            try
            {
                // Marking the container as a check bill happens right after lookup, before any
                // bill data is loaded into it.
                billContainer = FindViewById<BillContainer>(Resource.Id.BillContainer);
                billContainer.IsCheckBill = true;
                FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add).Click += new EventHandler(Left_Menu_Add);
                statusTextView = FindViewById<TextView>(Resource.Id.BillCheck_Title_TextView);
                Bill_Btn_New = FindViewById<Button>(Resource.Id.BillCheck_Btn_New);
                Bill_Btn_Select = FindViewById<Button>(Resource.Id.BillCheck_Btn_Select);
                Bill_Btn_Save = FindViewById<Button>(Resource.Id.BillCheck_Btn_Save);
                barcodeButton = FindViewById<Button>(Resource.Id.BillCheck_BtnLeft);
                printButton = FindViewById<Button>(Resource.Id.BillCheck_BtnRight);


                // barcodeButton and printButton are wired to Left_Btn_Click and
                // Item_AddBill_Click; the other three buttons get their handlers only inside the
                // first-pass block below.
                barcodeButton.Click += new EventHandler(Left_Btn_Click);
                printButton.Click += new EventHandler(Item_AddBill_Click);

                detailLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);


                leftSetLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);


                // checkHandler stays null unless the activity implements the interface, which is
                // why every hook call below is guarded by a null check.
                if (this is IBill_FZ_Check_Activity) checkHandler = (IBill_FZ_Check_Activity)this;

            }
            catch { }
            #endregion

            #region 取得和UI无关的变量值
            try
            {
                // BillName is the key for the rest of setup: it builds the config key, the title
                // and the relation column lists, and it is passed to every hook and
                // User_ChangeClass call.
                BillName = Intent.GetStringExtra(GlobalResource.单据名称);
                if (!(checkHandler == null)) checkHandler.OnCreate_Before(this, BillName);
            }
            catch { }
            #endregion

            #region 显示该单据的图片信息
            try
            {
                // The hook can switch IsDCtrl_ShowImage through the ref argument; without a
                // handler the field keeps its current value.
                if (!(checkHandler == null))//是否显示图片列
                    checkHandler.IsShow_Detail_Image(this, BillName, ref IsDCtrl_ShowImage);
            }
            catch { }
            #endregion

            #region 初始化基础变量
            // Runs only while initState is 0; it is set to 1 after LoadBillData. The barcode rule
            // is read from the login settings under BillName plus a fixed suffix, and becomes true
            // only when the stored text is exactly "True". The default "" or any failure leaves it
            // false or unchanged.
            if (initState == 0)//第一次执行过这一步
            {
                //得到配置
                //得到配置
                //得到配置
                try { IsCurrent_BarCodeRule = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "Bill_FZ_Check_Activity_IsCurrent_BarCodeRule", "").ToString() == "True" ? true : false; }
                catch { }
            #endregion

                #region 设置PDA界面的标题
                // PDA devices skip the server check; only the non-PDA branch pings the SQL host.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    Title = "查看" + BillName + " - PDA";
                }
                else
                {
                    Title = "查看" + BillName + " - 电脑端";
                    // If the configured SQL IP and port do not answer, a non-cancelable dialog is
                    // shown and OnCreate returns at once. That skips the tabs, the event wiring,
                    // the lists, the column migration and the menu setup, so Check_Y is the only
                    // way out.
                    if (FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false) == false)
                    {
                        User_Dialog DM = new User_Dialog(this, Resource.Style.MyDialog);
                        DM.SetMessage("与服务端连接失败!\n请检查设置中的网络参数[IP和端口]\n是否正确,及PC端服务是否已开启");
                        DM.SetButton1("我知道了", new EventHandler(Check_Y));
                        DM.SetCancelable(false);
                        DM.Show(); return;
                    }
                }
                #endregion

                #region 设置当前的框架布局[包括单据头]
                statusTextView.Text = Title;
                tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
                tabhost.Setup();
                // Three tabs are added: header, detail and linked query. Their tags and content
                // ids must match the layout.
                tabhost.AddTab(tabhost.NewTabSpec("Content_M").SetIndicator("单头").SetContent(Resource.Id.BillCheck_Main_Layout));
                tabhost.AddTab(tabhost.NewTabSpec("Content_D").SetIndicator("明细").SetContent(Resource.Id.BillCheck_Content_LinearLayout_Tab_D));
                tabhost.AddTab(tabhost.NewTabSpec("Content_D_Old").SetIndicator("联查").SetContent(Resource.Id.Bill_Check_Tabs_LayOut3));
                #endregion

                // GetChildAt indexes 0 to 2 follow the AddTab order above, so adding or reordering
                // a tab means updating these six lines.
                tabhost.TabWidget.GetChildAt(0).FindViewById<TextView>(Android.Resource.Id.Title).TextSize = 18;
                tabhost.TabWidget.GetChildAt(1).FindViewById<TextView>(Android.Resource.Id.Title).TextSize = 18;
                tabhost.TabWidget.GetChildAt(2).FindViewById<TextView>(Android.Resource.Id.Title).TextSize = 18;

                tabhost.TabWidget.GetChildAt(0).FindViewById<TextView>(Android.Resource.Id.Title).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                tabhost.TabWidget.GetChildAt(1).FindViewById<TextView>(Android.Resource.Id.Title).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                tabhost.TabWidget.GetChildAt(2).FindViewById<TextView>(Android.Resource.Id.Title).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                Check_Barcode = FindViewById<CheckBox>(Resource.Id.BillCheck_D_CheckBox);
                //关联显示区域-Rel_CD表头显示区域
                columnFilterText = XH_Bill.User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);
                // columnFilterText gets the detail (D) relation column list and billCheckCode gets
                // the master (M) list, both looked up by BillName.
                billCheckCode = XH_Bill.User_ChangeClass.Check_Get_Relation_Column_List_M(BillName);

                #region 单据事件
                Bill_Btn_Select.Click += new EventHandler(OpenBillSelect);
                Bill_Btn_New.Click += new EventHandler(OnSourceBillClick);
                Bill_Btn_Save.Click += new EventHandler(OnSaveCheckClick);
                #endregion

                #region 取得框架数值
                Main_ScrollView = FindViewById<ScrollView>(Resource.Id.BillCheck_Content_scrollView1);
                EText_Barcode = FindViewById<EditText>(Resource.Id.BillCheck_D_BarCode);
                groupToggleButton = FindViewById<ImageButton>(Resource.Id.BillCheck_D_Btn);
                GoodsNumTextView = FindViewById<TextView>(Resource.Id.BillCheck_BillFrm_TxtNum);
                D_TextView1 = FindViewById<TextView>(Resource.Id.BillCheck_D_Text1);

                containerLayout = FindViewById<LinearLayout>(Resource.Id.BillCheck_Main_Layout);
                masterLayout = FindViewById<LinearLayout>(Resource.Id.BillCheck_M_Layout);
                detailContainer = FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut1);
                bottomLayout = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D);
                // This local layout hosts the second, linked list in both branches below.
                LinearLayout LLayout_D_Old = FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut3);

                //初始化单据变量
                LoadBillData();
                // Set only after LoadBillData. The list setup that follows reads D_SqlRow,
                // D_Qty_ColumnName and D_GoodsID_ColumnName.
                initState = 1;
                #endregion

                #region
                //控制当前单据的明细部分是否显示图片
                Boolean L_IsShowD_Image = false;
                // Defaults are no image column and width 120. Bill_SetShowImageGoodsColumn may
                // overwrite both through ref, and if it throws the defaults stay.
                Int32 L_Show_Width = 120;
                try { XH_Bill.User_ChangeClass.Bill_SetShowImageGoodsColumn(this, BillName, ref L_IsShowD_Image, ref L_Show_Width); }
                catch { }
                //创建列表
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    #region 明细表头显示区域初始化[DataView分表]
                    // Is_DataGridView picks between two list implementations. This branch builds
                    // two DataGridView_MultiLine grids; the else branch builds User_ListView plus
                    // GridViewAdapter. Both grids scroll with Main_ScrollView.
                    GridView1 = new DataGridView_MultiLine(this);
                    GridView1.ParentScroll = Main_ScrollView;//使列表能够主体滚动
                    bottomLayout.AddView(GridView1);
                    //归档数据区域
                    GridView1_Old = new DataGridView_MultiLine(this);
                    GridView1_Old.ParentScroll = Main_ScrollView;//使列表能够主体滚动
                    LLayout_D_Old.AddView(GridView1_Old);

                    // LayoutParameters are set after AddView, which supplies them. -1 is
                    // MATCH_PARENT: the current grid gets the height from GetAndroid_Height(450),
                    // while the linked grid fills its tab.
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                    GridView1.LayoutParameters.Width = -1;
                    GridView1_Old.LayoutParameters.Height = -1;
                    GridView1_Old.LayoutParameters.Width = -1;


                    //控制悬浮条的添加与消除
                    GridView1.IsShow_SumRow = XH_Bill.User_ChangeClass.Bill_DataGrid_IsSumRow(this, BillName, false);
                    // Both grids ask Bill_DataGrid_IsSumRow with the same arguments, so they
                    // always agree on showing the sum row.
                    GridView1_Old.IsShow_SumRow = XH_Bill.User_ChangeClass.Bill_DataGrid_IsSumRow(this, BillName, false);
                    //控制列表的高度和文本是否需要水平居中
                    GridView1.IsShow_RowSN = true;
                    // Only the current grid gets the image column; the linked grid never does,
                    // whatever L_IsShowD_Image is.
                    GridView1.DataRow_Height = 40;
                    GridView1.ChangeColumn_ReductionButton = false;
                    //判断需要显示图片的列
                    if (L_IsShowD_Image == true)
                    {
                        GridView1.SetImageColumn_Format(true, D_GoodsID_ColumnName, L_Show_Width);
                    }

                    GridView1_Old.IsShow_RowSN = true;
                    GridView1_Old.DataRow_Height = 40;
                    GridView1_Old.ChangeColumn_ReductionButton = false;

                    // Both grids get the same row-check format with the quantity column from
                    // D_Qty_ColumnName, so quantity handling matches across tabs.
                    GridView1.SetRowCheck_Format(true, 80, "No", "RowCheck", D_Qty_ColumnName, "指数", 40);
                    GridView1_Old.SetRowCheck_Format(true, 80, "No", "RowCheck", D_Qty_ColumnName, "指数", 40);

                    //得到这个单据的ShowColumnList 
                    String L_ShowColumn = "";
                    // ShowColumn is used first. If it is empty or missing, ShowColumn_S is used
                    // with '&' and ',' turned into '|', so "A,B&C" becomes "A|B|C". If both fail,
                    // the empty string is passed on.
                    try { L_ShowColumn = D_SqlRow["ShowColumn"].ToString(); }
                    catch { }
                    try { if (L_ShowColumn == "") L_ShowColumn = D_SqlRow["ShowColumn_S"].ToString().Replace('&', '|').Replace(',', '|'); }
                    catch { }
                    // Price hiding comes from the user's privilege and is applied to both grids
                    // before columns are set.
                    GridView1.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    GridView1_Old.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    GridView1.SetDataGroidColumn(L_ShowColumn);
                    GridView1_Old.SetDataGroidColumn(L_ShowColumn);

                    // SavePrice runs whenever the current grid reports a changed column list.
                    GridView1.ChangedColumnList_Event += new EventHandler(SavePrice);//监控点击小按钮事件
                    // Item click handlers are attached only when the grid exposes a ListView. The
                    // current grid gets long-click and click handlers, and the linked grid only
                    // HandleItemClick.
                    if (!(GridView1.DataGrid_ListView == null))
                    {
                        //每个列表行的单击事件(保持和Google一致)

                        GridView1.DataListView_ItemClick += delegate (object s, AdapterView.ItemClickEventArgs e) { };
                        GridView1.DataListView_ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick); //列表长按事件
                        GridView1.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);//每个列表行的单击事件(和Google不一样)
                        GridView1_Old.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(HandleItemClick);
                    }
                    #endregion
                }
                else
                {
                    #region 明细表头显示区域初始化[和设计一致]
                    // Both lists scroll together with Main_ScrollView, like the grid branch.
                    Goods_ListView = new User_ListView(this, Main_ScrollView); Goods_ListView_Source = new User_ListView(this, Main_ScrollView);

                    bottomLayout.AddView(Goods_ListView); LLayout_D_Old.AddView(Goods_ListView_Source);
                    
                    // Same sizing as the grid branch: the current list gets the
                    // GetAndroid_Height(450) height, the linked list fills its tab.
                    Goods_ListView.LayoutParameters.Width = -1; Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                    Goods_ListView_Source.LayoutParameters.Width = -1; Goods_ListView_Source.LayoutParameters.Height = -1;

                    Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    Goods_ListView_Source.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                    //得到这个单据的ShowColumnList      
                    GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, D_SqlRow["ShowColumn_S"].ToString(), false);                      

                    // Unlike the grid branch, this one reads only ShowColumn_S, outside any try,
                    // so a missing column throws out of OnCreate. Both adapters share GoodsShowCSS
                    // but bind to different data, GoodsListView and GoodsListView_Source.
                    NewAdapter = new GridViewAdapter(this, D_Qty_ColumnName, "指数", GoodsListView, GoodsShowCSS, false, false, false);
                    NewAdapter.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    //判断需要显示图片的列
                    if (L_IsShowD_Image == true) NewAdapter.SetImageColumn_Format(true, D_GoodsID_ColumnName, L_Show_Width);
                    // Label text size is raised by the global System_TextSize offset. The source
                    // adapter below gets the same offset but no image column.
                    NewAdapter.Lab_TextSize = NewAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    Goods_ListView.Adapter = NewAdapter;

                    NewAdapter_Source = new GridViewAdapter(this, D_Qty_ColumnName, "指数", GoodsListView_Source, GoodsShowCSS, false, false, false);
                    NewAdapter_Source.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                    NewAdapter_Source.Lab_TextSize = NewAdapter_Source.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    Goods_ListView_Source.Adapter = NewAdapter_Source;

                    // Each adapter is also its list's scroll listener.
                    Goods_ListView.SetOnScrollListener(NewAdapter);
                    Goods_ListView_Source.SetOnScrollListener(NewAdapter_Source);

                    // Same handler split as the grid branch: the current list gets long-click and
                    // click, the source list only HandleItemClick.
                    Goods_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick);//列表长按事件
                    Goods_ListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);
                    Goods_ListView_Source.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(HandleItemClick);
                    #endregion
                }
                #endregion

                #region 下一个
                // The toggle button and the detail label both call ToggleGroupLayout.
                groupToggleButton.Click += new EventHandler(ToggleGroupLayout);
                D_TextView1.Click += new EventHandler(ToggleGroupLayout);
                #endregion

                // Text sizes under the whole frame layout are reset once here, after every view
                // above has been added.
                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.BillCheck_frameLayout1),-100);
            }
            #region 创建视图
            try
            {
                // Reads sqlite_master for D_TableName_CE when its SQL contains F_QTY_BarCODE, then
                // filters the result on NAME equal to PDA_RowNum. When no row remains, it adds
                // F_QTY_BarCODE with PDA_RowNum as the default. Exceptions are swallowed, so a
                // failed ALTER leaves the table unchanged.
                if (FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Global, "select NAME from sqlite_master Where name='" + D_TableName_CE + "' and sql like '%F_QTY_BarCODE%' ", false, "", 60, false, true).Select("NAME='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'").Length == 0)
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Global, "ALTER TABLE \"main\".\"" + D_TableName_CE + "\" ADD COLUMN \"F_QTY_BarCODE\" float DEFAULT(" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + ")", false, 60, false, true);

                // Same check and ALTER pattern for Goods_Current_Price.
                if (FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Global, "select NAME from sqlite_master Where name='" + D_TableName_CE + "' and sql like '%Goods_Current_Price%' ", false, "", 60, false, true).Select("NAME='" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + "'").Length == 0)
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Global, "ALTER TABLE \"main\".\"" + D_TableName_CE + "\" ADD COLUMN \"Goods_Current_Price\" FLOAT DEFAULT(" + FentaRix.Global_Variables.CommonVariable.PDA_RowNum + ")", false, 60, false, true);
            }
            catch { }
            #endregion

            #region 设置界面不透明
            try
            {

                // Sets the toggle's starting image before the menus are built.
                groupToggleButton.SetImageResource(Resource.Drawable.Group2);
                //设置左侧当前单据挂单菜单
                Right_Menu_Set();
                // Both side menus are built after the lists exist; any exception here is swallowed
                // with the rest of this block.
                Left_Menu_Set();
                // The pending prompt appears only when the global Temporary_Check_BackUp flag is
                // true, after both menus are set.
                if (FentaRix.Global_Variables.CommonVariable.Temporary_Check_BackUp == true) ShowPendingPrompt();
            }
            catch { }
            #endregion            
        }
    }
}
