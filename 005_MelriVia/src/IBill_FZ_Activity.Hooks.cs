namespace MelriVia
{
    // The optional hook of the FZ bill screen that is called before a stored line is edited; by default it does nothing.
    public partial interface IBill_FZ_Activity
    {
        /// <summary>
        /// 编辑前：a stored line was tapped and is about to be edited (Bill_FZ_Activity.OnActivityResult.axml.cs). The hook sees
        /// the snapshot of the header controls and the line and can change it; by default nothing
        /// is changed.
        /// </summary>
        void EditBefore(Android.Content.Context context, string Bill_XMLID, ref Struct_EditBrforeData EditBrforeData)
        {
        }
    }
}
