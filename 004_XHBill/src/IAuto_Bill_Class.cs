/*
 * Declares two save-and-upload operations that share one long signature and each return a list of
 * strings. Each receives three arrays of DataRows, a progress dialog and a context. It also
 * receives string settings naming the master and detail tables, ID columns and insert statements,
 * plus identity flags for each table.
 */
namespace XH_Bill
{
    using Android.Content;
    using System.Collections.Generic;
    using System.Data;
    using FentaRix;

    public interface IAuto_Bill_Class
    {
        /// <summary>
        /// The last three parameters are optional; a caller that omits them gets IsMsg true,
        /// BillData_Column null and IsAutoUpData false.
        /// </summary>
        List<string> FZ_Save_Order_UpData(string XMLID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context
            , string Bill_XMLID, string BillName, string Bill_TypeID
            , string Bill_Type_Type, string NumberName
            , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
            , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
            , string DID_ColumnName, string D_Index_Column
            , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
            , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false);

        /// <summary>
        /// Parameters and defaults match FZ_Save_Order_UpData exactly; only the method name
        /// differs, so callers pick the operation by name alone.
        /// </summary>
        List<string> SN_Save_Order_UpData(string XmlID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context
            , string Bill_XMLID, string BillName, string Bill_TypeID
            , string Bill_Type_Type, string NumberName
            , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
            , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
            , string DID_ColumnName, string D_Index_Column
            , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
            , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false);
    }
}
