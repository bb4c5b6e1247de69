using System.Collections.Generic;
using System.Data;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial interface IBill_FZ_Activity
    {
        /// <summary>
        /// 编辑前：a stored line was tapped and is about to be edited (_______.axml.cs). The hook sees
        /// the snapshot of the header controls and the line and can change it; by default nothing
        /// is changed.
        /// </summary>
        void EditBefore(Android.Content.Context context, string Bill_XMLID, ref Struct_EditBrforeData EditBrforeData)
        {
        }
    }

    /// <summary>Snapshot of the header controls and the tapped line taken before a stored line is edited.</summary>
    public class Struct_EditBrforeData
    {
        public List<CtrlMessage> M_CtrlList;
        public DataRow D_SqlRow;
    }
}
