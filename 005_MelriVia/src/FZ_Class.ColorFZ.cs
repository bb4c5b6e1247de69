using System.Collections.Generic;

namespace MelriVia
{
    /// <summary>
    /// The colour/size cells taken from the grid for the current line, keyed by the cell's barcode
    /// (Color_FZ lists the keys in order; the three dictionaries give the colour ID, the size ID and
    /// the quantity of each key). Read by the line dialog of Bill_FZ_Activity.21.cs.
    /// </summary>
    public partial class FZ_Class
    {
        public static List<string> Color_FZ = new List<string>();
        public static Dictionary<string, string> C_ColorFZ = new Dictionary<string, string>();
        public static Dictionary<string, string> S_ColorFZ = new Dictionary<string, string>();
        public static Dictionary<string, string> N_ColorFZ = new Dictionary<string, string>();
    }

    public partial class SizeColor_Class
    {
        /// <summary>Most size columns of the size grid; 0 means all sizes (set before each grid is built).</summary>
        public static int MaxColCounns = 0;

        /// <summary>Column of the goods row shown as the title of the size dialog.</summary>
        public string Goods_List_ColumnName = "";
    }
}
