/*
 * Holds the message-box OK caption, read once from HiddenStringTable when the class is first used.
 * Also provides a helper that runs PubFunction.Set_Language on an activity and returns
 * CultureInfo.CurrentCulture as it stands afterwards.
 */
using System.Globalization;
using Android.App;

namespace FentaRix
{
    /// <summary>
    /// 语言：提示标题文字（表不在项目中，取隐藏字串表中以其名称标记的值）与画面语言设定。
    /// </summary>
    public static class Language
    {
        public static string MessageBox_OK = HiddenStrings.HiddenStringTable.Get("Language.MessageBox_OK");

        public static class AndroidLanguage
        {
            /// <summary>
            /// 画面取设备当前语言（即 PubFunction.Set_Language），返回当前区域
            /// </summary>
            public static CultureInfo SetLanguage(Activity activity)
            {
                PubFunction.Set_Language(activity);
                return CultureInfo.CurrentCulture;
            }
        }
    }
}
