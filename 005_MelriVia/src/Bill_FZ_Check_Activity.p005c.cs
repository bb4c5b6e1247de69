using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>
    /// Members of the FZ check screen that its halves call by name and that no half declares,
    /// written from their callers, their names and the comments beside them.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>The bill's header table, whose local copy (+ "_Temp") a header look-up reads (.11.cs).</summary>
        private string BillTable
        {
            get { return M_TableName; }
        }

        /// <summary>
        /// The bill's header ("底单") that a header look-up (.11.cs) copies its found row into:
        /// M_DataTable, in its DataSet.
        /// </summary>
        private DataSet ReturnRow
        {
            get
            {
                if (M_DataTable.DataSet != null)
                {
                    return M_DataTable.DataSet;
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(M_DataTable);
                return ds;
            }
        }

        /// <summary>The line list's adapter (.22.cs refreshes it after an add).</summary>
        private GridViewAdapter GoodsImageTextAdapter
        {
            get { return NewAdapter; }
        }

        /// <summary>
        /// Save steps called after the local save (.13.cs): the PDA save ends the screen, an upload
        /// shows its state.
        /// </summary>
        private static class getbillData
        {
            /// <summary>The PDA save is done: the progress closes and so does the screen.</summary>
            internal static void SaveComplete(Bill_FZ_Check_Activity activity)
            {
                if (activity.progressDialog != null)
                {
                    activity.progressDialog.Dismiss();
                }
                activity.Finish();
            }

            /// <summary>
            /// State of the upload after the local save: 2 the upload starts (the progress says
            /// so); 3 the update check stopped it, so only the local save stands and the screen
            /// closes, as the FZ bill screen does at the same point (Bill_FZ_Activity.13.cs).
            /// </summary>
            internal static void SenParameters(Bill_FZ_Check_Activity activity, int State, string Message)
            {
                if (State == 2)
                {
                    if (activity.progressDialog != null)
                    {
                        activity.progressDialog.SetMessage(Message == "" ? "已完成..." : Message);
                    }
                }
                else
                {
                    SaveComplete(activity);
                }
            }
        }

        /// <summary>"设置为1秒内连续点击两次无效" of the right menu (.3.cs): saved as this bill's setting.</summary>
        private void Button_1TimeClick_Click(object sender, EventArgs e)
        {
            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "1TimeClick", "是", true, "");
            Toast.MakeText(this, ((Button)sender).Text, ToastLength.Short).Show();
        }

        /// <summary>"设置为检查隔位不打印" of the right menu (.3.cs): saved as this bill's setting.</summary>
        private void Button_Skip_Set_Click(object sender, EventArgs e)
        {
            FunctionSet.SaveLoginSetValue(this, BillName + "_" + "Skip_Set", "是", true, "");
            Toast.MakeText(this, ((Button)sender).Text, ToastLength.Short).Show();
        }

        /// <summary>A scanned colour or size did not match (.32.cs): the colour/size picker of the goods opens.</summary>
        private void SelectSizeColor(Context context)
        {
            Goods_ListView_ItemClick_ShowColorSize(context, SelectRow);
        }

        /// <summary>Shows the filled line values in their fields (.32.cs, outside fast-barcode mode): the end of
        /// a look-up, so the scan's wait dialog closes.</summary>
        private void ShowSet(Context context)
        {
            ((Activity)context).RunOnUiThread(() => FZ_Class.Show_FilledFields(progressDialog, D_CtrlList));
        }

        /// <summary>
        /// The colour/size quantities of a source line (.7.cs), shown as the colour/size
        /// availability dialog (ColorSizeHandler, .38.cs) shows them.
        /// </summary>
        private void Show_GoodsSizeDialog(Context context, DataTable Curr_ColorTable, DataTable Curr_SizeTable, bool IsTwoColumn, int ColCounns, DataTable DTable, DataRow Goods_SelectRow)
        {
            ColorSizeHandler handler = new ColorSizeHandler();
            handler.OwnerActivity = this;
            handler.Curr_ColorTable = Curr_ColorTable;
            handler.Curr_SizeTable = Curr_SizeTable;
            handler.Goods_SelectRow = Goods_SelectRow;
            handler.AccurateCheck = FunctionSet.ReadLoginSetValue(this, BillName + Struct_Class.csAccurateCheck, "").ToString();
            handler.ShowColorSizeDialog();
        }

        /// <summary>
        /// Whether the picked line is a catalogue category rather than goods (.7.cs): a row that
        /// carries no goods ID.
        /// </summary>
        private bool JudgmentIf_Exist_NoListCategory()
        {
            return SelectRow != null && SelectRow.Table.Columns.Contains(D_GoodsID_ColumnName)
                && SelectRow[D_GoodsID_ColumnName].ToString().Trim() == "";
        }

        /// <summary>
        /// The colour/size quantity dialog of a line (.8.cs), shown by ColorSizeHandler (.38.cs)
        /// with the goods' lists and the size check setting.
        /// </summary>
        private sealed class Search_GoodsSizeColorDialog
        {
            private readonly Bill_FZ_Check_Activity Owner;
            public DataRow Goods_SelectRow;
            public string StockId;
            public string IsAccurateCheck;
            public DataTable Curr_SizeTable;
            public DataTable Curr_ColorTable;

            public Search_GoodsSizeColorDialog(Bill_FZ_Check_Activity owner)
            {
                Owner = owner;
            }

            public void Show()
            {
                ColorSizeHandler handler = new ColorSizeHandler();
                handler.OwnerActivity = Owner;
                handler.Curr_ColorTable = Curr_ColorTable;
                handler.Curr_SizeTable = Curr_SizeTable;
                handler.Goods_SelectRow = Goods_SelectRow;
                handler.AccurateCheck = IsAccurateCheck;
                handler.ShowColorSizeDialog();
            }
        }

        /// <summary>The text box of a right-menu setting (.4.cs): typed in a dialog, written back to the box.</summary>
        private static class Select_IB
        {
            internal static void ShowInputBox(EditText Target, Context context)
            {
                EditText input = new EditText(context);
                input.Text = Target.Text;
                User_Dialog dialog = new User_Dialog(context, Resource.Style.MyDialog);
                dialog.SetTitle("请输入");
                dialog.SetMessageView(input);
                dialog.SetButton1("确定", (s, e) => { Target.Text = input.Text; });
                dialog.SetButton2("取消", (s, e) => { });
                dialog.Show();
            }
        }

        /// <summary>The fixed message for a goods row without the goods column (.36.cs).</summary>
        private static class Address
        {
            public const string Error_IndexOutOfRange = "商品资料中没有所需的列！";
        }
    }

    /// <summary>Copies a found row into the bill's header (Bill_FZ_Check_Activity.11.cs).</summary>
    internal static class StockBCLass
    {
        internal static class FunctionFZ
        {
            /// <summary>Every column of Source that Target also has is copied into Target.</summary>
            public static void FZ_RowTORow(DataRow Target, DataRow Source, DataRow CtrlRow)
            {
                foreach (DataColumn column in Source.Table.Columns)
                {
                    if (Target.Table.Columns.Contains(column.ColumnName) && !Target.Table.Columns[column.ColumnName].ReadOnly)
                    {
                        Target[column.ColumnName] = Source[column];
                    }
                }
            }
        }
    }

    /// <summary>Control type of the total (金额合计/数量合计) line fields (Bill_FZ_Check_Activity.17.cs).</summary>
    internal static class Bill_FZ_PRC_Check_Activity
    {
        public const string SUMTotal = "SUMTotal";
    }

    /// <summary>
    /// Field kinds of the line panel that the line clear (Bill_FZ_Check_Activity.35.cs) tells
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

    /// <summary>
    /// 客户单据 (Bill_FZ_Check_Activity.35.cs, started when the check screen is left): shows the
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
