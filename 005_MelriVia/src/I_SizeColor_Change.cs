/*
 * Declares the color and size operations for goods, all working over DataTable and DataRow
 * records. The lookup methods turn a goods ID into its color or size table, or map a color or size
 * code to an ID string. The Type1 and Type2 builders return a size table and also fill ReturnRow
 * and ColorSizeTable by ref. GoodsSiseTable_AddRow and Get_GoodsColorSizeRow then take that same
 * ColorSizeTable. SaveColorSize_Add and Change_Bill_Del_Size write through a SqlCommand passed by
 * ref. SetSelectSql_Master and SetSelectSql_Deatil take a SQL string and return a string.
 */
using System.Data;
using System.Collections.Generic;

using FentaRix;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>
    /// Type1 and Type2 differ only in that Type1 also takes a ColorID. The optional parameters here
    /// (IsGift, GoodsRow, Price, SizeColor_Privilege, and ColorID and SizeID on the stock query)
    /// get their defaults from this interface at the call site whenever the call goes through an
    /// interface reference. Any different defaults declared on the implementing method are ignored
    /// in that case.
    /// </summary>
    public interface I_SizeColor_Change
    {
        #region 原先已有的相关参数
        /// <summary>
        /// 【通用】获取货品的实际颜色表
        /// </summary>
        DataTable Get_GoodsColorList(Android.Content.Context context, DataRow SelectRow, string GoodsID);
        /// <summary>
        /// 【通用】根据颜色代码【ColorCode】获取TypeID
        /// </summary>
        string Get_ColorID(Android.Content.Context context, string ColorCode, string GoodsID);
        /// <summary>
        /// 【通用】获取货品的实际尺寸表
        /// </summary>
        DataTable Get_GoodsSizeList(Android.Content.Context context, DataRow SelectRow, string GoodsID);
        /// <summary>
        /// 【通用】根据尺寸代码【SizeCode】获取TypeID
        /// </summary>
        string Get_SizeID(Android.Content.Context context, string SizeCode, string GoodsID);
        #endregion

        #region 采购订单专属【开始】
        #region 增行中共用的函数
        /// <summary>
        /// 【类型1】现有单据中的【线上】单据点击尺码时，创建尺码生成条件
        /// 采购订单时按尺码进行新增，一个尺码会创建一行，并弹出数据
        /// </summary>
        DataTable Get_GoodsSizeTable_Type1(Android.Content.Context context, string BillName,
            List<CtrlMessage> D_CtrlList, ref DataRow[] ReturnRow, ref DataTable ColorSizeTable,
            string GoodsID, string ColorID, string BatchNumber, bool IsGift = false, DataRow GoodsRow = null);
        /// <summary>
        /// 【类型2】现有单据中的【线上】单据点击尺码时，创建尺码生成条件
        /// 【报溢等新增物料时】先弹出窗体，用户选择颜色、尺码等相关信息，再进入尺码选择界面
        /// （采购订单时，先弹出尺码，只能用户填充数量，直接按退出时调用）
        /// </summary>
        DataTable Get_GoodsSizeTable_Type2(Android.Content.Context context, string BillName,
            List<CtrlMessage> D_CtrlList, ref DataRow[] ReturnRow, ref DataTable ColorSizeTable,
            string GoodsID, string BatchNumber, bool IsGift = false, DataRow GoodsRow = null);
        /// <summary>
        /// 获取一条颜色尺码记录
        /// </summary>
        DataRow Get_GoodsColorSizeRow(Android.Content.Context context,
            DataTable ColorSizeTable, string GoodsID, string ColorID, string SizeID, string BatchNumber, bool IsGift = false,
            double Price = 0);
        /// <summary>
        /// 查询某货品在某仓库下的库存
        /// </summary>
        DataTable Get_GoodsColor_StockNum(Android.Content.Context context, string BillName, string StockID, string GoodsID,
            string ColorID = "", string SizeID = "");

        /// <summary>
        /// 【方式1：点击尺码】单据明细中增加货品颜色尺码的一条记录
        /// 【方式2：点击颜色尺码对话框时，对已新增的单据颜色尺码】保存明细尺码时，新增尺码记录
        /// </summary>
        DataRow GoodsSiseTable_AddRow(Android.Content.Context context, string BillName, DataRow D_DataRow, int D_PDANumber,
            ref DataTable ColorSizeTable, string StockID, string GoodsID, string ColorID, string SizeID,
            string ColorName, string SizeName, double Number, double Price, double StockNumber, string BatchNumber,
            bool IsGift = false, SizeColor_Class SizeColor_Privilege = null);
        #endregion

        #region 增加单据颜色尺码明细
        /// <summary>
        /// 保存新的单据后（如果是审核，非同步保存后调用），增加单据颜色/尺码记录
        /// </summary>
        void SaveColorSize_Add(Android.Content.Context context, ref System.Data.SqlClient.SqlCommand SqlComm, string BillName,
            string Bill_TypeID, ref DataRow D_Row, string GoodsID_ColumnName,
            string MID_ColumnName, string M_TableName, string D_TableName, string M_ID, string D_ID,
            ref DataTable ColorSizeTable, ref SizeColor_Class ColorSize_Privilege, int D_Index);
        #endregion
        #region 修改单据颜色尺码相关
        /// <summary>
        /// 采购订单修改与删除订单时，把原Size表中的数据转到DelSize表头（线上操作时才会存在）
        /// </summary>
        void Change_Bill_Del_Size(Android.Content.Context context, ref System.Data.SqlClient.SqlCommand SqlComm,
          string BillName, string Bill_TypeID, string M_ID, string D_TableName, string Size_TableName);
        #endregion
        #endregion
        #region 采购订单专属【结束】
        /// <summary>
        /// Besides the context, this method has no input and returns void; its whole output is the
        /// seven strings passed by ref. Since ref requires definite assignment, a caller must
        /// initialise every one of them before the call. It gets back whatever values the
        /// implementation leaves in them, which is its own value for any string the implementation
        /// does not set.
        /// </summary>
        void StockNumColorSize_To_2D(Android.Content.Context context,
            ref string SizeIDName, ref string SizeColumnName, ref string ColorIDName, ref string ColorColumnName,
            ref string StroeNumberColumnName, ref string GoodsID_ColumnName,
            ref string Data_Type);
        #endregion

        #region 【通用】尺码颜色1维转2维

        /// <summary>
        /// The answer depends on the bill name alone. Unlike most methods in this interface, it
        /// receives no context, so an implementation must decide from the name string or its own
        /// state.
        /// </summary>
        bool IsBIll_SelectStockNumber(string BillName);
        /// <summary>
        /// 库存盘点单查询条件中增加颜色尺码字段
        /// </summary>
        void Select_GoodsBar_ColorSize(string BillName, ref string SelectSql_String, string BarCodeValue,
            ref string SizeIDName, ref string ColorIDName);
        #endregion

        /// <summary>
        /// 设置颜色尺码复制时的加载字段名称
        /// </summary>
        void Set_FZ_ColumnName(ref string ColorID, ref string ColorName, ref string SizeID, ref string SizeName, ref string Qty, ref int FZ_Type);
        /// <summary>
        /// 检查是否需要根据单据生成尺码
        /// </summary>
        void Check_Bill_Call_SizeColor(Android.Content.Context context, string Source_BillName,
            string BillName, ref DataTable CallTable, ref DataTable DTable);

        #region 获取采购订单来源字段名称
        /// <summary>
        /// Returns a string built from BillName, SourceBillName and MID, with no ref outputs. The
        /// two SetSelectSql methods below instead take an existing SQL string and return a string.
        /// Of those two, only SetSelectSql_Master also receives the Filters dictionary of string
        /// pairs.
        /// </summary>
        string Check_Select_SizeColor_Str(Android.Content.Context context, string BillName,
        string SourceBillName, string MID);
        /// <summary>
        /// 检查是否生存颜色、尺码查询字段
        /// </summary>
        string SetSelectSql_Master(Android.Content.Context context, string BIllName,string SourceBill, string Sql,
            string ID_ColumnName, string MID, Dictionary<string, string> Filters);
        /// <summary>
        /// 设置采购订单按单据明细带尺码颜色明细时，按单据转单
        /// </summary>
        string SetSelectSql_Deatil(Android.Content.Context context, string BIllName,string SourceBill, string Sql,
            string ID_ColumnName, string MID);
        #endregion
    }
}
