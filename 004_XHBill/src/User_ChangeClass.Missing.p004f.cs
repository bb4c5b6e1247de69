using System.Collections.Generic;
using System.Data;
using Android.Content;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of User_ChangeClass that the check screen calls and no file declares (helper p004f).
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 解锁控件 after a failed save (Bill_Check_Activity.12.cs). The customer interface (I_User_Change) and the
        /// app's IUser_Change have no such step, so the handler's own UnLockMaster is called when it has one.
        /// </summary>
        public static void UnLockMaster(Context context, string BillName, List<CtrlMessage> M_CtrlList, DataTable M_DataTable)
        {
            if (i_User_Change == null)
            {
                return;
            }
            System.Reflection.MethodInfo Hook = i_User_Change.GetType().GetMethod("UnLockMaster",
                new System.Type[] { typeof(Context), typeof(string), typeof(List<CtrlMessage>), typeof(DataTable) });
            if (Hook != null)
            {
                Hook.Invoke(i_User_Change, new object[] { context, BillName, M_CtrlList, M_DataTable });
            }
        }
    }
}
