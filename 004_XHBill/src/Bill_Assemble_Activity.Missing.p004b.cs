using System;
using Android.App;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Hidden-string accessor by key ("Sys_…", Bill_Assemble_Activity.6.cs): the key names an entry of
        /// the app's hidden string table, which is not in the project; it reads the marker of that key.
        /// </summary>
        private static string GetStringByXID(string xid) => HiddenStrings.HiddenStringTable.Get(xid);

        /// <summary>
        /// One detail field being built by Fill_Ctrl_D (Bill_Assemble_Activity.11.cs): the holder of its
        /// CtrlMessage, as Bill_Activity's nested CtrlList_D is for the same method there.
        /// </summary>
        protected class NewControl
        {
            public CtrlMessage NewCtrl;
        }

        /// <summary>
        /// Handlers of the pick-list dialog that a text field opens (Bill_Assemble_Activity.19.cs): the
        /// dialog's button and its list. As in the serial-number copy of the same dialog
        /// (006 Bill_SN_Activity.27.cs), picking a row puts its text into the field and closes the
        /// dialog; the button changes nothing on screen. The field and the dialog are handed over when
        /// the dialog is built.
        /// </summary>
        private class MyOnClick
        {
            public CtrlMessage Ctrl;
            public User_Dialog Dialog;

            public void all_OnClick(object sender, EventArgs e)
            {
            }

            public void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    ComboxItemAdapter adapter = ((ListView)sender).Adapter as ComboxItemAdapter;
                    if (adapter == null || Ctrl == null)
                        return;
                    ((EditText)Ctrl.CtrlName).Text = adapter.ListItem[e.Position].ItemText;
                    if (Dialog != null)
                        Dialog.Dismiss();
                }
                catch
                {
                }
            }
        }
    }
}
