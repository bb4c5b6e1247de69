using Android.App;
using Android.Content;

namespace MelriVia
{
    /// <summary>
    /// The print steps that SaveComplete, Print_Bill_PC and Print_Bill_PDA (.14.cs) call by name. The
    /// dialogs themselves are PrintDialogHandler's (.40.cs/.41.cs), as Bill_FZ_Activity's are its
    /// PrintHelper's (Bill_FZ_Activity.SaveSteps.cs); these fill a handler with the values of the
    /// call and run it. The caller has just cleared its IsShowMessage, because the dialog takes over.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private PrintDialogHandler NewPrintDialogHandler(Context context, string PrintID, string SeedID, string NewOrder)
        {
            AutoUpdateHandler parent = new AutoUpdateHandler();
            parent.context = context;
            parent.Owner = this;
            PrintDialogHandler handler = new PrintDialogHandler();
            handler.Parent = parent;
            handler.IsShowMessage = false;
            handler.PrintID = PrintID;
            handler.SeedID = SeedID;
            handler.NewOrder = NewOrder;
            return handler;
        }

        /// <summary>Automatic audit: asks whether to audit before printing (PC and Bluetooth).</summary>
        private void ServiceDialogBarShow(Context context, string PrintID, string SeedID, string NewOrder)
        {
            NewPrintDialogHandler(context, PrintID, SeedID, NewOrder).ShowPrintPrompt();
        }

        /// <summary>Automatic PC print: lets the user pick the PC printers.</summary>
        private void ServicePrintDialogBarShow(Context context, string SeedID, string NewOrder)
        {
            NewPrintDialogHandler(context, "", SeedID, NewOrder).ShowPrinterSelection();
        }

        /// <summary>Automatic Bluetooth print: asks whether to print, then prints over Bluetooth.</summary>
        private void ServiceBluePrintDialogBarShow(Context context, string PrintID, string NewOrder)
        {
            NewPrintDialogHandler(context, PrintID, "", NewOrder).ShowPrintConfirm();
        }
    }
}
