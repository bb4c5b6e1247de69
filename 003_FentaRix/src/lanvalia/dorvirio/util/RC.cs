namespace lanvalia.dorvirio.util
{
    /// <summary>
    /// Report template macros: a field bound in a text box is written [#FieldName#] (Bind.Start,
    /// MacroPrefix, name, MacroPrefix, Bind.End).
    /// </summary>
    public static class RC
    {
        public static class Macro
        {
            public const string MacroPrefix = "#";

            public static class Bind
            {
                public const string Start = "[";
                public const string End = "]";
            }
        }
    }
}
