// Stand-in for the analytics service (友盟统计) the app reports screen starts to; that service is
// not part of this build, so nothing is recorded or sent.
using Android.App;

namespace FentaRix
{
    public static class AppCenterHelper
    {
        public static void OnCreate(Activity activity)
        {
        }
    }
}
