namespace FentaRix
{
    /// <summary>
    /// The constructor the fast-barcode list of the check screen uses (004 Bill_Check_Activity.33.cs:
    /// new ComBoxItemData(key, barcode, "0.000", barcode)): the entry's key, its shown text (the scanned
    /// code, which FastBarcode_Add reads back from ItemText), the quantity text and the code again.
    /// </summary>
    public partial class ComBoxItemData
    {
        public ComBoxItemData(string _ItemValue, string _ItemText, string _TagString, string _TagString1)
        {
            ItemValue = _ItemValue;
            ItemText = _ItemText;
            TagString = _TagString;
            TagString1 = _TagString1;
        }
    }
}
