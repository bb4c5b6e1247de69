using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace XH_Bill
{
    /// <summary>
    /// 软键盘帮助: hides the soft keyboard for a field (Bill_Activity, when a field loses the focus).
    /// </summary>
    public class KeyboardHelperClass
    {
        private readonly Context context;

        public KeyboardHelperClass(Context context)
        {
            this.context = context;
        }

        /// <summary>隐藏系统键盘</summary>
        public void hideSystemKeyBoard(View view)
        {
            InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }
    }
}
