namespace FentaRix
{
    /// <summary>Members of ComboxItemAdapter that 004's bill screen reads (helper p004d).</summary>
    public partial class ComboxItemAdapter
    {
        /// <summary>Whether the field that opened the list is a detail field (else a header field).</summary>
        public bool _Ctrl_IsDetail;

        /// <summary>The tag of the field's view that opened the list, by which the picked text is written back.</summary>
        public Java.Lang.Object _Ctrl_Row;
    }
}
