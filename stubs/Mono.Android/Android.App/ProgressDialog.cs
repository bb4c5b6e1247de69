// Stand-in for Android.App.ProgressDialog: an alert dialog with a message and a progress value.
using System;
using Android.Content;

namespace Android.App
{
    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }

        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;
        public ProgressDialogStyle Style { get; private set; }
        public void IncrementProgressBy(int diff) => Progress += diff;
        public void SetProgress(int value) => Progress = value;

        public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message, indeterminate, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title);
            d.SetMessage(message);
            d.Indeterminate = indeterminate;
            d.SetCancelable(cancelable);
            d.Show();
            return d;
        }
    }

    /// <summary>Stand-in for Android.App.TimePickerDialog: OK reports the hour and minute it holds.</summary>
    public partial class TimePickerDialog : AlertDialog
    {
        /// <summary>
        /// is24HourView is ignored in this stub, unlike Android, which shows a 24-hour or AM/PM
        /// picker as it asks.
        /// </summary>
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            Hour = hourOfDay; Minute = minute;
            Put(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(Hour, Minute)), null);
            Put(DialogButtonType.Negative, "Cancel", null, null);
        }
        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public void UpdateTime(int hourOfDay, int minute) { Hour = hourOfDay; Minute = minute; }

        public partial class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}
