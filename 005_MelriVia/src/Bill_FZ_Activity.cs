/*
 * Sets up an Android activity that shows a bill (单据). OnCreate inflates the Bill_Show layout,
 * wires the header buttons and side-menu toggles, and reads the bill name from the launching
 * intent. It lets an optional IBill_FZ_Activity extension, which is the activity itself when a
 * subclass implements that interface, adjust flags before anything is built. After LoadBillData
 * has run, the detail rows are shown either in a DataGridView_MultiLine or in a User_ListView with
 * a GridViewAdapter, chosen by a global switch, with columns taken from D_SqlRow. Many steps sit
 * in their own empty catch blocks, so a failing step is skipped silently and setup continues.
 * Finally the temporary SQLite table is checked for unsaved rows, and the user is asked whether to
 * continue with them.
 */
using System;
using System.Data;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    #region Bill_FZ_Activity
     [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
    public partial class Bill_FZ_Activity : Activity
    {
        #region 变量属性
        #region 受保护的对象
        /// <summary>
        /// 单据字段是不是都没有打钩
        /// </summary>
        protected bool IsUnCheck_Top = false;
        /// <summary>
        /// 单据回调函数
        /// </summary>
        private IBill_FZ_Activity billExtension;
        /// <summary>
        /// 商品GridView
        /// </summary>
        protected DataGridView_MultiLine GridView1;
        private bool UseCodeFilter = false;
        /// <summary>
        /// Set in OnCreate to true only when the login setting stored under BillName plus
        /// GlobalResource.显示单据 equals GlobalResource.是; if the read throws, it keeps its false
        /// default.
        /// </summary>
        private bool BarCodeRuleEnabled = false;
        /// <summary>
        /// 对象信息
        /// </summary>
        protected BarCodeMessage BarCodeReturnValue = new BarCodeMessage();
        /// <summary>
        /// 进度浮出框
        /// </summary>
        protected User_ProgressBarDialog UShowDialog;
        /// <summary>
        /// 是否PDA使用
        /// </summary>
        protected bool IsCheck_IsPDA = false;
        /// <summary>
        /// 报表是否已Create.
        /// </summary>
        private int initializeStage = 0;
        /// <summary>
        /// 主表数据行
        /// </summary>
        protected DataRow M_SqlRow = null;
        /// <summary>
        /// 从表数据行
        /// </summary>
        protected DataRow D_SqlRow = null;
        /// <summary>
        /// 从表部分设置数据行
        /// </summary>
        protected DataRow CS_SqlRow = null;
        /// <summary>
        /// 从表序列号数据行
        /// </summary>
        protected DataRow SN_SqlRow = null;
        /// <summary>
        /// 主表控制行
        /// </summary>
        protected DataRow[] M_CtrlRows = null;
        /// <summary>
        /// 从表控制行
        /// </summary>
        protected DataRow[] D_CtrlRows = null;
        /// <summary>
        /// 结算方式控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Settlement = new CtrlMessage("");
        /// <summary>
        /// 单据类型控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_BillType = new CtrlMessage("");
        /// <summary>
        /// 发票类型控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Invoice = new CtrlMessage("");
        /// <summary>
        /// 币种控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Currency = new CtrlMessage("");
        /// <summary>
        /// 付款金额控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_GetPayMoney = new CtrlMessage("");
        /// <summary>
        /// 付款账户控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_GetPayAccount = new CtrlMessage("");
        /// <summary>
        /// 销售方式控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_SaleWay = new CtrlMessage("");
        /// <summary>
        /// 仓库调出调入分离控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_DiscountSub = new CtrlMessage("");
        /// <summary>
        /// 核销方式控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Verification = new CtrlMessage("");
        /// <summary>
        /// 优惠金额控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_FavMenoy = new CtrlMessage("");
        /// <summary>
        /// 报表科目控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Subject = new CtrlMessage("");
        /// <summary>
        /// 备注控制
        /// </summary>
        protected CtrlMessage Ctrl_Android_Remark = new CtrlMessage("");
        /// <summary>
        /// 领料单号控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_PD_Number = new CtrlMessage("");
        /// <summary>
        /// 编号控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Number = new CtrlMessage("");
        /// <summary>
        /// 日期控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_DateTime = new CtrlMessage("");
        /// <summary>
        /// 往来单位控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Client = new CtrlMessage("");        
        /// <summary>
        /// 供应商控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Supplier = new CtrlMessage("");
        /// <summary>
        /// 仓库调出控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Stock = new CtrlMessage("");
        /// <summary>
        /// 仓库调入控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_InOutStock = new CtrlMessage("");        
        /// <summary>
        /// 单位控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_VIPCard = new CtrlMessage("");
        /// <summary>
        /// 部门控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Dept = new CtrlMessage("");
        /// <summary>
        /// 人员控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Emp = new CtrlMessage("");
        /// <summary>
        /// 制单人控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Creater = new CtrlMessage("");
        /// <summary>
        /// 折扣控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Discount = new CtrlMessage("");
        /// <summary>
        /// 价格批次控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_PricePlan = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象1控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj1 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象2控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj2 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象3控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj3 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象4控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj4 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象5控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj5 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象6控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj6 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象7控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj7 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象8控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj8 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象9控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj9 = new CtrlMessage("");
        /// <summary>
        /// 单据自定义对象10控制
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj10 = new CtrlMessage("");
        /// <summary>
        /// 批发价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_AllocationPrice = new CtrlMessage("");
        /// <summary>
        /// 零售价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_OriginalPrice = new CtrlMessage("");
        /// <summary>
        /// 最新成本价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_CostPrice = new CtrlMessage("");
        /// <summary>
        /// 单位成本价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_DiscountPrice = new CtrlMessage("");
        /// <summary>
        /// 商品小单位控制
        /// </summary>
        protected CtrlMessage Ctrl_D_LargeUnit = new CtrlMessage("");
        /// <summary>
        /// 商品小单位数量控制
        /// </summary>
        protected CtrlMessage Ctrl_D_LargeQty = new CtrlMessage("");
        /// <summary>
        /// 商品大单位控制
        /// </summary>
        protected CtrlMessage Ctrl_D_MediumUnit = new CtrlMessage("");
        /// <summary>
        /// 商品大单位数量控制
        /// </summary>
        protected CtrlMessage Ctrl_D_MediumQty = new CtrlMessage("");
        /// <summary>
        /// 商品赠送数量控制
        /// </summary>
        protected CtrlMessage Ctrl_D_GiftQty = new CtrlMessage("");
        /// <summary>
        /// 不含税价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_TaxPrice = new CtrlMessage("");
        /// <summary>
        /// 条码控制
        /// </summary>
        protected CtrlMessage Ctrl_D_BarCode = new CtrlMessage("");
        /// <summary>
        /// 商品名称控制
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsName = new CtrlMessage("");
        /// <summary>
        /// 商品单位控制
        /// </summary>
        protected CtrlMessage Ctrl_D_UnitName = new CtrlMessage("");
        /// <summary>
        /// 商品单位比例控制
        /// </summary>
        protected CtrlMessage Ctrl_D_UnitRate = new CtrlMessage("");
        /// <summary>
        /// 商品单价格控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Price = new CtrlMessage("");
        /// <summary>
        /// 商品数量
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsNumber = new CtrlMessage("");
        /// <summary>
        /// 商品批次编号控制
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo = new CtrlMessage("");
        /// <summary>
        /// 商品批次生产日期控制
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate = new CtrlMessage("");
        /// <summary>
        /// 商品批次失效日期控制
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate = new CtrlMessage("");
        /// <summary>
        /// 商品库存数量控制
        /// </summary>
        protected CtrlMessage Ctrl_D_StockNumber = new CtrlMessage("");
        /// <summary>
        /// 商品折扣控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Discount = new CtrlMessage("");
        /// <summary>
        /// 商品是否赠送控制
        /// </summary>
        protected CtrlMessage Ctrl_D_IsGift = new CtrlMessage("");
        /// <summary>
        /// 商品税率控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Tax = new CtrlMessage("");
        /// <summary>
        /// 调出仓库控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Stock = new CtrlMessage("");
        /// <summary>
        /// 调出仓库库位控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Stock_Position = new CtrlMessage("");
        /// <summary>
        /// 调入仓库控制
        /// </summary>
        protected CtrlMessage Ctrl_D_OutInStock = new CtrlMessage("");
        /// <summary>
        /// 调入仓库库位控制
        /// </summary>
        protected CtrlMessage Ctrl_D_OutInStock_Position = new CtrlMessage("");
        /// <summary>
        /// 商品颜色控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Color = new CtrlMessage("");
        /// <summary>
        /// 商品尺码控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Size = new CtrlMessage("");
        /// <summary>
        /// 商品辅助属性控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Auxiliary = new CtrlMessage("");
        /// <summary>
        /// 商品自定义对象1控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj1 = new CtrlMessage("");
        /// <summary>
        /// 商品自定义对象2控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj2 = new CtrlMessage("");
        /// <summary>
        /// 商品自定义对象3控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj3 = new CtrlMessage("");
        /// <summary>
        /// 商品自定义对象4控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj4 = new CtrlMessage("");
        /// <summary>
        /// 商品自定义对象5控制
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj5 = new CtrlMessage("");        
        #endregion        
        #region 受保护的变量
        /// <summary>
        /// 从表选择行
        /// </summary>
        protected DataRow SelectRow = null;
        private bool MasterEnabled = false;
        private bool DetailEnabled = false;
        #endregion
        #region 私有变量
        /// <summary>
        /// 显示菜单按钮
        /// </summary>
        private ImageButton GroupToggleImage;
        /// <summary>
        /// 条码视图
        /// </summary>
        private LinearLayout detailLayout;
        /// <summary>
        /// 描述视图
        /// </summary>
        private LinearLayout mainLayout;
        /// <summary>
        /// Receives the detail widget built in OnCreate, either GridView1 or Goods_ListView, as its
        /// child view.
        /// </summary>
        private LinearLayout detailContentLayout;
        /// <summary>
        /// 单据信息视图
        /// </summary>
        private LinearLayout masterLayout;
        /// <summary>
        /// Barcode EText
        /// </summary>
        protected EditText EText_Barcode;
        /// <summary>
        /// 快速扫描CheckBox
        /// </summary>
        protected CheckBox Check_Barcode;
        /// <summary>
        /// 单据数
        /// </summary>
        public TextView GoodsNumTextView;
        /// <summary>
        /// Tapping this title does the same as tapping GroupToggleImage, because both clicks are
        /// routed to GroupClick2.
        /// </summary>
        private TextView detailTitleText;
        /// <summary>
        /// 商品适配器
        /// </summary>
        protected GridViewAdapter NewAdapter;
        /// <summary>
        /// 商品ListView
        /// </summary>
        protected ListView Goods_ListView;
        private bool IsReadOnlyMode = false;
        /// <summary>
        /// New Bill
        /// </summary>
        protected Button Bill_Btn_New;//新建单据
        /// <summary>
        /// Select Bill
        /// </summary>
        protected Button Bill_Btn_Select;//查询单据
        /// <summary>
        /// Save Bill
        /// </summary>
        protected Button Bill_Btn_Save;//保存单据
        /// <summary>
        /// Title
        /// </summary>
        private TextView contentTitleText;
        /// <summary>
        /// Wired in OnCreate to ToggleLeftMenu; rightContentButton is wired the same way to
        /// ToggleRightMenu.
        /// </summary>
        private Button leftContentButton;
        private Button rightContentButton;
        /// <summary>
        /// 主单视图
        /// </summary>
        private LinearLayout ContentLayout;
        /// <summary>
        /// 从单视图
        /// </summary>
        private LinearLayout detailTabLayout;
        /// <summary>
        /// 右菜单视图
        /// </summary>
        private LinearLayout menuContainer;
        /// <summary>
        /// 左菜单视图
        /// </summary>
        private LinearLayout leftSetLayout;
        /// <summary>
        /// 单据类型容器
        /// </summary>
        private BillContainer billContainer;
        /// <summary>
        /// ListView是否改变显示数量
        /// </summary>
        protected bool isChangeGoodsShowNumber = false;
        private Button extraButton;
        private TextView extraTextView;
        private Button secondaryButton;
        private Button tertiaryButton;
        private Button goodsAddButton;
        /// <summary>
        /// 是否选择条码
        /// </summary>
        protected bool Select_IsSelectBarCode = false;
        /// <summary>
        /// 展示视图
        /// </summary>
        public ImageView Image_ImageView;
        /// <summary>
        /// 明细控件所有行的图片
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp;
        /// <summary>
        /// 明细控件所有是不是需要显示
        /// </summary>
        public bool IsDCtrl_ShowImage = false;
        /// <summary>
        /// 保持屏幕常亮
        /// </summary>
        public WifiManager.WifiLock mWifiLock = null;
        public PowerManager.WakeLock mWakeLock = null;
        /// <summary>
        /// 快速扫描条码
        /// </summary>
        public bool Is_FastBarcode = false;
        /// <summary>
        /// List_Barcode对象
        /// </summary>
        public ListView List_Barcode;
        /// <summary>
        /// 错误输出
        /// </summary>
        public ListView List_Error;

        private Thread backgroundThread = null;
        #endregion
        #endregion
        /// <summary>
        /// 主入口
        /// </summary>
        /// <param name="bundle">传值</param>
        protected override void OnCreate(Bundle bundle)
        {
            // The base call comes first so the activity is initialised before any window or view
            // work is done.
            base.OnCreate(bundle); 
           
            // RequestWindowFeature has to be called before SetContentView, because Android rejects
            // window features requested after the content is set. The system title bar is removed
            // here, so the bill title is shown in contentTitleText instead.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Bill_Show);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            #region 设置当前界面的显示样式
            // Header views and menu toggles are wired inside a single try block. If any lookup or
            // wiring throws, the rest of this block, including the extension cast, is skipped
            // without notice and billExtension stays null.
            try
            {
                TextView OpenLeftMenu = FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add);
                OpenLeftMenu.Click += new EventHandler(Left_Menu_Add);

                contentTitleText = FindViewById<TextView>(Resource.Id.Bill_Content_Title_TextView);
                Bill_Btn_New = FindViewById<Button>(Resource.Id.Bill_Btn_New);
                Bill_Btn_Select = FindViewById<Button>(Resource.Id.Bill_Btn_Select);
                Bill_Btn_Save = FindViewById<Button>(Resource.Id.Bill_Btn_Save);
                leftContentButton = FindViewById<Button>(Resource.Id.Bill_Content_BtnLeft);
                rightContentButton = FindViewById<Button>(Resource.Id.Bill_Content_BtnRight);
                billContainer = FindViewById<BillContainer>(Resource.Id.BillContainer);
                leftContentButton.Click += new EventHandler(ToggleLeftMenu);
                rightContentButton.Click += new EventHandler(ToggleRightMenu);
                menuContainer = FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);
                leftSetLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);
                // The extension is the activity itself. A subclass that implements
                // IBill_FZ_Activity gets its hooks called below; otherwise billExtension stays
                // null and every hook call is skipped.
                if (this is IBill_FZ_Activity)
                {
                    billExtension = (IBill_FZ_Activity)this;
                }
            }
            catch
            {
            }

            #endregion
            #region 单据建立
            try
            {
                // BillName is taken from the intent extra keyed by GlobalResource.单据名称. Later
                // steps use it for the settings key, the title, the relation column list, the
                // image column lookup and error reporting. OnCreate_Before is the extension's
                // first hook and runs before any bill data is loaded.
                BillName = Intent.GetStringExtra(GlobalResource.单据名称);
                if (billExtension != null) { billExtension.OnCreate_Before(this, BillName); ; }
            }
            catch
            {
            }
            try
            {
                if (billExtension != null)
                {
                    // The extension can switch IsDCtrl_ShowImage through the ref argument; without
                    // an extension, the flag keeps its false default.
                    billExtension.IsShow_Detail_Image(this, BillName, ref IsDCtrl_ShowImage);
                }
            }
            catch
            {
            }
            try
            {
                if (billExtension != null)
                {
                    // Same pattern for printing: the extension may overwrite IsPC_BillPrint and
                    // PC_Print_BtnText in place through ref.
                    billExtension.IsBluetooth_BillPrint(this, ref IsPC_BillPrint, ref PC_Print_BtnText);
                }
            }
            catch
            {
            }
            // Everything from here to the end of the method runs only while initializeStage is 0.
            // The stage is set to 1 right after LoadBillData, so a second pass on the same
            // instance would skip the whole build.
            if (initializeStage == 0)
            {
                try
                {
                    // Converting the comparison to 1 or 0 and then testing != 0 gives the same
                    // result as a plain string equality check. For example, a stored value equal
                    // to GlobalResource.是 gives 1, so BarCodeRuleEnabled becomes true.
                    BarCodeRuleEnabled = ((FunctionSet.ReadLoginSetValue(this, BillName + GlobalResource.显示单据, "").ToString() == GlobalResource.是 ? 1 : 0) != 0);
                }
                catch
                {
                }
            // PDA devices get the PDA单据界面 suffix and other devices get 单据界面. The resulting Title
            // is then copied into the custom header text.
            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                Title = BillName + GlobalResource.PDA单据界面.ToString();
            }
            else
            {
                Title = BillName + GlobalResource.单据界面.ToString();
            }
            contentTitleText.Text = this.Title;

            TabHost tHost = FindViewById<TabHost>(Resource.Id.tabHost1);
            tHost.Setup();
            ContentLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_M);
            detailTabLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_D);
            // Tab order depends on IsShowMasterMessage. When it is false, the goods detail tab
            // (Tab2) is added first and opens by default, and the bill information tab becomes
            // child 1 and its indicator is hidden. When it is true, bill information comes first
            // and both indicators stay visible.
            try
            {
                if (!IsShowMasterMessage)
                {
                    tHost.AddTab(tHost.NewTabSpec("Tab2").SetIndicator("商品明细").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                    tHost.AddTab(tHost.NewTabSpec("Tab1").SetIndicator("单据信息").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                    tHost.TabWidget.GetChildAt(1).Visibility = ViewStates.Gone;
                }
                else
                {
                    tHost.AddTab(tHost.NewTabSpec("Tab1").SetIndicator("单据信息").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                    tHost.AddTab(tHost.NewTabSpec("Tab2").SetIndicator("商品明细").SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                }
            }
            catch
            {
            }
            // Children 0 and 1 follow whichever order the branch above chose, so both tab labels
            // get size 18 and the shared edit text color whatever the order.
            TextView tabTex1 = (TextView)tHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title);
            TextView tabTex2 = (TextView)tHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title);
            tabTex1.TextSize = 18;
            tabTex2.TextSize = 18;
            tabTex1.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
            tabTex2.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
            // The relation column list for the detail table is resolved from BillName alone,
            // before LoadBillData runs.
            ColumnListText = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);

            // The fast-scan checkbox and the query, new and save buttons are bound to their
            // handlers here, once per build.
            Check_Barcode = FindViewById<CheckBox>(Resource.Id.Bill_D_CheckBox);
            Check_Barcode.Click += new EventHandler(OnFastBarcodeCheckChanged);
            Bill_Btn_Select.Click += new EventHandler(OpenBillSelect);            
            Bill_Btn_New.Click += new EventHandler(OnNewOrderClicked);
            Bill_Btn_Save.Click += new EventHandler(OnSaveClicked);
            EText_Barcode = FindViewById<EditText>(Resource.Id.Bill_D_BarCode);
            GroupToggleImage = FindViewById<ImageButton>(Resource.Id.Bill_D_Btn);
            GroupToggleImage.SetImageResource(Resource.Drawable.Group2);
            GoodsNumTextView = FindViewById<TextView>(Resource.Id.BillFrm_TxtNum);
            detailTitleText = FindViewById<TextView>(Resource.Id.Bill_D_Text1);

            FindViewById<TextView>(Resource.Id.textView1);

            FindViewById<TextView>(Resource.Id.Bill_G_Text2);
            FindViewById<TextView>(Resource.Id.Bill_G_Text1);
            mainLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Main_Layout);
            masterLayout = FindViewById<LinearLayout>(Resource.Id.Bill_M_Layout);
            detailLayout = FindViewById<LinearLayout>(Resource.Id.Bill_D_Layout);
            detailContentLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_D);
            GroupToggleImage.Click += new EventHandler(GroupClick2);
            detailTitleText.Click += new EventHandler(GroupClick2);

            FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.Bill_M_frameLayout1), -100);
            // The grid and list setup below reads D_SqlRow and D_DataTable after this call, so
            // moving the call later would change what that setup sees. initializeStage is set only
            // after LoadBillData returns.
            LoadBillData();
            initializeStage = 1;
            ScrollView View1 = FindViewById<ScrollView>(Resource.Id.Bill_Content_scrollView2);
            // The image column defaults to off with a width of 120. Bill_SetShowImageGoodsColumn
            // may overwrite both through ref; if it throws, any values it had already assigned are
            // kept.
            bool IsShowImage = false;
            int ImageWidth = 120;
            try
            {
                User_ChangeClass.Bill_SetShowImageGoodsColumn(this, BillName, ref IsShowImage, ref ImageWidth);
            }
            catch
            {
            }
            // Global_Variables.Is_DataGridView chooses the detail widget. Only one of GridView1
            // and Goods_ListView (with NewAdapter) is created here, and the other keeps its null
            // default.
            if (FentaRix.Global_Variables.Is_DataGridView)
            {
                GridView1 = new DataGridView_MultiLine(this);
                GridView1.ParentScroll = View1;
                detailContentLayout.AddView(GridView1);
                // The height is GetAndroid_Height(450) and the width is -1, which is
                // ViewGroup.LayoutParams.MatchParent, so the widget fills its parent horizontally.
                // The list branch below uses the same sizes.
                GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                GridView1.LayoutParameters.Width = -1;
                // Sum-row visibility comes from the per-bill setting read by
                // Bill_DataGrid_IsSumRow. Row serial numbers are shown, and data rows are 40 high.
                GridView1.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, BillName, false);
                GridView1.IsShow_RowSN = true;
                GridView1.DataRow_Height = 40;
                GridView1.ChangeColumn_ReductionButton = false;
                if (IsShowImage)
                {
                    // The image column is keyed on D_GoodsID_ColumnName and uses the ImageWidth
                    // returned by the lookup above.
                    GridView1.SetImageColumn_Format(true, D_GoodsID_ColumnName, ImageWidth);
                }
                // The visible-column string is built in two steps. The 可见列名 field wins; only if it
                // is empty, or its read throws, is 显示列 used, with '&' and ',' both replaced by
                // '|'. For example, "Name&Qty,Price" becomes "Name|Qty|Price". If both reads fail,
                // VisibleColumns stays empty.
                string VisibleColumns = "";
                try
                {
                    VisibleColumns = D_SqlRow[GlobalResource.可见列名].ToString();
                }
                catch
                {
                }
                try
                {
                    if (VisibleColumns == "")
                    {
                        VisibleColumns = D_SqlRow[GlobalResource.显示列].ToString().Replace('&', '|').Replace(',', '|');
                    }
                }
                catch
                {
                }
                // Price hiding follows the user privilege and is applied before the columns and
                // data are set.
                GridView1.IsNotShowPrice = Bill_FZ_Activity.User_Privilege.IsNotShowPrice;
                GridView1.SetDataGroidColumn(VisibleColumns);
                GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                // Changes the user makes to the grid's column list are passed to SaveDetailRow.
                GridView1.ChangedColumnList_Event += new EventHandler(SaveDetailRow);
                // Tap and long-press handlers are attached only when the grid exposes its inner
                // ListView; otherwise grid rows get neither handler.
                if (GridView1.DataGrid_ListView != null)
                {
                    GridView1.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);
                    GridView1.DataListView_ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick);
                }
            }
            else
            {
                // User_ListView receives View1, the same scroll view the grid branch assigns as
                // ParentScroll.
                Goods_ListView = new User_ListView(this, View1);
                detailContentLayout.AddView(Goods_ListView);
                Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                Goods_ListView.LayoutParameters.Width = -1;
                // The list branch reads only the 显示列 field and turns it into the column style list
                // through Get_ShowColumnList.
                GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, D_SqlRow[GlobalResource.显示列].ToString(), false);
                NewAdapter = new GridViewAdapter(this, "", "", GoodsListView, GoodsShowCSS, false, false, false);
                NewAdapter.IsNotShowPrice = Bill_FZ_Activity.User_Privilege.IsNotShowPrice;
                if (IsShowImage)
                {
                    NewAdapter.SetImageColumn_Format(true, D_GoodsID_ColumnName, ImageWidth);
                }
                // The label text size is the adapter's own default plus the global System_TextSize
                // offset.
                NewAdapter.Lab_TextSize = NewAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                NewAdapter.SetNoTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                Goods_ListView.Adapter = NewAdapter;
                // The adapter also serves as the list's scroll listener.
                Goods_ListView.SetOnScrollListener(NewAdapter);
                Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                Goods_ListView.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick);
                Goods_ListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);
            }
            // The side menus are filled only after the bill data has loaded and the detail widget
            // exists.
            Right_Menu_Set();
            Left_Menu_Set();
            
            try
            {
                #region 临时单据恢复
                // Recovery of unsaved work: when new-bill backup is on, any row in the temporary
                // table D_TableName_CE is treated as a bill in progress.
                if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                {
                    object Count = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "Select Count(*) From " + D_TableName_CE + " ", false, 60, false, true);
                    // A null or zero count means there is nothing to restore, and the code falls
                    // through to the change-backup check.
                    if (Count != null && Convert.ToInt32(Count) > 0)
                    {
                        // The dialog cannot be cancelled by back or outside taps. 取消 runs
                        // ReloadDetailData and 确认 runs SaveTemporaryTables.
                        User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        MyDialog.SetTitle("警告");
                        MyDialog.SetMessage("正在做单未保存，您是否继续操作？");
                        MyDialog.SetButton2("取消", new EventHandler(ReloadDetailData));
                        MyDialog.SetButton1("确认", new EventHandler(SaveTemporaryTables));
                        MyDialog.SetCancelable(false);
                        MyDialog.Show();
                        // Returning here skips the change-backup check below, so at most one
                        // recovery dialog is shown per build.
                        return;
                    }
                }
                if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                {
                    // The change-backup check counts only one kind of row: on a PDA, rows with
                    // MachineIndex = 0, and on other devices, rows with MachineIndex != 0. For
                    // example, on a PDA the query ends in "Where MachineIndex=0".
                    object Count = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Temporary, "Select Count(*) From " + D_TableName_CE + " Where MachineIndex" + (FentaRix.Global_Variables.CommonVariable.System_IsPDA ? "=0" : "!=0"), false, 60, false, true);
                    if (Count != null && Convert.ToInt32(Count) > 0)
                    {
                        User_Dialog MyDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        MyDialog.SetTitle("警告");
                        MyDialog.SetMessage("正在做单未保存，您是否继续操作？");
                        // Here 取消 calls LoadBillData as an event handler and 确认 calls
                        // SaveTemporaryData.
                        MyDialog.SetButton2("取消", new EventHandler(LoadBillData));
                        MyDialog.SetButton1("确认", new EventHandler(SaveTemporaryData));
                        MyDialog.SetCancelable(false);
                        MyDialog.Show();
                    }
                }
                #endregion
            }
            catch (System.Exception ee)
            {
                // Errors in the recovery step are reported through MessgeError under the 单据显示界面
                // screen name, with an empty string passed when BillName is null.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ee, "", "单据显示界面", BillName ?? "", true);
            }
            }
            #endregion
        }
    }
    #endregion
}
