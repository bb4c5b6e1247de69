/*
 * Shows rows of a DataTable in an Android list as a grid: each DataGrodRowList entry becomes one
 * LinearLayout row with one TextView per DataGridColumn in Set_ListItem. GetView builds the cells
 * only when Android has no view to recycle and tags each cell with its column index. On every call
 * it clears and refills the cell texts from the entry's SourceRow, formatting each value by its
 * column's data type, and applies alternating row backgrounds and the optional highlight. When the
 * last row of Grid_DataTable is drawn, it raises DataAdd_Event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Java.Util;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace FentaRix
{
    public class DataGrodRow_ItemAdapter : BaseAdapter<DataGrodRowList>
    {

        /// <summary>
        /// Context used to create each row's views and to report errors.
        /// </summary>
        Context context;
        #region Event Define
        /// <summary>
        /// 增加此物件資料(GridTable)時, 發生事件
        /// </summary>
        public event EventHandler DataAdd_Event;
        #endregion
        /// <summary>
        /// ListItem is the same list object the caller passed in, so Clear here also empties the
        /// caller's list; afterwards ListItem is null, so Count must not be read again.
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

        /// <summary>
        /// Display entries, one per list row; Count and the indexer read this list directly.
        /// </summary>
        public List<DataGrodRowList> ListItem;
        /// <summary>
        /// Column definitions; their order fixes the order of cells in each row, and each cell's
        /// Tag is its index in this list.
        /// </summary>
        public List<DataGridColumn> Set_ListItem;

        private int _Text_Size;

        public int Text_Size
        {
            get { return _Text_Size; }
            set { _Text_Size = value; }
        }
        private int _ItemHeight;

        public int ItemHeight
        {
            get { return _ItemHeight; }
            set { _ItemHeight = value; }
        }
        private Color _Text_Color;

        public Color Text_Color
        {
            get { return _Text_Color; }
            set { _Text_Color = value; }
        }
        private GravityFlags _GravityType;

        public GravityFlags GravityType
        {
            get { return _GravityType; }
            set { _GravityType = value; }
        }
        private System.Data.DataTable _Grid_DataTable;

        public System.Data.DataTable Grid_DataTable
        {
            get { return _Grid_DataTable; }
            set { _Grid_DataTable = value; }
        }

        /// <summary>
        /// 需要改變顏色的序號
        /// </summary>
        public List<int> Highlight_List = new List<int>();
        /// <summary>
        /// 需要改變的顏色值
        /// </summary>
        public Color Highlight_Color = new Color(255, 50, 150);
        /// <summary>
        /// 表格資料使用, 配合Dotnet 的DataTable格式作為使用
        /// </summary>
        /// <param name="context1">java->   Android.Content.Context</param>
        /// <param name="_ListItem">DataGridColumn</param>
        public DataGrodRow_ItemAdapter(Context context1, List<DataGrodRowList> _ListItem, List<DataGridColumn> _SetListItem, ref System.Data.DataTable _Grid_DataTable)
            : base()
        {
            context = context1;
            ListItem = _ListItem;
            Set_ListItem = _SetListItem;
            // Defaults are text size 17, row height 45 before GetAndroid_Height converts it, and
            // dark grey text; change the properties after construction to override them.
            Text_Size = 17;
            GravityType = Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.CenterVertical;
            ItemHeight = 45;
            Text_Color = new Color(70, 70, 70);
            // The table arrives by ref but its reference is copied into the property, so a later
            // reassignment of the caller's variable is not seen; changes made to the same table
            // object are seen.
            Grid_DataTable = _Grid_DataTable;



        }

        public override int Count
        {
            get { return ListItem.Count; }
        }


        public override DataGrodRowList this[int position]
        {
            get { return ListItem[position]; }
        }


        /// <summary>
        /// The id is just the position, so it does not follow a row if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            // A recycled view from Android already holds one TextView per column from an earlier
            // call.
            Android.Views.View MyView = convertView;
            try
            {



                System.Data.DataRow rs = null;
                // A missing or out-of-range entry leaves rs null; the cells are then only cleared
                // and styled, not filled.
                try
                {
                    rs = ListItem[position].SourceRow;
                }
                catch { }


                // Cells are created only for a new view, so a recycled view keeps the column count
                // it was built with; a changed Set_ListItem needs fresh views.
                if (MyView == null)
                {

                    #region 只產生欄位 - 新做法
                    MyView = new Android.Widget.LinearLayout(context);

                    for (int i = 0; i < Set_ListItem.Count; i++)
                    {
                        DataGridColumn datacol = Set_ListItem[i];


                        Android.Widget.TextView cell_Tv = new TextView(context);
                        ((Android.Widget.LinearLayout)MyView).AddView(cell_Tv);
                        cell_Tv.TextSize = Text_Size;
                        cell_Tv.SetTextColor(Text_Color);
                        cell_Tv.Gravity = datacol.DataColumn_GravityFlags;

                        cell_Tv.Text = "";
                        // AddView has already given the TextView default layout parameters, which
                        // is why LayoutParameters can be edited here; the width is the column
                        // width passed through GetAndroid_Width.
                        cell_Tv.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(datacol.ColumnWidth);
                        // The column index is kept in Tag so that the fill loop below can find the
                        // column for a recycled cell.
                        cell_Tv.Tag = i;
                        cell_Tv.SetMinHeight(Global_Variables.FunctionSet.GetAndroid_Height(ItemHeight));
                        cell_Tv.LayoutParameters.Height = Android.Views.ViewGroup.LayoutParams.MatchParent;

                    }
                    #endregion 
                }

                #region 設定欄位資料
                try
                {
                    // The background is cleared first so that a recycled view highlighted for
                    // another position loses that colour.
                    MyView.Background = null;
                    if (Highlight_List.Contains(position))
                    {
                        MyView.SetBackgroundColor(Highlight_Color);
                    }
                }
                catch { }
                // Each text is cleared before filling, so a recycled cell never keeps the previous
                // row's value, even when its column has width 0 or its value is missing.
                for (int i = 0; i < ((Android.Widget.LinearLayout)MyView).ChildCount; i++)
                {

                    Android.Widget.TextView cell_Tv = (Android.Widget.TextView)((Android.Widget.LinearLayout)MyView).GetChildAt(i);
                    try
                    {
                        cell_Tv.Text = "";//設定成空字串
                    }
                    catch { }

                    if (rs != null)
                    {
                        // Tag holds the boxed index set when the cell was built; it is turned back
                        // into an int through its string form.
                        DataGridColumn datacol = Set_ListItem[Convert.ToInt32(cell_Tv.Tag.ToString())];

                        if (datacol.ColumnWidth == 0) { continue; }


                        // The _Display_SN bind name shows a 1-based serial number instead of data:
                        // position 0 shows 1 and position 9 shows 10.
                        if (datacol.DataColumn_BindColumn == "_Display_SN")
                        {
                            cell_Tv.Text = (position + 1).ToString();
                        }
                        else if (rs.Table.Columns.Contains(datacol.DataColumn_BindColumn)
                            && (rs[datacol.DataColumn_BindColumn] != null)
                            && (rs[datacol.DataColumn_BindColumn] != DBNull.Value))
                        {
                            #region 設定字串格式
                            // Values reach this point only when the column exists in the row's
                            // table and holds neither null nor DBNull. The type name is compared
                            // upper-cased, so "date" also matches DATE.
                            string DataType = datacol.DataColumn_DataType.ToUpper();


                            #region 使用if -else 做法
                            if (DataType == "STRING")
                            {
                                cell_Tv.Text = dt.e778CWdvbr7PJBQ9X7(20984);
                            }
                            else if (DataType == "BOOLEAN")
                            {
                                // Boolean cells are always centred, whatever gravity the column
                                // defines.
                                cell_Tv.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;

                                Boolean blean = false;
                                // A value that cannot convert to bool counts as false, which
                                // leaves the cell empty.
                                try
                                {
                                    blean = Convert.ToBoolean(rs[datacol.DataColumn_BindColumn]);
                                }
                                catch { }

                                if (blean)
                                {
                                    cell_Tv.Text = "✓";//顯示打勾
                                }
                            }
                            else if (DataType == "DATE")
                            {
                                // If the value cannot convert to DateTime, its raw ToString is
                                // shown instead; the DATETIME and TIME branches below do the same.
                                try
                                {
                                    cell_Tv.Text = Convert.ToDateTime(rs[datacol.DataColumn_BindColumn]).ToString(dt.e778CWdvbr7PJBQ9X7(3706));
                                }
                                catch
                                {
                                    cell_Tv.Text = rs[datacol.DataColumn_BindColumn].ToString();
                                }
                            }
                            else if (DataType == "DATETIME")
                            {
                                try
                                {
                                    cell_Tv.Text = Convert.ToDateTime(rs[datacol.DataColumn_BindColumn]).ToString(dt.e778CWdvbr7PJBQ9X7(5194));
                                }
                                catch
                                {
                                    cell_Tv.Text = rs[datacol.DataColumn_BindColumn].ToString();
                                }


                            }
                            else if (DataType == "TIME")
                            {
                                try
                                {

                                    cell_Tv.Text = Convert.ToDateTime(rs[datacol.DataColumn_BindColumn]).ToString(dt.e778CWdvbr7PJBQ9X7(5174));
                                }
                                catch
                                {
                                    cell_Tv.Text = rs[datacol.DataColumn_BindColumn].ToString();
                                }

                            }
                            else if (DataType == "DECIMAL")
                            {
                                try
                                {
                                    // DECIMAL values go to DecmailToString as text, and any
                                    // failure leaves the cell empty.
                                    cell_Tv.Text = Global_Variables.FunctionSet.DecmailToString(rs[datacol.DataColumn_BindColumn].ToString());
                                }
                                catch
                                {
                                    cell_Tv.Text = "";
                                }
                            }
                            else if ((DataType == "DOUBLE")
                                || (DataType == "FLOAT")
                                || (DataType == "数字"))
                            {
                                try
                                {
                                    double douData = Convert.ToDouble(rs[datacol.DataColumn_BindColumn]);
                                    // With a decimal count of 0 or more the value is rounded:
                                    // 3.14159 with 2 shows 3.14. A count of -1 hands the text to
                                    // DecmailToString instead.
                                    if (datacol.DataColumn_Decimal_Num > -1)
                                    {
                                        douData = Math.Round(douData, datacol.DataColumn_Decimal_Num);
                                        cell_Tv.Text = douData.ToString();
                                    }
                                    else
                                    {
                                        cell_Tv.Text = Global_Variables.FunctionSet.DecmailToString(douData.ToString());
                                    }
                                }
                                catch
                                {
                                    cell_Tv.Text = "";
                                }
                            }
                            else
                            {
                                //沒有在轉換型態中的直接顯示
                                try
                                {
                                    // Any other type name shows the value's ToString with
                                    // surrounding spaces trimmed.
                                    cell_Tv.Text = rs[datacol.DataColumn_BindColumn].ToString().Trim();
                                }
                                catch
                                {
                                    cell_Tv.Text = "";
                                }
                            }
                            #endregion

                            #endregion
                        }
                    }
                    ///////////////////////////////////////////////////
                    if (position % 2 == 1)
                    {//雙數行
                        // Odd positions, which are the 2nd, 4th and later visible rows, use the
                        // _Single drawables, and even positions use the others. In both cases the
                        // first cell gets its own drawable and the remaining cells share one. This
                        // styling runs even when rs is null.
                        if (i == 0)
                        {//第一欄位在建outline
                            cell_Tv.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom_Single);
                        }
                        else
                        {
                            //由第二欄位起就不用建outline
                            cell_Tv.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2_Single);
                        }
                    }
                    else
                    {//單數行
                        if (i == 0)
                        {//第一欄位在建outline
                            cell_Tv.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom);
                        }
                        else
                        {
                            //由第二欄位起就不用建outline
                            cell_Tv.SetBackgroundResource(Resource.Drawable.Grid_Cell_CSS_Bottom2);
                        }
                    }
                }

                #endregion
                #region DataGrid 執行RaiseEvent DataAdd_Event()
                // The event fires when the drawn position is the last row of Grid_DataTable rather
                // than of ListItem, with null sender and args; with 50 table rows it fires on
                // position 49.
                if ((position == (Grid_DataTable.Rows.Count - 1)) && (DataAdd_Event != null))
                {
                    DataAdd_Event(null, null);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are reported through MessgeError and the view is still returned, possibly
                // partly filled, or null if the failure came before any view existed.
                Global_Variables.FunctionSet.MessgeError(context, ex, "", "View_ItemAdpater_GetView", "", false);

            }
            return MyView;
        }



    }


}
