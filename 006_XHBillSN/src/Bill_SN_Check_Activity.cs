using System;
using System.Threading;
using System.Data;
using Mono.Data.Sqlite;

using Android.Widget;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Text;
using Android.Text.Style;
using Android.Net;
using Android.Net.Wifi;
using Android.Database;
using Android.Provider;
using Android.Graphics;
using Android.Media;
using Java.Lang;
using Exception = System.Exception;
using Thread = System.Threading.Thread;
using Uri = Android.Net.Uri;
using String = System.String;
using Activity = Android.App.Activity;
using Android.Telephony;
using Android.Content.PM;
using Android.Text.Format;



using FentaRix;
using static FentaRix.Struct_Class;


namespace XH_Bill_SN
{
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
    public partial class Bill_SN_Check_Activity : Android.App.Activity
    {
        #region 声明


        /// <summary>
        /// 选项卡
        /// </summary>
        protected TabHost tabhost;

        /// <summary>
        /// 单据接口
        /// </summary>
        private IBill_SN_Check_Activity billCheckHandler;

        /// <summary>
        /// 商品明细
        /// </summary>
        protected DataGridView_MultiLine GridView1;

        /// <summary>
        /// 商品原明细
        /// </summary>
        protected DataGridView_MultiLine GridView1_Old;

        /// <summary>
        /// Defaults to false until set, so a check on it before setup reads as not yet initialized.
        /// </summary>
        private bool isInitialized;
        
        /// <summary>
        /// Defaults to false, so serials are not filled in automatically unless this is set.
        /// </summary>
        private bool autoFillSerial;
        
        /// <summary>
        /// 条码信息
        /// </summary>
        private BarCodeMessage barCodeMessage;
        
        /// <summary>
        /// Null until a dialog is created; check it for null before showing or dismissing it.
        /// </summary>
        private User_ProgressBarDialog progressDialog;

        /// <summary>
        /// 是否触发选择
        /// </summary>
        public bool IsCheck_IsPDA = false;

		/// <summary>
		/// Starts at 0 as an int field; any stage numbering builds on that zero start.
		/// </summary>
		private int initStage;

        /// <summary>
        /// 单据总表单行
        /// </summary>
        public DataRow M_SqlRow = null;

        /// <summary>
        /// 单据明细表
        /// </summary>
        public DataRow D_SqlRow = null;

        /// <summary>
        /// 单据明细表
        /// </summary>
        public DataRow CS_SqlRow = null;

        /// <summary>
        /// 单据明细表
        /// </summary>
        public DataRow SN_SqlRow = null;

        /// <summary>
        /// 单据控制配置
        /// </summary>
        public DataRow[] M_CtrlRows = null;

        /// <summary>
        /// 单据商品控制配置
        /// </summary>
        public DataRow[] D_CtrlRows = null;



        /// <summary>
        /// 控制:结算方式
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Settlement = null;

        /// <summary>
        /// 控制:单据类型
        /// </summary>
        protected CtrlMessage Ctrl_Bill_BillType = null;

        /// <summary>
        /// 控制:发票类型
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Invoice = null;

        /// <summary>
        /// 控制:币种
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Currency = null;

        /// <summary>
        /// 控制:收款金额
        /// </summary>
        protected CtrlMessage Ctrl_Bill_GetPayMoney = null;

        /// <summary>
        /// 控制:收款账户
        /// </summary>
        protected CtrlMessage Ctrl_Bill_GetPayAccount = null;

        /// <summary>
        /// 控制:销售方式
        /// </summary>
        protected CtrlMessage Ctrl_Bill_SaleWay = null;

        /// <summary>
        /// 控制:优惠折让
        /// </summary>
        protected CtrlMessage Ctrl_Bill_DiscountSub = null;

        /// <summary>
        /// 控制:核销关系
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Verification = null;

        /// <summary>
        /// 控制:使用优惠券
        /// </summary>
        protected CtrlMessage Ctrl_Bill_FavMenoy = null;

        /// <summary>
        /// 控制:科目
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Subject = null;

        /// <summary>
        /// 控制:盘点单号
        /// </summary>
        protected CtrlMessage Ctrl_Bill_PD_Number = null;

        /// <summary>
        /// 控制：单据备注
        /// </summary>
        protected CtrlMessage Ctrl_Android_Remark = null;

        /// <summary>
        /// 控制：单号
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Number = null;

        /// <summary>
        /// 控制:日期
        /// </summary>
        protected CtrlMessage Ctrl_Bill_DateTime = null;

        /// <summary>
        /// 控制:客户
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Client = null;

        /// <summary>
        /// 控制:供应商
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Supplier = null;

        /// <summary>
        /// 控制:调出仓库
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Stock = null;

        /// <summary>
        /// 控制:调入仓库
        /// </summary>
        protected CtrlMessage Ctrl_Bill_InOutStock = null;

        /// <summary>
        /// 控制:会员卡
        /// </summary>
        protected CtrlMessage Ctrl_Bill_VIPCard = null;

        /// <summary>
        /// 控制:部门
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Dept = null;

        /// <summary>
        /// 控制:业务员
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Emp = null;

        /// <summary>
        /// 控制:制单人
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Creater = null;

        /// <summary>
        /// 控制:整单折扣
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Discount = null;

        /// <summary>
        /// 控制:价格政策
        /// </summary>
        protected CtrlMessage Ctrl_Bill_PricePlan = null;

        /// <summary>
        /// 控制:扩展1
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj1 = null;

        /// <summary>
        /// 控制:扩展2
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj2 = null;

        /// <summary>
        /// 控制:扩展3
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj3 = null;

        /// <summary>
        /// 控制:扩展4
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj4 = null;

        /// <summary>
        /// 控制:扩展5
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj5 = null;

        /// <summary>
        /// 控制:扩展6
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj6 = null;

        /// <summary>
        /// 控制:扩展7
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj7 = null;

        /// <summary>
        /// 控制:扩展8
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj8 = null;

        /// <summary>
        /// 控制:扩展9
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj9 = null;

        /// <summary>
        /// 控制:扩展10
        /// </summary>
        protected CtrlMessage Ctrl_Bill_Obj10 = null;

        /// <summary>
        /// 控制:分摊价
        /// </summary>
        protected CtrlMessage Ctrl_D_AllocationPrice = null;

        /// <summary>
        /// 控制:原币金额=数量*价格
        /// </summary>
        protected CtrlMessage Ctrl_D_OriginalPrice = null;

        /// <summary>
        /// 控制:成本价
        /// </summary>
        protected CtrlMessage Ctrl_D_CostPrice = null;

        /// <summary>
        /// 控制:折后单价
        /// </summary>
        protected CtrlMessage Ctrl_D_DiscountPrice = null;

        /// <summary>
        /// 控制:大单位
        /// </summary>
        protected CtrlMessage Ctrl_D_LargeUnit = null;

        /// <summary>
        /// 控制:大单位数量
        /// </summary>
        protected CtrlMessage Ctrl_D_LargeQty = null;

        /// <summary>
        /// 控制:中单位
        /// </summary>
        protected CtrlMessage Ctrl_D_MediumUnit = null;

        /// <summary>
        /// 控制:中单位数量
        /// </summary>
        protected CtrlMessage Ctrl_D_MediumQty = null;

        /// <summary>
        /// 控制:赠送数量
        /// </summary>
        protected CtrlMessage Ctrl_D_GiftQty = null;

        /// <summary>
        /// 控制:税后价
        /// </summary>
        protected CtrlMessage Ctrl_D_TaxPrice = null;

        /// <summary>
        /// 控制:条码
        /// </summary>
        protected CtrlMessage Ctrl_D_BarCode = null;

        /// <summary>
        /// 控制:商品名称
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsName = null;

        /// <summary>
        /// 控制:单位
        /// </summary>
        protected CtrlMessage Ctrl_D_UnitName = null;

        /// <summary>
        /// 控制:换算率
        /// </summary>
        protected CtrlMessage Ctrl_D_UnitRate = null;

        /// <summary>
        /// 控制:零售价
        /// </summary>
        protected CtrlMessage Ctrl_D_Price = null;

        /// <summary>
        /// 控制:数量
        /// </summary>
        protected CtrlMessage Ctrl_D_GoodsNumber = null;

        /// <summary>
        /// 控制:批号
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo = null;

        /// <summary>
        /// 控制:生产日期
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo_ProductDate = null;

        /// <summary>
        /// 控制:有效期
        /// </summary>
        protected CtrlMessage Ctrl_D_BatchNo_ValidDate = null;

        /// <summary>
        /// 控制:商品账面库存
        /// </summary>
        protected CtrlMessage Ctrl_D_StockNumber = null;

        /// <summary>
        /// 控制:折扣
        /// </summary>
        protected CtrlMessage Ctrl_D_Discount = null;

        /// <summary>
        /// 控制:是否赠品
        /// </summary>
        protected CtrlMessage Ctrl_D_IsGift = null;

        /// <summary>
        /// 控制:税率
        /// </summary>
        protected CtrlMessage Ctrl_D_Tax = null;

        /// <summary>
        /// 控制:仓库
        /// </summary>
        protected CtrlMessage Ctrl_D_Stock = null;

        /// <summary>
        /// 控制:仓位
        /// </summary>
        protected CtrlMessage Ctrl_D_Stock_Position = null;

        /// <summary>
        /// 控制:调入仓库
        /// </summary>
        protected CtrlMessage Ctrl_D_OutInStock = null;

        /// <summary>
        /// 控制:调入仓位
        /// </summary>
        protected CtrlMessage Ctrl_D_OutInStock_Position = null;

        /// <summary>
        /// 控制:色码
        /// </summary>
        protected CtrlMessage Ctrl_D_Color = null;

        /// <summary>
        /// 控制:尺码
        /// </summary>
        protected CtrlMessage Ctrl_D_Size = null;

        /// <summary>
        /// 控制:辅助属性
        /// </summary>
        protected CtrlMessage Ctrl_D_Auxiliary = null;

        /// <summary>
        /// 控制:扩展1
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj1 = null;

        /// <summary>
        /// 控制:扩展2
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj2 = null;

        /// <summary>
        /// 控制:扩展3
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj3 = null;

        /// <summary>
        /// 控制:扩展4
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj4 = null;

        /// <summary>
        /// 控制:扩展5
        /// </summary>
        protected CtrlMessage Ctrl_D_Obj5 = null;

        


        /// <summary>
        /// Flag for the header (M_) rows; false by default, alongside M_SqlRow and M_CtrlRows.
        /// </summary>
        protected bool M_Identity = false;
		
        /// <summary>
        /// Flag for the detail (D_) rows; false by default, paired with M_Identity.
        /// </summary>
        protected bool D_Identity = false;

        /// <summary>
        /// Null until a row is chosen, so readers must handle the no-selection case.
        /// </summary>
        protected DataRow SelectRow;

        /// <summary>
        /// Android view reference; null until assigned from the layout.
        /// </summary>
        private ImageButton barcodeButton;

        /// <summary>
        /// Left-hand layout container; null until assigned from the layout.
        /// </summary>
        private LinearLayout leftLayout;

        /// <summary>
        /// Container layout; null until assigned from the layout.
        /// </summary>
        private LinearLayout ControlLayout;

        /// <summary>
        /// Input container; null until assigned from the layout.
        /// </summary>
        private LinearLayout InputContainer;

        /// <summary>
        /// 条码输入框
        /// </summary>
        protected EditText EText_Barcode;

        /// <summary>
        /// Check box placed beside the barcode input box EText_Barcode.
        /// </summary>
        protected CheckBox Check_Barcode;

        /// <summary>
        /// 记录商品总行数
        /// </summary>
        protected TextView GoodsNumTextView;
        
        /// <summary>
        /// 明细适配器
        /// </summary>
        protected GridViewAdapter NewAdapter;

		/// <summary>
        /// 明细适配器
        /// </summary>
        protected GridViewAdapter NewAdapter_Source;

        /// <summary>
        /// 商品列表
        /// </summary>
        protected User_ListView Goods_ListView;
		
		/// <summary>
        /// 商品列表
        /// </summary>
        protected User_ListView Goods_ListView_Source;

        /// <summary>
        /// Text view for a check value; null until assigned from the layout.
        /// </summary>
        private TextView CheckValueTextView;
        /// <summary>
        /// Defaults to false, so a source is treated as required unless this is set.
        /// </summary>
        private bool AllowNoSource;

        /// <summary>
        /// 单据按钮
        /// </summary>
        protected Button Bill_Btn_New;

        /// <summary>
        /// 单据按钮
        /// </summary>
        protected Button Bill_Btn_Select;

        /// <summary>
        /// 单据按钮
        /// </summary>
        protected Button Bill_Btn_Save;

        /// <summary>
        /// Title text view; null until assigned from the layout.
        /// </summary>
        private TextView TitleLabel;

        /// <summary>
        /// Left-hand button; null until assigned from the layout.
        /// </summary>
        private Button leftButton;

        /// <summary>
        /// 删除按钮
        /// </summary>
        private Button deleteButton;

        /// <summary>
        /// 单据模块
        /// </summary>
        private BillContainer billContainer;

        /// <summary>
        /// Menu container layout; null until assigned from the layout.
        /// </summary>
        private LinearLayout menuContainer;

        /// <summary>
        /// Left-hand settings layout; null until assigned from the layout.
        /// </summary>
        private LinearLayout leftSetLayout;

        /// <summary>
        /// 记录界面是否产生相关切换、选择、删除商品
        /// </summary>
        public bool IsChangeGoodsRowIng;

        /// <summary>
        /// 确认按钮
        /// </summary>
        private Button confirmButton;

        /// <summary>
        /// 小计金额
        /// </summary>
        private TextView amountTextView;

        /// <summary>
        /// 图片控件
        /// </summary>
        public ImageView Image_ImageView;

        /// <summary>
        /// Android bitmaps hold native pixel memory, so replacing this field without disposing or
        /// recycling the old bitmap keeps that memory in use longer.
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp;

        /// <summary>
        /// Defaults to false, so no image is shown for detail control settings unless this is set.
        /// </summary>
        public bool IsDCtrl_ShowImage;

        /// <summary>
        /// Defaults to false, so selection starts out not driven by a barcode.
        /// </summary>
        protected bool Select_IsSelectBarCode;

        /// <summary>
        /// 取消按钮
        /// </summary>
        private Button cancelButton;

        /// <summary>
        /// 修改按钮
        /// </summary>
        private Button editButton;

        /// <summary>
        /// Detail action button; null until assigned from the layout.
        /// </summary>
        private Button detailActionButton;

        //声明一个WifiLock
        public WifiManager.WifiLock mWifiLock;
        //声明WakeLock变量
        public PowerManager.WakeLock mWakeLock;

        /// <summary>
        /// Scan button; null until assigned from the layout.
        /// </summary>
        private Button scanButton;
        /// <summary>
        /// Defaults to false, so barcode handling counts as not started until this is set.
        /// </summary>
        private bool barcodeStarted;

        /// <summary>
        /// 快速条码
        /// </summary>
        public bool Is_FastBarcode;

        /// <summary>
        /// List of barcodes; null until assigned, and shown next to List_Error.
        /// </summary>
        public ListView List_Barcode;
        /// <summary>
        /// List of errors; null until assigned, and kept apart from List_Barcode.
        /// </summary>
        public ListView List_Error;

        #endregion
        
    }
}
