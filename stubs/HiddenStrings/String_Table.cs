// Stand-in for the hidden-string accessor String_Table, called unqualified as String_Table.Get(n) in 003 (FentaRix) and 004 (XH_Bill).
public static class String_Table
{
    public static string Get(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
