using System;
using System.Data;
using Android.App;
using Android.Views;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// The list dialog of the sales-record picker (Bill_SN_Activity.DataTableAndLifecycle.cs): the rows of a table as lines, single or
    /// multiple choice, with a cancel button.
    /// </summary>
    public class ComBoxDg
    {
        private readonly Activity Owner;
        private readonly DataTable Table;
        private readonly User_Dialog Dialog;
        private bool IsMultiCheck;
        private bool IsAutoDismiss;
        private Action<int> OnChecked;

        public ComBoxDg(Activity context, DataTable table)
        {
            Owner = context;
            Table = table;
            Dialog = new User_Dialog(context, Resource.Style.MyDialog);
        }

        public void SetMultiCheck(bool Value) { IsMultiCheck = Value; }

        public void SetAutoDismiss(bool Value) { IsAutoDismiss = Value; }

        public void SetTitle(string Title) { Dialog.SetTitle(Title); }

        /// <summary>Each row becomes one line: its values joined with " ".</summary>
        public void SetItemsByList()
        {
            string[] Items = new string[Table.Rows.Count];
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                Items[i] = string.Join(" ", Table.Rows[i].ItemArray);
            }
            Dialog.SetListView_CheckBox(Items, (s, e) =>
            {
                if (OnChecked != null) OnChecked(e.Position);
                if (IsAutoDismiss && !IsMultiCheck) Dialog.Dismiss();
            }, true, !IsMultiCheck);
        }

        /// <summary>What a picked line (its row index) does; null for nothing.</summary>
        public ComBoxDg SetOnCheckedClickListener(Action<int> Listener)
        {
            OnChecked = Listener;
            return this;
        }

        public ComBoxDg SetNegativeButton(Activity context, Action<View> Listener)
        {
            Dialog.SetButton1("取消", (s, e) => { if (Listener != null) Listener(s as View); });
            return this;
        }

        public void Show() { Dialog.Show(); }
    }
}
