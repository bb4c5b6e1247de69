using System;
using System.Data;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// Members the SN bill screen's local save (.13.cs, a copy of another version's save), its
    /// print/new-bill step (.14.cs), sales records (.34/.35.cs) and fast scan (.36.cs) name and
    /// no half declares.
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// "保存后复制单据" (.13.cs, after StartNewOrder when the wait dialog's IsBillCopy is set): the
        /// new bill keeps the saved bill's lines (Enter_NewOrderBill leaves D_DataTable as it is);
        /// the grid and totals show them under the new bill.
        /// </summary>
        private void Bill_Copy()
        {
            IsNewBill_InfoChange = D_DataTable.Rows.Count > 0;
            if (NewAdapter != null)
            {
                NewAdapter.NotifyDataSetChanged();
            }
            SumValue();
        }

        protected partial class User_Privilege
        {
            /// <summary>Rights the PC privilege refresh (.14.cs) passes on: bill paging and collecting debts.</summary>
            public static bool IsBillUpDown = false;
            public static bool IsBillOweCollection = false;

            public static void UserPrivilege(bool _IsBillUpDown, bool _IsBillOweCollection)
            {
                IsBillUpDown = _IsBillUpDown;
                IsBillOweCollection = _IsBillOweCollection;
            }

            /// <summary>Bills may be paged and debts collected only while new bills may be entered.</summary>
            public static void SetUserPrivilege()
            {
                IsBillUpDown = IsBillUpDown && IsBill_AddNew;
                IsBillOweCollection = IsBillOweCollection && IsBill_AddNew;
            }
        }
    }

    /// <summary>Progress record of the local save (.13.cs, written every 50th row): the latest values.</summary>
    public class CompareDataSetClass
    {
        public static CompareDataSetClass CDS = new CompareDataSetClass();

        public string Caption = "";
        public string Title = "";
        public string Count = "";
        public string Percent = "";

        public void SaveProgress(string _Caption, string _Title, string _Count, string _Percent)
        {
            Caption = _Caption;
            Title = _Title;
            Count = _Count;
            Percent = _Percent;
        }
    }

    /// <summary>The PC store-focus flag of the print/new-bill step (.14.cs).</summary>
    internal static class User_Store
    {
        public static bool UserStore_IsFocus = false;
    }

    /// <summary>The view that is to get the focus back after the form was reset (.14.cs); none unless set.</summary>
    internal static class EditTextHelper
    {
        public static View BackFocusView;

        public static void RequestBackFocus()
        {
            if (BackFocusView != null)
            {
                BackFocusView.RequestFocus();
            }
        }
    }

    /// <summary>A pick-list choice handed back by a scanner pick-list (.47.cs ComBox_Lister).</summary>
    public delegate void Scanner_ComboxSelected(string SelectText);

    /// <summary>A failed fast-scan barcode as a header row of the error list (.36.cs).</summary>
    public class Layout_NewAdd : LinearLayout
    {
        public Layout_NewAdd(Context context, string ErrorText) : base(context)
        {
            TextView Text = new TextView(context);
            Text.Text = ErrorText;
            Text.SetTextColor(Android.Graphics.Color.Red);
            AddView(Text);
        }
    }

    /// <summary>
    /// The list dialog of the sales-record picker (.34.cs): the rows of a table as lines, single or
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
