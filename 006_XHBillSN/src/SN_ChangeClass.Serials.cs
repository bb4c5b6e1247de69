using System;
using System.Data;
using Android.Content;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
    /// <summary>
    /// Serial-number steps of the SN façade that the SN screens call (Bill_SN_Activity.SaveAndGoodsList.cs,
    /// Bill_SN_Check_Activity.Add_Goods_Enter_Click.cs): the add check, the stored serial rows of a line, the dynamic-scan
    /// flag and the range written into a source line. They work on the data handed over; the
    /// serial-number rules object (ISN) is asked only whether it is set.
    /// </summary>
    public partial class SN_ChangeClass
    {
        /// <summary>A serial number may be added to the bill only when the serial-number rules are
        /// registered (SystemStart registers them through Set_ISNChange).</summary>
        public static bool Add_Bill_SN(Context context, string SN_Value)
        {
            return ISN != null && SN_Value != null && SN_Value.Trim() != "";
        }

        /// <summary>
        /// The stored serial rows that match the line's key values: SelectSql's rows whose key
        /// columns (Sn_Keys, comma-separated) equal the given values (Sn_KeyValues, comma-separated,
        /// quoted as the caller built them). With no key columns every row matches.
        /// </summary>
        public static bool Read_Bill_SN(Context context, string BillName, string SelectSql, string Sn_Keys, string Sn_KeyValues, int Sn_KeyNumber, out DataRow[] Rows)
        {
            Rows = new DataRow[0];
            try
            {
                DataTable Table = FunctionSet.ExecuteFill(context, SelectSql);
                if (Table == null)
                {
                    return false;
                }
                if (Sn_KeyNumber <= 0)
                {
                    Rows = Table.Select();
                    return true;
                }
                string[] Keys = Sn_Keys.Split(',');
                string[] Values = Sn_KeyValues.Split(',');
                string Filter = "";
                for (int i = 0; i < Keys.Length && i < Values.Length; i++)
                {
                    Filter += (Filter == "" ? "" : " and ") + "[" + Keys[i].Trim() + "]=" + Values[i];
                }
                Rows = Table.Select(Filter);
                return true;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", VariableClass.MessgeTitle + "读取序列码", BillName, true);
                return false;
            }
        }

        /// <summary>Whether the goods' serial numbers may be scanned in one by one ("是否可动态扫描添加"):
        /// a goods row that says otherwise in a DynamicSN column is not; every other goods is.</summary>
        public static bool Get_Goods_DynamicSN(Context context, string BillName, ref DataRow SelectRow)
        {
            if (SelectRow != null && SelectRow.Table.Columns.Contains("DynamicSN"))
            {
                string Value = SelectRow["DynamicSN"].ToString().Trim().ToUpper();
                return !(Value == "0" || Value == "FALSE");
            }
            return true;
        }

        /// <summary>
        /// For goods without dynamic scanning the generated range goes straight into the source
        /// line: its serial column (the SN table name's column, when the line has one) gets the
        /// range "prefix+start-prefix+end" and its count column the count.
        /// </summary>
        public static void AlterDataTable(DataRow Souce_GoodsRow, string GoodsID, string Type, string Start, string End, string Count, string SN_TableName, string Flag)
        {
            if (Souce_GoodsRow == null)
            {
                return;
            }
            if (SN_TableName != "" && Souce_GoodsRow.Table.Columns.Contains(SN_TableName))
            {
                Souce_GoodsRow[SN_TableName] = Type + Start + "-" + Type + End;
            }
            if (Flag != "" && Souce_GoodsRow.Table.Columns.Contains(Flag))
            {
                Souce_GoodsRow[Flag] = Count;
            }
        }
    }
}
