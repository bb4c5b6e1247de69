using System.Collections.Generic;
using Android.Content;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of User_ChangeClass that 004's bill screens call and no file declares (helper p004d).
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 单据信息设置 hook: a customer handler may change the fields (the stock and its location) before the screen
        /// uses them. The customer interface (I_User_Change) has no such member, so the fields come back as passed.
        /// </summary>
        public static void Bill_MessageSet(Context context, string BillName, ref List<CtrlMessage> CtrlList)
        {
        }
    }
}
