/*
 * Binds a list of MenuData entries to rows inflated from the AnimalsItem layout, so that each row
 * shows an image resource and a white label. Count, the indexer and GetView all read the same
 * Animals list. The constructor stores the caller's list reference rather than a copy, so changes
 * the caller makes to that list are what later binds read. MenuData is a plain property holder,
 * and GetView reads only its ImageIndex, LabText and SetID.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Graphics;
using Android.Util;

namespace XH_Message
{
    public class ReportMenuAdapter : BaseAdapter<MenuData>
    {
        /// <summary>
        /// Used only to reach the LayoutInflater when a row must be inflated.
        /// </summary>
        Activity context;

        /// <summary>
        /// Must be non-null before the adapter is queried, since Count and GetView dereference it
        /// directly.
        /// </summary>
        public List<MenuData> Animals;

        public int ImagesWidth { get; set; } = 100;
        public int ImagesHeight { get; set; } = 100;

        public int Lab_TextSize { get; set; }


        /// <summary>
        /// Lab_TextSize starts at 20 here rather than through a property initializer.
        /// </summary>
        public ReportMenuAdapter(Activity context1, List<MenuData> animals)
        {
            context = context1;
            Animals = animals;
            Lab_TextSize = 20;
        }

        public override int Count
        {
            get { return Animals.Count; }
        }

        /// <summary>
        /// The id is simply the position, so an item's id changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override MenuData this[int position]
        {
            get { return Animals[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MenuData animal = Animals[position];

            View view = convertView;
            // A recycled view is reused only if it is a LinearLayout; otherwise a fresh row is
            // inflated with attachToRoot false, leaving the parent to attach it.
            if (convertView == null
                   || !(convertView is LinearLayout))
                view = context.LayoutInflater.Inflate(Resource.Layout.AnimalsItem, parent, false);
            FrameLayout Animals_Item_FrameLayout = view.FindViewById<FrameLayout>(Resource.Id.Animals_Item_FrameLayout);
            ImageView Animals_Item_ImageView = view.FindViewById<ImageView>(Resource.Id.Animals_Item_ImageView);
            TextView Animals_Item_TextView = view.FindViewById<TextView>(Resource.Id.Animals_Item_TextView);

            // Text colour and the other fields are set on every bind, because a recycled view
            // still holds the previous item's values.
            Animals_Item_TextView.SetTextColor(Color.White);
            Animals_Item_ImageView.SetImageResource(animal.ImageIndex);
            Animals_Item_TextView.SetText(animal.LabText, TextView.BufferType.Normal);
            // Storing SetID as the Tag lets any code holding this TextView recover which menu
            // entry it shows.
            Animals_Item_TextView.Tag = animal.SetID;
            return view;
        }

    }

    /// <summary>
    /// Each property simply wraps its private field, with no validation, so null strings and any
    /// int values are accepted.
    /// </summary>
    public class MenuData
    {
        /// <summary>
        /// 菜单Name
        /// </summary>
        private string _Name;
        /// <summary>
        /// 菜单Name
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 菜单图片索引
        /// </summary>
        private int _ImageIndex;
        /// <summary>
        /// 菜单图片索引
        /// </summary>
        public int ImageIndex
        {
            get { return _ImageIndex; }
            set { _ImageIndex = value; }
        }

        /// <summary>
        /// 菜单提示信息
        /// </summary>
        private string _LabText;
        /// <summary>
        /// 菜单提示信息
        /// </summary>
        public string LabText
        {
            get { return _LabText; }
            set { _LabText = value; }
        }
        /// <summary>
        /// 菜单提示信息文字颜色
        /// </summary>
        private Color _LabTextColor;
        /// <summary>
        /// 菜单提示信息文字颜色
        /// </summary>
        public Color LabTextColor
        {
            get { return _LabTextColor; }
            set { _LabTextColor = value; }
        }
        /// <summary>
        /// 出库入库盘点，出库1，入库0，盘点-2
        /// </summary>
        private int _OutOrIn;
        /// <summary>
        /// 出库入库盘点，出库1，入库0，盘点-2
        /// </summary>
        public int OutOrIn
        {
            get { return _OutOrIn; }
            set { _OutOrIn = value; }
        }
        /// <summary>
        /// 菜单是否2级菜单
        /// </summary>
        private int _IsLower;
        /// <summary>
        /// 菜单是否2级菜单
        /// </summary>
        public int IsLower
        {
            get { return _IsLower; }
            set { _IsLower = value; }
        }
        
        /// <summary>
        /// 菜单事件ID
        /// </summary>
        private string _SetID;
        /// <summary>
        /// 菜单事件ID
        /// </summary>
        public string SetID
        {
            get { return _SetID; }
            set { _SetID = value; }
        }

    }

}
