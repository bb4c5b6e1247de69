// Stand-in for the runtime hooks of the code protector that the app was built with: several screens call one of
// them first thing in OnCreate, handing over the screen (GCLJJsFRypNQtt3fjt..., JiamiManager, XH_WaitCra,
// CrashApplication; CrashHelper and OffLine_Inventory_CS, which 004's UserModule and OffLine_Inventory_Activity
// call before base.OnCreate). The protector's runtime is not in the project and its hooks return nothing, so on the
// stand-in phone they do nothing. None of them is the app's licence check, which stays in
// FentaRix.SystemStartActivity and is not touched.
using Android.Content;

namespace GCLJJsFRypNQtt3fjt
{
    public static class cPAqR8S5uoJskt8FdK
    {
        public static void mdhYR9JuiBmmN(Context context) { }
    }
}

namespace FentaRix
{
    public sealed class JiamiManager
    {
        public static JiamiManager Instance { get; } = new JiamiManager();
        public void Jiami(Context context) { }
    }

    public static class XH_WaitCra
    {
        public static void OverWrite(Context context) { }
    }

    public static class CrashApplication
    {
        public static void AttachBaseContext(Context context) { }
    }

    public static class CrashHelper
    {
        public static void CaughtException(Context context) { }
    }

    public static class OffLine_Inventory_CS
    {
        public static void OffLine_Inventory_OnCreate(Context context) { }
    }
}
