using Android.Views;

namespace XH_Bill_SN
{
    /// <summary>
    /// A key event that the SN bill screen makes up itself (Bill_SN_Activity.Set_D_Ctrl_Edit.cs): "The
    /// KeyEventArgs has no view or key event behind it, only Keycode.Enter with ActionUp". It is
    /// handed to the key handlers that take a KeyEvent.
    /// </summary>
    public class KeyEventArgs : KeyEvent
    {
        public KeyEventArgs(View View, Keycode KeyCode, KeyEventActions Action, int RepeatCount, KeyEvent Event)
            : base(Action, KeyCode)
        {
            this.RepeatCount = RepeatCount;
        }
    }
}
