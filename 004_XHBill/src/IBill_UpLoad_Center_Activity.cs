namespace XH_Bill
{
    using Android.Content;
    using System.Collections.Generic;
    using FentaRix;

    /// <summary>
    /// 上传行为
    /// </summary>
    public interface IBill_UpLoad_Center_Activity
    {
        /// <summary>
        /// 批量上传订单
        /// </summary>
        /// <param name="Bill_XMLID">单据XMLID</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="IsMsg">是否提示</param>
        List<string> UpLoad_FZ(User_ProgressBarDialog UDialog, Context context
            , string Bill_XMLID, string BillName, string Bill_TypeID
            , string Bill_Type_Type, string NumberName
            , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
            , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
            , string DID_ColumnName, string D_Index_Column
            , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
            , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false);

        /// <summary>
        /// 批量上传SN订单
        /// </summary>
        /// <param name="Bill_XMLID">单据XMLID</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="IsMsg">是否提示</param>
        List<string> UpLoad_SN(User_ProgressBarDialog UDialog, Context context
            , string Bill_XMLID, string BillName, string Bill_TypeID
            , string Bill_Type_Type, string NumberName
            , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
            , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
            , string DID_ColumnName, string D_Index_Column
            , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
            , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false);

        /// <summary>
        /// 删除订单
        /// </summary>
        /// <param name="SizeTable_CE">SizeTable_CE</param>
        /// <param name="ID_Column">ID列</param>
        /// <param name="ID_Value">ID值</param>
        /// <param name="ID_Type">ID类型</param>
        void Delete_FZ_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type);

        /// <summary>
        /// 删除SN订单
        /// </summary>
        /// <param name="SizeTable_CE">SizeTable_CE</param>
        /// <param name="ID_Column">ID列</param>
        /// <param name="ID_Value">ID值</param>
        /// <param name="ID_Type">ID类型</param>
        void Delete_SN_Deatil(string SizeTable_CE, string ID_Column, string ID_Value, string ID_Type);
    }
}
