using Android.App;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        // The fields of the scope object that PostToUiThread (.29.cs) fills before RefreshScanState (.48.cs) runs.
        private sealed partial class ActivityScope
        {
            public Bill_SN_Activity Owner;
            public Android.Content.Context context;
        }
    }
}
