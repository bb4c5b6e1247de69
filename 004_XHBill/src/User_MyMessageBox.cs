using Android.Content;
using FentaRix;

namespace XH_Bill
{
    /// <summary>
    /// 消息框 of the bill save steps (Bill_Check_Activity.Save_Bill.cs: User_MyMessageBox.ShowDialog(context, message)):
    /// the app's error dialog (FunctionSet.MessgeError) with the message.
    /// </summary>
    public static class User_MyMessageBox
    {
        public static void ShowDialog(Context context, string Message)
        {
            Global_Variables.FunctionSet.MessgeError(context, null, Message, "", "", true);
        }
    }
}
