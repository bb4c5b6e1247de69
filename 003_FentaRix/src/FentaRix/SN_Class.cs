/*
 * Groups the table names, column names, SQL text and tables used for serial-code handling as
 * public fields with no logic; callers fill and read them directly. String fields start empty,
 * SN_Table, SN_Table_Check and SN_DataRow start null, and the int fields start at zero.
 */
using System.Data;

namespace FentaRix
{
    public partial class SN_Class
    {
        public string SelectSql_IsSN_Column = "";//物料表是否有SN列。
        public string SN_SelectSql = ""; //查询串码语句
        public DataTable SN_Table;//串码表
        public DataTable SN_Table_Check;//临时串码表
        public string SN_SNColumn = ""; //串码表列名
        public string SN_TableName = "";//串码表名 XHY_Sn
        public string SN_TableName_CE = "";//串码表名CE   z_XHY_Sn
        public int SN_Type; //串码类型
        public DataRow SN_DataRow; //串码行数

        public int Is_Out;//是否出货

        public string Sn_SerialNumberColumn = "";//串码子表列名SerialNumber
        public string GoodIDColumn = "";//物料列 s_GoodID
        public string QtyColumn = ""; //数量列 s_Qty
        public string KeyColumn = ""; //SalesCode商品表Column的SalesCode列
        public string MID_Column = ""; //MID
    }
}
