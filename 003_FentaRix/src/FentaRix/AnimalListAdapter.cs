/*
 * Binds a list of Animal records to Android list rows. The adapter holds the caller's list and
 * reports its size and items to the host view. GetView fills a recycled or newly inflated
 * AnimalsItem row with the record's image resource and label text, in the configured label color.
 * Animal is a plain record, and ImageIndex and LabText are the only members the adapter reads from
 * it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;

using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;


using Newtonsoft.Json;
using Android.Net;

using Android.Media;

namespace FentaRix
{
    public class AnimalListAdapter : BaseAdapter<Animal>
    {
        Activity mContext;
        public List<Animal> Animals;
        Color Lab_Color;
        int _Lab_TextSize;
        int _ImagesWidth = 100;
        int _ImagesHeight = 100;

        /// <summary>
        /// Keeps the caller's list by reference, so later edits to that list are what Count and
        /// GetView see. The label size starts at 20 and the color comes from the argument.
        /// </summary>
        public AnimalListAdapter(Activity context1, List<Animal> animals, Android.Graphics.Color LabColor)
        {
            this.mContext = context1;
            Animals = animals;
            Lab_TextSize = 20;

            LabTextColor = LabColor;
        }
        public int ImagesWidth {
            get {
                return _ImagesWidth;

            }
            set {
                _ImagesWidth = value;
            }
        }
        public int ImagesHeight
        {
            get
            {
                return _ImagesHeight;
            }
            set
            {
                _ImagesHeight = value;
            }
        }
        public Color LabTextColor
        {
            get
            {
                return Lab_Color;

            }
            set {
                Lab_Color = value;
            }
        }
        public int Lab_TextSize
        {
            get
            {
                return _Lab_TextSize;

            }
            set
            {
                _Lab_TextSize = value;
            }
        }
        /// <summary>
        /// Reads the public Animals field directly, so replacing that field with null makes this
        /// getter throw.
        /// </summary>
        public override int Count
        {
            get { return  Animals.Count; }
        }
        public override Animal this[int position]
        {
            get { return  Animals[position]; }
        }
        /// <summary>
        /// The row's position doubles as its id, so ids follow positions and shift when items are
        /// inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent) {

            View view = convertView;//复用变量名，节省空间；先假设要创建新的视图 
            try
            {
                // An index past the end is clamped to the last item. With an empty list the index
                // becomes -1 and the indexer throws. The empty catch then returns convertView
                // unchanged, which is null when no row was given for recycling.
                if (position > Count - 1) {
                    position = Count - 1;
                }
                var item = Animals[position];
                // A recycled row is reused only when it is a LinearLayout; otherwise AnimalsItem
                // is inflated. attachToRoot is false, so parent supplies the layout parameters but
                // the list itself adds the row.
                if (convertView == null || !(convertView is LinearLayout))
                    view = mContext.LayoutInflater.Inflate(Resource.Layout.AnimalsItem, parent, false);

                var LayoutView = view.FindViewById<LinearLayout>(Resource.Id.Animals_Item_FrameLayout);
                var ImageView = view.FindViewById<ImageView>(Resource.Id.Animals_Item_ImageView);
                var Lab_View = view.FindViewById<TextView>(Resource.Id.Animals_Item_TextView);
                //设置 Lab文字颜色
                Lab_View.SetTextColor(LabTextColor);
                // ImageIndex is passed straight to SetImageResource, so it must hold a drawable
                // resource id, not a position in a list.
                ImageView.SetImageResource(item.ImageIndex);
                Lab_View.SetText(item.LabText,TextView.BufferType.Normal);
            }
            catch {
            }
            return view;

        }
    }
    //Animal参数
    public class Animal
    {
        /// <summary>
        /// Every member is a plain stored value with no validation; a new Animal has null strings
        /// and zero ints until they are set.
        /// </summary>
        string _Name;
        int _ImageIndex;
        //Lab_Text
        string _LabText;
        //获取当前对象是否存在于外仓或者内仓
        int _OutOrIn;
        //获取当前对象是否存在于标准表；
        int _IsLower;
        string _SetID;
        //参数1
        string _Obj1;
        //参数2
        string _Obj2;
        string _CE_TableName;

        public String Name {
            get {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public int ImageIndex
        {
            get
            {
                return _ImageIndex;
            }
            set
            {
                _ImageIndex = value;
            }
        }
        public String LabText {
            get
            {
                return _LabText;
            }
            set
            {
                _LabText = value;
            }
        }
        public int OutOrIn
        {
            get
            {
                return _OutOrIn;
            }
            set
            {
                _OutOrIn = value;
            }
        }
        public int IsLower
        {
            get
            {
                return _IsLower;
            }
            set
            {
                _IsLower = value;
            }
        }
        public String SetID
        {
            get
            {
                return _SetID;
            }
            set
            {
                _SetID = value;
            }
        }
        public String Obj1
        {
            get
            {
                return _Obj1;
            }
            set
            {
                _Obj1 = value;
            }
        }
        public String Obj2
        {
            get
            {
                return _Obj2;
            }
            set
            {
                _Obj2 = value;
            }
        }
        public String CE_TableName
        {
            get
            {
                return _CE_TableName;
            }
            set
            {
                _CE_TableName = value;
            }
        }

    }
}
