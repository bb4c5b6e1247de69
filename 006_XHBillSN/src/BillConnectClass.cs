namespace XH_Bill_SN
{
    /// <summary>
    /// Indexed text pieces of the SN bill screen: SQL fragments (ct_Btn_sql_Event) and messages
    /// (ct_sysMessage). Only the entries the screen reads are filled: the SQL fragments are the ones
    /// the check screen writes out at the same places (Bill_SN_Check_Activity.ShowSN.cs builds
    /// SNSelectstr as D_GoodsID_ColumnName + " = '" + id + "'"), the messages the ones the sibling
    /// screens (004, 005) show in the same situations.
    /// </summary>
    internal static class BillConnectClass
    {
        internal static class BillConnectNameClass
        {
            public static readonly string[] ct_Btn_sql_Event = Build(25, new[]
            {
                new Entry(4, ","),
                new Entry(18, "'"),
                new Entry(21, " and "),
                new Entry(22, " = '"),
                new Entry(24, " = "),
            });

            public static readonly string[] ct_sysMessage = Build(163, new[]
            {
                new Entry(154, "该序列号已在列表中！"),
                new Entry(155, "序列号录入"),
                new Entry(156, "请输入序列号！"),
                new Entry(159, "重置"),
                new Entry(160, "商品信息错误！"),
                new Entry(161, "当前单据无商品！"),
                new Entry(162, "出入库仓库不可相同！"),
            });

            private struct Entry
            {
                public int Index;
                public string Text;
                public Entry(int index, string text) { Index = index; Text = text; }
            }

            private static string[] Build(int length, Entry[] entries)
            {
                string[] array = new string[length];
                for (int i = 0; i < length; i++)
                {
                    array[i] = "";
                }
                foreach (Entry e in entries)
                {
                    array[e.Index] = e.Text;
                }
                return array;
            }
        }
    }
}
