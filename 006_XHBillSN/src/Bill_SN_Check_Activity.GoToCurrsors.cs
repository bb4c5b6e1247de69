using System;
using Mono.Data.Sqlite;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Android.Widget;
using Android.Database;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Hardware;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables.CommonVariable;
using Android.Content.Res;
using XH_Bill;
using Android.Provider;
using Android.Webkit;

namespace XH_Bill_SN
{
    /// <summary>
    /// 验单页面
    /// </summary>
#if REPEATED_MEMBER // the [Activity] attribute is kept on the class's main file
    [Activity(Label = "验单引用",Icon ="@drawable/CheckBill")]
#endif
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 将焦点移到指定控件并按机型显示或隐藏键盘
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrentCtrl"></param>
        /// <param name="IsShowPrint"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GoToCurrsors(Context context, ref CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            // Does nothing when the control is null or its input type is InputTypes.Null, so
            // read-only fields never take focus or raise the keyboard.
            if (CurrentCtrl != null && CurrentCtrl.CtrlName.InputType != InputTypes.Null)
            {
                // Both focusable flags are set before RequestFocus, because a view that cannot
                // take focus ignores the request.
                CurrentCtrl.CtrlName.Focusable = true;
                CurrentCtrl.CtrlName.FocusableInTouchMode = true;
                CurrentCtrl.CtrlName.RequestFocus();
                //显示出键盘
                InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);                
                if (IsShowPrint == true)
                {
                    // The keyboard is forced open only when one of the three locale values appears
                    // in Android_Number_ALL; any other model has it hidden for this field's
                    // window.
                    if (Android_Number_ALL.Contains(SLOCALE) || Android_Number_ALL.Contains(SLOCALE_EN) || Android_Number_ALL.Contains(SLOCALE_JA))
                    {
                        // ToggleSoftInput flips the keyboard's current state instead of setting
                        // it, so calling this while the keyboard is already open may close it.
                        inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                    }
                    else
                    {
                        inputManager.HideSoftInputFromWindow(CurrentCtrl.CtrlName.WindowToken, 0);
                    }
                }
                else
                {
                    // When IsShowPrint is false the keyboard is toggled with no hide flag,
                    // whatever the device model.
                    inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                }
            }
        }
    }



}
