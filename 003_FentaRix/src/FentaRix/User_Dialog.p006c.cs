using Android.Content;
using Android.Views;

namespace FentaRix
{
    /// <summary>
    /// Constructors the SN check screen (006 Bill_SN_Check_Activity.43.cs) uses: a dialog made
    /// straight from its content view, optionally with the share of the screen it should take.
    /// </summary>
    public partial class User_Dialog
    {
        public User_Dialog(Context context, View MessageView) : this(context)
        {
            SetMessageView(MessageView);
        }

        public User_Dialog(Context context, View MessageView, double WidthRatio, double HeightRatio) : this(context, MessageView)
        {
            this.WidthRatio = WidthRatio;
            this.HeightRatio = HeightRatio;
        }

        /// <summary>Share of the screen's width and height the dialog is meant to take (0 = its own size).</summary>
        public double WidthRatio;
        public double HeightRatio;
    }
}
