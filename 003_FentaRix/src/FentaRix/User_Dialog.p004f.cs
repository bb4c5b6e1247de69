namespace FentaRix
{
    public partial class User_Dialog
    {
        /// <summary>
        /// 名称选择 list (Dialog_NameSelect layout) of a pick dialog: the entries its caller shows and filters
        /// (004 Bill_Check_Activity.26.cs binds it to the dialog's list and removes the entries a search leaves out).
        /// </summary>
        public System.Collections.Generic.List<ComBoxItemData> Dialog_NameSelect_ListView_ITem = new System.Collections.Generic.List<ComBoxItemData>();
    }
}
