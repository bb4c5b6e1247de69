using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// The list of packing modes in the SN check screen's create dialog (Bill_SN_Check_Activity.Add_Goods_Enter_Click.cs
    /// "请选择盛装方式"): ticked text entries as the SN list shows them (SN_ItemAdapter), and the list
    /// view it is shown in (GetListView), which the picker's OK button reads; an entry is handed out
    /// as its text ("xs4", ...).
    /// </summary>
    public class CSS_ItemAdapter : SN_ItemAdapter
    {
        private ListView ShownListView;

        public CSS_ItemAdapter(Activity context1, List<ComBoxItemData> _ListItem) : base(context1, _ListItem)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (parent is ListView)
            {
                ShownListView = (ListView)parent;
            }
            return base.GetView(position, convertView, parent);
        }

        /// <summary>An entry as the list view hands it out (GetItemAtPosition): its packing text.</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return new Java.Lang.String(this[position].ItemText ?? "");
        }

        /// <summary>The list view that shows this adapter's entries.</summary>
        public ListView GetListView()
        {
            return ShownListView;
        }
    }
}
