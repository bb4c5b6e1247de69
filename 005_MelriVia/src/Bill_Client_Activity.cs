using Android.App;
using Android.OS;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// 客户单据 (Bill_FZ_Check_Activity.AutoCheckAndFastBarcode.cs, started when the check screen is left): shows the
    /// header values the check screen passed on, so the user sees them again after the exit.
    /// </summary>
    [Activity(Label = "客户单据")]
    public class Bill_Client_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LinearLayout layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            string[] keys = { "SelectBillText", "Ctrl_Bill_Client_Value", "Ctrl_Bill_Supplier_Value", "Ctrl_Bill_Stock_Value",
                "Ctrl_Bill_M_Remark_Value", "Ctrl_Bill_D_Remark_Value", "Ctrl_Bill_SourceBillNo_Value", "Ctrl_Bill_Operator_Value", "Ctrl_Bill_Maker_Value" };
            for (int i = 0; i < keys.Length; i++)
            {
                TextView text = new TextView(this);
                text.Text = Intent.GetStringExtra(keys[i]) ?? "";
                layout.AddView(text);
            }
            SetContentView(layout);
        }
    }
}
