using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// Name the other parts use to redraw the list after its rows changed.
    /// </summary>
    public partial class User_ListView
    {
        /// <summary>
        /// 刷新列表（通知适配器数据已变）
        /// </summary>
        public void Update()
        {
            BaseAdapter ListAdapter = Adapter as BaseAdapter;
            if (ListAdapter != null)
            {
                ListAdapter.NotifyDataSetChanged();
            }
        }
    }
}
