// Stand-in for the hidden-string accessor EncodedStrings, called unqualified as EncodedStrings.Get(n) in 004 (XH_Bill).
public static class EncodedStrings
{
    public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
