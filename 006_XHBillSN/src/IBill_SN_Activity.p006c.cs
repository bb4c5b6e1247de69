using Android.Content;

namespace XH_Bill_SN
{
    /// <summary>
    /// Another optional hook of the SN bill screen (Bill_SN_Activity.22.cs), as in
    /// IBill_SN_Activity.2.cs: a handler that does not provide it leaves the screen unchanged.
    /// </summary>
    public partial interface IBill_SN_Activity
    {
        /// <summary>After the goods-add check failed and its message was closed.</summary>
        void AddGoods_Verify_Callback(Context context)
        {
        }
    }
}
