using Android.App;
using Android.Widget;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>Short notice of the WeChat-pay dialog (.3.cs), shown as a toast as the FZ copy does.</summary>
        private void PromptShows(string Message)
        {
            Toast.MakeText(this, Message, ToastLength.Long).Show();
        }
    }
}
