/*
 * Gives an editable control focus and shows or hides the soft keyboard, and queues a control
 * refresh on the UI thread. GoToCurrsors decides between keyboard calls from its flag and the
 * contents of CommonVariable.Android_Number_ALL, while ShowOnUiThread passes this activity and a
 * context to a ControlStateRefresher.
 */
using System;
using System.Linq;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;
using Android.Util;
using Android.Text;
using Android.Views;
using Android.App;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Hardware;
using Android.Views.Animations;
using Android.Content;
using Android.Media;
using Java.IO;
using Java.Net;
using System.Timers;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Content.Res;
using FentaRix;

namespace MelriVia
{
    public partial class Bill_FZ_Activity
    {
        protected  void GoToCurrsors(Context context, ref CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            // Null controls and controls whose InputType is Null are skipped, so they never take
            // focus.
            if (CurrentCtrl != null && CurrentCtrl.CtrlName.InputType != InputTypes.Null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(LifecycleState.InputMethodService);  //得到输入管理对象
                // Both focusable flags are set first because RequestFocus is refused by a view
                // that cannot take focus.
                CurrentCtrl.CtrlName.Focusable = true;
                CurrentCtrl.CtrlName.FocusableInTouchMode = true;
                CurrentCtrl.CtrlName.RequestFocus();
                if (IsShowPrint)
                {
                    // If any of the three values is listed, the keyboard is toggled with the
                    // Forced flag; otherwise it is hidden for this control's window.
                    if (CommonVariable.Android_Number_ALL.Contains(LifecycleState.Android1900) || CommonVariable.Android_Number_ALL.Contains(LifecycleState.Android1920) || CommonVariable.Android_Number_ALL.Contains(LifecycleState.Android1930))
                    {
                        inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                    }
                    else
                        inputMethodManager.HideSoftInputFromWindow(CurrentCtrl.CtrlName.WindowToken, 0);
                }
                else
                {
                    // ToggleSoftInput flips the keyboard's current state, so an already visible
                    // keyboard would be hidden.
                    inputMethodManager.ToggleSoftInput(ShowFlags.Forced, 0);
                }
            }
        }
        private void ShowOnUiThread(Context e)
        {
            ControlStateRefresher refresher = new ControlStateRefresher();
            refresher.Activity = this;
            refresher.context = e;
            // Any exception, including a failed cast of the context to Activity, is swallowed and
            // the refresh is simply not posted.
            try
            {
                ((Activity)refresher.context).RunOnUiThread(new Action(refresher.RefreshControls));
            }
            catch
            {
            }
        }
    }
}
