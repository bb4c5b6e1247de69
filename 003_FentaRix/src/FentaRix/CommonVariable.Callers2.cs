using Android.Content;
using Android.Graphics;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class CommonVariable
        {
            /// <summary>
            /// 提示框：标题为 Title，内容为 Message；失败（MSG_false）时标题为红色
            /// </summary>
            public static void WithItMessageBox(Context context, string Title, string Message, Alert_item Type)
            {
                User_Dialog dialog = new User_Dialog(context, Resource.Style.MyDialog);
                dialog.SetTitle(Title);
                if (Type == Alert_item.MSG_false)
                {
                    dialog.SetTitleColor(Color.Red);
                }
                dialog.SetMessage(Message);
                dialog.Show();
            }
        }
    }
}
