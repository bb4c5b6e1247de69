namespace XH_Bill
{
    /// <summary>
    /// Editor kinds that Bill_Activity.ComBox_OnClick.cs compares with a view's ControlStyleTag field. No file sets
    /// that field or numbers the kinds, so they are numbered in order.
    /// </summary>
    internal enum MyEditorStyleEnum
    {
        Text,
        Lab,
        EditText,
        Spinner,
        CheckBox,
        Switch,
        AutoCompleteTextView,
        EditText_Int,
        EditText_Double
    }
}
