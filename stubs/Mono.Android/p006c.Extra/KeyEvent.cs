// Stand-in for Android's KeyEvent.ACTION_UP constant (android.view.KeyEvent), which the SN bill screen
// (006 Bill_SN_Activity.17.cs) names as KeyEvent.ActionUp when it replays an Enter key-up. Helper p006c.
namespace Android.Views
{
    public partial class KeyEvent
    {
        public const KeyEventActions ActionUp = KeyEventActions.Up;
    }
}
