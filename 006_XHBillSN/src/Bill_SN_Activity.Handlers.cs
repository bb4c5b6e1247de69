using Android.App;
using Android.Views;
using Android.Widget;

namespace XH_Bill_SN
{
    /// <summary>
    /// Steps of the SN bill screen's header-field builder (.11.cs) that it calls by name and that no
    /// half declares. The builder is a copy of 004 Bill_Activity.10.cs; each step does what the code
    /// at the same place there does, or what the caller's comment says.
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>The delete button of a header field takes its row off the header layout (004
        /// Bill_Activity.10.cs: the row's views are removed and the row detached).</summary>
        private void Function_Array_Remove(ViewGroup Layout, ref TableRow Row)
        {
            Row.RemoveAllViews();
            if (Row.Parent != null)
            {
                ((ViewGroup)Row.Parent).RemoveView(Row);
            }
            else
            {
                Layout.RemoveView(Row);
            }
        }

        /// <summary>"It offers the delete button only while the field is empty" (.11.cs): the
        /// caller checks the text; the button shows while the field has the focus.</summary>
        private void ShowDeleteButton(object sender, View.FocusChangeEventArgs e, ref Button N_btn_del)
        {
            N_btn_del.Visibility = e.HasFocus ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
