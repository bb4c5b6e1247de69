// Stand-in for Android.App.Dialog's disposed state (the managed peer's IsDisposed), which the FZ bill
// screen (005 Bill_FZ_Activity.7.cs) asks before it dismisses the colour/size picker. Written from that call.
namespace Android.App
{
    public partial class Dialog
    {
        /// <summary>True once the dialog's peer was disposed (Dispose was called).</summary>
        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }
    }
}
