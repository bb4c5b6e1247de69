/*
 * A horizontally scrolling Android grid whose columns can stack several header lines, each line
 * holding one or more fields side by side. A settings string is parsed into
 * DataGrid_MultiLineColumn groups. DrawGridStruct turns those groups into a header bar, an
 * optional bottom sum bar and a width for each column, and DataGrid_Column wraps each SourceData
 * row in a DataGridViewType and hands the list and those widths to a new
 * DataGridView_MultiLine_ItemAdapter. The structure has to be drawn before rows are bound, because
 * the adapter takes ColumnWidth from the last draw and a redraw detaches the current adapter.
 * Adapter events come back to this control: a selection change recounts selected rows in the sum
 * bar, a data-add request starts a background page query whose rows are appended on the UI thread,
 * and long-pressing a header opens a dialog that rewrites the settings string and binds the grid
 * again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Database;
using Android.Graphics;

namespace FentaRix
{
    /// <summary>
    /// DataGridView 多行
    /// </summary>
    public class DataGridView_MultiLine : Android.Widget.HorizontalScrollView
    {

        /// <summary>
        /// Context used to create every child view and to get the input method service; it is also
        /// cast to Activity to inflate the settings layout and to marshal paging results back to
        /// the UI thread, so it has to be an Activity for those paths to work.
        /// </summary>
        private Context mContext;
        /// <summary>
        /// When true, SetDataGroidColumn sets the width of any field whose bind name contains
        /// Price, Amount, Total, UP, Cost or Cash to 0. The parser keeps only fields with a
        /// positive width, so those fields are dropped. The flag has to be set before the settings
        /// string is parsed to have any effect.
        /// </summary>
        public bool IsNotShowPrice = false;//是否秘密价格相关列


        /// <summary>
        /// Raised at the end of _Adapter_Selected_Event with the adapter's own sender and
        /// arguments, after the sum bar's selected count has been updated.
        /// </summary>
        public event EventHandler CheckBox_Select_Event;
        /// <summary>
        /// Raised with a null sender and null arguments after the confirm button of the column
        /// settings dialog has reparsed the new settings string and rebound the rows.
        /// </summary>
        public event EventHandler ChangedColumnList_Event;
        /// <summary>
        /// Raised with null arguments when the reset button of the settings dialog is pressed. The
        /// grid itself changes nothing here, so restoring a layout is left entirely to the handler.
        /// </summary>
        public event EventHandler ReductionColumnList_Event;
        /// <summary>
        /// Forwarded to the list view's ItemClick each time DataGrid_Column or DrawGridStruct runs.
        /// The handler is removed and then added again, so repeated rebuilds do not attach it
        /// twice. Subscriptions made after the last rebuild are not attached until the next one.
        /// </summary>
        public event EventHandler<AdapterView.ItemClickEventArgs> DataListView_ItemClick;
        /// <summary>
        /// Forwarded to the list view's ItemLongClick in the same remove-then-add way as the click
        /// handler, and only while at least one subscriber exists at rebuild time.
        /// </summary>
        public event EventHandler<AdapterView.ItemLongClickEventArgs> DataListView_ItemLongClick;
        /// <summary>
        /// 开启亮显
        /// </summary>
        public System.Collections.Generic.List<int> Highlight_List = new System.Collections.Generic.List<int>();
        /// <summary>
        /// 哪些行有颜色显示
        /// </summary>
        public System.Collections.Generic.List<int> Highlight_NoCheckList = new System.Collections.Generic.List<int>();
        /// <summary>
        /// 选择背景颜色
        /// </summary>
        public Color Highlight_Color = new Color(150, 250, 150);
        /// <summary>
        /// 选择未全部取消
        /// </summary>
        public Color Highlight_NoCheckColor = new Color(255, 100, 100);

        #region DataGrid Column Tempalte
        /// <summary>
        /// DataGrid报表。行号（选择控件）
        /// </summary>
        public bool IsShow_RowSN = false;
        /// <summary>
        /// 表格是否有总计
        /// </summary>
        public bool IsShow_SumRow = false;
        /// <summary>
        /// 是否显示图片
        /// </summary>
        public bool IsShow_Image = false;

        /// <summary>
        /// 行号格式
        /// </summary>
        public DataGrid_MultiLineColumn RowSN_Format;
        /// <summary>
        /// 图片格式
        /// </summary>
        public DataGrid_MultiLineColumn Image_Format;

        /// <summary>
        /// （选择控件）是否为全选
        /// </summary>
        public bool Def_SelectValue = false;
        /// <summary>
        /// DataGrid报表增加选择控件
        /// </summary>
        bool IsShow_Check = false;
        /// <summary>
        /// DataGrid报表。文本选择控件
        /// </summary>
        public DataGrid_MultiLineColumn RowSelect_Format;
        /// <summary>
        /// DataGrid报表增加文本选择控件
        /// </summary>
        bool IsShow_RowCheck = false;
        /// <summary>
        /// 2013-09-13 Add CheckBox Text Select
        /// </summary>
        public DataGrid_MultiLineColumn RowCheck_Format;

        /// <summary>
        /// 资料来源表
        /// </summary>
        public System.Data.DataTable SourceData;
        /// <summary>
        /// 数据ListView控件
        /// </summary>
        public User_ListView DataGrid_ListView;
        /// <summary>
        /// Passed to the User_ListView constructor. The list view is created only once, by
        /// whichever of DataGrid_Column or DrawGridStruct runs first, so this must be set before
        /// the first build to have any effect.
        /// </summary>
        public ScrollView ParentScroll = null;

        #endregion

        #region 分页功能

        /// <summary>
        /// Backing flag for IsPaging. _Adapter_DataAdd_Event returns at once while it is false, so
        /// no page query is ever started.
        /// </summary>
        bool _IsPaging = false;
        /// <summary>
        /// 是否分页
        /// </summary>
        public bool IsPaging
        {
            get
            {
                return _IsPaging;
            }
            set
            {
                _IsPaging = value;
            }
        }

        /// <summary>
        /// When empty, the server paging query wraps Paging_SelectSql as a subquery; when set, the
        /// query reads this table directly instead.
        /// </summary>
        string _Paging_Temporary_TableName = "";
        /// <summary>
        /// 临时表名
        /// </summary>
        public string Paging_Temporary_TableName
        {
            get
            {
                return _Paging_Temporary_TableName;
            }
            set
            {
                _Paging_Temporary_TableName = value;
            }
        }

        /// <summary>
        /// Column used as the paging key on the server path: the next page is the rows whose value
        /// in this column is greater than the value in the last loaded row. An empty name stops
        /// paging in _Adapter_DataAdd_Event.
        /// </summary>
        string _Paging_AutoID_Name = "";
        /// <summary>
        /// ID字段名
        /// </summary>
        public string Paging_AutoID_Name
        {
            get
            {
                return _Paging_AutoID_Name;
            }
            set
            {
                _Paging_AutoID_Name = value;
            }
        }

        /// <summary>
        /// On the local SQLite path this is the LIMIT offset, and it advances by
        /// Paging_SelectRowNum after each fetch. Both paths stop paging once it reaches
        /// Paging_DataCount.
        /// </summary>
        int _Paging_ID_Value = 0;
        /// <summary>
        /// 当前ID值
        /// </summary>
        public int Paging_ID_Value
        {
            get
            {
                return _Paging_ID_Value;
            }
            set
            {
                _Paging_ID_Value = value;
            }
        }

        /// <summary>
        /// Page size, used as the LIMIT count on the SQLite path and as TOP n on the server path.
        /// For example, with 50 the offset moves 0, 50, 100 on successive local fetches.
        /// </summary>
        int _Paging_SelectRowNum = 0;
        /// <summary>
        /// 每页资料行
        /// </summary>
        public int Paging_SelectRowNum
        {
            get
            {
                return _Paging_SelectRowNum;
            }
            set
            {
                _Paging_SelectRowNum = value;
            }
        }

        /// <summary>
        /// Total row count of the query. Paging stops once Paging_ID_Value or the number of rows in
        /// SourceData reaches this number.
        /// </summary>
        int _Paging_DataCount = 0;
        /// <summary>
        /// 总共数据量
        /// </summary>
        public int Paging_DataCount
        {
            get
            {
                return _Paging_DataCount;
            }
            set
            {
                _Paging_DataCount = value;
            }
        }

        /// <summary>
        /// Base query that each page request wraps as a subquery. An empty string stops paging
        /// before any dialog is shown.
        /// </summary>
        string _Paging_SelectSql = "";
        /// <summary>
        /// 查询SQL
        /// </summary>
        public string Paging_SelectSql
        {
            get
            {
                return _Paging_SelectSql;
            }
            set
            {
                _Paging_SelectSql = value;
            }
        }
        #endregion

        /// <summary>
        /// 是否可以动态改变列表
        /// </summary>
        public bool IsChangeColumn = true;
        /// <summary>
        /// 列设定时显示还原按钮
        /// </summary>
        public bool ChangeColumn_ReductionButton = true;

        public bool IsShow_Price = true;
        /// <summary>
        /// 分页等待时间
        /// </summary>
        public int Select_WaitTime = 30;

        /// <summary>
        /// Set DataGroidColumn Seting String
        /// </summary>
        public string Def_Set_String = "";
        /// <summary>
        /// 行号序列栏位宽度
        /// </summary>
        public int SNColumn_Width = 65;
        /// <summary>
        /// 总容器高度
        /// </summary>
        public int SumRow_Height = 65;
        /// <summary>
        /// 表头预设高度
        /// </summary>
        public int Def_Title_Height = -1;
        /// <summary>
        /// 表头高度
        /// </summary>
        public int Title_Height = 35;

        /// <summary>
        /// 单位字体颜色
        /// </summary>
        public Color Title_TextColor = new Color(140, 10, 130);

        /// <summary>
        /// 单位栏字体
        /// </summary>
        public int Title_TextSize = 15;

        /// <summary>
        /// 单位栏字体位置
        /// </summary>
        public Android.Views.GravityFlags Title_GravityFlags = Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.CenterVertical;

        /// <summary>
        /// 资料行高
        /// </summary>
        public int DataRow_Height = 40;
        /// <summary>
        /// 组别字段数量
        /// </summary>
        int GroupFieldCount = 1;
        /// <summary>
        /// 数据行字体颜色
        /// </summary>
        public Color DataRow_TextColor = new Color(70, 70, 70);

        /// <summary>
        /// 数据行字体
        /// </summary>
        public int DataRow_TextSize = 16;
        /// <summary>
        /// 数据行字体位置
        /// </summary>
        public Android.Views.GravityFlags DataRow_GravityFlags = Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.CenterVertical;

        /// <summary>
        /// 栏位设置
        /// </summary>
        public System.Collections.Generic.List<DataGrid_MultiLineColumn> DataGroidColumnList = new System.Collections.Generic.List<DataGrid_MultiLineColumn>();

        /// <summary>
        /// 表头抬头控件列表
        /// </summary>
        public System.Collections.Generic.List<TextView> Title_TextView_List = new System.Collections.Generic.List<TextView>();
        /// <summary>
        /// 统计行栏位控件列表
        /// </summary>
        public System.Collections.Generic.List<TextView> RowSum_TextView_List = new System.Collections.Generic.List<TextView>();

        /// <summary>
        /// Frame that stacks the header bar, the list view and the sum bar on top of each other. It
        /// is created lazily by whichever of DataGrid_Column or DrawGridStruct runs first, and both
        /// reuse it afterwards.
        /// </summary>
        FrameLayout DataGridLayout;
        /// <summary>
        /// 每一列的宽度
        /// </summary>
        int[] ColumnWidth;

        /// <summary>
        /// Header bar. It is created once and then emptied and refilled on every DrawGridStruct, so
        /// its title TextViews are recreated each time.
        /// </summary>
        LinearLayout TitleTableLayout;
        /// <summary>
        /// Sum bar. It is removed, disposed and rebuilt from scratch on every DrawGridStruct, and
        /// it is created only while IsShow_SumRow is true.
        /// </summary>
        LinearLayout SumTableLayout;
        /// <summary>
        /// 是否等待
        /// </summary>
        bool IsWaiting = true;
        /// <summary>
        /// A new dialog is created for each page request. The cancel path and the UI-thread
        /// callback of the paging thread both dismiss it.
        /// </summary>
        User_ProgressBarDialog Paging_ProgressDialog;


        /// <summary>
        /// DataGridView 多行构造
        /// </summary>
        public DataGridView_MultiLine(Context context) : base(context)
        {
            // The context is stored first because every later view creation and service lookup
            // depends on it.
            mContext = context;
            // Resets every paging setting so that a new grid starts with paging off until
            // Set_SourceDataTable turns it on.
            try
            {
                Paging_DataCount = 0;
                Paging_SelectSql = "";
                Paging_SelectRowNum = 0;
                Paging_ID_Value = 0;
                Paging_Temporary_TableName = "";
                Paging_AutoID_Name = "";
                IsPaging = false;
            }
            catch
            {
            }
        }

        #region DataGroid Filed Editor Handle

        /// <summary>
        /// 设定栏位字符串
        /// </summary>
        public void SetDataGroidColumn(string Set_String)
        {
            try
            {
                // Kept so that the settings dialog can reparse exactly this string into editable
                // rows.
                Def_Set_String = Set_String;

                // This list may be the same instance DrawGridStruct inserted special columns into,
                // so clearing it also removes those columns.
                DataGroidColumnList.Clear();

                // DrawGridStruct inserts a special column only while its IsRowShow is false.
                // Resetting the four flags makes them be inserted again in front of the newly
                // parsed columns. Each reset has its own try, so a format object that was never
                // assigned is simply passed over.
                try
                {
                    RowSN_Format.IsRowShow = false;
                }
                catch
                {
                }

                try
                {
                    RowSelect_Format.IsRowShow = false;
                }
                catch
                {
                }
                try
                {
                    RowCheck_Format.IsRowShow = false;
                }
                catch
                {
                }
                try
                {
                    Image_Format.IsRowShow = false;
                }
                catch
                {
                }

                // Each non-blank group becomes one DataGrid_MultiLineColumn. GroupFieldCount ends
                // as the largest number of header lines found in any group.
                string[] Group_Line_Array = Set_String.Split('|');
                GroupFieldCount = 1;
                for (int i = 0; i < Group_Line_Array.Length; i++)
                {
                    // Blank groups, such as the one after a trailing '|', are skipped instead of
                    // producing an empty column.
                    if (Group_Line_Array[i].ToString().Trim() == "")
                    {
                        continue;
                    }

                    DataGrid_MultiLineColumn _Column = new DataGrid_MultiLineColumn();
                    // Every header line of a parsed column starts at the current Title_Height. The
                    // single-line rule further down may raise this value.
                    _Column.MultiRowHeight = Title_Height;
                    int FiledWidthTotal = 0;
                    System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>> FiledList_Total = new System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>>();
                    // Parsed columns get an empty name. Only the special columns set
                    // Grid_ColumnName, and the image column's name is what DataGrid_Column checks
                    // before passing it to the adapter.
                    _Column.Grid_ColumnName = "";

                    string[] Column_Line_Array = Group_Line_Array[i].Split('&');

                    for (int li = 0; li < Column_Line_Array.Length; li++)
                    {
                        if (Column_Line_Array[li].ToString().Trim() == "")
                        {
                            continue;
                        }
                        System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row = new System.Collections.Generic.List<DataGrid_MultiLineRow>();
                        // Fields on one line are placed side by side, and their widths are summed
                        // when DrawGridStruct measures the line.
                        string[] FiledLine_Array = Column_Line_Array[li].Split(',');
                        int Total_Width = 0;
                        // Declared once per line, not per field. A field with fewer than six
                        // attributes throws before SumData_Type is reassigned, so it carries the
                        // sum type of the previous field on the same line.
                        int SumData_Type = 0;
                        for (int j = 0; j < FiledLine_Array.Length; j++)
                        {
                            if (FiledLine_Array[j].ToString().Trim() == "")
                            {
                                continue;
                            }
                            // Each attribute is read in its own try, so missing trailing
                            // attributes keep their defaults: empty name, title and type, width 0,
                            // decimals -1, changeable, not row-shown, centered.
                            string[] FiledLine_Item_Array = FiledLine_Array[j].Split('/');
                            string FiledName = "";
                            int FiledWidth = 0;
                            string Title_Text = "";
                            string DataType = "";
                            bool CanChangeColumn = true;
                            bool RowIsShow = false;
                            int Decimal_Num = -1;
                            Android.Views.GravityFlags GravityFlag = Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.CenterVertical;

                            try { FiledName = FiledLine_Item_Array[0].ToString(); }
                            catch { }
                            try { Title_Text = FiledLine_Item_Array[1].ToString(); }
                            catch { }
                            // A width that is missing or not an integer stays 0, which removes the
                            // field at the keep test below.
                            try { FiledWidth = System.Convert.ToInt32(FiledLine_Item_Array[2].ToString()); }
                            catch { }
                            //隐藏价格相关列
                            if (IsNotShowPrice == true)
                            {
                                // Matching uses Contains and is case-sensitive, so any bind name
                                // that merely includes one of these substrings is hidden too.
                                if (FiledName.Contains("Price") == true || FiledName.Contains("Amount") == true || FiledName.Contains("Total") == true || FiledName.Contains("UP") == true || FiledName.Contains("Cost") == true || FiledName.Contains("Cash") == true)
                                {
                                    FiledWidth = 0;
                                }
                            }
                            try { DataType = FiledLine_Item_Array[3].ToString(); }
                            catch { }
                            try { Decimal_Num = System.Convert.ToInt32(FiledLine_Item_Array[4].ToString()); }
                            catch { }
                            try
                            {
                                // Change flag "0" marks a field as fixed. Fixed fields are dropped
                                // here and are also left out of the settings dialog. Flag "2"
                                // keeps the field changeable and sets sum type 1; any other value,
                                // such as "1", gives sum type 0.
                                CanChangeColumn = FiledLine_Item_Array[5].ToString() == "0" ? false : true;
                                SumData_Type = FiledLine_Item_Array[5].ToString() == "2" ? 1 : 0;
                            }
                            catch { }
                            try
                            {
                                // Only the exact text "1" turns on the row-show flag; anything
                                // else leaves it false.
                                if (FiledLine_Item_Array[6].ToString() == "1")
                                {
                                    RowIsShow = true;
                                }
                            }
                            catch { }
                            try
                            {
                                // Alignment "1" keeps only CenterVertical, so the text sits at the
                                // default horizontal start. Alignment "2" aligns right, and any
                                // other value keeps the centered default.
                                if (FiledLine_Item_Array[7].ToString() == "1")
                                {
                                    GravityFlag = Android.Views.GravityFlags.CenterVertical;
                                }
                                if (FiledLine_Item_Array[7].ToString() == "2")
                                {
                                    GravityFlag = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical;
                                }
                            }
                            catch { }
                            // A field is kept only when it is changeable and has a positive width.
                            // A line or group left with no fields is dropped below.
                            if (CanChangeColumn && FiledWidth > 0)
                            {
                                DataGrid_MultiLineRow ColumnLine = new DataGrid_MultiLineRow(FiledName, FiledWidth, Title_Text, DataType, Decimal_Num, CanChangeColumn, RowIsShow, GravityFlag, SumData_Type);
                                FiledList_Row.Add(ColumnLine);
                                Total_Width += FiledWidth;
                                if (Total_Width > FiledWidthTotal)
                                {
                                    Total_Width = FiledWidthTotal;
                                }
                            }
                        }
                        // Lines with no surviving field are discarded, so they don't add an empty
                        // stacked line to the column.
                        if (FiledList_Row.Count > 0)
                        {
                            FiledList_Total.Add(FiledList_Row);
                        }
                    }
                    // A group whose lines were all dropped produces no column at all.
                    // GroupFieldCount only grows from columns that are kept.
                    if (FiledList_Total.Count > 0)
                    {
                        _Column.DataGridColumns = FiledList_Total;
                        // This width is not final: DrawGridStruct overwrites Data_ColumnWidth with
                        // the widest line's summed field widths. The header, the sum bar and the
                        // adapter all use that measured value.
                        _Column.Data_ColumnWidth = FiledWidthTotal;
                        DataGroidColumnList.Add(_Column);
                        if (GroupFieldCount < FiledList_Total.Count)
                        {
                            GroupFieldCount = FiledList_Total.Count;
                        }
                    }

                }
                // The first parse records the caller's header height. The settings dialog restores
                // it before reparsing, so the rise to 60 below does not carry over to a layout
                // that has stacked lines.
                if (Def_Title_Height == -1)
                {
                    Def_Title_Height = Title_Height;
                }
                // When no column has more than one line, the header height is raised to at least
                // 60. For example, a Title_Height of 35 becomes 60 and every column's line height
                // is set to 60. With no parsed columns the loop body never runs and Title_Height
                // is left as it is.
                if (GroupFieldCount == 1)
                {
                    if (Title_Height < 60)
                    {
                        for (int j = 0; j < DataGroidColumnList.Count; j++)
                        {
                            Title_Height = 60;
                            DataGroidColumnList[j].SetMultiRowHeight(60);
                        }
                    }
                }
                // The list overload stores the parsed list and draws the header and sum structure.
                // It does not bind rows, so callers follow it with Set_SourceDataTable or
                // DataGrid_Column.
                SetDataGroidColumn(DataGroidColumnList);
            }
            catch
            {
                // Only failures outside the per-attribute try blocks reach this message. A
                // malformed attribute silently falls back to its default instead.
                Global_Variables.FunctionSet.MessgeError(mContext, null, "栏位设置失败!\n请重新设置！", "", "", true);
            }
        }

        /// <summary>
        /// 增加一行资料
        /// </summary>
        public void Add_SourceDataTable_Row(System.Data.DataTable SourceTable, DataRow Add_Row, bool IsRefresh_ListView, int InsertIndex = -1)
        {
            // Requires an adapter from an earlier DataGrid_Column. If there is none, the cast
            // gives null, the call throws, and the exception is swallowed with no row added.
            try
            {
                // The new table replaces SourceData, so later sum recalculation and server paging
                // read from it.
                SourceData = SourceTable;
                DataGridViewType GridRow = new DataGridViewType();
                GridRow.SourceRow = Add_Row;
                // Index is the row's position in the table, or -1 if the row is not in it. When
                // InsertIndex places the item at another list position, the item's list position
                // and its Index differ.
                int Index = SourceTable.Rows.IndexOf(Add_Row);
                GridRow.Index = Index;
                GridRow.IsSelect = false;
                // -1 appends at the end. Any other value inserts at that list position, and a
                // value beyond the list's count throws and is swallowed.
                if (InsertIndex == -1)
                {
                    (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.Add(GridRow);
                }
                else
                {
                    (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.Insert(InsertIndex, GridRow);
                }
                (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Grid_DataTable = SourceTable;
                // Passing false lets a caller add many rows and refresh once. The sum bar is not
                // recomputed here, so ReSet_SumData has to be called to update totals.
                if (IsRefresh_ListView == true)
                {
                    (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 设定第一列的Check 属性
        /// </summary>
        public void SetRowCheck_Format(bool isShow, int _Width, string Title1, string Title2, string Bind1, string Bind2, int RowHeigth = 30)
        {
            // RowCheck_Format must already be assigned. If it is null, the first property set
            // throws and the whole call is swallowed. The column is only inserted at the next
            // DrawGridStruct, which also overwrites the row height given here.
            try
            {
                IsShow_RowCheck = isShow;
                RowCheck_Format.Data_ColumnWidth = _Width;
                RowCheck_Format.MultiRowHeight = RowHeigth;
                // This name is not bound to data. The bind columns for the two stacked lines come
                // from Bind1 and Bind2.
                RowCheck_Format.Grid_ColumnName = "Select_RowCheck";

                System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>> FiledList_Total = new System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>>();
                System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row = new System.Collections.Generic.List<DataGrid_MultiLineRow>();

                // First stacked line: bound to Bind1, shown in red, typed as an integer, and
                // marked as a sum field, so the sum bar totals that column.
                DataGrid_MultiLineRow ColumnLine = new DataGrid_MultiLineRow();
                ColumnLine.SingleRow_BindColumn = Bind1;
                ColumnLine.SingleRow_IsSumData = true;
                ColumnLine.SingleRow_Title_Text = Title1;
                ColumnLine.SingleRow_Width = _Width;
                ColumnLine.SingleRow_IsShow = true;
                ColumnLine.SingleRow_DataType = "ToInt32";
                ColumnLine.SingleRow_Decimal_Num = 4;
                ColumnLine.SingleRow_GravityFlags = Android.Views.GravityFlags.Center;
                ColumnLine.SingleRow_TextColor = Color.Red;
                FiledList_Row.Add(ColumnLine);

                System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row2 = new System.Collections.Generic.List<DataGrid_MultiLineRow>();

                // Second stacked line under the first, bound to Bind2 with the standard label
                // color, so each row shows two values in one cell.
                DataGrid_MultiLineRow ColumnLine2 = new DataGrid_MultiLineRow();
                ColumnLine2.SingleRow_BindColumn = Bind2;
                ColumnLine2.SingleRow_IsSumData = true;
                ColumnLine2.SingleRow_Title_Text = Title2;
                ColumnLine2.SingleRow_Width = _Width;
                ColumnLine2.SingleRow_IsShow = true;
                ColumnLine2.SingleRow_DataType = "ToInt32";
                ColumnLine2.SingleRow_Decimal_Num = 4;
                ColumnLine2.SingleRow_GravityFlags = Android.Views.GravityFlags.Center;
                ColumnLine2.SingleRow_TextColor = Global_Variables.CommonVariable.LabTextColor;
                FiledList_Row2.Add(ColumnLine2);

                // Two inner lists mean two stacked lines, which DrawGridStruct draws as two header
                // rows inside this single column.
                FiledList_Total.Add(FiledList_Row);
                FiledList_Total.Add(FiledList_Row2);
                RowCheck_Format.DataGridColumns = FiledList_Total;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设定第一列的选择属性
        /// </summary>
        public void SetRowSelect_Format(bool isShow, int _Width, string Title1, bool IsSelectValue = false, int RowHeigth = 30)
        {
            // RowSelect_Format must already be assigned. The column is inserted at the next
            // DrawGridStruct while IsRowShow is false.
            try
            {
                // Sets the initial IsSelect of every row built by DataGrid_Column, and decides
                // whether the sum bar's selected count starts at the row count or at 0.
                Def_SelectValue = IsSelectValue;
                IsShow_Check = isShow;
                RowSelect_Format.Data_ColumnWidth = _Width;
                RowSelect_Format.MultiRowHeight = RowHeigth;
                RowSelect_Format.Grid_ColumnName = "Select_Check";

                System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>> FiledList_Total = new System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>>();
                System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row = new System.Collections.Generic.List<DataGrid_MultiLineRow>();

                DataGrid_MultiLineRow ColumnLine = new DataGrid_MultiLineRow();
                // The bind name Select_Check is what the sum logic recognizes: its sum cell shows
                // a count of selected rows instead of a column total.
                ColumnLine.SingleRow_BindColumn = "Select_Check";
                ColumnLine.SingleRow_IsSumData = true;
                ColumnLine.SingleRow_Title_Text = Title1;
                ColumnLine.SingleRow_Width = _Width;
                ColumnLine.SingleRow_IsShow = true;
                ColumnLine.SingleRow_DataType = "ToBoolean";
                ColumnLine.SingleRow_Decimal_Num = 0;
                ColumnLine.SingleRow_GravityFlags = Android.Views.GravityFlags.Center;
                ColumnLine.SingleRow_TextColor = Global_Variables.CommonVariable.LabTextColor;
                FiledList_Row.Add(ColumnLine);
                FiledList_Total.Add(FiledList_Row);
                RowSelect_Format.DataGridColumns = FiledList_Total;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设定图片预设栏位
        /// </summary>
        public void SetImageColumn_Format(bool isShow, string GoodsID_ColumnName, int _Width)
        {
            try
            {
                // The column is inserted only when this flag is true and GoodsID_ColumnName is not
                // empty. The same name is passed to the adapter as Image_IDColumnName.
                IsShow_Image = isShow;
                Image_Format.Data_ColumnWidth = _Width;
                Image_Format.MultiRowHeight = 35;
                Image_Format.Grid_ColumnName = GoodsID_ColumnName;

                System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>> FiledList_Total = new System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>>();
                System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row = new System.Collections.Generic.List<DataGrid_MultiLineRow>();

                DataGrid_MultiLineRow ColumnLine = new DataGrid_MultiLineRow();
                // Image_Button is the bind name the settings dialog recognizes. It writes such
                // fields back with change flag 0, which makes the next parse drop them.
                ColumnLine.SingleRow_BindColumn = "Image_Button";
                ColumnLine.SingleRow_IsSumData = true;
                ColumnLine.SingleRow_Title_Text = "图片显示";
                ColumnLine.SingleRow_Width = _Width;
                ColumnLine.SingleRow_IsShow = true;
                ColumnLine.SingleRow_DataType = "ToInt32";
                ColumnLine.SingleRow_Decimal_Num = 0;
                ColumnLine.SingleRow_GravityFlags = Android.Views.GravityFlags.Center;
                ColumnLine.SingleRow_TextColor = Global_Variables.CommonVariable.LabTextColor;
                FiledList_Row.Add(ColumnLine);
                FiledList_Total.Add(FiledList_Row);
                Image_Format.DataGridColumns = FiledList_Total;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设定栏位 （此方式实现按书序列资料取得）
        /// </summary>
        public void SetDataGroidColumn(System.Collections.Generic.List<DataGrid_MultiLineColumn> ColumnTypeList)
        {
            try
            {
                // The caller's list instance is kept as it is, so the special columns
                // DrawGridStruct inserts at the front end up in that same list.
                DataGroidColumnList = ColumnTypeList;

                // Only the structure is redrawn here. Any existing adapter is detached, so rows
                // appear again only after DataGrid_Column runs.
                DrawGridStruct();
            }
            catch
            {
            }
        }

        #endregion

        #region Add Data Handle
        /// <summary>
        /// 绑定资料来源表和分页功能开启
        /// </summary>
        /// <param name="SourceTable">来源表</param>
        /// <param name="Paging">是否开启分页</param>
        /// <param name="SelectSql">查询Sql</param>
        /// <param name="SelectRowNum">查询行数</param>
        /// <param name="ID_Value">当前ID值</param>
        /// <param name="DataCount">数据数量</param>
        public void Set_SourceDataTable(System.Data.DataTable SourceTable, bool Paging = false, string SelectSql = "", int SelectRowNum = 0, int ID_Value = 0, int DataCount = 0, string AutoID_Name = "", string Temporary_TableName = "")
        {
            // Paging settings are stored before binding so that the adapter created by
            // DataGrid_Column can start paging as soon as it raises DataAdd_Event.
            try
            {
                try
                {
                    Paging_DataCount = DataCount;
                    Paging_SelectSql = SelectSql;
                    Paging_SelectRowNum = SelectRowNum;
                    Paging_ID_Value = ID_Value;
                    Paging_Temporary_TableName = Temporary_TableName;
                    Paging_AutoID_Name = AutoID_Name;
                    IsPaging = Paging;
                }
                catch
                {
                }
                // Rows are built from this table, so DrawGridStruct must already have run to
                // supply ColumnWidth for the adapter.
                SourceData = SourceTable;
                DataGrid_Column();
            }
            catch
            {
            }
        }
        #endregion

        #region DataGroid 设置栏位样式

        /// <summary>
        /// 设置栏位绑定的资料库字段
        /// </summary>
        public void SetColumnBindName(int ColumnIndex, int _Index2, int _Index3, string BindColumn)
        {
            // ColumnIndex counts every entry in DataGroidColumnList, including special columns
            // inserted at the front. _Index2 picks the stacked line and _Index3 the field on it.
            // Only ColumnIndex is range-checked; a bad inner index throws and the change is
            // ignored.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                // An unchanged value returns early, avoiding the full redraw and rebind below.
                if (this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3].SingleRow_BindColumn == BindColumn)
                {
                    return;
                }
                DataGrid_MultiLineRow Row = this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3];
                Row.SingleRow_BindColumn = BindColumn;
                // A new bind column changes the cell contents, so both the structure and the rows
                // are rebuilt.
                ReShowDataGroid();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设置栏位抬头
        /// </summary>
        public void SetColumnTitle(int ColumnIndex, int _Index2, int _Index3, string Original_Name, string _Text)
        {
            // Uses the same three indexes as SetColumnBindName. The grid is not redrawn; only the
            // model title and the matching header TextViews change.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                if (this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3].SingleRow_Title_Text == _Text)
                {
                    return;
                }
                DataGrid_MultiLineRow Row = this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3];
                Row.SingleRow_Title_Text = _Text;
                // Headers are matched by their current text, so every header that shows
                // Original_Name is renamed, not only the one at the given indexes.
                for (int i = 0; i < Title_TextView_List.Count; i++)
                {
                    if (Title_TextView_List[i].Text == Original_Name)
                    {
                        Title_TextView_List[i].Text = _Text;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设置栏位宽度
        /// </summary>
        public void SetColumnWidth(int ColumnIndex, int _Index2, int _Index3, int _Width)
        {
            // Uses the same three indexes. A new width changes the measured column width, so the
            // structure and the rows are rebuilt.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                if (this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3].SingleRow_Width == _Width)
                {
                    return;
                }
                DataGrid_MultiLineRow Row = this.DataGroidColumnList[ColumnIndex].DataGridColumns[_Index2][_Index3];
                Row.SingleRow_Width = _Width;
                ReShowDataGroid();
            }
            catch
            {
            }
        }
        #endregion                    

        #region DataGridView FunctionHandle
        /// <summary>
        /// DataGridView 重新更新显示
        /// </summary>
        public void ReShowDataGroid()
        {
            // The order matters: DrawGridStruct detaches the adapter and recomputes ColumnWidth,
            // and DataGrid_Column then binds a new adapter that uses those widths.
            DrawGridStruct();
            DataGrid_Column();
        }
        /// <summary>
        /// 重新设定统计数据
        /// </summary>
        public void ReSet_SumData()
        {
            // Each sum cell's Tag has the form "bind-flag". Only cells whose flag is 1 are
            // recomputed, and the bind name is taken as the text before the first '-'.
            try
            {
                if (IsShow_SumRow == true)
                {
                    for (int i = 0; i < RowSum_TextView_List.Count; i++)
                    {
                        try
                        {
                            TextView tempControl = RowSum_TextView_List[i];
                            string index = tempControl.Tag.ToString();
                            if (index.Split('-')[1].ToString() == "1")
                            {
                                // The selected-count cell is set to 0 here and not recounted. It
                                // changes again only when _Adapter_Selected_Event fires.
                                if (index.Split('-')[0].ToString() == "Select_Check")
                                {
                                    tempControl.Text = "0";
                                    continue;
                                }
                                double _Number = 0;
                                // Values that cannot be converted, such as an empty string or
                                // DBNull, throw inside the per-cell try and are skipped. For
                                // example, 1.5, empty and 2 sum to 3.5. A missing column makes
                                // every row fail, so the total is 0.
                                for (int j = 0; j < SourceData.Rows.Count; j++)
                                {
                                    try
                                    {
                                        _Number += Convert.ToDouble(SourceData.Rows[j][index.Split('-')[0].ToString()]);
                                    }
                                    catch
                                    {
                                    }
                                }
                                tempControl.Text = Global_Variables.FunctionSet.DecmailToString(_Number.ToString());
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
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 设置列内容
        /// </summary>
        private void DataGrid_Column()
        {
            // Rebuilds the row list from SourceData and binds a new adapter. It reuses the frame
            // and list view if they exist, and creates them on the first call otherwise.
            try
            {
                if (DataGridLayout == null)
                {
                    //表格结构数据
                    DataGridLayout = new Android.Widget.FrameLayout(mContext);
                    this.AddView(DataGridLayout);
                    DataGridLayout.LayoutParameters.Height = -1;
                    DataGridLayout.LayoutParameters.Width = -1;
                }
                // MaxWidth here holds the tallest header height: a column's line height times its
                // number of lines. For example, 2 lines of 60 give 120, so the list view's top
                // margin is 121.
                int MaxWidth = 0;
                int FiledWidthTotal = 0;
                for (int i = 0; i < DataGroidColumnList.Count; i++)
                {
                    DataGrid_MultiLineColumn _Line = DataGroidColumnList[i];
                    // Sum of the columns' Data_ColumnWidth values, as measured by the last
                    // DrawGridStruct. It sets the list view's width only when the list view is
                    // first created.
                    FiledWidthTotal += _Line.Data_ColumnWidth;
                    int tempWidth = DataGroidColumnList[i].MultiRowHeight * DataGroidColumnList[i].DataGridColumns.Count;
                    if (MaxWidth < tempWidth)
                    {
                        MaxWidth = tempWidth;
                    }
                }
                // Top margin clears the header bar. With a sum bar, the bottom margin uses the
                // same header height so that the bottom bar does not cover the last rows.
                if (DataGrid_ListView == null)
                {
                    DataGrid_ListView = new User_ListView(mContext, ParentScroll);
                    DataGridLayout.AddView(DataGrid_ListView);
                    DataGrid_ListView.LayoutParameters.Height = -1;
                    DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(FiledWidthTotal);
                    DataGrid_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    if (IsShow_SumRow == true)
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1));
                    }
                    else
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, 1);
                    }
                }
                else
                {
                    // The old adapter is detached before the margins change and a new adapter is
                    // attached further down.
                    DataGrid_ListView.Adapter = null;
                    if (IsShow_SumRow == true)
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1));
                    }
                    else
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, 1);
                    }
                }
                // Removing before adding keeps the handler count at one, no matter how many times
                // the grid is rebuilt.
                try
                {
                    if (DataGrid_ListView != null)
                    {
                        if (DataListView_ItemClick != null)
                        {
                            DataGrid_ListView.ItemClick -= DataListView_ItemClick;
                            DataGrid_ListView.ItemClick += DataListView_ItemClick;
                        }
                        if (DataListView_ItemLongClick != null)
                        {
                            DataGrid_ListView.ItemLongClick -= DataListView_ItemLongClick;
                            DataGrid_ListView.ItemLongClick += DataListView_ItemLongClick;
                        }
                    }
                }
                catch
                {

                }
                // One wrapper per SourceData row, with Index equal to the row's position. If
                // SourceData is null this loop throws, the outer catch swallows it, and the list
                // view stays without an adapter.
                System.Collections.Generic.List<DataGridViewType> _GridList = new System.Collections.Generic.List<DataGridViewType>();
                for (int j = 0; j < SourceData.Rows.Count; j++)
                {
                    DataGridViewType GridRow = new DataGridViewType();
                    GridRow.SourceRow = SourceData.Rows[j];
                    GridRow.Index = j;
                    GridRow.IsSelect = Def_SelectValue;
                    _GridList.Add(GridRow);
                }
                // Sum cells are initialized from the whole table. The selected-count cell starts
                // at the row count when every row starts selected, and at 0 otherwise.
                if (IsShow_SumRow == true)
                {
                    for (int i = 0; i < RowSum_TextView_List.Count; i++)
                    {
                        try
                        {
                            TextView tempControl = RowSum_TextView_List[i];
                            string index = tempControl.Tag.ToString();
                            if (index.Split('-')[1].ToString() == "1")
                            {
                                if (index.Split('-')[0].ToString() == "Select_Check")
                                {
                                    if (Def_SelectValue == true)
                                    {
                                        tempControl.Text = SourceData.Rows.Count.ToString();
                                    }
                                    else
                                    {
                                        tempControl.Text = "0";
                                    }
                                    continue;
                                }
                                double _Number = 0;
                                for (int j = 0; j < SourceData.Rows.Count; j++)
                                {
                                    try
                                    {
                                        _Number += Convert.ToDouble(SourceData.Rows[j][index.Split('-')[0].ToString()]);
                                    }
                                    catch
                                    {
                                    }
                                }
                                tempControl.Text = Global_Variables.FunctionSet.DecmailToString(_Number.ToString());
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // The adapter receives SourceData by reference and the ColumnWidth array from the
                // last DrawGridStruct. A new adapter is made on every call, so handlers from an
                // old adapter no longer fire.
                DataGridView_MultiLine_ItemAdapter _Adapter = new DataGridView_MultiLine_ItemAdapter(mContext, _GridList, DataGroidColumnList, ref SourceData, ColumnWidth);
                // The image key column is passed only when the image column is enabled and named.
                if (IsShow_Image == true && Image_Format.Grid_ColumnName != "")
                {
                    _Adapter.Image_IDColumnName = Image_Format.Grid_ColumnName;
                }
                _Adapter.Highlight_Color = Highlight_Color;
                _Adapter.Highlight_NoCheckColor = Highlight_NoCheckColor;
                // The highlight lists and colors are set on each new adapter, so changes made
                // before a rebind carry over to the new adapter.
                _Adapter.Highlight_List = Highlight_List;
                _Adapter.Highlight_NoCheckList = Highlight_NoCheckList;
                _Adapter.ItemHeight = DataRow_Height;
                _Adapter.Text_Color = DataRow_TextColor;
                _Adapter.Text_Size = DataRow_TextSize;
                _Adapter.GravityType = DataRow_GravityFlags;
                DataGrid_ListView.DividerHeight = 4;
                DataGrid_ListView.Adapter = _Adapter;
                // The adapter also receives the list view's scroll callbacks.
                DataGrid_ListView.SetOnScrollListener(_Adapter);
                // Selection changes update the sum bar's count, and data-add requests start the
                // next page query.
                _Adapter.Selected_Event += new EventHandler(_Adapter_Selected_Event);
                _Adapter.DataAdd_Event += new EventHandler(_Adapter_DataAdd_Event);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 列表输入记数
        /// </summary>
        void _Adapter_DataAdd_Event(object sender, EventArgs e)
        {
            // Each guard below returns without a query, so repeated DataAdd_Event calls do nothing
            // when paging is off, complete, or not configured.
            try
            {
                if (IsPaging == false)
                {
                    return;
                }
                // For example, with DataCount 200 and the local offset already at 200, no further
                // page is requested.
                if (Paging_ID_Value >= Paging_DataCount)
                {
                    return;
                }
                if (Paging_SelectSql == "" || Paging_AutoID_Name == "")
                {
                    return;
                }
                // The row count check is the limit that matters on the server path, where the
                // offset is never advanced.
                if (SourceData.Rows.Count >= Paging_DataCount)
                {
                    return;
                }
                // A modal progress dialog is shown, and the query then runs on a pool thread so
                // the UI thread is not blocked.
                Paging_ProgressDialog = new User_ProgressBarDialog(mContext, Resource.Style.MyDialog);
                IsWaiting = true;
                Paging_ProgressDialog.SetMessage("分页查询中!");
                // Cancel only clears IsWaiting. The query keeps running, and the paging thread
                // discards its result when it finishes.
                Paging_ProgressDialog.SetButton("取消", new EventHandler(delegate (object b, EventArgs c)
                {
                    try
                    {
                        IsWaiting = false;
                    }
                    catch
                    {
                    }
                }));
                // Back and outside taps do not close the dialog, so the cancel button is the only
                // way out before the query ends.
                Paging_ProgressDialog.SetCancelable(false);
                Paging_ProgressDialog.Show();
                // The query runs off the UI thread. Paging_SelectData_Thread returns to the UI
                // thread itself before it touches the adapter.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    Paging_SelectData_Thread(mContext);
                });
            }
            catch
            {
            }
        }
        /// <summary>
        /// 列表选择记数
        /// </summary>
        void _Adapter_Selected_Event(object a, EventArgs userData)
        {
            // Recounts selections from the adapter's items on every event, so the count stays
            // right however many rows changed at once.
            try
            {
                if (IsShow_SumRow == true)
                {
                    for (int i = 0; i < RowSum_TextView_List.Count; i++)
                    {
                        try
                        {
                            TextView tempControl = RowSum_TextView_List[i];
                            string index = tempControl.Tag.ToString();
                            // Only the first sum cell bound to Select_Check is updated; the loop
                            // breaks after it.
                            if (index.Split('-')[1].ToString() == "1" && index.Split('-')[0].ToString() == "Select_Check")
                            {
                                int SelectNumber = 0;
                                List<DataGridViewType> LineList = (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem;
                                for (int j = 0; j < LineList.Count; j++)
                                {
                                    if (LineList[j].IsSelect == true)
                                    {
                                        SelectNumber++;
                                    }
                                }
                                tempControl.Text = SelectNumber.ToString();
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Raised whether or not the sum bar is shown, so callers can react to every
                // selection change.
                if (CheckBox_Select_Event != null)
                {
                    CheckBox_Select_Event(a, userData);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 表格结构
        /// </summary>
        private void DrawGridStruct()
        {
            // ColumnWidth is cleared first. With no columns the method returns before touching any
            // views, leaving ColumnWidth null and the old header in place.
            try
            {
                ColumnWidth = null;
                if (DataGroidColumnList.Count == 0)
                {
                    return;
                }
                // Both lists are rebuilt below, so stale TextViews from the last draw are never
                // summed or renamed.
                Title_TextView_List.Clear();
                RowSum_TextView_List.Clear();
                if (DataGridLayout == null)
                {
                    //表格结构数据
                    DataGridLayout = new Android.Widget.FrameLayout(mContext);
                    this.AddView(DataGridLayout);
                    DataGridLayout.LayoutParameters.Height = -1;
                    DataGridLayout.LayoutParameters.Width = -1;
                }

                #region Add RowSN

                // Special columns are each inserted at index 0 in turn, so the final left-to-right
                // order is row number, image, select, row check, then the parsed columns. Setting
                // IsRowShow true stops a later redraw from inserting them twice.
                if (IsShow_RowCheck == true && RowCheck_Format.IsRowShow == false)
                {
                    RowCheck_Format.IsRowShow = true;
                    int MaxCloumn = 0;
                    for (int i = 0; i < DataGroidColumnList.Count; i++)
                    {
                        int _Cnt = DataGroidColumnList[i].DataGridColumns.Count;
                        if (MaxCloumn < _Cnt)
                        {
                            MaxCloumn = _Cnt;
                        }
                    }
                    RowCheck_Format.MultiRowHeight = Title_Height * MaxCloumn / 2;
                    DataGroidColumnList.Insert(0, RowCheck_Format);
                }

                if (IsShow_Check == true && RowSelect_Format.IsRowShow == false)
                {
                    RowSelect_Format.IsRowShow = true;
                    DataGroidColumnList.Insert(0, RowSelect_Format);
                }

                if (IsShow_Image == true && Image_Format.Grid_ColumnName != "" && Image_Format.IsRowShow == false)
                {
                    Image_Format.IsRowShow = true;
                    DataGroidColumnList.Insert(0, Image_Format);
                }
                // The row number column is rebuilt on each insertion: 65 wide, bound to
                // Select_RowSN, with one line at the current Title_Height.
                if (IsShow_RowSN == true && this.RowSN_Format.IsRowShow == false)
                {
                    RowSN_Format.Grid_ColumnName = "Select_RowSN";

                    System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>> FiledList_Total = new System.Collections.Generic.List<System.Collections.Generic.List<DataGrid_MultiLineRow>>();
                    System.Collections.Generic.List<DataGrid_MultiLineRow> FiledList_Row = new System.Collections.Generic.List<DataGrid_MultiLineRow>();
                    DataGrid_MultiLineRow ColumnLine = new DataGrid_MultiLineRow("Select_RowSN", 65, "序号", "ToInt32", -1, true, false, Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.CenterVertical, 0);
                    FiledList_Row.Add(ColumnLine);
                    FiledList_Total.Add(FiledList_Row);
                    this.RowSN_Format.DataGridColumns = FiledList_Total;
                    RowSN_Format.MultiRowHeight = Title_Height;
                    RowSN_Format.IsRowShow = true;
                    RowSN_Format.Data_ColumnWidth = 65;
                    DataGroidColumnList.Insert(0, RowSN_Format);
                }

                #endregion

                // Tallest column height (line height times line count), used for the header bar,
                // the sum bar and each column container.
                int MaxWidth = 0;
                for (int i = 0; i < DataGroidColumnList.Count; i++)
                {
                    int tempWidth = DataGroidColumnList[i].MultiRowHeight * DataGroidColumnList[i].DataGridColumns.Count;
                    if (MaxWidth < tempWidth)
                    {
                        MaxWidth = tempWidth;
                    }
                }
                //新增表内容标题栏容器
                if (TitleTableLayout == null)
                {
                    // The starting width of 1000 is provisional; the measured total width replaces
                    // it after the columns are laid out.
                    TitleTableLayout = new LinearLayout(mContext);
                    DataGridLayout.AddView(TitleTableLayout);
                    TitleTableLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth);
                    TitleTableLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(1000);
                    TitleTableLayout.Orientation = Orientation.Horizontal;
                    TitleTableLayout.SetBackgroundColor(new Color(255, 180, 180));
                }
                else
                {
                    TitleTableLayout.RemoveAllViews();
                    TitleTableLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth);
                }
                //新增表内容统计行容器
                if (SumTableLayout != null)
                {
                    // The sum bar is torn down completely every time, so toggling IsShow_SumRow
                    // between draws adds or removes it cleanly.
                    try
                    {
                        DataGridLayout.RemoveView(SumTableLayout);
                        SumTableLayout.RemoveAllViews();
                        SumTableLayout.Dispose();
                        SumTableLayout = null;
                    }
                    catch
                    {

                    }
                }

                if (IsShow_SumRow == true)
                {
                    if (SumTableLayout == null)
                    {
                        SumTableLayout = new LinearLayout(mContext);
                        DataGridLayout.AddView(SumTableLayout);
                        SumTableLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth);
                        SumTableLayout.LayoutParameters.Width = -2;
                        SumTableLayout.Orientation = Orientation.Horizontal;
                        SumTableLayout.LayoutParameters.Width = -1;
                        // Bottom gravity inside the frame pins the sum bar to the bottom edge,
                        // below the list view.
                        SumTableLayout.SetHorizontalGravity(Android.Views.GravityFlags.Bottom);
                        (SumTableLayout.LayoutParameters as FrameLayout.LayoutParams).Gravity = Android.Views.GravityFlags.Bottom;
                        SumTableLayout.SetBackgroundColor(new Color(255, 180, 180));
                    }

                }
                int _FiledWidthTotal = 0;
                bool isHasRowSN = false;
                // One measured width per column, handed to the adapter so that data cells line up
                // with the header.
                ColumnWidth = new int[DataGroidColumnList.Count];
                LinearLayout LineLayout = null;
                LinearLayout LineSumLayout = null;
                // Each column is a vertical container of stacked lines, and each line is a
                // horizontal row of field cells. The sum bar mirrors this layout cell for cell.
                for (int i2 = 0; i2 < DataGroidColumnList.Count; i2++)
                {
                    int _Width = 0;
                    //创建内容栏位行头单位表列容器
                    LineLayout = new LinearLayout(mContext);
                    TitleTableLayout.AddView(LineLayout);
                    LineLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth);
                    LineLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(DataGroidColumnList[i2].Data_ColumnWidth);
                    LineLayout.Orientation = Orientation.Vertical;

                    //创建统计栏位行容器
                    if (IsShow_SumRow == true)
                    {
                        LineSumLayout = new LinearLayout(mContext);
                        SumTableLayout.AddView(LineSumLayout);
                        LineSumLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth);
                        LineSumLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(DataGroidColumnList[i2].Data_ColumnWidth);
                        LineSumLayout.Orientation = Orientation.Vertical;
                    }
                    for (int i = 0; i < DataGroidColumnList[i2].DataGridColumns.Count; i++)
                    {
                        LinearLayout SumTitleLayout = null;
                        //创建统计栏位列内容容器
                        if (IsShow_SumRow == true)
                        {
                            SumTitleLayout = new LinearLayout(mContext);
                            LineSumLayout.AddView(SumTitleLayout);
                            // Sum cells use the same line height as the header so that both bars
                            // share the same vertical layout.
                            SumTitleLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(DataGroidColumnList[i2].MultiRowHeight);
                            SumTitleLayout.LayoutParameters.Width = -1;
                            SumTitleLayout.Orientation = Orientation.Horizontal;
                        }
                        //创建表头栏位列内容容器
                        LinearLayout TitleLayout = new LinearLayout(mContext);
                        LineLayout.AddView(TitleLayout);
                        TitleLayout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(DataGroidColumnList[i2].MultiRowHeight);
                        TitleLayout.LayoutParameters.Width = -1;
                        TitleLayout.Orientation = Orientation.Horizontal;
                        int RowWidth = 0;
                        for (int j = 0; j < DataGroidColumnList[i2].DataGridColumns[i].Count; j++)
                        {

                            DataGrid_MultiLineRow _line = DataGroidColumnList[i2].DataGridColumns[i][j];
                            if (IsShow_SumRow == true)
                            {
                                TextView TvHead = new TextView(mContext);
                                SumTitleLayout.AddView(TvHead);
                                TvHead.SetSingleLine();
                                TvHead.TextSize = Title_TextSize;
                                TvHead.SetTextColor(Title_TextColor);
                                TvHead.Gravity = Android.Views.GravityFlags.Center;
                                TvHead.Text = "";
                                TvHead.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_line.SingleRow_Width);
                                TvHead.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(DataGroidColumnList[i2].MultiRowHeight);
                                // The Tag "bind-1" or "bind-0" is what the sum routines read to
                                // decide which cells to total, and which column to total.
                                TvHead.Tag = _line.SingleRow_BindColumn + "-" + (_line.SingleRow_IsSumData ? "1" : "0");
                                RowSum_TextView_List.Add(TvHead);

                                // The first field of the leftmost column shows the total label,
                                // but only if that field is not a sum field itself. isHasRowSN
                                // limits the label to one cell.
                                if (j == 0 && i2 == 0 && _line.SingleRow_IsSumData == false && isHasRowSN == false)
                                {
                                    TvHead.Text = " ---总  计--- ";
                                    isHasRowSN = true;
                                }

                                // Border choice: the first field and middle fields use the top
                                // style, and the last field of the last line uses the bottom
                                // style. The last line then overrides this with Bottom for the
                                // leftmost column and Bottom2 for the rest.
                                if (j == 0)
                                {
                                    TvHead.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                }
                                else
                                {
                                    if (j == DataGroidColumnList[i2].DataGridColumns[i].Count - 1 && i == DataGroidColumnList[i2].DataGridColumns.Count - 1)
                                    {
                                        TvHead.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }
                                    else
                                    {
                                        TvHead.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                    }
                                }
                                // The last field on a line fills the remaining width, which
                                // absorbs rounding differences between the line and the measured
                                // column width.
                                if (j == DataGroidColumnList[i2].DataGridColumns[i].Count - 1)
                                {
                                    TvHead.LayoutParameters.Width = -1;
                                }
                                // The last stacked line stretches to the bottom, so a column with
                                // fewer lines than the tallest one still fills the full header
                                // height.
                                if (i == DataGroidColumnList[i2].DataGridColumns.Count - 1)
                                {
                                    TvHead.LayoutParameters.Height = -1;
                                    SumTitleLayout.LayoutParameters.Height = -1;
                                    if (i2 == 0)
                                    {
                                        TvHead.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                                    }
                                    else
                                    {
                                        TvHead.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                    }
                                }
                            }
                            //栏位文本
                            TextView TvTitle = new TextView(mContext);
                            TitleLayout.AddView(TvTitle);
                            TvTitle.SetSingleLine();
                            TvTitle.TextSize = Title_TextSize;
                            TvTitle.SetTextColor(Title_TextColor);
                            TvTitle.Gravity = Android.Views.GravityFlags.Center;
                            TvTitle.Text = _line.SingleRow_Title_Text;
                            TvTitle.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_line.SingleRow_Width);
                            TvTitle.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(DataGroidColumnList[i2].MultiRowHeight);
                            // Tag records the column, line and field indexes of this header cell.
                            TvTitle.Tag = i2.ToString() + "-" + i.ToString() + "-" + j.ToString();
                            Title_TextView_List.Add(TvTitle);
                            //合并行标题的背景色
                            if (j == 0)
                            {
                                TvTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                            }
                            else
                            {
                                if (j == DataGroidColumnList[i2].DataGridColumns[i].Count - 1 && i == DataGroidColumnList[i2].DataGridColumns.Count - 1)
                                {
                                    TvTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                }
                                else
                                {
                                    TvTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                }
                            }
                            if (j == DataGroidColumnList[i2].DataGridColumns[i].Count - 1)
                            {
                                TvTitle.LayoutParameters.Width = -1;
                            }
                            // A column's width is its widest line. For example, a line with fields
                            // 100 and 150 next to a line with one field of 200 gives 250.
                            RowWidth += _line.SingleRow_Width;
                            if (i == DataGroidColumnList[i2].DataGridColumns.Count - 1)
                            {
                                TvTitle.LayoutParameters.Height = -1;
                                TitleLayout.LayoutParameters.Height = -1;
                                if (i2 == 0)
                                {
                                    TvTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                                }
                                else
                                {
                                    TvTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                }
                            }
                            // A long press on any header cell opens the column settings dialog.
                            TvTitle.LongClick += new EventHandler<View.LongClickEventArgs>(TvTitle_LongClick);
                        }
                        if (RowWidth > _Width)
                        {
                            _Width = RowWidth;
                        }
                        //合并,..行信息，第一行有内容则最小值隐藏
                        if (DataGroidColumnList[i2].DataGridColumns.Count == 1)
                        {
                            TitleLayout.LayoutParameters.Height = -1;
                            if (IsShow_SumRow == true)
                            {
                                SumTitleLayout.LayoutParameters.Height = -1;
                            }
                        }
                    }
                    LineLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_Width);
                    if (IsShow_SumRow == true)
                    {
                        LineSumLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_Width);
                    }
                    // The measured width is written back into the model, which is why the width
                    // set during parsing has no lasting effect.
                    ColumnWidth[i2] = _Width;
                    DataGrid_MultiLineColumn tempColumnWidth = DataGroidColumnList[i2];
                    tempColumnWidth.Data_ColumnWidth = _Width;
                    _FiledWidthTotal += _Width;
                }
                // The header bar, the frame and the sum bar are all sized to the sum of the
                // measured column widths, and the horizontal scroll works over that width.
                TitleTableLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_FiledWidthTotal);
                DataGridLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_FiledWidthTotal);
                if (IsShow_SumRow == true && SumTableLayout != null)
                {
                    SumTableLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_FiledWidthTotal);
                }
                //最底板
                if (DataGrid_ListView == null)
                {
                    DataGrid_ListView = new User_ListView(mContext, ParentScroll);
                    DataGridLayout.AddView(DataGrid_ListView);
                    DataGrid_ListView.LayoutParameters.Height = -1;
                    DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_FiledWidthTotal);
                    DataGrid_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    if (IsShow_SumRow == true)
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1));
                    }
                    else
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(MaxWidth + 1), 0, 1);
                    }
                }
                else
                {
                    // Existing items are cleared and the adapter detached. Rows stay empty until
                    // DataGrid_Column binds a new adapter.
                    try
                    {
                        (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.Clear();
                        (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    }
                    catch
                    {
                    }
                    DataGrid_ListView.Adapter = null;
                    DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(_FiledWidthTotal);
                    // These margins use Title_Height and SumRow_Height instead of the measured
                    // height. DataGrid_Column, which normally follows a redraw, sets them again
                    // from the measured header height.
                    if (IsShow_SumRow == true)
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(Title_Height + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(SumRow_Height + 1));
                    }
                    else
                    {
                        (DataGrid_ListView.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(Title_Height + 1), 0, 1);
                    }
                }
                // Rewires item handlers the same way DataGrid_Column does, so a structure-only
                // redraw keeps click forwarding.
                try
                {
                    if (DataGrid_ListView != null)
                    {
                        if (DataListView_ItemClick != null)
                        {
                            DataGrid_ListView.ItemClick -= DataListView_ItemClick;
                            DataGrid_ListView.ItemClick += DataListView_ItemClick;
                        }
                        if (DataListView_ItemLongClick != null)
                        {
                            DataGrid_ListView.ItemLongClick -= DataListView_ItemLongClick;
                            DataGrid_ListView.ItemLongClick += DataListView_ItemLongClick;
                        }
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
        /// 显示对齐方式选择列表
        /// </summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Used as the click handler of the alignment field. The keyboard is hidden first
            // because that field is not meant for typing.
            try
            {
                EditText ed = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)mContext.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(ed.WindowToken, 0);
                imm.Dispose();
                // A shared global flag: if it is already set, this call clears it and returns
                // without opening a dialog; otherwise it sets the flag and opens the picker.
                if (Global_Variables.CommonVariable.System_IsDialogState == true)
                {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }
                else
                {
                    Global_Variables.CommonVariable.System_IsDialogState = true;
                }
                // These three labels map to alignment codes 0, 1 and 2 when the settings dialog's
                // confirm button writes the settings string.
                string[] Strs = new string[] { "否", "靠左", "靠右" };
                User_Dialog dialog = new User_Dialog(mContext, Resource.Style.MyDialog);
                dialog.SetTitle("对齐方式");
                dialog.SetTitleSize(25);
                dialog.SetListView_CheckBox(Strs, new EventHandler<AdapterView.ItemClickEventArgs>(delegate (object sender1, AdapterView.ItemClickEventArgs e1)
                {
                    try
                    {
                        // The chosen label is written into the field as text, and confirm converts
                        // that text back into a code.
                        ed.Text = Strs[e1.Position].ToString();
                    }
                    catch
                    {
                    }
                }), false, false, true);
                dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 编辑框失去焦点关闭键盘
        /// </summary>
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Hides the keyboard when the field gains focus, not when it loses it. The loss of
            // focus returns early.
            if (sender == null)
            {
                return;
            }
            if (!e.HasFocus)
            {
                return;
            }
            try
            {
                EditText Edit = (EditText)sender;
                InputMethodManager imm = (InputMethodManager)mContext.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Edit.WindowToken, 0);
                imm.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 表格栏位配置编辑
        /// </summary>
        public void SetChange_ColumnList()
        {
            // Opens only when column changes are allowed and a settings string has been parsed,
            // because the dialog rows are rebuilt from Def_Set_String.
            if (IsChangeColumn == false)
            {
                return;
            }
            if (this.Def_Set_String == "")
            {
                return;
            }

            try
            {
                List<List<EditText>> CtrlList_Edit = new List<List<EditText>>();
                LinearLayout _Layout = new LinearLayout(mContext);
                // The inflated layout supplies header cells whose LayoutParameters are reused for
                // every generated row, so the column widths of the rows match the header.
                View Seting_View = (mContext as Activity).LayoutInflater.Inflate(Resource.Layout.DataGrid_Column_MultiLine_Seting, _Layout, false);
                LinearLayout DataGrid_Seting_Layout = Seting_View.FindViewById<LinearLayout>(Resource.Id.DataGrid_MultiLine_Seting_Layout);
                LinearLayout DataGrid_Seting_Layout1 = Seting_View.FindViewById<LinearLayout>(Resource.Id.DataGrid_MultiLine_Seting_Layout1);
                TextView DataGrid_Seting_ColumnNum = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_ColumnNum);
                TextView DataGrid_Seting_RowNum = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_RowNum);
                TextView DataGrid_Seting_RowColumn = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_RowColumn);
                TextView DataGrid_Seting_Row_Title = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_Title);
                TextView DataGrid_Seting_Row_Width = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_Width);
                TextView DataGrid_Seting_Row_Number = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_Number);
                TextView DataGrid_Seting_Row_GravityFlags = Seting_View.FindViewById<TextView>(Resource.Id.DataGrid_MultiLine_Seting_GravityFlags);
                DataGrid_Seting_ColumnNum.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                DataGrid_Seting_RowNum.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGrid_Seting_RowColumn.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGrid_Seting_Row_Title.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGrid_Seting_Row_Width.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGrid_Seting_Row_Number.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGrid_Seting_Row_GravityFlags.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);

                // Unlike the parser, this loop does not skip blanks, so every field entry needs at
                // least four attributes. A shorter entry throws while its row is built, and the
                // dialog does not open.
                string[] Group_Line_Array = this.Def_Set_String.Split('|');
                for (int i = 0; i < Group_Line_Array.Length; i++)
                {
                    string[] Column_Line_Array = Group_Line_Array[i].Split('&');
                    for (int li = 0; li < Column_Line_Array.Length; li++)
                    {
                        string[] FiledLine_Array = Column_Line_Array[li].Split(',');
                        for (int j = 0; j < FiledLine_Array.Length; j++)
                        {
                            string[] FiledLine_Item_Array = FiledLine_Array[j].Split('/');
                            // Fields with change flag "0" are left out of the dialog. Confirming
                            // writes only the listed rows, so those fields disappear from the new
                            // string.
                            if (FiledLine_Item_Array.Length > 5)
                            {
                                if (FiledLine_Item_Array[5].ToString() == "0")
                                {
                                    continue;
                                }
                            }
                            // One horizontal row of seven cells for each field, in the same column
                            // order as the inflated header.
                            LinearLayout _temp1 = new LinearLayout(mContext);
                            DataGrid_Seting_Layout.AddView(_temp1);
                            _temp1.Orientation = Orientation.Horizontal;
                            _temp1.LayoutParameters = DataGrid_Seting_Layout1.LayoutParameters;
                            LinearLayout layout1 = new LinearLayout(mContext);
                            LinearLayout layout2 = new LinearLayout(mContext);
                            LinearLayout layout3 = new LinearLayout(mContext);
                            LinearLayout layout4 = new LinearLayout(mContext);
                            LinearLayout layout5 = new LinearLayout(mContext);
                            LinearLayout layout6 = new LinearLayout(mContext);
                            LinearLayout layout7 = new LinearLayout(mContext);
                            _temp1.AddView(layout1);
                            _temp1.AddView(layout2);
                            _temp1.AddView(layout3);
                            _temp1.AddView(layout4);
                            _temp1.AddView(layout5);
                            _temp1.AddView(layout6);
                            _temp1.AddView(layout7);
                            layout1.LayoutParameters = DataGrid_Seting_ColumnNum.LayoutParameters;
                            layout2.LayoutParameters = DataGrid_Seting_RowNum.LayoutParameters;
                            layout3.LayoutParameters = DataGrid_Seting_RowColumn.LayoutParameters;
                            layout4.LayoutParameters = DataGrid_Seting_Row_Title.LayoutParameters;
                            layout5.LayoutParameters = DataGrid_Seting_Row_Width.LayoutParameters;
                            layout6.LayoutParameters = DataGrid_Seting_Row_Number.LayoutParameters;
                            layout7.LayoutParameters = DataGrid_Seting_Row_GravityFlags.LayoutParameters;

                            EditText EditText_TitleValue = new EditText(mContext);
                            EditText EditText_FiledRow = new EditText(mContext);
                            EditText EditText_Filed = new EditText(mContext);
                            EditText EditText_TitleName = new EditText(mContext);
                            EditText EditText_FiledWidth = new EditText(mContext);
                            EditText EditText_DefaultWidth = new EditText(mContext);
                            EditText EditText_ChangeWidth = new EditText(mContext);
                            layout1.AddView(EditText_TitleValue);
                            layout2.AddView(EditText_FiledRow);
                            layout3.AddView(EditText_Filed);
                            layout4.AddView(EditText_TitleName);
                            layout5.AddView(EditText_FiledWidth);
                            layout6.AddView(EditText_DefaultWidth);
                            layout7.AddView(EditText_ChangeWidth);

                            EditText_TitleValue.LayoutParameters = DataGrid_Seting_ColumnNum.LayoutParameters;
                            EditText_FiledRow.LayoutParameters = DataGrid_Seting_RowNum.LayoutParameters;
                            EditText_Filed.LayoutParameters = DataGrid_Seting_RowColumn.LayoutParameters;
                            EditText_TitleName.LayoutParameters = DataGrid_Seting_Row_Title.LayoutParameters;
                            EditText_FiledWidth.LayoutParameters = DataGrid_Seting_Row_Width.LayoutParameters;
                            EditText_DefaultWidth.LayoutParameters = DataGrid_Seting_Row_Number.LayoutParameters;
                            EditText_ChangeWidth.LayoutParameters = DataGrid_Seting_Row_GravityFlags.LayoutParameters;

                            // The first three cells show the field's 1-based group, line and field
                            // position. Editing these numbers is how a field is moved, since
                            // confirm sorts by them.
                            EditText_TitleValue.Text = (i + 1).ToString();
                            EditText_FiledRow.Text = (li + 1).ToString();
                            EditText_Filed.Text = (j + 1).ToString();
                            // Shows the bind name and keeps the title in the Tag, so the title is
                            // written back unchanged.
                            EditText_TitleName.Text = FiledLine_Item_Array[0].ToString();
                            EditText_TitleName.Tag = FiledLine_Item_Array[1].ToString();
                            // Shows the width and keeps the data type in the Tag.
                            EditText_FiledWidth.Text = FiledLine_Item_Array[2].ToString();
                            EditText_FiledWidth.Tag = FiledLine_Item_Array[3].ToString();
                            EditText_DefaultWidth.Text = "0";
                            // The tag keeps the change flag (1, or 2), which the dialog does not
                            // show, so it is written back as it was.
                            EditText_DefaultWidth.Tag = "1";
                            try
                            {
                                // Shows the decimals and keeps the change flag in the Tag, when
                                // the entry has those attributes.
                                EditText_DefaultWidth.Text = FiledLine_Item_Array[4].ToString();
                                EditText_DefaultWidth.Tag = FiledLine_Item_Array[5].ToString();
                            }
                            catch
                            {
                            }

                            // Defaults to centered, with the row-show flag stored in the Tag as
                            // "0" unless the entry has a seventh attribute.
                            EditText_ChangeWidth.Text = "否";
                            EditText_ChangeWidth.Tag = "0";
                            if (FiledLine_Item_Array.Length >= 7)
                            {
                                EditText_ChangeWidth.Tag = FiledLine_Item_Array[6].ToString();
                            }
                            if (FiledLine_Item_Array.Length >= 8)
                            {
                                if (FiledLine_Item_Array[7].ToString() == "1")
                                {
                                    EditText_ChangeWidth.Text = "靠左";
                                }
                                if (FiledLine_Item_Array[7].ToString() == "2")
                                {
                                    EditText_ChangeWidth.Text = "靠右";
                                }
                            }
                            // Typing is turned off for the alignment field; a click opens the
                            // picker and the chosen label becomes its text.
                            EditText_ChangeWidth.SetCursorVisible(false);
                            EditText_ChangeWidth.InputType = Android.Text.InputTypes.Null;
                            EditText_ChangeWidth.Click += new EventHandler(ComBox_OnClick);
                            EditText_ChangeWidth.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                            EditText_TitleValue.Gravity = Android.Views.GravityFlags.Center;
                            EditText_FiledRow.Gravity = Android.Views.GravityFlags.Center;
                            EditText_Filed.Gravity = Android.Views.GravityFlags.Center;
                            EditText_TitleName.Gravity = Android.Views.GravityFlags.Center;
                            EditText_FiledWidth.Gravity = Android.Views.GravityFlags.Center;
                            EditText_DefaultWidth.Gravity = Android.Views.GravityFlags.Center;
                            EditText_ChangeWidth.Gravity = Android.Views.GravityFlags.Center;
                            EditText_TitleValue.SetSingleLine();
                            EditText_FiledRow.SetSingleLine();
                            EditText_Filed.SetSingleLine();
                            EditText_TitleName.SetSingleLine();
                            EditText_FiledWidth.SetSingleLine();
                            EditText_DefaultWidth.SetSingleLine();
                            EditText_ChangeWidth.SetSingleLine();
                            EditText_TitleValue.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_FiledRow.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_Filed.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_TitleName.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_FiledWidth.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_DefaultWidth.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_ChangeWidth.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                            EditText_TitleValue.TextSize = 14;
                            EditText_FiledRow.TextSize = 14;
                            EditText_Filed.TextSize = 14;
                            EditText_TitleName.TextSize = 14;
                            EditText_FiledWidth.TextSize = 14;
                            EditText_DefaultWidth.TextSize = 14;
                            EditText_ChangeWidth.TextSize = 14;
                            // Position, width and decimal cells take numbers only. Empty cells
                            // become 0 on confirm.
                            EditText_TitleValue.InputType = Android.Text.InputTypes.Number;
                            EditText_FiledRow.InputType = Android.Text.InputTypes.Number;
                            EditText_Filed.InputType = Android.Text.InputTypes.Number;
                            EditText_FiledWidth.InputType = Android.Text.InputTypes.Number;
                            EditText_DefaultWidth.InputType = Android.Text.InputTypes.Number;
                            if (i == DataGroidColumnList.Count - 1)
                            {
                                layout1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                                layout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                layout3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                layout4.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                layout5.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                layout6.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                                layout7.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                            }
                            else
                            {
                                layout1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP);
                                layout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                layout3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                layout4.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                layout5.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                layout6.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                                layout7.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                            }
                            EditText_TitleValue.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_FiledRow.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_Filed.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_TitleName.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_FiledWidth.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_DefaultWidth.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            EditText_ChangeWidth.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                            // The seven cells are kept in a fixed order, and confirm reads them by
                            // position: 0 to 2 are the position, 3 the name, 4 the width, 5 the
                            // decimals, 6 the alignment.
                            List<EditText> _List = new List<EditText>();
                            _List.Add(EditText_TitleValue);
                            _List.Add(EditText_FiledRow);
                            _List.Add(EditText_Filed);
                            _List.Add(EditText_TitleName);
                            _List.Add(EditText_FiledWidth);
                            _List.Add(EditText_DefaultWidth);
                            _List.Add(EditText_ChangeWidth);
                            CtrlList_Edit.Add(_List);
                        }
                    }
                }
                User_Dialog dialog = new User_Dialog(mContext, Resource.Style.MyDialog);
                dialog.SetMessageView(Seting_View);
                dialog.SetTitle("表格栏位配置");
                // Cancel only closes the dialog; nothing is applied.
                dialog.SetButton1("取消", new EventHandler(delegate (object b, EventArgs c)
                {

                }));
                if (ChangeColumn_ReductionButton == true)
                {
                    // Reset only raises ReductionColumnList_Event; the grid is left for the
                    // handler to restore.
                    dialog.SetButton2("还原", new EventHandler((a, s) =>
                    {
                        try
                        {
                            if (ReductionColumnList_Event != null)
                            {
                                ReductionColumnList_Event(null, null);
                            }
                        }
                        catch
                        {
                        }
                    }));
                }
                // Confirm sorts the rows, writes a new settings string, reparses it and rebinds
                // the rows. Any non-numeric position throws, and nothing is applied.
                dialog.SetButton3("确定", new EventHandler(delegate (object b, EventArgs c)
                {
                    try
                    {
                        //1 按顺序排列
                        for (int i = CtrlList_Edit.Count; i > 0; i--)
                        {
                            // A bubble sort on (group, line, field). Tuples compare element by
                            // element, so (1,2,3) comes before (2,1,1). A swap happens only when
                            // the left tuple is greater, which keeps equal positions in their
                            // current order.
                            for (int j = 0; j < i - 1; j++)
                            {
                                List<EditText> EditText_Total_1 = CtrlList_Edit[j];
                                List<EditText> EditText_Total_2 = CtrlList_Edit[j + 1];
                                EditText Edit1 = EditText_Total_1[0];
                                EditText Edit2 = EditText_Total_1[1];
                                EditText Edit3 = EditText_Total_1[2];
                                EditText Edit4 = EditText_Total_2[0];
                                EditText Edit5 = EditText_Total_2[1];
                                EditText Edit6 = EditText_Total_2[2];
                                // Empty position cells are set to 0 before comparing, which sorts
                                // them ahead of every numbered row.
                                if (Edit1.Text == "")
                                {
                                    Edit1.Text = "0";
                                }
                                if (Edit2.Text == "")
                                {
                                    Edit2.Text = "0";
                                }
                                if (Edit3.Text == "")
                                {
                                    Edit3.Text = "0";
                                }
                                if (Edit4.Text == "")
                                {
                                    Edit4.Text = "0";
                                }
                                if (Edit5.Text == "")
                                {
                                    Edit5.Text = "0";
                                }
                                if (Edit6.Text == "")
                                {
                                    Edit6.Text = "0";
                                }
                                var Asc_1 = (Convert.ToInt32(Edit1.Text), Convert.ToInt32(Edit2.Text), Convert.ToInt32(Edit3.Text));
                                var Asc_2 = (Convert.ToInt32(Edit4.Text), Convert.ToInt32(Edit5.Text), Convert.ToInt32(Edit6.Text));
                                if (Asc_1.CompareTo(Asc_2) > 0)
                                {
                                    List<EditText> temp_1 = CtrlList_Edit[j];
                                    CtrlList_Edit[j] = CtrlList_Edit[j + 1];
                                    CtrlList_Edit[j + 1] = temp_1;
                                }
                            }
                        }
                        //2 生成设置KEY值
                        string newSet = "";
                        string TitleValue = "";
                        string FiledRow = "";
                        string Filed = "";
                        for (int i = 0; i < CtrlList_Edit.Count; i++)
                        {
                            List<EditText> EditText_Total = CtrlList_Edit[i];
                            string headString = "|";
                            if (newSet == "")
                            {
                                headString = "";
                            }
                            else
                            {
                                // Positions are compared as integers, so "01" and "1" count as the
                                // same group or line.
                                if (Convert.ToInt32(TitleValue) == Convert.ToInt32(EditText_Total[0].Text))
                                {
                                    if (Convert.ToInt32(FiledRow) == Convert.ToInt32(EditText_Total[1].Text))
                                    {
                                        headString = ",";
                                    }
                                    else
                                    {
                                        headString = "&";
                                    }
                                }
                                else
                                {
                                    headString = "|";
                                }
                            }

                            // Attributes are written in the parser's order: name, title, width,
                            // type, decimals, change flag, row-show flag, alignment.
                            newSet += headString + EditText_Total[3].Text;
                            newSet += "/" + EditText_Total[3].Tag.ToString();

                            if (EditText_Total[4].Text == "")
                            {
                                EditText_Total[4].Text = "0";
                            }
                            newSet += "/" + EditText_Total[4].Text.ToString();
                            newSet += "/" + EditText_Total[4].Tag.ToString();

                            if (EditText_Total[5].Text == "")
                            {
                                EditText_Total[5].Text = "0";
                            }
                            newSet += "/" + EditText_Total[5].Text.ToString();
                            // Image fields are written with change flag 0, so the parser skips
                            // them on the next rebuild. Every other field keeps its own change
                            // flag (1, or 2).
                            if (EditText_Total[3].Text.ToUpper() == "Image_Button".ToUpper())
                            {
                                newSet += "/0";
                            }
                            else
                            {
                                newSet += "/" + EditText_Total[5].Tag.ToString();
                            }
                            if (EditText_Total[6].Text == "")
                            {
                                EditText_Total[6].Text = "0";
                            }
                            // The centered label and an empty cell both become "0" here, so they
                            // are written as alignment 0.
                            if (EditText_Total[6].Text == "否")
                            {
                                EditText_Total[6].Text = "0";
                            }

                            string tempValue = "0";
                            if (EditText_Total[6].Text.ToString() == "靠左")
                            {
                                tempValue = "1";
                            }
                            if (EditText_Total[6].Text.ToString() == "靠右")
                            {
                                tempValue = "2";
                            }
                            // The row-show flag is written before the alignment code, matching
                            // attribute positions 6 and 7 in the parser.
                            newSet += "/" + EditText_Total[6].Tag.ToString();
                            newSet += "/" + tempValue;
                            TitleValue = EditText_Total[0].Text;
                            FiledRow = EditText_Total[1].Text;
                            Filed = EditText_Total[2].Text;
                        }
                        // Restores the caller's original header height so that the rise to 60 for
                        // single-line layouts is decided again for the new string.
                        if (this.Def_Title_Height != -1)
                        {
                            this.Title_Height = this.Def_Title_Height;
                        }
                        // Reparsing only redraws the structure and detaches the adapter, so the
                        // rows must be bound again right after.
                        SetDataGroidColumn(newSet);
                        DataGrid_Column();
                        if (ChangedColumnList_Event != null)
                        {
                            ChangedColumnList_Event(null, null);
                        }
                    }
                    catch
                    {
                    }
                }));
                dialog.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 表头长按打开栏位配置
        /// </summary>
        void TvTitle_LongClick(object sender, View.LongClickEventArgs e)
        {
            // A long press on any header cell opens the same settings dialog.
            SetChange_ColumnList();
        }
        #endregion

        /// <summary>
        /// 多线程异步加载
        /// </summary>
        public void Paging_SelectData_Thread(Context context)
        {
            // Runs on a pool thread. Every change to views or the adapter happens inside
            // RunOnUiThread, which is why the context must be an Activity.
            try
            {
                System.Data.DataTable Paing_Table = new System.Data.DataTable();
                if (Global_Variables.CommonVariable.System_IsPDA == true)
                {
                    // The local path pages by offset: for example, offset 0 with page size 50
                    // reads LIMIT 0,50 and the offset then becomes 50.
                    string SelectSqlStr = "select * from (select * from (" + Paging_SelectSql + ")  as A) limit " + Paging_ID_Value + "," + Paging_SelectRowNum;
                    Paing_Table = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, SelectSqlStr, false, "", 60, false, true);
                    Paging_ID_Value += Paging_SelectRowNum;
                }
                else
                {
                    // The server path pages by key: the next page is the first n rows whose key is
                    // greater than the last loaded row's key. It continues correctly only while
                    // loaded rows are in ascending key order. An empty SourceData throws here and
                    // shows the error message.
                    string MAXID = SourceData.Rows[this.SourceData.Rows.Count - 1][Paging_AutoID_Name].ToString();
                    if (Paging_Temporary_TableName == "")
                    {
                        Paing_Table = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, "SELECT * FROM(SELECT  TOP " + Paging_SelectRowNum + " * FROM(" + Paging_SelectSql + ") as A WHERE " + Paging_AutoID_Name + " > " + MAXID + ") AS TEMP ORDER BY  " + Paging_AutoID_Name + "", false, "", 60, false);
                    }
                    else
                    {
                        Paing_Table = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, "SELECT * FROM(SELECT  TOP " + Paging_SelectRowNum + " * FROM " + Paging_Temporary_TableName + " as A WHERE " + Paging_AutoID_Name + " > " + MAXID + ") AS TEMP ORDER BY  " + Paging_AutoID_Name + "", false, "", 60, false);
                    }
                }
                // A null result counts as a failure and goes to the error path, which dismisses
                // the dialog and reports the error.
                if (Paing_Table == null)
                {
                    throw new Exception("Data Query Failed.!!");
                }
                // If the user pressed cancel while the query ran, the fetched rows are dropped and
                // the grid is left unchanged. On the local path Paging_ID_Value steps back, so the
                // next page fetches those rows again.
                if (IsWaiting == false)
                {
                    if (Global_Variables.CommonVariable.System_IsPDA == true)
                    {
                        Paging_ID_Value -= Paging_SelectRowNum;
                    }
                    if (Paging_ProgressDialog != null)
                    {
                        try
                        {
                            Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {

                        }
                    }
                    return;
                }
                (context as Activity).RunOnUiThread(() =>
                {
                    if (Paging_ProgressDialog != null)
                    {
                        try
                        {
                            Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {

                        }
                    }
                    try
                    {
                        DataGridView_MultiLine_ItemAdapter _adapter = (DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter);
                        for (int i = 0; i < Paing_Table.Rows.Count; i++)
                        {
                            DataGridViewType GridRow = new DataGridViewType();
                            GridRow.IsSelect = false;
                            GridRow.SourceRow = Paing_Table.Rows[i];
                            // Each new item takes the adapter's count before the add, so appended
                            // rows continue the index sequence.
                            GridRow.Index = _adapter.Count;
                            _adapter.ListItem.Add(GridRow);
                        }
                        // The fetched rows are merged into the adapter's table and the list is
                        // refreshed. Totals are then recomputed over SourceData, which also resets
                        // the selected count to 0.
                        _adapter.Grid_DataTable.Merge(Paing_Table);
                        _adapter.NotifyDataSetChanged();
                        this.ReSet_SumData();
                    }
                    catch
                    {

                    }
                });
            }
            catch (Exception ex)
            {
                (context as Activity).RunOnUiThread(() =>
                {
                    if (Paging_ProgressDialog != null)
                    {
                        try
                        {
                            Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {

                        }
                    }
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "Data Query Failed.!! ", true);
                });
            }
        }
    }
}
