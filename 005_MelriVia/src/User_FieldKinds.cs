using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// Field kinds of the line panel that the line clear (Bill_FZ_Check_Activity.AutoCheckAndFastBarcode.cs) tells
    /// apart: a text box, a spin box, an auto-complete box and a pick list. Each is an EditText.
    /// </summary>
    internal class User_TextBox : EditText
    {
        public User_TextBox(Context context) : base(context) { }
    }

    internal class User_EditSpin : EditText
    {
        public User_EditSpin(Context context) : base(context) { }
    }

    internal class User_AutoTextView : EditText
    {
        public User_AutoTextView(Context context) : base(context) { }
    }

    /// <summary>A pick list shown in an EditText: CallOnclick(n) picks its n-th entry (1 is the first).</summary>
    internal class User_ComBox : EditText
    {
        public List<string> Items = new List<string>();

        public User_ComBox(Context context) : base(context) { }

        public int ItemsCount
        {
            get { return Items.Count; }
        }

        public void CallOnclick(int Index)
        {
            if (Index >= 1 && Index <= Items.Count)
            {
                Text = Items[Index - 1];
            }
        }
    }
}
