using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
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

        #region 序列号生成对话框（.23.cs）
        /// <summary>Enter in the dialog's barcode box acts as its "新建" button (as KeyEnterHandler does for the SN input dialog).</summary>
        private bool SN_Check_Create_KeyUpEvent(View v, KeyEvent e)
        {
            if (v != null && e != null && e.KeyCode == Keycode.Enter)
            {
                Button AddButton = v.RootView.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_BarCodeAdd);
                if (AddButton != null)
                {
                    AddButton.PerformClick();
                    return true;
                }
            }
            return false;
        }

        /// <summary>Zeros that pad a number to the given width ("" for none).</summary>
        private string ComRetrun(int Count)
        {
            return Count > 0 ? new string('0', Count) : "";
        }

        /// <summary>
        /// The selector's "选择" (Is_Out mode): the source serials (the "选择数据" list) that contain
        /// the typed text are ticked.
        /// </summary>
        private void Select_Check_Out_Click(object sender, EventArgs e)
        {
            View Root = ((View)sender).RootView;
            EditText SelectText = Root.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_Select_Txt);
            ListView OutList = Root.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView2);
            if (OutList == null || !(OutList.Adapter is SN_ItemAdapter))
            {
                return;
            }
            string Text = SelectText == null ? "" : SelectText.Text.Trim();
            foreach (ComBoxItemData Item in ((SN_ItemAdapter)OutList.Adapter).ListItem)
            {
                if (Text != "" && Item.ItemText.Contains(Text))
                {
                    Item.TagObj1 = true;
                }
            }
            ((SN_ItemAdapter)OutList.Adapter).NotifyDataSetChanged();
        }

        /// <summary>
        /// "生成": Count serials from the prefix and the given number upward, each padded to the
        /// number's width, are added to the line as a scanned serial is (AddGoodsList with a table
        /// of the serial column), leaving out those already on the line.
        /// </summary>
        private void AddListItem(Context context, string Type, string End, string Count, string SNSelectstr)
        {
            int Number;
            int.TryParse(Count, out Number);
            string NumberText = End.StartsWith(Type) ? End.Substring(Type.Length) : End;
            long Start;
            if (!long.TryParse(NumberText, out Start))
            {
                Start = 0;
                NumberText = "";
            }
            DataTable dt = new DataTable();
            dt.Columns.Add(SN_Privilege.Sn_SerialNumberColumn, typeof(String));
            for (int i = 0; i < Number; i++)
            {
                string No = (Start + i).ToString();
                string SN = Type + ComRetrun(NumberText.Length - No.Length) + No;
                if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + SN.Replace("'", "''") + "' " + SNSelectstr).Length == 0)
                {
                    dt.Rows.Add(SN);
                }
            }
            if (dt.Rows.Count > 0)
            {
                AddGoodsList(context, dt, false, null);
            }
        }

        /// <summary>
        /// "继续输入": the ticked serials of the dialog's list (and, in selector mode, of the source
        /// list) are added to the line, leaving out those already on it and, under accurate
        /// checking, those not in the source bill's serials.
        /// </summary>
        private void ListView_All_Listener(ListView SN_LView, EditText Edit_Sn_In_CSS, EditText Edit_Sn_BarCode, TableLayout tableLayout3, Context context, DataRow Souce_GoodsRow, string SNSelectstr, string AccurateCheck)
        {
            List<ComBoxItemData> Items = new List<ComBoxItemData>();
            if (SN_LView.Adapter is SN_ItemAdapter)
            {
                Items.AddRange(((SN_ItemAdapter)SN_LView.Adapter).ListItem);
            }
            ListView OutList = SN_LView.RootView.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView2);
            if (tableLayout3.Visibility == ViewStates.Visible && OutList != null && OutList.Adapter is SN_ItemAdapter)
            {
                Items.AddRange(((SN_ItemAdapter)OutList.Adapter).ListItem);
            }
            DataTable dt = new DataTable();
            dt.Columns.Add(SN_Privilege.Sn_SerialNumberColumn, typeof(String));
            foreach (ComBoxItemData Item in Items)
            {
                if (!(Item.TagObj1 is bool) || !(bool)Item.TagObj1)
                {
                    continue;
                }
                string SN = Item.ItemText.Replace("'", "''");
                if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + SN + "' " + SNSelectstr).Length != 0)
                {
                    continue;
                }
                if (AccurateCheck != "0" && SN_Privilege.SN_Table_Check.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + SN + "' " + SNSelectstr).Length == 0)
                {
                    continue;
                }
                if (dt.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + SN + "'").Length == 0)
                {
                    dt.Rows.Add(Item.ItemText);
                }
            }
            if (dt.Rows.Count > 0)
            {
                AddGoodsList(context, dt, false, null);
            }
        }

        /// <summary>
        /// "新建": the scanned or typed serial joins the dialog's list as a ticked entry (unless it is
        /// there already) and the box is cleared for the next scan.
        /// </summary>
        private void SN_ListView_In_Listener(EditText Edit_Sn_BarCode, string mixCode, string tagInt, string start, string end, string[] str, EditText Edit_Sn_In_Code, EditText Edit_Sn_In_Start, EditText Edit_Sn_In_CSS, EditText Edit_Sn_No_Number)
        {
            string SN = Edit_Sn_BarCode.Text.Trim();
            ListView SN_LView = Edit_Sn_BarCode.RootView.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView);
            if (SN == "" || SN_LView == null || !(SN_LView.Adapter is SN_ItemAdapter))
            {
                return;
            }
            SN_ItemAdapter Adapter = (SN_ItemAdapter)SN_LView.Adapter;
            foreach (ComBoxItemData Item in Adapter.ListItem)
            {
                if (Item.ItemText == SN)
                {
                    User_Dialog.Show_Toast(this, "[" + SN + "]已在列表中");
                    Edit_Sn_BarCode.Text = "";
                    return;
                }
            }
            Adapter.Add(SN);
            Edit_Sn_BarCode.Text = "";
            Edit_Sn_BarCode.RequestFocus();
        }
        #endregion

        /// <summary>The bill type the SN records are written with (.43.cs): the bill's type ID.</summary>
        public string Bill_Type
        {
            get { return Bill_TypeID; }
        }

        /// <summary>The Enter handler of the SN input box (.43.cs) given as a key-up handler.</summary>
        private sealed partial class KeyEnterHandler : EditTextKeyListener
        {
            public KeyEnterHandler()
            {
            }

            public KeyEnterHandler(KeyEventHander Handler)
            {
                KeyUpEvent += Handler;
            }
        }

        #region 表头选择框（.32.cs）
        /// <summary>
        /// "ComBoxBind 逻辑处理": the header fields bound to a picked pick-list value, each first
        /// reset (0) and then filled from the picked rows. None is bound unless one is added.
        /// </summary>
        protected ComBoxBind[] SetFatherMessage = new ComBoxBind[0];

        /// <summary>"今天": today's date into the date field being picked (the header control at SelectedRowIndex).</summary>
        private void sendNewData(object sender, EventArgs e)
        {
            if (SelectedRowIndex >= 0 && SelectedRowIndex < M_CtrlList.Count)
            {
                ((EditText)M_CtrlList[SelectedRowIndex].CtrlName).Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>"现在": the current time into the time field being picked.</summary>
        private void sendNewTime(object sender, EventArgs e)
        {
            if (SelectedRowIndex >= 0 && SelectedRowIndex < M_CtrlList.Count)
            {
                ((EditText)M_CtrlList[SelectedRowIndex].CtrlName).Text = DateTime.Now.ToString("HH:mm");
            }
        }
        #endregion

        /// <summary>The print of the saved bill, for the "ask before printing" prompt (Sqlite_CommonFunction.Sqlite_Bill_Print_Update).</summary>
        internal void PrintSavedBill()
        {
            PrintBill(this, EventArgs.Empty);
        }
    }
}

namespace XH_Bill_SN
{
    internal static partial class Sqlite_CommonFunction
    {
        /// <summary>
        /// The "ask before printing" prompt after a check bill was saved (Bill_SN_Check_Activity.16.cs,
        /// as 004 Bill_Activity.13.cs asks "是否要打印{0}？"): 打印 prints the bill.
        /// </summary>
        public static void Sqlite_Bill_Print_Update(Context context)
        {
            Bill_SN_Check_Activity Activity = context as Bill_SN_Check_Activity;
            new AlertDialog.Builder(context).SetMessage("是否要打印" + (Activity == null ? "" : Activity.BillName) + "？")
                .SetPositiveButton("打印", (s, e) => { if (Activity != null) Activity.PrintSavedBill(); })
                .SetNegativeButton("取消", (s, e) => { }).Show();
        }
    }
}
