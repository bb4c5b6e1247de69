using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    // Members of Bill_Check_Activity that the code uses under a name no file declares, worked out from their callers.
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 定义单据 接口变量 (set in OnCreate when the subclass implements IBill_Check_Activity; kept in m_bill_check_activity)
        /// </summary>
        private IBill_Check_Activity jMy97ydtnL { get { return m_bill_check_activity; } set { m_bill_check_activity = value; } }

        /// <summary>Refer: the hook object (AddGoodsList_Last), the same as m_bill_check_activity</summary>
        private IBill_Check_Activity Refer { get { return m_bill_check_activity; } }

        // Views that OnCreate (Bill_Check_Activity.2.cs) looks up under these names; Bill_Check_Activity.cs declares
        // them under plain names in the same order (container, title, left/right buttons, right/left set layouts,
        // detail content layout).
        private ref BillContainer ASCpWy3oWT => ref billContainer;
        private ref BillContainer Slide_Layout => ref billContainer;
        private ref TextView rXvp9p9xie => ref titleTextView;
        private ref Button vKjppK67yn => ref button1;
        private ref Button o7ppwRYrE4 => ref button2;
        private ref LinearLayout cibpTBPunb => ref layout1;
        private ref LinearLayout mlupuOkhII => ref layout2;
        private ref LinearLayout O4MpROOafU => ref layout3;
        /// <summary>选择商品 分组按钮 (Resource.Id.BillCheck_D_Btn)</summary>
        private ImageButton t5opGxYTWq;
        /// <summary>单身 下拉/文本按钮 选择按钮 (set by Set_D_Ctrl_Edit)</summary>
        private Button d9GpeQDwh0;
        private Button dlWpvpEg0t;
        /// <summary>引用 / 返回 buttons of the reference mode</summary>
        private Button btnChecking;
        private Button Btn_Check_Remove;

        /// <summary>当前扫描的条码</summary>
        private string pKYpKuvBkB = "";
        /// <summary>条码查询字段 and its display name</summary>
        private string mgB9XL20IN = "";
        private string hHk9zmxH3s = "";
        /// <summary>扫描条码模式 / 条码规则 / 字体设置 flags of the settings menu</summary>
        private bool fNh9a6ldwm = false;
        private bool JLspUUTWI4 = false;
        private bool aftptSHcsv = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool aWRpfaR8cH = false;
        /// <summary>布局只初始化一次 (0: not yet)</summary>
        private int YJ3pQnFjCj = 0;
        /// <summary>验单菜单 (XML) read by the left menu</summary>
        private DataSet hQdpgee1jj;
        /// <summary>待加入的商品行 (moved into D_DataTable one at a time)</summary>
        private List<object> xJ9p4U0Lo2 = new List<object>();
        /// <summary>拆单 rows cut from the source list</summary>
        private List<DataRow> D_DataTable_Source_CutList = new List<DataRow>();

        // 批量验单 (Bill_Check_Activity.39.cs): the bill IDs to check, the counts and the failed IDs of the run, the
        // last error text, and the bill printed afterwards.
        private string[] M_IDList = new string[0];
        private List<string> Error_M_IDList = new List<string>();
        private int SuccessNum = 0;
        private int ExistNum = 0;
        private int Total = 0;
        private string Error_Str = "";
        private bool IsShowMessage = true;
        private string PrintID = "";

        /// <summary>The date/time field that the EditText1_* handlers (Bill_Check_Activity.43.cs) set, and its control.</summary>
        private EditText EditText1;
        private Struct_Class.CtrlMessage _Ctrl;
        /// <summary>查找框 and result list of the pick dialog that ComBoxMyItemsFindEventHandler filters.</summary>
        private EditText Dialog_Text;
        private ListView Dialog_ListView;

        /// <summary>报错 on this screen (FunctionSet.MessgeError with this activity as the context).</summary>
        private void MessgeError(System.Exception ex, string Message, string Title, string BillName, bool IsShow)
        {
            FunctionSet.MessgeError(this, ex, Message, Title, BillName, IsShow);
        }

        /// <summary>
        /// Hidden-string accessor used by the nested helper classes (the table is not in the project).
        /// </summary>
        private static string MyStr(int offset) { return HiddenStrings.HiddenStringTable.Get(offset); }

        public partial class SelectGoods_Int_Task
        {
            /// <summary>等待框 shown while the task runs (isWaitCtrl)</summary>
            private ref bool sGtffmU71A => ref isWaitCtrl;

            /// <summary>等待框 cancel button: asks the task to stop (IsConnClose)</summary>
            private void p7vfOOowUl(object sender, System.EventArgs e)
            {
                IsConnClose(sender, e);
            }
        }

        private sealed partial class dm
        {
            /// <summary>
            /// The screen that the goods-adding steps work on.
            /// </summary>
            public Bill_Check_Activity ads;
            public Context context;
            /// <summary>
            /// The goods row into which the new quantity is merged (null: a new line).
            /// </summary>
            public DataRow Old_GoodsRow;
            /// <summary>
            /// The goods row the update steps write back.
            /// </summary>
            public DataRow GoodsRow;
            public bool IsClearGoodsCtrl;
            public bool IsReSetD_LayOut;
        }
    

        /// <summary>查询功能取消功能: cancelling the goods query drops the selected row and the loaded tables
        /// (as the colour/size bill screen does).</summary>
        private void Goods_SelectMessageCancel(params object[] sender)
        {
            try
            {
                this.SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "XH_Function_Class", this.BillName ?? "", true);
            }
        }

        /// <summary>Cancel of the goods query started by SelectGoods_Int_Task.</summary>
        private void Cancel_Click(params object[] sender)
        {
            Goods_SelectMessageCancel(sender);
        }

        /// <summary>标题栏 左/右 buttons: open or close the left / right menu (Mainmenu_Click / Bill_Check_Activity_Click).</summary>
        private void BtnLeft_Click(object sender, System.EventArgs e)
        {
            Mainmenu_Click(sender, e);
        }

        private void BtnRight_Click(object sender, System.EventArgs e)
        {
            Bill_Check_Activity_Click(sender, e);
        }
    

        /// <summary>保存 button (Btn_Save_Click).</summary>
        private void Save_Btn_Click(object sender, System.EventArgs e)
        {
            Btn_Save_Click(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Btn_SelectBill_Click, BillSelect_Activity).</summary>
        private void Select_Btn_Click(object sender, System.EventArgs e)
        {
            Btn_SelectBill_Click(sender, e);
        }
    }
}
