using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>消息框 kinds of CommonVariable.WithItMessageBox: MSG_false reports a failed step.</summary>
        public enum Alert_item
        {
            MSG_false = 0
        }

        public partial class CommonVariable
        {
            /// <summary>
            /// 带提示的消息框 (004 Bill_Check_Activity.12.cs, after a failed save: WithItMessageBox(context, message,
            /// "操作失败:" + message, Alert_item.MSG_false)): the app's error dialog with the title line and the message.
            /// </summary>
            public static void WithItMessageBox(Context context, string Message, string Title, Alert_item Item)
            {
                FunctionSet.MessgeError(context, null, Message, Title, "", true);
            }
        }
    }
}
