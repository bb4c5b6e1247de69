namespace XH_Bill_SN
{
    public partial class Save_Bill_SN_Class
    {
        /// <summary>Table of the per-bill SN settings (Bill, Is_Out, ...), and table of the column settings (XML_ID, Column_Name).</summary>
        private const string XML_MessageTableName = "SN_Message";
        private const string XML_ColumnTableName = "Column_M_Table_Message";
    }
}
