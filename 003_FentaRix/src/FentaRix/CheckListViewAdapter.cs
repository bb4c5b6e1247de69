/*
 * Turns a list of ListCheckData into list rows. An entry whose TagObj text is empty becomes a
 * grey, indented header TextView, and any other entry becomes a CheckBox. GetView stores each
 * checkbox's position in its Tag so that checkBox_Click can write the toggled state back into the
 * same list entry. Label colour and size are read from the properties every time a row is bound,
 * so changing them takes effect on the next redraw.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using String = System.String;

namespace FentaRix
{
    public class CheckListViewAdapter : BaseAdapter<ListCheckData>
    {
        Android.Content.Context context1;

        /// <summary>
        /// This is the caller's list reference, not a copy; Count, the indexer and checkBox_Click
        /// all read it, and toggling a box changes its entries in place.
        /// </summary>
        public List<ListCheckData> ListCheck;

        //設定字體顏色assign label text color.

        Color labTextColor;
        //設定字體顏色assign label text color.
        public Color LabTextColor
        {
            get { return labTextColor; }
            set { labTextColor = value; }
        }

        int lab_textSize;

        public int Lab_TextSize
        {
            get { return lab_textSize; }
            set { lab_textSize = value; }
        }

        //欄位大小控制利用下列兩個變數Control box size
        int ControlBoxWidth = 100;
        int ControlBoxHeight = 100;

        public CheckListViewAdapter(
            Android.Content.Context context1,
            List<ListCheckData> _ListCheck, Color LabColor
        )
        {
            this.context1 = context1;
            ListCheck = _ListCheck;
            // The default size of 16 applies only to checkbox rows; header rows use a fixed size
            // of 13.
            Lab_TextSize = 16;
            LabTextColor = LabColor;
        }

        public override int Count
        {
            get { return ListCheck.Count; }
        }

        public override ListCheckData this[int position]
        {
            get { return ListCheck[position]; }
        }

        public override long GetItemId(int position)
        {
            // The id is just the position, so it does not follow an item if the list is reordered.
            return position;
        }

        //get view insert each element into listview 
        //parameter：position 位置  convertView 缓冲试图 parent 父类试图
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            try
            {
                // A position past the end is clamped to the last item, for example Count 5 and
                // position 7 gives 4. With an empty list the position becomes -1, the lookup
                // throws, and the empty catch returns convertView as it was.
                if (position > Count - 1)
                {
                    position = Count - 1;
                }

                ListCheckData nData = ListCheck[position];

                if (nData.TagObj.ToString() == "")
                {
                    // Header rows are always inflated fresh and never reuse convertView.
                    row = ((Android.App.Activity) context1).LayoutInflater.Inflate(
                        Resource.Layout.item_group, parent, false);

                    ((TextView) row).Text = "　　" + nData.CheckText;
                    ((TextView) row).Gravity = GravityFlags.CenterVertical;
                    ((TextView) row).TextSize = 13;
                    row.SetBackgroundColor(new Color(245, 245, 245));
                    ((TextView) row).SetTextColor(new Color(140, 140, 140));
                }
                else
                {
                    // A recycled view is reused only if it is already a CheckBox; a recycled
                    // header TextView is replaced by a newly inflated checkbox row.
                    if (convertView == null || (!(convertView is CheckBox)))
                    {
                        row = ((Android.App.Activity) context1).LayoutInflater.Inflate(
                            Resource.Layout.item_check,
                            parent,
                            false);
                    }

                    // The handler is detached while the row takes its new position and check
                    // state, so restoring a recycled row does not write a stale value back into
                    // the list.
                    ((CheckBox) row).CheckedChange -= checkBox_Click;
                    ((CheckBox) row).Tag = position;
                    ((CheckBox) row).Checked = false;

                    // Setting Checked here does not touch the list, because the handler is still
                    // detached at this point.
                    if (nData.CheckedValue == true) { ((CheckBox) row).Checked = true; }

                    ((CheckBox) row).CheckedChange += checkBox_Click;
                    ((CheckBox) row).SetTextColor(LabTextColor);
                    ((CheckBox) row).TextSize = Lab_TextSize;
                    ((CheckBox) row).Text = nData.CheckText;

                    ((CheckBox) row).SetButtonDrawable(Resource.Drawable.item_check_style);
                }
            }
            catch { }

            return row;
        }

        private void checkBox_Click(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Reads the position that GetView stored in Tag; any failure is swallowed and the
                // entry stays unchanged.
                int Pos = System.Convert.ToInt32(((CheckBox) sender).Tag);
                ListCheck[Pos].CheckedValue = ((CheckBox) sender).Checked;
            }
            catch { }
        }
    }
}
