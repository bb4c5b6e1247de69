namespace FentaRix
{
    /// <summary>
    /// More names of the serial-number settings that the SN bill screens (006) read, beside
    /// SN_Class.Callers.cs.
    /// </summary>
    public partial class SN_Class
    {
        public string Spinner_ControlName = "Spinner";//下拉控件类型名（Bill_SN_Activity.20.cs）
        public string Spinner_Column_Unit = "Unit";//下拉控件中单位的列类型（Bill_SN_Activity.20.cs）
        public string Flag = "";//不可动态扫描时写入生成数量的列名（Bill_SN_Check_Activity.23.cs）
    }
}
