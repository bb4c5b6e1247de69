using Android.App;
using Android.Content;

namespace XH_Bill
{
    // Members of Auto_Bill_Class for the assembly bill (Bill_Assemble_Activity.ClickHandlers.cs): its print-and-upload pass and the
    // stop request of the automatic upload; and the app's context, for reading string resources from the background pass.
    public partial class Auto_Bill_Class
    {
        /// <summary>打印上传 of the assembly bill (btnPrint_Click, once per print pass on a worker task): the bill (SeedID) is
        /// printed on the PC printers (Print_Bill_PC, which reads the printers picked in the dialog), then one automatic
        /// upload pass sends the scan records to the server bills.</summary>
        public static void Auto_PrintBill_UploadBill(Context context, string BillName, string SeedID, int PrintPass, string PrinterNumbers)
        {
            if (context is Bill_Assemble_Activity bill)
            {
                bill.RunOnUiThread(() => bill.Print_Bill_PC(context, true, SeedID, ""));
            }
            Auto_UpdateBill(context, true);
        }

        /// <summary>强制停止 requests confirmed while the automatic upload thread was still running (Thread_Abort2 → 是).</summary>
        public static int ISLocked = 0;

        /// <summary>应用上下文: the app's context, for reading string resources from the background pass.</summary>
        private static Context AppContext { get { return Android.App.Application.Context; } }
    }
}
