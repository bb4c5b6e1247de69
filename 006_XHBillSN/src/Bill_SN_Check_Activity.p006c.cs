using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using FentaRix;

namespace XH_Bill_SN
{
    /// <summary>
    /// Members of the SN check screen that its halves call by name and that no half declares.
    /// Each does what the sibling copy (004 Bill_Check_Activity, 005 Bill_FZ_Check_Activity) does
    /// at the same place, or what the caller's names and comments say.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// "修改行数据" of the line editor (.11.cs): the edited values of the detail controls go
        /// back into the line's columns and the grid is redrawn.
        /// </summary>
        private void Change_GoosDetail_Save(DataRow LVItemRow)
        {
            try
            {
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    string ColName = D_CtrlList[i].Ctrl_DataRow["Col_Name"].ToString();
                    if (ColName != "" && LVItemRow.Table.Columns.Contains(ColName) && D_CtrlList[i].CtrlValue != null)
                    {
                        LVItemRow[ColName] = D_CtrlList[i].CtrlValue;
                    }
                }
                if (NewAdapter != null)
                {
                    NewAdapter.NotifyDataSetChanged();
                }
                ResetDetailEditor();
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "Change_GoosDetail_Save", BillName, true);
            }
        }

        /// <summary>
        /// The goods picked in the goods field (.30.cs) are looked up with the picked quantity,
        /// as the auto check does for a line (.39.cs RunAutoCheck: Goods_SelectMessage with the
        /// goods ID and quantity).
        /// </summary>
        private string Bill_D_CtrlList_SelectAfter_Task(string GoodsNumber)
        {
            return Goods_SelectMessage(this, false, "", Ctrl_D_GoodsName.ReturnID, GoodsNumber);
        }

        /// <summary>
        /// End of RunAutoCheck (.39.cs), on the UI thread: the detail controls are cleared in
        /// full (as the FZ copy does there) and the loading dialog (.42.cs) is closed.
        /// </summary>
        private void FinishAutoCheck()
        {
            Clear_D_CtrlListText_Value();
            Clear_D_CtrlListText_UI();
            try
            {
                if (progressDialog != null)
                {
                    progressDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>
        /// The Enter button of the fast-scan window (.39.cs): the typed barcode joins the end of
        /// the fast-scan queue that FastBarcode_Add works through, and the field is cleared.
        /// </summary>
        private void Barcode_Component_Send(Context context, EditText Edit_Barcode, ref string currentBarcode)
        {
            string BarCode = Edit_Barcode.Text.Trim();
            if (BarCode == "")
            {
                return;
            }
            currentBarcode = BarCode;
            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Add(new ComBoxItemData(BarCode));
            ((BaseAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
            Edit_Barcode.Text = "";
        }

        #region 验单参数设置的按钮（.9.cs）
        /// <summary>"蓝牙打印设置": the Bluetooth printer screen, as the right menu's "蓝牙打印机" (.7.cs).</summary>
        private void Seting_Bluetooth_Print_Click(object sender, EventArgs e)
        {
            Bundle bundle = new Bundle();
            if (Global_Variables.IMain == null || !Global_Variables.IMain.GoTo_BlueTooth(this, bundle))
            {
                Intent intent = new Intent(this, typeof(BlueToothActivity));
                intent.PutExtras(bundle);
                StartActivity(intent);
            }
        }

        /// <summary>"串口标签打印设置": the print settings screen, as the right menu's "商品标签打印" (.7.cs).</summary>
        private void Seting_PC_Print_Click(object sender, EventArgs e)
        {
            Bundle bundle = new Bundle();
            if (Global_Variables.IMain == null || !Global_Variables.IMain.GoTo_PrintFrm(this, bundle))
            {
                Intent intent = new Intent(this, typeof(PrintFrm));
                intent.PutExtras(bundle);
                StartActivity(intent);
            }
        }

        /// <summary>"局域网验单设置": the basic settings screen, as the right menu's "基础设置" (.7.cs).</summary>
        private void Seting_Examine_Click(object sender, EventArgs e)
        {
            Bundle bundle = new Bundle();
            if (Global_Variables.IMain == null || !Global_Variables.IMain.GoTo_DefaultFrm(this, bundle))
            {
                Intent intent = new Intent(this, typeof(XH_Bill.DefaultFrm));
                intent.PutExtras(bundle);
                StartActivity(intent);
            }
        }

        /// <summary>The grid setting button stores the grid's current column layout (SaveGridSettings, .40.cs).</summary>
        private void Seting_Grid_Click(object sender, EventArgs e)
        {
            SaveGridSettings(sender, e);
        }
        #endregion
    }
}
