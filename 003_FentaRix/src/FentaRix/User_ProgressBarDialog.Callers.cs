using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// Members of the waiting dialog that the other parts use.
    /// </summary>
    public partial class User_ProgressBarDialog
    {
        /// <summary>
        /// 更改提示文字（即 SetMessage）
        /// </summary>
        public void ChangeMessage(string Str)
        {
            SetMessage(Str);
        }

        /// <summary>
        /// 进度提示：显示进度文字（第几行/共几行已在文字中）
        /// </summary>
        public void PDAUpDateByStrPrompt(string Str, int Count, int Index)
        {
            SetMessage(Str);
        }

        /// <summary>
        /// 提示文字控件
        /// </summary>
        public TextView Message
        {
            get { return _messageView; }
        }

        /// <summary>
        /// 保存后是否复制单据
        /// </summary>
        public bool IsBillCopy;
    }
}
