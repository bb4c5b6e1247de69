using Android.App;
using Licensing.Core;

namespace XH_Bill_SN
{
    /// <summary>
    /// Table names of the bill settings in CommonVariable.DataSet_XML_Message that the check screen
    /// reads as static members (.12.cs). They are the tables its sibling, the SN bill, reads in the same
    /// load (Bill_SN_Activity.10.cs LoadBillData): the bill list (#0), the header/detail SQL rows
    /// (#6424/#1268), the header/detail control rows (#6446/#6478) and the SN settings (#80), all named
    /// by hidden strings.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        internal static readonly string BillMessage = ResourceStrings.ReadStoredString(0x0);
        internal static readonly string Ctrl_MasterDataRow = ResourceStrings.ReadStoredString(0x192E);
        internal static readonly string Ctrl_SonDataRow = ResourceStrings.ReadStoredString(0x194E);
        internal static readonly string BillData_SN_Ser = ResourceStrings.ReadStoredString(0x50);

        internal static string SQL_SET_MasterDataRow()
        {
            return ResourceStrings.ReadStoredString(0x1918);
        }

        internal static string SQL_SET_SonDataRow()
        {
            return ResourceStrings.ReadStoredString(0x4F4);
        }

        /// <summary>Fallback text of the "several bills" checkbox.</summary>
        protected const string Bill_checkIsMultiple_Write = "多单设置";
    }
}
