// Stand-in for the string resource lookup RM, called as RM.GetString("sys_Button_Close") in 003 (FentaRix, User_MenuDialog).
// Its table is absent like the others: the answer is a marker naming the key.
namespace FentaRix
{
    public static class RM
    {
        public static string GetString(string name) => HiddenStrings.HiddenStringTable.Get(name);
    }
}
