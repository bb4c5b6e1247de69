namespace FentaRix
{
    /// <summary>
    /// More members of the drop-down adapter that the other parts use.
    /// </summary>
    public partial class ComboxItemAdapter
    {
        /// <summary>
        /// 第 position 项（即 this[position]）
        /// </summary>
        public new ComBoxItemData GetItem(int position)
        {
            return this[position];
        }
    }
}
