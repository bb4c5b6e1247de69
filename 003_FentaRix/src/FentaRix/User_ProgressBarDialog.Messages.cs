using System;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// The waiting dialog's message and button as text or a string resource, its progress message and number, the
    /// time a following message stays up, whether the bill is copied after it is saved, and closing the dialog.
    /// </summary>
    public partial class User_ProgressBarDialog
    {
        /// <summary>Closes the waiting dialog (Dismiss).</summary>
        public void Close()
        {
            Dismiss();
        }

        /// <summary>Closes the waiting dialog (Dismiss).</summary>
        public void CloseDialog()
        {
            Dismiss();
        }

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

        /// <summary>The message as a string resource id (SetMessage(Resource.String.X)).</summary>
        public void SetMessage(int resId)
        {
            SetMessage(Context.GetString(resId));
        }

        /// <summary>The button text as a string resource id.</summary>
        public void SetButton(int resId, EventHandler handler = null)
        {
            SetButton(Context.GetString(resId), handler);
        }

        /// <summary>
        /// 进度：the callers write "正在添加(i/n)" into the message at the same time, so the
        /// number is kept for reading back.
        /// </summary>
        public void SetProgress(int value)
        {
            Progress = value;
        }

        /// <summary>The last value given to SetProgress.</summary>
        public int Progress;

        /// <summary>
        /// How long (ms) a message shown after this wait stays up; 0 leaves it open until it is
        /// closed (the callers pass it to UAlertDialog.DialogShow).
        /// </summary>
        public int MessageTime;
    }
}
