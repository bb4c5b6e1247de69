using System;
using Android.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// Handlers of the SN check screen that its halves attach by name and that no half declares. The
    /// header-field builder (.13.cs) is a copy of 004 Bill_Check_Activity.6.cs / Bill_Activity.10.cs;
    /// each handler does what the handler at the same place there does.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>Delete button of a header field; it starts hidden. The sibling copy (004
        /// Bill_Check_Activity.6.cs) gives it an empty handler.</summary>
        private void N_btn_del_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Enter button of a select header field; it is kept on the control only to be
        /// enabled or disabled. The sibling copy's handler does nothing.</summary>
        private void Btn_EditDocClick(object sender, EventArgs e)
        {
        }

        /// <summary>Focus change attached to every header field after its own handlers. The
        /// sibling copy leaves this handler empty.</summary>
        private void SetFocus(object sender, View.FocusChangeEventArgs e)
        {
        }

        /// <summary>A tap on a field's label hides the soft keyboard (004 Bill_Activity.38.cs
        /// Label_Click).</summary>
        private void Label_Click(TextView N_Lab)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None);
            imm.Dispose();
        }

        /// <summary>The prompt sound (the default sound file of Play_Error_Sound).</summary>
        private void PlaySound()
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this);
        }

        /// <summary>A prompt sound of the given kind ("WARN"); the project has one prompt sound
        /// file, so every kind plays it.</summary>
        private void PlayDefineSound(string SoundType)
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this);
        }

        /// <summary>"测试过账提示音" of the check settings dialog (.9.cs): plays the prompt sound.</summary>
        private void Dialog_ButtonBill_Setting_Seting_2_Click(object sender, EventArgs e)
        {
            PlaySound();
        }

        /// <summary>"确实要判单" of the "post the bill without lines?" question (.7.cs). Posting is
        /// not implemented for this menu item, as the same case says when the bill has lines.</summary>
        private void Button1_ClickEvent(object sender, EventArgs e)
        {
            Global_Variables.FunctionSet.MessgeError(this, null, "暂时未实现此功能", "", "", true);
        }

        /// <summary>Posted just before the saved bill is uploaded (.15.cs). The sibling copy of this
        /// save (004 Bill_Activity.12.cs) says "已完成..." in the wait dialog at the same point.</summary>
        private void PrepareUpload()
        {
            if (progressDialog != null)
            {
                progressDialog.SetMessage("已完成...");
            }
        }
    }
}
