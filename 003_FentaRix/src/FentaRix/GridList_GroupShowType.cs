/*
 * Describes one entry of a grouped grid list. The entry is either a group title tied to a whole
 * DataTable or a value entry tied to one DataRow and the column to display. It also carries
 * display text, a decimal-places setting, and loosely typed slots for a background color and five
 * extra objects. The two constructors pick the kind of entry; every other member is a plain
 * get/set value.
 */
using System;
using System.Data;

namespace FentaRix
{
    public class GridList_GroupShowType
    {

        int _Float_Num;
        bool _IsGroupTitle;
        /// <summary>
        /// Row and table are stored as references, not copies, so edits to the source DataRow or
        /// DataTable show through this entry.
        /// </summary>
        DataRow _SourceRow;
        DataTable _SourceTable;
        String _Value_ColumnName;

        String _LabTextValue;
        /// <summary>
        /// Typed Object, like Object1 to Object5, so readers must cast. Neither constructor sets
        /// these, so they stay null until assigned.
        /// </summary>
        Object _ItemBackGroundColor;

        Object _Object1;
        Object _Object2;
        Object _Object3;
        Object _Object4;
        Object _Object5;
        /// <summary>
        /// 自带的小数位设置
        /// </summary>
        public int Float_Num {
            get {
                return _Float_Num;

            }
            set {
                _Float_Num = value;
            }
        }
        /// <summary>
        /// 是否为分组的标题
        /// </summary>
        public bool IsGroupTitle
        {
            get
            {
                return _IsGroupTitle;
            }
            set
            {
                _IsGroupTitle = value;
            }
        }
        /// <summary>
        /// 当前记录对应的数据列(源数据)
        /// </summary>
        public DataRow SourceRow
        {
            get
            {
                return _SourceRow;
            }
            set
            {
                _SourceRow = value;
            }
        }
        /// <summary>
        /// 当前记录对应的数据表格(源数据)
        /// </summary>
        public DataTable SourceTable
        {
            get
            {
                return _SourceTable;
            }
            set
            {
                _SourceTable = value;
            }
        }
        /// <summary>
        /// 对应的列名
        /// </summary>
        public String Value_ColumnName
        {
            get
            {
                return _Value_ColumnName;
            }
            set
            {
                _Value_ColumnName = value;
            }
        }
        /// <summary>
        /// 显示值
        /// </summary>
        public String LabTextValue
        {
            get
            {
                return _LabTextValue;
            }
            set
            {
                _LabTextValue = value;
            }
        }
        /// <summary>
        /// 项的背景颜色
        /// </summary>
        public Object ItemBackGroundColor
        {
            get
            {
                return _ItemBackGroundColor;
            }
            set
            {
                _ItemBackGroundColor= value;
            }
        }
        /// <summary>
        /// 项的第一个对象
        /// </summary>
        public Object Object1
        {
            get
            {
                return _Object1;
            }
            set
            {
                _Object1 = value;
            }
        }
        /// <summary>
        /// 项的第二个对象
        /// </summary>
        public Object Object2
        {
            get
            {
                return _Object2;
            }
            set
            {
                _Object2 = value;
            }
        }
        /// <summary>
        /// 项的第三个对象
        /// </summary>
        public Object Object3
        {
            get
            {
                return _Object3;
            }
            set
            {
                _Object3 = value;
            }
        }
        /// <summary>
        /// 项的第四个对象
        /// </summary>
        public Object Object4
        {
            get
            {
                return _Object4;
            }
            set
            {
                _Object4 = value;
            }
        }
        /// <summary>
        /// 项的第五个对象
        /// </summary>
        public Object Object5
        {
            get
            {
                return _Object5;
            }
            set
            {
                _Object5 = value;
            }
        }
        /// <summary>
        /// Value-entry constructor: marks the entry as not a title and leaves SourceTable null.
        /// float_Num defaults to -1 when omitted. Example: new GridList_GroupShowType("12.5",
        /// "Qty", row) gives Float_Num -1, Value_ColumnName "Qty" and LabTextValue "12.5".
        /// </summary>
        public GridList_GroupShowType(String TitleValue, String _ColumnName, DataRow _Row, int float_Num = -1)
        {
            IsGroupTitle = false;
            LabTextValue = TitleValue;
            SourceRow = _Row;
            Value_ColumnName = _ColumnName;
            Float_Num = float_Num;
        }
        /// <summary>
        /// Title-style constructor: stores the table, leaves SourceRow null, sets an empty column
        /// name and fixes Float_Num at -1. Passing IsTitle false still yields an entry without a
        /// row, so readers cannot assume SourceRow is set whenever IsGroupTitle is false.
        /// </summary>
        public GridList_GroupShowType(Boolean IsTitle, String TitleValue, DataTable _DataTable)
        {
            IsGroupTitle = IsTitle;
            LabTextValue = TitleValue;
            SourceTable = _DataTable;
            Value_ColumnName = "";
            Float_Num =-1 ;
        }
    }
}
