/*
 * Builds the bill-management screen, a portrait activity with no title bar, holding a side menu, a
 * title bar with new/select/save buttons, three tabs, two multi-line grids and barcode controls.
 * OnCreate first binds the title bar and side menu, takes the activity itself as IBill2_Activity
 * when it implements that interface, and reads BillName from the intent. It then lets the
 * interface hook rewrite the tab captions. On the first load it reads a per-bill save setting, and
 * on non-PDA devices it stops with an error dialog if the SQL server cannot be reached. Otherwise
 * it builds the tabs and grids, wires their events, fills both menus and may open a new bill.
 * Last, it checks the local SQLite bill table for leftover temporary rows and offers a recovery
 * dialog.
 */
using System;
using System.Linq;
using System.Data;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Database.Sqlite;
using Android.Views;
using Android.Graphics;
using Android.Net;
using Android.Net.Wifi;
using Android.Media;
using Android.Provider;

using FentaRix;
using static FentaRix.Struct_Class;

using Global_Variables = FentaRix.Global_Variables;
using Button = Android.Widget.Button;
using EditText = Android.Widget.EditText;
using Keys = Android.Views.Keys;
using View = Android.Views.View;

namespace XH_Bill
{
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]	//定义标识，显示为当前程序名称
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Set only when this activity implements IBill2_Activity; otherwise it stays null, and
        /// each hook call in OnCreate is skipped by a null check, including the before-create hook
        /// and the open-new-bill step.
        /// </summary>
        IBill2_Activity Edit_Bill2;

        /// <summary>
        /// GridView1 is placed in LinearLayout_D and GridView2 in LinearLayout_D2; both use scroll1
        /// as their parent scroll and get the same column spec.
        /// </summary>
        protected DataGridView_MultiLine GridView1;
        protected DataGridView_MultiLine GridView2;

        /// <summary>
        /// Is_CheckSave is true only when the stored login setting "&lt;BillName&gt;_IsCheckSave"
        /// equals "1".
        /// </summary>
        private bool Is_PlayTipTone, Is_CheckSave;

        /// <summary>
        /// Starts at 0 for each new instance and is set to 1 once the first-load block has passed
        /// backSys; OnCreate only builds the page while it is still 0.
        /// </summary>
        private int Is_OnLoad = 0;
        protected BarCodeMessage BarCodeReturnValue;    //条码变量
        protected User_ProgressBarDialog UShowDialog;   //进度提示

        protected bool IsCheck_IsPDA = false;

        #region 数据初始化

        //单据连接
        protected DataRow M_SqlRow, D_SqlRow, CS_SqlRow, SN_SqlRow;//单据 SQL 记录
        protected DataRow[] M_CtrlRows, D_CtrlRows;                                 //控件 SQL 记录集
        protected CtrlMessage Ctrl_Bill_Settlement, Ctrl_Bill_BillType, Ctrl_Bill_Invoice, Ctrl_Bill_Currency, Ctrl_Bill_GetPayMoney, Ctrl_Bill_GetPayAccount;
        protected CtrlMessage Ctrl_Bill_SaleWay, Ctrl_Bill_DiscountSub, Ctrl_Bill_Verification, Ctrl_Bill_FavMenoy, Ctrl_Bill_Subject, Ctrl_Android_Remark;
        protected CtrlMessage Ctrl_Bill_PD_Number, Ctrl_Bill_Number, Ctrl_Bill_DateTime, Ctrl_Bill_Client, Ctrl_Bill_Supplier, Ctrl_Bill_Stock, Ctrl_Bill_InOutStock,
            Ctrl_Bill_VIPCard, Ctrl_Bill_Dept, Ctrl_Bill_Emp, Ctrl_Bill_Creater, Ctrl_Bill_Discount, Ctrl_Bill_PricePlan;
        protected CtrlMessage Ctrl_Bill_Obj1, Ctrl_Bill_Obj2, Ctrl_Bill_Obj3, Ctrl_Bill_Obj4, Ctrl_Bill_Obj5, Ctrl_Bill_Obj6, Ctrl_Bill_Obj7, Ctrl_Bill_Obj8, Ctrl_Bill_Obj9, Ctrl_Bill_Obj10;
        //明细连接
        protected CtrlMessage Ctrl_D_AllocationPrice, Ctrl_D_OriginalPrice, Ctrl_D_CostPrice, Ctrl_D_DiscountPrice;
        protected CtrlMessage Ctrl_D_LargeUnit, Ctrl_D_LargeQty, Ctrl_D_MediumUnit, Ctrl_D_MediumQty, Ctrl_D_GiftQty;
        protected CtrlMessage Ctrl_D_TaxPrice, Ctrl_D_BarCode, Ctrl_D_GoodsName, Ctrl_D_UnitName, Ctrl_D_UnitRate, Ctrl_D_Price, Ctrl_D_GoodsNumber, Ctrl_D_BatchNo;
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate, Ctrl_D_BatchNo_ValidDate, Ctrl_D_StockNumber, Ctrl_D_Discount, Ctrl_D_IsGift, Ctrl_D_Tax, Ctrl_D_Stock,
                            Ctrl_D_Stock_Position, Ctrl_D_OutInStock, Ctrl_D_OutInStock_Position, Ctrl_D_Color, Ctrl_D_Size, Ctrl_D_Auxiliary;
        protected CtrlMessage Ctrl_D_Obj1, Ctrl_D_Obj2, Ctrl_D_Obj3, Ctrl_D_Obj4, Ctrl_D_Obj5;

        private bool IsLock_Index_LineCount, IsReadOnly_LineCount;

        //数据
        protected DataRow SelectRow = null;                     //选中记录

        #endregion

        #region 控件初始化
        /// <summary>
        /// 控件定位
        /// </summary>
        ImageButton btnBarcode;
        LinearLayout layout_LayOut, layout_1, layout_2;
        protected TabHost tabhost;
        ScrollView scroll1;

        protected EditText EText_Barcode;
        protected CheckBox Check_Barcode;
        TextView txt_Barcode;
        private bool IsCheckBarcode;

        protected Button Bill_Btn_New, Bill_Btn_Select, Bill_Btn_Save;
        TextView Title_TextView;
        Button BtnLeft, BtnRight;

        BillContainer Bill_Container;
        LinearLayout Left_Menu_Layout, Right_Menu_Layout;
        LinearLayout LinearLayout_D, LinearLayout_D2, Main_Layout, LinearLayout_Tab_D, LinearLayout_Tab_D2;                      //明细展示及底部展示
        public bool IsChangeGoodsRowIng = false;

        Button BtnLeft_Print;
        TextView BtnLeft_TVPrint;

        protected bool Select_IsSelectBarCode;

        Button BtnLeftCarema, BtnLeft_Account, Title_Menu_Left_Photo;
        public WifiManager.WifiLock mWifiLock;          //屏幕不休眠 及 WIFI不休眠
        public PowerManager.WakeLock mWakeLock;
        public bool Is_FastBarcode;                     //快速扫描模式

        public ListView List_Barcode, List_Error;

        #endregion

        #region 页面创建方法
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before content is set, so this must
            // come before SetContentView.
            this.RequestWindowFeature(WindowFeatures.NoTitle);                 //隐藏标题栏
            SetContentView(FentaRix.Resource.Layout.Bill_Show_Assemble);

            this.RequestedOrientation = ScreenOrientation.Portrait;
            // Any exception while binding these views is swallowed, so a failed lookup leaves its
            // field null and only shows up when that field is first used.
            try
            {
                #region //侧滑菜单
                Bill_Container = FindViewById<BillContainer>(Resource.Id.BillContainer);
                Bill_Container.IsCheckBill = true;
                this.FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add).Click += Left_Menu_Add;
                #endregion

                #region //设置标题栏
                Title_TextView = FindViewById<TextView>(Resource.Id.BillCheck_Title_TextView);

                BtnLeft = FindViewById<Button>(Resource.Id.BillCheck_BtnLeft);
                BtnRight = FindViewById<Button>(Resource.Id.BillCheck_BtnRight);
                BtnLeft.Click += BillCheck_BtnLeft_Onclick;
                BtnRight.Click += BillCheck_BtnRight_Onclick;

                Right_Menu_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);
                Left_Menu_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);

                Bill_Btn_New = FindViewById<Button>(Resource.Id.BillCheck_Btn_New);
                Bill_Btn_Select = FindViewById<Button>(Resource.Id.BillCheck_Btn_Select);
                Bill_Btn_Save = FindViewById<Button>(Resource.Id.BillCheck_Btn_Save);

                Bill_Btn_New.Text = "整单录入";
                #endregion

                #region //业务接口
                if (this is IBill2_Activity)
                    Edit_Bill2 = (IBill2_Activity)this;
                #endregion
            }
            catch { }

            #region  //接口调用 -- 创建时
            try
            {
                // BillName comes from the launching intent's "BillName" extra and is null when the
                // extra is absent; the settings key, the title and the column lists below all use
                // it.
                BillName = this.Intent.GetStringExtra("BillName");

                if (Edit_Bill2 != null)
                {
                    // The hook receives the tab captions by ref, and it runs before the tabs are
                    // created so that any captions it sets appear on tabs two and three.
                    Edit_Bill2.OnCreate_Before(this, BillName, ref Tab_Two_Text, ref Tab_Three_Text);
                }
            }
            catch { }
            #endregion

            if (Is_OnLoad == 0)                         //第一次加载为0
            {
                try
                {
                    // The setting is read with a default of "", and a null result becomes "0"; for
                    // example, a stored "1" gives true, while "", "0" or any other text gives
                    // false.
                    Is_CheckSave = (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "_IsCheckSave", "") ?? "0").ToString() == "1" ? true : false;
                }
                catch { }
                #region //PDA版
                // PDA mode only changes the title text; the other mode must reach the SQL server
                // before the page is built.
                if (Global_Variables.CommonVariable.System_IsPDA)
                {
                    Title = BillName + "  (PDA版)";
                }
                #endregion
                #region //电脑版
                else
                {
                    Title = BillName + "  (电脑版)";
                    // When the ping to the configured SQL IP and port fails, a non-cancelable
                    // dialog is shown with one button bound to Dialog_Error_Ok. The return then
                    // leaves Is_OnLoad at 0 and skips all tab, grid and menu setup.
                    if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, false))
                    {
                        User_Dialog Dialog_Error = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                        Dialog_Error.SetMessage("Mssql服务器无法连接");
                        Dialog_Error.SetButton1("确认", Dialog_Error_Ok);
                        Dialog_Error.SetCancelable(false);
                        Dialog_Error.Show();
                        return;
                    }
                }
                #endregion
                // Title has been set by whichever branch ran, and the custom title bar shows it
                // because the system title bar is hidden.
                Title_TextView.Text = Title;

                #region  //页面初始化
                //布局初始化
                Main_Layout = FindViewById<LinearLayout>(Resource.Id.BillCheck_Main_Layout);
                LinearLayout_Tab_D = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_Tab_D);//货品
                LinearLayout_Tab_D2 = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_Tab_D2);//票号

                //导航栏
                tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
                // A TabHost found by id must have Setup called before any AddTab.
                tabhost.Setup();
                // Tabs are added in the order bill, goods, ticket numbers, so child indexes 0 to 2
                // in the styling lines below map to them in that order.
                TabHost.TabSpec tab_One = tabhost.NewTabSpec("one").SetIndicator("单据").SetContent(Resource.Id.BillCheck_Main_Layout);
                tabhost.AddTab(tab_One);
                TabHost.TabSpec tab_Two = tabhost.NewTabSpec("Two").SetIndicator(Tab_Two_Text).SetContent(Resource.Id.BillCheck_Content_LinearLayout_Tab_D);
                tabhost.AddTab(tab_Two);
                TabHost.TabSpec tab_Three = tabhost.NewTabSpec("Three").SetIndicator(Tab_Three_Text).SetContent(Resource.Id.BillCheck_Content_LinearLayout_Tab_D2);
                tabhost.AddTab(tab_Three);
                ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabhost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabhost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                Relation_Column_List = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);

                Check_Barcode = this.FindViewById<CheckBox>(FentaRix.Resource.Id.BillCheck_D_CheckBox);

                Relation_Column_List = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);
                // The detail (D) and header (M) relation column lists are both keyed by BillName.
                Relation_Column_List_M = User_ChangeClass.Check_Get_Relation_Column_List_M(BillName);//表头

                Check_Barcode.Click += Check_Barcode_Click;
                Bill_Btn_Select.Click += Bill_Btn_Select_Click;
                Bill_Btn_New.Click += Bill_Btn_New_Click;
                // The save button is wired to BaseLinkCheck_Click.
                Bill_Btn_Save.Click += BaseLinkCheck_Click;

                EText_Barcode = FindViewById<EditText>(Resource.Id.BillCheck_D_BarCode);
                btnBarcode = FindViewById<ImageButton>(Resource.Id.BillCheck_D_Btn);
                txt_Barcode = FindViewById<TextView>(Resource.Id.BillCheck_D_Text1);
                TextView TxtDiscount = this.FindViewById<TextView>(Resource.Id.textView1);

                layout_LayOut = FindViewById<LinearLayout>(Resource.Id.BillCheck_Main_Layout);
                layout_1 = FindViewById<LinearLayout>(Resource.Id.BillCheck_M_Layout);
                layout_2 = FindViewById<LinearLayout>(Resource.Id.Bill_Check_Tabs_LayOut1);
                LinearLayout_D = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D);
                LinearLayout_D2 = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D2);
                scroll1 = FindViewById<ScrollView>(Resource.Id.BillCheck_Content_scrollView1);

                // Both the scan image button and its text label run Group1, so either one starts
                // the same barcode action.
                btnBarcode.Click += Group1;
                txt_Barcode.Click += Group1;

                tabhost.TabChanged += TabChange;
                //字体调整
                Global_Variables.FunctionSet.ReSetView_TextSize(this.FindViewById<FrameLayout>(FentaRix.Resource.Id.Bill_M_frameLayout1), -100);

                //判断系统是否启动系统参数
                backSys();
                // Marks the first load as done; it is set before the grids are built, so a failure
                // further down does not return it to 0.
                Is_OnLoad = 1;

                #region //表格初始化 首先要Add 再进行处理

                // Each grid is added to its parent before it is sized, because AddView without
                // parameters assigns the default LayoutParameters that the height and width lines
                // below write into.
                GridView1 = new DataGridView_MultiLine(this);
                GridView1.ParentScroll = scroll1;
                this.LinearLayout_D.AddView(GridView1);

                GridView2 = new DataGridView_MultiLine(this);
                GridView2.ParentScroll = scroll1;
                this.LinearLayout_D2.AddView(GridView2);

                // Height is 450 scaled by GetAndroid_Height, and a width of -1 is MatchParent, so
                // both grids fill the width of their containers.
                GridView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(450);
                GridView1.LayoutParameters.Width = -1;
                GridView2.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(450);
                GridView2.LayoutParameters.Width = -1;

                GridView1.IsShow_SumRow = true;
                GridView2.IsShow_SumRow = true;

                GridView1.IsShow_RowSN = true;                      //行号
                GridView1.DataRow_Height = 40;
                GridView1.ChangeColumn_ReductionButton = false;
                GridView2.IsShow_RowSN = true;                      //行号
                GridView2.DataRow_Height = 40;
                GridView2.ChangeColumn_ReductionButton = false;

                //设置数据项
                string str_Do = ""; try { str_Do = D_SqlRow["ExtensionDisplay_NoneUserTable"].ToString(); } catch { } try { if (str_Do == "") { str_Do = D_SqlRow["DisplayName"].ToString().Replace('&', '|').Replace(',', '|'); } } catch { }

                GridView1.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                GridView2.IsNotShowPrice = User_Privilege.IsNotShowPrice;
                // The column spec comes from D_SqlRow's ExtensionDisplay_NoneUserTable. When that
                // is empty it falls back to DisplayName with '&' and ',' replaced by '|', so
                // "A&B,C" becomes "A|B|C". A failed read leaves it empty.
                GridView1.SetDataGroidColumn(str_Do);
                GridView2.SetDataGroidColumn(str_Do);

                //事件设置  刷新  行事件
                GridView1.ChangedColumnList_Event += GridView1_Columns_Changged;
                // Row events are attached only when the grid has a list view. A click on GridView1
                // runs GridView1_ItemClick and then Goods_ListView_ItemClick, in the order they
                // were subscribed.
                if (GridView1.DataGrid_ListView != null)
                {
                    GridView1.DataListView_ItemClick += GridView1_ItemClick;
                    GridView1.DataListView_ItemLongClick += Goods_ListView_LongItemClick;
                    GridView1.DataListView_ItemClick += Goods_ListView_ItemClick;
                }

                // GridView2 gets its own click and long-click handlers and no goods item-click
                // handler.
                if (GridView2.DataGrid_ListView != null)
                {
                    GridView2.DataListView_ItemClick += GridView2_ItemClick;
                    GridView2.DataListView_ItemLongClick += Goods_ListView2_LongItemClick;
                }
                #endregion

                #region // 数据初始化    条码 扫描按钮
                try
                {
                    btnBarcode.SetImageResource(Resource.Drawable.Group2);

                    // Both side menus are filled before a new bill may be opened below.
                    Right_Menu_Set();
                    Left_Menu_Set();

                    //最后操作 - 打开新单据
                    if (Edit_Bill2 != null)
                    {
                        // The interface decides per BillName whether the screen opens directly on
                        // a new bill.
                        if (Edit_Bill2.OpenBill_IsNew(BillName))
                        {
                            Enter_NewOrderBill();
                        }
                    }
                }
                catch { }
                #endregion

                #region //临时单据恢复
                try
                {
                    // The new-bill backup counts rows in the local bill table with IsModify=0 and
                    // TranType=36. Any count above zero shows a non-cancelable dialog whose 恢复 and
                    // 取消 buttons call the recovery handlers. The return means the changed-bill
                    // check below is not run, so only one recovery dialog appears.
                    if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                    {
                        object Get_Obj_Count = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Android_User_Bill, "select COUNT(1) from [" + D_TableName_CE + "] where IsModify=0 and TranType=36", false, 60, false, true);
                        // The scalar result is checked for null before Convert.ToInt32, so a
                        // failed query shows no dialog.
                        if (Get_Obj_Count != null && System.Convert.ToInt32(Get_Obj_Count) > 0)
                        {
                            User_Dialog Dialog_Open = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                            Dialog_Open.SetTitle(BillName);
                            Dialog_Open.SetMessage("新建单据异常退出，是否恢复");
                            Dialog_Open.SetButton2("取消", Dialog_Open_Recovery_Cancel);
                            Dialog_Open.SetButton1("恢复", Dialog_Open_Recovery_Set);
                            Dialog_Open.SetCancelable(false);
                            Dialog_Open.Show();
                            return;
                        }
                    }

                    // The changed-bill backup looks for IsModify=1 rows of the same type that
                    // belong to this device. The owner id is -9 in PDA mode and the device's SQL
                    // id otherwise. Any match offers recovery through the change handlers.
                    if (Global_Variables.CommonVariable.Temporary_Change_BackUp)
                    {
                        object Get_Obj_Count = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Android_User_Bill, "select COUNT(1) from [" + D_TableName_CE + "] where IsModify=1 and TranType=36 and f_EmpID=" + (Global_Variables.CommonVariable.System_IsPDA ? "-9" : Global_Variables.Struct_Devices_Message.Devices_SqlID) ?? "", false, 60, false, true);
                        if (Get_Obj_Count != null && System.Convert.ToInt32(Get_Obj_Count) > 0)
                        {
                            User_Dialog Dialog_Open = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                            Dialog_Open.SetTitle(BillName);
                            Dialog_Open.SetMessage("打开单据异常退出，是否恢复");
                            Dialog_Open.SetButton2("取消", Dialog_Open_Change_Cancel);
                            Dialog_Open.SetButton1("恢复", Dialog_Open_Change_Set);
                            Dialog_Open.SetCancelable(false);
                            Dialog_Open.Show();
                        }
                    }

                }
                catch (Exception err) { Global_Variables.FunctionSet.MessgeError(this, err, "", "Bill_Onkey", BillName ?? "", true); }
                #endregion
                #endregion
            }
        }

        #endregion


    }
}
