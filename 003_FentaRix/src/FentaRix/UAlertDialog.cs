using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// A plain message box (006 Bill_SN_Activity.SaveBillOrder.cs: "单据保存成功", "单据保存失败:..."): title,
    /// message and 确定; with a time (ms, from User_ProgressBarDialog.MessageTime) above 0 it also
    /// closes by itself after that time.
    /// </summary>
    public class UAlertDialog
    {
        private readonly Context context;

        public UAlertDialog(Context context)
        {
            this.context = context;
        }

        public void DialogShow(string Title, string Message, int MessageTime = 0)
        {
            AlertDialog Dialog = new AlertDialog.Builder(context).SetTitle(Title).SetMessage(Message)
                .SetPositiveButton("确定", (s, e) => { }).Show();
            if (MessageTime > 0 && context is Activity)
            {
                Task.Delay(MessageTime).ContinueWith(t => ((Activity)context).RunOnUiThread(() =>
                {
                    try { Dialog.Dismiss(); } catch { }
                }));
            }
        }
    }
}
