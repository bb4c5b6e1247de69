using System;
using Android.App;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>"我手滑了" (tapped by mistake) of the "post the bill without lines?" question: nothing is posted.</summary>
        private void Button2_ClickEvent(object sender, EventArgs e)
        {
        }
    }
}
