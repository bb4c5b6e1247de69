using System;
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

        /// <summary>The first button of the quantity-total row (Bill_Assemble_Activity.11.cs). The bill screen's copy of
        /// the same row (Bill_Activity.15.cs, 完成核对 / 选择产品) gives both its buttons empty handlers; the total
        /// itself is read-only (InputTypes.Null), so there is nothing for a tap to change.</summary>
        private void btn_Number_Click(object sender, EventArgs e)
        {
        }

        /// <summary>The second button of the quantity-total row: as the first.</summary>
        private void Btn_Number_Select_Click(object sender, EventArgs e)
        {
        }
    }
}
