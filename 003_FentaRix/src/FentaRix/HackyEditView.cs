using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public class HackyEditView : EditText
    {
        public HackyEditView(Context context)
               : base(context)
        {
        }

        /// <summary>
        /// When there is no selection (either end is negative), a touch selects from index 1 to the
        /// end of the text. If the text is empty, the cursor is placed at index 0.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            int start = this.SelectionStart;
            int end = this.SelectionEnd;
            if (start < 0 || end < 0)
            {
                SetSelection(System.Math.Min(1, this.Text.Length), this.Text.Length);
            }
            else
            {
                MotionEventActions action = e.ActionMasked;
            }
            return base.DispatchTouchEvent(e);
        }
    }
}
