using System;
using Android.App;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// The compiler's holder of this class's capture-free button handlers (Bill_Check_Activity.35.cs
        /// and .40.cs): xt is its one instance, yo/yp the cached delegates, zm..zr the handler bodies.
        /// Each is the button of a dialog that only closes it (the image preview's close button, the
        /// "keep the row" button, the dismiss buttons of the print prompts, whose printing runs from the
        /// other button); having no captures, they reach no state, so their bodies are empty and the
        /// dialog closes itself on any button.
        /// </summary>
        [Serializable]
        private sealed class bx
        {
            public static readonly bx xt = new bx();
            public static EventHandler yo;
            public static EventHandler yp;

            internal void zm(object sender, EventArgs e) { }
            internal void zn(object sender, EventArgs e) { }
            internal void zo(object sender, EventArgs e) { }
            internal void zp(object sender, EventArgs e) { }
            internal void zq(object sender, EventArgs e) { }
            internal void zr(object sender, EventArgs e) { }
        }
    }
}
