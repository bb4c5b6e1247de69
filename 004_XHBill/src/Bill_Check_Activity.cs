/*
 * Holds the state of an Android activity that works on a bill through master and detail data rows,
 * multi-line grids, barcode input and list views; the Xamarin Activity attribute registers it with
 * a label and a drawable icon. Because the class is partial, these fields are shared by every
 * member of its other declarations of Bill_Check_Activity, which create, fill and read them. No
 * field has an initializer, so reference fields start null and bool and int fields start false and
 * zero until some method sets them.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Data;
using Java.Util;
using FentaRix;

namespace XH_Bill
{
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// A TabHost shows tabs only after its Setup call has been made, as Android requires when
        /// the host is looked up by id rather than supplied by a TabActivity.
        /// </summary>
        protected TabHost tabhost;

        public bool IsShow_UnCheckGridData;

        /// <summary>
        /// Held as an interface type, so the object behind it can be any implementation of
        /// IBill_Check_Activity; being private, only members of this partial class can reach it.
        /// </summary>
        private IBill_Check_Activity checkActivityHandler;

        /// <summary>
        /// The three grids share one FentaRix multi-line type, so any of them can stand where
        /// another is expected; the _Old and _Old2 suffixes are not enforced by the type.
        /// </summary>
        protected FentaRix.DataGridView_MultiLine GridView1;

        protected FentaRix.DataGridView_MultiLine GridView1_Old;

        protected FentaRix.DataGridView_MultiLine GridView1_Old2;

        /// <summary>
        /// stateFlag1, stateFlag2, stateFlag3 and stateValue are private, so only this class's own
        /// members read or change them; they start as false and zero.
        /// </summary>
        private bool stateFlag1;

        private bool stateFlag2;

        protected FentaRix.Struct_Class.BarCodeMessage BarCodeReturnValue;

        protected FentaRix.User_ProgressBarDialog UShowDialog;

        public bool IsCheck_IsPDA;

        private int stateValue;

        /// <summary>
        /// These single DataRow fields hold references, not copies, so an edit made to the same row
        /// through its DataTable is seen here too; each is null until assigned.
        /// </summary>
        public DataRow M_SqlRow;

        public DataRow D_SqlRow;

        public DataRow CS_SqlRow;

        public DataRow SN_SqlRow;

        /// <summary>
        /// An array's length is fixed when it is made, so rows later added to a table do not appear
        /// in M_CtrlRows or D_CtrlRows until a new array is assigned.
        /// </summary>
        public DataRow[] M_CtrlRows;

        public DataRow[] D_CtrlRows;

        /// <summary>
        /// The Ctrl_Bill_ fields and the Ctrl_D_ fields that follow all use one FentaRix type,
        /// split by prefix into a bill-level group and a D group; each holds that type's default
        /// until set.
        /// </summary>
        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Settlement;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_BillType;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Invoice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Currency;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_GetPayMoney;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_GetPayAccount;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_SaleWay;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_DiscountSub;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Verification;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_FavMenoy;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Subject;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_PD_Number;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Android_Remark;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Number;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_DateTime;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Client;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Supplier;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Stock;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_InOutStock;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_VIPCard;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Dept;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Emp;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Creater;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Discount;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_PricePlan;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj1;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj2;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj3;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj4;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj5;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj6;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj7;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj8;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj9;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_Bill_Obj10;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_AllocationPrice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_OriginalPrice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_CostPrice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_DiscountPrice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_LargeUnit;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_LargeQty;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_MediumUnit;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_MediumQty;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_GiftQty;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_TaxPrice;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_BarCode;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_GoodsName;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_UnitName;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_UnitRate;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Price;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_GoodsNumber;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_BatchNo;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_BatchNo_ProductDate;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_BatchNo_ValidDate;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_StockNumber;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Discount;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_IsGift;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Tax;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Stock;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Stock_Position;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_OutInStock;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_OutInStock_Position;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Color;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Size;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Auxiliary;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Obj1;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Obj2;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Obj3;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Obj4;

        protected FentaRix.Struct_Class.CtrlMessage Ctrl_D_Obj5;

        /// <summary>
        /// Protected, so subclasses of this activity can read and set M_Identity and D_Identity;
        /// both start false.
        /// </summary>
        protected bool M_Identity;

        protected bool D_Identity;

        /// <summary>
        /// SelectRow is null until assigned, and reading a column through it while null throws a
        /// NullReferenceException.
        /// </summary>
        protected DataRow SelectRow;

        private ImageButton imageButtonBack;

        protected LinearLayout M_Layout;

        protected LinearLayout D_Layout;

        protected LinearLayout Main_Layout;

        /// <summary>
        /// EText_Barcode and Check_Barcode are Android views, and Android allows views to be
        /// changed only on the UI thread; changing them from a worker thread throws.
        /// </summary>
        protected EditText EText_Barcode;

        protected CheckBox Check_Barcode;

        protected TextView GoodsNumTextView;

        /// <summary>
        /// The adapters, list views and grids come in sets of three by name only; nothing in these
        /// declarations links one member of a set to another.
        /// </summary>
        protected GridViewAdapter NewAdapter;

        protected GridViewAdapter NewAdapter_Source;

        protected GridViewAdapter NewAdapter_Source2;

        protected User_ListView Goods_ListView;

        protected User_ListView Goods_ListView_Source;

        protected User_ListView Goods_ListView_Source2;

        protected TextView D_TextView1;

        protected bool IsChange;

        protected Button Bill_Btn_New;

        protected Button Bill_Btn_Select;

        protected Button Bill_Btn_Save;

        private TextView titleTextView;

        private Button button1;

        private Button button2;

        private BillContainer billContainer;

        private LinearLayout layout1;

        private LinearLayout layout2;

        public bool IsChangeGoodsRowIng;

        private LinearLayout layout3;

        private Button button3;

        public ImageView Image_ImageView;

        /// <summary>
        /// An Android Bitmap holds pixel memory that is freed by Recycle or by garbage collection;
        /// once recycled it can no longer be drawn, for example into Image_ImageView.
        /// </summary>
        public Bitmap Image_D_Ctrl_Bmp;

        public bool IsDCtrl_ShowImage;

        public TextView TextView_Check_Number;

        protected bool Select_IsSelectBarCode;

        private Button button4;

        private Button button5;

        private Button button6;

        public bool IsOnCheck_Color;

        /// <summary>
        /// An acquired WifiLock keeps the Wi-Fi radio on and an acquired WakeLock keeps the CPU
        /// running until each is released, so whichever code acquires one through these public
        /// fields has to release it as well.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;

        public PowerManager.WakeLock mWakeLock;

        private Button button7;

        private bool stateFlag3;

        /// <summary>
        /// List_Barcode and List_Error are plain Android ListViews, which show nothing until an
        /// adapter is set on them.
        /// </summary>
        public bool Is_FastBarcode;

        public ListView List_Barcode;

        public ListView List_Error;
    }
}
