using System.Collections.Generic;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    // The entries of the SN list adapter as a list, and the add of one serial number.
    public partial class SN_ItemAdapter : BaseAdapter<ComBoxItemData>
    {
        /// <summary>The entries of the list (the same list as ListItem).</summary>
        public List<ComBoxItemData> mItems
        {
            get { return ListItem; }
        }

        /// <summary>Adds a serial number as a ticked entry, as the dialog builders add them (Bill_SN_Check_Activity.ShowSN.cs), and redraws the list.</summary>
        public void Add(string SerialNumber)
        {
            if (ListItem == null)
            {
                ListItem = new List<ComBoxItemData>();
            }
            ComBoxItemData item = new ComBoxItemData();
            item.ItemText = SerialNumber;
            item.TagObj1 = true;
            ListItem.Add(item);
            NotifyDataSetChanged();
        }
    }
}
