using System;
using Android.App;

namespace MelriVia
{
    /// <summary>
    /// Steps of the FZ check screen that its halves call by name and that no half declares; each
    /// does what its caller and the code around it say.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>"是" of "delete this bill?" (.7.cs, shown while the bill has no lines): the
        /// bill's temporary rows are deleted, as the save prompt's "取消" does (.37.cs), and the
        /// form starts over.</summary>
        private void DeleteBill()
        {
            DeleteTemporaryTables(this, EventArgs.Empty);
            ResetBill();
        }
    }
}
