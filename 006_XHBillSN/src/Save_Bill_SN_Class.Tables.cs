using Licensing.Core;

namespace XH_Bill_SN
{
    // The settings tables that the SN save reads.
    public partial class Save_Bill_SN_Class
    {
        /// <summary>Table of the per-bill SN settings (Bill, Is_Out, ...): the bill settings table that the same
        /// block reads in the SN bill and the SN lines screen (Bill_SN_Activity.LoadBillData.cs, BillSelect_Goods_SN_Activity:
        /// hidden #0). Table of the column settings (XML_ID, Column_Name).</summary>
        private static readonly string XML_MessageTableName = ResourceStrings.ReadStoredString(0x0);
        private const string XML_ColumnTableName = "Column_M_Table_Message";
    }
}
