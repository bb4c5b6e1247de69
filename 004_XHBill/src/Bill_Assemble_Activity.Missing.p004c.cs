using System.Data;
using Android.App;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that its halves call under names no file declares (helper p004c).
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>Shows the loaded header row in the header fields (Bill_Assemble_Activity.26.cs): DefaultToEditText,
        /// the screen's bridge from a data row to the fields, which nothing else calls.</summary>
        private void tcvQRsjkEj(DataRow row)
        {
            DefaultToEditText(row);
        }
    }
}
