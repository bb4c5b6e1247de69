/*
 * Describes the layout of a multi-line grid. DataGrid_MultiLineRow holds one cell's display
 * settings: title, width, bound DataRow column, data type, decimal places, sum and show flags,
 * gravity and text colour. DataGrid_MultiLineColumn groups those cells as a list of lines, each
 * line being a list of cells, and adds a width, a line height and serial-number and image flags.
 * Both types are structs, so they are copied on assignment, while the nested lists inside a column
 * stay shared by reference.
 */
using System.Collections.Generic;

namespace FentaRix
{
    /// <summary>
    /// 多行列表的每個欄位Row定義; 
    /// </summary>
    public struct DataGrid_MultiLineRow
    {
        /// <summary>
        /// 此欄位寬度, 若欄位寬度為0則此欄位物件不顯示於此表格上
        /// </summary>
        public int SingleRow_Width { get; set; }
        /// <summary>
        /// 欄位標題文字, 非道是否使用
        /// </summary>
        public string SingleRow_Title_Text { get; set; }
        /// <summary>
        /// 欄位顯示使用的DataRow Column name
        /// </summary>
        public string SingleRow_BindColumn { get; set; }
        /// <summary>
        /// 欄位需要更新
        /// </summary>
        public int Column_IsChange;
        /// <summary>
        /// 欄位定義: 
        /// "VARCHAR2", "INT32", "TIMESTAMP-DATE", "TIMESTAMP-DATETIME", "TIMESTAMP-TIME"
        /// </summary>
        public string SingleRow_DataType;
        /// <summary>
        /// 欄位更正: -1 表示不管
        /// </summary>
        public int SingleRow_Decimal_Num;

        /// <summary>
        /// 計算此資料欄和
        /// </summary>
        public bool SingleRow_IsSumData;
        /// <summary>
        /// 是否要顯示欄位
        /// </summary>
        public bool SingleRow_IsShow;
        /// <summary>
        /// 文字顏色
        /// </summary>
        public Android.Graphics.Color SingleRow_TextColor;
        /// <summary>
        /// Alignment of the cell text; the constructor defaults it to Center when no flags are
        /// passed.
        /// </summary>
        public Android.Views.GravityFlags SingleRow_GravityFlags;

        /// <summary>
        /// The this() call zero-initialises every field first, which a struct constructor needs
        /// before it may assign the auto-properties. Width 0, _IsShow and _IsSumData are only
        /// stored here and take effect in whatever code reads them.
        /// </summary>
        public DataGrid_MultiLineRow(string TitleText, int Width, string BindColumnStr, string DataType, int Decimal_Num = -1, bool _IsShow = true, bool _IsSumData = false, Android.Views.GravityFlags RowFlags = Android.Views.GravityFlags.Center, int IsChange = 0)
            : this()
        {
            try
            {
                Column_IsChange = IsChange;
                SingleRow_Title_Text = TitleText;
                SingleRow_Width = Width;
                SingleRow_BindColumn = BindColumnStr;
                SingleRow_DataType = DataType;
                SingleRow_Decimal_Num = Decimal_Num;
                SingleRow_GravityFlags = RowFlags;
                SingleRow_IsSumData = _IsSumData;
                SingleRow_IsShow = _IsShow;
                // The text colour is not a parameter: both the normal path and the fallback copy
                // the shared global label colour, so every cell starts with the same colour until
                // the field is set afterwards.
                SingleRow_TextColor = Global_Variables.CommonVariable.LabTextColor;
            }
            catch
            {
                // If any assignment above throws, all fields are reset to fixed fallbacks: width
                // 100, empty strings, centred text, shown and not summed. Decimal_Num becomes 0
                // here rather than the parameter's -1 default.
                Column_IsChange = 0;
                SingleRow_Title_Text = "";
                SingleRow_Width = 100;
                SingleRow_BindColumn = "";
                SingleRow_DataType = "";
                SingleRow_Decimal_Num = 0;
                SingleRow_GravityFlags = Android.Views.GravityFlags.Center;
                SingleRow_IsSumData = false;
                SingleRow_IsShow = true;
                SingleRow_TextColor = Global_Variables.CommonVariable.LabTextColor;
            }
        }
    }
    /// <summary>
    /// 多行列表定義類型
    /// </summary>
    public struct DataGrid_MultiLineColumn
    {
        /// <summary>
        /// 此Column 欄位名稱顯示使用
        /// </summary>
        public string Grid_ColumnName;
        /// <summary>
        /// 此欄位寬度
        /// </summary>
        public int Data_ColumnWidth { get; set; }
        /// <summary>
        /// 此欄位位於第幾行顯示高度
        /// </summary>
        public int MultiRowHeight;

        /// <summary>
        /// 此多行列表物件, 顯示欄位格式定義
        /// </summary>
        public List<List<DataGrid_MultiLineRow>> DataGridColumns;
        /// <summary>
        /// 此欄位是否顯示"序號"
        /// </summary>
        public bool IsRowShow;
        /// <summary>
        /// 此欄位是否定義為顯示圖檔
        /// </summary>
        public bool IsImage;

        /// <summary>
        /// Because this is a struct method, calling it on a copy, such as an element read through a
        /// List indexer, changes only that copy.
        /// </summary>
        public void SetMultiRowHeight(int _Height)
        {
            MultiRowHeight = _Height;
        }

        /// <summary>
        /// 使用內建格式建立欄位
        /// </summary>
        /// <param name="Width">欄位寬度</param>
        /// <param name="Formats">使用的格式</param>
        /// <param name="RowSN">是否顯示序號</param>
        /// <param name="_IsImage">是否要為圖檔</param>
        public DataGrid_MultiLineColumn(int Width, List<List<DataGrid_MultiLineRow>> Formats, bool RowSN = false, bool _IsImage = false)
            : this()
        {
            try
            {
                Grid_ColumnName = "";
                // The caller's list is stored by reference, not copied, so later changes to it
                // show up in this column.
                DataGridColumns = Formats;
                Data_ColumnWidth = Width;
                // Every new column starts with a line height of 35; SetMultiRowHeight changes it
                // afterwards.
                MultiRowHeight = 35;
                IsRowShow = RowSN;
                IsImage = _IsImage;
            }
            catch
            {
                Grid_ColumnName = "";
                DataGridColumns = new List<List<DataGrid_MultiLineRow>>();
                Data_ColumnWidth = 100;
                MultiRowHeight = 35;
                IsRowShow = false;
                IsImage = false;
            }
        }
    }


}
