// Stand-in for the hidden-string accessor StringTable, called unqualified as StringTable.Get(n) in 003 (namespace FentaRix)
// and 004 (XH_Bill), and as StringTable.StringLookup.NG7y7jFGA9/GetString(n) in 005 (MelriVia).
// It sits in the global namespace so that all three find it; 004's own StringProtection.StringTable is a different
// class in its own namespace and is found first there.
public static class StringTable
{
    public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);

    public static class StringLookup
    {
        public static string NG7y7jFGA9(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
        public static string GetString(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
