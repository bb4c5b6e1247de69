using System.Collections.Generic;
using Android.App;

namespace XH_Bill
{
    /// <summary>
    /// Members of Bill_Check_Activity that its halves use and no file declares (helper p004g).
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Column of the barcode field's control row that holds the detail print setting "name/title"
        /// (Fill_Ctrl_D, Bill_Check_Activity.15.cs). Named nowhere else, so it takes its own name, as
        /// Ctrl_Hint and Ctrl_DataType do (Bill_Check_Activity.Missing.p004b.cs).
        /// </summary>
        private const string Ctrl_ID_D = "Ctrl_ID_D";

        /// <summary>
        /// Flag carried through the load of a referenced bill (OnActivityResult, requestCode 1,
        /// Bill_Check_Activity.24.cs): read before the background work and put back after it.
        /// </summary>
        private bool IsShowDataFinishBeforeInto_OrIsNot = false;

        /// <summary>
        /// 固定引用的单据: the bill types a referenced bill must belong to (Bill_Check_Activity.24.cs).
        /// Null or empty puts no restriction; no file fills it.
        /// </summary>
        private List<string> BillCheckTypeList = null;
    }
}
