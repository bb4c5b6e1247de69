/*
 * Holds a DataRow with its Android background color, an index and a selection flag.
 */
using Android.Graphics;
using System;

namespace FentaRix
{
    public class DataGridViewType
    {
        public System.Data.DataRow SourceRow;
        public Color Background_Color;
        public int Index;
        public bool IsSelect;
    }
}
