using System;
using Android.Views;
using Android.Widget;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// 单身 双控件行: two detail fields in one row (layout New_Ctrl_Double_Layout), built by Bill_Activity.Fill_Ctrl_D.
    /// </summary>
    public class New_D_Ctrl_Double
    {
        public EditText N_Edit1;
        public EditText N_Edit2;
        public CtrlMessage NewCtrl_1;
        public CtrlMessage NewCtrl_2;

        /// <summary>删除 of the first field: clears its value and text (as the one-field rows do).</summary>
        public void ClickDelete1(object sender, EventArgs e)
        {
            if (NewCtrl_1 != null) { NewCtrl_1.ShowText = ""; NewCtrl_1.ReturnID = ""; }
            if (N_Edit1 != null) { N_Edit1.Text = ""; }
        }

        /// <summary>删除 of the second field.</summary>
        public void ClickDelete2(object sender, EventArgs e)
        {
            if (NewCtrl_2 != null) { NewCtrl_2.ShowText = ""; NewCtrl_2.ReturnID = ""; }
            if (N_Edit2 != null) { N_Edit2.Text = ""; }
        }
    }

    /// <summary>
    /// 单身 数量核对行 (layout New_Ctrl_Layout), added last by Bill_Activity.Fill_Ctrl_D.
    /// </summary>
    public class New_D_Ctrl_Number
    {
        public TableRow tableRow_Number;
        public EditText N_Edit_Number;

        /// <summary>On focus the quantity text is selected, so that what is typed replaces it.</summary>
        public void N_Edit_Number_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus && N_Edit_Number != null) { N_Edit_Number.SelectAll(); }
        }
    }
}
