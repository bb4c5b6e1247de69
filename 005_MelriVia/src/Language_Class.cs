namespace MelriVia
{
    /// <summary>
    /// Text of the screen in the user's language. The FZ screens pass their own (Chinese) text as the
    /// key; no translation table is part of the project, so the text is shown as written.
    /// </summary>
    internal static class Language_Class
    {
        internal static string Get_Language_Text(string Text)
        {
            return Text;
        }
    }
}
