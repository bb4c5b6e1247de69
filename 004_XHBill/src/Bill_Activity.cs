/*
 * Sets up a bill-entry screen with a header tab and a detail tab. OnCreate loads the layout and
 * finds its views. If the activity also implements IBill_Activity, that interface's hooks are
 * called with the bill name to adjust image display, print mode and whether a new bill opens. It
 * then builds the detail list in one of two forms: a DataGridView_MultiLine, or a User_ListView
 * with a GridViewAdapter, chosen by a global flag. Both forms share the same item click and
 * long-click handlers. Finally it checks a local SQLite table for backed-up, unsaved bill rows and
 * asks the user how to proceed. OnStop unregisters the broadcast receiver if one is held.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// 单据【单身列表】
    /// </summary>
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 单据扩展接口
        /// </summary>
        private IBill_Activity iBillActivity;
        /// <summary>
        /// Multi-line grid for the detail rows. OnCreate creates it only when
        /// FentaRix.Global_Variables.Is_DataGridView is true, so in list mode it stays null and
        /// Goods_ListView is used instead.
        /// </summary>
        protected DataGridView_MultiLine GridView1;
        private bool IsResidenceSwitch = false;
        /// <summary>
        /// 快速扫描条码设置
        /// </summary>
        private bool IsFastBarcode_Setting = false;
        /// <summary>
        /// 允许使用扫码枪扫码监听
        /// </summary>
        protected BarCodeMessage BarCodeReturnValue = new BarCodeMessage();
        /// <summary>
        /// 等待提示窗
        /// </summary>
        public User_ProgressBarDialog UShowDialog;
        protected bool IsCheck_IsPDA = false;
        /// <summary>
        /// 单单身控件一次初始化加载
        /// </summary>
        private int IsSetCtrl = 0;
        /// <summary>
        /// 单头设置
        /// </summary>
        protected DataRow M_SqlRow;
        /// <summary>
        /// 单身设置
        /// </summary>
        protected DataRow D_SqlRow;
        /// <summary>
        /// 收费设置
        /// </summary>
        protected DataRow CS_SqlRow;
        /// <summary>
        /// 金额流水号选项
        /// </summary>
        protected DataRow SN_SqlRow;
        /// <summary>
        /// 获取单据类型单头 所有控件数据行
        /// </summary>
        protected DataRow[] M_CtrlRows;
        /// <summary>
        /// 获取单据类型单身 所有控件数据行
        /// </summary>
        protected DataRow[] D_CtrlRows;

        /// <summary>
        /// Header-field entries, one field per header item, including ten generic Obj slots.
        /// OnCreate does not assign any of them, so they remain null after it runs.
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Settlement;
        protected CtrlMessage Ctrl_Bill_BillType;
        protected CtrlMessage Ctrl_Bill_Invoice;
        protected CtrlMessage Ctrl_Bill_Currency;
        protected CtrlMessage Ctrl_Bill_GetPayMoney;
        protected CtrlMessage Ctrl_Bill_GetPayAccount;
        protected CtrlMessage Ctrl_Bill_SaleWay;
        protected CtrlMessage Ctrl_Bill_DiscountSub;
        protected CtrlMessage Ctrl_Bill_Verification;
        protected CtrlMessage Ctrl_Bill_FavMenoy;
        protected CtrlMessage Ctrl_Bill_Subject;
        protected CtrlMessage Ctrl_Android_Remark;//备注
        protected CtrlMessage Ctrl_Bill_PD_Number;
        protected CtrlMessage Ctrl_Bill_Number;
        protected CtrlMessage Ctrl_Bill_DateTime;
        protected CtrlMessage Ctrl_Bill_Client;
        protected CtrlMessage Ctrl_Bill_Supplier;
        protected CtrlMessage Ctrl_Bill_Stock;
        protected CtrlMessage Ctrl_Bill_InOutStock;
        protected CtrlMessage Ctrl_Bill_VIPCard;
        protected CtrlMessage Ctrl_Bill_Dept;
        protected CtrlMessage Ctrl_Bill_Emp;
        protected CtrlMessage Ctrl_Bill_Creater;
        protected CtrlMessage Ctrl_Bill_Discount;//整单折扣
        protected CtrlMessage Ctrl_Bill_PricePlan;//价格方案
        protected CtrlMessage Ctrl_Bill_Obj1;
        protected CtrlMessage Ctrl_Bill_Obj2;
        protected CtrlMessage Ctrl_Bill_Obj3;
        protected CtrlMessage Ctrl_Bill_Obj4;
        protected CtrlMessage Ctrl_Bill_Obj5;
        protected CtrlMessage Ctrl_Bill_Obj6;
        protected CtrlMessage Ctrl_Bill_Obj7;
        protected CtrlMessage Ctrl_Bill_Obj8;
        protected CtrlMessage Ctrl_Bill_Obj9;
        protected CtrlMessage Ctrl_Bill_Obj10;//单据单头控件

        /// <summary>
        /// Detail-field entries covering prices, units, quantities, batch, stock and position,
        /// colour, size and five generic Obj slots. Like the header group, OnCreate leaves them
        /// unassigned.
        /// </summary>
        protected CtrlMessage Ctrl_D_AllocationPrice;//调拨价
        protected CtrlMessage Ctrl_D_OriginalPrice;
        protected CtrlMessage Ctrl_D_CostPrice;
        protected CtrlMessage Ctrl_D_DiscountPrice;
        protected CtrlMessage Ctrl_D_LargeUnit;
        protected CtrlMessage Ctrl_D_LargeQty;
        protected CtrlMessage Ctrl_D_MediumUnit;
        protected CtrlMessage Ctrl_D_MediumQty;
        protected CtrlMessage Ctrl_D_GiftQty;
        protected CtrlMessage Ctrl_D_TaxPrice;
        protected CtrlMessage Ctrl_D_BarCode;
        protected CtrlMessage Ctrl_D_GoodsName;
        protected CtrlMessage Ctrl_D_UnitName;
        protected CtrlMessage Ctrl_D_UnitRate;
        protected CtrlMessage Ctrl_D_Price;
        protected CtrlMessage Ctrl_D_GoodsNumber;
        protected CtrlMessage Ctrl_D_BatchNo;
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate;
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate;
        protected CtrlMessage Ctrl_D_StockNumber;
        protected CtrlMessage Ctrl_D_Discount;
        protected CtrlMessage Ctrl_D_IsGift;
        protected CtrlMessage Ctrl_D_Tax;
        protected CtrlMessage Ctrl_D_Stock;
        protected CtrlMessage Ctrl_D_Stock_Position;
        protected CtrlMessage Ctrl_D_OutInStock;
        protected CtrlMessage Ctrl_D_OutInStock_Position;
        protected CtrlMessage Ctrl_D_Color;
        protected CtrlMessage Ctrl_D_Size;
        protected CtrlMessage Ctrl_D_Auxiliary;
        protected CtrlMessage Ctrl_D_Obj1;
        protected CtrlMessage Ctrl_D_Obj2;
        protected CtrlMessage Ctrl_D_Obj3;
        protected CtrlMessage Ctrl_D_Obj4;
        protected CtrlMessage Ctrl_D_Obj5;//单据单身控件

        /// <summary>
        /// 长按选择扫描模式
        /// 默认是扫描条码，为true，选择商品
        /// </summary>
        private bool Select_IsSelectBarCode_Event = false;
        /// <summary>
        /// 长按选择扫描模式
        /// 默认是扫描条码，为true，选择商品
        /// </summary>
        private bool Select_IsSelectBarCode_New = false;
        /// <summary>
        /// 当前行
        /// </summary>
        protected DataRow SelectRow = null;

        /// <summary>
        /// 选择商品按钮
        /// </summary>
        public ImageButton D_ImageBtn1;
        /// <summary>
        /// 主单据布局
        /// </summary>
        private LinearLayout Bill_Main_Layout;
        /// <summary>
        /// 单头布局
        /// </summary>
        private LinearLayout Bill_M_Layout;
        /// <summary>
        /// 单身布局
        /// </summary>
        private LinearLayout Bill_D_Layout;
        /// <summary>
        /// 明细容器
        /// </summary>
        private LinearLayout Bill_DLayout;
        /// <summary>
        /// 扫描框条码
        /// 当前扫码录入框
        /// </summary>
        protected EditText EText_Barcode;
        /// <summary>
        /// 连续扫描模式
        /// </summary>
        protected CheckBox Check_Barcode;
        /// <summary>
        /// 显示总数控件
        /// </summary>
        public TextView GoodsNumTextView;
        /// <summary>
        /// 自定义ListView 控件适配器
        /// </summary>
        protected GridViewAdapter NewAdapter;
        /// <summary>
        /// 商品列表
        /// </summary>
        protected User_ListView Goods_ListView;
        /// <summary>
        /// 基本信息(单头)
        /// </summary>
        private TableLayout BaseInfoTableLayout = null;
        /// <summary>
        /// 其他信息(单头)
        /// </summary>
        private TableLayout OtherInfoTableLayout = null;
        /// <summary>
        /// 基本信息(单身)
        /// </summary>
        private TableLayout BaseInfoTableLayout_D = null;
        /// <summary>
        /// 选择商品文字
        /// </summary>
        private TextView lab_Bill_D_Text1 = null;
        private bool IsRelationOper_Click = false;
        /// <summary>
        /// 添加单据按钮
        /// </summary>
        protected Button Bill_Btn_New;
        /// <summary>
        /// 查询单据按钮
        /// </summary>
        protected Button Bill_Btn_Select;
        /// <summary>
        /// 单据上传保存按钮
        /// </summary>
        protected Button Bill_Btn_Save;
        /// <summary>
        /// 单据标题
        /// </summary>
        public TextView Txt_Title;


        /// <summary>
        /// 单头 按钮 主单
        /// </summary>
        private Button Content_BtnLeft = null;
        /// <summary>
        /// 单身 按钮 明细
        /// </summary>
        private Button Content_BtnRight = null;
        /// <summary>
        /// 单头 标签页
        /// </summary>
        private LinearLayout Bill_Right_View = null;
        /// <summary>
        /// 单身 标签页
        /// </summary>
        private LinearLayout Bill_Right_View_D = null;
        /// <summary>
        /// 右 按钮容器
        /// </summary>
        private LinearLayout Bill_Right_LinearLayout = null;
        /// <summary>
        /// 左 按钮容器
        /// </summary>
        private LinearLayout Bill_Right_LinearLayout_D = null;

        /// <summary>
        /// 单据容器
        /// </summary>
        private BillContainer BillFrmContent;
        /// <summary>
        /// 广播接收者：打印，扫描返回信息。
        /// </summary>
        private ReGO_broadcastreceiver ReGO_Receiver;
        /// <summary>
        /// 10秒条码扫描确认 控制
        /// </summary>
        private DateTime Click_CompareWhen = new DateTime();
        /// <summary>
        /// 用于控制添加了文本变化响应的单头控件
        /// </summary>
        public bool IsChangeGoodsRowIng = false;
        /// <summary>
        /// 单击筛选
        /// </summary>
        private Button Bill_Btn_DoubleClick_Filtrate = null;
        /// <summary>
        /// 打印次数标记显示
        /// </summary>
        public TextView TextView_Check_Number = null;
        /// <summary>
        /// 显示详情 图片容器
        /// </summary>
        public ImageView Image_ImageView = null;
        /// <summary>
        /// 显示详情 图片
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp = null;
        /// <summary>
        /// 显示详情追踪单身有无图片
        /// </summary>
        public bool IsDCtrl_ShowImage = false;
        /// <summary>
        /// 扫描模式
        /// </summary>
        protected bool Select_IsSelectBarCode = false;
        /// <summary>
        /// 启用WifiLock
        /// </summary>
        public WifiManager.WifiLock mWifiLock;
        /// <summary>
        /// 启用屏幕常亮
        /// </summary>
        public PowerManager.WakeLock mWakeLock;
        /// <summary>
        /// 快速扫描条码模式
        /// </summary>
        public bool Is_FastBarcode = false;
        /// <summary>
        ///快速扫描条码:用于显示条码
        /// </summary>
        public ListView List_Barcode = null;
        /// <summary>
        ///快速扫描条码:用于显示错误
        /// </summary>
        public ListView List_Error = null;
        /// <summary>
        ///快速扫描条码:双击关闭布局
        /// </summary>
        public int IsDoubleClick_FastBarcodeClose = 0;

        private Button Button_ChangeRow_Swith = null;

        private Button Button_ChangeRow_Swith_M = null;

        private Button Button_ChangeRow_Swith_D = null;

        /// <summary>
        /// 单据打开时，自动开启方法
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            // base.OnCreate must run first. RequestWindowFeature must be called before
            // SetContentView, because Android rejects window features once the content is set;
            // that is why the order of the next two lines is fixed.
            base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetContentView(Resource.Layout.Bill_Show);
            //设置显示竖屏
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            // Each view lookup assigns a field that later code uses. An exception here is
            // swallowed, so any field after the failing lookup stays null.
            try
            {
                // The add entry in the left title is a local TextView. It is only needed to attach
                // Left_Menu_Add.
                TextView Txt_AddBtn = this.FindViewById<TextView>(Resource.Id.Bill_Left_Title_Add);
                Txt_AddBtn.Click += new EventHandler(Left_Menu_Add);
                ///1、标题
                Txt_Title = this.FindViewById<TextView>(Resource.Id.Bill_Content_Title_TextView);
                ///1、单据操作按钮
                Bill_Btn_New = this.FindViewById<Button>(Resource.Id.Bill_Btn_New);
                Bill_Btn_Select = this.FindViewById<Button>(Resource.Id.Bill_Btn_Select);
                Bill_Btn_Save = this.FindViewById<Button>(Resource.Id.Bill_Btn_Save);
                ///是否连续扫描，条码输入
                Check_Barcode = this.FindViewById<CheckBox>(Resource.Id.Bill_D_CheckBox);
                EText_Barcode = this.FindViewById<EditText>(Resource.Id.Bill_D_BarCode);
                Content_BtnLeft = this.FindViewById<Button>(Resource.Id.Bill_Content_BtnLeft);
                Content_BtnRight = this.FindViewById<Button>(Resource.Id.Bill_Content_BtnRight);
                // The two content buttons switch between the header and detail layouts through
                // their own click handlers.
                Content_BtnLeft.Click += new EventHandler(btn_LayoutLeft_Click);
                Content_BtnRight.Click += new EventHandler(btn_LayoutRight_Click);
                BillFrmContent = this.FindViewById<BillContainer>(Resource.Id.BillContainer);
                Bill_Right_LinearLayout = this.FindViewById<LinearLayout>(Resource.Id.Bill_Right_Set);
                Bill_Right_LinearLayout_D = this.FindViewById<LinearLayout>(Resource.Id.Bill_Left_Set);
                // A subclass that also implements IBill_Activity becomes its own extension.
                // Otherwise iBillActivity stays null, and every hook call below is skipped by its
                // null check.
                if (this is IBill_Activity)
                {
                    iBillActivity = (IBill_Activity)this;
                }
            }
            catch { }

            ///获取单据名
            try
            {
                // The bill name comes from an intent extra whose key is taken from the string
                // table. It must be read before the hooks, because each hook receives BillName,
                // and the title and settings keys below are built from it.
                BillName = Intent.GetStringExtra(StringTable.Get(1310));
                if (iBillActivity != null)
                {
                    // This hook runs before any tab, list or menu setup, so an extension can
                    // prepare state that the rest of OnCreate depends on.
                    iBillActivity.OnCreate_Before(this, BillName);
                }
            }
            catch { }
            /////商品业务功能:显示详情显示图片
            try
            {
                if (iBillActivity != null)
                {
                    // The hook may overwrite IsDCtrl_ShowImage by reference. If it does not, the
                    // field keeps its false default.
                    iBillActivity.IsShow_Detail_Image(this, BillName, ref IsDCtrl_ShowImage);
                }
            }
            catch { }
            try
            {
                if (iBillActivity != null)
                {
                    // Chooses the default print mode. If the function setting differs from the
                    // compared string-table entry, PC printing is on and its button text is used;
                    // otherwise it is off and the other text is used. The extension can then
                    // override both values by reference. Without an extension, neither value is
                    // touched here.
                    if (FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(StringTable.Get(19310)) != StringTable.Get(6136))
                    {
                        IsPC_BillPrint = true;
                        PC_Print_BtnText = StringTable.Get(6634);
                    }
                    else
                    {
                        IsPC_BillPrint = false;
                        PC_Print_BtnText = StringTable.Get(19348);
                    }
                    iBillActivity.IsBluetooth_BillPrint(this, BillName, ref IsPC_BillPrint, ref PC_Print_BtnText);
                }
            }
            catch { }
            // IsSetCtrl starts at 0 and is set to 1 once the controls below are built. This block
            // does the one-time construction of tabs, the detail list and menus.
            if (IsSetCtrl == 0)
            {
                try
                {
                    // The fast-barcode setting is stored per bill, under a key made from BillName
                    // plus a suffix. It is true only when the stored value equals the compared
                    // entry, and a read failure leaves it false.
                    IsFastBarcode_Setting = (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + StringTable.Get(6104), "").ToString() == StringTable.Get(6136));
                }
                catch { }
                ///C10 显示标题
                if (CommonVariable.System_IsPDA)
                {
                    // The title suffix depends on whether the device is a PDA. PDA and non-PDA
                    // devices get different suffixes after the bill name.
                    base.Title = this.BillName + StringTable.Get(6142);
                }
                else
                {
                    base.Title = this.BillName + StringTable.Get(6156);
                }
                // The window title bar was removed by NoTitle, so the composed title has to be
                // copied into the layout's own title view to be visible.
                Txt_Title.Text = base.Title;
                // The relation column list for the detail rows is looked up by bill name. It is
                // done before the detail list is created below.
                Relation_Column_List = User_ChangeClass.Check_Get_Relation_Column_List_D(BillName);

                ///创建标签页
                ///单头，单身按钮控制
                TabHost tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must be called before AddTab when a TabHost is found with FindViewById
                // rather than hosted by a TabActivity; otherwise adding tabs fails.
                tabhost.Setup();
                Bill_Right_View = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_M);
                Bill_Right_View_D = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_Tab_D);
                try
                {
                    // There are three layouts. If the header is hidden, detail comes first and the
                    // header tab indicator is hidden. If only the detail is hidden, the header
                    // comes first and the detail indicator is hidden. If both are shown, the
                    // header comes first, then detail. The hidden tab is always index 1, so the
                    // visible tab is the first one added and opens by default.
                    if (!IsShowMasterMessage)
                    {
                        //单身内容
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6230)).SetIndicator(StringTable.Get(22154)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                        //单头内容
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6204)).SetIndicator(StringTable.Get(22166)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                        // Only the tab indicator is hidden. The header content still exists, so
                        // code that fills it keeps working.
                        tabhost.TabWidget.GetChildAt(1).Visibility = ViewStates.Gone;
                    }
                    else if (!IsShowDetailMessage)
                    {
                        //单头内容
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6204)).SetIndicator(StringTable.Get(22166)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6230)).SetIndicator(StringTable.Get(22154)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                        // Here the detail tab indicator is hidden, leaving the header as the only
                        // visible tab.
                        tabhost.TabWidget.GetChildAt(1).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        //单头内容
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6204)).SetIndicator(StringTable.Get(22166)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_M));
                        tabhost.AddTab(tabhost.NewTabSpec(StringTable.Get(6230)).SetIndicator(StringTable.Get(22154)).SetContent(Resource.Id.Bill_Content_LinearLayout_Tab_D));
                    }
                }
                catch { }
                ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)tabhost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabhost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                //单据快捷按钮事件
                Check_Barcode.Click += new EventHandler(Check_Barcode_Click);
                //进入单据选择
                Bill_Btn_Select.Click += new System.EventHandler(Bill_Btn_Select_Click);
                // The new-bill button, the query button and the save button each get one handler.
                // Save goes through Save_M_Sure.
                Bill_Btn_New.Click += new EventHandler(Bill_Btn_New_New);
                //保存单据按钮
                Bill_Btn_Save.Click += new EventHandler(Save_M_Sure);

                ////快捷选择按钮
                D_ImageBtn1 = FindViewById<ImageButton>(Resource.Id.Bill_D_Btn);
                //1、计数器
                GoodsNumTextView = FindViewById<TextView>(Resource.Id.BillFrm_TxtNum);
                lab_Bill_D_Text1 = FindViewById<TextView>(Resource.Id.Bill_D_Text1);
                TextView lab_textView1 = FindViewById<TextView>(Resource.Id.textView1);
                TextView lab_Bill_G_Text2 = FindViewById<TextView>(Resource.Id.Bill_G_Text2);
                TextView lab_Bill_G_Text1 = FindViewById<TextView>(Resource.Id.Bill_G_Text1);
                Bill_Main_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_Main_Layout);
                Bill_M_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_M_Layout);
                Bill_D_Layout = FindViewById<LinearLayout>(Resource.Id.Bill_D_Layout);
                //////显示商品列表
                Bill_DLayout = FindViewById<LinearLayout>(Resource.Id.Bill_Content_LinearLayout_D);

                //////添加监听事件
                D_ImageBtn1.Click += new EventHandler(Bill_D_Query_Images);
                // The image button and its label share one handler, so tapping either opens the
                // same goods selection.
                lab_Bill_D_Text1.Click += new EventHandler(Bill_D_Query_Images);

                D_ImageBtn1.SetImageResource(Resource.Drawable.Group2);

                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.Bill_M_frameLayout1), -100);

                Android.Widget.ScrollView scrollView2 = FindViewById<Android.Widget.ScrollView>(Resource.Id.Bill_Content_scrollView2);
                // The detail extend switch is applied before the detail list is created below.
                SetDetailControl_IsExtend_Switch();

                // The control guard is set here, before the detail list is built.
                IsSetCtrl = 1;//设置控件

                // Defaults: no image column and a width of 120. The setter may change both by
                // reference; if it throws, the defaults remain.
                bool IsShowImageColumn = false;
                int IsShowImageWidth = 120;
                try
                {
                    User_ChangeClass.Bill_SetShowImageGoodsColumn(this, BillName, ref IsShowImageColumn, ref IsShowImageWidth);
                }
                catch { }

                // This global flag picks the detail presentation. Both branches add their view to
                // Bill_DLayout with the same converted height and full width.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    #region 明细为DataGridView模式
                    GridView1 = new DataGridView_MultiLine(this);
                    // The outer scroll view is passed in, just as the list branch passes it to the
                    // User_ListView constructor.
                    GridView1.ParentScroll = scrollView2;
                    Bill_DLayout.AddView(GridView1);
                    // LayoutParameters is filled in only when a view is added to a parent, so the
                    // height and width can only be set after AddView.
                    GridView1.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    GridView1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                    ////是否显示合计行
                    GridView1.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow(this, BillName, false);

                    ////是否显示流水号列
                    GridView1.IsShow_RowSN = true;
                    // Fixed row height, with the column reduction button turned off for this grid.
                    GridView1.DataRow_Height = 40;
                    GridView1.ChangeColumn_ReductionButton = false;

                    // When enabled, the image column is keyed on the goods ID column, using the
                    // width chosen above.
                    if (IsShowImageColumn)
                    {
                        GridView1.SetImageColumn_Format(true,
                            this.D_GoodsID_ColumnName,//跳整ID筛选
                                IsShowImageWidth
                            );
                    }
                    // Column list resolution: ShowColumn_App is used if present and non-empty.
                    // Otherwise ShowColumn is used with both '&' and ',' turned into '|', so
                    // "A,B&C" becomes "A|B|C". A missing column throws inside its try and leaves
                    // showstring as "", which is then passed on as is.
                    string showstring = "";
                    try
                    {
                        showstring = D_SqlRow["ShowColumn_App"].ToString();
                    }
                    catch { }
                    try
                    {
                        if (showstring == "")
                        {
                            showstring = D_SqlRow["ShowColumn"].ToString().Replace('&', '|').Replace(',', '|');
                        }
                    }
                    catch { }

                    // The price-hiding privilege is applied before the columns are set.
                    GridView1.IsNotShowPrice = User_Privilege.IsNotShowPrice;

                    GridView1.SetDataGroidColumn(showstring);
                    //一定放最后
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                    // Column changes made by the user on the grid are handled by
                    // GridView1_ChangedColumnList_Event.
                    GridView1.ChangedColumnList_Event += new EventHandler(GridView1_ChangedColumnList_Event);
                    //添加事件
                    if (GridView1.DataGrid_ListView != null)
                    {
                        // Item click gets two handlers. On each tap,
                        // TouchListView1_DataListView_ItemClick runs first and
                        // Goods_ListView_ItemClick second, in subscription order. Long click uses
                        // the same handler as list mode. None are attached if the inner list view
                        // is null.
                        GridView1.DataListView_ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(TouchListView1_DataListView_ItemClick);
                        GridView1.DataListView_ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick);
                        GridView1.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);
                    }
                    #endregion
                }
                else
                {

                    #region 明细为ListViewView模式
                    // List mode. The scroll view is given to the list at construction instead of
                    // through a property.
                    Goods_ListView = new User_ListView(this, scrollView2);

                    Bill_DLayout.AddView(Goods_ListView);
                    Goods_ListView.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(450);
                    Goods_ListView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                    // Unlike the grid branch, this reads ShowColumn directly. There is no
                    // App-specific variant, no separator rewrite and no try around the read.
                    GoodsShowCSS = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, D_SqlRow["ShowColumn"].ToString(), false);
                    // The adapter binds GoodsListView using the column styling just built, with
                    // the three boolean options off.
                    NewAdapter = new GridViewAdapter(this, "", "", GoodsListView, GoodsShowCSS,
                        false, false, false);

                    // The adapter also acts as the list's scroll listener, so scrolling events
                    // reach the same object that supplies the rows.
                    Goods_ListView.SetOnScrollListener(NewAdapter);
                    if (IsShowImageColumn)
                    {
                        NewAdapter.SetImageColumn_Format(true,
                            this.D_GoodsID_ColumnName,//跳整ID筛选
                                IsShowImageWidth
                            );
                    }
                    //信息安全价格过滤，进货价，和金额
                    NewAdapter.IsNotShowPrice = User_Privilege.IsNotShowPrice;

                    ///应用字体大小
                    NewAdapter.Lab_TextSize = NewAdapter.Lab_TextSize + CommonVariable.System_TextSize;
                    // The adapter's text size is offset by the system text size, and it uses the
                    // same edit-text colour as the tabs, so the list matches the rest of the
                    // screen.
                    NewAdapter.SetNoTextColor(CommonVariable.EditTextColor);
                    Goods_ListView.Adapter = NewAdapter;
                    Goods_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    //添加LongItem事件
                    Goods_ListView.ItemLongClick += new EventHandler<Android.Widget.AdapterView.ItemLongClickEventArgs>(Goods_ListView_LongItemClick);
                    //添加事件
                    Goods_ListView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(Goods_ListView_ItemClick);
                    #endregion
                }

                //////添加右边按钮布局
                Right_Menu_Set();
                // Both menus are built after the detail view exists, whichever mode was chosen.
                Left_Menu_Set();

                ////进入新单
                try
                {
                    // The extension decides whether the screen opens straight into a new bill.
                    // Without an extension no new bill is started here, and an exception from the
                    // hook is swallowed.
                    if (iBillActivity != null)
                    {
                        if (iBillActivity.OpenBill_IsNew(BillName))
                        {
                            Enter_NewOrderBill();
                        }
                    }
                }
                catch { }
                // Backup check for unsaved bills. The new-bill case is checked first, then the
                // changed-bill case.
                try
                {
                    //功能1：_设置【临时单据备份】
                    //新单-启动发现备单
                    if (CommonVariable.Temporary_NewBill_BackUp)
                    {

                        // Counts rows in the local test database using a query built from
                        // string-table parts around D_TableName_CE. A count above zero means a
                        // backed-up new bill exists.
                        object objnewdanju = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.LocalTest, StringTable.Get(6266) + this.D_TableName_CE + StringTable.Get(6314), false, 60, false, true);
                        // A null result or a count of 0 skips the dialog.
                        if (objnewdanju != null && (System.Convert.ToInt32(objnewdanju)) > 0)
                        {
                            FentaRix.User_Dialog user_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                            user_Dialog.SetTitle(StringTable.Get(6336));
                            user_Dialog.SetMessage(StringTable.Get(6360));
                            // The two buttons pass the choice to ButtonNew_Click or
                            // ButtonOk_Click. The dialog cannot be cancelled, so the user must
                            // pick one.
                            user_Dialog.SetButton2(StringTable.Get(6418),
                                 ButtonNew_Click);
                            user_Dialog.SetButton1(StringTable.Get(6424),
                                 ButtonOk_Click);
                            user_Dialog.SetCancelable(false);
                            user_Dialog.Show();
                            // Returning here ends OnCreate, so the changed-bill backup check below
                            // does not run while this dialog is open.
                            return;
                        }
                    }
                    //功能2：_设置【临时单据备份】
                    //旧单-启动发现备单
                    if (CommonVariable.Temporary_Change_BackUp)
                    {
                        // The same count, with a different filter. The final part of the query
                        // depends on whether the device is a PDA, so PDA and non-PDA backups are
                        // counted apart.
                        object objchangedanju = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.LocalTest, StringTable.Get(6266)
                             + this.D_TableName_CE + StringTable.Get(6430) + (!CommonVariable.System_IsPDA ? StringTable.Get(5830) : StringTable.Get(6136)) ?? "", false, 60, false, true);
                        // As above, a count of zero or a null result leaves the screen as it is.
                        if (objchangedanju != null && (System.Convert.ToInt32(objchangedanju)) > 0)
                        {
                            FentaRix.User_Dialog user_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);

                            user_Dialog.SetTitle(StringTable.Get(6336));
                            user_Dialog.SetMessage(StringTable.Get(6360));

                            // The changed-bill choices go to their own handlers,
                            // ButtonNew_ChangeClick and ButtonOk_ChangeClick, separate from the
                            // new-bill ones.
                            user_Dialog.SetButton2(StringTable.Get(6418),
                                ButtonNew_ChangeClick);
                            user_Dialog.SetButton1(StringTable.Get(6424),
                                ButtonOk_ChangeClick);
                            user_Dialog.SetCancelable(false);
                            // There is no return after this dialog, but nothing follows in
                            // OnCreate, so setup is already complete when it shows.
                            user_Dialog.Show();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure in the backup checks is reported through MessgeError with the
                    // bill name, where a null name becomes "", instead of ending the activity.
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", StringTable.Get(6498), BillName ?? "", true);
                }
            }
        }

        /// <summary>
        /// Registration of the receiver is not done in OnCreate. Here it is unregistered only when
        /// the field is set, and the exception Android throws for an unregistered receiver is
        /// swallowed.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                if (ReGO_Receiver != null)
                {
                    this.UnregisterReceiver(ReGO_Receiver);
                }
            }
            catch { }
            // The base class call comes after unregistering, so the receiver is released before
            // the activity finishes stopping.
            base.OnStop();
        }
    }
}
