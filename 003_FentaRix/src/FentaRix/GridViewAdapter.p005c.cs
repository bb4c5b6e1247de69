namespace FentaRix
{
    /// <summary>The lines the adapter shows, as an array (005 Bill_FZ_Check_Activity.22.cs).</summary>
    public partial class GridViewAdapter
    {
        public GridViewType[] ImageTextArray
        {
            get { return GoodsList == null ? new GridViewType[0] : GoodsList.ToArray(); }
        }
    }
}
