using System;
using System.Data;
using Android.App;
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
    }
}
