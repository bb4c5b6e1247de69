using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;

namespace MelriVia
{
    /// <summary>
    /// Fields and dialog handlers of Bill_FZ_Check_Activity that its code uses under their
    /// obfuscated names and that no half declared.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>Column names of columnFilterText, upper-cased (.10.cs); the lines copy these columns from the old row (.22.cs).</summary>
        protected List<string> fFexvI6U8P = new List<string>();

        /// <summary>Select column of the inquiry-object search; empty hides the inquiry checkbox (.3.cs) and turns the barcode search off (.19.cs).</summary>
        protected string CA0xZSUaml = "";

        /// <summary>Set together with Is_FastBarcode when a fast-barcode run starts and cleared when a check run starts.</summary>
        protected bool Lsty009p3t = false;

        /// <summary>"Cancel" of the rename dialog of a header label (.38.cs): the keyboard that the dialog opened is toggled back.</summary>
        internal void f3A2tsVRwg(object sender, EventArgs e)
        {
            try
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            catch
            { }
        }

        /// <summary>"Cancel" of the colour/size quantity dialog (.39.cs): nothing is saved.</summary>
        internal void w1A294iTQN(object sender, EventArgs e)
        {
        }
    }
}
