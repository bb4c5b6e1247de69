/*
 * Holds per-row data for list and grid screens, and builds the row views for a checklist.
 * ListCheckAdapter wraps a caller-owned list of ListCheckData, and GetView turns one entry into a
 * horizontal layout holding a spacer label and a styled CheckBox. Ticking a box writes the new
 * state back into that same entry before raising CheckBox_Click, so the caller reads results from
 * its own list. Entries flagged IsNoShowCheck are drawn as a coloured header line with the box
 * hidden. GridViewType is a separate holder pairing a DataRow with its visible columns, row
 * controls and spare object slots.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;



namespace FentaRix
{
    //用來存GridView的資料結構
    public class GridViewType
    {
        //DataRow資料暫存
        public DataRow SourceRow { get; set; }
        //允許顯示的欄位
        public List<string> ItemShowColumnCSS { get; set; }
        //ItemBackGroundColor
        public object ItemBackGroundColor { get; set; }

        /// <summary>
        /// Starts the column list empty rather than null, so callers can add names at once; a null
        /// ItemBackGroundColor means no colour has been set for the item.
        /// </summary>
        public GridViewType()
        {
            ItemShowColumnCSS = new List<string>();

            ItemBackGroundColor = null;
        }

        //序號
        public TextView TxtNumber { get; set; }
        //CheckBox是否已檢測
        public bool CheckedValue { get; set; }
        public CheckBox Ctrl_CheckBox { get; set; }
        public ImageView Ctrl_ImageView { get; set; }
        /// <summary>
        /// Fifteen untyped slots a screen can use to attach extra controls or values to this row.
        /// </summary>
        public object Object1 { get; set; }
        public object Object2 { get; set; }
        public object Object3 { get; set; }
        public object Object4 { get; set; }
        public object Object5 { get; set; }
        public object Object6 { get; set; }
        public object Object7 { get; set; }
        public object Object8 { get; set; }
        public object Object9 { get; set; }
        public object Object10 { get; set; }
        public object Object11 { get; set; }
        public object Object12 { get; set; }
        public object Object13 { get; set; }
        public object Object14 { get; set; }
        public object Object15 { get; set; }
    }

    public partial class ListCheckAdapter : BaseAdapter<ListCheckData>
    {
        private Activity con;
        public List<ListCheckData> ListCheck;
        /// <summary>
        /// Raised after a box's value is copied into its entry; the sender is the boxed row
        /// position and the event args are null.
        /// </summary>
        public event EventHandler CheckBox_Click;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (ListCheck != null)
                {
                    // This is the list given to the constructor: it is only let go, so the caller
                    // and a newer adapter over the same list keep its entries.
                    ListCheck = null;
                }
            }
            catch
            {

            }
            base.Dispose(disposing);
        }

       

        /// <summary>
        /// Text size for the CheckBox caption, 18 by default; header rows use a fixed 18 instead.
        /// </summary>
        public int Lab_TextSize { get; set; }

        /// <summary>
        /// Row height before conversion by GetAndroid_Height; 60 by default, and zero or less keeps
        /// the box's natural height.
        /// </summary>
        public int ItemHeight { get; set; }

        public ListCheckAdapter(Activity context1, List<ListCheckData> ListChecks)
        {
            this.con = context1;
            this.ListCheck = ListChecks;

            Lab_TextSize = 18;
            ItemHeight = 60;
        }


        public override int Count
        {
            get { return ListCheck.Count; }
        }
        public override ListCheckData this[int position]
        {
            get { return ListCheck[position]; }
        }
        /// <summary>
        /// The id is simply the index, so it moves with the item if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Builds a new layout on every call and does not reuse convertView; any exception is
        /// swallowed and the layout built so far is returned.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            LinearLayout Layout1 = new LinearLayout(con);
            try
            {
                // Clamps an index past the end to the last row; on an empty list this gives -1,
                // the lookup throws, and an empty layout comes back.
                if (position > (Count - 1))
                    position = (Count - 1);

                var item = ListCheck[position];

                TextView Lab1 = new TextView(con);

                Lab1.Background=null;
                Lab1.Text = " ";
                CheckBox CheckBox1 = new CheckBox(con);
                Layout1.Orientation = Android.Widget.Orientation.Horizontal;
                Layout1.AddView(Lab1);
                Layout1.AddView(CheckBox1);
                // -1 and -2 are Android's MATCH_PARENT and WRAP_CONTENT; LayoutParameters exists
                // here only because AddView above assigned defaults.
                Lab1.LayoutParameters.Height = -1;
                Lab1.LayoutParameters.Width = -2;
                Layout1.Focusable = false;
                Lab1.Focusable = false;
                Layout1.SetBackgroundResource(Resource.Drawable.Layout_ALL);

                CheckBox1.LayoutParameters.Width = -1;
                CheckBox1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                // The two leading spaces keep the caption clear of the custom box drawable.
                CheckBox1.Text = "  " + this[position].CheckText;

                CheckBox1.TextSize = Lab_TextSize;
                CheckBox1.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                if (ItemHeight > 0)
                {
                    CheckBox1.SetHeight(Global_Variables.FunctionSet.GetAndroid_Height(ItemHeight));
                }

                CheckBox1.Checked = this[position].CheckedValue;
                CheckBox1.Focusable = false;
                CheckBox1.Gravity = GravityFlags.CenterVertical;
                // The handler captures the clamped position, so it always updates the entry this
                // view was built for.
                CheckBox1.Click += delegate
                {
                    this[position].CheckedValue = CheckBox1.Checked;
                    if (this.CheckBox_Click != null)
                        this.CheckBox_Click.Invoke(position, null);
                };


                // A header row: the box is hidden and the label widens to fill the row, showing
                // the arrow mark, the text and the entry's BackgroundColor.
                if (this[position].IsNoShowCheck == true)
                {
                    CheckBox1.Visibility = ViewStates.Gone;
                    Lab1.Text = "▶" + this[position].CheckText;
                    Lab1.LayoutParameters.Width = -1;
                    Lab1.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                    Lab1.TextSize = 18;
                    Lab1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(50);
                    //整列背景色
                    Lab1.SetBackgroundColor(this[position].BackgroundColor);
                }
            }
            catch
            {
            }
            return Layout1;
        }
    }

    /// <summary>
    /// One checklist entry; CheckedValue is both the starting state shown and where clicks are
    /// stored.
    /// </summary>
    public class ListCheckData
    {
        public string CheckText { get; set; }
        public bool CheckedValue { get; set; }
        /// <summary>
        /// 不顯示CheckBox
        /// </summary>
        public bool IsNoShowCheck { get; set; }
        /// <summary>
        /// 背景色(IsNoShowCheck = true可用)
        /// </summary>
        public Android.Graphics.Color BackgroundColor { get; set; }
        public string TagString { get; set; }
        public object TagObj { get; set; }
    }
}
