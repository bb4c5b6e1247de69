using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        // The state of the serial-number dialog of one goods line that the handlers in .44.cs share
        // (the same values the dialog builder in .10.cs keeps as locals).
        private sealed partial class CheckContext
        {
            internal Bill_SN_Check_Activity Activity;
            internal EditText Edit_Sn_BarCode;
            internal ListView LView_SN;
            internal List<ComBoxItemData> Sn_Item;
            internal DataRow GoodsRow;
            internal DataRow SourecRow;
            internal List<string> SouceList;
            internal string SNSelectstr = "";
            internal string AccurateCheck = "";
            internal System.Action ClearInput;
            internal System.Action ResetList;
        }
    }
}
