// Stand-in for more of Android's Toast (android.widget.Toast): placement, length, a custom view and cancelling,
// which 004's combo search toast sets (Bill_Activity.25.cs). Gravity and offsets are kept; the host shows the toast
// text as before.
namespace Android.Widget
{
    public partial class Toast
    {
        public Android.Views.GravityFlags Gravity { get; private set; }
        public int XOffset { get; private set; }
        public int YOffset { get; private set; }
        public ToastLength Duration { get; set; }
        public Android.Views.View View { get; set; }
        public bool Cancelled { get; private set; }

        public void SetGravity(Android.Views.GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
            XOffset = xOffset;
            YOffset = yOffset;
        }

        public void Cancel() => Cancelled = true;
    }
}
