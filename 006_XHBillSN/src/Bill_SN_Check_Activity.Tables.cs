using Android.App;

namespace XH_Bill_SN
{
    /// <summary>
    /// Table names of the bill settings in CommonVariable.DataSet_XML_Message that the check screen
    /// reads as static members (.12.cs). They are the tables the FZ copy reads in LoadBillData
    /// (005 Bill_FZ_Activity.10.cs): the bill list, the header/detail SQL rows and the header/detail
    /// control rows; the SN settings are the table the SN save reads (Save_Bill_SN_Class: "SN").
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        internal const string BillMessage = "Bill_Type";
        internal const string Ctrl_MasterDataRow = "Column_M_Table_Message";
        internal const string Ctrl_SonDataRow = "Column_D_Table_Message";
        internal const string BillData_SN_Ser = "SN";

        internal static string SQL_SET_MasterDataRow()
        {
            return "Bill_M_Sql";
        }

        internal static string SQL_SET_SonDataRow()
        {
            return "Bill_D_Sql";
        }

        /// <summary>Fallback text of the "several bills" checkbox.</summary>
        protected const string Bill_checkIsMultiple_Write = "多单设置";
    }
}
