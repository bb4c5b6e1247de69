using System;
using Android.App;
using FentaRix;

namespace XH_Bill
{
    // Steps of the comparison screen that its files call under names no file declares (helper p004c).
    public partial class Diff_Activity : Activity
    {
        /// <summary>The other list loader (used when the cloud marker file exists). Both carry the comment
        /// "启动线程异步加载列表" and fill the same list; the screen's one loader is LoadDiffList.</summary>
        private void J3a4cqgwHl()
        {
            LoadDiffList();
        }

        /// <summary>更新本地数据: the third finished decrypt step runs the local update, DataBaseUpdate (same summary).</summary>
        private void UpdateLocalData()
        {
            DataBaseUpdate();
        }

        /// <summary>The message helper as Diff_Activity.4.cs names it: its boxes show on this screen.</summary>
        private Diff_Activity XH_User_Message => this;

        /// <summary>Shows the error a decrypt step caught, as the app's other error boxes do.</summary>
        private void ExceptionBox(Exception ex)
        {
            Global_Variables.FunctionSet.MessgeError(this, ex);
        }
    }
}
