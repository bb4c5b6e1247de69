using System.Collections.Generic;
using System.Data;
using Android.Content;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of User_ChangeClass that Bill_Assemble_Activity's halves call and no file declares (helper h5).
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 刷新数据 of a drop-down (Bill_Assemble_Activity.14, the list dialog's refresh button): the control's rows read
        /// again, as its first fill does (Bill_Assemble_Activity.17): its query ("Requester"), as Bill_Select_Before_Judge
        /// gives it for the bill, run through ExecuteFill. CtrlIndex is the control's Tag: a header control's index, or
        /// -(100 + index) for a detail control.
        /// </summary>
        public static DataTable Get_Ctrl_DataTable(int CtrlIndex, string Text, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, Context context, string BillName, DataRow SelectRow)
        {
            CtrlMessage CurrCtrl = CtrlIndex >= 0 ? M_CtrlList[CtrlIndex] : D_CtrlList[-CtrlIndex - 100];
            string SelectSql = Bill_Select_Before_Judge(context, BillName, "", ref M_CtrlList, ref D_CtrlList, ref CurrCtrl, CurrCtrl.Ctrl_DataRow["Requester"].ToString(), false, SelectRow);
            CurrCtrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(context, SelectSql, null, true);
            return CurrCtrl.ComBoxDataTable;
        }
    }

    /// <summary>数据集工具 (helper h5): written from its one use, Bill_Assemble_Activity.14.</summary>
    public static class Cls_Data
    {
        /// <summary>The items of a drop-down from its rows: the display column (the second, or the only one) of each row and a
        /// last empty item to clear the choice, as Bill_Assemble_Activity.17 lays out ComBox_Items.</summary>
        public static string[] GetList_DataTable(Context context, ref DataTable Table)
        {
            if (Table == null)
            {
                return new string[] { "" };
            }
            int Column = Table.Columns.Count > 1 ? 1 : 0;
            string[] Items = new string[Table.Rows.Count + 1];
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                Items[i] = Table.Rows[i][Column].ToString();
            }
            Items[Table.Rows.Count] = "";
            return Items;
        }
    }
}
