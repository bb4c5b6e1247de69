/*
 * Binds ComBoxItemData entries to rows inflated from the Other layout, each showing a bullet plus
 * ItemText. Text size, color, gravity, single-line mode and an optional height are public settings
 * that GetView reads on every call. Set them before the list draws to style every row. The
 * constructor's defaults are size 20, vertical centering, no height override, and the color from
 * Global_Variables.CommonVariable.LabTextColor.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
namespace FentaRix
{
    public partial class ComboxItemAdapter : BaseAdapter<ComBoxItemData>
    {
        /// <summary>
        /// GetView casts this to Activity to get a LayoutInflater. A Context that is not an
        /// Activity makes that cast throw, and the catch returns convertView unchanged.
        /// </summary>
        Context context;
        public List<ComBoxItemData> ListItem = null;
        /// <summary>
        /// Passed to SetSingleLine for each row; set it to false to let long item text wrap.
        /// </summary>
        public bool IsSetSingleLine = true;

        int text_Size;
        public int Text_Size
        {
            get { return text_Size; }
            set { text_Size = value; }
        }
        int itemHeight;
        public int ItemHeight
        {
            get { return itemHeight; }
            set { itemHeight = value; }
        }
        Android.Graphics.Color text_Color;
        public Android.Graphics.Color Text_Color
        {
            get { return text_Color; }
            set { text_Color = value; }
        }
        Android.Views.GravityFlags gravityType;
        public Android.Views.GravityFlags GravityType
        {
            get { return gravityType; }
            set { gravityType = value; }
        }
        /// <summary>
        /// Drops ListItem on dispose. The adapter holds the caller's list instance, so it is let
        /// go, not emptied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (ListItem != null)
                {
                    ListItem = null;
                }
            }
            catch { }
            base.Dispose(disposing);
        }

        public ComboxItemAdapter(Context context1, List<ComBoxItemData> _ListItem)
        {
            context = context1;
            this.ListItem = _ListItem;
            Text_Size = 20;
            GravityType = GravityFlags.CenterVertical;
            // Zero, or any value not above zero, keeps the row's height from the layout.
            ItemHeight = 0;
            Text_Color = Global_Variables.CommonVariable.LabTextColor;
        }
        public override int Count
        {
            get { return ListItem.Count; }
        }
        public override ComBoxItemData this[int position]
        {
            get { return ListItem[position]; }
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
                if (convertView == null || !(convertView is LinearLayout))
                {
                    view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.Other, parent, false);
                }
                LinearLayout Other_Layout1 = view.FindViewById<LinearLayout>(Resource.Id.Other_Layout1);
                TextView Other_TextView1 = view.FindViewById<TextView>(Resource.Id.Other_TextView1);

                // The background is set again on every bind, so recycled rows always get
                // Layout_ALL.
                Other_Layout1.SetBackgroundResource(Resource.Drawable.Layout_ALL);

                // The clamp runs after inflation, so with an empty list position becomes -1. The
                // indexer throws, and the caught path returns an inflated row with no text.
                if (position > Count - 1)    //防止错误
                {
                    position = Count - 1;
                }
                Other_TextView1.Text = "●" + this[position].ItemText;
                Other_TextView1.TextSize = Text_Size;
                Other_TextView1.SetSingleLine(IsSetSingleLine);
                Other_TextView1.SetTextColor(Text_Color);
                Other_TextView1.Gravity = GravityType;
                // ItemHeight is converted through GetAndroid_Height before it is applied. Only a
                // positive value changes the existing layout parameters of the text view.
                if (ItemHeight > 0) { Other_TextView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(ItemHeight); }
            }
            catch { }
            return view;
        }

    }
}
