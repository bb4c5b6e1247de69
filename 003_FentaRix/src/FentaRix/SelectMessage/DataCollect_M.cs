/*
 * Holds one entry with an integer ID, a text, a font size and a DataCollect_M_Adapter of
 * sub-items; deriving from Java.Lang.Object lets an instance be passed where Android expects a
 * Java object, such as a view Tag.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix.SelectMessage
{
    internal class DataCollect_M : Java.Lang.Object
    {
        private int _ID;
        private string _Text;
        private float _FontSize;
        private DataCollect_M_Adapter _SubItems;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        public float FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }
        public DataCollect_M_Adapter SubItems
        {
            get { return _SubItems; }
            set { _SubItems = value; }
        }
    }
}
