/*
 * Shows groups of detail rows as one flat Android list, where each GoodsDetailGroup gives a title
 * row followed by the rows of its SubItems adapter. Count, GetItemViewType and GetView walk Items
 * in the same order and subtract each group's span of SubItems.Count + 1 until the position falls
 * inside a group. Offset 0 in a group is its title and offset n is sub-item n - 1. View type 0
 * marks titles, and each group's sub-adapter types are shifted into their own band after it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using FentaRix;





namespace FentaRix.SelectMessage
{
    /// <summary>
    /// A title-row heading: Text and FontSize (plus 5 when drawn) style the title, and SubItems
    /// must be set before the list is shown, since the adapter reads its Count with no null check.
    /// </summary>
    public class GoodsDetailGroup : Java.Lang.Object
    {
        private int _ID;
        private string _Text;
        private float _FontSize;
        private GoodsDetail_M_Adapter _SubItems;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        public float FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }
        public GoodsDetail_M_Adapter SubItems
        {
            get { return _SubItems; }
            set { _SubItems = value; }
        }
    }

    public class GoodsDetailGroupAdpater : BaseAdapter<GoodsDetailGroup>
    {
        Android.App.Activity _context;
        List<GoodsDetailGroup> _items;
        
        int _ItemHeight;
        bool _ShowImage;

        public List<GoodsDetailGroup> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public int ItemHeight
        {
            get { return _ItemHeight; }
            set { _ItemHeight = value; }
        }

        public bool ShowImage
        {
            get { return _ShowImage; }
            set { _ShowImage = value; }
        }
        

        public GoodsDetailGroupAdpater(Android.App.Activity context1, List<GoodsDetailGroup> items, bool showimage)
        {
            _context = context1;
            Items = items;
            this.ItemHeight = 0;
            this.ShowImage = showimage;
        }
        /// <summary>
        /// Total rows are one title per group plus its sub-items; groups of 2 and 3 sub-items give
        /// (2 + 1) + (3 + 1) = 7.
        /// </summary>
        public override int Count
        {
            get
            {
                int count = 0;
                foreach(GoodsDetailGroup titem in Items)
                {
                    count += titem.SubItems.Count +1;
                }
                return count;
            }
        }
        /// <summary>
        /// Starts at 1 for the title type, then adds each sub-adapter's count; two groups whose
        /// GoodsDetail_M_Adapter reports the base single type give 1 + 1 + 1 = 3, matching the
        /// bands GetItemViewType hands out.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                int count = 1;
                foreach (GoodsDetailGroup titem in Items)
                {
                    count += titem.SubItems.ViewTypeCount;
                }
                return count;
            }
        }
        
        public override GoodsDetailGroup this[int position]
        {
            get { return Items[position]; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override bool AreAllItemsEnabled()
        {
            return false;
        }
        /// <summary>
        /// Tracing groups of 2 and 3 sub-items: position 4 misses the first span of 3, becomes 1
        /// with band start 2, and lands in the second group as 2 + its sub-type 0 = 2; position 3
        /// becomes 0 after the first span and returns 0, the second title.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int itemRangeStart = 1;
            foreach (GoodsDetailGroup titem in Items)
            {
                if (position == 0)
                    return 0;
                int itemRangeEnd = titem.SubItems.Count + 1;
                if (position < itemRangeEnd)
                    return itemRangeStart + titem.SubItems.GetItemViewType(position - 1);
                position -= itemRangeEnd;
                itemRangeStart += titem.SubItems.ViewTypeCount;
            }
            // Only a position past the last row, or any position when Items is empty, reaches
            // here.
            return base.GetItemViewType(position);
        }
        /// <summary>
        /// Finds the row by the same span walk as GetItemViewType and binds either a
        /// GoodsDetail_Title or a GoodsDetail_Content layout; a position past every group returns
        /// convertView unchanged.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                int idx = 0;
                int viewPosition = position;
                foreach (GoodsDetailGroup titem in Items)
                {
                    if (viewPosition == 0)
                    {
                        // A null or non-LinearLayout convertView gets a fresh title layout;
                        // otherwise the recycled view, which the list offers from the same view
                        // type 0, is rebound.
                        if (convertView == null || !(convertView is Android.Widget.LinearLayout))
                            view = _context.LayoutInflater.Inflate(Resource.Layout.GoodsDetail_Title, parent, false);
                        TextView text1 = view.FindViewById<TextView>(Resource.Id.GDTitle_Textview);
                        text1.SetText(titem.Text, TextView.BufferType.Normal);
                        text1.Tag = position;
                        text1.TextSize = titem.FontSize + 5;
                        // Only the first group's title gets the head background and later ones get
                        // the ending one; IndexOf returns the first match, so a group added twice
                        // styles as its first occurrence.
                        if (Items.IndexOf(titem) == 0)
                        {
                            text1.SetBackgroundResource(Resource.Drawable.Layout_Head);
                        }
                        else
                        {
                            text1.SetBackgroundResource(Resource.Drawable.Layout_EndIng);
                        }
                        text1.SetTextColor(Color.Yellow);
                        text1.Gravity = GravityFlags.Center;
                        return view;
                    }
                    int itemRangeEnd = titem.SubItems.Count + 1;
                    if (viewPosition < itemRangeEnd)
                    {
                        GoodsDetail_M item = titem.SubItems[viewPosition - 1];
                        if (convertView == null || !(convertView is Android.Widget.LinearLayout))
                            view = _context.LayoutInflater.Inflate(Resource.Layout.GoodsDetail_Content, parent, false);
                        TableLayout tableLayout = view.FindViewById<TableLayout>(Resource.Id.GDContent_tableLayout);
                        tableLayout.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                        TextView text1 = view.FindViewById<TextView>(Resource.Id.GD_textView_Name);
                        TextView text2 = view.FindViewById<TextView>(Resource.Id.GD_textView_Value);
                        // The name view always gets the fixed 45-unit height from
                        // GetAndroid_Height.
                        text1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(45);
                        // Values of 11 characters or less (a null value counts as empty) are held at
                        // the fixed row height; longer values get the layout's wrap height back, also
                        // on a recycled row, so they can wrap.
                        if (("" + item.ValueText).Length <= 11)
                            text2.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(45);
                        else
                            text2.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                        // Missing sizes default to 20 and 150 and are stored back into the item,
                        // so later binds and any other holder of the item see the defaults.
                        if(item.FontSize<=0)
                        {
                            item.FontSize = 20;
                        }
                        if(item.NameControlSize<=0)
                        {
                            item.NameControlSize = 150;
                        }
                        text1.SetText("" + item.TitleText, TextView.BufferType.Normal);
                        // The name view's Tag is the offset inside the group (1 for its first
                        // sub-item), not the flat list position; the value view's Tag below is the
                        // item's string ID.
                        text1.Tag = viewPosition;
                        text1.TextSize = item.FontSize;
                        text1.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(item.NameControlSize);
                        text2.SetText(item.ValueText, TextView.BufferType.Normal);
                        text2.Tag = item.ID;
                        text2.TextSize = item.FontSize;
                        text2.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                        text1.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                        
                        // The whole row carries its GoodsDetail_M in Tag, so a handler given the
                        // row can read the item back.
                        view.Tag = item;
                        return view;
                    }
                    // Skip this group's title and sub-items before checking the next group.
                    viewPosition -= itemRangeEnd;
                    idx++;
                }
            }
            catch { }
            return view;
        }
    }
}
