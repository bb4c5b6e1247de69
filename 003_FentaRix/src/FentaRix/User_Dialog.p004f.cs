namespace FentaRix
{
    public partial class User_Dialog
    {
        /// <summary>The ticks as the last Get_ListView_Multiselect call saw them (null: none ticked yet).</summary>
        private bool[] Multiselect_LastChecked;

        /// <summary>
        /// 多选列表 state (004 Bill_Check_Activity.34.cs, in the multiselect event): the current ticks of the list
        /// (ListItemChecked), with the rows ticked (AddInt) and unticked (DelInt) since the last call, so a caller
        /// that starts from an empty selection and applies the changes keeps the ticked rows.
        /// </summary>
        public bool[] Get_ListView_Multiselect(out int[] AddInt, out int[] DelInt)
        {
            System.Collections.Generic.List<int> Added = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int> Removed = new System.Collections.Generic.List<int>();
            bool[] Checked = ListItemChecked ?? new bool[0];
            int Count = ListItems != null ? System.Math.Min(ListItems.Length, Checked.Length) : Checked.Length;
            for (int i = 0; i < Count; i++)
            {
                bool Before = Multiselect_LastChecked != null && i < Multiselect_LastChecked.Length && Multiselect_LastChecked[i];
                if (Checked[i] && !Before) { Added.Add(i); }
                if (!Checked[i] && Before) { Removed.Add(i); }
            }
            Multiselect_LastChecked = (bool[])Checked.Clone();
            AddInt = Added.ToArray();
            DelInt = Removed.ToArray();
            return Checked;
        }
    }
}
