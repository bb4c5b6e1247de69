namespace FentaRix
{
    /// <summary>
    /// Reads the library's own strings (SQL, table names, messages) by their offset in the hidden
    /// string table. The table is not in the project: every value comes from the one stand-in,
    /// HiddenStrings.HiddenStringTable.
    /// </summary>
    public static class LocalizationHelper
    {
        public static class CurrentCulture
        {
            public static string Getloc_Value(int offset)
            {
                return HiddenStrings.HiddenStringTable.Get(offset);
            }
        }
    }
}
