// Stand-in for the hidden-string accessor LocalizationHelper, called as LocalizationHelper.CurrentCulture.Getloc_Value(n)
// in 003 (FentaRix, Global_Variables.CommonVariableAndListeners).
public static class LocalizationHelper
{
    public static class CurrentCulture
    {
        public static string Getloc_Value(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
