/*
 * Declares customization points for selecting bills. It has a check that can block opening a
 * bill's detail and a hook run before a detail is deleted. It also has two save-and-upload
 * operations that return a list of strings and accept completion and cancel handlers.
 */
namespace XH_Bill
{
    using Android.Content;
    using System;
    using System.Collections.Generic;
    using FentaRix;

    /// <summary>
    /// 选择订单的扩展类
    /// </summary>
    public interface IBillSelect_Activity
    {
        /// <summary>
        /// 单据行的表头 点击进入详细界面前的操作
        /// </summary>
        /// <returns>返回False会阻止进入详细明细界面</returns>
        bool Goto_Goods_Deatil(Context context, string BillName, int Index);

        /// <summary>
        /// 删除订单明细前
        /// 注意使用该方法继承，需要什么POST数据或是提示什么错误，请联系专业人士
        /// </summary>
        void Delete_Goods_Deatil(Context context, string Bill_XMLID, string ID_Column, string ID_Value, string ID_Type);

        /// <summary>
        /// Takes the same settings as IAuto_Bill_Class.FZ_Save_Order_UpData but without the XML ID
        /// and the three row arrays. It adds two optional CompleteHandlers, CompleteEvent and
        /// CancelEvent, both null when omitted.
        /// </summary>
        List<string> FZ_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context
                                 , string Bill_XMLID, string BillName, string Bill_TypeID
                                 , string Bill_Type_Type, string NumberName
                                 , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
                                 , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
                                 , string DID_ColumnName, string D_Index_Column
                                 , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
                                 , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false,
            CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null);

        /// <summary>
        /// Parameters and defaults match FZ_Save_Order_UpData in this interface; only the name
        /// differs.
        /// </summary>
        List<string> SN_Save_Order_UpData(User_ProgressBarDialog UDialog, Context context
                                 , string Bill_XMLID, string BillName, string Bill_TypeID
                                 , string Bill_Type_Type, string NumberName
                                 , string M_TableName, string D_TableName, string M_TableName_CE, string D_TableName_CE, string MID
                                 , string MID_ColumnName, string MID_Type, string D_MID_ColumnName
                                 , string DID_ColumnName, string D_Index_Column
                                 , string M_InsertStr, string D_InsertStr, bool M_IsIdentity
                                 , bool D_IsIdentity, bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false,
            CompleteHandlers CompleteEvent = null, CompleteHandlers CancelEvent = null);
    }
}
