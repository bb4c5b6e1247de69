using Android.Content;
using FentaRix;

namespace XH_Bill
{
    // ISystem.SetAndroidVersion of XH_ISystemClass.
    public partial class XH_ISystemClass
    {
        /// <summary>
        /// ISystem.SetAndroidVersion: I_User_Change has no hook for it, so there is nothing to pass on and the
        /// default (no change) applies. The start screen sets the version through IStartActivity.
        /// </summary>
        public void SetAndroidVersion(Context context)
        {
        }
    }
}
