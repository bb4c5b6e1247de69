using Android.App;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Hidden-string accessor by key ("Sys_…", Bill_Assemble_Activity.6.cs): the key names an entry of
        /// the app's hidden string table, which is not in the project; it reads the marker of that key.
        /// </summary>
        private static string GetStringByXID(string xid) => HiddenStrings.HiddenStringTable.Get(xid);
    }
}
