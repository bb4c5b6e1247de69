/*
 * Renders a list of row entries as hand-built Android rows and loads more rows on demand. GetView
 * rebuilds each row's children every call: a row-number cell, an optional check box, an optional
 * product image, an optional two-value side column, and label:value cells laid out from slash- and
 * comma-separated format strings. When the last row is drawn and fewer rows are held than the
 * total set through SetPaging_Select, a footer appears whose click fetches the next page and
 * appends it to the caller's list. The scroll callbacks record the visible row range; once
 * scrolling stops, that range is copied into the fields GetView checks, so images load only for
 * rows on screen. In radio mode, IsSelectIndex ties the check boxes of different rows together.
 */
using System;
using System.Data;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics;

using Android.App;
using Android.Views;
using System.Collections.Generic;
using Android.Text;

namespace FentaRix
{
	public partial class GridViewAdapter : BaseAdapter<GridViewType>, AbsListView.IOnScrollListener
	{
		/// <summary>
		/// Used to inflate row layouts, create every child view, and as the context passed to the
		/// query and error helpers.
		/// </summary>
		Activity context;
		// 所有数据
		public List<GridViewType> GoodsList;
		// 显示字段
        public List< string> ShowColumnCSS;

        public int Lab_TextSize { set; get; }
        public Color BorderColor { set; get; }
        /// <summary>
        /// Typed as object so that null means leaving the text colour at its default; when it is
        /// not null, GetView casts it to Color.
        /// </summary>
        public object NoTextColor { set; get; }
        public Color Color_Number { set; get; }
        public Color Color_NumberSum { set; get; }
        public bool IsShowCheckBox { set; get; }
        public bool IsRadio { set; get; }
        /// <summary>
        /// Index of the checked row in radio mode, or -1 when none is checked.
        /// </summary>
        public int IsSelectIndex { set; get; }
        public bool IsPaging { set; get; }
        public string Paging_Temporary_TableName { set; get; }
        public string Paging_AutoID_Name { set; get; }
        /// <summary>
        /// Row offset for the LIMIT query on the PDA path; each load advances it by
        /// Paging_SelectRowNum.
        /// </summary>
        public int Paging_ID_Value { set; get; }
        public int Paging_SelectRowNum { set; get; }
        /// <summary>
        /// Total row count; the load-more footer is shown only while GoodsList holds fewer rows
        /// than this, so with the default 0 it never appears.
        /// </summary>
        public int Paging_DataCount { set; get; }
        /// <summary>
        /// When true, GetView hides any cell whose label contains one of the price-related keywords
        /// listed there.
        /// </summary>
        public bool IsNotShowPrice;

        public bool IsShowImage;

        /// <summary>
        /// Sets the three fields the image section of GetView reads: whether to show it, which row
        /// column holds the goods ID used as the image key, and the cell width in the units
        /// GetAndroid_Width takes.
        /// </summary>
        public void SetImageColumn_Format( bool isShow, string _GoodsID_ColumnName, int _Width)
        {
            IsShowImage = isShow;
            GoodsID_ColumnName = _GoodsID_ColumnName;
            Image_Width = _Width;
        }
        public string Paging_SelectSql { set; get; }

        /// <summary>
        /// An empty string means the side column is not shown; Column2 is only read when Column1 is
        /// set.
        /// </summary>
        private String Column1 = "";
        private String Column2 = "";

        /// <summary>
        /// Releases both lists before the base dispose. They are the caller's lists, so they are
        /// let go, not emptied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (GoodsList != null)
                {
                    GoodsList = null;
                }
            }
            catch { }

            try
            {
                if (ShowColumnCSS != null)
                {
                    ShowColumnCSS = null;
                }
            }
            catch { }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the caller's two lists by reference, turns paging off until SetPaging_Select is
        /// called, and starts with no radio selection (-1) and a text size of 15.
        /// </summary>
        public GridViewAdapter(Activity context1, string Column1,string Column2,List<GridViewType> ArrList, List<string> StrArr,bool ShowCheckBox = false,bool IsRadioValue = false,bool IsPagingValue = false)
            : base()
        {
            this.Column1 = Column1;
            this.Column2 = Column2;
            context = context1;
            GoodsList = ArrList;
            ShowColumnCSS = StrArr;

            this.Lab_TextSize = 15;
            this.IsShowCheckBox = ShowCheckBox;
            this.IsRadio = IsRadioValue;
            this.IsSelectIndex = -1;

            this.IsPaging = IsPagingValue;
            this.Paging_AutoID_Name = "";
            this.Paging_ID_Value = 0;
            this.Paging_SelectRowNum = 0;
            this.Paging_Temporary_TableName = "";
            this.Paging_DataCount = 0;
            this.Paging_SelectSql = "";
            

            this.BorderColor = new Color(127, 189, 202);
            // Starts from the shared edit-text colour; SetNoTextColor replaces it.
            this.NoTextColor = Global_Variables.CommonVariable.EditTextColor;
        }

        /// <summary>
        /// Must be called before the footer can appear, because it supplies Paging_DataCount; the
        /// other values choose between the LIMIT and TOP queries in LoadMore_Click.
        /// </summary>
        public void SetPaging_Select(string Temporary_TableName, string AutoID_Name, int ID_Value, int SelectRowNum, int DataCount, string SelectSql)
        {
            this.Paging_AutoID_Name = AutoID_Name;
            this.Paging_ID_Value = ID_Value;
            this.Paging_SelectRowNum = SelectRowNum;
            this.Paging_Temporary_TableName = Temporary_TableName;
            this.Paging_DataCount = DataCount;
            this.Paging_SelectSql = SelectSql;
        }

        //设置净空时字体颜色
        public void SetNoTextColor(Color _Color)
        {
            this.NoTextColor = _Color;
        }

        public void SetBorderColor(Color _Color)
        {
            this.BorderColor = _Color;
        }

		//设置勾选值
		public void SetCheckValue(int position,bool Value)
		{
			// The data flag is written before the try, so it stays changed even if the row's check
			// box control cannot be reached.
			this.GoodsList[position].CheckedValue = Value;
			try
			{
                // The control exists only after GetView has drawn this row with check boxes shown;
                // any failure here is swallowed.
                this[position].Ctrl_CheckBox.Checked = Value;
			}
			catch { }
		}

		public override int Count
		{
			get { return GoodsList.Count; }
		}

		public override GridViewType this[int position]
		{
			get 
            {
                // Only positions past the end are clamped to the last row; for example, with 5
                // rows, position 9 returns row 4.
                if (position > GoodsList.Count - 1)
                {
                    return GoodsList[GoodsList.Count - 1];
                }
                else
                {
                    return GoodsList[position];
                }
            }
		}

		public void AddItem(GridViewType AddType)
		{
            GoodsList.Add(AddType);
		}

        /// <summary>
        /// An index outside 0..Count makes Insert throw, and the item is appended instead; for
        /// example, with 3 rows, index 7 puts the item at index 3.
        /// </summary>
        public void AddItem(GridViewType AddType,int _Index)
        {
            try
            {
                GoodsList.Insert(_Index, AddType);
            }
            catch
            {
                GoodsList.Add(AddType);
            }
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		
		/// <summary>
		/// Fetches the next page through one of two schemes and appends every returned row
		/// unchecked; any exception is reported through MessgeError with a network-retry message.
		/// </summary>
		void LoadMore_Click(object sender, EventArgs e)
		{
            try
            {
                DataTable DT;
                String ReadSql = "";
                // On PDA devices the query is run against SQLite with offset paging; otherwise it
                // is run against SQL Server, keyed on the last loaded row.
                if (Global_Variables.CommonVariable.System_IsPDA)
                {
                    //离散式文字分页法
                    ReadSql = "Select * FROM ( " + this.Paging_SelectSql + " ) t LIMIT " + this.Paging_ID_Value + "," + this.Paging_SelectRowNum;
                    DT = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this.context, ConnectionType.NULL,ReadSql, false, "",60,false, true);
                    // Advances the offset only after the fill call returns; for example, with
                    // offset 0 and 20 rows per page, the query uses LIMIT 0,20 and the next load
                    // uses LIMIT 20,20.
                    this.Paging_ID_Value += this.Paging_SelectRowNum;
                }
                else
                {
                    // Keyset paging: the key column value of the last row held becomes the lower
                    // bound, so rows come back in key order after it.
                    String End_Row_AutoID = this.GoodsList[this.GoodsList.Count - 1].SourceRow[this.Paging_AutoID_Name].ToString();
                    // Doubles any single quotes, because the value is placed inside a quoted
                    // literal and compared as text.
                    End_Row_AutoID = End_Row_AutoID.Replace("'", "''");

                    //取出大于最后一行ID的数据
                    if (this.Paging_Temporary_TableName == "")
                    {
                        // With no temporary table name, the stored select is wrapped as a
                        // subquery; otherwise the temporary table is read directly with the same
                        // bound.
                        ReadSql = @"SELECT TOP " + this.Paging_SelectRowNum + @" t1.* FROM ( " + this.Paging_SelectSql + @" ) t1 Where " + this.Paging_AutoID_Name + @">'" + End_Row_AutoID + @"' ORDER BY " + this.Paging_AutoID_Name + @"";
                        DT = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this.context, null, ReadSql, false, "", 60,false);
                    }
                    //从临时表取出大于最后一行ID的数据
                    else
                    {
                        ReadSql = @"SELECT TOP " + this.Paging_SelectRowNum + @" * FROM " + this.Paging_Temporary_TableName + @" t1 WHERE " + this.Paging_AutoID_Name + @">'" + End_Row_AutoID + @"' ORDER BY " + this.Paging_AutoID_Name + @"";
                        DT = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this.context, null, ReadSql, false, "", 60,false);
                    }
                }

                // 读取完后添加到底部
                for (var i = 0; i < DT.Rows.Count; i++)
                {
                    // Each fetched DataRow becomes a new entry, and the list is notified after
                    // every single append.
                    GridViewType ListEnity = new GridViewType();
                    ListEnity.SourceRow = DT.Rows[i];
                    ListEnity.CheckedValue = false;
                    AddItem(ListEnity);
                    NotifyDataSetChanged();
                }
            }
            catch (Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this.context, Err, "", "", " 读取更多数据网络连接异常,请重试...",true);
            }
		}

        /// <summary>
        /// Row positions that get a highlight background; when a position is in both lists,
        /// Highlight_List wins because GetView applies it second.
        /// </summary>
        public List<int> Highlight_List = new List<int>();
        public List<int> Highlight_NoCheckList = new List<int>();
        public Color Highlight_Color = new Color(150, 255, 150);
        public Color Highlight_NoCheckColor = new Color(255, 100, 100);

        public string GoodsID_ColumnName = "";
        public int Image_Width = 120;

        /// <summary>
        /// 显示第几行显示图片
        /// </summary>
        public int _start_index = -1;

        public int _end_index = 10;

        /// <summary>
        /// The N_ pair is what GetView checks for image loading; OnScroll sets it to -1/-1 while
        /// moving, and Get_ShowViewImage copies the recorded visible range into it.
        /// </summary>
        public int N_start_index = -1;

        public int N_end_index = 10;
        /// <summary>
        /// Publishes the last recorded visible range and redraws, so the rows now on screen load
        /// their images.
        /// </summary>
        public void Get_ShowViewImage()
        {
            N_end_index = _end_index;
            N_start_index = _start_index;
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Returns a row view rebuilt from scratch; any exception ends building early and returns
        /// the view as far as it got.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
		{
            View Grid_View = convertView;
            try
            {


                // A recycled view is reused only if it is a LinearLayout; anything else gets a
                // freshly inflated row.
                if (Grid_View == null||!(Grid_View is LinearLayout))
                {
                    Grid_View = context.LayoutInflater.Inflate(Resource.Layout.GoodsGridItem, parent, false);
                }

                try
                {
                    // Clearing the background first keeps a recycled view from carrying over a
                    // highlight from the row it last showed.
                    Grid_View.Background = null;


                    if (Highlight_NoCheckList.Contains(position))
                    {
                        Grid_View.SetBackgroundColor(Highlight_NoCheckColor);
                    }

                    if (Highlight_List.Contains(position))
                    {
                        Grid_View.SetBackgroundColor(Highlight_Color);
                    }

                }
                catch { }



                LinearLayout Layout_Main = Grid_View.FindViewById<LinearLayout>(Resource.Id.GoodsGrid_Layout_Main);
                Layout_Main.Focusable = false;

                LinearLayout Layout = Grid_View.FindViewById<LinearLayout>(Resource.Id.GoodsGrid_Layout);
                Layout.Focusable = false;

                // Both containers are emptied on every call, and Layout is detached from
                // Layout_Main here and re-added below, so recycled rows never keep old cells or
                // handlers.
                Layout.RemoveAllViews();
                Layout_Main.RemoveAllViews();

                // Clamps past-the-end positions the same way the indexer does; the click handlers
                // below capture this clamped value.
                if (position > GoodsList.Count - 1)
                {
                    position = GoodsList.Count - 1;
                }


                GridViewType EntityDaList = GoodsList[position];

                // Layout goes in first so the optional footer added next sits below the row's
                // cells.
                Layout_Main.AddView(Layout);


                // The footer logic runs only on the last row.
                if (position == GoodsList.Count - 1)
                {
                    // While more rows remain, the footer is a clickable "load more" text;
                    // otherwise it becomes a blank 40-unit white spacer.
                    if (GoodsList.Count < this.Paging_DataCount)
                    {
                        TextView TVPage = new TextView(this.context);
                        Layout_Main.AddView(TVPage);
                        TVPage.Gravity = GravityFlags.Center;
                        TVPage.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                        TVPage.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        TVPage.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(80);
                        TVPage.SetTextColor(Color.Yellow);
                        TVPage.TextSize = Lab_TextSize + 5;
                        TVPage.Text = " 点击继续读取更多数据...";
                        TVPage.Focusable = false;
                        TVPage.Click += LoadMore_Click;
                    }
                    else
                    {
                        TextView TVPage = new TextView(this.context);
                        Layout_Main.AddView(TVPage);
                        TVPage.Gravity = GravityFlags.Center;
                        TVPage.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        TVPage.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(40);
                        TVPage.Focusable = false;
                        TVPage.SetBackgroundColor(Color.White);
                    }
                }



                TextView tv0 = new TextView(this.context);
                Layout.AddView(tv0);
                // Stores the new controls on the item so code outside this call, such as
                // SetCheckValue and radio clearing, can reach them.
                this[position].TxtNumber = tv0;
                tv0.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(60);
                tv0.Gravity = GravityFlags.Center;
                // Row numbers are 1-based: position 0 shows "1".
                tv0.Text = (position + 1).ToString();
                tv0.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                tv0.TextSize = Lab_TextSize + 2;
                if (this.NoTextColor != null)
                {
                    tv0.SetTextColor((Color)this.NoTextColor);
                }

                tv0.Focusable = false;

                if (this[position].ItemBackGroundColor != null)
                {
                    tv0.SetBackgroundColor((Color)this[position].ItemBackGroundColor);
                }

                if (position == GoodsList.Count - 1)
                {
                    tv0.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                }
                else
                {
                    tv0.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP);
                }

                //勾选显示
                if (IsShowCheckBox)
                {
                    // A new check box is built on every call, so each handler below is attached
                    // exactly once, to a control that belongs only to this rendering.
                    CheckBox NewCheckBox = new CheckBox(this.context);
                    this[position].Ctrl_CheckBox = NewCheckBox;
                    Layout.AddView(NewCheckBox);
                    NewCheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                    NewCheckBox.Text = "w";
                    NewCheckBox.Gravity = GravityFlags.Center;
                    NewCheckBox.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    NewCheckBox.Checked = this[position].CheckedValue;

                    // In radio mode, the previously selected row is unchecked in both its control
                    // and its data before the new index is stored; unchecking the current row
                    // resets the index to -1.
                    NewCheckBox.Click += (s, e) =>
                    {
                        this[position].CheckedValue = NewCheckBox.Checked;
                        //单选
                        if (this.IsRadio)
                        {
                            if (this.IsSelectIndex > -1)
                            {
                                // Works through the stored control of the earlier row, so that row
                                // must already have been drawn with a check box.
                                this[this.IsSelectIndex].Ctrl_CheckBox.Checked = false;
                                this[this.IsSelectIndex].CheckedValue = false;
                            }
                            if (NewCheckBox.Checked)
                            {
                                this.IsSelectIndex = position;
                            }
                            else
                            {
                                this.IsSelectIndex = -1;
                            }
                        }
                    };

                    NewCheckBox.Focusable = false;

                    if (this[position].ItemBackGroundColor != null)
                    {
                        NewCheckBox.SetBackgroundColor((Color)this[position].ItemBackGroundColor);
                    }

                    if (position == GoodsList.Count - 1)
                    {
                        NewCheckBox.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                    }
                    else
                    {
                        NewCheckBox.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                    }

                    // Tapping the row number toggles the box; setting Checked from code does not
                    // raise Click, so the same radio logic is repeated here.
                    tv0.Click += (s, e) =>
                    {
                        NewCheckBox.Checked = !NewCheckBox.Checked;
                        this[position].CheckedValue = NewCheckBox.Checked;

                        //单选
                        if (this.IsRadio)
                        {
                            if (this.IsSelectIndex > -1)
                            {
                                this[this.IsSelectIndex].Ctrl_CheckBox.Checked = false;
                                this[this.IsSelectIndex].CheckedValue = false;
                            }
                            if (NewCheckBox.Checked)
                            {
                                this.IsSelectIndex = position;
                            }
                            else
                            {
                                this.IsSelectIndex = -1;
                            }
                        }
                    };
                }

                // 图片
                try
                {
                    if (this.IsShowImage)
                    {


                        // The image sits in a wrapper layout whose width comes from Image_Width
                        // and whose minimum height uses the same number, so the cell stays roughly
                        // square.
                        ImageView NewImageView = new ImageView(this.context);
                        this[position].Ctrl_ImageView = NewImageView;


                        LinearLayout l = new LinearLayout(this.context);
                        l.AddView(NewImageView);
                        Layout.AddView(l);

                        NewImageView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        NewImageView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                        l.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(this.Image_Width);
                        l.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                        l.SetMinimumHeight(Global_Variables.FunctionSet.GetAndroid_Height(this.Image_Width));
                        (NewImageView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(3, 8, 5, 8);

                        // A placeholder is always set first; a real image replaces it only for
                        // rows in the N_ range.
                        NewImageView.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);

                        //加载图片
                        try
                        {
                            // OnScroll sets N_end_index to -1; when row 0 is drawn in that state,
                            // the end is reset to 10 so the first screen still gets images.
                            if (position == 0 && this.N_end_index == -1)
                            {
                                this.N_end_index = 10;
                            }
                            //只显示 图片行
                            if (position >= this.N_start_index && position <= this.N_end_index)
                            {

                                // Looks in the bitmap cache first, then in the path cache; a null
                                // bitmap, an empty path, or a missing key all leave the
                                // placeholder in place.
                                if (Global_Variables.System_GoodsImage_List.ContainsKey(this[position].SourceRow[this.GoodsID_ColumnName].ToString()))
                                {
                                    if (Global_Variables.System_GoodsImage_List[this[position].SourceRow[this.GoodsID_ColumnName].ToString()] == null)
                                    {
                                        NewImageView.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                                    }
                                    else
                                    {
                                        NewImageView.SetImageBitmap(Global_Variables.System_GoodsImage_List[this[position].SourceRow[this.GoodsID_ColumnName].ToString()]);
                                    }
                                }
                                else if (Global_Variables.System_GoodsImage_List_Path.ContainsKey(this[position].SourceRow[this.GoodsID_ColumnName].ToString()))
                                {
                                    if (Global_Variables.System_GoodsImage_List_Path[this[position].SourceRow[this.GoodsID_ColumnName].ToString()] == "")
                                    {
                                        NewImageView.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                                    }
                                    else
                                    {
                                        // A cache hit by path loads the bitmap through Getimage on
                                        // every draw of this row.
                                        Bitmap Bitmaps = Global_Variables.FunctionSet.Getimage(Global_Variables.System_GoodsImage_List_Path[this[position].SourceRow[this.GoodsID_ColumnName].ToString()]);
                                        NewImageView.SetImageBitmap(Bitmaps);
                                    }
                                }
                                else
                                {
                                    NewImageView.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                                }
                            }
                        }
                        catch
                        {
                            NewImageView.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                        }


                        if (position == GoodsList.Count - 1)
                        {
                            l.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        }
                        else
                        {
                            l.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                        }
                    }
                }
                catch { }


                TextView tv1 = new TextView(this.context);
                TextView tv2 = new TextView(this.context);
                LinearLayout Layout_12 = new LinearLayout(this.context);

                // The side column shows Column1 on top in yellow and Column2 below in red, each
                // rounded to 4 places.
                if (this.Column1 != "")
                {
                    Layout.AddView(Layout_12);
                    Layout_12.Focusable = false;
                    Layout_12.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    Layout_12.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(100);
                    Layout_12.Orientation = Android.Widget.Orientation.Vertical;
                    Layout_12.AddView(tv1);
                    Layout_12.AddView(tv2);
                    tv1.Focusable = false;
                    tv2.Focusable = false;

                    if (this[position].ItemBackGroundColor != null)
                    {
                        tv1.SetBackgroundColor((Color)this[position].ItemBackGroundColor);
                        tv2.SetBackgroundColor((Color)this[position].ItemBackGroundColor);
                    }

                    tv1.Gravity = GravityFlags.Center;
                    tv2.Gravity = GravityFlags.Center;

                    String text = "0";

                    try
                    {
                        // If the column read fails, the text stays "0"; if only the number
                        // conversion fails, the raw column text is shown, e.g. "abc" stays "abc".
                        text = this[position].SourceRow[this.Column1].ToString();
                        text = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(text), 4).ToString();
                    }
                    catch
                    {

                    }

                    tv1.Text = text;
                    text = "0";

                    if (this.Column2 != "")
                    {
                        try
                        {
                            text = this[position].SourceRow[this.Column2].ToString();
                            text = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(text), 4).ToString();
                        }
                        catch
                        {

                        }
                    }

                    tv2.Text = text;


                    // Integer arithmetic: with 3 format lines, 31*3/2 = 46, which is passed to
                    // GetAndroid_Height.
                    int HH = Global_Variables.FunctionSet.GetAndroid_Height(31 * ShowColumnCSS.Count / 2);

                    tv1.LayoutParameters.Height = HH;
                    tv2.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                    tv1.SetTextColor(Color.Yellow);
                    tv2.SetTextColor(Color.Red);

                    tv1.TextSize = Lab_TextSize + 2;
                    tv2.TextSize = Lab_TextSize + 2;

                    // Without Column2, the red cell is removed and the top cell fills the full
                    // height.
                    if (Column2 == "")
                    {
                        Layout_12.RemoveView(tv2);
                        tv1.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    }

                    tv1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                    if (position == GoodsList.Count - 1)
                    {
                        tv2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                    }
                    else
                    {
                        tv2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                    }
                }

                //显示不同的主从关系方法
                LinearLayout linearLayout2 = new LinearLayout(this.context);
                Layout.AddView(linearLayout2);
                // -2 is the Android WRAP_CONTENT value, so this container grows with its lines of
                // cells.
                linearLayout2.LayoutParameters.Height = -2;
                linearLayout2.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                linearLayout2.Orientation = Android.Widget.Orientation.Vertical;
                linearLayout2.Focusable = false;

                if (position == GoodsList.Count - 1)
                {
                    linearLayout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                }
                else
                {
                    linearLayout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                }

                // A row's own format list, when non-empty, replaces the shared ShowColumnCSS for
                // that row only.
                List<string> GridShow;
                //单行独立显示
                if (this[position].ItemShowColumnCSS.Count > 0)
                {
                    GridShow = this[position].ItemShowColumnCSS;
                }
                else
                {
                    GridShow = ShowColumnCSS;
                }
                for (var i = 0; i < GridShow.Count; i++)
                {
                    LinearLayout linearLayout = new LinearLayout(this.context);
                    linearLayout.Orientation = Android.Widget.Orientation.Horizontal;
                    linearLayout2.AddView(linearLayout);

                    // One horizontal line per format entry, one TextView per comma-separated cell.
                    String[] KEYS = GridShow[i].ToString().Split(',');

                    for (int j = 0; j < KEYS.Length; j++)
                    {
                        // Parts are indexed 0 label, 1 column, 2 width, 3 type, 4 decimals.
                        String[] KEYS_2 = KEYS[j].ToString().Split('/');
                        TextView tx = new TextView(this.context);
                        tx.Focusable = false;

                        tx.TextSize = this.Lab_TextSize;

                        String Value = "";

                        if (this[position].SourceRow != null)
                        {
                            // Parsed whenever the row has data, so every cell needs at least five
                            // parts and a numeric fifth part; otherwise the outer catch stops
                            // building the row.
                            Int32 NUM = Convert.ToInt32(KEYS_2[4].ToString());
                            try
                            {
                                // A missing column leaves the value as an empty string.
                                Value = EntityDaList.SourceRow[KEYS_2[1].ToString()].ToString();
                            }
                            catch { }

                            // Types NUM and NUM0 round the value with midpoint away from zero; for
                            // example, "2.5" with 0 decimals gives "3". A negative decimals value
                            // skips rounding.
                            if (KEYS_2[3].ToString().ToUpper() == "NUM" || KEYS_2[3].ToString().ToUpper() == "Num0".ToUpper())
                            {
                                if (NUM > -1)
                                {
                                    try
                                    {
                                        // Null or empty numeric values become "0" before
                                        // conversion; if conversion fails, the catch leaves the
                                        // value as it was at that point.
                                        if (Value == null)
                                        {
                                            Value = "0";
                                        }
                                        if (Value == "")
                                        {
                                            Value = "0";
                                        }
                                        Value = Global_Variables.FunctionSet.DecmailToString(Value);
                                        Value = Math.Round(Convert.ToDouble(Value), NUM, MidpointRounding.AwayFromZero).ToString();
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else if (KEYS_2[3].ToString().ToUpper() == "DateTime".ToUpper())
                            {
                                try
                                {
                                    if (Value == null)
                                    {
                                        Value = "";
                                    }
                                    if (Value != "")
                                    {
                                        // Non-empty date values are cut to year-month-day; text
                                        // that cannot be parsed is left as it is.
                                        Value = Convert.ToDateTime(Value).ToString("yyyy-MM-dd");
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }



                        // A layout with a single line holding a single cell shows its label and
                        // value inside square brackets.
                        if (GridShow.Count == 1 && KEYS.Length == 1)
                        {
                            tx.Text = "[" + KEYS_2[0].ToString() + ":" + Value + "]";
                        }
                        else
                        {
                            tx.Text = KEYS_2[0].ToString() + ":" + Value;
                        }

                        linearLayout.AddView(tx);
                        tx.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                        if (NoTextColor != null)
                        {
                            tx.SetTextColor((Color)this.NoTextColor);
                        }

                        // Every cell except the last in a multi-cell line gets a fixed width of
                        // the given width plus 50; for example, width 80 gives
                        // GetAndroid_Width(130).
                        if (KEYS.Length > 1 && KEYS.Length != j + 1)
                        {
                            Int32 NUM = Convert.ToInt32(KEYS_2[2].ToString());
                            tx.SetWidth(Global_Variables.FunctionSet.GetAndroid_Width(NUM + 50));


                        }
                        // The last cell of a line takes the remaining width.
                        if (j == KEYS.Length - 1)
                        {
                            tx.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                        }


                        if (this[position].ItemBackGroundColor != null)
                        {
                            tx.SetBackgroundColor((Color)this[position].ItemBackGroundColor);
                        }

                        // Hidden cells use Gone, so they take no space and the remaining cells
                        // close up.
                        if (this.IsNotShowPrice)
                        {
                            if (KEYS_2[0].Contains("单价") || KEYS_2[0].Contains("成本") || KEYS_2[0].Contains("金额") || KEYS_2[0].Contains("利润") || KEYS_2[0].Contains("标准价")|| KEYS_2[0].Contains("原币未税成本"))
                            {
                                tx.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

			return Grid_View;
		}

		/// <summary>
		/// Only records the visible range; images wait until scrolling stops. Setting N_ to -1/-1
		/// makes every row with a position above 0 fall outside the image range during a scroll.
		/// </summary>
		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
            this.N_start_index = -1;
            this.N_end_index = -1;
            ///总共可以看到几行
            this._start_index = firstVisibleItem;
            this._end_index = firstVisibleItem + visibleItemCount;
            // Keeps the end inside the list; for example, first 5, visible 8, total 10 gives 13,
            // which is clamped to 9.
            if (this._end_index >= totalItemCount)
            {
                this._end_index = totalItemCount-1;
            }
        }

		public void OnScrollStateChanged(AbsListView view, [Android.Runtime.GeneratedEnum] ScrollState scrollState)
		{
			// When scrolling stops, the recorded range is published and the list redraws with
			// images for those rows.
			if (scrollState == ScrollState.Idle)
			{
                this.Get_ShowViewImage();
			}
		}
	}
}
