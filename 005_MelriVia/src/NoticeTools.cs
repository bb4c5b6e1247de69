using Android.Content;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// Short notices of the FZ check screen. Where the FZ bill screen (Bill_FZ_Activity.AddGoodsList.cs) shows
    /// the same add-line refusal as a long toast, the check screen (Bill_FZ_Check_Activity.AddGoodsList.cs)
    /// shows it through this class.
    /// </summary>
    internal class NoticeTools
    {
        private readonly Context context;

        internal NoticeTools(Context context)
        {
            this.context = context;
        }

        /// <summary>Shows the message as a toast; a Level above 1 shows it for the long time.</summary>
        internal void ShowMessageBox(string Message, int Level)
        {
            Toast.MakeText(context, Message, Level > 1 ? ToastLength.Long : ToastLength.Short).Show();
        }
    }

    /// <summary>
    /// Error captions by code ("E200SqlError"). No table of codes is part of the project, so the
    /// code itself is the caption.
    /// </summary>
    internal static class ErrorMessge
    {
        internal static string getErrorMessge(string Code)
        {
            return Code;
        }
    }
}
