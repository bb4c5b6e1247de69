using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// One row of a text list: the text shown (Bill_FZ_Activity.FastBarcodeAndFields.cs fills Value1 with the
    /// "column : value" pairs of a stock row).
    /// </summary>
    public class ListViewData
    {
        public string Value1 = "";
    }

    /// <summary>
    /// Read-only list adapter over ListViewData: each row shows its Value1, on the same row layout
    /// as FentaRix.ComboxItemAdapter ("Other").
    /// </summary>
    public class ListViewAdapter : BaseAdapter<ListViewData>
    {
        Activity context;
        public List<ListViewData> ListItem = new List<ListViewData>();

        public ListViewAdapter(Activity context)
        {
            this.context = context;
        }

        public override int Count
        {
            get { return ListItem.Count; }
        }

        public override ListViewData this[int position]
        {
            get { return ListItem[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Other, parent, false);
            }
            TextView Other_TextView1 = view.FindViewById<TextView>(Resource.Id.Other_TextView1);
            Other_TextView1.Text = this[position].Value1;
            return view;
        }
    }
}
