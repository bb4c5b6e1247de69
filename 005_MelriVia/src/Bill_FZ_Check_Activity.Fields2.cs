using System.Collections.Generic;
using Android.App;

namespace MelriVia
{
    /// <summary>
    /// Column names, values and flags of Bill_FZ_Check_Activity that its code uses and no half declared.
    /// The ColumnType values of the line-info controls follow the detail column types of lp.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>Name of the table of the left-menu settings file, and the prefix stripped from column names for SQL parameters.</summary>
        protected const string Bill_TableName = "Bill_Table";
        /// <summary>Separator of the GuidColumns list.</summary>
        protected const string M_DelimitStr = ",";
        /// <summary>File of the user's left-menu settings.</summary>
        protected const string Path_User = "UserSet.xml";

        // columns of the batch list of Ctrl_D_BatchNo
        protected const string Batch_No_ColumnName = "BatchNo";
        protected const string Batch_ProductDate_ColumnName = "ProductDate";
        protected const string Batch_ValidDate_ColumnName = "ValidDate";

        // columns and values of the goods-number control's settings row that pick its keyboard
        protected const string Col_DataType = "DataType";
        protected const string Col_NumberType = "NumberType";
        protected const string DataType_Decimal = "Decimal";
        protected const string DataType_Number = "Number";
        protected const string DataType_Date = "Date";
        protected const string NumberType_Decimal = "Decimal";
        protected const string NumberType_Integer = "Integer";

        // unit-rate columns of a unit control's settings row
        protected const string URate_ColumnSet = "URate_ColumnSet";
        protected const string URate_ColumnDesc = "URate_ColumnDesc";

        // ColumnType values of the line-info controls
        protected const string InfoType_Unit = lp.UnitName;
        protected const string InfoType_GoodsNumber = lp.GoodsNumber;
        protected const string InfoType_Stock = lp.Stock;
        protected const string InfoType_Location = lp.Stock_Position;
        protected const string InfoType_Stock_Shelf = "D_Stock_Shelf";
        protected const string InfoType_Color = lp.Goods_Color;
        protected const string InfoType_Size = lp.Goods_Size;
        protected const string InfoType_BatchNo = lp.BatchNo;
        protected const string InfoType_Specialty = "D_Specialty";

        /// <summary>Line number of a source line, in the source table and in the goods row.</summary>
        protected const string G_LineNum_ColumnName = "D_SourceRowNum";
        protected const string D_GoodLineNum_ColumnName = "D_SourceRowNum";

        /// <summary>CtrlType of the detail row that shows the totals.</summary>
        protected const string SUMTotal = "SUMTotal";

        /// <summary>Columns compared when a line is checked against its source.</summary>
        protected List<string> D_CheckColumnNames = new List<string>();

        /// <summary>Label of the inquiry object (the part of XConstraint before '/').</summary>
        protected string NameLabel = "";
        protected string VoucherNoteText = "";
        protected bool Is_OnlyFill = false;
        protected bool IsShowMessage = true;
        protected const string ErrorStr_Save = "保存单据出错";
    }
}
