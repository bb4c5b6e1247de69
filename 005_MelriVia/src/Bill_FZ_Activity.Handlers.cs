using System;
using System.Data;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    /// <summary>
    /// Fields, handlers and steps of the FZ bill screen that its halves call by name: the column names, flags and views
    /// of the detail settings; the save-result, header-field, list and dialog handlers; the save, print and scan steps
    /// that run the objects of .DeleteAndSaveHelpers.cs, .PrintHelpers.cs and .ClearAndBarCodeHandlers.cs; and the line editor, colour/size dialog, PC print and the stored-bill and
    /// goods picks. Each follows what the sibling copy of the same code does (004 Bill_Activity / Bill_Check_Activity,
    /// 006 Bill_SN_Activity), or what the calling code and its comments say.
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        // ---- Column names, flags and views; the column names are those of the detail control settings rows
        // (D_CtrlRows / Ctrl_DataRow) ----
        /// <summary>Column of a detail settings row with the data column it shows (price columns are hidden without the price right).</summary>
        protected const string ColumnNameCN = "Column_Name";
        /// <summary>Column of a control's settings row with the data column of the goods row.</summary>
        protected const string DataRow_Name = "Column_Name";
        protected const string DataRow_ShowName = "ShowText";
        protected const string DataRow_Formula = "Formula";
        protected const string DataRow_IsEnable = "IsEnable";
        /// <summary>Columns of a header control's settings row: the column it is saved to / shown from, and whether input is forced.</summary>
        protected const string SaveColumnName = "Column_Name";
        protected const string ShowColumnName = "Column_Name";
        protected const string ForceInputName = "ForceInput";

        /// <summary>Most lines read into the goods list.</summary>
        protected int RecordCountLimit = 999999;

        /// <summary>Data of the goods grid.</summary>
        protected DataSet DataGirdView_Value = new DataSet();

        /// <summary>Goods list of the line dialog and its selected position (1-based).</summary>
        protected ListView GoodsList_Listview;
        protected int GoodsList_Position = 0;

        /// <summary>The colour/size dialog's parts; [2] is its AlertDialog.</summary>
        protected object[] Goods_SizeList_Dialog = new object[3];

        /// <summary>Connection state views of the status bar (Bluetooth icon, last upload time, thread text) and the run flag of the watcher.</summary>
        protected ImageView ImgBlu;
        protected TextView UpToTimeCtrl;
        protected TextView ThreadCtrl;
        protected bool IsGo = true;

        // ---- Handlers of the save result, the header fields and the line list ----
        /// <summary>The online change was committed (.SaveBillSqlServer.cs): close the wait dialog and say so
        /// (004 Bill_Activity.Save_Update_Bill.cs shows "执行成功" at the same point).</summary>
        private void OnSave_Success()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
            Toast.MakeText(this, "执行成功。", ToastLength.Short).Show();
        }

        /// <summary>The save failed before a transaction was begun (.SaveBillSqlServer.cs): nothing was written
        /// (004 Bill_Activity.Save_Update_Bill.cs shows "操作失败" at the same point).</summary>
        private void OnSave_NoTransaction()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
            Toast.MakeText(this, "操作失败。", ToastLength.Short).Show();
        }

        /// <summary>Delete button of a header field (.Fill_Ctrl_M.cs). The button starts hidden; the sibling
        /// copy of this builder (004 Bill_Check_Activity.Fill_Ctrl_M.cs) gives it an empty handler.</summary>
        private void Check_Del(EditText N_Edit, Button N_btn_Enter, Button N_btn_Select, Button N_btn_del, TextView N_Lab)
        {
        }

        /// <summary>Enter button of a combo header field (.Fill_Ctrl_M.cs). The sibling copy (004
        /// Bill_Check_Activity.Fill_Ctrl_M.cs) does nothing on this click.</summary>
        private void Btn_Enter_Click(object sender)
        {
        }

        /// <summary>Focus change of a header field after the buttons were resized (.Fill_Ctrl_M.cs). The
        /// sibling copy (004 Bill_Check_Activity.Fill_Ctrl_M.cs) leaves this handler empty.</summary>
        private void Draw_Control_FocusChange(object sender, View.FocusChangeEventArgs e, EditText N_Edit, Button N_btn_Enter, Button N_btn_Select, Button N_btn_del, TextView N_Lab)
        {
        }

        /// <summary>"A tap on the label is forwarded as a click on this control's edit box" (.Fill_Ctrl_M.cs).</summary>
        private void Event_Click(object CtrlName)
        {
            if (CtrlName is View view)
            {
                view.PerformClick();
            }
        }

        /// <summary>The line list after an add (.AddGoodsList.cs), when no data grid is used: its rows again from D_DataTable.</summary>
        private void Bill_GoodsList_Refresh(Context context)
        {
            Fill_Adapter_DataTable(null, "", true);
        }

        /// <summary>"已完成单据" of the bill-list choice (.LeftBtnAndGoodsListClick.cs): the stored bills, as the bill
        /// select button shows them (.SaveAndGoodsList.cs OpenBillSelect).</summary>
        private void OpenCompleteBillList(object sender, EventArgs e)
        {
            OpenBillSelect(sender, e);
        }

        /// <summary>A step of the barcode look-up failed (.Goods_SelectMessage.cs): the user is told which step and
        /// which scanned text.</summary>
        private void UI_RunExcep(string Step, string Value)
        {
            Global_Variables.FunctionSet.MessgeError(this, null, Step + "失败：" + Value, "", BillName ?? "", true);
        }

        /// <summary>What SaleRowCursor (.ControlStateAndSalesRecord.cs) points into: the sale upload of Save_Sale (.Save_Sale.cs),
        /// whose rows it walks by RowIndex. No member of it is read.</summary>
        private sealed class SaleState
        {
        }

        /// <summary>Posted before each sales-record line is copied (.SalesRecord_AddGoodsList_Thread.cs). The sibling copy of
        /// this loop (004 Bill_Activity.SalesRecord_AddGoodsList_Thread.cs) posts an empty action at the same place.</summary>
        private void Set_IsEdit_Value(bool IsEdit)
        {
        }

        // ---- "Cancel" handlers of the confirmation dialogs. User_Dialog closes itself after a button's handler; the
        // dialogs opened under CommonVariable.System_IsDialogState (.SaveAndGoodsList.cs) clear that flag again, as the other buttons
        // of those dialogs do (.Add_Goods_Enter_Click.cs) ----
        /// <summary>"取 消" of "save the bill to the main table?": the bill is not saved.</summary>
        private void SaveBeforeCheckAfter_Save(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取 消" of "save the bill to the server?": the bill is not saved.</summary>
        private void SaveBeforeCheck_After_Save(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取 消" of "give up the bill being entered?": the bill stays.</summary>
        private void NewPosition_CancelClick(object sender, EventArgs e)
        {
            Global_Variables.CommonVariable.System_IsDialogState = false;
        }

        /// <summary>"取消" of "leave this screen?": the screen stays.</summary>
        private void ExitDialog_Button2_Click(object sender, EventArgs e)
        {
        }

        // ---- The steps that SaveComplete and SaveCancel (.SaveCompleteAndPrint.cs) call by name. The dialogs and prints themselves are
        // the objects of .DeleteAndSaveHelpers.cs/.PrintHelpers.cs (PrintHelper, AutoUpdateHelper, SaveErrorContext); these methods fill one with
        // the values of the call and run it ----
        private PrintHelper NewPrintHelper(Context context, string PrintID, string SeedID, string NewOrder)
        {
            AutoUpdateHelper owner = new AutoUpdateHelper();
            owner.context = context;
            owner.Owner = this;
            PrintHelper helper = new PrintHelper();
            helper.Owner = owner;
            // The caller has just cleared its IsShowMessage, because this dialog takes over.
            helper.IsShowMessage = false;
            helper.PrintID = PrintID;
            helper.SeedID = SeedID;
            helper.NewOrder = NewOrder;
            return helper;
        }

        /// <summary>Asks whether to audit before printing (PC and Bluetooth).</summary>
        private void ShowPrintConfirm(string PrintID, string NewOrder)
        {
            NewPrintHelper(this, PrintID, FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), NewOrder).ShowPrintConfirm();
        }

        /// <summary>Lets the user pick the PC printers for the saved bill.</summary>
        private void ShowPrinterSelect(string SeedID, string NewOrder)
        {
            NewPrintHelper(this, "", SeedID, NewOrder).ShowPrinterSelect();
        }

        /// <summary>Asks whether to print the saved bill over Bluetooth.</summary>
        private void ShowRetryDialog(Context context, string PrintID)
        {
            NewPrintHelper(context, PrintID, FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType), "").ShowRetryDialog();
        }

        private void UpdateBillOnce(Context context)
        {
            AutoUpdateHelper helper = new AutoUpdateHelper();
            helper.context = context;
            helper.Owner = this;
            helper.UpdateBillOnce();
        }

        private void UpdateBillAgain(Context context)
        {
            AutoUpdateHelper helper = new AutoUpdateHelper();
            helper.context = context;
            helper.Owner = this;
            helper.UpdateBillAgain();
        }

        /// <summary>Closes the save progress and reports the error of a failed save.</summary>
        private void ShowSaveError(Exception ex)
        {
            BillSaveContext saveContext = new BillSaveContext();
            saveContext.Owner = this;
            SaveErrorContext helper = new SaveErrorContext();
            helper.Exception = ex;
            helper.SaveContext = saveContext;
            helper.ShowSaveError();
        }

        /// <summary>The save progress (UShowDialog) stays up while the completion steps run.</summary>
        private void ShowSaveProgress()
        {
            if (UShowDialog != null)
            {
                UShowDialog.Show();
            }
        }

        private void CloseSaveProgress()
        {
            try
            {
                UShowDialog.Dismiss();
            }
            catch { }
        }

        private void CloseProgressDialog(Context context)
        {
            CloseSaveProgress();
        }

        /// <summary>After the save the screen starts a new bill.</summary>
        private void EnterNewOrderBillOnUi()
        {
            this.Enter_NewOrderBill();
        }

        /// <summary>After a cancelled save the screen starts a new bill.</summary>
        private void ResetBillPage(Context context)
        {
            this.Enter_NewOrderBill();
        }

        // ---- The look-ups that Select_BarCode and Select_GoodsID (.KeyUpEvents.cs) run on a worker task; the work is done by
        // BarCodeTask and GoodsMessageProvider of .ClearAndBarCodeHandlers.cs ----
        private string Get_Barcode_Message(Context context)
        {
            BarCodeTask task = new BarCodeTask();
            task.context = context;
            task.Activity = this;
            return task.GetBarcodeMessage();
        }

        private string Get_GoodsID_Message(Context context)
        {
            GoodsMessageProvider provider = new GoodsMessageProvider();
            provider.context = context;
            provider.Activity = this;
            return provider.GetGoodsMessage();
        }

        // ---- The line editor, the colour/size dialog, the PC print and the connection state ----
        /// <summary>
        /// One colour/size cell of the quantity dialog (.Add_Goods_Enter_Click.cs) added as its own line: the cell's
        /// colour, size and quantity go into the detail controls and the line is added as the
        /// single-line path of AddGoodsList adds the current control values. A blank colour or size
        /// is the one the dialog has just saved in SizeColor_Privilege (its first cell). The goods stay
        /// selected for the dialog's next cell (an add clears SelectRow).
        /// </summary>
        protected virtual string AddGoodsList(Context context, DataTable AddColorSizeTable, string ColorID, string SizeID, string GoodsNumber)
        {
            if (Ctrl_D_Color != null) { Ctrl_D_Color.ReturnID = ColorID != "" ? ColorID : SizeColor_Privilege.GoodsColorID; }
            if (Ctrl_D_Size != null) { Ctrl_D_Size.ReturnID = SizeID != "" ? SizeID : SizeColor_Privilege.GoodsSizeID; }
            if (Ctrl_D_GoodsNumber != null) { Ctrl_D_GoodsNumber.ShowText = GoodsNumber; }
            DataRow goods = SelectRow;
            string result = AddGoodsList(context, AddColorSizeTable);
            SelectRow = goods;
            return result;
        }

        /// <summary>
        /// "取消" of the quantity dialog of a changed line (.GoodsSizeHelpers.cs): nothing is saved and the
        /// dialog closes; "确认" goes through GoodsSizeSaver.SaveGoodsSizes.
        /// </summary>
        internal void CheckYes(object sender, EventArgs e)
        {
            if (sender is Dialog dialog)
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// "更多" of the line editor (.SaveAndGoodsList.cs): the values in the editor's detail controls are added
        /// as a line at the edited line's place, taking the edited line's other columns along.
        /// </summary>
        private void ChangeAndInsertDetail(int Position)
        {
            AddGoodsList(this, null, D_DataTable.Rows[Position], Position);
        }

        /// <summary>
        /// "确 认" of the line editor (.SaveAndGoodsList.cs): the editor closes and the list and its totals are
        /// shown again with the line as it now stands.
        /// </summary>
        private void ConfirmDetailEdit(object sender, EventArgs e)
        {
            CommonVariable.System_IsDialogState = false;
            Fill_Adapter_DataTable(null, "", true);
            UpdateGoodsCountText();
        }

        /// <summary>
        /// Shows D_DataTable again after a line was removed from the store (.SaveAndGoodsList.cs "删 行"). In
        /// "Single" mode the given line is first taken out of D_DataTable. The grid or the list
        /// adapter is refilled from the table as the draft load (.TempBillAndPrintHandlers.cs) does.
        /// </summary>
        private void Fill_Adapter_DataTable(DataRow Row, string Mode, bool IsRefresh)
        {
            if (Mode == "Single" && Row != null && Row.Table == D_DataTable)
            {
                D_DataTable.Rows.Remove(Row);
            }
            if (!IsRefresh)
            {
                return;
            }
            if (FentaRix.Global_Variables.Is_DataGridView)
            {
                GridView1.Set_SourceDataTable(D_DataTable, false);
            }
            else if (NewAdapter != null)
            {
                NewAdapter.GoodsList.Clear();
                GoodsListView.Clear();
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    FentaRix.GridViewType m = new FentaRix.GridViewType();
                    m.SourceRow = D_DataTable.Rows[i];
                    m.CheckedValue = false;
                    NewAdapter.AddItem(m);
                }
                NewAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// A detail field was removed from the line panel (.Fill_Ctrl_D.cs); its place is passed along.
        /// The panel's count line and totals are shown again for the fields that are left.
        /// </summary>
        private void ChangeGoodsMessage(bool isChangeGoodsMessage, float X, float Y)
        {
            if (!isChangeGoodsMessage)
            {
                UpdateGoodsCountWithPrice();
            }
        }

        /// <summary>
        /// The delete button of a paired detail field (.Fill_Ctrl_D.cs): the field of that control type
        /// loses its helper buttons and the soft keyboard is put away.
        /// </summary>
        private void control(string CtrlType, View sender)
        {
            if (sender != null)
            {
                ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(sender.WindowToken, 0);
            }
        }

        /// <summary>
        /// Focus of the item-count field of the line panel (.Fill_Ctrl_D.cs): the + and 删除 buttons beside
        /// it are shown while it has the focus.
        /// </summary>
        private void AddCtrl_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            ViewStates state = e.HasFocus ? ViewStates.Visible : ViewStates.Gone;
            if (secondaryButton != null) { secondaryButton.Visibility = state; }
            if (tertiaryButton != null) { tertiaryButton.Visibility = state; }
        }

        /// <summary>
        /// 是配送单时, "确　定" (.TempBillAndPrintHandlers.cs): the delivery note is sent to the PC print service, which
        /// splits it; the phone sends the same request as for the whole bill.
        /// </summary>
        private void Loging_Bill_Check()
        {
            PRINT_PC_PID_FZ(FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), "");
        }

        /// <summary>
        /// Sends the bill to the PC print service (.TempBillAndPrintHandlers.cs), on the printers picked (PC_Number_List,
        /// comma-separated) when any were picked, as PrinterSelection.SendSelectedPrint (.PrintHelpers.cs) does.
        /// </summary>
        private void PRINT_PC_PID_FZ(string SeedID, string PC_Number_List)
        {
            try
            {
                if (!string.IsNullOrEmpty(PC_Number_List))
                {
                    Struct_Print_Data.Bill_Print_SN = PC_Number_List.TrimStart(',');
                }
                bool IsRes = true;
                XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, "", ref IsRes);
                if (IsRes)
                {
                    FunctionSet.Andriod_To_PC_Print(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, "", false);
                }
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", "", BillName + " 单据打印\n打印单据时出错", true);
            }
        }

        /// <summary>
        /// Opens the colour/size quantity dialog of the picked goods (.GoodsSizeColor.cs), once its size and
        /// colour lists are read (or the user chose to go on without them): the lists are read
        /// as Goods_ListView_ItemClick_ShowColorSize reads them and ColorSizeContext2 shows them.
        /// </summary>
        private void Goods_ListView_ItemClick_ShowColorSize_Touch(Context context, DataRow Gooods_SelectRow, string StockID)
        {
            ColorSizeContext2 state = new ColorSizeContext2();
            state.Scope = new ActivityScope();
            state.Scope.context = context;
            state.Scope.Activity = this;
            state.Gooods_SelectRow = Gooods_SelectRow;
            state.StockID = StockID;
            state.Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());
            if (SizeColor_Class.FZ_Type == 1)
            {
                state.Curr_ColorTable = new DataTable();
                state.Curr_ColorTable.Columns.Add(SizeColor_Privilege.ColorColumn_ID, typeof(string));
                state.Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
                state.Curr_ColorTable.Rows.Add(new Object[] { Gooods_SelectRow[SizeColor_Privilege.ColorColumn_ID].ToString(), Gooods_SelectRow[SizeColor_Class.FZ_ColorName].ToString() });
            }
            else
            {
                state.Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Gooods_SelectRow, Gooods_SelectRow[D_GoodsID_ColumnName].ToString());
            }
            isChangeGoodsShowNumber = false;
            state.ShowSizeDialog();
        }

        /// <summary>
        /// Shows the server's current time beside the connection icon (.DataTableAndLifecycle.cs, when the
        /// connection is back).
        /// </summary>
        private void GetServerTime()
        {
            try
            {
                DataTable dt = FunctionSet.ExecuteFill(this, "SELECT GETDATE()", null, false, false);
                if (dt != null && dt.Rows.Count > 0 && UpToTimeCtrl != null)
                {
                    UpToTimeCtrl.Text = Convert.ToDateTime(dt.Rows[0][0]).ToString("HH:mm:ss");
                }
            }
            catch { }
        }

        /// <summary>
        /// The sales-record hook asked not to go on to the entry controls (.DataTableAndLifecycle.cs, IsGo cleared):
        /// the goods list goes back to its first line.
        /// </summary>
        private void Page_Index()
        {
            if (Goods_ListView != null)
            {
                Goods_ListView.SetSelection(0);
            }
        }

        /// <summary>
        /// The end of a goods look-up (.FillControlValues.cs, after the detail fields were filled or a fast-barcode
        /// line added): the scan's wait dialog closes, the fields show their filled values (as the
        /// check screen's ShowSet) and the goods list is refilled from D_DataTable.
        /// </summary>
        private void FillOrder_List(Context context)
        {
            ((Activity)context).RunOnUiThread(() =>
            {
                FZ_Class.Show_FilledFields(UShowDialog, D_CtrlList);
                Fill_Adapter_DataTable(null, "", true);
            });
        }

        /// <summary>Shows the bill's line count and totals again (.FillControlValues.cs after a fast-barcode add).</summary>
        private void FillBill_GoodsList()
        {
            UpdateGoodsCountWithPrice();
        }

        // ---- Steps of the stored-bill and goods picks (OnActivityResult, Bill_FZ_Activity.OnActivityResult.axml.cs) ----

        /// <summary>The bill's line list.</summary>
        private ListView LVGoods
        {
            get { return Goods_ListView; }
        }

        /// <summary>The layout that holds the line list.</summary>
        private LinearLayout LL_LVGoods
        {
            get { return detailContentLayout; }
        }

        /// <summary>The scroll view around the bill's content.</summary>
        private ScrollView LVGoods_SV2
        {
            get { return FindViewById<ScrollView>(Resource.Id.Bill_Content_scrollView2); }
        }

        /// <summary>The screen's width in pixels.</summary>
        private int GetWinWidth()
        {
            return Resources.DisplayMetrics.WidthPixels;
        }

        /// <summary>The last tapped stored line.</summary>
        protected FentaRix.Data_LablClickEvent Ctrl_D_Long_D_Click;

        /// <summary>Whether a change to the fields counts as editing (asks to save); off while stored data is shown.</summary>
        protected bool DataIsSave_ShowMessge = true;

        /// <summary>Snapshot taken before a stored line is edited (passed to the EditBefore hook).</summary>
        protected Struct_EditBrforeData Struct_EditBrforeData;

        /// <summary>
        /// Loads by a key after a pick (OnActivityResult). With a line kind (Kind_D, e.g. "5") the
        /// goods of number Value are looked up and filled into the line fields, as a typed goods
        /// number is (Goods_SelectMessage); without it, Value is the stored bill and its lines are
        /// read, as the bill load reads them (AsyncTaskContext.FillTablesFromDatabase), into
        /// DataGirdView_Value.
        /// </summary>
        private void RunCyle(bool IsBarCode, string Value, string BarCode, string Kind_M, string Kind_D, int Step,
            int Index1 = 0, int Index2 = 0, int Index3 = 0, string ID = "", int CarryValueRowIndex = 0, bool IsDingDanModle = false)
        {
            if (Kind_D != "")
            {
                Goods_SelectMessage(this, IsBarCode, BarCode, Value);
                return;
            }
            AsyncTaskContext load = new AsyncTaskContext();
            load.Owner = this;
            load._task = new Generic_Int_Task(this, false, false, "");
            load.FillTablesFromDatabase(this, EventArgs.Empty);
            DataGirdView_Value = new DataSet();
            if (D_DataTable != null)
            {
                DataGirdView_Value.Tables.Add(D_DataTable.DataSet == null ? D_DataTable : D_DataTable.Copy());
            }
            else
            {
                DataGirdView_Value.Tables.Add(new DataTable());
            }
        }

        /// <summary>
        /// Loads the goods of the picked rows (Struct_SelectData.SelectDataTable) one by one, as
        /// RunCyle loads one; Value, when no rows are picked, is the one goods number.
        /// </summary>
        private void RunCyle_List(bool IsBarCode, string Value, string Kind_M, string Kind_D, int Step, int Index1, int Index2,
            string ID, int CarryValueRowIndex, bool IsDingDanModle = false)
        {
            DataTable picked = Struct_SelectData.SelectDataTable;
            if (picked != null && picked.Rows.Count > 0 && picked.Columns.Contains(CommonVariable.Goods_OwnNumName))
            {
                foreach (DataRow row in picked.Rows)
                {
                    Goods_SelectMessage(this, IsBarCode, "", row[CommonVariable.Goods_OwnNumName].ToString());
                }
            }
            else if (!string.IsNullOrEmpty(Value))
            {
                Goods_SelectMessage(this, IsBarCode, "", Value);
            }
        }

        /// <summary>The line of Table at the tapped position Key; null when there is none.</summary>
        private DataRow Get_DataRow(DataTable Table, long Key)
        {
            if (Table == null || Key < 0 || Key >= Table.Rows.Count)
            {
                return null;
            }
            return Table.Rows[(int)Key];
        }

        /// <summary>The goods-name line control.</summary>
        private CtrlMessage Get_Ctrl_D_GoodsName_CtrlMessage()
        {
            return Ctrl_D_GoodsName;
        }

        /// <summary>
        /// Shows a stored line's show-format string (its columns) in the line list, as an edited
        /// line's format is shown (requestCode 11/88 of OnActivityResult).
        /// </summary>
        private void Data_ReadToControl(string M_Data)
        {
            GoodsShowCSS = FunctionSet.Get_ShowColumnList(this, M_Data, false);
            if (NewAdapter != null)
            {
                NewAdapter.ShowColumnCSS = GoodsShowCSS;
                NewAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Locks (args[0] true, an approved bill) or unlocks the line fields for editing.
        /// </summary>
        private void LVGoods_LL_CanlickClick(object sender, bool[] args)
        {
            bool locked = args != null && args.Length > 0 && args[0];
            for (int i = 0; i < D_CtrlList.Count; i++)
            {
                if (D_CtrlList[i].CtrlName is View view)
                {
                    view.Enabled = !locked;
                }
            }
        }

        /// <summary>
        /// The user's right of the given number on this bill (User_Privilege): "1" add, "2" check,
        /// "3" print, "4" change.
        /// </summary>
        private bool CheckPower(string Power)
        {
            switch (Power)
            {
                case "1": return User_Privilege.IsBill_AddNew;
                case "2": return User_Privilege.IsBill_Check;
                case "3": return User_Privilege.IsPrint;
                case "4": return User_Privilege.IsBill_Change;
                default: return false;
            }
        }


        /// <summary>
        /// Device models (part of Android_Number_ALL) on which GoToCurrsors (.Events.cs) forces
        /// the soft keyboard open, and the input service name it asks for.
        /// </summary>
        private static class LifecycleState
        {
            public const string InputMethodService = Context.InputMethodService;
            public const string Android1900 = "1900";
            public const string Android1920 = "1920";
            public const string Android1930 = "1930";
        }

        /// <summary>The yes/no question of the colour/size picker (.GoodsSizeColor.cs), shown on this screen.</summary>
        private FZ_MessageBox MessageBox_Class
        {
            get { return new FZ_MessageBox(this); }
        }

        internal sealed class FZ_MessageBox
        {
            private readonly Activity Owner;

            public FZ_MessageBox(Activity owner)
            {
                Owner = owner;
            }

            /// <summary>Asks Message; 是 runs Yes, 否 runs No, Back runs Cancel.</summary>
            public void Messge_YESNO(string Message, Action Yes, Action No, Action Cancel)
            {
                FentaRix.User_Dialog dialog = new FentaRix.User_Dialog(Owner, Resource.Style.MyDialog);
                dialog.SetTitle("提示");
                dialog.SetMessage(Message);
                dialog.SetButton1("是", (s, e) => { if (Yes != null) Yes(); });
                dialog.SetButton2("否", (s, e) => { if (No != null) No(); });
                dialog.CancelEvent += (s, e) => { if (Cancel != null) Cancel(); };
                dialog.Show();
            }
        }
    }
}
