namespace XH_Bill_SN
{
    /// <summary>
    /// The "on" value a per-bill login setting is compared with (Bill_SN_Check_Activity.2.cs
    /// "<BillName>_IsShowStockQty"). The sibling settings of this kind (Bill_SN_Activity.16.cs
    /// "_IsAutoLo", 005 Bill_FZ_Check_Activity.17.cs "_IsShowCodeAndName") compare with "1".
    /// </summary>
    internal static class Temporary_Login
    {
        public const string F14iOxphsODG5dFn = "1";
    }
}

namespace XH_Bill_SN
{
    /// <summary>
    /// Key action of a key code in the SN dialog (Bill_SN_Activity.22.cs): "Only a key that
    /// ReadKeyCode maps to 1 acts as confirm" — Enter (and the D-pad centre a scanner may send).
    /// </summary>
    internal static class ReadKeyCodeAction
    {
        public static int ReadKeyCode(int KeyCode)
        {
            if (KeyCode == (int)Android.Views.Keycode.Enter || KeyCode == (int)Android.Views.Keycode.DpadCenter)
            {
                return 1;
            }
            return 0;
        }
    }
}
