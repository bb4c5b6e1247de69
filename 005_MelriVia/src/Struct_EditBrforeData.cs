using System.Collections.Generic;
using System.Data;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>Snapshot of the header controls and the tapped line taken before a stored line is edited.</summary>
    public class Struct_EditBrforeData
    {
        public List<CtrlMessage> M_CtrlList;
        public DataRow D_SqlRow;
    }
}
