namespace FentaRix
{
    /// <summary>
    /// Names the other parts use to redraw the grid after its rows changed.
    /// </summary>
    public partial class GridViewAdapter
    {
        /// <summary>
        /// 刷新（即 NotifyDataSetChanged）
        /// </summary>
        public void Update()
        {
            NotifyDataSetChanged();
        }

        public void Adapter_NotifyDataSetChanged()
        {
            NotifyDataSetChanged();
        }
    }
}
