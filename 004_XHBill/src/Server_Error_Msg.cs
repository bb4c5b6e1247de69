/*
 * Shows a fixed server-error alert and closes the activity that owns the dialog when the user
 * confirms.
 */
namespace XH_Bill
{
    using Android.App;
    using Android.Content;
    using System;

    internal class Server_Error_Msg
    {
        internal static void Show_ServerError(Context context)
        {
            try
            {
                // The context passed in must be an Activity for Confirm_Click's cast to succeed.
                new AlertDialog.Builder(context).SetIcon(0x7f0300b1).SetTitle("消息").SetMessage("服务器异常，请联系管理员!").SetPositiveButton("确认", Confirm_Click).Show();
            }
            catch (Exception)
            {
            }
        }

        private static void Confirm_Click(object e, DialogClickEventArgs i)
        {
            try
            {
                ((Activity) ((AlertDialog) e).Context).Finish();
            }
            catch (Exception)
            {
            }
        }
    }
}
