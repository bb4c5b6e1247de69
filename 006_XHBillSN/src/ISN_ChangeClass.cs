using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Struct_Class;


namespace XH_Bill_SN
{
    /// <summary>
    /// 序列号文件操作
    /// </summary>
    public interface ISN_ChangeClass
    {
        /// <summary>
        /// 删除一条序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SN_Table"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="SN_TableName_CE"></param>
        /// <returns></returns>
        bool Del_Goods_SN(Context context, string BillName, ref DataTable SN_Table, ref DataRow GoodsRow, string SN_TableName_CE, bool IsCheck);
        /// <summary>
        /// 判断商品是否是序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SelectRow"></param>
        /// <param name="GoodsID"></param>
        /// <returns></returns>
        bool Get_Goods_IsSN(Context context, string BillName, ref DataRow SelectRow, string GoodsID);

        /// <summary>
        /// 获取新增串号列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        /// <returns></returns>
        List<string> Get_GoodsSN_IsAdd_List(Context context, string BillName, bool IsOut, string GoodsID, string StockID, string SN_Value_List, DataRow GoodsRow, List<CtrlMessage> D_CtrlList);

        /// <summary>
        /// 选择出库可用串号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="D_CtrlList"></param>
        /// <returns></returns>
        List<string> Get_GoodsSN_Out_List(Context context, string BillName, string GoodsID, string StockID, string FilerStr, DataRow SelectRow, List<CtrlMessage> D_CtrlList);

        /// <summary>
        /// 分录选择时判断是否重复
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SN_Value"></param>
        /// <returns></returns>
        string Get_SN_IsStock(Context context, string BillName, string SN_Value, ref  string stockID);

        /// <summary>
        /// 判断是否添加1条是否重复
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="SN_Value"></param>
        /// <param name="D_CtrlList"></param>
        /// <returns></returns>
        bool Get_GoodsSN_IsAdd(Context context, string BillName, bool IsOut, string GoodsID, string StockID, string SN_Value, DataRow GoodsRow, List<CtrlMessage> D_CtrlList);


        /// <summary>
        /// 获取自动串号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SelectRow"></param>
        /// <param name="Code_CSS"></param>
        /// <param name="No_Value"></param>
        /// <param name="No_Number"></param>
        /// <returns></returns>
        string Get_Auto_Sn_Number(Context context, string BillName, ref  DataRow SelectRow, string Code_CSS, string No_Value, int No_Number);
        /// <summary>
        /// 增加一条序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SN_Table"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="StockID"></param>
        /// <param name="SN_Value"></param>
        /// <returns></returns>
        bool GoodsSN_AddRow(Context context, string BillName, string BillTypeValue, bool IsOut, ref DataTable SN_Table, ref DataRow GoodsRow, string StockID, string SN_Value, string SN_TableName_CE, bool IsCheck);


        /// <summary>
        /// 获取分录行绑定的序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="SN_Table"></param>
        /// <param name="GoodsRow"></param>
        /// <returns></returns>
        DataRow[] Get_Goods_SNList(Context context, string BillName, ref DataTable SN_Table, ref DataRow GoodsRow);

        /// <summary>
        /// 同步保存时序列号保存的Sql
        /// </summary>
        /// <param name="SqlComm"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        /// <param name="SN_Table"></param>
        /// <param name="M_DataRow"></param>
        /// <param name="D_DataRow"></param>
        /// <param name="SN_Privilege"></param>
        /// <param name="D_Index"></param>
        void UpLond_SaveSn_Add(Context context,ref SqlCommand SqlComm, string BillName, string Bill_TypeID, bool IsOut, string M_Main_ID, string MID_ColumnName_Type, string D_ID, string SN_TableName, ref DataTable SN_Table, ref DataRow M_DataRow, ref DataRow D_DataRow, ref SN_Class SN_Privilege, int D_Index);

        /// <summary>
        /// 本地插入序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SqlComm"></param>
        /// <param name="BillName"></param>
        /// <param name="Bill_TypeID"></param>
        /// <param name="M_ID"></param>
        /// <param name="D_ID"></param>
        /// <param name="M_DataRow"></param>
        /// <param name="D_DataRow"></param>
        /// <param name="SN_Row"></param>
        void Save_SN_Android(Context context,ref SqliteCommand SqlComm, string BillName, string Bill_TypeID, string M_ID, string D_ID, DataRow M_DataRow, DataRow D_DataRow, DataRow SN_Row);
        /// <summary>
        /// 变更删除序列号列表
        /// </summary>
        /// <param name="context"></param>
        void Change_Del_Bill_SN(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string D_TableName, bool IsOut, string Main_ID, string MID_ColumnName_Type, ref  SN_Class SN_Privileg);

        /// <summary>
        /// 判断单据是否启用条码时创建序列号
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        bool IsBarCode_SN_Bill(string BillName);


        /// <summary>
        /// 审核序列号保存
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Source_BillName"></param>
        /// <param name="BillName"></param>
        /// <param name="CallTable"></param>
        /// <param name="DTable"></param>
        void Check_Bill_Call_SN(Context context, string Source_BillName, string BillName, ref DataTable CallTable, ref DataTable DTable);
        /// <summary>
        /// 获取审核软件串号语句
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        String Check_Select_SN_Str(Context context, string BillName, string SourceBillName, string MID);

        /// <summary>
        /// 拼接调拨订单Master语句
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BIllName"></param>
        /// <param name="SourceBill"></param>
        /// <param name="Sql"></param>
        /// <param name="ID_ColumnName"></param>
        /// <param name="MID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        String SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, Dictionary<string, string> Filters);

        /// <summary>
        /// 拼接调拨订单Detail语句
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BIllName"></param>
        /// <param name="SourceBill"></param>
        /// <param name="Sql"></param>
        /// <param name="ID_ColumnName"></param>
        /// <param name="MID"></param>
        /// <returns></returns>
        String SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID);
    }
}
