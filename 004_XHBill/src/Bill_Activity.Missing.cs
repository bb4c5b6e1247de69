using Android.App;

namespace XH_Bill
{
    // Members of Bill_Activity that the code uses under a name no file declares, worked out from their callers.
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 单据扩展接口 (the hook object kept in iBillActivity; the code reads it under this name too)
        /// </summary>
        private IBill_Activity enIwIRiViv { get { return iBillActivity; } }
    }
}
