/*
 * Holds the display and binding settings for one data grid column: its title, width, bound field
 * name, data type, decimal places, alignment and whether it is totalled below the grid. Because
 * this is a struct, assigning it copies it, so editing a copy leaves the original unchanged.
 */
using System;

namespace FentaRix
{
    /// <summary>
    /// A column made with new DataGridColumn() or default leaves every field zero or null, so its
    /// decimal count is 0 rather than -1.
    /// </summary>
    public struct DataGridColumn
    {
        //private:
        private int columnWidth;

        //public:
        public bool IsSumData;
        public string DataColumn_Title_Text;
        public int ColumnWidth
        {
            get { return columnWidth; }
            set { columnWidth = value; }
        }
        public int MultiRowHeight;
        public string DataColumn_BindColumn;
        public string DataColumn_DataType;
        public int DataColumn_Decimal_Num;
        public Android.Views.GravityFlags DataColumn_GravityFlags;
        //'列顯示標題 - 文字
        //'列寬度設定值 - 整數
        //'列資料綁定欄位 - 字串
        //'列資料型態 - 字串
        //'列資料為小數時，小數後可顯示的位數，-1表示不要用這功能 - 整數
        //'列對齊方式
        //'是否為要在DataGrid底下進行合計 - 布林值
        public DataGridColumn(string TitleText, int Width, string BindColumnStr, string DataType, int Decimal_Num = -1, bool _IsSumData = false, Android.Views.GravityFlags RowFlags = Android.Views.GravityFlags.Center)
        {
            //'建構子
            try
            {
                //'設定屬性的內容值
                this.DataColumn_Title_Text = TitleText;
                columnWidth = Width;
                // Row height has no constructor parameter, so it starts at 40 and can only be
                // changed through the field afterwards.
                MultiRowHeight = 40;
                DataColumn_BindColumn = BindColumnStr;
                DataColumn_DataType = DataType;
                DataColumn_Decimal_Num = Decimal_Num;
                DataColumn_GravityFlags = RowFlags;
                IsSumData = _IsSumData;
            }
            catch (Exception)
            {
                //'建構子有誤時，都先將它設為預設值
                DataColumn_Title_Text = "";
                // The fallback decimal count is 0, not the parameter's default of -1.
                columnWidth = 100;
                MultiRowHeight = 40;
                DataColumn_BindColumn = "";
                DataColumn_DataType = "";
                DataColumn_Decimal_Num = 0;
                DataColumn_GravityFlags = Android.Views.GravityFlags.Center;
                IsSumData = false;
            }

        }
    }
}
