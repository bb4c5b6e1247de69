using System.Collections.Generic;
using Android.App;
using Android.Widget;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>
    /// The colour/size cells taken from the grid for the current line (the grid of Get_ColorSizeView
    /// clears them; its keypad sets a cell), keyed by the cell's colour and size IDs
    /// (Color_FZ lists the keys in order; the three dictionaries give the colour ID, the size ID and
    /// the quantity of each key). Read by the line dialog of Bill_FZ_Activity.Add_Goods_Enter_Click.cs.
    /// </summary>
    public partial class FZ_Class
    {
        public static List<string> Color_FZ = new List<string>();
        public static Dictionary<string, string> C_ColorFZ = new Dictionary<string, string>();
        public static Dictionary<string, string> S_ColorFZ = new Dictionary<string, string>();
        public static Dictionary<string, string> N_ColorFZ = new Dictionary<string, string>();

        /// <summary>The end of a goods look-up on the bill and check screens (Bill_FZ_Activity.FillOrder_List,
        /// Bill_FZ_Check_Activity.ShowSet), on the UI thread: the scan's wait dialog closes and the detail fields
        /// show the values the look-up filled in.</summary>
        internal static void Show_FilledFields(Dialog WaitDialog, List<CtrlMessage> D_CtrlList)
        {
            try { WaitDialog?.Dismiss(); } catch { }
            foreach (CtrlMessage ctrl in D_CtrlList)
            {
                if (ctrl.CtrlName is TextView view && ctrl.ShowText != null && view.Text != ctrl.ShowText)
                {
                    view.Text = ctrl.ShowText;
                }
            }
        }

        /// <summary>A new grid (Get_ColorSizeView) starts with no cells taken.</summary>
        internal static void Clear_ColorFZ()
        {
            Color_FZ.Clear();
            C_ColorFZ.Clear();
            S_ColorFZ.Clear();
            N_ColorFZ.Clear();
        }

        /// <summary>A quantity entered in a grid cell (keypad Enter): the cell, keyed by its colour and size
        /// IDs, holds that quantity; an emptied cell is no longer taken.</summary>
        internal static void Set_ColorFZ(string ColorID, string SizeID, string Number)
        {
            string key = ColorID + "," + SizeID;
            if (string.IsNullOrWhiteSpace(Number))
            {
                Color_FZ.Remove(key);
                return;
            }
            if (!Color_FZ.Contains(key))
            {
                Color_FZ.Add(key);
            }
            C_ColorFZ[key] = ColorID;
            S_ColorFZ[key] = SizeID;
            N_ColorFZ[key] = Number;
        }
    }
}
