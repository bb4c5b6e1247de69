using System.Data;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// 保存失败的提示（004 Bill_Assemble_Activity 保存时的回滚后调用）
    /// </summary>
    public static class User_MessageBoxReturn
    {
        /// <summary>
        /// 显示错误信息 Message（标题 Title，单据名 BillName）。表头、表身资料（M_Table, D_Table, D_Table2）留在调用处，
        /// 这里只显示信息。
        /// </summary>
        public static void ErrorShow(Context context, DataTable M_Table, DataTable D_Table, DataTable D_Table2, string Message, string Title, string BillName)
        {
            Global_Variables.FunctionSet.MessgeError(context, null, Message, Title, BillName, true);
        }
    }
}
