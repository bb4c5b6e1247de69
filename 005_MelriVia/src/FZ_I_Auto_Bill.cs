/*
 * Implements IAuto_Bill_Class so that code holding only the interface can run a bill save through
 * this class. The public FZ method does no work of its own: it passes every argument, in the same
 * order, to Save_Bill_FZ_Class.FZ_Auto_Bill and returns that method's list of strings. The SN
 * method is an explicit interface member, so it is reached only through an IAuto_Bill_Class
 * reference.
 */
using Android.Content;
using System.Collections.Generic;
using System.Data;
using XH_Bill;
using FentaRix;

namespace MelriVia
{
    /// <summary>
    /// Pluggable saver: callers pick the LORLANIA or SN save path through IAuto_Bill_Class.
    /// </summary>
    public class FZ_I_Auto_Bill : IAuto_Bill_Class
    {
        /// <summary>
        /// 保存订单
        /// </summary>
        /// <param name="BillRow"></param>
        /// <param name="BillRow_S"></param>
        /// <param name="BillRow_SD"></param>
        /// <returns></returns>
        public List<string> FZ_Save_Order_UpData(string XMLID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            // Nothing is checked or changed here, so null row arrays, table names and the optional
            // defaults reach FZ_Auto_Bill exactly as given. Anything it returns or throws goes
            // straight back to the caller.
            return Save_Bill_FZ_Class.FZ_Auto_Bill(XMLID, BillRow, BillRow_S, BillRow_SD, UDialog, context, Bill_XMLID, BillName, Bill_TypeID, Bill_Type_Type, NumberName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, MID, MID_ColumnName, MID_Type, D_MID_ColumnName, DID_ColumnName, D_Index_Column, M_InsertStr, D_InsertStr, M_IsIdentity, D_IsIdentity, IsMsg, BillData_Column, IsAutoUpData);
        }

        /// <summary>
        /// Because this is an explicit implementation, calling it needs a cast to IAuto_Bill_Class.
        /// A variable typed as FZ_I_Auto_Bill does not expose it.
        /// </summary>
        List<string> IAuto_Bill_Class.SN_Save_Order_UpData(string XmlID, DataRow[] BillRow, DataRow[] BillRow_S, DataRow[] BillRow_SD, User_ProgressBarDialog UDialog, Context context, string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName, string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false)
        {
            return new List<string>();
        }
    }
}
