using System;
using Android.App;
using Android.Views;
using Android.Widget;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        // Columns of the detail control settings rows that Fill_Ctrl_D reads (Bill_Check_Activity.15.cs).
        // The same method names most of them as literals elsewhere: the rows are selected by
        // "OrderNameID_1" and "DSK_Difference_D" from the values read through Ctrl_ID and Ctrl_SortID,
        // a pair stays together by "ZX_DZAction" (then read through Ctrl_BillIsShow), the column read
        // through Ctrl_DataColumnName is written and compared as "DSK_DataColumnName", and the one
        // through Ctrl_Action as "Action". The hint and data-type columns are named nowhere else.
        private const string Ctrl_ID = "OrderNameID_1";
        private const string Ctrl_SortID = "DSK_Difference_D";
        private const string Ctrl_BillIsShow = "ZX_DZAction";
        private const string Ctrl_DataColumnName = "DSK_DataColumnName";
        private const string Ctrl_Action = "Action";
        private const string Ctrl_Hint = "Ctrl_Hint";
        private const string Ctrl_DataType = "Ctrl_DataType";

        /// <summary>明细单据打印: print bill name and title from the barcode field's setting "A/B", and whether printing deletes the lines.</summary>
        private string str_BillName_Print = "";
        private string str_BillTitleName_Print = "";
        private bool isDeleteAfterPrint = false;

        /// <summary>
        /// 重新布局从表 (Bill_Check_Activity.19.cs, after goods were added): the detail entry panel is
        /// rebuilt as the screen does after loading a bill (Bill_Check_Activity.4.cs): control list
        /// cleared, then Fill_Ctrl_D into D_Layout.
        /// </summary>
        private void ResetD_LayOut()
        {
            D_CtrlList.Clear();
            Fill_Ctrl_D(ref D_Layout, false);
        }

        /// <summary>
        /// Resets the goods entry after a goods-row change was refused, confirmed or handed to its
        /// dialog (Bill_Check_Activity.37.cs): the detail entry fields are cleared as after an add and
        /// the barcode box takes the focus (the steps Clear_D_CtrlListText_UI and EText_Barcode.RequestFocus
        /// that the screen uses for this elsewhere).
        /// </summary>
        private void Reset_Goods_Input()
        {
            try
            {
                Clear_D_CtrlListText_UI(false, 0);
                EText_Barcode.RequestFocus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ends the screen after a finished print or operation (Bill_Check_Activity.14.cs): the message
        /// ("…,2秒后退出") is shown, and the screen closes two seconds later, as it says.
        /// </summary>
        private void ActivityClose_Success(string message)
        {
            Toast.MakeText(this, message, ToastLength.Short).Show();
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(2000);
                RunOnUiThread(() => { Finish(); });
            }).Start();
        }

        /// <summary>Key listener of the detail text fields (Bill_Check_Activity_1.cs): the screen's EditKeyUpEvent.</summary>
        private bool EditText_KeyUpEvent(View v, KeyEvent e)
        {
            return EditKeyUpEvent(v, e);
        }

        /// <summary>
        /// The field's enter button imitating an Enter key-up (Bill_Check_Activity_1.cs passes the
        /// screen, the Enter key code and -1): EditKeyUpEvent with no key event, which it reads as
        /// Enter, for the field that has the focus.
        /// </summary>
        private bool EditText_KeyUpEvent(object sender, int keyCode, int repeat)
        {
            View v = sender as View ?? CurrentFocus;
            return EditKeyUpEvent(v, null);
        }

        /// <summary>The same step as Bill_Check_Activity.41.cs names it on the screen object.</summary>
        internal void Set_D_LayOut()
        {
            ResetD_LayOut();
        }

        /// <summary>
        /// The compiler's holder of this class's capture-free button handlers (Bill_Check_Activity.35.cs
        /// and .40.cs): xt is its one instance, yo/yp the cached delegates, zm..zr the handler bodies.
        /// Each is the button of a dialog that only closes it (the image preview's close button, the
        /// "keep the row" button, the dismiss buttons of the print prompts, whose printing runs from the
        /// other button); having no captures, they reach no state, so their bodies are empty and the
        /// dialog closes itself on any button.
        /// </summary>
        [Serializable]
        private sealed class bx
        {
            public static readonly bx xt = new bx();
            public static EventHandler yo;
            public static EventHandler yp;

            internal void zm(object sender, EventArgs e) { }
            internal void zn(object sender, EventArgs e) { }
            internal void zo(object sender, EventArgs e) { }
            internal void zp(object sender, EventArgs e) { }
            internal void zq(object sender, EventArgs e) { }
            internal void zr(object sender, EventArgs e) { }
        }
    }
}
