namespace FentaRix
{
    public partial class SN_Class
    {
        /// <summary>
        /// 下拉框控件的类型名（CtrlType）
        /// </summary>
        public const string Spinner_ControlName = "Spinner";

        /// <summary>
        /// 下拉框中单位列的列类型（ColumnType）
        /// </summary>
        public const string Spinner_Column_Unit = "Unit";

        /// <summary>
        /// 串码处理标记（交给 AlterDataTable）
        /// </summary>
        public int Flag;
    }
}
