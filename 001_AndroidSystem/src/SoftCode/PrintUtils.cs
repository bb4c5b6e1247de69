using Android.Content;
using System.Data;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 打印区
    /// </summary>
    class PrintUtils
    {
        #region Andriod传输远程打印（Last）
        /// <summary>
        /// 传输远程打印 在打印前执行一次
        /// </summary>
        /// <param name="returnValue">返回值</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="M_ID_ColumnName">主单据ID列</param>
        /// <param name="M_ID_Value">主单据ID值</param>
        /// <param name="D_ID_ColumnName">子单据ID列</param>
        /// <param name="D_ID_Value">子单据ID值</param>
        /// <param name="Xml_ID">xml ID</param>
        /// <param name="Order_Number">单号</param>
        /// <param name="Print_SN">打印机SN</param>
        /// <param name="Print_DB">打印服务器DB</param>
        public static void Andriod_To_PC_Print_Last(Context context,
            ref bool returnValue,
            ref string BillName,
            ref string M_ID_ColumnName,
            ref string M_ID_Value,
            ref string D_ID_ColumnName,
            ref string D_ID_Value,
            ref string Xml_ID,
            ref string Order_Number,
            ref string Print_SN,
            ref string Print_DB)
        {
        }
        #endregion
        /// <summary>
        /// 传输打印电脑蓝牙GPRS另外配置
        /// </summary>
        /// <param name="context">打印服务器DB</param>
        /// <param name="IsDef_Print">是否使用默认打印（在手机蓝牙打印z8250打印时使用）</param>
        /// <param name="XML_BillID">xml单据BillID</param>
        /// <param name="M_Table">打印主表</param>
        /// <param name="D_Table">打印明细表</param>
        /// <param name="GoodsID_Column">如果商品ID列参与打印填写名称</param>
        /// <param name="PrinterType">打印机类型：蓝牙，本机无303打印机，网络</param>
        /// <param name="Print_BillName">北京打印名称</param>
        /// <returns>true：正常(继续使用默认方式打印)，false：避免打印为空加入此返回值，使用此打印方式完成时返回false，返回true时打印会报打印内容为空的错误</returns>
        public static bool Bluetooth_Print_Other(Context context, ref bool IsDef_Print,
            string XML_BillID,
            DataTable M_Table,
            DataTable D_Table,
            string GoodsID_Column,
            string PrinterType,
            string Print_BillName)
        {
            // Returning true tells the caller to continue with default printing.
            return true;
        }
        /// <summary>
        /// 价格标签打印设置
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsDef_Print">是否使用默认打印</param>
        /// <param name="Goods_DataRow">点击当前行</param>
        /// <param name="BarCode_Value">条码</param>
        /// <param name="GoodsCode_Value">品号</param>
        /// <param name="GoodsMessageTable">商品信息表</param>
        /// <param name="PriceTable">价格表</param>
        /// <param name="StockTable">库存表</param>
        /// <param name="Goods_LabColumn">商品标签列名</param>
        /// <param name="Goods_ValueColumn">商品值列名</param>
        /// <param name="Price_LabColumn">价格标签列名</param>
        /// <param name="Price_ValueColumn">价格值列名</param>
        /// <param name="Stock_LabColumn">库存标签列名</param>
        /// <param name="Stock_ValueColumn">库存值列名</param>
        /// <returns></returns>
        public static bool Price_Tag_Print_Other(Context context, ref bool IsDef_Print,
            DataRow Goods_DataRow,
            string BarCode_Value,
            string GoodsCode_Value,
            DataTable GoodsMessageTable,
            DataTable PriceTable,
            DataTable StockTable,
            string Goods_LabColumn,
            string Goods_ValueColumn,
            string Price_LabColumn,
            string Price_ValueColumn,
            string Stock_LabColumn,
            string Stock_ValueColumn)
        {
            // Returning true keeps the default price-tag printing.
            return true;
        }
    }
}
