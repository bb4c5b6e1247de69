using System;
using Android.App;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>"我知道了" of the "no connection to the server" notice: the notice closes (User_Dialog closes itself).</summary>
        private void Check_Y(object sender, EventArgs e)
        {
        }
    }
}
