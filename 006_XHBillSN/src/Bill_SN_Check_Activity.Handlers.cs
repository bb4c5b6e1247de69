using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using Licensing.Core;

namespace XH_Bill_SN
{
    /// <summary>
    /// Fields, handlers and steps of the SN check screen that its halves call by name: fields, settings table names and
    /// device models; the state objects of the serial dialog, the dialog buttons and the printer choice; the
    /// header-field, sound and save handlers; the grid steps of an add; and the line editor, settings buttons, serial
    /// generation and header pick steps. Each does what the sibling copy (004 Bill_Check_Activity, 005
    /// Bill_FZ_Check_Activity) does at the same place, or what the code's names and comments say.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        // ---- Fields and the string accessor ----
        /// <summary>The barcode of the current scan (set by the scan handlers, cleared after each line).</summary>
        protected string currentBarcode = "";

        /// <summary>Barcodes already recorded in barcode-only mode, so each is taken once.</summary>
        protected List<string> scannedBarcodes = new List<string>();

        /// <summary>Set when the next refresh should force the soft keyboard open (.SnListAndGoodsContexts.cs).</summary>
        protected bool showKeyboardOnRefresh = false;

        /// <summary>Relation column list of the header, from User_ChangeClass.Check_Get_Relation_Column_List_M.</summary>
        protected string M_RelationColumnList = "";

        /// <summary>Bill names whose SN tables were loaded (cleared with the bill).</summary>
        protected List<string> SNTable_BillNames = new List<string>();

        protected TextView SaveCompareTextView;
        protected TextView labelView1;
        protected TextView Lab_Barcode;
        protected TextView TextView_ScanRecord;
        protected TextView TextView_Bill_BarCode;
        protected CheckBox checkBox_ShowIndex;
        protected Button Btn_Quit;

        /// <summary>Set once the upload of the checked bill has begun.</summary>
        protected bool isUploadStarted = false;

        /// <summary>A string resource in the current language.</summary>
        internal string GetResoures(int ResId)
        {
            return GetString(ResId);
        }

        // The three device-model texts on which GoToCurrsors (.GoToCurrsors.cs) forces the soft keyboard open.
        // The SN bill screen's copy of GoToCurrsors (Bill_SN_Activity.ComBox_ItemSelected.cs) reads the same three
        // from the hidden string table.
        private static readonly string SLOCALE = ResourceStrings.ReadStoredString(14004);
        private static readonly string SLOCALE_EN = ResourceStrings.ReadStoredString(14018);
        private static readonly string SLOCALE_JA = ResourceStrings.ReadStoredString(14032);

        // ---- Table names of the bill settings in CommonVariable.DataSet_XML_Message that the check screen reads as
        // static members (.LoadBillData.cs). They are the tables its sibling, the SN bill, reads in the same load
        // (Bill_SN_Activity.LoadBillData.cs LoadBillData): the bill list (#0), the header/detail SQL rows (#6424/#1268), the
        // header/detail control rows (#6446/#6478) and the SN settings (#80), all named by hidden strings ----
        internal static readonly string BillMessage = ResourceStrings.ReadStoredString(0x0);
        internal static readonly string Ctrl_MasterDataRow = ResourceStrings.ReadStoredString(0x192E);
        internal static readonly string Ctrl_SonDataRow = ResourceStrings.ReadStoredString(0x194E);
        internal static readonly string BillData_SN_Ser = ResourceStrings.ReadStoredString(0x50);

        internal static string SQL_SET_MasterDataRow()
        {
            return ResourceStrings.ReadStoredString(0x1918);
        }

        internal static string SQL_SET_SonDataRow()
        {
            return ResourceStrings.ReadStoredString(0x4F4);
        }

        /// <summary>Fallback text of the "several bills" checkbox.</summary>
        protected const string Bill_checkIsMultiple_Write = "多单设置";

        // The state of the serial-number dialog of one goods line that the handlers in .KeyAndLongClickHandlers.cs share
        // (the same values the dialog builder in .ShowSN.cs keeps as locals).
        private sealed partial class CheckContext
        {
            internal Bill_SN_Check_Activity Activity;
            internal EditText Edit_Sn_BarCode;
            internal ListView LView_SN;
            internal List<ComBoxItemData> Sn_Item;
            internal DataRow GoodsRow;
            internal DataRow SourecRow;
            internal List<string> SouceList;
            internal string SNSelectstr = "";
            internal string AccurateCheck = "";
            internal System.Action ClearInput;
            internal System.Action ResetList;
        }

        /// <summary>
        /// Shared handlers of the dialog buttons that only close their dialog (as the FZ copy does with
        /// empty delegates), and the static fields that cache the delegates made from them.
        /// </summary>
        [Serializable]
        private sealed class ClickHandlers
        {
            public static readonly ClickHandlers Instance = new ClickHandlers();
            public static EventHandler CachedHandler16;
            public static EventHandler CachedHandler17;
            public static EventHandler CachedHandler18;
            public static EventHandler CachedHandler19;
            public static EventHandler CachedHandler20;
            public static EventHandler CachedHandler21;
            public static EventHandler CachedHandler22;
            public static EventHandler CachedHandler23;

            // The "stop" button of the busy dialog of ShowAutoUpdateBusyDialog; the stop was already
            // requested before the dialog opened, and the FZ copy leaves this button empty too.
            internal void StopAutoBill(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler02(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler03(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler04(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler08(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler17(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler18(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler19(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler20(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler21(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler22(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler23(object sender, EventArgs e)
            {
            }

            internal void NoOpHandler24(object sender, EventArgs e)
            {
            }
        }

        /// <summary>
        /// The printer choice of PrintWithPrinterSelect (.Fields.cs): the bill to print and the printers
        /// picked so far. Printing is the same PC print the save flow does, so it goes through
        /// PrintConfirmState/PrintPcState of .PrintAndEditStates.cs (no new order number on this path).
        /// </summary>
        private sealed class PrintSelectionState
        {
            public Bill_SN_Check_Activity Activity;
            public string SeedID;
            public string PC_Number_List;
            public bool[] ListSelect;

            internal PrintConfirmState ToConfirmState()
            {
                PrintPcState pcState = new PrintPcState();
                pcState.Activity = Activity;
                pcState.SeedID = SeedID;
                pcState.NewOrder = "";
                PrintConfirmState confirm = new PrintConfirmState();
                confirm.Owner = pcState;
                confirm.ListSelect = ListSelect;
                confirm.PC_Number_List = PC_Number_List;
                return confirm;
            }

            /// <summary>Prints on the printers selected in the settings.</summary>
            internal void PrintSelectedSn(object sender, EventArgs e)
            {
                ToConfirmState().OnPrintConfirmed(sender, e);
            }
        }

        /// <summary>The printer list dialog of PrintWithPrinterSelect.</summary>
        private sealed class ShowListPrintState
        {
            public FentaRix.User_Dialog ShowList_P;
            public PrintSelectionState Selection;

            /// <summary>Prints on the printers checked in the list.</summary>
            internal void PrintCheckedSn(object sender, EventArgs e)
            {
                PrintListState listState = new PrintListState();
                listState.ShowList_P = ShowList_P;
                listState.Selection = Selection.ToConfirmState();
                listState.OnPrinterChecked(sender, e);
            }
        }

        // ---- Handlers that the halves attach by name. The header-field builder (.Fill_Ctrl_M.cs) is a copy of 004
        // Bill_Check_Activity.Fill_Ctrl_M.cs / Bill_Activity.Fill_Ctrl_M.cs; each handler does what the handler at the same place there
        // does ----
        /// <summary>Delete button of a header field; it starts hidden. The sibling copy (004
        /// Bill_Check_Activity.Fill_Ctrl_M.cs) gives it an empty handler.</summary>
        private void N_btn_del_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Enter button of a select header field; it is kept on the control only to be
        /// enabled or disabled. The sibling copy's handler does nothing.</summary>
        private void Btn_EditDocClick(object sender, EventArgs e)
        {
        }

        /// <summary>Focus change attached to every header field after its own handlers. The
        /// sibling copy leaves this handler empty.</summary>
        private void SetFocus(object sender, View.FocusChangeEventArgs e)
        {
        }

        /// <summary>A tap on a field's label hides the soft keyboard (004 Bill_Activity.HandlerClosures.cs
        /// Label_Click).</summary>
        private void Label_Click(TextView N_Lab)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None);
            imm.Dispose();
        }

        /// <summary>The prompt sound (the default sound file of Play_Error_Sound).</summary>
        private void PlaySound()
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this);
        }

        /// <summary>A prompt sound of the given kind ("WARN"); the project has one prompt sound
        /// file, so every kind plays it.</summary>
        private void PlayDefineSound(string SoundType)
        {
            Global_Variables.FunctionSet.Play_Error_Sound(this);
        }

        /// <summary>"测试过账提示音" of the check settings dialog (.GoodsItemClick.cs): plays the prompt sound.</summary>
        private void Dialog_ButtonBill_Setting_Seting_2_Click(object sender, EventArgs e)
        {
            PlaySound();
        }

        /// <summary>"确实要判单" of the "post the bill without lines?" question (.LeftBtnAndSave.cs). Posting is
        /// not implemented for this menu item, as the same case says when the bill has lines.</summary>
        private void Button1_ClickEvent(object sender, EventArgs e)
        {
            Global_Variables.FunctionSet.MessgeError(this, null, "暂时未实现此功能", "", "", true);
        }

        /// <summary>Posted just before the saved bill is uploaded (.SaveBillWithSerialNumbers.cs). The sibling copy of this
        /// save (004 Bill_Activity.Save_NewOrder.cs) says "已完成..." in the wait dialog at the same point.</summary>
        private void PrepareUpload()
        {
            if (progressDialog != null)
            {
                progressDialog.SetMessage("已完成...");
            }
        }

        /// <summary>"我手滑了" (tapped by mistake) of the "post the bill without lines?" question: nothing is posted.</summary>
        private void Button2_ClickEvent(object sender, EventArgs e)
        {
        }

        /// <summary>Short notice of the WeChat-pay dialog (.Right_Menu_Set.cs), shown as a toast as the FZ copy does.</summary>
        private void PromptShows(string Message)
        {
            Toast.MakeText(this, Message, ToastLength.Long).Show();
        }

        // ---- The grid steps that adding a line (.GoodsList_Add.cs) posts to the UI thread; the work itself is done by
        // AddRowHandler of .SnListAndGoodsContexts.cs, filled here with the values of the call ----
        private AddRowHandler NewAddRowHandler(DataRow AddRow, DataRow Old_GoodsRow, string Goods_Add_Number)
        {
            AddRowContext context = new AddRowContext();
            context.Owner = this;
            context.Old_GoodsRow = Old_GoodsRow;
            AddRowHandler handler = new AddRowHandler();
            handler.Owner = context;
            handler.AddRow = AddRow;
            handler.Goods_Add_Number = Goods_Add_Number;
            return handler;
        }

        /// <summary>Shows the added line in the grid.</summary>
        private void AddRowToGrid(DataRow AddRow, string Goods_Add_Number)
        {
            NewAddRowHandler(AddRow, null, Goods_Add_Number).AddRowToGrid();
        }

        /// <summary>Adds the quantity to the line it was merged into and shows it.</summary>
        private void AddNumberToExistingRow(DataRow Old_GoodsRow, string Goods_Add_Number)
        {
            NewAddRowHandler(null, Old_GoodsRow, Goods_Add_Number).AddNumberToExistingRow();
        }

        // ---- The line editor, the auto check, the settings buttons, the serial generation and the header picks ----
        /// <summary>
        /// "修改行数据" of the line editor (.LongItemClick.cs): the edited values of the detail controls go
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
        /// The goods picked in the goods field (.OnActivityResult.cs) are looked up with the picked quantity,
        /// as the auto check does for a line (.DataTableAndBatchCheck.cs RunAutoCheck: Goods_SelectMessage with the
        /// goods ID and quantity).
        /// </summary>
        private string Bill_D_CtrlList_SelectAfter_Task(string GoodsNumber)
        {
            return Goods_SelectMessage(this, false, "", Ctrl_D_GoodsName.ReturnID, GoodsNumber);
        }

        /// <summary>
        /// End of RunAutoCheck (.DataTableAndBatchCheck.cs), on the UI thread: the detail controls are cleared in
        /// full (as the FZ copy does there) and the loading dialog (.FastBarcode.cs) is closed.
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
        /// The Enter button of the fast-scan window (.DataTableAndBatchCheck.cs): the typed barcode joins the end of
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

        #region 验单参数设置的按钮（.GoodsItemClick.cs）
        /// <summary>"蓝牙打印设置": the Bluetooth printer screen, as the right menu's "蓝牙打印机" (.LeftBtnAndSave.cs).</summary>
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

        /// <summary>"串口标签打印设置": the print settings screen, as the right menu's "商品标签打印" (.LeftBtnAndSave.cs).</summary>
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

        /// <summary>"局域网验单设置": the basic settings screen, as the right menu's "基础设置" (.LeftBtnAndSave.cs).</summary>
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

        /// <summary>The grid setting button stores the grid's current column layout (SaveGridSettings, .Fields.cs).</summary>
        private void Seting_Grid_Click(object sender, EventArgs e)
        {
            SaveGridSettings(sender, e);
        }
        #endregion

        #region 序列号生成对话框（.Add_Goods_Enter_Click.cs）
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

        /// <summary>The bill type the SN records are written with (.SetSN.cs): the bill's type ID.</summary>
        public string Bill_Type
        {
            get { return Bill_TypeID; }
        }

        /// <summary>The Enter handler of the SN input box (.SetSN.cs) given as a key-up handler.</summary>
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

        #region 表头选择框（.ComBox_OnClick.cs）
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
