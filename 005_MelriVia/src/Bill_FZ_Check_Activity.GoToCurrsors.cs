/*
 * Moves input focus to a given control and decides whether the soft keyboard is toggled or hidden,
 * and posts a view refresh onto the UI thread. InvokeOnUiThread wraps this activity and a context
 * in an ActivityContext and runs its RefreshViewState through RunOnUiThread. GoToCurrsors skips a
 * null control and controls whose InputType is Null, and focuses the control before touching the
 * keyboard.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Graphics;
using Android.Text;
using Android.Database;
using Android.Views.InputMethods;

using FentaRix;
using static FentaRix.Struct_Class;

using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private void InvokeOnUiThread(Context context)
        {
            ActivityContext state = new ActivityContext();
            state.Activity = this;
            state.context = context;
            // The cast throws when the context is not an Activity; the empty catch swallows that,
            // so no refresh is posted and the caller is not told.
            try
            {
                ((Activity)state.context).RunOnUiThread(new Action(state.RefreshViewState));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 跳转指定的光标
        /// </summary>
        protected void GoToCurrsors(Context context, ref CtrlMessage CurrentCtrl,bool IsShowPrint=true)
        {
            if (CurrentCtrl != null)
            {
                if (CurrentCtrl.CtrlName.InputType != InputTypes.Null)
                {
                    CurrentCtrl.CtrlName.Focusable = true;
                    CurrentCtrl.CtrlName.FocusableInTouchMode = true;
                    CurrentCtrl.CtrlName.RequestFocus();

                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);

                    if (IsShowPrint == true)
                    {
                        // If any of the three print-button names appears, the keyboard is toggled;
                        // otherwise it is hidden using the focused control's window token.
                        if (Global_Variables.CommonVariable.Android_Number_ALL.Contains("btnPrint") ||
                            Global_Variables.CommonVariable.Android_Number_ALL.Contains("btnPrint1") ||
                            Global_Variables.CommonVariable.Android_Number_ALL.Contains("btnPrint2"))
                        {
                            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                        }
                        else
                        {
                            imm.HideSoftInputFromWindow(CurrentCtrl.CtrlName.WindowToken, HideSoftInputFlags.None);
                        }
                    }
                    else
                    {
                        // With IsShowPrint false, the keyboard is always toggled, whatever the
                        // print-button names.
                        imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                    }
                }
            }
        }
    }
}
