namespace FentaRix
{
    /// <summary>
    /// The constructor the SN check screen's packing picker uses (006 Bill_SN_Check_Activity.23.cs:
    /// new ComBoxItemData(text, tag, false)); the flag is the entry's ticked state (TagObj1).
    /// </summary>
    public partial class ComBoxItemData
    {
        public ComBoxItemData(string _ItemText, string _TagString, bool _IsChecked)
        {
            ItemText = _ItemText;
            TagString = _TagString;
            TagObj1 = _IsChecked;
        }
    }
}
