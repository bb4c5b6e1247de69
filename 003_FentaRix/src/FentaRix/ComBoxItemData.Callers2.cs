namespace FentaRix
{
    /// <summary>
    /// More constructors of ComBoxItemData that the other parts use.
    /// </summary>
    public partial class ComBoxItemData
    {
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
