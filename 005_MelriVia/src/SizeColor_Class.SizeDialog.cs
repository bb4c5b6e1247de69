namespace MelriVia
{
    // The size-grid width and the size dialog's title column of SizeColor_Class.
    public partial class SizeColor_Class
    {
        /// <summary>Most size columns of the size grid; 0 means all sizes (set before each grid is built).</summary>
        public static int MaxColCounns = 0;

        /// <summary>Column of the goods row shown as the title of the size dialog.</summary>
        public string Goods_List_ColumnName = "";
    }
}
