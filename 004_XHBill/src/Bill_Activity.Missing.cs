using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Activity that the code uses under a name no file declares, worked out from their callers.
    // Where the same thing is declared in Bill_Activity.cs under a plain name (same layout id, same use), the
    // other name refers to that field (ref-returning property, so that ref arguments and assignments reach it).
    public partial class Bill_Activity : Activity
    {
        /// <summary>单据扩展接口 (iBillActivity; also read as Bill_Custom / m_BitmapAdapters for Detail_Image_Select)</summary>
        private IBill_Activity enIwIRiViv { get { return iBillActivity; } }
        private IBill_Activity Bill_Custom { get { return iBillActivity; } }
        private IBill_Activity m_BitmapAdapters { get { return iBillActivity; } }

        /// <summary>单据容器 (BillContainer, Resource.Id.BillContainer)</summary>
        private ref BillContainer POMwX6VQVd => ref BillFrmContent;
        /// <summary>右 设置容器 (Resource.Id.Bill_Right_Set; IsAdd_Right_SetInge_View adds to it)</summary>
        private ref LinearLayout EVEw75TT19 => ref Bill_Right_LinearLayout;
        /// <summary>左 菜单容器 (Resource.Id.Bill_Left_Set; Left_Menu_Set fills it with buttons)</summary>
        private ref LinearLayout bvlwaecHKe => ref Bill_Right_LinearLayout_D;
        /// <summary>单头布局 (Resource.Id.Bill_M_Layout; Fill_Ctrl_M fills it)</summary>
        private ref LinearLayout Main_Panel_M => ref Bill_M_Layout;
        /// <summary>单身布局 (Resource.Id.Bill_D_Layout; Fill_Ctrl_D fills it)</summary>
        private ref LinearLayout IBMwoN2ngo => ref Bill_D_Layout;
        /// <summary>扫描类型文字 (Resource.Id.Bill_D_Text1, shown beside the barcode box)</summary>
        private ref TextView IV8wh3UuGM => ref lab_Bill_D_Text1;
        private ref TextView Label_BarCode => ref lab_Bill_D_Text1;
        /// <summary>条码扫描确认 计时</summary>
        private ref DateTime we1WQAMutm => ref Click_CompareWhen;

        /// <summary>当前单据 ID that the print steps of 1.1_Bill_Activity.cs use: the open bill's main ID.</summary>
        private ref string Select_SeedID => ref M_Main_ID;
        /// <summary>The screen as the context of the print steps.</summary>
        private Android.Content.Context context { get { return this; } }
        /// <summary>打印机选择 dialog</summary>
        private User_Dialog ShowList_P;

        /// <summary>条码查询字段 (the goods column a scan is looked up by) and its display name</summary>
        protected string Barcode_Char = "";
        protected string Barcode_Char_Name = "";
        private ref string ViPwZijT1I => ref Barcode_Char;
        private ref string YPUw1OEoc5 => ref Barcode_Char_Name;

        /// <summary>左侧菜单 (XML menu read by Left_Menu_Set)</summary>
        private DataSet dMwWUyMBYS;
        /// <summary>扫描条码模式 / 条码规则 check boxes of the settings menu</summary>
        private bool LIpwy4fIbl = false;
        private bool aSfwLZuoCX = false;
        /// <summary>当前扫描的条码</summary>
        private string GLBWpNCwiS = "";
        /// <summary>单头/单身 标识列 (M_SqlRow / D_SqlRow "记录列就是分隔呢")</summary>
        protected bool QZMwmrRat6 = false;
        protected bool MB1wkJukdH = false;
        /// <summary>修改后跳转的下一行设置 (M_SqlRow "UpdateNextLine")</summary>
        private string D2XwlpC5WX = "";
        /// <summary>单身关联字段 list (Check_Get_Relation_Column_List_D) and the upper-cased column names from it</summary>
        private string oXYwxBtbOT = "";
        private List<string> O5FwY4mocB = new List<string>();
        /// <summary>单身控件 删除按钮 hidden while set</summary>
        private bool evywrKFve3 = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool xlwWuatZBe = false;
        /// <summary>新单据 flag set before saving, checked after</summary>
        private bool NuwWGeQIZu = false;
        /// <summary>View hidden when the goods entry dialog opens</summary>
        private View rlTWTypfcV;
        /// <summary>Reference view whose margins are subtracted from the control widths</summary>
        private View xQLwEd9Jc8;

        private sealed partial class gn
        {
            /// <summary>The combo-box closure: the screen and the control whose items are listed.</summary>
            public go ant;
            /// <summary>查找框, result list and the dialog that holds them</summary>
            public EditText Dialog_Text;
            public ListView Dialog_ListView;
            public User_Dialog ShowList;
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

        /// <summary>单头/单身 标签按钮: open or close the left / right menu (LeftMenu_Click / RightMenu_Click).</summary>
        private void btn_LayoutLeft_Click(object sender, System.EventArgs e)
        {
            LeftMenu_Click(sender, e);
        }

        private void btn_LayoutRight_Click(object sender, System.EventArgs e)
        {
            RightMenu_Click(sender, e);
        }

        /// <summary>结束制单 confirmed: the screen closes.</summary>
        private void ConfirmExit_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        /// <summary>结束制单 cancelled: the dialog closes itself and the bill stays open.</summary>
        private void CancelExit_Click(object sender, System.EventArgs e)
        {
        }
    

        /// <summary>连续扫描 check box: opens the fast-barcode entry when ticked (FastBarcode_Open_Dialog).</summary>
        private void Check_Barcode_Click(object sender, System.EventArgs e)
        {
            FastBarcode_Open_Dialog(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Goto_BillDetail, BillSelect_Activity).</summary>
        private void Bill_Btn_Select_Click(object sender, System.EventArgs e)
        {
            Goto_BillDetail(sender, e);
        }
    }
}
