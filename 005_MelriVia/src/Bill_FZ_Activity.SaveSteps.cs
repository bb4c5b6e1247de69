using System;
using Android.App;
using Android.Content;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;

namespace MelriVia
{
    /// <summary>
    /// The steps that SaveComplete and SaveCancel (.14.cs) call by name. The dialogs and prints
    /// themselves are the helper objects of .38.cs/.39.cs (PrintHelper, AutoUpdateHelper,
    /// SaveErrorContext); these methods fill a helper with the values of the call and run it.
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        private PrintHelper NewPrintHelper(Context context, string PrintID, string SeedID, string NewOrder)
        {
            AutoUpdateHelper owner = new AutoUpdateHelper();
            owner.context = context;
            owner.Owner = this;
            PrintHelper helper = new PrintHelper();
            helper.Owner = owner;
            // The caller has just cleared its IsShowMessage, because this dialog takes over.
            helper.IsShowMessage = false;
            helper.PrintID = PrintID;
            helper.SeedID = SeedID;
            helper.NewOrder = NewOrder;
            return helper;
        }

        /// <summary>Asks whether to audit before printing (PC and Bluetooth).</summary>
        private void ShowPrintConfirm(string PrintID, string NewOrder)
        {
            NewPrintHelper(this, PrintID, FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), NewOrder).ShowPrintConfirm();
        }

        /// <summary>Lets the user pick the PC printers for the saved bill.</summary>
        private void ShowPrinterSelect(string SeedID, string NewOrder)
        {
            NewPrintHelper(this, "", SeedID, NewOrder).ShowPrinterSelect();
        }

        /// <summary>Asks whether to print the saved bill over Bluetooth.</summary>
        private void ShowRetryDialog(Context context, string PrintID)
        {
            NewPrintHelper(context, PrintID, FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), "").ShowRetryDialog();
        }

        private void UpdateBillOnce(Context context)
        {
            AutoUpdateHelper helper = new AutoUpdateHelper();
            helper.context = context;
            helper.Owner = this;
            helper.UpdateBillOnce();
        }

        private void UpdateBillAgain(Context context)
        {
            AutoUpdateHelper helper = new AutoUpdateHelper();
            helper.context = context;
            helper.Owner = this;
            helper.UpdateBillAgain();
        }

        /// <summary>Closes the save progress and reports the error of a failed save.</summary>
        private void ShowSaveError(Exception ex)
        {
            BillSaveContext saveContext = new BillSaveContext();
            saveContext.Owner = this;
            SaveErrorContext helper = new SaveErrorContext();
            helper.Exception = ex;
            helper.SaveContext = saveContext;
            helper.ShowSaveError();
        }

        /// <summary>The save progress (UShowDialog) stays up while the completion steps run.</summary>
        private void ShowSaveProgress()
        {
            if (UShowDialog != null)
            {
                UShowDialog.Show();
            }
        }

        private void CloseSaveProgress()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
        }

        private void CloseProgressDialog(Context context)
        {
            CloseSaveProgress();
        }

        /// <summary>After the save the screen starts a new bill.</summary>
        private void EnterNewOrderBillOnUi()
        {
            this.Enter_NewOrderBill();
        }

        /// <summary>After a cancelled save the screen starts a new bill.</summary>
        private void ResetBillPage(Context context)
        {
            this.Enter_NewOrderBill();
        }
    }
}
