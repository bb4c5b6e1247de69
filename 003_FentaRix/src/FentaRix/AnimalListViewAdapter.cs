/*
 * Binds Animal items to list rows of two kinds. Items with IsLower equal to 1 become gray group
 * header rows from item_group, shown as a bullet plus the label. All other items become setting
 * rows from item_setting, with an image and a label styled by the adapter's color and size. A
 * recycled view is reused only when its type matches the kind of row needed.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public class AnimalListViewAdapter : BaseAdapter<Animal>
    {
        Activity context;
        public List<Animal> Animals = null;
        Android.Graphics.Color labTextColor;
        int lab_TextSize;


        int imagesWidth = 100;
        int imagesHeight = 100;

        public AnimalListViewAdapter(Activity context1, List<Animal> animals, Android.Graphics.Color LabColor)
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

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                // Out-of-range positions fall back to the last item; an empty list makes the
                // lookup throw, and the catch returns convertView as-is.
                if (position > Count - 1)    //防止错误
                {
                    position = Count - 1;
                }
                Animal animal = Animals[position];
                // Header rows ignore LabTextColor and Lab_TextSize. They use a fixed size of 13
                // with gray text on a light gray background.
                if (animal.IsLower == 1)
                {
                    // The root of item_group is cast straight to TextView below, so only a
                    // TextView can be recycled here.
                    if (convertView == null || !(convertView is TextView))
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.item_group, parent, false);
                    }
                    ((TextView)view).Text = "●" + animal.LabText;
                    ((TextView)view).Gravity = GravityFlags.CenterVertical;
                    ((TextView)view).TextSize = 13;
                    view.SetBackgroundColor(new Android.Graphics.Color(245, 245, 245));
                    ((TextView)view).SetTextColor(new Android.Graphics.Color(140, 140, 140));
                }
                else
                {
                    // A recycled header (a TextView) is never a LinearLayout, so it is not reused
                    // as a setting row.
                    if (convertView == null || !(convertView is LinearLayout))
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.item_setting, parent, false);
                    }
                    ImageView image = view.FindViewById<ImageView>(Resource.Id.setting_img);
                    TextView text = view.FindViewById<TextView>(Resource.Id.setting_txt);
                    text.SetTextColor(LabTextColor);
                    text.TextSize = lab_TextSize;
                    image.SetImageResource(animal.ImageIndex);
                    text.SetText(animal.LabText, TextView.BufferType.Normal);
                    // The Tag carries the label text, so code holding only the row view can tell
                    // which setting it is.
                    view.Tag = animal.LabText;
                }
            }
            catch
            { }
            return view;
        }


    }
}
