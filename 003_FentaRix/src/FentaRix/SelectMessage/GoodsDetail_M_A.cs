/*
 * Lists GoodsDetail_M entries one row each in a GoodsDetail_Content layout, binding only the title
 * text and font size, and also serves as the SubItems source that GoodsDetailGroupAdpater indexes
 * and asks for view types. GoodsDetail_M holds the row's ID, title, value, font size and name
 * width.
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
    public class GoodsDetail_M_Adapter : BaseAdapter<GoodsDetail_M>
    {
        Android.App.Activity _context;
        List<GoodsDetail_M> _items;
        int _ItemHeight;
        bool _ShowImage;
        LayoutInflater _inflater;
        public List<GoodsDetail_M> Items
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


        public GoodsDetail_M_Adapter(Android.App.Activity context, List<GoodsDetail_M> items, bool showimage)
        {
            this._context = context;
            this._inflater = Android.Views.LayoutInflater.From(context);
            this.Items = items;
            this.ShowImage = showimage;
            this.ItemHeight = 0;
        }


        /// <summary>
        /// Items[position] throws for a position outside the list, so the caller must stay below
        /// Count.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            GoodsDetail_M item = Items[position];
            View view = convertView;
            if (convertView == null || !(convertView is LinearLayout)) // otherwise create a new one
                view = _context.LayoutInflater.Inflate(Resource.Layout.GoodsDetail_Content, parent, false);


            TableLayout tableLayout = view.FindViewById<TableLayout>(Resource.Id.GDContent_tableLayout);
            TextView text1 = view.FindViewById<TextView>(Resource.Id.GD_textView_Name);
            TextView text2 = view.FindViewById<TextView>(Resource.Id.GD_textView_Value);
            text1.SetText(item.TitleText, TextView.BufferType.Normal);
            text1.Tag = position;
            // A size of 0 or less shows at 20 without changing the item.
            text1.TextSize = item.FontSize > 0 ? item.FontSize : 20;
            // The default ItemHeight of 0 keeps the layout's own table height; a positive value is
            // passed through GetAndroid_Height.
            if (this.ItemHeight > 0)
                tableLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(this.ItemHeight);
            view.Tag = item;
            return view;
        }

        public override int Count
        {
            get
            {
                return Items.Count;
            }
        }
        /// <summary>
        /// Reports the base single view type, and GetItemViewType below returns the base type 0;
        /// GoodsDetailGroupAdpater adds these to its band numbering, so each group takes one band.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return base.ViewTypeCount;
            }
        }

        public override GoodsDetail_M this[int position]
        {
            get { return Items[position]; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int GetItemViewType(int position)
        {
            return base.GetItemViewType(position);
        }

    }


    /// <summary>
    /// NameControlSize is a public field starting at 150 that GoodsDetailGroupAdpater resets to 150
    /// when it is 0 or less, and the string ID ends up as the value view's Tag.
    /// </summary>
    public class GoodsDetail_M : Java.Lang.Object
    {
        private string _ID;
        private string _TitleText;
        private string _ValueText;
        public int NameControlSize = 150;
        private float _FontSize;

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string TitleText
        {
            get { return _TitleText; }
            set { _TitleText = value; }
        }
        public string ValueText
        {
            get { return _ValueText; }
            set { _ValueText = value; }
        }
        public float FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }
    }
}
