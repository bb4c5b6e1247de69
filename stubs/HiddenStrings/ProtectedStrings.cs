// Stand-in for the hidden-string accessor ProtectedStrings, called unqualified as ProtectedStrings.Get(n) in 003 (FentaRix, FDataEncrypt).
public static class ProtectedStrings
{
    public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
