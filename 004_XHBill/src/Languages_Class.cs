namespace XH_Bill
{
    /// <summary>
    /// Text of a caption in the user's language. The bill screens pass their own (Chinese) text as the
    /// key; no translation table is part of the project, so the text is shown as written.
    /// </summary>
    internal static class Languages_Class
    {
        internal static string GetLanguages(string Text)
        {
            return Text;
        }
    }
}
