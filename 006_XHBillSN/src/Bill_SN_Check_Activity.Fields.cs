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
        /// <summary>The barcode of the current scan (set by the scan handlers, cleared after each line).</summary>
        protected string kKfitM15mQ = "";

        /// <summary>Barcodes already reported as errors, so each is listed once.</summary>
        protected List<string> E65sznNaod = new List<string>();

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
