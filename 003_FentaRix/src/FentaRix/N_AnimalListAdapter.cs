/*
 * Supplies list rows for a list of Animal items. Each row is inflated from the AnimalsItem layout
 * and shows the item's label and background image, with the frame sized from ImagesWidth. A click
 * on a row's frame is forwarded through ImageButton_Click with the frame as sender, and the
 * frame's Tag holds the row position so a subscriber can look up the Animal. Count and the indexer
 * read the public Animals list directly, so they reflect its current contents.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.App;

namespace FentaRix
{
    public class N_AnimalListAdapter : BaseAdapter<Animal>
    {
        public event EventHandler ImageButton_Click; //按鈕事件
        private Activity context;
        public List<Animal> Animals;
        private int TextSize = 20; //標題文字大小
        private int _ImagesWidth = 150; //圖片寬度大小
        private int _ImagesHeight = 150; //圖片高度大小


        public N_AnimalListAdapter(Activity context1, List<Animal> animals)
        {
            context = context1;
            Animals = animals;

            Lab_TextSize = 20;
            // The default width is a third of the screen width, for example 1080 gives 360.
            ImagesWidth = Global_Variables.CommonVariable.Android_ScreenWidth/3;
        }

        public int ImagesWidth
        {
            get { return _ImagesWidth; }
            set { _ImagesWidth = value; }
        }

        public int ImagesHeight
        {
            get { return _ImagesHeight; }
            set { _ImagesHeight = value; }
        }

        public int Lab_TextSize
        {
            get { return TextSize; }
            set { TextSize = value; }
        }

        public override int Count
        {
            get { return Animals.Count; }
        }

        public override Animal this[int position]
        {
            get { return Animals[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                // An out-of-range position is clamped to the last item. With an empty list the
                // index becomes -1, the lookup throws, and the outer catch returns convertView
                // unchanged, which may be null.
                if (position > this.Count - 1)
                    position = this.Count - 1;
                Animal Ad1 = Animals[position];

                // convertView is reused only when it is a LinearLayout; any other view gets a
                // fresh inflate.
                if (convertView == null || !(convertView is LinearLayout))
                    view = context.LayoutInflater.Inflate(Resource.Layout.AnimalsItem, parent, false);

                var FrameLayout = view.FindViewById<FrameLayout>(Resource.Id.Animals_Item_FrameLayout);
                var ImageView = view.FindViewById<ImageView>(Resource.Id.Animals_Item_ImageView);
                var TextView = view.FindViewById<TextView>(Resource.Id.Animals_Item_TextView);

                TextView.Text = Ad1.LabText;


                // ImageIndex is used as a drawable resource id. If setting it fails, a recycled
                // view keeps its previous background.
                try
                {
                    ImageView.SetBackgroundResource(Ad1.ImageIndex);
                }
                catch { }

                FrameLayout.SetBackgroundResource(Android.Resource.Drawable.BottomBar);
                FrameLayout.LayoutParameters.Width = ImagesWidth;
                // The frame is as tall as it is wide plus the label's layout height, for example
                // 360 + 60 = 420.
                FrameLayout.LayoutParameters.Height = ImagesWidth + TextView.LayoutParameters.Height;


                // Removing the handler before adding it keeps a recycled view at one subscription
                // instead of gaining another on every bind.
                FrameLayout.Click -= ImageButtonClick;
                FrameLayout.Click += ImageButtonClick;
                // The Tag is rewritten on every bind because a recycled frame may still carry
                // another row's position.
                FrameLayout.Tag = position;
            }
            catch { }
            return view;
        }

        /// <summary>
        /// The sender passes through unchanged, and any exception thrown by a subscriber is
        /// swallowed.
        /// </summary>
        public void ImageButtonClick(object send, EventArgs e)
        {
            try
            {
                if (send != null && ImageButton_Click != null)
                {
                    ImageButton_Click(send, e);
                }
            }
            catch { }
        }

    }
}
