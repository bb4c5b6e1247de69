// Stand-in for the hidden-string accessor StringPool, called unqualified as StringPool.Get(n) in 004 (XH_Bill).
public static class StringPool
{
    public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
