/*
 * Declares the state of an Android activity for managing bills (documents). It holds database rows
 * for the bill header, body, parameters and serial-number settings, and one CtrlMessage for each
 * configurable header and body field. It also holds the screen's widgets and flags for
 * initialization, editing and barcode modes. The class is partial and extends the Android
 * Activity, and the Activity attribute registers it with the shown label and drawable icon. The
 * static using brings the nested types and static members of Struct_Class into scope, so they can
 * be named without the class prefix. Most fields are protected so subclasses can reach them, while
 * a few are public.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System.Data;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// Typed by the IBill_SN_Activity interface and declared without an access modifier, so it
        /// is private, unlike the protected fields around it, and subclasses cannot reach it.
        /// </summary>
        IBill_SN_Activity billHandler;
        // 控件
        protected DataGridView_MultiLine GridView1;
        /// <summary>
        /// Both flags start false and are private, so only members of this class, including its
        /// other partial declarations, can change them.
        /// </summary>
        private bool isInitialized = false;
        private bool isEditing = false;
        protected BarCodeMessage BarCodeReturnValue;
        protected User_ProgressBarDialog UShowDialog;
        protected bool IsCheck_IsPDA = false;
        /// <summary>
        /// An int counter that starts at 0 beside the boolean isInitialized, so it can record a
        /// stage number rather than a yes or no state; the declaration puts no bound on its range.
        /// </summary>
        private int initStage = 0;

        // Sql数据集;
        protected DataRow M_SqlRow;                                                                 // 从数据库中取出的表头
        /// <summary>
        /// These single-row fields, like the header row above them, are reference fields that stay
        /// null until a row is assigned, so any read before loading gets null.
        /// </summary>
        protected DataRow D_SqlRow;                                                                 // 从数据库中取出的表体
        protected DataRow CS_SqlRow;                                                                // 从数据库中取出的参数
        protected DataRow SN_SqlRow;                                                                // 从数据库中取出的序列号设置
        /// <summary>
        /// The array fields can hold several selected rows each for the header and body. They are
        /// null rather than empty until assigned, so a loop over them needs a null check first.
        /// </summary>
        protected DataRow[] M_CtrlRows;                                                              // 取出的表头数据
        protected DataRow[] D_CtrlRows;                                                              // 取出的表体数据

        #region 表头控件设置信息

        /// <summary>
        /// Each header setting is a reference field that defaults to null. Obj1 to Obj10 give ten
        /// custom header slots in addition to the named business fields.
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Settlement;                 // 结算方式
        protected CtrlMessage Ctrl_Bill_BillType;                   // 业务类型
        protected CtrlMessage Ctrl_Bill_Invoice;                    // 发票类型
        protected CtrlMessage Ctrl_Bill_Currency;                   // 结算货币
        protected CtrlMessage Ctrl_Bill_GetPayMoney;                // 累计实付
        protected CtrlMessage Ctrl_Bill_GetPayAccount;              // 现金账户
        protected CtrlMessage Ctrl_Bill_SaleWay;                    // 销售方式
        protected CtrlMessage Ctrl_Bill_DiscountSub;                // 折扣金额
        protected CtrlMessage Ctrl_Bill_Verification;               // 本次冲账
        protected CtrlMessage Ctrl_Bill_FavMenoy;                   // 优惠金额
        protected CtrlMessage Ctrl_Bill_Subject;                    // 核算科目
        protected CtrlMessage Ctrl_Android_Remark;                  // Android备注 
        protected CtrlMessage Ctrl_Bill_PD_Number;                  // 盘点单号(选填)
        protected CtrlMessage Ctrl_Bill_Number;                     // 单据编号
        protected CtrlMessage Ctrl_Bill_DateTime;                   // 日期
        protected CtrlMessage Ctrl_Bill_Client;                     // 客户
        protected CtrlMessage Ctrl_Bill_Supplier;                   // 供应商
        protected CtrlMessage Ctrl_Bill_Stock;                      // 仓库
        protected CtrlMessage Ctrl_Bill_InOutStock;                 // 调拨入库仓库
        protected CtrlMessage Ctrl_Bill_VIPCard;                    // 会员卡号
        protected CtrlMessage Ctrl_Bill_Dept;                       // 部门
        protected CtrlMessage Ctrl_Bill_Emp;                        // 经手人
        protected CtrlMessage Ctrl_Bill_Creater;                    // 制单人
        protected CtrlMessage Ctrl_Bill_Discount;                   // 整单比率                    
        protected CtrlMessage Ctrl_Bill_PricePlan;                  // 价格方案                 
        protected CtrlMessage Ctrl_Bill_Obj1;                       // 自定义1
        protected CtrlMessage Ctrl_Bill_Obj2;                       // 自定义2
        protected CtrlMessage Ctrl_Bill_Obj3;                       // 自定义3
        protected CtrlMessage Ctrl_Bill_Obj4;                       // 自定义4
        protected CtrlMessage Ctrl_Bill_Obj5;                       // 自定义5
        protected CtrlMessage Ctrl_Bill_Obj6;                       // 自定义6
        protected CtrlMessage Ctrl_Bill_Obj7;                       // 自定义7
        protected CtrlMessage Ctrl_Bill_Obj8;                       // 自定义8
        protected CtrlMessage Ctrl_Bill_Obj9;                       // 自定义9
        protected CtrlMessage Ctrl_Bill_Obj10;                      // 自定义10
        #endregion
        #region 表体控件设置信息

        /// <summary>
        /// The body settings follow the header group's pattern, but Obj1 to Obj5 give only five
        /// custom body slots against the header's ten.
        /// </summary>
        protected CtrlMessage Ctrl_D_AllocationPrice;               // 调拨价
        protected CtrlMessage Ctrl_D_OriginalPrice;                 // 原价  
        protected CtrlMessage Ctrl_D_CostPrice;                     // 成本价         
        protected CtrlMessage Ctrl_D_DiscountPrice;                 // 折扣额 
        protected CtrlMessage Ctrl_D_LargeUnit;                     // 大单位       
        protected CtrlMessage Ctrl_D_LargeQty;                      // 大单位数量
        protected CtrlMessage Ctrl_D_MediumUnit;                    // 中单位       
        protected CtrlMessage Ctrl_D_MediumQty;                     // 中单位数量
        protected CtrlMessage Ctrl_D_GiftQty;                       // 赠送数量     
        protected CtrlMessage Ctrl_D_TaxPrice;                      // 含税单价
        protected CtrlMessage Ctrl_D_BarCode;                       // 产品条码
        protected CtrlMessage Ctrl_D_GoodsName;                     // 货品名称                         
        protected CtrlMessage Ctrl_D_UnitName;                      // 主计量单位
        protected CtrlMessage Ctrl_D_UnitRate;                      // 小单位数量                 
        protected CtrlMessage Ctrl_D_Price;                         // 标准价                  
        protected CtrlMessage Ctrl_D_GoodsNumber;                   // 商品货号
        protected CtrlMessage Ctrl_D_BatchNo;                       // 生产批号                     
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate;           // 批号的生产日期
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate;             // 批号的有效期
        protected CtrlMessage Ctrl_D_StockNumber;                   // 库存数量     
        protected CtrlMessage Ctrl_D_Discount;                      // 折扣比率     
        protected CtrlMessage Ctrl_D_IsGift;                        // 是否赠品     
        protected CtrlMessage Ctrl_D_Tax;                           // 税收率         
        protected CtrlMessage Ctrl_D_Stock;                         // 仓库
        protected CtrlMessage Ctrl_D_Stock_Position;                // 仓位          
        protected CtrlMessage Ctrl_D_OutInStock;                    // 转入   
        protected CtrlMessage Ctrl_D_OutInStock_Position;           // 转入仓位
        protected CtrlMessage Ctrl_D_Color;                         // 颜色                         
        protected CtrlMessage Ctrl_D_Size;                          // 规格                         
        protected CtrlMessage Ctrl_D_Auxiliary;                     // 辅助属性                      
        protected CtrlMessage Ctrl_D_Obj1;                          // 自定义1      
        protected CtrlMessage Ctrl_D_Obj2;                          // 自定义2 
        protected CtrlMessage Ctrl_D_Obj3;                          // 自定义3
        protected CtrlMessage Ctrl_D_Obj4;                          // 自定义4
        protected CtrlMessage Ctrl_D_Obj5;                          // 自定义5                    
        #endregion 

        /// <summary>
        /// Both activity flags default to false and are private, so subclasses cannot set them
        /// directly.
        /// </summary>
        private bool MasterActive = false;
        private bool DetailActive = false;
        /// <summary>
        /// Holds a single DataRow and is null until a row is assigned.
        /// </summary>
        protected DataRow SelectRow;
        // label
        ImageButton backImageButton;
        /// <summary>
        /// One declaration creates three private LinearLayout fields, and each stays null until it
        /// is bound to a view.
        /// </summary>
        LinearLayout barcodeLayout, DetailLayout, mainLayout;
        protected EditText EText_Barcode;                  // 条码
        // Button
        protected Button Bill_Btn_New;                     //新建单据按钮
        protected Button Bill_Btn_Select;                  //换单按钮
        protected Button Bill_Btn_Save;                    //保存单据按钮

        /// <summary>
        /// Public, unlike most widgets here, so code outside this class and its subclasses can
        /// reach this label.
        /// </summary>
        public TextView GoodsNumTextView;
        protected GridViewAdapter NewAdapter;
        protected ListView Goods_ListView;
        protected CheckBox Check_Barcode;

        TableLayout headerTable;
        TableLayout footerTable;
        TableLayout summaryTable;
        TextView detailText;
        private bool DeleteButtonsHidden = false;

        TextView titleTextView;
        Button deleteButton, editButton;
        LinearLayout ContentLayout2, detailLayout, ContentLayout;
        LinearLayout leftMenuLayout;
        BillContainer billContainer;
        /// <summary>
        /// Public and writable from any class, and it starts false.
        /// </summary>
        public bool IsChangeGoodsRowIng = false;   // 表示正在单据明细切换中
        Button priceSelectButton;
        TextView statusTextView;
        public ImageView Image_ImageView;

        /// <summary>
        /// A public bitmap kept next to the public IsDCtrl_ShowImage flag below, which starts
        /// false. Both can be set from outside the class.
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp;
        public bool IsDCtrl_ShowImage = false;

        protected bool Select_IsSelectBarCode = false;     // 是否切换到列表模式

        Button printButton, exitButton, lookupButton;
        /// <summary>
        /// An Android WifiLock keeps the Wi-Fi radio active while held, and a WakeLock keeps the
        /// CPU awake while held. Each lock that is acquired must be released, or the device keeps
        /// drawing power after the work is done.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;
        public PowerManager.WakeLock mWakeLock;
        public bool Is_FastBarcode = false;
        /// <summary>
        /// Both list views are public fields and stay null until they are bound to layout widgets.
        /// </summary>
        public ListView List_Barcode;           //条码列表
        public ListView List_Error;             //错误列表

    }
}
