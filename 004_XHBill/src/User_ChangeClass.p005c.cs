using Android.Content;
using System.Data;

namespace XH_Bill
{
    // Members of User_ChangeClass that the FZ screens (005) use and that no file declared, written from their callers.
    public partial class User_ChangeClass
    {
        /// <summary>
        /// ColumnType values of the line and header controls that the FZ check screen tells apart
        /// (005 Bill_FZ_Check_Activity.26.cs): size, and the store, department, attribute and staff
        /// lists that are limited to the operator's permitted stores. The names are those the bill
        /// screens switch on (001 Bill_Activity.ComBox_Change: "仓库", "部门", "业务员").
        /// </summary>
        public const string SizeFlag = "尺码";
        public const string StoreFlag = "仓库";
        public const string DepartFlag = "部门";
        public const string AttributeFlag = "属性";
        public const string StaffFlag = "业务员";

        /// <summary>
        /// 客户定制：按销售记录设置控件颜色 (005 Bill_FZ_Activity.32.cs, after the client's sales record
        /// was read). The customer handler (I_User_Change) has no colour step, so the controls keep
        /// their colours.
        /// </summary>
        public static void SetColor(Context context, string BillName, string M_TableName, DataTable Sale_Table, string D_TableName,
            string M_ID_ColumnName, string D_ID_ColumnName, string D_M_ID_ColumnName, string M_ID_ColumnType)
        {
        }
    }
}
