namespace FentaRix
{
    /// <summary>
    /// Members of a drop-down entry that the other parts use.
    /// </summary>
    public partial class ComBoxItemData
    {
        public ComBoxItemData()
        {
        }

        public ComBoxItemData(string _ItemText)
        {
            ItemText = _ItemText;
        }

        public ComBoxItemData(string _ItemText, string _TagString)
        {
            ItemText = _ItemText;
            TagString = _TagString;
        }

        /// <summary>
        /// 项目序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 项目值
        /// </summary>
        public string ItemValue { get; set; }
    }
}
