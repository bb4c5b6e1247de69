namespace FentaRix
{
    /// <summary>
    /// More constructors of ComBoxItemData that the other parts use.
    /// </summary>
    public partial class ComBoxItemData
    {
        /// <summary>
        /// 文字、标记与是否选中（TagObj1）
        /// </summary>
        public ComBoxItemData(string _ItemText, string _TagString, bool _IsSelect)
        {
            ItemText = _ItemText;
            TagString = _TagString;
            TagObj1 = _IsSelect;
        }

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
    }
}
