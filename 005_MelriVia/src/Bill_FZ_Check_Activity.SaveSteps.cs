using System;
using Android.App;
using Android.Content;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// Steps that SaveComplete/SaveCancel (.14.cs) post to the UI thread by name.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>Resets the form after a save, as SaveComplete does directly on the UI thread.</summary>
        private void Clear_Bill_Interface()
        {
            Clear_D_CtrlListText_Value(false);
            Clear_D_CtrlListText_UI(false);
            Clear_M_CtrlListText(false);
        }

        /// <summary>Closes the save progress dialog.</summary>
        private void ServiceDialogBarDismiss()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch { }
        }

        /// <summary>Shows (true) or closes (false) the save progress dialog.</summary>
        private void Save_Dialog(Context context, bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    progressDialog.Show();
                }
                else
                {
                    progressDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>Reports a failed save with the bill name.</summary>
        private void ErrorException(Exception ex)
        {
            Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
        }
    }
}
