namespace FentaRix
{
    // Members of User_Dialog that 004's bill screen calls and no file declares (helper p004e), written from the
    // caller Bill_Activity.20.cs (the "添加" button of a selection list).
    public partial class User_Dialog
    {
        /// <summary>The dialog's list as the 添加 button reads it: whether the click comes from the button and the row
        /// picked last.</summary>
        public class DialogListView
        {
            private readonly User_Dialog Owner;

            internal DialogListView(User_Dialog owner)
            {
                Owner = owner;
            }

            /// <summary>Set by the caller when the item-click handler is run from a button instead of a row tap.</summary>
            public bool IsClickEvent;

            /// <summary>The row picked last in the list (ListItemSelectIndex).</summary>
            public long CurrPosition => Owner.ListItemSelectIndex;
        }

        private DialogListView listviewObject;

        public DialogListView listview => listviewObject ??= new DialogListView(this);
    }
}
