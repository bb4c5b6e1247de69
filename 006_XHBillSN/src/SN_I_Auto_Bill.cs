/*
 * Connects the bill auto-upload interface to the SN save routine. The FZ entry point uses none of
 * its arguments and returns a new empty list, while the SN entry point passes every argument, in
 * order, to Save_Bill_SN_Class.SN_Auto_Bill and returns that call's list as is. The class has no
 * fields, so the methods share no state and need no call order.
 */
using System.Collections.Generic;

using Android.Content;

using System.Data;
using FentaRix;
using XH_Bill;


namespace XH_Bill_SN
{
    /// <summary>
    /// Implements IAuto_Bill_Class; only the FENNEVAN entry point does any work, the FZ entry point
    /// is a no-op in this plug-in.
    /// </summary>
    public class SN_I_Auto_Bill : IAuto_Bill_Class
    {
        /// <summary>
        /// Returns a fresh empty list, never null, so callers can test Count without a null check.
        /// </summary>
        public List<string> FZ_Save_Order_UpData(string XMLID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            return new List<string>();
        }

        public List<string> SN_Save_Order_UpData(string XmlID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            // Most parameters are strings passed by position, so swapping two here would still
            // compile but send table or column names to the wrong slots.
            return Save_Bill_SN_Class.SN_Auto_Bill(XmlID, BillRow, BillRow_S, BillRow_SD, UDialog, context, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData);
        }
    }
}
