using System;
using System.Data;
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

        /// <summary>单据扩展接口 as Bill_Assemble_Activity.10.cs names it (Edit_Bill2, the IBill2_Activity hook).</summary>
        private IBill2_Activity ClassActivity { get { return Edit_Bill2; } }

        /// <summary>
        /// Loads a detail line into the entry fields for editing (Bill_Assemble_Activity.6.cs, after the
        /// line's goods were looked up into SelectRow): the step Fill_D_Ctrl (Bill_Assemble_Activity.23.cs)
        /// does, which fills each detail field from the line and nothing else calls.
        /// </summary>
        private void ChangeDetailToEdit_Fill(DataRow row)
        {
            Fill_D_Ctrl(row);
        }

        // Quantity-total row and multi-entry barcode state of Fill_Ctrl_D (Bill_Assemble_Activity.11.cs).
        /// <summary>数量统计 row: its text box and its two buttons.</summary>
        protected EditText N_Edit_Number;
        protected Button btn_Number, Btn_Number_Select;
        /// <summary>多条录入 (per-bill login setting "1") and the single/multi entry hints read from CtrlDMaxHint.</summary>
        private bool _isCanMul = false;
        private string _CtrlDMinHint = "", _CtrlDMaxHint = "";
        /// <summary>Text put before the multi-entry hint of the barcode box.</summary>
        private string CtrlHintText = "";
        /// <summary>Line under the barcode box that shows the multi-entry hint (no view of the layout is bound to it).</summary>
        private TextView tvMultiInputHint;

        /// <summary>
        /// Columns of a detail settings row that the goods match of Bill_Assemble_Activity.16.cs reads by
        /// .Name: the detail column the field fills, the "find goods by this field" flag and the tolerance.
        /// No other file names these columns; each name is its own.
        /// </summary>
        private static class d_columnname { public const string Name = "d_columnname"; }
        private static class d_findgoodsbool { public const string Name = "d_findgoodsbool"; }
        private static class m_surplus { public const string Name = "m_surplus"; }
        private static class h_formula { public const string Name = "h_formula"; }
        private static class h_name { public const string Name = "h_name"; }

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
