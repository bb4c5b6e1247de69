using System;

namespace FentaRix
{
    /// <summary>
    /// Members of the waiting dialog that the serial-number bill screens (006) call: the message
    /// and button text given as string resource ids, the progress number and the time a
    /// following success message stays up.
    /// </summary>
    public partial class User_ProgressBarDialog
    {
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
