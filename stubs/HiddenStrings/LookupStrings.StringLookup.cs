// Stand-in for LookupStrings.StringLookup, a hidden-string accessor of 005 (MelriVia).
namespace LookupStrings
{
    public static class StringLookup
    {
        public static string NG7y7jFGA9(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
        public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
        public static string GetString(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
