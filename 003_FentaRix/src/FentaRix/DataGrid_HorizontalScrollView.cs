/*
 * Shows a DataTable as a horizontally scrolling Android grid: a FrameLayout holds a title row, a
 * ListView of data rows and an optional subtotal row pinned to the bottom, all as wide as the sum
 * of the column widths. Column settings live in DataGroidColumnList, which can be filled from a
 * format string, from a table's schema or from a ready list. ShowColumns rebuilds the title and
 * subtotal views, and ShowDataRows then binds SourceData through a new DataGrodRow_ItemAdapter and
 * fills in the subtotals; ReShowDataGroid runs both in that order. Long-pressing any title opens a
 * dialog for editing the columns. When paging is on, the adapter's DataAdd_Event starts a
 * background query, and its rows are appended to the adapter on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using Android.Media;


namespace FentaRix
{
    /// <summary>Datagridview的特性，最集中在此，是此支援的重點</summary>
    public class DataGrid_HorizontalScrollView : HorizontalScrollView
    {
        /// <summary>宣告一個事件，當有變更Column時觸發</summary>
        public event EventHandler ChangedColumnList_Event;

        /// <summary>宣告一個事件，當有還原Column時觸發</summary>
        public event EventHandler ReductionColumnList_Event;

        /// <summary>宣告一個事件，當點Item時發生</summary>
        public event EventHandler<AdapterView.ItemClickEventArgs> DataListView_ItemClick;

        /// <summary>宣告一個事件，當長按Item時發生</summary>
        public event EventHandler<AdapterView.ItemLongClickEventArgs> DataListView_ItemLongClick;

        /// <summary>假如启用的话，那么逐次扩充，假如没有启用则是全部数据</summary>
        public bool IsPaging { get; set; }
        
        /// <summary>假如是從暫存資料表抓資料的時候，會有這個參數</summary>
        public string Paging_Temporary_TableName { get; set; }

        /// <summary>假如有启用分页，那么必须要有自动编号唯一这个栏位</summary>
        public string Paging_AutoID_Name { get; set; }

        /// <summary>假如有启用分页，那么是用自动编号来起始，这个是删选所查出来的ID，从0开始</summary>
        public int Paging_ID_Value { get; set; }

        /// <summary>假如有启用分页，那么是监听最底部时的，单页显示数据笔数</summary>
        public int Paging_SelectRowNum { get; set; }
        
        /// <summary>假如有启用分页，那么是所有数据的总笔数</summary>
        public int Paging_DataCount { get; set; }

        /// <summary>假如有启用分页，那么是当查后面数据时所用的SQL，不含有最外层WHERE</summary>
        public string Paging_SelectSql { get; set; }
        
        /// <summary>
        /// When true, ShowColumns inserts RowSN_Format at index 0 of DataGroidColumnList, so every
        /// column index used by the other methods counts that extra column.
        /// </summary>
        public bool IsShow_RowSN;
        /// <summary>是否显示最后一栏小计栏</summary>
        public bool IsShow_SumRow;
        /// <summary>需要高亮状态的列索引清单</summary>
        public List<int> Highlight_List = new List<int>();
        /// <summary>需要高亮状态时背景色</summary>
        public Color Highlight_Color = new Android.Graphics.Color(255, 50, 150);
        /// <summary>序号栏的整栏式样，假如有启用序号栏</summary>
        public DataGridColumn RowSN_Format = new DataGridColumn("", 65, "", "NO", -1, false, GravityFlags.Center);
        /// <summary>下載資料線程每次等待時間，毫秒</summary>
        public int Select_WaitTime = 30;
        /// <summary>序號欄寬度，只有啟用它才有用，否則它不會顯示</summary>
        public int SNColumn_Width = 65;
        /// <summary>小計欄高度，只有啟用它才顯示大計提示</summary>
        public int SumRow_Height = 65;
        /// <summary>標題的高度</summary>
        public int Title_Height = 60;
        /// <summary>標題文字顔色</summary>
        public Color Title_TextColor = new Android.Graphics.Color(140, 10, 130);
        /// <summary>標題文字大小</summary>
        public int Title_TextSize = 18;
        /// <summary>標題的GravityFlags置中</summary>
        public GravityFlags Title_GravityFlags = GravityFlags.Center;
        /// <summary>列内容高度</summary>
        public int DataRow_Height = 45;
        /// <summary>列内容文字颜色</summary>
        public Color DataRow_TextColor = new Android.Graphics.Color(70, 70, 70);
        /// <summary>列内容文字大小</summary>
        public int DataRow_TextSize = 16;
        /// <summary>列内容的GravityFlags置中</summary>
        public GravityFlags DataRow_GravityFlags = GravityFlags.Center;
        /// <summary>栏位清单，每一栏的设定都由这里。</summary>
        public List<DataGridColumn> DataGroidColumnList = new List<DataGridColumn>();

        /// <summary>标题列的文字列表，依据栏位数量而决定，与特性DataGroidColumnList连动。</summary>
        public List<TextView> Title_TextView_List = new List<TextView>();
        /// <summary>小计列的文字列表，依据栏位数量而决定，与特性DataGroidColumnList连动。</summary>
        public List<TextView> RowSum_TextView_List = new List<TextView>();
        /// <summary>来源数据，这个我们会实时连动，所以你可以当成属性使用，随你高兴存取这个DataTable，直接反应到画面上。</summary>
        public System.Data.DataTable SourceData;
        /// <summary>列内容的ListView</summary>
        public User_ListView DataGrid_ListView;
        /// <summary>Datagridview的父层Layout，要设定交由Touch事件，以求滚动畅通。</summary>
        public ScrollView ParentScroll;
        /// <summary>Android环境数据实体</summary>
        private Context Grid_Context;
        /// <summary>标题列的Layout</summary>
        private LinearLayout Title_Layout;
        /// <summary>小计列的Layout</summary>
        private LinearLayout SumRow_Layout;
        /// <summary>整体的外层Layout</summary>
        private FrameLayout Main_FrameLayout;
        /// <summary>分页下载时的等待对话框</summary>
        private User_ProgressBarDialog Paging_ProgressDialog;
        /// <summary>
        /// Cleared by the Cancel button of the paging progress dialog. The background query still
        /// runs to the end, but Paging_SelectData_Thread then drops its rows instead of appending
        /// them.
        /// </summary>
        private bool IsPaging_Continue = true;



        /// <summary>宣告一个建构子</summary>
        /// <param name="context">Android环境数据实体</param>
        public DataGrid_HorizontalScrollView(Context context) : base(context)
        {
            // The context is kept for building every child view and dialog later, and is cast to
            // Activity when inflating layouts and posting work back to the UI thread.
            Grid_Context = context;
            try
            {
                // The paging state starts out disabled and empty, so DataAdd_Handler returns early
                // until Set_SourceDataTable supplies real paging values.
                this.Paging_DataCount = 0;
                this.Paging_SelectSql = "";
                this.Paging_SelectRowNum = 0;
                this.Paging_ID_Value = 0;
                this.Paging_Temporary_TableName = "";
                this.Paging_AutoID_Name = "";
                this.IsPaging = false;
            }
            catch
            {
            }
        }

        /// <summary>直接从格式化字串设定DataGroidColumnList，每栏位有不同颜色，字体，功能等，超级细致，用设定字串的方式</summary>
        /// <param name="Set_String">传入捐格式化字串</param>
        public void SetDataGroidColumn(string Set_String)
        {
            // Parses a column definition string. Columns are separated by ',' or ';', and fields
            // within a column by '/', in the order title/bind
            // column/width/type/decimals/show/sum/alignment. Any field that is missing or fails to
            // parse keeps the default set just before its try block.
            try
            {
                // Turning ';' into ',' lets either character separate columns, so
                // "A/a/100/S/-1/1;B/b/80/I/0/1" and "A/a/100/S/-1/1,B/b/80/I/0/1" give the same
                // two columns.
                Set_String = Set_String.Replace(";", ",");
                // The list is emptied before parsing, so the string replaces every earlier column
                // setting rather than adding to it.
                this.DataGroidColumnList.Clear();
                //逐个取出每笔栏位值
                string[] ColList = Set_String.Split(',');
                foreach (string SingerI in ColList)
                {
                    // Example: "Qty/QTY/120/I/0/1/0/2" gives title Qty, bind column QTY, width
                    // 120, type I, 0 decimals, shown, summed and right aligned.
                    string[] ColumnValues = SingerI.Split('/');
                    string ColumnTitle = "";
                    int ColumnWidth = 0;
                    string DisplayColumnName = "";
                    string DataType = "";
                    bool IsSumData = false;
                    int DataColumn_Decimal_Num = -1;
                    int Column_Show = 0;
                    GravityFlags DataGravity = GravityFlags.Center;
                    //ColumnTitle栏位
                    try
                    {
                        // Reading a missing index throws IndexOutOfRangeException, and the empty
                        // catch blocks turn a short definition into default values instead of a
                        // failure.
                        ColumnTitle = ColumnValues[0].ToString();
                    }
                    catch
                    {

                    }
                    //DataColumn_BindColumn
                    try
                    {
                        DisplayColumnName = ColumnValues[1].ToString();
                    }
                    catch
                    {
                    }
                    //ColumnWidth栏位
                    try
                    {
                        // A width that is not an integer, such as "12a", leaves ColumnWidth at 0.
                        ColumnWidth = Convert.ToInt32(ColumnValues[2].ToString());
                    }
                    catch
                    {
                    }
                    //DataType栏位
                    try
                    {
                        DataType = ColumnValues[3].ToString();
                    }
                    catch
                    {
                    }
                    //Column_Decimal_Num
                    try
                    {
                        DataColumn_Decimal_Num = Convert.ToInt32(ColumnValues[4].ToString());
                    }
                    catch
                    {
                    }
                    //Column_Show栏位
                    try
                    {
                        // Any nonzero integer shows the column. A value of 0, a missing field or a
                        // non-number leaves Column_Show at 0, and the column is then skipped at
                        // the end of the loop.
                        if (Convert.ToInt32(ColumnValues[5].ToString()) != 0)
                        {
                            Column_Show = 1;
                        }
                    }
                    catch
                    {
                    }
                    //IsSumData栏位
                    try
                    {
                        // Only the exact text "0" in this field turns the subtotal on; any other
                        // value or a missing field leaves IsSumData false.
                        if (ColumnValues[6].ToString() == "0")
                        {
                            IsSumData = true;
                        }
                    }
                    catch
                    {
                    }
                    //DataGravity栏位
                    try
                    {
                        // "0" maps to CenterVertical, which the column dialog shows as left
                        // aligned, and "2" maps to right plus vertical center. Any other value
                        // keeps the default Center.
                        if (ColumnValues[7].ToString() == "0")
                        {
                            DataGravity = GravityFlags.CenterVertical;
                        }
                        if (ColumnValues[7].ToString() == "2")
                        {
                            DataGravity = GravityFlags.Right | GravityFlags.CenterVertical;
                        }
                    }
                    catch
                    {
                    }
                    // Hidden columns are not stored at all, so they do not appear in the column
                    // dialog either.
                    if (Column_Show == 1)
                    {
                        DataGridColumn New_Column = new DataGridColumn(ColumnTitle, ColumnWidth, DisplayColumnName, DataType, DataColumn_Decimal_Num, IsSumData, DataGravity);
                        DataGroidColumnList.Add(New_Column);
                    }
                }
                // The list being passed is this.DataGroidColumnList itself. The call only runs
                // ShowColumns and does not rebind the rows.
                SetDataGroidColumn(DataGroidColumnList);
            }
            catch
            {
                // Reached only for failures outside the per-field try blocks, for example a null
                // Set_String.
                Global_Variables.FunctionSet.MessgeError(Grid_Context, null, "Datagridview Setting Error", "", "", true);
            }
        }

        /// <summary>直接从数据库的表的栏位来设定DataGroidColumnList，栏位值可全部拉进来，那么，颜色，宽度都是预设而已，有需求的再用上述的函式设定</summary>
        /// <param name="Show_DataTable">传入数据库表</param>
        public void SetDataGroidColumn(System.Data.DataTable Show_DataTable)
        {
            // Builds one shown column per DataTable column, in schema order. Each column has width
            // 200, no subtotal, center alignment and a type code taken from the .NET type name of
            // the column.
            try
            {
                this.DataGroidColumnList.Clear();
                for (int I = 0; I < Show_DataTable.Columns.Count; I++)
                {
                    System.Data.DataColumn Column = Show_DataTable.Columns[I];
                    string ColumnTitle = "";
                    int ColumnWidth = 0;
                    string DataType = "";
                    string DisplayColumnName = "";
                    bool IsSumData = false;
                    int DataColumn_Decimal_Num = -1;
                    GravityFlags DataGravity = GravityFlags.Center;
                    int Column_Show = 0;
                    //列標題
                    try
                    {
                        // The ColumnName is used both as the title and as the bind column, so the
                        // cells read the field of the same name.
                        ColumnTitle = Column.ColumnName;
                    }
                    catch
                    { }
                    try
                    {
                        DisplayColumnName = Column.ColumnName;
                    }
                    catch
                    { }

                    //宽度
                    try
                    {
                        ColumnWidth = 200;
                    }
                    catch
                    { }
                    //类型型别
                    try
                    {
                        // DataType.Name is the CLR type name, for example "Double" or "Int32".
                        // Upper-cased, "Double" gives "N", "Int32" gives "I", "String" gives "S"
                        // and "DateTime" gives "T". Names that no case matches, such as "Boolean"
                        // or "Guid", fall to the default "S".
                        switch (Column.DataType.Name.ToUpper())
                        {
                            case "DOUBLE":
                            case "DECIMAL":
                            case "MONEY":
                            case "BYTE":
                            case "SINGLE":
                            case "FLOAT":
                            case "CURRENCY":
                                DataType = "N";
                                break;
                            case "SMALLINT":
                            case "INTEGER":
                            case "INT":
                            case "TINYINT":
                            case "INT16":
                            case "INT32":
                            case "INT64":
                                DataType = "I";
                                break;
                            case "STRING":
                            case "NVARCHAR":
                            case "CHAR":
                            case "VARCHAR":
                            case "CHARACTER":
                                DataType = "S";
                                break;
                            case "DATETIME":
                            case "DATA_TIME":
                            case "DATETIME2":
                            case "MYDATA":
                                DataType = "T";
                                break;
                            default:
                                DataType = "S";
                                break;
                        }
                    }
                    catch
                    { }
                    //小数点数
                    try
                    {
                        DataColumn_Decimal_Num = -1;
                    }
                    catch
                    { }
                    //是栏否须显示
                    try
                    {
                        Column_Show = 1;
                    }
                    catch
                    { }
                    //栏总和
                    try
                    {
                        IsSumData = false;
                    }
                    catch
                    { }
                    // Column_Show is always 1 here, so every schema column is added.
                    if (Column_Show == 1)
                    {
                        DataGridColumn New_Column = new DataGridColumn(ColumnTitle, ColumnWidth, DisplayColumnName, DataType, DataColumn_Decimal_Num, IsSumData, DataGravity);
                        DataGroidColumnList.Add(New_Column);
                    }
                }
                // As with the string overload, this only rebuilds the title and subtotal views.
                // Set_SourceDataTable or ReShowDataGroid must still be called to show rows.
                SetDataGroidColumn(DataGroidColumnList);
            }
            catch
            {
                Global_Variables.FunctionSet.MessgeError(Grid_Context, null, "Datagridview Setting Error", "", "", true);
            }
        }
        
        /// <summary>直接从格式字段集合陣列设定DataGroidColumnList，栏位值可全部拉进来，那么，颜色，宽度都是预设而已，有需求的再用上述的函式设定</summary>
        /// <param name="ColumnTypeList">传入结构陣列</param>
        public void SetDataGroidColumn(List<DataGridColumn> ColumnTypeList)
        {
            // The given list becomes the grid's own list with no copy, so later edits, including
            // the serial-number insert done by ShowColumns, are seen through the caller's list as
            // well.
            try
            {
                this.DataGroidColumnList = ColumnTypeList;
                // Only the column views are rebuilt here; the data rows are not bound until
                // ShowDataRows runs.
                ShowColumns();
            }
            catch
            { }
        }



        /// <summary>设定资料填入，这里的资料会直接绑定到列上并且显示出来。</summary>
        /// <param name="SourceTable">资料绑定的表</param>
        public void Set_SourceDataTable(DataTable SourceTable, bool Paging = false, string SelectSql = "", int SelectRowNum = 0, int ID_Value = 0, int DataCount = 0, string AutoID_Name = "", string Temporary_TableName = "")
        {
            // Stores the paging state and the table, then runs ShowDataRows only. The columns must
            // already be set, because the ListView width and the adapter both come from
            // DataGroidColumnList.
            try
            {
                try
                {
                    // Paging example: 50 rows already loaded out of 500, with SelectRowNum 50,
                    // ID_Value 50 and DataCount 500. DataAdd_Handler keeps asking for 50 more rows
                    // at a time until the row count or ID_Value reaches 500.
                    this.Paging_DataCount = DataCount;
                    this.Paging_SelectSql = SelectSql;
                    this.Paging_SelectRowNum = SelectRowNum;
                    this.Paging_ID_Value = ID_Value;
                    this.Paging_Temporary_TableName = Temporary_TableName;
                    this.Paging_AutoID_Name = AutoID_Name;
                    this.IsPaging = Paging;
                }
                catch
                { }
                // The grid keeps a reference to the table rather than a copy, and it passes that
                // reference on to the adapter with ref.
                this.SourceData = SourceTable;
                ShowDataRows();
            }
            catch
            {
            }
        }


        /// <summary>直接黏栏位以及列值变更绑定栏位</summary>
        public void SetColumnBindName(int ColumnIndex, string BindColumn)
        {
            // ColumnIndex counts the serial column when it is shown. An index at or past the end
            // is ignored, and a negative index throws inside the try and is ignored as well.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                // Re-binding to the same column name is skipped, which avoids a full redraw.
                if (this.DataGroidColumnList[ColumnIndex].DataColumn_BindColumn == BindColumn)
                {
                    return;
                }

                // The element is read, changed and then written back into the list. This keeps the
                // change whether DataGridColumn is a value type or a reference type.
                DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                Temp_Column.DataColumn_BindColumn = BindColumn;
                this.DataGroidColumnList[ColumnIndex] = Temp_Column;
                // Changing the bind column affects the cell content, so both the columns and the
                // rows are rebuilt.
                this.ReShowDataGroid();
            }
            catch
            {
            }            
        }
        /// <summary>直接变更栏位的连示文字，除去标题外，无其他地方的设定不会受影响。</summary>
        public void SetColumnTitle(int ColumnIndex, string _Text)
        {
            // Only the title TextView is changed in place, with no redraw, so the index must also
            // be valid in Title_TextView_List. The indexes of the two lists match because
            // ShowColumns builds one title per column in the same order.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                if (this.DataGroidColumnList[ColumnIndex].DataColumn_Title_Text == _Text)
                {
                    return;
                }

                DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                Temp_Column.DataColumn_Title_Text = _Text;
                this.DataGroidColumnList[ColumnIndex] = Temp_Column;
                this.Title_TextView_List[ColumnIndex].Text = _Text;
            }
            catch
            {
            }
        }
        /// <summary>直接变更栏位宽度，并且内容会重整。假如是要变更全部的栏位，应考虑一同先更变DataGroidColumnList集合，再做重整，那么速度会更快。</summary>
        public void SetColumnWidth(int ColumnIndex, int _Width)
        {
            // A width change needs a full rebuild, since the title cells, the subtotal cells, the
            // ListView width and every row depend on it. When changing many columns, edit
            // DataGroidColumnList directly and call ReShowDataGroid once.
            try
            {
                if (this.DataGroidColumnList.Count <= ColumnIndex)
                {
                    return;
                }
                if (this.DataGroidColumnList[ColumnIndex].ColumnWidth == _Width)
                {
                    return;
                }

                DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                Temp_Column.ColumnWidth = _Width;
                this.DataGroidColumnList[ColumnIndex] = Temp_Column;
                this.ReShowDataGroid();
            }
            catch
            {

            }
        }

        /// <summary>直接做重新显示的函式，假如栏位的很多条件改变，那么需要重整的话，在外面做呼叫这个函式，否则也可以在使用Set_SourceDataTable()。</summary>
        public void ReShowDataGroid()
        {
            // The order matters. ShowColumns may insert the serial column and refills
            // RowSum_TextView_List, and ShowDataRows then reads both for its width sum, its
            // subtotals and the new adapter.
            ShowColumns();
            ShowDataRows();
        }




        

        /// <summary>內部的連示資料行元件，會在這裡做重新繪製，在設定資料來源的時候，或是初始化的時候，需要做重新呼叫。</summary>
        void ShowDataRows()
        {
            // Binds SourceData to the ListView through a new adapter and fills in the subtotal
            // row. SourceData must not be null, or the row loop throws and the error is reported
            // through MessgeError.
            try
            {
                // The frame is created lazily both here and in ShowColumns, so either method can
                // run first. The -1 values are MATCH_PARENT.
                if (Main_FrameLayout == null)
                {
                    Main_FrameLayout = new FrameLayout(Grid_Context);
                    this.AddView(Main_FrameLayout);
                    Main_FrameLayout.LayoutParameters.Height = -1;
                    Main_FrameLayout.LayoutParameters.Width = -1;
                }

                // The total of the raw column widths, for example 65 + 120 + 200 = 385. It is then
                // converted with GetAndroid_Width to size the ListView.
                int LayoutWidth = 0;
                for (int I = 0; I < DataGroidColumnList.Count; I++)
                {
                    DataGridColumn Temp_Column = DataGroidColumnList[I];
                    LayoutWidth += Temp_Column.ColumnWidth;
                }

                #region 內容列
                if (this.DataGrid_ListView == null)
                {
                    // ParentScroll is handed to User_ListView when the list is created, so it must
                    // be set before the first call that creates the list.
                    this.DataGrid_ListView = new User_ListView(Grid_Context, this.ParentScroll);
                    Main_FrameLayout.AddView(this.DataGrid_ListView);
                    // The height is MATCH_PARENT. The top margin is Title_Height + 1 so the rows
                    // start below the title row, and the bottom margin is SumRow_Height + 1 when
                    // the subtotal row is shown, or 1 when it is not.
                    this.DataGrid_ListView.LayoutParameters.Height = -1;
                    this.DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                    this.DataGrid_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    if (this.IsShow_SumRow == true)
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(this.SumRow_Height + 1));
                    }
                    else
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, 1);
                    }
                }
                else
                {
                    // The old adapter is detached before the width and margins are set again, and
                    // a new adapter is attached further down.
                    this.DataGrid_ListView.Adapter = null;
                    this.DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                    if (this.IsShow_SumRow == true)
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(this.SumRow_Height + 1));
                    }
                    else
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, 1);
                    }
                }

                try
                {
                    if (this.DataGrid_ListView != null)
                    {
                        if (this.DataListView_ItemClick != null)
                        {
                            // Removing the handler before adding it again means that repeated
                            // redraws leave exactly one subscription, so a click is not reported
                            // several times.
                            this.DataGrid_ListView.ItemClick -= this.DataListView_ItemClick;
                            this.DataGrid_ListView.ItemClick += this.DataListView_ItemClick;
                        }
                        if (this.DataListView_ItemLongClick != null)
                        {
                            this.DataGrid_ListView.ItemLongClick -= this.DataListView_ItemLongClick;
                            this.DataGrid_ListView.ItemLongClick += this.DataListView_ItemLongClick;
                        }
                    }
                }
                catch
                {
                }



                // Each wrapper keeps the DataRow together with its position in SourceData. The
                // paging code later continues the numbering from the adapter's count.
                List<DataGrodRowList> DataGrodRowList_List = new List<DataGrodRowList>();
                for (int I = 0; I < SourceData.Rows.Count; I++)
                {
                    DataGrodRowList SingerI = new DataGrodRowList();
                    SingerI.SourceRow = this.SourceData.Rows[I];
                    SingerI.Index = I;
                    DataGrodRowList_List.Add(SingerI);
                }
                // Subtotals are recomputed on every redraw by walking every row.
                // RowSum_TextView_List is empty when the subtotal row is hidden.
                if (this.IsShow_SumRow == true)
                {
                    for (int RowSumIndex = 0; RowSumIndex < this.RowSum_TextView_List.Count; RowSumIndex++)
                    {
                        try
                        {
                            TextView Temp_TextView = this.RowSum_TextView_List[RowSumIndex];
                            // The Tag holds the column index set in ShowColumns, so each subtotal
                            // cell finds its own column settings.
                            int ColumnIndex = Convert.ToInt32(Temp_TextView.Tag.ToString());
                            DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                            if (Temp_Column.IsSumData == true)
                            {
                                double TempTotal = 0;
                                for (int RowI = 0; RowI < SourceData.Rows.Count; RowI++)
                                {
                                    try
                                    {
                                        // Values that cannot be turned into a double, such as
                                        // DBNull or non-numeric text, throw and are skipped. For
                                        // rows 1.5, DBNull and 2, the total is 3.5.
                                        TempTotal += Convert.ToDouble(SourceData.Rows[RowI][Temp_Column.DataColumn_BindColumn]);
                                    }
                                    catch
                                    {
                                    }
                                }
                                Temp_TextView.Text = Global_Variables.FunctionSet.DecmailToString(TempTotal.ToString());
                                try
                                {
                                    // If the text written by DecmailToString parses as a double,
                                    // it is rounded to 2 places with Math_Round. Otherwise the
                                    // first text stays.
                                    Temp_TextView.Text = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Temp_TextView.Text), 2).ToString();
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
                }
                
                // A new adapter is built on each redraw. It shares the row wrappers, the current
                // column list and the source table reference.
                DataGrodRow_ItemAdapter DataGrodRow_ItemAdapter1 = new DataGrodRow_ItemAdapter(Grid_Context, DataGrodRowList_List, this.DataGroidColumnList, ref this.SourceData);
                DataGrodRow_ItemAdapter1.Highlight_Color = this.Highlight_Color;
                DataGrodRow_ItemAdapter1.Highlight_List = this.Highlight_List;
                DataGrodRow_ItemAdapter1.ItemHeight = this.DataRow_Height;
                DataGrodRow_ItemAdapter1.Text_Color = this.DataRow_TextColor;
                DataGrodRow_ItemAdapter1.Text_Size = this.DataRow_TextSize;
                DataGrodRow_ItemAdapter1.GravityType = this.DataRow_GravityFlags;
                this.DataGrid_ListView.Adapter = DataGrodRow_ItemAdapter1;
                // The subscription is made on the new adapter, so paging requests come only from
                // the adapter that is currently attached.
                DataGrodRow_ItemAdapter1.DataAdd_Event += new EventHandler(DataAdd_Handler);

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure in the redraw, including a missing SourceData or ListView, ends up
                // here as a message to the user.
                Global_Variables.FunctionSet.MessgeError(Grid_Context, ex, "", "DataGrid重Render發生錯誤了", "", false);
            }


        }




        /// <summary>重新输算小计栏位的FUNC</summary>
        public void Re_SetSumLayout()
        {
            // Refreshes the subtotals without rebuilding the rows, using DataTable.Compute over
            // SourceData. Call it after changing values in SourceData.
            try
            {
                if (this.IsShow_SumRow == true)
                {
                    for (int RowSumIndex = 0; RowSumIndex < this.RowSum_TextView_List.Count; RowSumIndex++)
                    {
                        try
                        {
                            TextView Temp_TextView = this.RowSum_TextView_List[RowSumIndex];
                            int ColumnIndex = Convert.ToInt32(Temp_TextView.Tag.ToString());
                            DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                            if (Temp_Column.IsSumData == true)
                            {
                                // The bind column name is put straight into the expression, so it
                                // must be a name that Compute can parse. On a table with no rows,
                                // Compute returns DBNull, which reaches DecmailToString as an
                                // empty string.
                                object SumVar = this.SourceData.Compute("Sum(" + Temp_Column.DataColumn_BindColumn + ")", "");
                                Temp_TextView.Text = Global_Variables.FunctionSet.DecmailToString(SumVar.ToString());
                                try
                                {
                                    // Any failure is caught for that cell alone, which leaves its
                                    // text as DecmailToString returned it.
                                    Temp_TextView.Text = Global_Variables.FunctionSet.Double_Round(Temp_TextView.Text, 2).ToString();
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
                }
            }
            catch
            { }
        }




        /// <summary>内部控件绘制，建立标题列、小计列以及列内容的ListView。除非是全面更新栏位格式才会呼叫</summary>
        private void ShowColumns()
        {
            // Rebuilds the title row and the subtotal row from DataGroidColumnList and resets the
            // ListView, leaving it without an adapter. An empty list returns at once and leaves
            // the old views in place.
            try
            {
                if (DataGroidColumnList.Count == 0)
                {
                    return;
                }
                if (Main_FrameLayout == null)
                {
                    Main_FrameLayout = new FrameLayout(Grid_Context);
                    this.AddView(Main_FrameLayout);
                    Main_FrameLayout.LayoutParameters.Height = -1;
                    Main_FrameLayout.LayoutParameters.Width = -1;

                }
                #region Column修改 && 序号


                // The serial column is inserted only when it is enabled, its bind column is empty
                // and no column already has its data type. The last test stops a second copy from
                // being inserted on later redraws, or when the dialog has rebuilt the list.
                if (IsShow_RowSN == true && RowSN_Format.DataColumn_BindColumn == "" && !DataGroidColumnList.Any(C => C.DataColumn_DataType == RowSN_Format.DataColumn_DataType))
                {
                    RowSN_Format.DataColumn_BindColumn = "";
                    RowSN_Format.ColumnWidth = SNColumn_Width;
                    DataGroidColumnList.Insert(0, RowSN_Format);
                }
                


                // Both view lists are rebuilt from scratch, which keeps their indexes matched to
                // DataGroidColumnList. SetColumnTitle and the subtotal loops rely on this.
                Title_TextView_List.Clear();
                RowSum_TextView_List.Clear();
                if (this.Title_Layout == null)
                {
                    this.Title_Layout = new LinearLayout(Grid_Context);
                    Main_FrameLayout.AddView(Title_Layout);
                    Title_Layout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(Title_Height);
                    // -2 is WRAP_CONTENT. It is replaced below by the converted total width once
                    // all the title cells have been added.
                    Title_Layout.LayoutParameters.Width = -2;
                    Title_Layout.Orientation = Orientation.Horizontal;
                }
                else
                {
                    Title_Layout.RemoveAllViews();
                }

                int LayoutWidth = 0;
                for (int I = 0; I < DataGroidColumnList.Count; I++)
                {
                    DataGridColumn Temp_Column = DataGroidColumnList[I];
                    TextView TextView1 = new TextView(Grid_Context);
                    Title_Layout.AddView(TextView1);
                    TextView1.TextSize = Title_TextSize;
                    TextView1.SetTextColor(Title_TextColor);
                    TextView1.Gravity = Title_GravityFlags;
                    TextView1.Text = Temp_Column.DataColumn_Title_Text;
                    TextView1.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(Temp_Column.ColumnWidth);
                    TextView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(Title_Height);
                    // The Tag keeps the column index. The first cell uses the drawable with the
                    // left border, and the others use Grid_Cell_CSS_Bottom2.
                    TextView1.Tag = I;
                    TextView1.SetSingleLine(true);
                    if (I == 0)
                    {
                        TextView1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                    }
                    else
                    {
                        TextView1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                    }
                    LayoutWidth += Temp_Column.ColumnWidth;
                    Title_TextView_List.Add(TextView1);
                    // The new views get a fresh LongClick subscription each time. The old title
                    // views were removed by RemoveAllViews, so their handlers are not reused.
                    TextView1.LongClick += new EventHandler<View.LongClickEventArgs>(TitleText_LongClick);
                }

                // The subtotal row is always thrown away and built again. This way turning
                // IsShow_SumRow off removes it, and a change in the columns gives it new cells.
                if (this.SumRow_Layout != null)
                {
                    try
                    {
                        Main_FrameLayout.RemoveView(this.SumRow_Layout);
                        this.SumRow_Layout.RemoveAllViews();
                        this.SumRow_Layout.Dispose();
                        this.SumRow_Layout = null;
                    }
                    catch
                    { }
                }

                if (this.IsShow_SumRow == true && this.SumRow_Layout == null)
                {
                    this.SumRow_Layout = new LinearLayout(Grid_Context);
                    Main_FrameLayout.AddView(SumRow_Layout);
                    SumRow_Layout.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(SumRow_Height);
                    SumRow_Layout.LayoutParameters.Width = -2;
                    SumRow_Layout.Orientation = Orientation.Horizontal;
                    SumRow_Layout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                    SumRow_Layout.SetHorizontalGravity(GravityFlags.Bottom);
                    (SumRow_Layout.LayoutParameters as FrameLayout.LayoutParams).Gravity = GravityFlags.Bottom;

                    for (int I = 0; I < DataGroidColumnList.Count; I++)
                    {
                        DataGridColumn Temp_Column = DataGroidColumnList[I];
                        TextView TextView1 = new TextView(Grid_Context);
                        SumRow_Layout.AddView(TextView1);
                        TextView1.TextSize = DataRow_TextSize;
                        TextView1.SetTextColor(Title_TextColor);
                        TextView1.Gravity = Title_GravityFlags;
                        TextView1.Text = "";
                        TextView1.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(Temp_Column.ColumnWidth);
                        TextView1.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(SumRow_Height);
                        // The subtotal cells carry the same column index Tag that the subtotal
                        // loops in ShowDataRows, Re_SetSumLayout and the paging code read.
                        TextView1.Tag = I;
                        if (I == 0)
                        {
                            // The first cell shows a subtotal label only when that column is not
                            // summed itself, so a summed first column shows its total instead.
                            if (Temp_Column.IsSumData == false)
                            {
                                TextView1.Text = "小計：";
                            }

                            TextView1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                        }
                        else
                        {
                            TextView1.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        }

                        RowSum_TextView_List.Add(TextView1);
                    }
                }

                // The title row, the frame and the subtotal row all share the same converted total
                // width, so the horizontal scroll covers every column.
                this.Title_Layout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                this.Main_FrameLayout.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);

                #endregion

                #region ListView && Adapter
                if (this.DataGrid_ListView == null)
                {
                    this.DataGrid_ListView = new User_ListView(Grid_Context, this.ParentScroll);
                    Main_FrameLayout.AddView(this.DataGrid_ListView);
                    this.DataGrid_ListView.LayoutParameters.Height = -1;
                    this.DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                    this.DataGrid_ListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    if (this.IsShow_SumRow == true)
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(this.SumRow_Height + 1));
                    }
                    else
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, 1);
                    }
                }
                else
                {
                    // Clearing the old adapter's items before detaching it empties the visible
                    // list. If Adapter is null or of another type, the cast gives null, and the
                    // throw is caught.
                    try
                    {
                        (DataGrid_ListView.Adapter as DataGrodRow_ItemAdapter).ListItem.Clear();
                        (DataGrid_ListView.Adapter as DataGrodRow_ItemAdapter).NotifyDataSetChanged();
                    }
                    catch
                    { }
                    // The list is left without an adapter until ShowDataRows attaches a new one,
                    // so ShowColumns alone shows an empty grid.
                    this.DataGrid_ListView.Adapter = null;
                    this.DataGrid_ListView.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(LayoutWidth);
                    if (this.IsShow_SumRow == true)
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, Global_Variables.FunctionSet.GetAndroid_Height(this.SumRow_Height + 1));
                    }
                    else
                    {
                        (this.DataGrid_ListView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, Global_Variables.FunctionSet.GetAndroid_Height(this.Title_Height + 1), 0, 1);
                    }
                }

                try
                {
                    if (this.DataGrid_ListView != null)
                    {
                        if (this.DataListView_ItemClick != null)
                        {
                            this.DataGrid_ListView.ItemClick -= this.DataListView_ItemClick;
                            this.DataGrid_ListView.ItemClick += this.DataListView_ItemClick;
                        }
                        if (this.DataListView_ItemLongClick != null)
                        {
                            this.DataGrid_ListView.ItemLongClick -= this.DataListView_ItemLongClick;
                            this.DataGrid_ListView.ItemLongClick += this.DataListView_ItemLongClick;
                        }
                    }
                }
                catch
                {
                }
                #endregion
            }
            catch
            {

            }
        }











        ///------------------------------------------
        /// 以下为各种事件
        ///------------------------------------------
        /// <summary>下拉的Click事件</summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Opens the alignment picker for an alignment cell of the column dialog. The choice is
            // written back into that EditText as text, and the Reset button later parses it.
            try
            {
                EditText ComBox_EditText = (EditText)sender;
                Android.Views.InputMethods.InputMethodManager Input_Manager = (Android.Views.InputMethods.InputMethodManager)Grid_Context.GetSystemService(Context.InputMethodService);
                // The cell is not meant for typing, so the soft keyboard is hidden as soon as it
                // is tapped.
                Input_Manager.HideSoftInputFromWindow(ComBox_EditText.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                Input_Manager.Dispose();
                // The global System_IsDialogState flag is shared with other code. A tap that finds
                // it set only clears it and shows nothing, and the tap after that opens the
                // picker.
                if (Global_Variables.CommonVariable.System_IsDialogState == true)
                {
                    Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }
                Global_Variables.CommonVariable.System_IsDialogState = true;


                // These three labels, center, left and right, must match the texts written in
                // SetChange_ColumnList and parsed by the Reset button.
                string[] Strs = new string[] { "居中", "靠左", "靠右" };

                User_Dialog Gravity_Dialog = new User_Dialog(Grid_Context, Resource.Style.MyDialog);
                Gravity_Dialog.SetTitle("請選擇對齊方式");
                Gravity_Dialog.SetTitleSize(25);
                Gravity_Dialog.SetListView_CheckBox(Strs,
                    (sender1, e1) =>
                    {
                        try
                        {
                            // e1.Position indexes Strs, so the order of the list items must match
                            // the order of the array.
                            ComBox_EditText.Text = Strs[e1.Position].ToString();

                        }
                        catch
                        {

                        }
                    }
                    , false, false, true);


                Gravity_Dialog.Show();



            }
            catch (Exception)
            {
            }
        }


        /// <summary>不呼叫输入法的Focus事件</summary>
        public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Hides the keyboard only when a field gains focus. A lost focus or a null sender
            // returns at once.
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus == false)
            {
                return;
            }
            try
            {
                EditText ComBox_EditText = (EditText)sender;
                Android.Views.InputMethods.InputMethodManager Input_Manager = (Android.Views.InputMethods.InputMethodManager)Grid_Context.GetSystemService(Context.InputMethodService);
                Input_Manager.HideSoftInputFromWindow(ComBox_EditText.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                Input_Manager.Dispose();
            }
            catch (Exception)
            {

            }
        }



        /// <summary>长按标题时调这个事件，弹出修改栏位设定的对话框</summary>
        public void SetChange_ColumnList()
        {
            // Builds an editable table with one row per column: order number, title, width,
            // decimals and alignment. Reset applies the edits as a new column list, and Cancel
            // only raises ReductionColumnList_Event.
            try
            {
                // Each inner list holds the five EditTexts of one column, in the fixed order
                // order-number, title, width, decimals, alignment. Reset reads them by position 0
                // to 4.
                List<List<EditText>> CtrlList_Edit = new List<List<EditText>>();
                LinearLayout Root_Layout = new LinearLayout(Grid_Context);
                // The context must be an Activity, or the cast throws, the outer catch ends the
                // method and no dialog appears.
                View DialogView = ((Activity)Grid_Context).LayoutInflater.Inflate(Resource.Layout.DataGrid_Column_Seting, Root_Layout, false);
               
                LinearLayout DataGrid_Column_Seting_List = DialogView.FindViewById<LinearLayout>(Resource.Id.DataGrid_Column_Seting_Layout);
                LinearLayout DataGridColumnSetingLayout1 = DialogView.FindViewById<LinearLayout>(Resource.Id.DataGrid_Column_Seting_Layout1);
                TextView DataGridColumnSetingRowNum = DialogView.FindViewById<TextView>(Resource.Id.DataGrid_Column_Seting_RowNum);
                TextView DataGridColumnSetingTitle = DialogView.FindViewById<TextView>(Resource.Id.DataGrid_Column_Seting_Title);
                TextView DataGridColumnSetingWidth = DialogView.FindViewById<TextView>(Resource.Id.DataGrid_Column_Seting_Width);
                TextView DataGridColumnSetingNumber = DialogView.FindViewById<TextView>(Resource.Id.DataGrid_Column_Seting_Number);
                TextView DataGridColumnSetingGravityFlags = DialogView.FindViewById<TextView>(Resource.Id.DataGrid_Column_Seting_GravityFlags);

                DataGridColumnSetingRowNum.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                DataGridColumnSetingTitle.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGridColumnSetingWidth.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGridColumnSetingNumber.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                DataGridColumnSetingGravityFlags.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);



                //程式改栏
                for (int I = 0; I < DataGroidColumnList.Count; I++)
                {
                    LinearLayout LinearLayout1 = new LinearLayout(Grid_Context);
                    DataGrid_Column_Seting_List.AddView(LinearLayout1);
                    LinearLayout1.Orientation = Orientation.Horizontal;
                    // The new rows and cells copy the LayoutParameters of the header views in the
                    // inflated layout, so each column of the editor lines up with its header.
                    LinearLayout1.LayoutParameters = DataGridColumnSetingLayout1.LayoutParameters;

                    LinearLayout LinearLayout2 = new LinearLayout(Grid_Context);
                    LinearLayout LinearLayout3 = new LinearLayout(Grid_Context);
                    LinearLayout LinearLayout4 = new LinearLayout(Grid_Context);
                    LinearLayout LinearLayout5 = new LinearLayout(Grid_Context);
                    LinearLayout LinearLayout6 = new LinearLayout(Grid_Context);
                    LinearLayout1.AddView(LinearLayout2);
                    LinearLayout1.AddView(LinearLayout3);
                    LinearLayout1.AddView(LinearLayout4);
                    LinearLayout1.AddView(LinearLayout5);
                    LinearLayout1.AddView(LinearLayout6);

                    LinearLayout2.LayoutParameters = DataGridColumnSetingRowNum.LayoutParameters;
                    LinearLayout3.LayoutParameters = DataGridColumnSetingTitle.LayoutParameters;
                    LinearLayout4.LayoutParameters = DataGridColumnSetingWidth.LayoutParameters;
                    LinearLayout5.LayoutParameters = DataGridColumnSetingNumber.LayoutParameters;
                    LinearLayout6.LayoutParameters = DataGridColumnSetingGravityFlags.LayoutParameters;

                    //程式控制项
                    EditText RowNum_EditText = new EditText(Grid_Context);
                    EditText Title_EditText = new EditText(Grid_Context);
                    EditText ColumnWidth_EditText = new EditText(Grid_Context);
                    EditText ColumnDecimalNum_EditText = new EditText(Grid_Context);
                    EditText GravityFlags_EditText = new EditText(Grid_Context);

                    LinearLayout2.AddView(RowNum_EditText);
                    LinearLayout3.AddView(Title_EditText);
                    LinearLayout4.AddView(ColumnWidth_EditText);
                    LinearLayout5.AddView(ColumnDecimalNum_EditText);
                    LinearLayout6.AddView(GravityFlags_EditText);

                    RowNum_EditText.LayoutParameters = DataGridColumnSetingRowNum.LayoutParameters;
                    Title_EditText.LayoutParameters = DataGridColumnSetingTitle.LayoutParameters;
                    ColumnWidth_EditText.LayoutParameters = DataGridColumnSetingWidth.LayoutParameters;
                    ColumnDecimalNum_EditText.LayoutParameters = DataGridColumnSetingNumber.LayoutParameters;
                    GravityFlags_EditText.LayoutParameters = DataGridColumnSetingGravityFlags.LayoutParameters;

                    // The order number starts at the 1-based position of the column, so with no
                    // change Reset keeps the same order.
                    RowNum_EditText.Text = (I + 1).ToString();
                    Title_EditText.Text = DataGroidColumnList[I].DataColumn_Title_Text;
                    ColumnWidth_EditText.Text = DataGroidColumnList[I].ColumnWidth.ToString();
                    ColumnDecimalNum_EditText.Text = DataGroidColumnList[I].DataColumn_Decimal_Num.ToString();

                    // Alignment maps back to text: Center gives center, CenterVertical gives left,
                    // and any other value, including Right|CenterVertical, gives right.
                    if (DataGroidColumnList[I].DataColumn_GravityFlags == GravityFlags.Center)
                    {
                        GravityFlags_EditText.Text = "居中";
                    }
                    else if (DataGroidColumnList[I].DataColumn_GravityFlags == GravityFlags.CenterVertical)
                    {
                        GravityFlags_EditText.Text = "靠左";
                    }
                    else
                    {
                        GravityFlags_EditText.Text = "靠右";
                    }

                    // The alignment cell has no input type and no cursor, so it can only be
                    // changed through the picker opened by ComBox_OnClick.
                    GravityFlags_EditText.SetCursorVisible(false);
                    GravityFlags_EditText.InputType = Android.Text.InputTypes.Null;
                    GravityFlags_EditText.Click += ComBox_OnClick;
                    GravityFlags_EditText.FocusChange += Edit_FocusChange;
                    RowNum_EditText.Gravity = GravityFlags.Center;
                    Title_EditText.Gravity = GravityFlags.Center;
                    ColumnWidth_EditText.Gravity = GravityFlags.Center;
                    ColumnDecimalNum_EditText.Gravity = GravityFlags.Center;
                    GravityFlags_EditText.Gravity = GravityFlags.Center;//置中
                    RowNum_EditText.SetSingleLine(true);
                    Title_EditText.SetSingleLine(true);
                    ColumnWidth_EditText.SetSingleLine(true);
                    ColumnDecimalNum_EditText.SetSingleLine(true);
                    GravityFlags_EditText.SetSingleLine(true);

                    RowNum_EditText.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                    Title_EditText.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                    ColumnWidth_EditText.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                    ColumnDecimalNum_EditText.SetTextColor(Global_Variables.CommonVariable.LabTextColor);
                    GravityFlags_EditText.SetTextColor(Global_Variables.CommonVariable.LabTextColor);

                    RowNum_EditText.TextSize = 15;
                    Title_EditText.TextSize = 15;
                    ColumnWidth_EditText.TextSize = 15;
                    ColumnDecimalNum_EditText.TextSize = 15;
                    GravityFlags_EditText.TextSize = 15;

                    // Number-only input covers the order, width and decimal fields. An empty field
                    // is still possible, and Reset handles it.
                    RowNum_EditText.InputType = Android.Text.InputTypes.ClassNumber;
                    ColumnWidth_EditText.InputType = Android.Text.InputTypes.ClassNumber;
                    ColumnDecimalNum_EditText.InputType = Android.Text.InputTypes.ClassNumber;


                    // The last row uses the bottom-border drawables and the rows above it use the
                    // top ones.
                    if (I == this.DataGroidColumnList.Count - 1)
                    {
                        LinearLayout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                        LinearLayout3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        LinearLayout4.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        LinearLayout5.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        LinearLayout6.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                    }
                    else
                    {
                        LinearLayout2.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP);
                        LinearLayout3.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                        LinearLayout4.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                        LinearLayout5.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                        LinearLayout6.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_TOP2);
                    }

                    RowNum_EditText.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                    Title_EditText.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                    ColumnWidth_EditText.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                    ColumnDecimalNum_EditText.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);
                    GravityFlags_EditText.SetBackgroundResource(Resource.Drawable.EditText_CSS_ALL);

                    // Every cell keeps the original column index I. Reset uses it after sorting to
                    // find the bind column, type and other settings that the editor does not show.
                    RowNum_EditText.Tag = I;
                    Title_EditText.Tag = I;
                    ColumnWidth_EditText.Tag = I;
                    ColumnDecimalNum_EditText.Tag = I;
                    GravityFlags_EditText.Tag = I;

                    List<EditText> Tga = new List<EditText>();
                    Tga.Add(RowNum_EditText);
                    Tga.Add(Title_EditText);
                    Tga.Add(ColumnWidth_EditText);
                    Tga.Add(ColumnDecimalNum_EditText);
                    Tga.Add(GravityFlags_EditText);
                    CtrlList_Edit.Add(Tga);
                }



              

                User_Dialog Column_Dialog = new User_Dialog(Grid_Context, Resource.Style.MyDialog);
                Column_Dialog.SetMessageView(DialogView);
                Column_Dialog.SetTitle("修改欄位設定");
                Column_Dialog.SetButton1("OK", (b, c) =>
                {
                });
                // Cancel does not restore anything here. It only raises ReductionColumnList_Event,
                // leaving the restore to the subscribers.
                Column_Dialog.SetButton2("Cancel", new EventHandler(ReductionColumn_Click));
                Column_Dialog.SetButton3("Reset", (b, c) =>
                {
                    // Any text that cannot be converted, such as an order number out of int range,
                    // throws to the catch below and leaves the columns unchanged.
                    try
                    {

                        #region 依序號以Bubble重新排序
                        //先依序號重新排序
                        for (int I = CtrlList_Edit.Count; I > 0; I--)
                        {
                            // A bubble sort by order number that swaps only when the left number
                            // is larger, so rows with equal numbers keep their old order. For
                            // columns A, B, C given 3, 1, 2, the result is B, C, A.
                            for (int II = 0; II < I - 1; II++)
                            {
                                List<EditText> T1 = CtrlList_Edit[II];
                                List<EditText> T2 = CtrlList_Edit[II + 1];
                                EditText RowNum_EditText1 = T1[0];
                                EditText RowNum_EditText2 = T2[0];
                                // A blank order number is written back into the field as "1",
                                // which moves that column to the front with any other 1s.
                                if (RowNum_EditText1.Text == "")
                                {
                                    RowNum_EditText1.Text = "1";
                                }
                                if (RowNum_EditText2.Text == "")
                                {
                                    RowNum_EditText2.Text = "1";
                                }
                                if (Convert.ToInt32(RowNum_EditText1.Text) > Convert.ToInt32(RowNum_EditText2.Text))
                                {
                                    List<EditText> tList = CtrlList_Edit[II];
                                    CtrlList_Edit[II] = CtrlList_Edit[II + 1];
                                    CtrlList_Edit[II + 1] = tList;
                                }


                            }
                        }
                        #endregion
                        //再将表单显示出来
                        List<DataGridColumn> GC = new List<DataGridColumn>();

                        for (int I = 0; I < CtrlList_Edit.Count; I++)
                        {
                            List<EditText> Ts = CtrlList_Edit[I];

                            DataGridColumn DataGridColumn1 = new DataGridColumn();
                            DataGridColumn1.DataColumn_Title_Text = Ts[1].Text;
                            // A blank width gives 0 and a blank decimal count gives -1, the same
                            // values the string parser uses when those fields are missing.
                            DataGridColumn1.ColumnWidth = Ts[2].Text == "" ? 0 : Convert.ToInt32(Ts[2].Text);
                            DataGridColumn1.DataColumn_Decimal_Num = Ts[3].Text == "" ? -1 : Convert.ToInt32(Ts[3].Text);

                            // QIndex is the original position from the Tag, which stays valid
                            // after the sort because the tags move with their rows.
                            int QIndex = Convert.ToInt32(Ts[0].Tag.ToString());
                            DataGridColumn1.DataColumn_BindColumn = DataGroidColumnList[QIndex].DataColumn_BindColumn;
                            DataGridColumn1.DataColumn_DataType = DataGroidColumnList[QIndex].DataColumn_DataType;
                            GravityFlags DataColumn_GravityFlags = DataGroidColumnList[QIndex].DataColumn_GravityFlags;

                            try
                            {
                                // Text outside the three labels keeps the column's current
                                // alignment.
                                if (Ts[4].Text == "靠左")
                                {
                                    DataColumn_GravityFlags = GravityFlags.CenterVertical;
                                }
                                else if (Ts[4].Text == "靠右")
                                {
                                    DataColumn_GravityFlags = GravityFlags.Right | GravityFlags.CenterVertical;
                                }
                                else if (Ts[4].Text == "居中")
                                {
                                    DataColumn_GravityFlags = GravityFlags.Center;
                                }
                            }
                            catch
                            { }
                            DataGridColumn1.DataColumn_GravityFlags = DataColumn_GravityFlags;
                            DataGridColumn1.IsSumData = DataGroidColumnList[QIndex].IsSumData;
                            DataGridColumn1.MultiRowHeight = DataGroidColumnList[QIndex].MultiRowHeight;

                            GC.Add(DataGridColumn1);
                        }


                        this.DataGroidColumnList.Clear();
                        // The grid now holds a new list object, so a list that a caller passed to
                        // SetDataGroidColumn(List) no longer tracks the grid.
                        this.DataGroidColumnList = null;
                        this.DataGroidColumnList = GC;
                        // A full rebuild follows. The serial column, if it was present, now comes
                        // back as a new column with the same data type, so ShowColumns does not
                        // insert it again.
                        this.ReShowDataGroid();
                        if (ChangedColumnList_Event != null)
                        {
                            ChangedColumnList_Event(null, null);
                        }

                    }
                    catch
                    { }
                });
                Column_Dialog.Show();
            }
            catch
            { }
        }


        /// <summary>分页时下载后面的数据，PDA用SQLite，否则用服务器的SQL</summary>
        public void Paging_SelectData_Thread(Context context)
        {
            #region
            // Runs on a worker thread started by DataAdd_Handler. It queries the next page, then
            // posts the append and the subtotal update to the UI thread through RunOnUiThread.
            try
            {
                DataTable Paing_Table = new DataTable();
                if (Global_Variables.CommonVariable.System_IsPDA == true)
                {
                    // SQLite pages by offset. With SelectRowNum 50 and ID_Value 100, it returns
                    // rows 101 to 150 of the query, and ID_Value becomes 150 for the next call.
                    string T0 = "SELECT * FROM (" + this.Paging_SelectSql + ") LIMIT " + this.Paging_SelectRowNum + " OFFSET " + this.Paging_ID_Value;
                    Paing_Table = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.NULL, T0, false, "", 60, false, true);
                    // Only this SQLite branch advances Paging_ID_Value.
                    this.Paging_ID_Value += this.Paging_SelectRowNum;
                }
                else
                {
                    // The SQL Server branch pages by key. It takes the auto ID of the last row in
                    // SourceData and asks for the next SelectRowNum rows with a larger ID, in
                    // ascending ID order. SourceData must not be empty, or the index -1 throws.
                    string T0 = this.SourceData.Rows[this.SourceData.Rows.Count - 1][this.Paging_AutoID_Name].ToString();
                    // Doubling single quotes keeps an ID value that contains a quote inside the
                    // quoted literal.
                    T0 = T0.Replace("'", "''");

                    // With no temporary table name, Paging_SelectSql is wrapped as a subquery with
                    // alias Y. Otherwise the temporary table is read directly with the same
                    // filter.
                    if (this.Paging_Temporary_TableName == "")
                    {
                        Paing_Table = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, "SELECT TOP(" + this.Paging_SelectRowNum + ") * FROM (" + this.Paging_SelectSql + ") Y WHERE Y." + this.Paging_AutoID_Name + ">'" + T0 + "' ORDER BY Y." + this.Paging_AutoID_Name + " ASC", false, "", 60, false);

                    }
                    else
                    {
                        Paing_Table = Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, "SELECT TOP(" + this.Paging_SelectRowNum + ") * FROM " + this.Paging_Temporary_TableName + " Y WHERE Y." + this.Paging_AutoID_Name + ">'" + T0 + "' ORDER BY Y." + this.Paging_AutoID_Name + " ASC", false, "", 60, false);
                    }
                }

                // A null result becomes an exception, so the catch below dismisses the dialog and
                // shows the error on the UI thread.
                if (Paing_Table == null)
                {
                    throw new Exception("两笔查询都失败，请联络技术！");
                }

                // Cancel was pressed while the query ran, so the rows are discarded and nothing is
                // appended.
                if (IsPaging_Continue == false)
                {
                    if (this.Paging_ProgressDialog != null)
                    {
                        try
                        {
                            this.Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {
                        }
                    }
                    return;
                }
                ((Activity)context).RunOnUiThread(() =>
                {
                    if (this.Paging_ProgressDialog != null)
                    {
                        try
                        {
                            this.Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // The adapter is the one attached when the page was requested. If a redraw
                        // replaced it meanwhile, the rows go to whatever adapter is attached now.
                        DataGrodRow_ItemAdapter DataGrodRow_ItemAdapter1 = (DataGrodRow_ItemAdapter)this.DataGrid_ListView.Adapter;
                        for (int I = 0; I < Paing_Table.Rows.Count; I++)
                        {
                            DataGrodRowList SingerI = new DataGrodRowList();
                            SingerI.SourceRow = Paing_Table.Rows[I];
                            // The index continues from the adapter's item count, so with 150 items
                            // the new rows get 150, 151 and so on.
                            SingerI.Index = DataGrodRow_ItemAdapter1.Count;
                            DataGrodRow_ItemAdapter1.ListItem.Add(SingerI);
                        }
                        // Merge adds the new rows to the adapter's table. The subtotals below are
                        // computed from that table, so they cover every loaded page.
                        DataGrodRow_ItemAdapter1.Grid_DataTable.Merge(Paing_Table);
                        DataGrodRow_ItemAdapter1.NotifyDataSetChanged();

                        if (this.IsShow_SumRow == true)
                        {
                            for (int RowSumIndex = 0; RowSumIndex < this.RowSum_TextView_List.Count; RowSumIndex++)
                            {
                                try
                                {
                                    TextView Temp_TextView = this.RowSum_TextView_List[RowSumIndex];
                                    int ColumnIndex = Convert.ToInt32(Temp_TextView.Tag.ToString());
                                    DataGridColumn Temp_Column = this.DataGroidColumnList[ColumnIndex];
                                    if (Temp_Column.IsSumData == true)
                                    {
                                        object SumVar = DataGrodRow_ItemAdapter1.Grid_DataTable.Compute("Sum(" + Temp_Column.DataColumn_BindColumn + ")", "");
                                        Temp_TextView.Text = Global_Variables.FunctionSet.DecmailToString(SumVar.ToString());
                                        try
                                        {
                                            Temp_TextView.Text = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Temp_TextView.Text), 2).ToString();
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
                        }
                    }
                    catch
                    { }
                });
            }
            catch (Exception ex)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    if (this.Paging_ProgressDialog != null)
                    {
                        try
                        {
                            this.Paging_ProgressDialog.Dismiss();
                        }
                        catch
                        {
                        }
                    }
                    // The message is shown from the UI thread, because this catch runs on the
                    // worker thread.
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "", "下载资料发生错误了", true);
                });
            }
            #endregion
        }

        /// <summary>滚动到底时调出一笔资料集，用线程去查，记得做绑定。</summary>
        void DataAdd_Handler(object sender, EventArgs e)
        {
            // Raised by the adapter when the rows run out. All the guards below must pass before a
            // new page is fetched.
            try
            {
                if (IsPaging == false)
                {
                    return;
                }
                // Stops once the offset or the loaded row count reaches the total. Example: with
                // DataCount 500 and 500 rows in SourceData, nothing more is fetched.
                if (this.Paging_ID_Value >= this.Paging_DataCount)
                {
                    return;
                }
                if (this.Paging_SelectSql == "" || this.Paging_AutoID_Name == "")
                {
                    return;
                }
                if (this.SourceData.Rows.Count >= this.Paging_DataCount)
                {
                    return;
                }

                // A new dialog is made for each page and saved in the field, so the worker thread
                // dismisses this dialog.
                this.Paging_ProgressDialog = new User_ProgressBarDialog(Grid_Context, Resource.Style.MyDialog);
                this.IsPaging_Continue = true;
                this.Paging_ProgressDialog.SetMessage("下载数据中……");
                this.Paging_ProgressDialog.SetButton("Cancel", (sender1, e1) =>
                {
                    try
                    {
                        this.IsPaging_Continue = false;
                    }
                    catch { }
                });
                // With cancelable off, the back key cannot close the dialog. Only the Cancel
                // button, which sets IsPaging_Continue to false, or the end of the worker
                // dismisses it.
                this.Paging_ProgressDialog.SetCancelable(false);
                this.Paging_ProgressDialog.Show();
                // The query runs on a thread-pool task so the UI thread is not blocked. Its
                // results and errors come back through RunOnUiThread inside
                // Paging_SelectData_Thread.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    Paging_SelectData_Thread(Grid_Context);
                });
            }
            catch
            { }
        }

        void TitleText_LongClick(object sender, View.LongClickEventArgs e)
        {
            // A long press on any title cell opens the editor for all the columns, not only the
            // pressed one.
            SetChange_ColumnList();
        }

        void ReductionColumn_Click(object sender, EventArgs e)
        {
            try
            {
                // The event is raised with null sender and args, so subscribers must not rely on
                // either.
                if (this.ReductionColumnList_Event != null)
                {
                    this.ReductionColumnList_Event(null, null);
                }
            }
            catch { }
        }
    }

}
