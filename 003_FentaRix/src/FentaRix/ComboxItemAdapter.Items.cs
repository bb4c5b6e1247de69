using System.Collections.Generic;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// The drop-down adapter's items as the screens use them: made with an empty list, the shown items under another
    /// name, the entry at a position, the field that opened the list, and the fast barcode entry's rows (its error
    /// messages and its queue of barcodes).
    /// </summary>
    public partial class ComboxItemAdapter
    {
        /// <summary>
        /// 以空列表建立
        /// </summary>
        public ComboxItemAdapter(Context context1) : this(context1, new List<ComBoxItemData>())
        {
        }

        /// <summary>
        /// 显示的项目（即 ListItem）
        /// </summary>
        public List<ComBoxItemData> List_DisPlayItem
        {
            get { return ListItem; }
            set { ListItem = value; }
        }

        /// <summary>Whether the field that opened the list is a detail field (else a header field).</summary>
        public bool _Ctrl_IsDetail;

        /// <summary>The tag of the field's view that opened the list, by which the picked text is written back.</summary>
        public Java.Lang.Object _Ctrl_Row;

        /// <summary>record错误消息: the message goes into the list at Position (the end when past it); Type is the kind of
        /// message the caller records (0 for a barcode that could not be added) and is kept as the row's tag.</summary>
        public void ErrorText(int Position, string Message, int Type)
        {
            ComBoxItemData Item = new ComBoxItemData(Message, Type.ToString());
            if (Position < 0 || Position > ListItem.Count)
            {
                Position = ListItem.Count;
            }
            ListItem.Insert(Position, Item);
            NotifyDataSetChanged();
        }

        /// <summary>删除已加载条码: the barcode at Position leaves the list.</summary>
        public void Delete_Barcode(int Position)
        {
            if (Position >= 0 && Position < ListItem.Count)
            {
                ListItem.RemoveAt(Position);
                NotifyDataSetChanged();
            }
        }

        /// <summary>The entry at the position, as the SN check screen's pick-list reads it (006 Bill_SN_Check_Activity.ComBox_OnClick.cs).</summary>
        public new ComBoxItemData GetItem(int position)
        {
            return this[position];
        }
    }
}
