/*
 * Holds the state of a bill-checking activity that shows the current bill in one multi-line grid
 * and a referenced bill in a second grid, each with its own adapter and list view. Master, detail,
 * barcode and other data rows, plus arrays of check rows, are public fields, so other parts of
 * this partial class and outside code can read and replace them. A long block of CtrlMessage
 * values holds per-control settings for master-table and detail-table fields. All of them start
 * from the same defaults except one. Other fields hold the scan input box, the bottom buttons,
 * image display, the Wi-Fi and wake locks, and a worker thread.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using System.Data;
using FentaRix;
using Java.Lang;
namespace MelriVia
{
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Private handler typed by an interface and unset here. Calls through it will throw a
        /// NullReferenceException until some other part of the class assigns it.
        /// </summary>
        private IBill_FZ_Check_Activity checkHandler;
        /// <summary>
        /// The current and referenced grids are separate objects. Code that copies from the
        /// referenced bill reads GridView1_Old and writes GridView1, so swapping the two reverses
        /// the direction of the copy.
        /// </summary>
        protected DataGridView_MultiLine GridView1;//当前界面
        protected DataGridView_MultiLine GridView1_Old;//引用界面

        /// <summary>
        /// A plain bool, so it starts false. Barcode search stays off until code elsewhere in the
        /// class sets it.
        /// </summary>
        private bool barCodeSearchEnabled;//扫描支持POS模式输入(Println模式),(设置界面是否展开);
        protected bool IsCurrent_BarCodeRule;//解析当前界面条码规则
        protected Struct_Class.BarCodeMessage BarCodeReturnValue;//返回条码信息

        private User_ProgressBarDialog progressDialog;//自定义进度条窗体

        /// <summary>
        /// This copies the shared PDA flag once, when the activity instance is built. Because bool
        /// is a value type, a later change to Common_BarCodePDA.IsCheck_IsPDA does not reach an
        /// instance that already exists. Set this field directly to change behaviour for this
        /// screen.
        /// </summary>
        public bool IsCheck_IsPDA = Common_BarCodePDA.IsCheck_IsPDA;//扫描条码解析器识别PDA(会自动解析带流水键盘回车值),处理方式
        /// <summary>
        /// Starts at 0 for every new activity instance. Its other values and how they move from one
        /// to the next are set by code elsewhere in the class.
        /// </summary>
        private int initState;

        /// <summary>
        /// All of these row fields are null until assigned. Check for null before reading a column,
        /// because a screen opened without a loaded bill has no rows.
        /// </summary>
        public DataRow M_SqlRow;//单据主表数据行
        public DataRow D_SqlRow;//单据明细表数据行

        public DataRow CS_SqlRow;//单据明细表数据行
        public DataRow SN_SqlRow;//条码信息数据行

        /// <summary>
        /// Arrays of rows, not single rows. An unassigned array is null, while an assigned array
        /// can still be empty, so loops over these arrays must handle both cases.
        /// </summary>
        public DataRow[] M_CtrlRows;//单据主表检查行
        public DataRow[] D_CtrlRows;//单据明细表检查行


        #region=================对象控件结构信息=================

        //---------------------------单据主表控件=======================/
        protected Struct_Class.CtrlMessage Ctrl_Bill_Settlement = new Struct_Class.CtrlMessage(1, false, false, null);//结算方式 行
        /// <summary>
        /// Every master-table control in this first group is built with the first argument 1 and
        /// false, false, null. The next group differs only in that first argument.
        /// </summary>
        protected Struct_Class.CtrlMessage Ctrl_Bill_BillType = new Struct_Class.CtrlMessage(1, false, false, null);//单据类型 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Invoice = new Struct_Class.CtrlMessage(1, false, false, null);//票　　据 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Currency = new Struct_Class.CtrlMessage(1, false, false, null);//币　　种 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_GetPayMoney = new Struct_Class.CtrlMessage(1, false, false, null);//收付款 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_GetPayAccount = new Struct_Class.CtrlMessage(1, false, false, null);//账　　户 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_SaleWay = new Struct_Class.CtrlMessage(1, false, false, null);//销售方式 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_DiscountSub = new Struct_Class.CtrlMessage(1, false, false, null);//折　　扣 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Verification = new Struct_Class.CtrlMessage(1, false, false, null);//核　　销 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_FavMenoy = new Struct_Class.CtrlMessage(1, false, false, null);//优惠金额 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Subject = new Struct_Class.CtrlMessage(1, false, false, null);//科　　目 行
        protected Struct_Class.CtrlMessage Ctrl_Android_Remark = new Struct_Class.CtrlMessage(1, false, false, null);//备　　注 行


        /// <summary>
        /// This group of master-table controls, down to the ten object fields, is built with the
        /// first argument 2. The rest of each constructor call matches the group above.
        /// </summary>
        protected Struct_Class.CtrlMessage Ctrl_Bill_Number = new Struct_Class.CtrlMessage(2, false, false, null);//单据编号 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_DateTime = new Struct_Class.CtrlMessage(2, false, false, null);//日　　期 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Client = new Struct_Class.CtrlMessage(2, false, false, null);//客　　户 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Supplier = new Struct_Class.CtrlMessage(2, false, false, null);//供 应 商 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Stock = new Struct_Class.CtrlMessage(2, false, false, null);//库　　房 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_InOutStock = new Struct_Class.CtrlMessage(2, false, false, null);//协定仓库 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_VIPCard = new Struct_Class.CtrlMessage(2, false, false, null);//会员卡号 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Dept = new Struct_Class.CtrlMessage(2, false, false, null);//部　　门 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Emp = new Struct_Class.CtrlMessage(2, false, false, null);//职　　员 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Creater = new Struct_Class.CtrlMessage(2, false, false, null);//经 办 人 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Discount = new Struct_Class.CtrlMessage(2, false, false, null);//折　　扣 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_PricePlan = new Struct_Class.CtrlMessage(2, false, false, null);//价格方案 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj1 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 1 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj2 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 2 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj3 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 3 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj4 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 4 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj5 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 5 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj6 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 6 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj7 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 7 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj8 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 8 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj9 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 9 行
        protected Struct_Class.CtrlMessage Ctrl_Bill_Obj10 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 10 行
        //---------------------------单据主表控件=======================/


        //---------------------------单据明细表控件=======================/
        protected Struct_Class.CtrlMessage Ctrl_D_AllocationPrice = new Struct_Class.CtrlMessage(1, false, false, null);//调拔价 行
        /// <summary>
        /// Detail-table controls follow the same split as the master table: this group is built
        /// with 1 and the group below with 2.
        /// </summary>
        protected Struct_Class.CtrlMessage Ctrl_D_OriginalPrice = new Struct_Class.CtrlMessage(1, false, false, null);//原　　价 行
        protected Struct_Class.CtrlMessage Ctrl_D_CostPrice = new Struct_Class.CtrlMessage(1, false, false, null);//成　　本 行
        protected Struct_Class.CtrlMessage Ctrl_D_DiscountPrice = new Struct_Class.CtrlMessage(1, false, false, null);//折 扣 价 行
        protected Struct_Class.CtrlMessage Ctrl_D_LargeUnit = new Struct_Class.CtrlMessage(1, false, false, null);//大　　单 行
        protected Struct_Class.CtrlMessage Ctrl_D_LargeQty = new Struct_Class.CtrlMessage(1, false, false, null);//大单数量 行
        protected Struct_Class.CtrlMessage Ctrl_D_MediumUnit = new Struct_Class.CtrlMessage(1, false, false, null);//中　　单 行
        protected Struct_Class.CtrlMessage Ctrl_D_MediumQty = new Struct_Class.CtrlMessage(1, false, false, null);//中单数量 行
        protected Struct_Class.CtrlMessage Ctrl_D_GiftQty = new Struct_Class.CtrlMessage(1, false, false, null);//赠品数量 行
        protected Struct_Class.CtrlMessage Ctrl_D_TaxPrice = new Struct_Class.CtrlMessage(1, false, false, null);//含税单价 行
        protected Struct_Class.CtrlMessage Ctrl_D_BarCode = new Struct_Class.CtrlMessage(1, false, false, null);//商品条码 行

        /// <summary>
        /// Detail-table controls built with the first argument 2, ending at the fifth object field.
        /// </summary>
        protected Struct_Class.CtrlMessage Ctrl_D_GoodsName = new Struct_Class.CtrlMessage(2, false, false, null);//商品名称 行
        protected Struct_Class.CtrlMessage Ctrl_D_UnitName = new Struct_Class.CtrlMessage(2, false, false, null);//商品单位 行
        protected Struct_Class.CtrlMessage Ctrl_D_UnitRate = new Struct_Class.CtrlMessage(2, false, false, null);//单位换算率 行
        protected Struct_Class.CtrlMessage Ctrl_D_Price = new Struct_Class.CtrlMessage(2, false, false, null);//单　　价 行
        protected Struct_Class.CtrlMessage Ctrl_D_GoodsNumber = new Struct_Class.CtrlMessage(2, false, false, null);//数　　量 行
        protected Struct_Class.CtrlMessage Ctrl_D_BatchNo = new Struct_Class.CtrlMessage(2, false, false, null);//批 次 号 行
        protected Struct_Class.CtrlMessage Ctrl_D_BatchNo_ProductDate = new Struct_Class.CtrlMessage(2, false, false, null);//生产日期 行
        protected Struct_Class.CtrlMessage Ctrl_D_BatchNo_ValidDate = new Struct_Class.CtrlMessage(2, false, false, null);//有效日期 行
        protected Struct_Class.CtrlMessage Ctrl_D_StockNumber = new Struct_Class.CtrlMessage(2, false, false, null);//库存数量 行
        protected Struct_Class.CtrlMessage Ctrl_D_Discount = new Struct_Class.CtrlMessage(2, false, false, null);//折　　扣 行
        protected Struct_Class.CtrlMessage Ctrl_D_IsGift = new Struct_Class.CtrlMessage(2, false, false, null);//赠　　品 行
        protected Struct_Class.CtrlMessage Ctrl_D_Tax = new Struct_Class.CtrlMessage(2, false, false, null);//税　　率 行
        protected Struct_Class.CtrlMessage Ctrl_D_Stock = new Struct_Class.CtrlMessage(2, false, false, null);//库　　房 行
        protected Struct_Class.CtrlMessage Ctrl_D_OutInStock = new Struct_Class.CtrlMessage(2, false, false, null);//协定仓库 行
        protected Struct_Class.CtrlMessage Ctrl_D_OutInStock_Position = new Struct_Class.CtrlMessage(2, false, false, null);//协定库位 行
        protected Struct_Class.CtrlMessage Ctrl_D_Stock_Position = new Struct_Class.CtrlMessage(2, false, false, null);//库　　位 行
        protected Struct_Class.CtrlMessage Ctrl_D_Color = new Struct_Class.CtrlMessage(2, false, false, null);//颜　　色 行
        protected Struct_Class.CtrlMessage Ctrl_D_Size = new Struct_Class.CtrlMessage(2, false, false, null);//尺　　码 行
        protected Struct_Class.CtrlMessage Ctrl_D_Auxiliary = new Struct_Class.CtrlMessage(2, false, false, null);//辅助属性 行
        protected Struct_Class.CtrlMessage Ctrl_D_Obj1 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 1 行
        protected Struct_Class.CtrlMessage Ctrl_D_Obj2 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 2 行
        protected Struct_Class.CtrlMessage Ctrl_D_Obj3 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 3 行
        protected Struct_Class.CtrlMessage Ctrl_D_Obj4 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 4 行
        protected Struct_Class.CtrlMessage Ctrl_D_Obj5 = new Struct_Class.CtrlMessage(2, false, false, null);//对 象 5 行


        /// <summary>
        /// This is the only control message here built with true, true instead of false, false. A
        /// new control that should behave like it must copy those two arguments, not the defaults
        /// used elsewhere.
        /// </summary>
        protected Struct_Class.CtrlMessage Ctrl_Bill_PD_Number = new Struct_Class.CtrlMessage(1, true, true, null);//盘点批号 行
        //---------------------------单据明细表控件=======================/

        protected bool M_Identity;//单据主表控件标识(只能修改一次控件状态属性,必须要多线程慢门才可)(新建或选择单据时,会还原此值)
        /// <summary>
        /// Both identity flags start false. Per the existing note they are reset when a bill is
        /// created or selected, so code that relies on them must run after that reset.
        /// </summary>
        protected bool D_Identity;//单据明细表控件标识(只能修改一次控件状态属性,必须要多线程慢门才可)(新建或选择单据时,会还原此值)

        /// <summary>
        /// The row currently chosen, null until a selection is made. Read it only after a selection
        /// has happened.
        /// </summary>
        protected DataRow SelectRow;

        #endregion



        #region============进度ListView控件对象=============

        /// <summary>
        /// All view fields below are null until the layout is inflated and looked up. Touching them
        /// before that, or from a thread other than the UI thread, is not allowed on Android.
        /// </summary>
        protected TabHost tabhost;
        private ImageButton groupToggleButton;
        private LinearLayout masterLayout;
        private LinearLayout detailContainer;
        private LinearLayout bottomLayout;
        private LinearLayout containerLayout;
        protected ScrollView Main_ScrollView;
        /// <summary>
        /// The scan box receives scanner input. How that input is read depends on IsCheck_IsPDA and
        /// barCodeSearchEnabled above.
        /// </summary>
        protected EditText EText_Barcode;//扫描条码框(监控扫描条码和ListView显示信息当没显示满时会取消ListView自己滚动)
        protected CheckBox Check_Barcode;

        protected TextView GoodsNumTextView;

        /// <summary>
        /// Each adapter belongs to its own list view: NewAdapter to Goods_ListView and
        /// NewAdapter_Source to Goods_ListView_Source. Attaching the wrong adapter would show
        /// referenced data on the current side.
        /// </summary>
        protected GridViewAdapter NewAdapter;//当前GridView的适配器
        protected GridViewAdapter NewAdapter_Source;//引用GridView的适配器
        protected User_ListView Goods_ListView;//当前GridView
        protected User_ListView Goods_ListView_Source;//引用GridView



        protected TextView D_TextView1;//明细数量统计
        /// <summary>
        /// A bool flag that starts false. Code elsewhere sets and clears it to mark a change.
        /// </summary>
        protected bool IsChange;//监控标志

        protected Button Bill_Btn_New;//引用尾部功能区(新增)
        protected Button Bill_Btn_Select;//引用尾部功能区(选择)
        protected Button Bill_Btn_Save;//引用尾部功能区(保存)
        protected Button Bill_Btn_SetIng;//引用尾部功能区(设置)

        /// <summary>
        /// Private buttons and status text declared here. They are wired up and used by other parts
        /// of the partial class.
        /// </summary>
        private TextView statusTextView;
        private Button barcodeButton, printButton;


        private BillContainer billContainer;
        private LinearLayout detailLayout;
        private LinearLayout leftSetLayout;
        /// <summary>
        /// Starts false. Its existing note ties it to the item count of the scan list, so it must
        /// be kept in step with that list.
        /// </summary>
        protected bool isChangeGoodsShowNumber;//监控扫描条码Listview项数量(驱动查询条码控件)

        private Button nextButton;
        private TextView priceTextView;
        //*****************图片
        public ImageView Image_ImageView;//图片控件
        /// <summary>
        /// An Android Bitmap holds pixel memory. Replacing this field without releasing the old
        /// image keeps that memory alive until the old image is collected.
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp;//图片控件
        public bool IsDCtrl_ShowImage;//是否可显示图片
        protected bool Select_IsSelectBarCode;//是否选择条码行
        //*****************图片


        #endregion


        #region============无线操作控件对象=============

        private Button cancelButton;
        private Button confirmButton;
        private Button actionButton;
        /// <summary>
        /// An Android WifiLock keeps the Wi-Fi radio active while it is held. Whoever acquires it
        /// must also release it, for example when the activity stops, or the radio stays awake.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;//处理网络为了不阻止休眠
        /// <summary>
        /// An Android WakeLock keeps the device from sleeping while held. Every acquire needs a
        /// matching release on every exit path, including errors.
        /// </summary>
        public PowerManager.WakeLock mWakeLock;//处理休眠为了不阻止休眠
        private Button clearButton;
        /// <summary>
        /// Starts false. A bool flag like this can guard against starting the same work twice, but
        /// only if every path that sets it also clears it.
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// Public bool, false by default. Outside code can switch it before the screen uses it.
        /// </summary>
        public bool Is_FastBarcode;//验证光电
        public ListView List_Barcode, List_Error;
        /// <summary>
        /// A background thread. Work on it must post any view update back to the UI thread, and it
        /// should be stopped or joined before the activity is torn down so it does not touch
        /// destroyed views.
        /// </summary>
        private System.Threading.Thread stockThread;


        #endregion

    }
}
