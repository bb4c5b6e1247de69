using Android.Content;
using Android.Widget;

namespace FentaRix.Controls
{
    /// <summary>
    /// 下拉框: a text field with a list of items to pick, as the refresh button of the list dialog in
    /// Bill_Assemble_Activity.SelectClickAndAddGoods uses it: its items, whether the list shows check boxes, the adapter of the list
    /// and the picked item.
    /// </summary>
    public class ComboBox : EditText
    {
        public ComboBox(Context context) : base(context) { }

        /// <summary>下拉项</summary>
        public string[] Items = new string[0];
        /// <summary>下拉列表带选择框</summary>
        public bool ListView_CheckBox = false;
        /// <summary>下拉列表的适配器</summary>
        public BaseAdapter ComboBoxAdapter = null;
        /// <summary>选中项</summary>
        public int SelectedIndex = -1;
    }
}
