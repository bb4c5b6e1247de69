// Stand-in for the TraceDroid crash-report library (it collects stack traces of crashes and sends
// them to its server); that service is not part of this build, so nothing is collected or sent.
using Android.App;

namespace FentaRix
{
    public static class TraceDroid
    {
        public static void Trace(Activity activity)
        {
        }
    }
}
