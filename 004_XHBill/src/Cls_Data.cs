using System.Data;
using Android.Content;

namespace XH_Bill
{
    /// <summary>数据集工具 of the assembly bill's drop-downs (Bill_Assemble_Activity.SelectClickAndAddGoods).</summary>
    public static class Cls_Data
    {
        /// <summary>The items of a drop-down from its rows: the display column (the second, or the only one) of each row and a
        /// last empty item to clear the choice, as Bill_Assemble_Activity.M_Ctrl_SetValue lays out ComBox_Items.</summary>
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
