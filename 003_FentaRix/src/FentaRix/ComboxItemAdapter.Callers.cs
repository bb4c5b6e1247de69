using System.Collections.Generic;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// Members of the drop-down adapter that the other parts use.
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
    }
}
