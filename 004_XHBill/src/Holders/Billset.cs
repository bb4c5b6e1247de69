namespace XH_Bill
{
    /// <summary>Texts of the bill settings that Bill_Activity.ComBox_ItemSelected.cs compares a field's text with.</summary>
    internal static class Billset
    {
        /// <summary>The text of a pick field that has no value yet. Its "点击选择..." prompt is the field's hint,
        /// not its text, so the text of an empty field is empty.</summary>
        public const string EText_Click_Null_String = "";
    }
}
