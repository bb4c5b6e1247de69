using System;
using Android.App;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Shared handlers of the dialog buttons that only close their dialog (as the FZ copy does with
        /// empty delegates), and the static fields that cache the delegates made from them.
        /// </summary>
        [Serializable]
        private sealed class ClickHandlers
        {
            public static readonly ClickHandlers Instance = new ClickHandlers();
            public static EventHandler CachedHandler16;
            public static EventHandler CachedHandler17;
            public static EventHandler CachedHandler18;
            public static EventHandler CachedHandler19;
            public static EventHandler CachedHandler20;
            public static EventHandler CachedHandler21;
            public static EventHandler CachedHandler22;
            public static EventHandler CachedHandler23;

            // The "stop" button of the busy dialog of ShowAutoUpdateBusyDialog; the stop was already
            // requested before the dialog opened, and the FZ copy leaves this button empty too.
            internal void StopAutoBill(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler02(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler03(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler04(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler08(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler17(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler18(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler19(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler20(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler21(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler22(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler23(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler24(object sender, EventArgs e)
            {
            }
        }
    }
}
