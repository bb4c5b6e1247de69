using System.Data;
using Android.Content;
using Android.OS;
using FentaRix;

namespace XH_Bill
{
    public partial class Bill_Check_Activity
    {
        /// <summary>
        /// 导入库存信息 (ViewSetFocus1): nothing in the project says what it imports, and ViewSetFocus1 is never
        /// subscribed, so it does nothing.
        /// </summary>
        private void Import_Bill_AutoTask_KCInfo()
        {
        }
    }

    /// <summary>
    /// 审核单据的 SQL (Bill_Check_Activity.39, batch check): the statement text is not in the project, like the
    /// app's other SQL, so it comes from the hidden-string stand-in and the caller's own error handling reports
    /// the bill as not checked. New_ID is left as it is.
    /// </summary>
    public static class ExecuteSQL
    {
        public static string BillSubmit_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_TypeID, string M_ID, bool IsSave, ref string New_ID)
        {
            return HiddenStrings.HiddenStringTable.Get("BillSubmit_Check");
        }

        public static string BillSubmit_Check_PDA(Context context, string BillName, DataRow M_SqlRow, DataRow D_SqlRow, string M_TableName, string D_TableName, string Bill_TypeID, string M_ID, bool IsSave, ref string New_ID)
        {
            return HiddenStrings.HiddenStringTable.Get("BillSubmit_Check_PDA");
        }
    }

    /// <summary>该用户的网络编号: the signed-in user's id (CommonVariable.OpenID).</summary>
    public static class CommonDataSource
    {
        public static string User_NetID => Global_Variables.CommonVariable.OpenID;
    }
}

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 商品资料 (Bill_Check_Activity.3, the goods button of the scanned row): opens the goods screen through the
            /// main menu's hook, as the bill screens' "商品资料" button does, with the row's goods id and name.
            /// </summary>
            public static void Start_Goods_Info_Web(Context context, string BillName, Struct_Class.CtrlMessage Ctrl, object[] Values, System.Collections.Generic.List<Struct_Class.CtrlMessage> M_CtrlList, string NetID, bool IsPDA)
            {
                if (IMain == null)
                {
                    return;
                }
                Bundle bundle = new Bundle();
                bundle.PutString("GoodsID", System.Convert.ToString(Ctrl.Obj1));
                bundle.PutString("GoodsName", System.Convert.ToString(Ctrl.Obj2));
                bundle.PutString("BillName", BillName);
                IMain.GoTo_GoodsMessage(context, bundle);
            }
        }
    }
}
