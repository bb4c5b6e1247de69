using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that the code uses under a name no file declares, worked out from their callers.
    // Where Bill_Assemble_Activity.cs declares the same view under a plain name (same layout id, same use), the other
    // name refers to that field (ref-returning property, so that ref arguments and assignments reach it).
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 单据扩展接口 (the hook object kept in Edit_Bill2, set in OnCreate when the subclass implements IBill2_Activity)
        /// </summary>
        private IBill2_Activity p1MGuH9p5u { get { return Edit_Bill2; } }

        /// <summary>侧滑容器 (Resource.Id.BillContainer)</summary>
        private ref BillContainer cyUGPZVuWH => ref Bill_Container;
        /// <summary>右 设置菜单 (Resource.Id.Bill_Right_Set)</summary>
        private ref LinearLayout zDHG0mK9Iv => ref Right_Menu_Layout;
        /// <summary>单据标题 (Resource.Id.BillCheck_Title_TextView)</summary>
        private ref TextView L8GGDvNPXU => ref Title_TextView;
        /// <summary>选择商品 分组按钮 (Resource.Id.BillCheck_D_Btn)</summary>
        private ref ImageButton BFXGCjc24H => ref btnBarcode;

        /// <summary>序列号 controls of the detail (null unless the bill's layout has serial-number fields)</summary>
        protected Struct_Class.CtrlMessage Ctrl_D_SeriesNo, Ctrl_D_SeriesNo_ProductDate, Ctrl_D_SeriesNo_ValidDate;
        /// <summary>页签名称 (OnCreate_Before may rename the two tabs)</summary>
        private string qVAGWeXLMt = "";
        private string JErGT5m0Kh = "";
        /// <summary>左侧菜单 (XML menu)</summary>
        private DataSet nAPGZCujx8;
        /// <summary>当前扫描的条码</summary>
        private string CTsGmMLqKa = "";
        /// <summary>条码查询字段 and the scan-mode flags of the settings menu</summary>
        private string JlCGKVPf0K = "";
        private bool GLcGva73pH = false;
        private bool FHYGOd7EiI = false;
        /// <summary>价格计算进行中 (stops the recursive call)</summary>
        private bool HmSGBRtC4F = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool gDjGodcubE = false;
        /// <summary>单头/单身 "IgInsertOnly" settings</summary>
        protected bool G0GGf2xjEU = false;
        protected bool woFGMOoal8 = false;
        /// <summary>保存进行中</summary>
        private bool ofjG15BASG = false;
        /// <summary>单身/单头 关联字段 lists and the upper-cased detail columns from them</summary>
        private string jhtGRyyXxC = "";
        private string VxfGgqN4PC = "";
        private List<string> vN6G4djIoF = new List<string>();
        /// <summary>单据状态字段 (M_SqlRow "UId_Columns")</summary>
        private string dklGtnjiAI = "";
        /// <summary>账存库存 label</summary>
        private TextView oexGVAmna1;
        /// <summary>单身 下拉/文本按钮 选择按钮 (set while building the detail controls)</summary>
        private Button YZkGdHgSVb;
        private Button J7PGLV8lHf;
        /// <summary>单身控件区 (moved between the two detail tabs): the layout OnCreate finds as layout_2 (Bill_Check_Tabs_LayOut1)</summary>
        private ref LinearLayout QgQG8Fn8k9 => ref layout_2;
        /// <summary>Reference view whose margins are subtracted from the control widths</summary>
        private View SSmGYlerxt;
        /// <summary>圆整方式 value shown in the settings</summary>
        private string Tc7GiqdDyR = "";
    

        /// <summary>显示等待框 (等待：正在处理单据数据……) while the saved bill is checked and printed.</summary>
        private void Show_progressDialog()
        {
            UShowDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, GetString(FentaRix.Resource.String.Function_Wait), GetString(FentaRix.Resource.String.System_Message_10));
            UShowDialog.IsShowBtn = false;
            UShowDialog.Show();
        }

        /// <summary>关闭等待框 (Dismiss_UShowDialog_Safe)</summary>
        private void Close_progressDialog()
        {
            Dismiss_UShowDialog_Safe();
        }

        private void CloseLoadDialog()
        {
            Dismiss_UShowDialog_Safe();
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

        /// <summary>标题栏 左/右 buttons: open or close the left / right menu (BillMenu_IsOpened / RightBillMenu_IsOpened).</summary>
        private void BillCheck_BtnLeft_Onclick(object sender, System.EventArgs e)
        {
            BillMenu_IsOpened(sender, e);
        }

        private void BillCheck_BtnRight_Onclick(object sender, System.EventArgs e)
        {
            RightBillMenu_IsOpened(sender, e);
        }
    

        /// <summary>轨迹条码 check box (Check_Barcode_Track).</summary>
        private void Check_Barcode_Click(object sender, System.EventArgs e)
        {
            Check_Barcode_Track(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Imagebtn_BillSelect_Click, BillSelect_Activity).</summary>
        private void Bill_Btn_Select_Click(object sender, System.EventArgs e)
        {
            Imagebtn_BillSelect_Click(sender, e);
        }

        /// <summary>新单 button (btn_Main_Bill_Add_Click).</summary>
        private void Bill_Btn_New_Click(object sender, System.EventArgs e)
        {
            btn_Main_Bill_Add_Click(sender, e);
        }
    }
}
