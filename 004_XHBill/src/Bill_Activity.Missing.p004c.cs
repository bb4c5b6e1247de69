using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using FentaRix;

namespace XH_Bill
{
    // Members of Bill_Activity that its halves call under names no file declares (helper p004c); each forwards to the
    // step that does the same under its plain name.
    public partial class Bill_Activity : Activity
    {
        /// <summary>合计 on the UI thread (SumValue): the goods-count line, as 005's copy runs UpdateGoodsCountWithPrice.</summary>
        private void a2WwF82Dut()
        {
            Update_Goods_Count();
        }

        /// <summary>实体机回车键 on a detail field (Bill_Activity.17.cs): 回车转换, EditText_KeyUpEvent.</summary>
        private bool LConFirm_KeyUp(View v, KeyEvent e)
        {
            return EditText_KeyUpEvent(v, e);
        }

        /// <summary>商品编码框的回车按钮: Enter on the goods-number field, as 005's copy does for its enter button.</summary>
        private void btnParam_Enter_Click(object sender, EventArgs e)
        {
            GoodsNumber_KeyUpEvent(Ctrl_D_GoodsNumber?.CtrlName, null);
        }

        /// <summary>界面数据赋值: writes the loaded header row into the header controls (Show_M_CtrlList_Data).</summary>
        private void Set_TemporarySingle_CtrlValue(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>The screen whose waiting dialog the save step (Bill_Activity.13.cs) shows and dismisses: this one.</summary>
        private Bill_Activity listfileActivity => this;

        /// <summary>保存中,请稍候 dialog: the screen's progress dialog, made when first needed.</summary>
        private User_ProgressBarDialog ProgressDialog_Loading => UShowDialog ??= new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);

        /// <summary>The captured state of the edit dialog's 确认 handler (ew.EditDialog_Confirm, Bill_Activity.38.cs): the
        /// button whose text takes the typed value, the screen's context for the keyboard, and the dialog.</summary>
        private sealed partial class ew
        {
            internal EditTarget ajg;
            internal User_Dialog Edit_Dialog;
        }

        /// <summary>The button the edit dialog writes back to (btn_E) and where its context comes from (aje.ajd).</summary>
        private sealed class EditTarget
        {
            internal View btn_E;
            internal EditOwner aje;
        }

        private sealed class EditOwner
        {
            internal Context ajd;
        }

        /// <summary>OK of the "执行成功，单据号：…" message after the save (Bill_Activity.11.cs): the bill is done, the screen closes.</summary>
        private void FinishClick(object sender, EventArgs e)
        {
            Finish();
        }
    }

    /// <summary>State of the bill screen that the save step (Bill_Activity.11.cs) reads when it ends.</summary>
    internal static class Change_Bill_Class
    {
        /// <summary>The bill screen has already been closed: the save's success message then has nothing to close.
        /// Nothing in the project sets it, so it stays false.</summary>
        public static bool Bill_Activity_IsClose;
    }
}
