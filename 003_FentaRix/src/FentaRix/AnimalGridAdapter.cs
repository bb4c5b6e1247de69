/*
 * Binds a list of Animal items to grid cells inflated from GridItem_Center, each showing a label
 * and an image resource. The label's color and size come from the adapter's properties, and
 * GetView reads them on every call, so changes apply to cells drawn afterward. When an item has a
 * non-empty CE_TableName, GetView counts that table's rows with StateID=1 through SQLite and, if
 * the count is above zero, attaches a badge showing it to the image. B_AddString is separate from
 * binding and returns a new bitmap with text drawn over a copy of the input.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
namespace FentaRix
{
    public class AnimalGridAdapter : BaseAdapter<Animal>
    {
        Activity context;
        /// <summary>
        /// The adapter keeps the caller's list itself, not a copy, and Count and the indexer read
        /// it directly, so it must be non-null before the grid asks for Count.
        /// </summary>
        public List<Animal> Animals = null;
        Android.Graphics.Color labTextColor;
        int lab_TextSize;
        int imagesWidth = 100;
        int imagesHeight = 100;

        public AnimalGridAdapter(Activity context1, List<Animal> animals, Android.Graphics.Color LabColor)
        {
            context = context1;
            this.Animals = animals;
            Lab_TextSize = 16;
            LabTextColor = LabColor;
        }
        public int ImagesWidth
        {
            get { return imagesWidth; }
            set { imagesWidth = value; }
        }
        public int ImagesHeight
        {
            get { return imagesHeight; }
            set { imagesHeight = value; }
        }
        public Android.Graphics.Color LabTextColor
        {
            get { return labTextColor; }
            set { labTextColor = value; }
        }

        public int Lab_TextSize
        {
            get { return lab_TextSize; }
            set { lab_TextSize = value; }
        }
        public override int Count
        {
            get { return Animals.Count; }
        }

        public override Animal this[int position]
        {
            get { return Animals[position]; }
        }

        /// <summary>
        /// Ids are positions, so an item's id changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {

                // Positions past the end map to the last item: with 5 animals, position 7 binds
                // item 4. With an empty list this gives -1, the indexer throws, and the outer
                // catch returns convertView unbound.
                if (position > Count - 1)    //防止错误
                {
                    position = Count - 1;
                }
                Animal animal = Animals[position];

                // A recycled view is reused only if it is a LinearLayout; a null or other view
                // gets a fresh inflation.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.GridItem_Center, parent, false);
                }
                LinearLayout LinearLayout1 = view.FindViewById<LinearLayout>(Resource.Id.LinearLayout);
                ImageView image = view.FindViewById<ImageView>(Resource.Id.image);
                TextView text = view.FindViewById<TextView>(Resource.Id.text);

                text.SetTextColor(LabTextColor);
                text.TextSize = lab_TextSize;
                text.Text = animal.LabText;
                image.SetImageResource(animal.ImageIndex);

                view.Focusable = false;        //加上以后勾选框才可以用  
                LinearLayout1.Focusable = false;
                text.Focusable = false;
                image.Focusable = false;
                //左上角显示数字开始
                try
                {
                    // An empty table name skips the query, so the cell gets no badge.
                    if (animal.CE_TableName != "")
                    {
                        #region
                        // This query runs on every GetView call for such a cell, so scrolling
                        // repeats it.
                        int number = Convert.ToInt32(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(context, ConnectionType.NULL, "Select Count(*) From " + animal.CE_TableName + " Where StateID=1", false, 60, false, true));
                        // A zero count adds no badge.
                        if (number > 0)
                        {
                            Com.Daldavex.Widget.BadgeView badge = new Com.Daldavex.Widget.BadgeView(context);
                            badge.SetTargetView(image);//设置以谁为依附对象；   
                            badge.SetBadgeCount(number);
                        }
                        #endregion
                    }
                }
                catch { }
                //左上角显示数字结束
            }
            catch (Exception)
            { }
            // On any exception the view is returned as far as it was bound, or as convertView if
            // the failure came before inflation.
            return view;
        }
        /// <summary>
        /// Creates a new ARGB_8888 bitmap the size of NewBitMap and draws the original at (0,0). It
        /// then draws str left-aligned at (X, Y) in _Color at _Size, with Y as the text baseline.
        /// The input bitmap is not drawn on, and the caller owns the returned one.
        /// </summary>
        public Android.Graphics.Bitmap B_AddString(Android.Graphics.Bitmap NewBitMap, string str, Android.Graphics.Color _Color, int X, int Y, int _Size, int StrokeWidth)
        {
            Android.Graphics.Bitmap icon = Android.Graphics.Bitmap.CreateBitmap(NewBitMap.Width, NewBitMap.Height, Android.Graphics.Bitmap.Config.Argb8888); ;//创建画板
            Canvas canvas = new Canvas(icon);//创建画布
            Paint textPaint = new Paint(PaintFlags.AntiAlias); //new出一个画笔
            canvas.DrawBitmap(NewBitMap, 0, 0, textPaint);//在 0，0坐标开始画入原图bmp      
            textPaint.StrokeWidth = 1;                   //设置画笔宽度为1px
            textPaint.TextSize = _Size;                //设置画笔文字大小
            textPaint.Color = _Color;                    //设置画笔颜色
            textPaint.TextAlign = Paint.Align.Left;

            Rect rect = new Rect();
            textPaint.GetTextBounds(str, 0, str.Length, rect);

            canvas.DrawText(str, X, Y, textPaint);//绘制上去字，开始未知x,y采用那只笔绘制
            //保存图层
            canvas.Save();
            //清除画布 Bitmap
            canvas.Dispose();
            return icon;

        }



    }
}
