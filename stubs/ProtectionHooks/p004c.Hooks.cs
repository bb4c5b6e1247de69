// Stand-in for two more pre-OnCreate hooks of the same kind as those in ProtectionHooks.cs (added by helper p004c):
// 004's UserModule and OffLine_Inventory_Activity hand the screen to them before base.OnCreate. Their runtime is not
// in the project and they return nothing, so on the stand-in phone they do nothing. Neither is the licence check.
using Android.Content;

namespace FentaRix
{
    public static class CrashHelper
    {
        public static void CaughtException(Context context) { }
    }

    public static class OffLine_Inventory_CS
    {
        public static void OffLine_Inventory_OnCreate(Context context) { }
    }
}
