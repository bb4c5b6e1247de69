using System.Data;
using Android.App;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// Column names, flags and views of Bill_FZ_Activity that its code uses and no half declared.
    /// The column names are those of the detail control settings rows (D_CtrlRows / Ctrl_DataRow).
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>Column of a detail settings row with the data column it shows (price columns are hidden without the price right).</summary>
        protected const string ColumnNameCN = "Column_Name";
        /// <summary>Column of a control's settings row with the data column of the goods row.</summary>
        protected const string DataRow_Name = "Column_Name";
        protected const string DataRow_ShowName = "ShowText";
        protected const string DataRow_Formula = "Formula";
        protected const string DataRow_IsEnable = "IsEnable";
        /// <summary>Columns of a header control's settings row: the column it is saved to / shown from, and whether input is forced.</summary>
        protected const string SaveColumnName = "Column_Name";
        protected const string ShowColumnName = "Column_Name";
        protected const string ForceInputName = "ForceInput";

        /// <summary>Most lines read into the goods list.</summary>
        protected int RecordCountLimit = 999999;

        /// <summary>Data of the goods grid.</summary>
        protected DataSet DataGirdView_Value = new DataSet();

        /// <summary>Goods list of the line dialog and its selected position (1-based).</summary>
        protected ListView GoodsList_Listview;
        protected int GoodsList_Position = 0;

        /// <summary>The colour/size dialog's parts; [2] is its AlertDialog.</summary>
        protected object[] Goods_SizeList_Dialog = new object[3];

        /// <summary>Connection state views of the status bar (Bluetooth icon, last upload time, thread text) and the run flag of the watcher.</summary>
        protected ImageView ImgBlu;
        protected TextView UpToTimeCtrl;
        protected TextView ThreadCtrl;
        protected bool IsGo = true;
    }
}
