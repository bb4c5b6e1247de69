namespace FentaRix
{
    public partial class User_ProgressBarDialog
    {
        /// <summary>Closes the waiting dialog (Dismiss).</summary>
        public void Close()
        {
            Dismiss();
        }

        /// <summary>Closes the waiting dialog (Dismiss).</summary>
        public void CloseDialog()
        {
            Dismiss();
        }
    }
}
