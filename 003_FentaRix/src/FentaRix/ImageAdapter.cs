/*
 * Supplies a list of Drawables to an Android adapter view, wrapping each one in an ImageView sized
 * from ImagesWidth and ImagesHeight. The list starts empty and can be replaced through Images.
 */
using System.Collections.Generic;
using Android.Content;

using FentaRix;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;
using Android.Widget;
using Android.Views;
namespace FentaRix
{
    public class ImageAdapter : BaseAdapter<Drawable>
    {
        private Context mContext;
        List<Drawable> _Images;
        int _ImagesWidth = 100;
        int _ImagesHeight = 100;
        public ImageAdapter(Context c)
        {
            mContext = c;
            Images = new List<Drawable>();
        }
        public List<Drawable> Images {
            get {
                return _Images;
            }
            set {
                _Images = value;
            }
        }
        public int ImagesWidth {
            get {
                return _ImagesWidth;
            }
            set {
                _ImagesWidth = value;
            }
        }
        public int ImagesHeight {
            get {
                return _ImagesHeight;
            }
            set {
                _ImagesHeight = value;
            }
        }
        public override int Count
        {
            // Reads the current Images list, so assigning null to Images makes Count throw.
            get { return Images.Count; }
        }

        public override Drawable this[int position]
        {
            get { return Images[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        // create a new ImageView for each item referenced by the Adapter  
        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            ImageView imageView;
            // Size is applied only when a new ImageView is created. Recycled views keep the size
            // they were made with, so changing ImagesWidth or ImagesHeight later affects only new
            // views.
            if (convertView == null)
            {  // if it's not recycled, initialize some attributes  
                imageView = new ImageView(mContext);
                imageView.LayoutParameters = new Android.Widget.AbsListView.LayoutParams(_ImagesWidth, _ImagesHeight);
            }
            else
            {
                // Recycled views are cast straight to ImageView, which holds because GetView only
                // ever returns ImageViews.
                imageView = (ImageView)convertView;
            }
            try{
                // Positions past the end clamp to the last image. On an empty list the indexer
                // throws, the catch swallows it, and the view keeps its previous drawable.
                if (position > Count - 1) {
                    position = Count - 1;
                }
                imageView.SetImageDrawable(Images[position]);
             }
             catch { 
             }
            return imageView;
            
        }
    }

}
