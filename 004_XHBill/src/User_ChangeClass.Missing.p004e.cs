using System.Collections.Generic;
using System.Data;
using Android.Content;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Customer hooks of User_ChangeClass that Bill_Activity's halves (.7, .19) call and no file declares (helper p004e).
    // Neither the customer interface (I_User_Change) nor the app's IUser_Change has a matching member, so no hook is
    // present: each answers as the bill screen goes on without one.
    public partial class User_ChangeClass
    {
        /// <summary>检查是否要添加控件为空或零 before a goods row of the detail dialog is saved: true lets the save go on.</summary>
        public static bool Class_Bill_CheckControlIsNotNULLOrZero(Context context, string BillName, string Bill_TypeID,
            ref DataTable D_Table, int Position, ref List<CtrlMessage> D_CtrlList, DataRow[] GoodsRows)
        {
            return true;
        }

        /// <summary>添加详情: the customer's own handling of the saved detail row; without a hook the row stays as the screen left it.</summary>
        public static void Class_Bill_DetailAdd(Context context, DataTable M_Table, DataRow Row_Exists, DataRow SelectRow, string BillName,
            DataTable D_Table, string D_M_ID_ColumnName, string M_ID_ColumnName, List<CtrlMessage> D_CtrlList)
        {
        }

        /// <summary>是否保存提示 after a goods row was saved: an optional notice; without a hook none is shown.</summary>
        public static void GoodsAddMessage(Context context, DataTable D_Table, DataRow Row_Exists, int Position, string GoodsID_ColumnName)
        {
        }

        /// <summary>
        /// 如果明细删光了是否删除主表: asked when the last line is deleted. True lets the single line be deleted
        /// (IsCanDeleteM as passed); false would clear the whole form instead.
        /// </summary>
        public static bool Bill_Detail_Deleted_isDeleteM(Context context, string BillName, ref bool IsCanDeleteM)
        {
            return true;
        }

        /// <summary>删除明细表: the long-pressed line (Position) is taken out of the bill's lines.</summary>
        public static void Bill_DetailModify_Delete(Context context, DataTable D_Table, DataTable M_Table, string BillName,
            string M_ID_ColumnName, string D_M_ID_ColumnName, int Position, List<CtrlMessage> M_CtrlList, ref bool IsCanDeleteM)
        {
            if (D_Table != null && Position >= 0 && Position < D_Table.Rows.Count)
            {
                D_Table.Rows.RemoveAt(Position);
            }
        }

        /// <summary>执行点击一行商品 (Bill_Activity.19.cs, after a goods pick): the customer's own step for the picked goods; none without a hook.</summary>
        public static void Bill_GoodsOnSelfClick(Context context, string BillName, string Bill_TypeID, DataRow SelectRow,
            ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, string OperateAction)
        {
        }
    }
}
