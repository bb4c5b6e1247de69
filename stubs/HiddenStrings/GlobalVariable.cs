// Stand-in for the hidden-string accessor GlobalVariable, called unqualified as GlobalVariable.get_str(n) in 003 (FentaRix).
public static class GlobalVariable
{
    public static string get_str(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
}
