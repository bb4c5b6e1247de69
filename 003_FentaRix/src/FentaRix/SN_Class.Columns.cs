/*
 * Adds to SN_Class a set of public instance string fields, each naming a column or control type;
 * all start empty except Spinner_ControlName and Spinner_Column_Unit, which default to "Spinner"
 * and "Unit".
 */
namespace FentaRix
{
    /// <summary>
    /// Column and control-type names of the serial-number settings that the SN bill screens (006) read.
    /// </summary>
    public partial class SN_Class
    {
        public string SQL_ColumnType = "";//串码查询列的数据类型
        public string SN_Coding_ColumnName = "";//串码编码列名
        public string Auxiliary_SQLColunm = "";//控件行中辅助查询SQL的列名
        public string AuxiliaryName_SQLColunm = "";//控件行中辅助名称（表,字段）的列名
        public string Sn_AutoGetColumn = "";//是否自动取串码的列名
        public string Sn_Column = "";//串码键对应单据列的列名
        public string Sn_GoodsIDColumn = "";//串码表物料列名
        public string Sn_KeyDataType = "";//串码键数据类型的列名
        public string Sn_Keys = "";//串码键列名
        public string Check_ControlName = "";//审核控件类型名
        public string Spinner_ControlName = "Spinner";//下拉控件类型名（Bill_SN_Activity.Goods_SelectMessage.cs）
        public string Spinner_Column_Unit = "Unit";//下拉控件中单位的列类型（Bill_SN_Activity.Goods_SelectMessage.cs）
        public string Flag = "";//不可动态扫描时写入生成数量的列名（Bill_SN_Check_Activity.Add_Goods_Enter_Click.cs）
    }
}
