/*
 * Binds a list of GridImage_Animal goods entries to inflated row views in a ListView. Each row
 * lets the user edit quantity and price, toggle selection, change the unit, delete the entry and
 * preview its image. GetView writes the row position into each child control's Tag, and every
 * click and text handler reads that Tag back to find its item in Animals. Changes go to the item
 * and to its GoodsRow DataRow. The adapter is also the list's scroll listener: OnScroll tracks the
 * visible range, and OnScrollStateChanged publishes it to N_start_index and N_end_index once
 * scrolling is idle, so GetView loads bitmaps only for rows in that range. _is_Not_Event is raised
 * while GetView binds a row, so control values it writes do not feed back into the model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Lang;
using FentaRix;
using static FentaRix.Global_Variables;
using Stream = System.IO.Stream;
using Android.Widget;
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Java.Lang;
using Java.IO;
using Android.Text;
using Android.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Database;
using Java.Lang;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public class Image_AnimalListAdapter : BaseAdapter<GridImage_Animal>, Android.Widget.AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Live visible range, rewritten on each OnScroll call and copied into the N_ fields when
        /// scrolling stops.
        /// </summary>
        public Int32 _start_index = -1;
        public Int32 _end_index = 10;

        /// <summary>
        /// Range GetView uses to decide which rows get a real image. OnScroll sets both to -1 while
        /// the list is moving, so no row loads an image then; OnScrollStateChanged copies the live
        /// range in once it is idle. The starting values let rows 0 to 10 load before any scroll
        /// event arrives.
        /// </summary>
        public Int32 N_start_index = -1;
        public Int32 N_end_index = 10;

        /// <summary>
        /// Last scroll state reported by OnScrollStateChanged.
        /// </summary>
        private Android.Widget.ScrollState _scroll_State = Android.Widget.ScrollState.Idle;

        /// <summary>
        /// Resource id passed to SetImageResource as the placeholder whenever a row gets no real
        /// image: out of range, no dictionary entry, empty path, null bitmap, or an exception
        /// during lookup.
        /// </summary>
        private const int Empty_ImageResource = 17301579;

        //价格是否可修改
        public bool IsPriceIsEdit = false;

        public ListView _ListView;

        //是否显示图片
        public bool IsShowImage = false;

        //是否显示删除键
        public bool IsShowBtnDel = false;

        //是否显示复选框
        public bool IsShowCheck = false;

        /// <summary>
        /// Column names looked up in GoodsRow and in the unit table: rate, unit id and unit name.
        /// The unit dialog copies all three from the chosen unit row, so callers must set them to
        /// match their data.
        /// </summary>
        public string URate_ColumnName = "URate_ColumnName";
        public string URate_UnitID = "URate_UnitID";
        public string URate_UnitName = "URate_UnitName";

        public event EventHandler ImageButton_Click;
        public event EventHandler ListView_ItemLongClick;
        /// <summary>
        /// Raised by the name, title, price and frame click handlers only when IsShowCheck is
        /// false, with the row position boxed as sender and null event args.
        /// </summary>
        public event EventHandler ListView_ItemClick;
        Android.App.Activity context;
        /// <summary>
        /// Rows index this list directly by position. The delete handler removes from it, so any
        /// caller holding the same list sees the removal.
        /// </summary>
        public List<GridImage_Animal> Animals;
        int imagesWidth = 150, imagesHeight = 170;

        /// <summary>
        /// Sets the label text size to 18 and the image width to half the screen width from
        /// Global_Variables, using integer division: 1081 gives 540.
        /// </summary>
        public Image_AnimalListAdapter(Android.App.Activity context1, List<GridImage_Animal> animals, ListView _ListView1)
            : base()
        {
            context = context1;
            Animals = animals;
            Lab_TextSize = 18;
            ImagesWidth = (Global_Variables.CommonVariable.Android_ScreenWidth / 2);
            _ListView = _ListView1;
        }

        public int ImagesWidth
        {
            get
            {
                return imagesWidth;
            }

            set
            {
                imagesWidth = value;
            }
        }

        public int ImagesHeight
        {
            get
            {
                return imagesHeight;
            }

            set
            {
                imagesHeight = value;
            }
        }

        private int Lab_TextSize_1 = 0;

        public int Lab_TextSize
        {
            get
            {
                return Lab_TextSize_1;
            }

            set
            {
                Lab_TextSize_1 = value;
            }
        }

        /// <summary>
        /// Reads Animals.Count live, so additions or removals made to the list appear after
        /// NotifyDataSetChanged.
        /// </summary>
        public override int Count
        {
            get
            {
                return Animals.Count;
            }
        }

        public override GridImage_Animal this[int position]
        {
            get
            {
                return Animals[position];
            }
        }

        /// <summary>
        /// The id is just the position, so it moves to a different item after a deletion.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// True while GetView binds a row. The checkbox and EditText handlers do nothing while it
        /// is set, so texts and check states written into recycled controls do not change the
        /// model.
        /// </summary>
        bool _is_Not_Event = false;

        /// <summary>
        /// Reuses or inflates the row view, rebinds every control to the item at position, and
        /// returns the view. Every step is wrapped in catch blocks, so a failure leaves the view
        /// partly bound instead of throwing.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {

                _is_Not_Event = true;
                // Clamps the position to the last index; for example Count 5 and position 7 gives
                // 4. With an empty list this gives -1, indexing throws, and the outer catch
                // returns convertView as passed.
                if (position > Count - 1)
                {
                    position = Count - 1;
                }
                var item = Animals[position];
                // A recycled convertView still carries the previous row's texts, tags and
                // handlers. That is why each control is cleared or reset below.
                if (convertView == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.GoodsImage_Item, parent, false);
                }
                var linearLayout4 = view.FindViewById<FrameLayout>(Resource.Id.linearLayout4);
                var tvTitle = view.FindViewById<TextView>(Resource.Id.textView_GoodsValue);
                var imageview_Image = view.FindViewById<ImageView>(Resource.Id.imageView1);
                var textView_GoodsName = view.FindViewById<TextView>(Resource.Id.textView_GoodsName);
                var checkBox1 = view.FindViewById<CheckBox>(Resource.Id.checkBox1);
                var textView_Price = view.FindViewById<TextView>(Resource.Id.textView_Price);
                var textView_Reduce = view.FindViewById<TextView>(Resource.Id.textView_Reduce);
                var textView_Add = view.FindViewById<TextView>(Resource.Id.textView_Add);
                var textView_UnitName = view.FindViewById<TextView>(Resource.Id.textView_UnitName);

                EditText _EditText_Number = view.FindViewById<EditText>(Resource.Id.EditText_Number);
                EditText _EditText_Price = view.FindViewById<EditText>(Resource.Id.EditText_Price);
                ImageView _imageView_Del = view.FindViewById<ImageView>(Resource.Id.imageView_Del);

                if (IsShowBtnDel)
                {
                    _imageView_Del.Visibility = ViewStates.Visible;
                    // Removing the handler before adding it keeps one subscription per control
                    // however many times a recycled view is rebound. The same pattern is used for
                    // every handler below.
                    _imageView_Del.Click -= _imageView_Del_Click;
                    _imageView_Del.Click += _imageView_Del_Click;
                }
                else
                {
                    _imageView_Del.Visibility = ViewStates.Gone;
                    _imageView_Del.Click -= _imageView_Del_Click;

                }



                // The tags hold the row position. Each handler casts Tag back to int to index
                // Animals, so rebinding a recycled view points its handlers at the new item.
                textView_UnitName.Tag = position;
                textView_Price.Tag = position;
                _EditText_Number.Tag = position;
                checkBox1.Tag = position;
                textView_GoodsName.Tag = position;
                imageview_Image.Tag = position;
                linearLayout4.Tag = position;
                tvTitle.Tag = position;
                textView_Reduce.Tag = position;
                textView_Add.Tag = position;
                try
                {
                    _EditText_Price.Tag = position;
                }
                catch
                {

                }
                try
                {
                    _imageView_Del.Tag = position;
                }
                catch
                {

                }

                try
                {
                    // The item keeps references to its current checkbox and quantity EditText. The
                    // add, reduce, check and click handlers change quantities and selection
                    // through these controls rather than through the item fields.
                    item.Ctrl_CheckBox = checkBox1;
                }
                catch
                {
                }
                try
                {
                    item.Ctrl_EditText = _EditText_Number;
                }
                catch
                {
                }

                try
                {
                    textView_GoodsName.Text = "";
                    checkBox1.Text = "";
                    textView_Price.Text = "";
                    _EditText_Number.Text = "";
                    tvTitle.Text = "";

                    tvTitle.Focusable = false;
                    // Other_Value is a comma list of Label/Column pairs, each shown as
                    // "Label:value" and joined by four spaces. For example, "Code/ID,Spec/SPEC"
                    // with ID 7 and SPEC 500g gives "Code:7    Spec:500g". A missing column or a
                    // pair without a slash hits the inner catch and leaves just "Label:".
                    if (item.Other_Value != "")
                    {
                        string[] ss = item.Other_Value.Split(',');

                        for (int jjj = 0; jjj < ss.Length; jjj++)
                        {
                            try
                            {
                                string sdjfk = ss[jjj].Split('/')[0] + ":";
                                try
                                {
                                    sdjfk = sdjfk + item.GoodsRow[ss[jjj].Split('/')[1]].ToString();
                                }
                                catch
                                {

                                }
                                if (tvTitle.Text.Trim() == "")
                                {
                                    tvTitle.Text = sdjfk;
                                }
                                else
                                {
                                    tvTitle.Text = tvTitle.Text + "    " + sdjfk;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }


                }
                catch
                {

                }
                // The text is written while _is_Not_Event is true, so a TextChanged handler still
                // attached from an earlier binding ignores it.
                _EditText_Number.Text = item.GoodsNumber.ToString();
                _EditText_Number.TextChanged -= _EditText_Number_TextChanged;
                _EditText_Number.TextChanged += _EditText_Number_TextChanged;

                textView_UnitName.Click -= TextView_UnitName_Click;
                textView_UnitName.Click += TextView_UnitName_Click;
                textView_UnitName.Text = "";
                try
                {
                    // The unit name shows only when the column name is non-empty and exists in the
                    // row's table. Otherwise the label stays blank, and TextView_UnitName_Click
                    // then ignores clicks on it.
                    if (URate_UnitName != "" && item.GoodsRow != null)
                    {
                        if (item.GoodsRow.Table.Columns.Contains(URate_UnitName))
                        {
                            textView_UnitName.Text = item.GoodsRow[URate_UnitName].ToString();
                        }
                    }
                }
                catch
                {

                }

                // Three cases. If a price column is set, its value is rounded to 2 places through
                // FunctionSet, shown in the EditText after a "￥:" label, and stored in GoodsPrice.
                // Otherwise, if a store column is set, its rounded value is shown read-only.
                // Otherwise the price field is hidden.
                try
                {

                    // Reset to visible first, because a recycled view may have been hidden by the
                    // last branch for another row.
                    _EditText_Price.Visibility = ViewStates.Visible;
                    if (item.GoodsPriceColumn != "")
                    {
                        string ppp = FunctionSet.Math_Round(Convert.ToDecimal(item.GoodsRow[item.GoodsPriceColumn]), 2).ToString();
                        ppp = FunctionSet.Double_Zero(ppp, 2);
                        textView_Price.Text = "￥:" + ppp;
                        if (_EditText_Price != null)
                        {
                            textView_Price.Text = "￥:";
                            _EditText_Price.Text = ppp;
                            if (IsPriceIsEdit)
                            {
                                _EditText_Price.Enabled = true;
                                _EditText_Price.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.NumberFlagSigned;
                                _EditText_Price.TextChanged -= _EditText_Price_TextChanged;
                                _EditText_Price.TextChanged += _EditText_Price_TextChanged;
                            }
                            else
                            {
                                _EditText_Price.Enabled = false;
                            }

                            try
                            {
                                // Stores the displayed, rounded price back into the item on every
                                // bind, so GoodsPrice matches what the user sees.
                                item.GoodsPrice = Convert.ToDouble(ppp);
                            }
                            catch
                            {

                            }
                        }
                    }
                    else if (item.GoodsStoreColumn != "")
                    {

                        string ppp = FunctionSet.Math_Round(Convert.ToDecimal(item.GoodsRow[item.GoodsStoreColumn]), 2).ToString();
                        textView_Price.Text = ppp;
                        if (_EditText_Price != null)
                        {
                            textView_Price.Text = "";
                            _EditText_Price.Text = ppp;
                            _EditText_Price.Enabled = false;
                        }
                    }
                    else
                    {
                        _EditText_Price.Visibility = ViewStates.Gone;
                    }
                }
                catch
                {
                }

                try
                {

                    checkBox1.CheckedChange -= CheckBox1_CheckedChange;
                    checkBox1.CheckedChange += CheckBox1_CheckedChange;
                    // Set while _is_Not_Event is true, so CheckBox1_CheckedChange does not write
                    // this value back.
                    checkBox1.Checked = item.IsChecked;
                    textView_GoodsName.Click -= TextView_GoodsName_Click;
                    textView_GoodsName.Click += TextView_GoodsName_Click;
                    tvTitle.Click -= TextView_GoodsName_Click;
                    tvTitle.Click += TextView_GoodsName_Click;
                    linearLayout4.Click -= LayoutBt_Ok_Click;
                    linearLayout4.Click += LayoutBt_Ok_Click;

                    textView_Price.Click -= Price_Click;
                    textView_Price.Click += Price_Click;

                    if (IsShowCheck == false)
                    {
                        checkBox1.Visibility = ViewStates.Gone;
                    }
                }
                catch
                {
                }
                textView_Reduce.Click -= TextView_RecuceClick;
                textView_Reduce.Click += TextView_RecuceClick;

                textView_Add.Click -= TextView_AddClick;
                textView_Add.Click += TextView_AddClick;


                textView_GoodsName.Text = item.GoodsName;

                if (IsShowImage)
                {
                    imageview_Image.Click -= ImageView_Image_Click;
                    imageview_Image.Click += ImageView_Image_Click;

                    try
                    {
                        // Covers the case where row 0 is bound while a scroll has cleared the
                        // range to -1. Restoring the end to 10 lets rows 0 to 10 qualify again,
                        // since the start stays -1.
                        if (position == 0 && N_end_index == -1)
                        {
                            N_end_index = 10;
                        }

                        // Rows outside the published range get the placeholder; with a range of 3
                        // to 12, row 15 stays blank until scrolling stops with it visible. The
                        // path dictionary is checked first: an empty path gives the placeholder,
                        // otherwise FunctionSet.Getimage loads from it. Next comes the bitmap
                        // dictionary, where null gives the placeholder. Otherwise the placeholder
                        // is used.
                        if (position >= N_start_index && position <= N_end_index)
                        {
                            if (Global_Variables.System_GoodsImage_List_Path.ContainsKey(item.GoodsID))
                            {
                                if (Global_Variables.System_GoodsImage_List_Path[item.GoodsID] == "")
                                {
                                    imageview_Image.SetImageResource(Empty_ImageResource);
                                }
                                else
                                {
                                    imageview_Image.SetImageBitmap(FunctionSet.Getimage(Global_Variables.System_GoodsImage_List_Path[item.GoodsID]));
                                }
                            }
                            else if (Global_Variables.System_GoodsImage_List.ContainsKey(item.GoodsID))
                            {
                                if (Global_Variables.System_GoodsImage_List[item.GoodsID] == null)
                                {
                                    imageview_Image.SetImageResource(Empty_ImageResource);
                                }
                                else
                                {
                                    imageview_Image.SetImageBitmap(Global_Variables.System_GoodsImage_List[item.GoodsID]);
                                }
                            }
                            else
                            {
                                imageview_Image.SetImageResource(Empty_ImageResource);
                            }
                        }
                        else
                        {
                            imageview_Image.SetImageResource(Empty_ImageResource);
                        }
                    }
                    catch
                    {
                        imageview_Image.SetImageResource(Empty_ImageResource);
                    }
                }
                else
                {
                    imageview_Image.Visibility = ViewStates.Gone;
                }

            }
            catch
            {
            }
            // The outer catch swallows errors, so this reset runs even when binding fails partway.
            _is_Not_Event = false;
            return view;
        }

        /// <summary>
        /// Fetches the item's unit list with GoodsUnitList on a background Generic_Int_Task. After
        /// it finishes, if there was no error and the list has rows, shows a dialog listing the
        /// unit names. Choosing one rescales the price, ensures a quantity, marks the item checked,
        /// copies the unit columns into GoodsRow, and rebinds.
        /// </summary>
        private void TextView_UnitName_Click(object sender, EventArgs e)
        {
            try
            {
                TextView _obj = sender as TextView;

                if (_obj.Text.Trim() != "")
                {
                    var _Animal = Animals[(int)_obj.Tag];
                    var UTable = default(System.Data.DataTable);
                    var _u_Task = new FentaRix.Generic_Int_Task(context, true, true, "");
                    _u_Task.Event_RunInBackground += delegate
                    {
                        UTable = User_ChangeClass.GoodsUnitList(context, "", _Animal.GoodsRow, _Animal.GoodsID);
                    };
                    _u_Task.Event_PostExecute_Event += delegate
                    {
                        if (_u_Task.ErrorStr == "" && UTable != null && (UTable.Rows.Count > 0))
                        {
                            var ss = new string[UTable.Rows.Count];
                            for (var uuu = 0; uuu <= UTable.Rows.Count - 1; uuu++)
                            {
                                ss[uuu] = UTable.Rows[uuu][URate_UnitName].ToString();
                            }
                            User_Dialog _Dialog = new User_Dialog(_u_Task.context, Resource.Style.MyDialog);
                            _Dialog.SetTitle("");
                            _Dialog.SetListView_CheckBox(ss, delegate (object _sender, Android.Widget.AdapterView.ItemClickEventArgs s_e)
                            {
                                try
                                {
                                    if (_Animal.GoodsPriceColumn != "")
                                    {
                                        try
                                        {
                                            // The price is rescaled as price / old rate * new rate
                                            // before the rate column is overwritten below. For
                                            // example, price 10, old rate 1 and new rate 12 give
                                            // 120. An old rate of 0 is treated as 1.
                                            var _rt1 = Convert.ToDouble(_Animal.GoodsRow[this.URate_ColumnName]);
                                            var _rt2 = Convert.ToDouble(UTable.Rows[s_e.Position][this.URate_ColumnName]);
                                            if (_rt1 == 0)
                                            {
                                                _rt1 = 1;
                                            }
                                            _Animal.GoodsPrice = _Animal.GoodsPrice / _rt1 * _rt2;
                                            _Animal.GoodsRow[_Animal.GoodsPriceColumn] = _Animal.GoodsPrice;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    try
                                    {
                                        // This sets the item field directly without going through
                                        // the EditText. The NotifyDataSetChanged below rebinds the
                                        // row and shows the new quantity.
                                        if (_Animal.GoodsNumber == 0)
                                        {
                                            _Animal.GoodsNumber = 1;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    _Animal.IsChecked = true;
                                    _Animal.GoodsRow[this.URate_UnitName] = UTable.Rows[s_e.Position][this.URate_UnitName];
                                    _Animal.GoodsRow[this.URate_UnitID] = UTable.Rows[s_e.Position][this.URate_UnitID];
                                    _Animal.GoodsRow[this.URate_ColumnName] = UTable.Rows[s_e.Position][this.URate_ColumnName];
                                    NotifyDataSetChanged();
                                }
                                catch
                                {
                                }
                            }, false, false, true);
                            _Dialog.SetButton1("确定", null);
                            _Dialog.Show();

                        }
                        else
                        {

                        }

                    };
                    _u_Task.Execute();

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows a confirmation dialog. Confirming removes the item at the control's Tag position,
        /// read at confirm time, then rebinds the list so positions and tags shift down.
        /// </summary>
        private void _imageView_Del_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Widget.ImageView _ObjCtrl = sender as Android.Widget.ImageView;

                var _Animal = Animals[(int)_ObjCtrl.Tag];

                FentaRix.User_Dialog _Dialog = new FentaRix.User_Dialog(this.context, Resource.Style.MyDialog);
                _Dialog.SetTitle("删除提示");
                _Dialog.SetMessage("是否删除商品信息!!!");
                _Dialog.SetButton1("取消", delegate
                {


                });
                _Dialog.SetButton2("确定", delegate
                {
                    try
                    {
                        this.Animals.RemoveAt(System.Convert.ToInt32(_ObjCtrl.Tag));

                        this.NotifyDataSetChanged();
                    }
                    catch
                    {

                    }
                });
                _Dialog.Show();

            }
            catch
            {

            }
        }

        /// <summary>
        /// Previews only bitmaps held in System_GoodsImage_List. Items known only by a path in
        /// System_GoodsImage_List_Path show no dialog. The height is set after Show, through
        /// FunctionSet.GetAndroid_Height(600).
        /// </summary>
        private void ImageView_Image_Click(object sender, EventArgs e)
        {

            try
            {
                var _ObjCtrl = sender as Android.Widget.ImageView;
                var _Animal = Animals[(int)_ObjCtrl.Tag];

                try
                {
                    Android.Graphics.Bitmap _Image = null;
                    if (Global_Variables.System_GoodsImage_List.ContainsKey(_Animal.GoodsID) && ((Global_Variables.System_GoodsImage_List[_Animal.GoodsID] != null)))
                    {
                        _Image = Global_Variables.System_GoodsImage_List[_Animal.GoodsID];
                    }
                    if ((_Image != null))
                    {

                        var _ImageView = new ImageView(context);
                        _ImageView.SetImageBitmap(_Image);
                        FentaRix.User_Dialog _Dialog = new FentaRix.User_Dialog(this.context, Resource.Style.MyDialog);
                        _Dialog.SetMessageView(_ImageView);
                        _Dialog.SetTitle("商品图片预览");
                        _Dialog.SetButton1("确定", delegate
                        {

                        });
                        _Dialog.Show();
                        _ImageView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);
                    }
                }
                catch
                {
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Increments the text in the item's stored quantity EditText; an empty field becomes "1".
        /// The resulting TextChanged event updates GoodsNumber, the check state and the NUM column.
        /// Non-integer text throws and is caught, so nothing changes.
        /// </summary>
        private void TextView_AddClick(object sender, EventArgs e)
        {
            try
            {
                var _obj = sender as TextView;
                var _Animal = Animals[(int)_obj.Tag];
                if (_Animal.Ctrl_EditText.Text.Trim() == "")
                {
                    _Animal.Ctrl_EditText.Text = "1";
                }
                else
                {
                    _Animal.Ctrl_EditText.Text = (Convert.ToInt32(_Animal.Ctrl_EditText.Text.Trim()) + 1).ToString();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Decrements only while the value is above 0, so 1 becomes 0 but 0 stays 0. An empty field
        /// stays empty. The change reaches the model through _EditText_Number_TextChanged.
        /// </summary>
        private void TextView_RecuceClick(object sender, EventArgs e)
        {
            try
            {
                var _obj = sender as TextView;
                var _Animal = Animals[(int)_obj.Tag];
                if (_Animal.Ctrl_EditText.Text.Trim() == "")
                {
                    _Animal.Ctrl_EditText.Text = "";
                }
                else
                {
                    if (Convert.ToInt32(_Animal.Ctrl_EditText.Text.Trim()) > 0)
                    {
                        _Animal.Ctrl_EditText.Text = (Convert.ToInt32(_Animal.Ctrl_EditText.Text.Trim()) - 1).ToString();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shared by the price, frame and name clicks. When IsShowCheck is set, it toggles the
        /// item's checkbox, which runs CheckBox1_CheckedChange. Otherwise it raises
        /// ListView_ItemClick with the position as sender.
        /// </summary>
        private void Price_Click(object sender, EventArgs e)
        {
            try
            {
                var _obj = sender as TextView;
                var _Animal = Animals[(int)_obj.Tag];
                if (IsShowCheck)
                {
                    _Animal.Ctrl_CheckBox.Checked = !_Animal.Ctrl_CheckBox.Checked;
                }
                else
                {
                    if (ListView_ItemClick != null)
                    {
                        ListView_ItemClick((int)_obj.Tag, null);
                    }
                    else
                    {
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Same logic as Price_Click, but it reads the position from the row's FrameLayout tag.
        /// </summary>
        private void LayoutBt_Ok_Click(object sender, EventArgs e)
        {
            try
            {
                var _obj = sender as FrameLayout;
                var _Animal = Animals[(int)_obj.Tag];

                if (IsShowCheck)
                {
                    _Animal.Ctrl_CheckBox.Checked = !_Animal.Ctrl_CheckBox.Checked;
                }
                else
                {
                    if (ListView_ItemClick != null)
                    {
                        ListView_ItemClick((int)_obj.Tag, null);
                    }
                    else
                    {
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same logic as Price_Click. It is attached to both the goods name and the title label.
        /// </summary>
        private void TextView_GoodsName_Click(object sender, EventArgs e)
        {
            try
            {
                var _obj = sender as TextView;
                var _Animal = Animals[(int)_obj.Tag];

                if (IsShowCheck)
                {
                    _Animal.Ctrl_CheckBox.Checked = !_Animal.Ctrl_CheckBox.Checked;
                }
                else
                {
                    if (ListView_ItemClick != null)
                    {
                        ListView_ItemClick((int)_obj.Tag, null);
                    }
                    else
                    {
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies the check state into IsChecked. Checking an item with quantity 0 writes "1" into
        /// its EditText, and the number TextChanged handler then sets GoodsNumber to 1. Unchecking
        /// leaves the quantity as it is.
        /// </summary>
        private void CheckBox1_CheckedChange(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            try
            {
                if (_is_Not_Event == false)
                {
                    CheckBox _obj = sender as CheckBox;
                    var _Animal = Animals[(int)_obj.Tag];
                    _Animal.IsChecked = _obj.Checked;

                    if (_Animal.IsChecked && _Animal.GoodsNumber == 0)
                    {
                        _Animal.Ctrl_EditText.Text = "1";
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// An empty field sets the quantity to 0 and unchecks the item; an integer sets the
        /// quantity and checks it. Setting the checkbox here fires CheckedChange, which writes the
        /// same IsChecked value again. Text that Convert.ToInt32 rejects, such as "1.5", throws and
        /// is caught before the model changes.
        /// </summary>
        private void _EditText_Number_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (_is_Not_Event == false)
                {
                    EditText _obj = sender as EditText;
                    var _Animal = Animals[(int)_obj.Tag];
                    if (_obj.Text.Trim() == "")
                    {
                        _Animal.GoodsNumber = 0;
                        if (_Animal.Ctrl_CheckBox != null)
                        {
                            _Animal.IsChecked = false;
                            _Animal.Ctrl_CheckBox.Checked = false;
                        }
                    }
                    else
                    {
                        _Animal.GoodsNumber = Convert.ToInt32(_obj.Text.Trim());
                        if (_Animal.Ctrl_CheckBox != null)
                        {
                            _Animal.IsChecked = true;
                            _Animal.Ctrl_CheckBox.Checked = true;
                        }
                    }

                    try
                    {
                        // The fixed NUM column is written when present. If GoodsRow lacks it, the
                        // DataRow indexer throws and the catch ignores the write.
                        _Animal.GoodsRow["NUM"] = _Animal.GoodsNumber;

                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// An empty field sets the price to 0; otherwise the text is parsed as a double. Either
        /// value is written to GoodsPrice and to the row's price column. Partial input that does
        /// not parse, such as a lone "-", is caught, and the last valid price is kept.
        /// </summary>
        private void _EditText_Price_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (_is_Not_Event == false)
                {
                    EditText _obj = sender as EditText;
                    var _Animal = Animals[(int)_obj.Tag];

                    if (_obj.Text.Trim() == "")
                    {
                        _Animal.GoodsPrice = 0;
                        _Animal.GoodsRow[_Animal.GoodsPriceColumn] = 0;
                    }
                    else
                    {
                        _Animal.GoodsPrice = Convert.ToDouble(_obj.Text.Trim());
                        _Animal.GoodsRow[_Animal.GoodsPriceColumn] = _Animal.GoodsPrice;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Clears the load range on every scroll tick while the list is moving so rows bound then
        /// get a placeholder.
        /// The end index is clamped to the last item: first 5, count 10, total 12 gives 11, not 15.
        /// </summary>
        public void OnScroll(Android.Widget.AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            // Clears the range only when not idle, so callbacks that arrive while the list is at
            // rest keep the range intact.
            if (this._scroll_State != Android.Widget.ScrollState.Idle)
            {
                this.N_start_index = -1;
                this.N_end_index = -1;
            }

            this._start_index = firstVisibleItem;
            this._end_index = firstVisibleItem + visibleItemCount;
            if (this._end_index >= totalItemCount)
            {
                this._end_index = totalItemCount - 1;
            }
        }

        /// <summary>
        /// Records the new state. When the list becomes idle, it publishes the live range and
        /// rebinds, so rows now visible replace their placeholders with images.
        /// </summary>
        public void OnScrollStateChanged(Android.Widget.AbsListView view, [Android.Runtime.GeneratedEnum] Android.Widget.ScrollState scrollState)
        {
            this._scroll_State = scrollState;
            //滚动结束
            if (scrollState == Android.Widget.ScrollState.Idle)
            {
                this.N_end_index = this._end_index;
                this.N_start_index = this._start_index;
                this.NotifyDataSetChanged();
            }

        }
    }
}
