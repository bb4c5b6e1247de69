// Stand-in for the hidden-string accessor dt, called as dt.e778CWdvbr7PJBQ9X7(n) in 003 (FentaRix, DataGrodRow_ItemAdapter).
// In the caller's namespace only, so that it is not seen elsewhere (locals and fields named dt still win there).
namespace FentaRix
{
    public static class dt
    {
        public static string e778CWdvbr7PJBQ9X7(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
