namespace FentaRix
{
    /// <summary>Members of GridViewAdapter that 004's bill screen sets (helper p004d).</summary>
    public partial class GridViewAdapter
    {
        /// <summary>列数: how many columns a row is laid out in (Bill_Activity.24.cs sets it from the stored LineCount).</summary>
        public int ColumnCount { get; set; }
    }
}
