using Android.Content;

namespace XH_Bill
{
    /// <summary>
    /// The toast that shows a custom view while a combo list is filtered (Bill_Activity.ComBox_OnClick.cs). The two
    /// switches say whether showing it again restarts its display time and re-applies its gravity;
    /// the screen turns both off.
    /// </summary>
    public class teness_Toast : Android.Widget.Toast
    {
        public bool ResetTime = true;
        public bool ResetGravity = true;

        public teness_Toast(Context context) : base(context)
        {
        }

        public void SetResetTime(bool reset)
        {
            ResetTime = reset;
        }

        public void SetResetGravity(bool reset)
        {
            ResetGravity = reset;
        }
    }
}
