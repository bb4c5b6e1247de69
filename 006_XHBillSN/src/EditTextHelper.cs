using Android.Views;

namespace XH_Bill_SN
{
    /// <summary>The view that is to get the focus back after the form was reset (Bill_SN_Activity.SaveComplete.cs); none unless set.</summary>
    internal static class EditTextHelper
    {
        public static View BackFocusView;

        public static void RequestBackFocus()
        {
            if (BackFocusView != null)
            {
                BackFocusView.RequestFocus();
            }
        }
    }
}
