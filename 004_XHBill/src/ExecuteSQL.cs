using System.Data;
using Android.Content;

namespace XH_Bill
{
    /// <summary>
    /// 审核单据的 SQL (Bill_Check_Activity.Check_Bill_Click, batch check): the statement text is not in the project, like the
    /// app's other SQL, so it comes from the hidden-string stand-in and the caller's own error handling reports
    /// the bill as not checked. New_ID is left as it is.
    /// </summary>
    public static class ExecuteSQL
    {
        public static string BillSubmit_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_TypeID, string M_ID, bool IsSave, ref string New_ID)
        {
            return HiddenStrings.HiddenStringTable.Get("BillSubmit_Check");
        }

        public static string BillSubmit_Check_PDA(Context context, string BillName, DataRow M_SqlRow, DataRow D_SqlRow, string M_TableName, string D_TableName, string Bill_TypeID, string M_ID, bool IsSave, ref string New_ID)
        {
            return HiddenStrings.HiddenStringTable.Get("BillSubmit_Check_PDA");
        }
    }
}
