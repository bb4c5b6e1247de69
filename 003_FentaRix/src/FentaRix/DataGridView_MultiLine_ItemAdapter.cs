/*
 * Supplies rows to an Android list view from a list of DataGridViewType items, drawing each row as
 * a horizontal strip of column groups whose shape comes from the DataGrid_MultiLineColumn
 * settings. GetView builds the nested LinearLayouts and cells only when no recycled view is passed
 * in, and keeps references to those cells in a ViewTag on the User_LinearLayout. It then hands the
 * view to ReDefine_DataLayout, which fills the row number, check state, image and formatted text
 * from the item's SourceRow. Check box and row-number clicks update the item's IsSelect and raise
 * Selected_Event. The scroll callbacks track the visible range and publish it for image loading
 * only when scrolling stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Reflection;
using DGH.MergeCell;
using System.Data; //DataGridView 合併helper

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace FentaRix
{
    /// <summary>
    /// Acts as both the list adapter and the scroll listener, so it must also be registered as the
    /// list view's scroll listener for the N_start_index/N_end_index window to move after the first
    /// screen.
    /// </summary>
    public class DataGridView_MultiLine_ItemAdapter : BaseAdapter<DataGridViewType>, AbsListView.IOnScrollListener
    {
        #region Event & ListItem    
        /// <summary>
        /// Used to create every view and control built in GetView.
        /// </summary>
        Context context;
        /// <summary>
        /// Holds the same list object the caller passed in, so changes to IsSelect here are visible
        /// to the caller, and Dispose clears that shared list.
        /// </summary>
        public List<DataGridViewType> ListItem = null;
        /// <summary>
        /// Each entry is one column group; its DataGridColumns are stacked sub-rows, and each
        /// sub-row is a list of DataGrid_MultiLineRow cells laid out side by side.
        /// </summary>
        public List<DataGrid_MultiLineColumn> Set_ListItem = null;
        int _Text_Size;
        int _ItemHeight;
        Android.Graphics.Color _Text_Color;
        GravityFlags _GravityType;
        DataTable _Grid_DataTable;
        EventHandler _DataAdd_Event;
        EventHandler _Selected_Event;
        /// <summary>
        /// Optional widths, one per column group, indexed by the group position; when not null it
        /// must have at least as many entries as Set_ListItem, and it replaces Data_ColumnWidth for
        /// the sub-row containers.
        /// </summary>
        int[] _SumWidth;
        /// <summary>
        /// Name of the SourceRow column whose value is used as the key into the global image
        /// dictionaries.
        /// </summary>
        public String Image_IDColumnName = "";
        /// <summary>
        /// Raised with null sender and arguments when GetView draws the position equal to the last
        /// row index of Grid_DataTable.
        /// </summary>
        public event EventHandler DataAdd_Event
        {
            add { this._DataAdd_Event = (EventHandler)Delegate.Combine(this._DataAdd_Event, value); }
            remove { this._DataAdd_Event = (EventHandler)Delegate.Remove(this._DataAdd_Event, value); }
        }
        /// <summary>
        /// Raised with the affected DataGridViewType as sender and null arguments each time a row's
        /// IsSelect is changed by a click.
        /// </summary>
        public event EventHandler Selected_Event
        {
            add { this._Selected_Event = (EventHandler)Delegate.Combine(this._Selected_Event, value); }
            remove { this._Selected_Event = (EventHandler)Delegate.Remove(this._Selected_Event, value); }
        }
        /// <summary>
        /// Empties and drops ListItem before the base dispose; because the list is shared by
        /// reference, the caller's list ends up empty too, and Count would throw afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (ListItem != null)
                {
                    ListItem.Clear();
                    ListItem = null;
                }
            }
            catch { }
            base.Dispose(disposing);
        }

        public int Text_Size
        {
            get { return _Text_Size; }
            set { _Text_Size = value; }
        }
        public int ItemHeight
        {
            get { return _ItemHeight; }
            set { _ItemHeight = value; }
        }
        public Android.Graphics.Color Text_Color
        {
            get { return _Text_Color; }
            set { _Text_Color = value; }
        }
        public GravityFlags GravityType
        {
            get { return _GravityType; }
            set { _GravityType = value; }
        }
        public DataTable Grid_DataTable
        {
            get { return _Grid_DataTable; }
            set { _Grid_DataTable = value; }
        }
        #endregion
        #region 高光色列
        /// <summary>
        /// 需要高光出來的列
        /// </summary>
        public List<int> Highlight_List = new List<int>();
        /// <summary>
        /// 需要高光出來的列(紅色)
        /// </summary>
        public List<int> Highlight_NoCheckList = new List<int>();

        public Android.Graphics.Color Highlight_Color = new Android.Graphics.Color(150, 255, 150);
        /// <summary>
        /// 高光出來的列的顏色(紅色)
        /// </summary>
        public Android.Graphics.Color Highlight_NoCheckColor = new Android.Graphics.Color(255, 100, 100);
        #endregion

        /// <summary>
        /// Raw visible range reported by OnScroll; _end_index is first visible plus visible count,
        /// clamped to the last item, so it can run one row past the last visible row.
        /// </summary>
        public int _start_index = -1;
        public int _end_index = 10;
        /// <summary>
        /// Range of positions whose images are actually loaded, copied from the raw range only when
        /// scrolling goes idle and set to -1 during scrolling. The start value -1 and end value 10
        /// let positions 0 to 10 load images before any scroll happens.
        /// </summary>
        public int N_start_index = -1;
        public int N_end_index = 10;

        #region 顯示區塊


        /// <param name="context1">Context</param>
        /// <param name="_ListItem">內容</param>
        /// <param name="_SetListItem">顯示設定 System.Collections.Generic.List</param>
        /// <param name="_Grid_DataTable">Grid_DataTable</param>
        public DataGridView_MultiLine_ItemAdapter(Context context1, List<DataGridViewType> _ListItem,
            List<DataGrid_MultiLineColumn> _SetListItem,
            ref DataTable _Grid_DataTable,
            int[] SumWidth)
        {
            // Sets drawing defaults of text size 15, centered gravity, item height 40 and a dark
            // grey text colour; the properties can override them before rows are drawn.
            context = context1;
            ListItem = _ListItem;
            Set_ListItem = _SetListItem;
            _Text_Size = 15;
            _GravityType = GravityFlags.Center;
            _ItemHeight = 40;
            this._Text_Color = new Android.Graphics.Color(70, 70, 70);
            // Stores the table reference whose row count decides when DataAdd_Event fires.
            this._Grid_DataTable = _Grid_DataTable;

            _SumWidth = SumWidth;
        }
        /// <summary>
        /// Row count comes from ListItem, not from Grid_DataTable, so the two can differ.
        /// </summary>
        public override int Count
        {
            get { return ListItem.Count; }
        }
        #endregion
        public override DataGridViewType this[int position]
        {
            get { return ListItem[position]; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        #region class ViewTag
        /// <summary>
        /// Cache of the controls built for one row view so a recycled view can be refilled without
        /// searching its children; _ListText holds only the data-bound labels, not the row-number
        /// label, and _ListLinearLayout holds the row itself followed by its group and sub-row
        /// containers.
        /// </summary>
        public class ViewTag
        {
            public ImageView Image_Select;
            public CheckBox CBox_Select;
            public TextView TextView_No;
            public List<TextView> _ListText;
            public List<LinearLayout> _ListLinearLayout;
        }
        #endregion
        /// <summary>
        /// Wired to the row's check box; reads the item position from the check box Tag, which
        /// ReDefine_DataLayout refreshes on every redraw, and copies the box's new Checked value
        /// into IsSelect.
        /// </summary>
        private void CheckBox_Click(object b, EventArgs e)
        {
            try
            {
                int position = Convert.ToInt32(((CheckBox)b).Tag);
                this[position].IsSelect = ((CheckBox)b).Checked;
                if (_Selected_Event != null)
                {
                    _Selected_Event(this[position], null);
                }
            }
            catch { }
        }
        /// <summary>
        /// Expects the sender to be a TextView whose Tag holds the row's CheckBox, then toggles
        /// that box and mirrors the new state into IsSelect, the same way CheckBox_Click does.
        /// </summary>
        private void CheckBox_LinearLayout_Click(object b, EventArgs e)
        {
            try
            {
                CheckBox CBox = (CheckBox)((TextView)b).Tag;
                int position = Convert.ToInt32(CBox.Tag);

                CBox.Checked = !CBox.Checked;
                this[position].IsSelect = CBox.Checked;
                if (_Selected_Event != null)
                {
                    _Selected_Event(this[position], null);
                }
            }
            catch { }
        }
        /// <summary>
        /// Builds the nested layout only when convertView is null; a recycled view keeps its
        /// controls and is only recoloured and refilled. Any exception is swallowed and whatever
        /// view exists so far is returned.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                // Row stays null if the position cannot be read, and is passed on to
                // ReDefine_DataLayout as is.
                DataRow Row = null;
                try
                {
                    Row = ListItem[position].SourceRow;
                }
                catch { }

                #region 檢查Layout是否有重複資料存在
                // These locals are set only while building a new view, so they stay null for a
                // recycled view, and code below that tests them runs only on first creation.
                CheckBox Selected = null;
                ImageView Image_Selected = null;
                TextView Label_RowNo = null;

                if (view == null)
                {
                    ViewTag _ViewTag = new ViewTag();
                    _ViewTag._ListText = new List<TextView>();
                    _ViewTag._ListLinearLayout = new List<LinearLayout>();
                    

                    // User_LinearLayout is used instead of a plain LinearLayout because its
                    // Obj_Tab slot carries the ViewTag.
                    view = new User_LinearLayout(context);
                    ((LinearLayout)view).Orientation = global::Android.Widget.Orientation.Horizontal;

                    _ViewTag._ListLinearLayout.Add((LinearLayout)view);

                    // For each group i: a vertical container linear1, then for each sub-row k a
                    // horizontal container linear2, then for each cell j one control chosen by
                    // SingleRow_BindColumn.
                    for(int i=0;i< Set_ListItem.Count; i++)
                    {
                        // Widest summed cell width among this group's sub-rows, used afterwards to
                        // size the group container.
                        int max_width = 0;
                        LinearLayout linear1 = new LinearLayout(context);
                        ((LinearLayout)view).AddView(linear1);

                        ((LinearLayout)view).Focusable = false;
                        
                        _ViewTag._ListLinearLayout.Add(linear1);
                        linear1.SetMinimumHeight(Global_Variables.FunctionSet.GetAndroid_Height(Set_ListItem[i].MultiRowHeight));
                        linear1.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                        linear1.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                        linear1.Orientation = global::Android.Widget.Orientation.Vertical;
                        linear1.Focusable = false;

                        for (int k=0;k< Set_ListItem[i].DataGridColumns.Count;k++)
                        {
                            LinearLayout linear2 = new LinearLayout(context);
                            linear1.AddView(linear2);
                            _ViewTag._ListLinearLayout.Add(linear2);

                            linear2.SetMinimumHeight(Global_Variables.FunctionSet.GetAndroid_Height(Set_ListItem[i].MultiRowHeight));
                            linear2.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                            linear2.Focusable = false;
                            // Sub-row containers take the group width from SumWidth when it was
                            // supplied, otherwise from the group's Data_ColumnWidth.
                            if (_SumWidth != null)
                            {
                                linear2.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_SumWidth[i]);
                            }
                            else
                            {
                                linear2.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(Set_ListItem[i].Data_ColumnWidth);
                            }
                            
                            linear2.Orientation = global::Android.Widget.Orientation.Horizontal;
                            // Sums SingleRow_Width of the cells in this sub-row, for example 40
                            // plus 60 gives 100.
                            int row_Width = 0;

                            for (int j=0;j < Set_ListItem[i].DataGridColumns[k].Count; j++)
                            {
                                DataGrid_MultiLineRow DataRowHeader = Set_ListItem[i].DataGridColumns[k][j];
                                row_Width += DataRowHeader.SingleRow_Width;


                                // A cell bound to "CheckBox" becomes the row's selection box; if
                                // several cells use it, only the last one created is kept in the
                                // ViewTag and rebound later.
                                if (DataRowHeader.SingleRow_BindColumn == "CheckBox")
                                {
                                    Selected = new CheckBox(context);
                                    linear2.AddView(Selected);

                                    Selected.TextSize = Text_Size;
                                    Selected.SetTextColor(Text_Color);
                                    Selected.Gravity = DataRowHeader.SingleRow_GravityFlags;
                                    Selected.Text = "";
                                    Selected.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(Set_ListItem[i].Data_ColumnWidth);
                                    // Initial position only; recycling changes the row, so
                                    // ReDefine_DataLayout writes the Tag again on each draw.
                                    Selected.Tag = position;
                                    Selected.Focusable = false;
                                    Selected.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                                    Selected.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                                    Selected.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);


                                    linear2.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                                }
                                else if (DataRowHeader.SingleRow_BindColumn == "Image_Select")
                                {
                                    // The image sits inside its own container sized to the group's
                                    // Data_ColumnWidth in both directions, so the picture area is
                                    // square, and the margins keep it off the cell border. As with
                                    // the check box, only the last image cell is kept in the
                                    // ViewTag.
                                    LinearLayout linear3 = new LinearLayout(context);
                                    Image_Selected = new ImageView(context);
                                    linear3.AddView(Image_Selected);
                                    linear2.AddView(linear3);

                                    ((ViewGroup.MarginLayoutParams)Image_Selected.LayoutParameters).SetMargins(3, 8, 5, 8);
                                    linear3.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(Set_ListItem[i].Data_ColumnWidth);
                                    linear3.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(Set_ListItem[i].Data_ColumnWidth);

                                    Image_Selected.Tag = position;
                                    Image_Selected.Focusable = false;
                                    Image_Selected.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                    Image_Selected.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                                    
                                    linear2.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                                    
                                    
                                    // Together with the later last-sub-row check, this gives the
                                    // bottom-border drawable to every cell of the group's last
                                    // sub-row and the top-border drawable to all other cells.
                                    if (j == 0)
                                    {
                                        linear3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                    }
                                    else if (j != Set_ListItem[i].DataGridColumns[k].Count - 1 || k != Set_ListItem[i].DataGridColumns.Count - 1)
                                    {
                                        linear3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                    }
                                    else
                                    {
                                        linear3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }

                                    // Overrides the choice above for the last sub-row, so a cell
                                    // in the last sub-row gets the bottom-border drawable even
                                    // when it is the first cell.
                                    if (k == Set_ListItem[i].DataGridColumns.Count - 1)
                                    {
                                        linear3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }
                                }
                                else//目前只有用到Label 在Parse資料時 用SingleRow_BindColumn 判別 如果是Label 就不要Parse資料
                                {
                                    // Every other binding becomes a label; its real text is
                                    // written later in ReDefine_DataLayout.
                                    TextView Label1 = new TextView(context);
                                    linear2.AddView(Label1);
                                    Label1.Focusable = false;
                                    Label1.TextSize = Text_Size;
                                    Label1.SetTextColor(Text_Color);
                                    Label1.Gravity = DataRowHeader.SingleRow_GravityFlags;
                                    Label1.Text = "";
                                    Label1.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(DataRowHeader.SingleRow_Width); ;
                                    Label1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(Set_ListItem[i].MultiRowHeight);
                                    Label1.SetMinHeight(Global_Variables.FunctionSet.GetAndroid_Height(Set_ListItem[i].MultiRowHeight));
                                    Label1.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                                    // The "No." label shows the 1-based row number and is kept
                                    // apart from _ListText, so the data loop never tries to look
                                    // up a column for it.
                                    if (DataRowHeader.SingleRow_BindColumn == "No.") //對應數字 - 需要自動顯示
                                    {
                                        Label1.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                                        Label1.Tag = (DataRowHeader.SingleRow_BindColumn);
                                        Label_RowNo = Label1;
                                    }
                                    else
                                    {
                                        // Packs the binding as column, type and decimal count
                                        // separated by dashes; ReDefine_DataLayout splits this Tag
                                        // back apart, for example "Qty-DOUBLE-2".
                                        Label1.Tag = (DataRowHeader.SingleRow_BindColumn + "-" + DataRowHeader.SingleRow_DataType + "-" + DataRowHeader.SingleRow_Decimal_Num.ToString());
                                        _ViewTag._ListText.Add(Label1);
                                    }
                                    
                                    // Same border rule as for image cells: bottom drawable for the
                                    // last sub-row, top drawable elsewhere.
                                    if (j == 0)
                                    {
                                        Label1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                    }
                                    else if (j != Set_ListItem[i].DataGridColumns[k].Count - 1 || k != Set_ListItem[i].DataGridColumns.Count - 1)
                                    {
                                        Label1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                    }
                                    else
                                    {
                                        Label1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }

                                    // The last cell of a sub-row stretches to fill whatever width
                                    // remains in the sub-row.
                                    if (j == Set_ListItem[i].DataGridColumns[k].Count - 1){
                                        Label1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                                    }


                                    if (k == Set_ListItem[i].DataGridColumns.Count - 1){
                                        linear2.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                                        Label1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }
                                }
                            }
                            // With sub-rows summing to 100 and 80, max_width ends at 100 and the
                            // group container is sized from that value.
                            if (row_Width > max_width)
                            {
                                max_width = row_Width;
                            }
                            // A group with a single sub-row lets that sub-row fill the full row
                            // height.
                            if (Set_ListItem[i].DataGridColumns.Count == 1)
                            {
                                linear2.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                            }
                        }
                        linear1.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(max_width);
                    }

                    // Only the last check box, image and row-number label created are remembered;
                    // the text labels are all in _ListText.
                    _ViewTag.CBox_Select = Selected;
                    _ViewTag.TextView_No = Label_RowNo;
                    _ViewTag.Image_Select = Image_Selected;

                    

                    ((User_LinearLayout)view).Obj_Tab = _ViewTag;//實際上是綁在 view 裡
                }

                // Runs only on first creation because the two locals are null for recycled views,
                // so each row-number label gets this handler exactly once. The handler takes its
                // position from the label text, which is rewritten on each redraw: text "5"
                // toggles item 4.
                if (Label_RowNo != null && Selected != null)
                {
                    Label_RowNo.Click += delegate (object s, EventArgs e)
                    {
                        try
                        {
                            int num = Convert.ToInt32(((TextView)s).Text) - 1;
                            this[num].IsSelect = !this[num].IsSelect;
                            if (_Selected_Event != null)
                            {
                                _Selected_Event(this[num], null);
                            }
                            // Redraws the list so the check box shows the flipped IsSelect, since
                            // the handler changes the data rather than the box.
                            NotifyDataSetChanged();
                        }
                        catch
                        {
                        }
                    };
                }
                #endregion
                #region 重繪定義區

                #region 重繪定義區  Layout CleanUp
                try
                {
                    // Clears any colour left from the row this view showed before recycling, then
                    // applies highlights; the normal list is checked last, so a position in both
                    // lists shows Highlight_Color.
                    view.Background = null;
                    if (Highlight_NoCheckList.Contains(position))
                    {
                        view.SetBackgroundColor(Highlight_NoCheckColor);
                    }
                    if (Highlight_List.Contains(position))
                    {
                        view.SetBackgroundColor(Highlight_Color);
                    }
                }
                catch { }
                #endregion
                #region  重繪 DataBind Control

                // Refills the cached controls from the item at this position, for both new and
                // recycled views.
                ReDefine_DataLayout(ref view, ref Row, position); //重繪


                #endregion  重繪 DataBind Control

                #endregion
                // Compares with the last row index of Grid_DataTable, not with Count, so the event
                // fires each time that position is drawn, including redraws after scrolling back.
                if (position == _Grid_DataTable.Rows.Count - 1)
                {
                    if (_DataAdd_Event != null)
                    {
                        _DataAdd_Event(null, null);
                    }
                }
            }
            catch { }
            return view;
        }
        /// <summary>
        /// Looks up an instance event whose name equals EventProperty on the object's type and, if
        /// one exists, sets the field named "EventClick" on the declaring type to null; the field
        /// name used is fixed and does not follow EventProperty. Null objects, missing events or
        /// fields, and reflection errors all end quietly.
        /// </summary>
        void CleanUp_Event(Object c, String EventProperty)
        {
            if (c == null) return;
            try
            {
                EventInfo[] events = c.GetType().GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (events == null || events.Length < 1) return;
                for (int i = 0; i < events.Length; ++i)
                {
                    EventInfo e = events[i];
                    if (e.Name == EventProperty)
                    {
                        FieldInfo field = e.DeclaringType.GetField("EventClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (field == null) break;
                        field.SetValue(c, null);
                        break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// paint label text in every TextView_MultiLine ,paint ImageView...
        /// </summary>
        /// <param name="DataRow"></param>
        private void ReDefine_DataLayout(ref View LineRowLayout, ref DataRow DataRow, int position)
        {
            // Everything here depends on the view carrying a ViewTag in Obj_Tab; any exception
            // stops the refill and leaves the rest of the controls as they were.
            try
            {
                ViewTag _ViewTag = ((User_LinearLayout)LineRowLayout).Obj_Tab as ViewTag;

                if (_ViewTag.TextView_No != null)
                {
                    // Row numbers are 1-based, so position 0 shows "1"; the row-number click
                    // handler subtracts 1 to get back to the position.
                    _ViewTag.TextView_No.Text = (position + 1).ToString();
                }

                if (_ViewTag.CBox_Select != null)
                {
                    // The state comes from the item, not from the recycled box, so a reused view
                    // never shows the previous row's check.
                    _ViewTag.CBox_Select.Checked = ListItem[position].IsSelect;
                    _ViewTag.CBox_Select.Tag = position;

                    // Removing before adding keeps exactly one subscription, no matter how many
                    // times this view is recycled.
                    _ViewTag.CBox_Select.Click -= CheckBox_Click;
                    _ViewTag.CBox_Select.Click += CheckBox_Click;
                }
                if (_ViewTag.Image_Select != null)
                {
                    _ViewTag.Image_Select.Tag = position;

                    try
                    {
                        // When row 0 is drawn while a scroll has left the window at -1, the end is
                        // reset to 10; with start still at -1 this lets positions 0 to 10 load
                        // images again.
                        if (position == 0 && N_end_index == -1) N_end_index = 10;
                        // Outside the published range, including the whole time a scroll is in
                        // progress when both ends are -1, only the placeholder icon is shown so no
                        // image is loaded.
                        if (position >= N_start_index && position <= N_end_index)
                        {
                            // The bitmap dictionary is checked first; a key present with a null
                            // bitmap shows the placeholder icon.
                            if (Global_Variables.System_GoodsImage_List.ContainsKey(ListItem[position].SourceRow[this.Image_IDColumnName].ToString()))
                            {
                                if (Global_Variables.System_GoodsImage_List[ListItem[position].SourceRow[this.Image_IDColumnName].ToString()] == null)
                                {
                                    _ViewTag.Image_Select.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                                }
                                else
                                {
                                    _ViewTag.Image_Select.SetImageBitmap(Global_Variables.System_GoodsImage_List[ListItem[position].SourceRow[this.Image_IDColumnName].ToString()]);
                                }
                            }
                            else if (Global_Variables.System_GoodsImage_List_Path.ContainsKey(ListItem[position].SourceRow[this.Image_IDColumnName].ToString()))
                            {
                                // Falls back to the path dictionary: an empty path shows the
                                // placeholder, otherwise the file is loaded through Getimage on
                                // each draw.
                                if (Global_Variables.System_GoodsImage_List_Path[ListItem[position].SourceRow[this.Image_IDColumnName].ToString()] == "")
                                {
                                    _ViewTag.Image_Select.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                                }
                                else
                                {
                                    Bitmap image = Global_Variables.FunctionSet.Getimage(
                                        Global_Variables.System_GoodsImage_List_Path[ListItem[position].SourceRow[this.Image_IDColumnName].ToString()]);
                                    _ViewTag.Image_Select.SetImageBitmap(image);
                                }

                            }
                            else
                            {
                                _ViewTag.Image_Select.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                            }
                        }
                        else
                        {
                            _ViewTag.Image_Select.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                        }
                    }
                    catch
                    {
                        // Any failure, such as a missing Image_IDColumnName column or a null
                        // SourceRow, falls back to the placeholder icon.
                        _ViewTag.Image_Select.SetImageResource(Android.Resource.Drawable.IcMenuReportImage);
                    }
                }

                // Each data label's Tag carries its binding as column, type and decimal count; the
                // Tag is parsed again on every redraw.
                for (int k = 0; k < _ViewTag._ListText.Count; k++)//動態重新生成所有 DataBind Control
                {
                    String FormateValue = _ViewTag._ListText[k].Tag.ToString();
                    #region Paser TextView_Label: col - type - decimalnum
                    // Column and type are the first two dash-separated pieces of the Tag.
                    String col = FormateValue.Split('-')[0].ToString();
                    String type = FormateValue.Split('-')[1].ToString();
                    // Splitting into at most three pieces keeps a negative decimal count whole:
                    // "Qty-DOUBLE--1" gives column "Qty", type "DOUBLE" and decimal "-1".
                    String decimalnum = FormateValue.Split(new char[] { '-' }, 3)[2].ToString();
                    #endregion
                    // If the table has no such column, the label is left untouched.
                    if (DataRow.Table.Columns.Contains(col))
                    {
                        // Null and DBNull values clear the label and are skipped.
                        if (DataRow[col] == null) { _ViewTag._ListText[k].Text = ""; continue; }
                        if (DataRow[col] == System.DBNull.Value) { _ViewTag._ListText[k].Text = ""; continue; }
                        #region 判斷生出來的 label 中是否有特殊字, 如果有特殊字 填入 格式化資料, 沒特殊字, 解析 Row格式
                        // The type comparison ignores case by upper-casing it before matching the
                        // SType constants.
                        switch (type.ToUpper())
                        {
                            case SType.Text:
                                _ViewTag._ListText[k].Text = "";//無解析
                                break;
                            // Only true shows "V"; false or a value that cannot convert clears the
                            // label.
                            case SType.BOOL:
                                _ViewTag._ListText[k].Gravity = GravityFlags.Center;
                                // Defaults to false so a value that cannot be converted leaves the
                                // label empty; continue here moves to the next label, with the
                                // same effect as break.
                                Boolean boolvalue = false;
                                try { boolvalue = Convert.ToBoolean(DataRow[col]); }
                                catch { }
                                if (!boolvalue) { _ViewTag._ListText[k].Text = ""; continue; }
                                _ViewTag._ListText[k].Text = "V";
                                break;
                            case SType.DateOnly:
                                try { _ViewTag._ListText[k].Text = Convert.ToDateTime(DataRow[col]).ToString("yyyy/MM/dd"); }
                                catch { _ViewTag._ListText[k].Text = DataRow[col].ToString(); }
                                break;
                            case SType.TimeOnly:
                                try { _ViewTag._ListText[k].Text = Convert.ToDateTime(DataRow[col]).ToString("HH:mm:ss"); }
                                catch {
                                    _ViewTag._ListText[k].Text = DataRow[col].ToString();
                                }
                                break;
                            case SType.Date:
                                try { _ViewTag._ListText[k].Text = Convert.ToDateTime(DataRow[col]).ToString("yyyy/MM/dd HH:mm:ss"); }
                                catch
                                {
                                    _ViewTag._ListText[k].Text = DataRow[col].ToString();
                                }
                                break;
                            case SType.EncodeString:
                                try
                                {
                                    _ViewTag._ListText[k].Text = Global_Variables.FunctionSet.DecmailToString(DataRow[col].ToString());
                                }
                                catch { _ViewTag._ListText[k].Text = ""; }
                                break;
                            case SType.Double:
                                try
                                {
                                    double doublevalue = Convert.ToDouble(DataRow[col]);

                                    // A value of exactly 9.0 shows a fixed text instead of the
                                    // number, before any decimal handling.
                                    if (doublevalue == 9.0)
                                    {
                                        _ViewTag._ListText[k].Text = "無限大";
                                    }
                                    else if (Convert.ToInt32(decimalnum) > -1)//注意這裡的表頭Tag名稱依可call storeprocedure 而push的不同 可能沒有decimal_num-propertye
                                    {
                                        // With decimal "2", 3.14159 is rounded to 3.14 and that
                                        // string is then passed to Double_Round with 2; a decimal
                                        // part that is not a number throws and the catch empties
                                        // the label.
                                        doublevalue = Math.Round((double)doublevalue, Convert.ToInt32(decimalnum));
                                        _ViewTag._ListText[k].Text = Global_Variables.FunctionSet.Double_Round(doublevalue.ToString(),Convert.ToInt32(decimalnum));
                                    }
                                    else//Max 4 (我們通常計量是3 海運因為體積 Max不超過9999)
                                    {
                                        // A negative decimal count, such as -1, uses 4 places.
                                        _ViewTag._ListText[k].Text = Global_Variables.FunctionSet.Double_Round(doublevalue.ToString(), 4);
                                    }
                                }
                                catch { _ViewTag._ListText[k].Text = ""; }
                                break;
                            default:
                                try
                                {
                                    _ViewTag._ListText[k].Text = DataRow[col].ToString().Trim();
                                }
                                catch
                                {
                                    _ViewTag._ListText[k].Text = "";
                                }
                                break;
                        }
                        #endregion

                    }
                }
            }
            catch { }
        }

        #region 實現綁定Event For 讀取AndroidLayout
        /// <summary>
        /// While the list moves, the image window is closed by setting both ends to -1, so rows
        /// drawn during a scroll get only placeholders. The raw range is kept for later: first 20,
        /// count 8 and total 100 give 20 to 28.
        /// </summary>
        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            N_start_index = -1;
            N_end_index = -1;
            _start_index = firstVisibleItem;
            _end_index = firstVisibleItem + visibleItemCount;


            // Clamps the end to the last item: first 20, count 8 and total 25 give 28, which
            // becomes 24.
            if (_end_index >= totalItemCount)
            {
                _end_index = totalItemCount - 1;
            }
        }
        /// <summary>
        /// Only the idle state matters; other scroll states leave the window closed.
        /// </summary>
        public void OnScrollStateChanged(AbsListView view, [Android.Runtime.GeneratedEnum] ScrollState scrollState)
        {
            if (scrollState == ScrollState.Idle)
            {
                // Publishes the last recorded visible range and redraws the list, so visible rows
                // now pass the range check and load their images.
                N_end_index = _end_index;
                N_start_index = _start_index;
                this.NotifyDataSetChanged();
            }

        }
        #endregion
    }
}
