using Android.App;

namespace XH_Bill
{
    // Members of Bill_Assemble_Activity that the code uses under a name no file declares, worked out from their callers.
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 单据扩展接口 (the hook object kept in Edit_Bill2, set in OnCreate when the subclass implements IBill2_Activity)
        /// </summary>
        private IBill2_Activity p1MGuH9p5u { get { return Edit_Bill2; } }
    }
}
