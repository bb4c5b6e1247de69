namespace FentaRix
{
    // Members of ComboxItemAdapter that 004's fast barcode entry (Bill_Activity.34.cs) calls and no file declares
    // (helper p004e): its error list and its queue of barcodes.
    public partial class ComboxItemAdapter
    {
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
    }
}
