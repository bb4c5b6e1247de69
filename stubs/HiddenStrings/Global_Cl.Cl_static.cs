// Stand-in for the hidden-string accessor Global_Cl.Cl_static, called as Global_Cl.Cl_static.GetString(n) in 004 (XH_Bill).
namespace Global_Cl
{
    public static class Cl_static
    {
        public static string GetString(int offset) => HiddenStrings.HiddenStringTable.Get(offset);
    }
}
