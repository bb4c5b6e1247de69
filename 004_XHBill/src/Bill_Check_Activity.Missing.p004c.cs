using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Check_Activity that its halves use under names no file declares (helper p004c).
    public partial class Bill_Check_Activity : Activity
    {
        protected partial class User_Privilege
        {
            /// <summary>The unit id of the goods row just picked (Bill_Check_Activity.17.cs), kept for the save.</summary>
            public static string Save_TempUnitID = "";
        }

        /// <summary>What ErrorDisplay (Bill_Check_Activity.40.cs) reports for: the screen and the context its box shows on.</summary>
        private sealed class cr
        {
            public Bill_Check_Activity abn;
            public Context context;
        }

        /// <summary>The state dh (Bill_Check_Activity.40.cs) carries; nothing reads it.</summary>
        private sealed class di
        {
        }

        /// <summary>Loading state of the header data (SaveCancel clears it when it ends).</summary>
        private sealed class LoadState
        {
            public bool IsLoading;
        }

        private readonly LoadState M_LoadDataRead = new LoadState();

        /// <summary>The message helper Bill_Check_Activity.17.cs calls: a message box with a title.</summary>
        private static class Comm
        {
            public static void ShowMessage(Context context, string message, string title)
            {
                Global_Variables.FunctionSet.MessageBox(context, message, title);
            }
        }

        /// <summary>"无引用录单" in the no-shipment-number prompt (Bill_Check_Activity.10.cs): the entry goes on on this
        /// screen; the dialog closes itself.</summary>
        private void Button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>"返回" in the same prompt: back to the screen; the dialog closes itself.</summary>
        private void Button2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Key listener of the header text fields (Bill_Check_Activity.6.cs): the screen's EditKeyUpEvent.</summary>
        private bool Text_KeyUpEvent(View v, KeyEvent e)
        {
            return EditKeyUpEvent(v, e);
        }

        /// <summary>Tap on the bill-number field (Bill_Check_Activity.6.cs): Num_ClcikToCode, which lets the number be
        /// typed (005's copy of this screen does the same as EnableBillNumberInput).</summary>
        private void Ctrl_Bill_Number_Click(object sender, EventArgs e)
        {
            Num_ClcikToCode(sender, e);
        }

        /// <summary>启用主表镜像 (Bill_Check_Activity.4.cs): shows the loaded header row in the header fields, the screen's
        /// ShowValue, which nothing else calls (the bill screens do the same with Show_M_CtrlList_Data / DefaultToEditText).</summary>
        private void About_MainMirror(DataRow dr)
        {
            ShowValue(dr);
        }

        /// <summary>填充新的表体一行记录对控件的赋值 (Fill_D_CtrlValue_UI, on the UI thread): fills the detail fields from
        /// the goods row just found (SelectRow), the screen's Change_Fill_D_Ctrl, which nothing else calls.</summary>
        private void FindGoodsInfo_OldGoods_UI(Context context)
        {
            Change_Fill_D_Ctrl(SelectRow);
        }

        /// <summary>Paging of the goods summary (Bill_Check_Activity.36.cs resets it before a picked goods is added):
        /// whether the summary page is showing, its page and its rows. Nothing else in the project pages the summary,
        /// so it stays off.</summary>
        private bool bill_IsSumPage;
        private int bill_PageIndex;
        private readonly List<DataRow> Bill_SumList = new List<DataRow>();

        /// <summary>重新布局从表 as Bill_Check_Activity.42.cs names it: ResetD_LayOut.</summary>
        private void ReSet_D_LayOut()
        {
            ResetD_LayOut();
        }

        /// <summary>Goods rows waiting to be added after the detail panel is rebuilt (Bill_Check_Activity.42.cs adds the
        /// first and clears the list); nothing else in the project queues one.</summary>
        private readonly System.Collections.ArrayList Pending_GoodsRows = new System.Collections.ArrayList();

        /// <summary>The goods code being entered, cleared once a line is done (Bill_Check_Activity.42.cs).</summary>
        private string Input_Goods_Code = "";
    }
}
