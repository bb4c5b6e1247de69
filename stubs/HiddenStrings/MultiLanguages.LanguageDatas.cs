// Stand-in for the hidden-string accessor MultiLanguages.LanguageDatas, called as MultiLanguages.LanguageDatas.GetLangTitle(n)
// in 004 (XH_Bill, Diff_Activity).
namespace MultiLanguages
{
    public static class LanguageDatas
    {
        public static string GetLangTitle(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
