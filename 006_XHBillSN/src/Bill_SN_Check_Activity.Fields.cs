using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace XH_Bill_SN
{
    /// <summary>
    /// Fields and the string accessor of Bill_SN_Check_Activity that its code uses and no half declared.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>The barcode of the current scan (set by the scan handlers, cleared after each line).
        /// Some halves named it kKfitM15mQ; they now use this name (.49.cs names it so).</summary>
        protected string currentBarcode = "";

        /// <summary>Barcodes already recorded in barcode-only mode, so each is taken once
        /// (E65sznNaod in some halves).</summary>
        protected List<string> scannedBarcodes = new List<string>();

        /// <summary>Set when the next refresh should force the soft keyboard open (.49.cs).</summary>
        protected bool showKeyboardOnRefresh = false;

        /// <summary>Relation column list of the header, from User_ChangeClass.Check_Get_Relation_Column_List_M.</summary>
        protected string gTuscHQBUd = "";

        /// <summary>Bill names whose SN tables were loaded (cleared with the bill).</summary>
        protected List<string> SNTable_BillNames = new List<string>();

        protected TextView KeuiNdla3L;
        protected TextView labelView1;
        protected TextView Lab_Barcode;
        protected TextView TextView_ScanRecord;
        protected TextView TextView_Bill_BarCode;
        protected CheckBox checkBox_ShowIndex;
        protected Button Btn_Quit;

        /// <summary>Set once the upload of the checked bill has begun.</summary>
        protected bool isUploadStarted = false;

        /// <summary>A string resource in the current language.</summary>
        internal string GetResoures(int ResId)
        {
            return GetString(ResId);
        }
    }
}
