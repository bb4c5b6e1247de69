using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// Handlers and steps of the FZ bill screen that its halves call by name and that no half declares.
    /// Each follows what the sibling copy of the same code does (004 Bill_Activity / Bill_Check_Activity,
    /// 006 Bill_SN_Activity), or what its callers and their comments say.
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>The online change was committed (.12.cs): close the wait dialog and say so
        /// (004 Bill_Activity.11.cs shows "执行成功" at the same point).</summary>
        private void OnSave_Success()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
            Toast.MakeText(this, "执行成功。", ToastLength.Short).Show();
        }

        /// <summary>The save failed before a transaction was begun (.12.cs): nothing was written
        /// (004 Bill_Activity.11.cs shows "操作失败" at the same point).</summary>
        private void OnSave_NoTransaction()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
            Toast.MakeText(this, "操作失败。", ToastLength.Short).Show();
        }

        /// <summary>Delete button of a header field (.11.cs). The button starts hidden; the sibling
        /// copy of this builder (004 Bill_Check_Activity.6.cs) gives it an empty handler.</summary>
        private void Check_Del(EditText N_Edit, Button N_btn_Enter, Button N_btn_Select, Button N_btn_del, TextView N_Lab)
        {
        }

        /// <summary>Enter button of a combo header field (.11.cs). The sibling copy (004
        /// Bill_Check_Activity.6.cs) does nothing on this click.</summary>
        private void Btn_Enter_Click(object sender)
        {
        }

        /// <summary>Focus change of a header field after the buttons were resized (.11.cs). The
        /// sibling copy (004 Bill_Check_Activity.6.cs) leaves this handler empty.</summary>
        private void Draw_Control_FocusChange(object sender, View.FocusChangeEventArgs e, EditText N_Edit, Button N_btn_Enter, Button N_btn_Select, Button N_btn_del, TextView N_Lab)
        {
        }

        /// <summary>"A tap on the label is forwarded as a click on this control's edit box" (.11.cs).</summary>
        private void Event_Click(object CtrlName)
        {
            if (CtrlName is View view)
            {
                view.PerformClick();
            }
        }

        /// <summary>The line list after an add (.22.cs), when no data grid is used: its rows again from D_DataTable.</summary>
        private void Bill_GoodsList_Refresh(Context context)
        {
            Fill_Adapter_DataTable(null, "", true);
        }

        /// <summary>"已完成单据" of the bill-list choice (.6.cs): the stored bills, as the bill
        /// select button shows them (.8.cs OpenBillSelect).</summary>
        private void OpenCompleteBillList(object sender, EventArgs e)
        {
            OpenBillSelect(sender, e);
        }

        /// <summary>A step of the barcode look-up failed (.19.cs): the user is told which step and
        /// which scanned text.</summary>
        private void UI_RunExcep(string Step, string Value)
        {
            Global_Variables.FunctionSet.MessgeError(this, null, Step + "失败：" + Value, "", BillName ?? "", true);
        }

        /// <summary>What SaleRowCursor (.42.cs) points into: the sale upload of Save_Sale (.43.cs),
        /// whose rows it walks by RowIndex. No member of it is read.</summary>
        private sealed class SaleState
        {
        }

        /// <summary>Posted before each sales-record line is copied (.33.cs). The sibling copy of
        /// this loop (004 Bill_Activity.33.cs) posts an empty action at the same place.</summary>
        private void Set_IsEdit_Value(bool IsEdit)
        {
        }
    }
}
