namespace FentaRix
{
    /// <summary>
    /// The drop-down entry's constructors (from its text and tag, with its ticked state, or with two values) and its
    /// index and value.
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

        /// <summary>
        /// 键（TagString）、文字与两个附加值（TagObj1、TagObj2）
        /// </summary>
        public ComBoxItemData(string _TagString, string _ItemText, object _TagObj1, object _TagObj2)
        {
            TagString = _TagString;
            ItemText = _ItemText;
            TagObj1 = _TagObj1;
            TagObj2 = _TagObj2;
        }

        public ComBoxItemData(string _ItemText, string _TagString, bool _IsChecked)
        {
            ItemText = _ItemText;
            TagString = _TagString;
            TagObj1 = _IsChecked;
        }
    }
}
