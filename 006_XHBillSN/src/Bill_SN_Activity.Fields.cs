using System;
using Android.App;
using Android.Widget;

namespace XH_Bill_SN
{
    /// <summary>
    /// Fields and the string accessor of Bill_SN_Activity that its code uses and no half declared.
    /// The edit fields of the general bill layout that SaveComplete clears (.14.cs) and the serial
    /// box Edit_SN_Add (.22.cs) are not in the SN layout; nothing looks them up, so they stay null
    /// and those steps end in their own try/catch.
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        protected EditText Edit_SN_Add;
        protected AutoCompleteTextView M_Goods_ID_AutoCompleteTextView;
        protected EditText M_ID_EditText;
        protected EditText M_Bill_Remarks_EditText;
        protected EditText D_GoodsID_EditText;
        protected EditText D_SN_MaterialEditText;
        protected EditText D_Remarks_EditText;

        /// <summary>The serial last taken from the serial box, so the same scan is not added twice (.22.cs).</summary>
        protected string SN_Barcode = "";

        /// <summary>ControlName of the detail field that gets the focus back after a line is reset ("" = none).</summary>
        protected string BackControls = "";

        /// <summary>Obj5 of a quantity/price control that marks whole-number input.</summary>
        protected const string ValueMode_Int = "Int";

        /// <summary>Column of the header SQL row (M_SqlRow) that names the bill's amount column (read by the nested helpers too).</summary>
        protected const string M_Amount_ColumnName = "M_Amount_Column";

        /// <summary>The SN table name that means the serials are kept in the bill's own body table.</summary>
        protected string BillBodyTableName = "";

        /// <summary>Local table of the bill's temporary settings rows.</summary>
        protected string XHD_BillTemporaryTable_Name = "XHD_BillTemporaryTable";

        /// <summary>Progress bar of the save (stays null when the layout has none; the save steps catch that).</summary>
        protected ProgressBar UProgressBar;

        /// <summary>A string resource in the current language (the layout strings of the screen).</summary>
        internal string GetLang(int ResId)
        {
            return GetString(ResId);
        }
    }
}
