using Android.App;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        // The three device-model texts on which GoToCurrsors (.35.cs) forces the soft keyboard open.
        // The SN bill screen's copy of GoToCurrsors (Bill_SN_Activity.29.cs) reads the same three
        // from the hidden string table.
        private static readonly string SLOCALE = ResourceStrings.ReadStoredString(14004);
        private static readonly string SLOCALE_EN = ResourceStrings.ReadStoredString(14018);
        private static readonly string SLOCALE_JA = ResourceStrings.ReadStoredString(14032);
    }
}
