using Android.Content;
using Android.Widget;

namespace XH_Bill_SN
{
    /// <summary>A failed fast-scan barcode as a header row of the error list (Bill_SN_Activity.Fields.cs).</summary>
    public class Layout_NewAdd : LinearLayout
    {
        public Layout_NewAdd(Context context, string ErrorText) : base(context)
        {
            TextView Text = new TextView(context);
            Text.Text = ErrorText;
            Text.SetTextColor(Android.Graphics.Color.Red);
            AddView(Text);
        }
    }
}
