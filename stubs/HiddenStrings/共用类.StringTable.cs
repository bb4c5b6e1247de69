// Stand-in for the hidden-string accessor 共用类.StringTable, called as 共用类.StringTable.Get(n) in 004 (XH_Bill).
namespace 共用类
{
    public static class StringTable
    {
        public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
