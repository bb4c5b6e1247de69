using System.Data;
using Android.App;
using Android.Content;

namespace XH_Bill
{
    // Members of Bill_Check_Activity that the code uses under a name no file declares, worked out from their callers.
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 定义单据 接口变量 (set in OnCreate when the subclass implements IBill_Check_Activity; kept in m_bill_check_activity)
        /// </summary>
        private IBill_Check_Activity jMy97ydtnL { get { return m_bill_check_activity; } set { m_bill_check_activity = value; } }

        /// <summary>
        /// Hidden-string accessor used by the nested helper classes (the table is not in the project).
        /// </summary>
        private static string MyStr(int offset) { return HiddenStrings.HiddenStringTable.Get(offset); }

        private sealed partial class dm
        {
            /// <summary>
            /// The screen that the goods-adding steps work on.
            /// </summary>
            public Bill_Check_Activity ads;
            public Context context;
            /// <summary>
            /// The goods row into which the new quantity is merged (null: a new line).
            /// </summary>
            public DataRow Old_GoodsRow;
            /// <summary>
            /// The goods row the update steps write back.
            /// </summary>
            public DataRow GoodsRow;
            public bool IsClearGoodsCtrl;
            public bool IsReSetD_LayOut;
        }
    }
}
