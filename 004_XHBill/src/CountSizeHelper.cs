using Android.Content;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 屏幕尺寸 for the quick-scan dialog of Bill_Assemble_Activity.Show_RefreshCtrl.cs: the screen width the app measured
    /// at start (CommonVariable.Android_ScreenWidth).
    /// </summary>
    public class CountSizeHelper
    {
        readonly Context context;

        CountSizeHelper(Context context)
        {
            this.context = context;
        }

        public static CountSizeHelper Instance(Context context)
        {
            return new CountSizeHelper(context);
        }

        public int getScreenWidth()
        {
            return Global_Variables.CommonVariable.Android_ScreenWidth;
        }
    }
}
