// Stand-in for the Umeng analytics SDK binding (Com.Umeng.Analytics.MobclickAgent), which screens call as they open
// to count the visit. The SDK and its service can't be had here: nothing is counted or sent.
using Android.Content;

namespace Com.Umeng.Analytics
{
    public static partial class MobclickAgent
    {
        public static void onCreate(Context context) { }
        public static void onResume(Context context) { }
    }
}
