using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace XH_Bill
{
    /// <summary>
    /// The list of a header field's rows (Bill_Activity.Fill_Ctrl_M.cs, the bill-number choice): one line per row of the view,
    /// its values after the first three (id, order, mode) joined by spaces. View_Hold keeps the caption of the list.
    /// </summary>
    public class Adapter_ComboBox : BaseAdapter
    {
        public static class View_Hold
        {
            public static string Combox_RowFilter = "";
        }

        private readonly Context context;
        private readonly DataView Rows;

        public Adapter_ComboBox(Context context, DataView Rows)
        {
            this.context = context;
            this.Rows = Rows;
        }

        public override int Count => Rows?.Count ?? 0;

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.String(RowText(position));

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView Text = convertView as TextView ?? new TextView(context);
            Text.Text = RowText(position);
            return Text;
        }

        private string RowText(int position)
        {
            object[] Values = Rows[position].Row.ItemArray;
            List<string> Parts = new List<string>();
            for (int i = Values.Length > 3 ? 3 : 0; i < Values.Length; i++)
            {
                Parts.Add(Convert.ToString(Values[i]));
            }
            return string.Join(" ", Parts);
        }
    }
}
