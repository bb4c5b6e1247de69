using Android.Content;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// Members of User_Dialog that the other parts use.
    /// </summary>
    public partial class User_Dialog
    {
        /// <summary>
        /// 短提示
        /// </summary>
        public static void Show_Toast(Context context, string Message)
        {
            Toast.MakeText(context, Message, ToastLength.Short).Show();
        }

        /// <summary>
        /// 关闭对话框（可为 null）
        /// </summary>
        public static void CloseDialog(User_Dialog dialog)
        {
            if (dialog != null)
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            Dismiss();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void hide()
        {
            Hide();
        }

        /// <summary>
        /// 多选列表的勾选状态（即 ListItemChecked）
        /// </summary>
        public bool[] CheckItems
        {
            get { return ListItemChecked; }
            set { ListItemChecked = value; }
        }

        /// <summary>
        /// 多选列表第 Index 项是否勾选
        /// </summary>
        public bool GetListView_CheckBox(int Index)
        {
            return ListItemChecked != null && Index >= 0 && Index < ListItemChecked.Length && ListItemChecked[Index];
        }
    }
}
