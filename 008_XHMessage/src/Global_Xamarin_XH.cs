using Android.App;

namespace XH_Message
{
    /// <summary>
    /// 界面语言：在 base.OnCreate 之前调用，让画面按程序设定的语言载入。
    /// 程序没有可选的界面语言（所有文字为中文），没有要切换的设定，画面使用系统语言。
    /// </summary>
    public static class Global_Xamarin_XH
    {
        public static void SetLanguage_Xamarin(Activity activity)
        {
        }
    }
}
