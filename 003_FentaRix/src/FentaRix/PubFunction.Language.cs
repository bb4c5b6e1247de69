using Android.App;
using Android.Content.Res;

namespace FentaRix
{
    public partial class PubFunction
    {
        /// <summary>
        /// 設定語言: the screen's resources take the device's current language before its layout
        /// is built (call before base.OnCreate).
        /// </summary>
        public static void Set_Language(Activity activity)
        {
            try
            {
                Configuration config = activity.Resources.Configuration;
                config.Locale = Java.Util.Locale.Default;
                activity.Resources.UpdateConfiguration(config, activity.Resources.DisplayMetrics);
            }
            catch
            {
            }
        }
    }
}
