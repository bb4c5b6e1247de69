using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    // Members of Bill_Activity under the names its files use for them. Where the screen holds the same thing under a
    // plain name (same layout id, same use), the name refers to that field (a ref-returning property, so that ref
    // arguments and assignments reach it) or forwards to the step that does the same; the others are the screen's
    // handlers, dialogs and print steps.
    public partial class Bill_Activity : Activity
    {
        /// <summary>单据扩展接口 (iBillActivity; also read as Bill_Custom / m_BitmapAdapters for Detail_Image_Select)</summary>
        private IBill_Activity User_Change { get { return iBillActivity; } }
        private IBill_Activity Bill_Custom { get { return iBillActivity; } }
        private IBill_Activity m_BitmapAdapters { get { return iBillActivity; } }

        /// <summary>单据容器 (BillContainer, Resource.Id.BillContainer)</summary>
        private ref BillContainer Bill_Container => ref BillFrmContent;
        /// <summary>右 设置容器 (Resource.Id.Bill_Right_Set; IsAdd_Right_SetInge_View adds to it)</summary>
        private ref LinearLayout Right_Set_Layout => ref Bill_Right_LinearLayout;
        /// <summary>左 菜单容器 (Resource.Id.Bill_Left_Set; Left_Menu_Set fills it with buttons)</summary>
        private ref LinearLayout Left_Set_Layout => ref Bill_Right_LinearLayout_D;
        /// <summary>单头布局 (Resource.Id.Bill_M_Layout; Fill_Ctrl_M fills it)</summary>
        private ref LinearLayout Main_Panel_M => ref Bill_M_Layout;
        /// <summary>单身布局 (Resource.Id.Bill_D_Layout; Fill_Ctrl_D fills it)</summary>
        private ref LinearLayout Main_Panel_D => ref Bill_D_Layout;
        /// <summary>扫描类型文字 (Resource.Id.Bill_D_Text1, shown beside the barcode box)</summary>
        private ref TextView Lab_ScanType => ref lab_Bill_D_Text1;
        private ref TextView Label_BarCode => ref lab_Bill_D_Text1;
        /// <summary>条码扫描确认 计时</summary>
        private ref DateTime BarCode_ScanTime => ref Click_CompareWhen;

        /// <summary>当前单据 ID that the print steps of Bill_Activity.Socket_Print.cs use: the open bill's main ID.</summary>
        private ref string Select_SeedID => ref M_Main_ID;
        /// <summary>The screen as the context of the print steps.</summary>
        private Android.Content.Context context { get { return this; } }
        /// <summary>打印机选择 dialog</summary>
        private User_Dialog ShowList_P;

        /// <summary>条码查询字段 (the goods column a scan is looked up by) and its display name</summary>
        protected string Barcode_Char = "";
        protected string Barcode_Char_Name = "";
        private ref string Scan_ColumnName => ref Barcode_Char;
        private ref string Scan_ColumnText => ref Barcode_Char_Name;

        /// <summary>左侧菜单 (XML menu read by Left_Menu_Set)</summary>
        private DataSet Left_Menu_DataSet;
        /// <summary>扫描条码模式 / 条码规则 check boxes of the settings menu</summary>
        private bool Is_Scan_Column = false;
        private bool Is_BarCode_Rule = false;
        /// <summary>当前扫描的条码</summary>
        private string Scan_BarCode = "";
        /// <summary>单头/单身 标识列 (M_SqlRow / D_SqlRow "记录列就是分隔呢")</summary>
        protected bool M_IsIdentity = false;
        protected bool D_IsIdentity = false;
        /// <summary>修改后跳转的下一行设置 (M_SqlRow "UpdateNextLine")</summary>
        private string Update_NextLine = "";
        /// <summary>单身关联字段 list (Check_Get_Relation_Column_List_D) and the upper-cased column names from it</summary>
        private string Relation_Column_List = "";
        private List<string> Relation_Column_Upper = new List<string>();
        /// <summary>单身控件 删除按钮 hidden while set</summary>
        private bool IsExistingBill = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool IsChangeState = false;
        /// <summary>新单据 flag set before saving, checked after</summary>
        private bool IsSaveCancelRun = false;
        /// <summary>View hidden when the goods entry dialog opens</summary>
        private View GoodsAdd_Hide_View;
        /// <summary>Reference view whose margins are subtracted from the control widths</summary>
        private View Margin_Ref_View;

        private sealed partial class ComBoxSearchClosure
        {
            /// <summary>The combo-box closure: the screen and the control whose items are listed.</summary>
            public ComBoxCtrlClosure ctrlClosure;
            /// <summary>查找框, result list and the dialog that holds them</summary>
            public EditText Dialog_Text;
            public ListView Dialog_ListView;
            public User_Dialog ShowList;
        }


        /// <summary>查询功能取消功能: cancelling the goods query drops the selected row and the loaded tables
        /// (as the colour/size bill screen does).</summary>
        private void Goods_SelectMessageCancel(params object[] sender)
        {
            try
            {
                this.SelectRow = null;
                if (Goods_Select_DataSet != null)
                {
                    Goods_Select_DataSet.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "XH_Function_Class", this.BillName ?? "", true);
            }
        }

        /// <summary>单头/单身 标签按钮: open or close the left / right menu (LeftMenu_Click / RightMenu_Click).</summary>
        private void btn_LayoutLeft_Click(object sender, System.EventArgs e)
        {
            LeftMenu_Click(sender, e);
        }

        private void btn_LayoutRight_Click(object sender, System.EventArgs e)
        {
            RightMenu_Click(sender, e);
        }

        /// <summary>结束制单 confirmed: the screen closes.</summary>
        private void ConfirmExit_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

        /// <summary>结束制单 cancelled: the dialog closes itself and the bill stays open.</summary>
        private void CancelExit_Click(object sender, System.EventArgs e)
        {
        }


        /// <summary>连续扫描 check box: opens the fast-barcode entry when ticked (FastBarcode_Open_Dialog).</summary>
        private void Check_Barcode_Click(object sender, System.EventArgs e)
        {
            FastBarcode_Open_Dialog(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Goto_BillDetail, BillSelect_Activity).</summary>
        private void Bill_Btn_Select_Click(object sender, System.EventArgs e)
        {
            Goto_BillDetail(sender, e);
        }

        /// <summary>核对数量 row (Bill_Activity.Fill_Ctrl_D.cs Fill_Ctrl_D): its 完成核对 and 选择产品 buttons.</summary>
        protected Button Button_Check_EnterValue, Button_Check_SelectValue;

        /// <summary>单据扩展接口 as Bill_Activity.GoodsListHighlight.cs names it (iBillActivity, the IBill_Activity hook).</summary>
        private IBill_Activity Select_Bill_Interface { get { return iBillActivity; } }

        /// <summary>
        /// Refreshes the goods-count line after a long-click change or delete of a goods row
        /// (GoodsRowRemover, Bill_Activity.HandlerClosures.cs): the same step as Update_Goods_Count, which nothing
        /// else calls.
        /// </summary>
        private void GoodsRow_UpdateCount()
        {
            Update_Goods_Count();
        }

        /// <summary>
        /// Reloads the detail view after a row was added or deleted (Bill_Activity.SaveAndGoodsList.cs): the list
        /// adapter and the count line, as UI_RefashCount does.
        /// </summary>
        private void ReLoad_D()
        {
            UI_RefashCount();
        }

        /// <summary>
        /// Shows the customer's sales record found by SalesRecord_Thread (Bill_Activity.Create_DataTable.cs): the
        /// dialog built by the compiler closure SalesRecordClosure (Bill_Activity.SelectClosures.cs), whose fields
        /// are this call's arguments.
        /// </summary>
        private void SalesRecord_Show(DataTable Sale_Table, bool IsGoCtrl)
        {
            SalesRecordClosure closure = new SalesRecordClosure();
            closure.Sale_Table = Sale_Table;
            closure.IsGoCtrl = IsGoCtrl;
            closure.activity = this;
            closure.ShowSalesRecordDialog();
        }

        /// <summary>End of the sales-record look-up: closes the activity's wait dialog if one is open.</summary>
        private void SalesRecord_Finish()
        {
            try
            {
                if (UShowDialog != null)
                {
                    UShowDialog.Dismiss();
                }
            }
            catch
            {
            }
        }

        /// <summary>The sales-record look-up failed: closes the wait dialog and reports the error.</summary>
        private void SalesRecord_Error(Exception ex)
        {
            SalesRecord_Finish();
            FunctionSet.MessgeError(this, ex, "", "", BillName ?? "", true);
        }

        /// <summary>
        /// Buttons of the prompts that SaveComplete (Bill_Activity.SaveComplete.cs) shows after a save; the code
        /// names the prompt and the pressed button tells yes from no:
        /// 0 approval prompt ("是": approve the bill with User_ChangeClass.Bill_Check, as the direct
        ///   "_IsCheck" path does, taking a returned bill number as the one to print; either button then
        ///   prints as Print_Bill_Confirm does, PC receipt and device receipt);
        /// 8 PC print prompt ("打印": print through the PC as the direct PC path does);
        /// 15 Bluetooth print prompt ("打印": Bluetooth receipt of the bill).
        /// Prompts 8 and 15 are given no bill number; they print the bill on screen (M_Main_ID), as the
        /// device print paths of SaveComplete do. "取消" does nothing more than close the prompt.
        /// </summary>
        private class DialogListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private readonly int Code;
            private readonly Bill_Activity Activity;
            private readonly Context Context;
            private string PrintID;
            private readonly string NewOrder;

            public DialogListener(int code, Bill_Activity activity)
                : this(code, activity, activity, activity.M_Main_ID, "")
            {
            }

            public DialogListener(int code, Bill_Activity activity, Context context, string printID, string newOrder)
            {
                Code = code;
                Activity = activity;
                Context = context ?? activity;
                PrintID = printID ?? "";
                NewOrder = newOrder ?? "";
            }

            public void OnClick(IDialogInterface dialog, int which)
            {
                bool yes = which == (int)DialogButtonType.Positive;
                try
                {
                    switch (Code)
                    {
                        case 0:
                            if (yes)
                            {
                                string NewPrintID = "";
                                User_ChangeClass.Bill_Check(Context, Activity.BillName, Activity.M_TableName, Activity.D_TableName, Activity.Bill_TypeID, PrintID, true, ref NewPrintID);
                                if (NewPrintID != "")
                                {
                                    PrintID = NewPrintID;
                                }
                            }
                            string SeedID = FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                            Activity.Print_Bill_PC(Context, true, SeedID, NewOrder);
                            Activity.Print_Bill_PDA(Context, true, PrintID, NewOrder);
                            break;
                        case 8:
                            if (yes)
                            {
                                string PcSeedID = FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType);
                                bool IsDefaultPrint = true;
                                User_ChangeClass.Andriod_To_PC_Print_IsDef(Activity, Activity.BillName, Activity.M_ID_ColumnName, PcSeedID, Activity.D_M_ID_ColumnName, PcSeedID, Activity.Bill_XMLID, NewOrder, ref IsDefaultPrint);
                                if (IsDefaultPrint)
                                {
                                    FunctionSet.Andriod_To_PC_Print(Context, Activity.BillName, Activity.M_ID_ColumnName, PcSeedID, Activity.D_M_ID_ColumnName, PcSeedID, Activity.Bill_XMLID, NewOrder, false);
                                }
                            }
                            break;
                        case 15:
                            if (yes)
                            {
                                Activity.Bluetooth_Bill_Print(Context, FunctionSet.SetSqliteValue(PrintID, Activity.M_ID_ColumnType), PrintID);
                            }
                            break;
                    }
                }
                catch (Exception Error)
                {
                    FunctionSet.MessgeError(Context, Error, "", "打印失败!", Activity.BillName, true);
                }
            }
        }

        /// <summary>合计 on the UI thread (SumValue): the goods-count line, as 005's copy runs UpdateGoodsCountWithPrice.</summary>
        private void SumValue_UI()
        {
            Update_Goods_Count();
        }

        /// <summary>实体机回车键 on a detail field (Bill_Activity.Set_D_Ctrl_Edit.cs): 回车转换, EditText_KeyUpEvent.</summary>
        private bool LConFirm_KeyUp(View v, KeyEvent e)
        {
            return EditText_KeyUpEvent(v, e);
        }

        /// <summary>商品编码框的回车按钮: Enter on the goods-number field, as 005's copy does for its enter button.</summary>
        private void btnParam_Enter_Click(object sender, EventArgs e)
        {
            GoodsNumber_KeyUpEvent(Ctrl_D_GoodsNumber?.CtrlName, null);
        }

        /// <summary>界面数据赋值: writes the loaded header row into the header controls (Show_M_CtrlList_Data).</summary>
        private void Set_TemporarySingle_CtrlValue(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>The screen whose waiting dialog the save step (Bill_Activity.SaveComplete.cs) shows and dismisses: this one.</summary>
        private Bill_Activity listfileActivity => this;

        /// <summary>保存中,请稍候 dialog: the screen's progress dialog, made when first needed.</summary>
        private User_ProgressBarDialog ProgressDialog_Loading => UShowDialog ??= new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);

        /// <summary>The captured state of the edit dialog's 确认 handler (EditDialogClosure.EditDialog_Confirm, Bill_Activity.HandlerClosures.cs): the
        /// button whose text takes the typed value, the screen's context for the keyboard, and the dialog.</summary>
        private sealed partial class EditDialogClosure
        {
            internal EditTarget target;
            internal User_Dialog Edit_Dialog;
        }

        /// <summary>The button the edit dialog writes back to (btn_E) and where its context comes from (owner.context).</summary>
        private sealed class EditTarget
        {
            internal View btn_E;
            internal EditOwner owner;
        }

        private sealed class EditOwner
        {
            internal Context context;
        }

        /// <summary>OK of the "执行成功，单据号：…" message after the save (Bill_Activity.Save_Update_Bill.cs): the bill is done, the screen closes.</summary>
        private void FinishClick(object sender, EventArgs e)
        {
            Finish();
        }

        #region Bill_Activity.Fill_Ctrl_M.cs (Fill_Ctrl_M)
        /// <summary>This screen, as the header's dialogs are built on it.</summary>
        private Context BillContext => this;

        /// <summary>The panel the header rows sit in (单头布局), whose margins the edit width leaves out.</summary>
        private LinearLayout xLayout_LeftWarp => Bill_M_Layout;

        /// <summary>The scroll view around the header panel, which is scrolled to keep the focused row in sight.</summary>
        private ScrollView FormVScroll => Bill_M_Layout?.Parent as ScrollView;

        /// <summary>The header row whose field has the focus.</summary>
        private TableRow tableRowB;

        /// <summary>The screen height left below the focused header row.</summary>
        private double Current_Scrpllview_Height;

        /// <summary>Focus level of the header's third-level (Enter button) fields; 0 when none has it.</summary>
        private int v_Focus_Level3;

        /// <summary>The field whose context gives the keyboard service (the barcode field).</summary>
        private EditText EditDesc => EText_Barcode;

        /// <summary>The text of an advanced field's query, kept for the query screen.</summary>
        private string Advanced_txt = "";

        /// <summary>Enter on a header field: 回车转换, as the detail fields' Enter (EditText_KeyUpEvent).</summary>
        private bool Edit_M_KeyUpEvent(View v, KeyEvent e)
        {
            return EditText_KeyUpEvent(v, e);
        }

        /// <summary>Clears the header labels' focus: no field has the focus level and the remembered focus is dropped.</summary>
        private void ResetLabelFocus()
        {
            v_Focus_Level3 = 0;
            CommonVariable.Current_Focus_Control = null;
        }

        /// <summary>
        /// 查询记录: the query named SelectName (the bill, the field and its filter) opens the bill query screen, as the
        /// menu's 单据查询 does (Goto_BillDetail); the choice comes back under RequestCode.
        /// </summary>
        private void LoadListRecord(string SelectName, bool IsAll, int RequestCode)
        {
            Goto_BillDetail(this, EventArgs.Empty);
        }

        /// <summary>The menu's table mode: whether 新增 on the bill-number list applies the bill before refreshing.</summary>
        private static class Menu_Table_Mode
        {
            public static bool InvokeApply = false;
        }

        /// <summary>Applies the bill: saves it, as the save button does.</summary>
        private void ApplyBill(object sender, EventArgs e)
        {
            Save_Click(sender, e);
        }

        /// <summary>Refreshes the form for a new record: a new bill (Enter_NewOrderBill).</summary>
        private void FormRefresh(string Mode)
        {
            Enter_NewOrderBill();
        }
        #endregion

        #region Bill_Activity.OnActivityResult.cs (OnActivityResult)
        /// <summary>The 关闭 button of the 写入原列名数据 dialog (header fields): stops the work (the dialog closes itself).</summary>
        private void CancelM(object sender, EventArgs e)
        {
            IsThreadGO = false;
        }

        /// <summary>The 关闭 button of the 写入原列名数据 dialog (detail fields), as CancelM.</summary>
        private void CancelMN(object sender, EventArgs e)
        {
            CancelM(sender, e);
        }

        /// <summary>Whether the work may go on (the 关闭 button has not stopped it).</summary>
        private bool MustNext()
        {
            return IsThreadGO;
        }

        /// <summary>
        /// 原列名赋值: writes the first picked row into the fields of CtrlList whose column the picked rows have (ReturnID
        /// and text), then closes the dialog.
        /// </summary>
        private void CtrlList_CheckList_ReturnID_Show(List<CtrlMessage> CtrlList, DataTable SelectTable, User_ProgressBarDialog ShowDialog, Context context)
        {
            try
            {
                if (SelectTable != null && SelectTable.Rows.Count > 0)
                {
                    DataRow Row = SelectTable.Rows[0];
                    foreach (CtrlMessage Ctrl in CtrlList)
                    {
                        if (!string.IsNullOrEmpty(Ctrl.ColumnName) && SelectTable.Columns.Contains(Ctrl.ColumnName))
                        {
                            Ctrl.ReturnID = Row[Ctrl.ColumnName].ToString();
                            Ctrl.ShowText = Ctrl.ReturnID;
                            if (Ctrl.CtrlName != null)
                            {
                                Ctrl.CtrlName.Text = Ctrl.ShowText;
                            }
                        }
                    }
                }
            }
            finally
            {
                IsThreadGO = false;
                ShowDialog?.Dismiss();
            }
        }

        /// <summary>分组展开/收起: the group button (ImageBtn1_Click).</summary>
        private void GroupLeftRight_Event(object sender, EventArgs e)
        {
            ImageBtn1_Click(sender, e ?? EventArgs.Empty);
        }

        /// <summary>The header row of the bill being previewed (the first stored query's rows).</summary>
        private DataTable M_CtrlList_Data = new DataTable();

        /// <summary>
        /// Reads one stored query of the previewed bill (entries 1 and 2 of Save_TableSqlRow): entry 1 gives the header
        /// rows (M_CtrlList_Data), the other the detail rows (D_DataTable). Local store on a PDA, else the server.
        /// </summary>
        private void DrawViewThread(string SqlStr)
        {
            DataTable Rows = CommonVariable.System_IsPDA
                ? FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Normal, SqlStr)
                : FunctionSet.SqlServer_ExecuteFill(this, null, SqlStr);
            if (Rows == null)
            {
                return;
            }
            string[] Queries = D_SqlRow["Save_TableSqlRow"].ToString().Split(';');
            if (Queries.Length > 1 && Queries[1] == SqlStr)
            {
                M_CtrlList_Data = Rows;
            }
            else
            {
                D_DataTable = Rows;
            }
        }

        /// <summary>Whether the new field binding (M_CtrlListBind/D_CtrlListBind) is on.</summary>
        private bool IsNewUI = false;

        /// <summary>Binds a list of fields to their views: DataBind writes each field's text into its view.</summary>
        private class CtrlListBinding
        {
            public List<CtrlMessage> DataSource;

            public void DataBind()
            {
                if (DataSource == null)
                {
                    return;
                }
                foreach (CtrlMessage Ctrl in DataSource)
                {
                    if (Ctrl.CtrlName != null)
                    {
                        Ctrl.CtrlName.Text = Ctrl.ShowText;
                    }
                }
            }
        }

        private readonly CtrlListBinding M_CtrlListBind = new CtrlListBinding();
        private readonly CtrlListBinding D_CtrlListBind = new CtrlListBinding();

        /// <summary>The detail container (明细容器) that holds the goods list.</summary>
        private LinearLayout MyView => Bill_DLayout;
        #endregion

        #region Bill_Activity.ComBox_OnClick.cs (ComBox_OnClick)
        /// <summary>单头布局</summary>
        private LinearLayout MasterLayout => Bill_M_Layout;

        /// <summary>单身布局</summary>
        private LinearLayout DetailLayout => Bill_D_Layout;
        #endregion

        #region Bill_Activity.BarCodeInput.cs
        /// <summary>The progress dialog of the print and copy steps.</summary>
        private ProgressDialog Dialog_Bill;

        /// <summary>The master table's Chinese name (M_TableName).</summary>
        private string M_TableName_CN => M_TableName;

        /// <summary>The new bill number the stored rows are re-keyed to when a bill is copied as a new one.</summary>
        public string New_MasterID;

        /// <summary>The header values shown (M_DataTable) and the lines being edited (D_DataTable), as printed.</summary>
        private DataTable M_Show_Table => M_DataTable;
        private DataTable M_Edit_Table => D_DataTable;

        /// <summary>The unit-price column of the lines.</summary>
        private string UnitPriceStr => D_Price_ColumnName;

        /// <summary>The bill-number field and its row.</summary>
        private EditText EText_Number => Ctrl_Bill_Number?.CtrlName as EditText;
        private TableRow tableRow_Edit_Number => EText_Number?.Parent as TableRow;

        /// <summary>Whether goods are picked by tapping (then any key on the barcode field looks them up).</summary>
        private bool IsMouseSelect = false;

        /// <summary>Takes the focus off the focused field.</summary>
        private void Focus_Clean()
        {
            CurrentFocus?.ClearFocus();
        }
        #endregion

        #region Bill_Activity.Socket_Print.cs
        /// <summary>还未提交或审核: whether the bill is not yet saved (a new bill).</summary>
        private bool CheckBill_SubmitOrAudit()
        {
            return IsNewBill;
        }

        /// <summary>The view printed as a label: the bill's main layout.</summary>
        private View printView => Bill_Main_Layout;

        /// <summary>Saves the printed view as Name.png in the app's data folder (LandeRio/Print).</summary>
        private void PrintView_Save_Bitmap(Bitmap Print_Bitmap, string Name)
        {
            string Folder = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "LandeRio", "Print");
            Directory.CreateDirectory(Folder);
            using (FileStream Stream = new FileStream(System.IO.Path.Combine(Folder, Name + ".png"), FileMode.Create))
            {
                Print_Bitmap.Compress(Bitmap.CompressFormat.Png, 100, Stream);
            }
        }

        /// <summary>The keyboard service.</summary>
        private InputMethodManager imm => (InputMethodManager)GetSystemService(InputMethodService);

        /// <summary>The barcode fields of the header and of the lines: the screen's one barcode field.</summary>
        private EditText M_BarCodeText => EText_Barcode;
        private EditText D_BarCodeText => EText_Barcode;

        /// <summary>全选 on the PC printer list: every printer is checked.</summary>
        private void Listchooseall_OnClick(object sender, EventArgs e)
        {
            if (ShowList_P?.ListItemChecked == null)
            {
                return;
            }
            for (int i = 0; i < ShowList_P.ListItemChecked.Length; i++)
            {
                ShowList_P.ListItemChecked[i] = true;
            }
        }

        /// <summary>
        /// A header stock field of a transfer bill as DataChange uses it: its text, and Click, which runs the field's
        /// select button as a tap on it does (Btn_SelectClick).
        /// </summary>
        private class WarehouseText
        {
            private readonly Bill_Activity Owner;
            private readonly CtrlMessage Ctrl;

            public WarehouseText(Bill_Activity owner, CtrlMessage ctrl)
            {
                Owner = owner;
                Ctrl = ctrl;
            }

            public string Text => Ctrl?.CtrlName?.Text ?? "";

            public void Click(EventArgs e)
            {
                Owner.Btn_SelectClick(Ctrl?.Ctrl_Button, e);
            }
        }

        /// <summary>调入仓库 (Ctrl_Bill_InOutStock) and 调出仓库 (Ctrl_Bill_Stock) of a transfer bill.</summary>
        private WarehouseText InWarehouseText => new WarehouseText(this, Ctrl_Bill_InOutStock);
        private WarehouseText OutWarehouseText => new WarehouseText(this, Ctrl_Bill_Stock);

        /// <summary>取消 on the PC printer list: the dialog closes (as the sibling printer lists' buttons do).</summary>
        private void Listcancel_OnClick(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>单据扩展接口 as Bill_Activity.ProgressSteps.cs names it (iBillActivity, the IBill_Activity hook).</summary>
        private IBill_Activity BillCommand { get { return iBillActivity; } }

        /// <summary>逐数打印 (Bill_Activity.BluetoothPrint.cs): prints the current bill, as the print button does (Print).</summary>
        private void PrintBill()
        {
            Print();
        }

        /// <summary>明细统计 (Bill_Activity.GoodsListHighlight.cs): the column's total without a label (GoodsSumValue with an empty label).</summary>
        private string GoodsSumValue(string ColumnName)
        {
            return GoodsSumValue(ColumnName, "");
        }

        /// <summary>界面数据赋值 of a loaded bill (Bill_Activity.MenuClicks.cs): the header row into the header controls.</summary>
        private void DisplayInfo_M(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>单据管理 (Bill_Activity.ButtonClicks.cs, under the "正在管理单据中" wait dialog): saves the bill (Save_NewOrder).</summary>
        private void Bill_Add(Activity _Activity)
        {
            Save_NewOrder(_Activity);
        }

        /// <summary>自动新单 (Bill_Activity.ButtonClicks.cs Auto_Order_Click): starts a new bill (Enter_NewOrderBill).</summary>
        private void Auto_IntOrder()
        {
            Enter_NewOrderBill();
        }

        /// <summary>
        /// 左侧菜单 (Bill_Activity.Left_Menu_Add.cs): the saved left-menu items (columns LeftMenu, LeftID, LeftType) kept in
        /// Config/Left_File.dll, read from there when first used.
        /// </summary>
        private DataSet dataset_left
        {
            get
            {
                if (dataset_leftValue == null)
                {
                    DataSet Left = new DataSet();
                    try
                    {
                        string LeftFile = Global_Variables.FunctionSet.GetSaveFolder() + "/Config/Left_File.dll";
                        if (System.IO.File.Exists(LeftFile))
                        {
                            Left.ReadXml(LeftFile);
                        }
                    }
                    catch
                    {
                        Left = new DataSet();
                    }
                    if (Left.Tables.Count == 0)
                    {
                        Left.Tables.Add("Left");
                    }
                    foreach (string Column in new string[] { "LeftMenu", "LeftID", "LeftType" })
                    {
                        if (!Left.Tables[0].Columns.Contains(Column))
                        {
                            Left.Tables[0].Columns.Add(Column, typeof(string));
                        }
                    }
                    dataset_leftValue = Left;
                }
                return dataset_leftValue;
            }
        }

        private DataSet dataset_leftValue;

        /// <summary>提示 of the barcode steps (Bill_Activity.Fill_DCtrl_Last.cs): a short message on this screen.</summary>
        private MultiTip User_MultiTip_ChangeClass { get { return new MultiTip(this); } }

        private sealed class MultiTip
        {
            private readonly Context Owner;

            public MultiTip(Context owner)
            {
                Owner = owner;
            }

            public void LoadTip_Show(string Message)
            {
                Toast.MakeText(Owner, Message, ToastLength.Short).Show();
            }
        }

        /// <summary>系统消息 box of the save step (Bill_Activity.Save_NewOrder.cs): title, message and an OK button that runs Complete.</summary>
        private static class Custom_Android_Message
        {
            public static void ShowMessage(string Title, string Message, Context context, CompleteHandlers Complete, CompleteHandlers Cancel,
                bool IsShowCancel, string CancelText, string OkText, string OtherText)
            {
                User_Dialog MessageDialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
                MessageDialog.SetTitle(Title);
                MessageDialog.SetMessage(Message);
                MessageDialog.SetButton1(OkText, (s, e) =>
                {
                    if (Complete != null)
                    {
                        Complete();
                    }
                });
                if (IsShowCancel)
                {
                    MessageDialog.SetButton2(CancelText, (s, e) =>
                    {
                        if (Cancel != null)
                        {
                            Cancel();
                        }
                    });
                }
                MessageDialog.Show();
            }
        }

        /// <summary>确定 of the "保存失败" message (Bill_Activity.Save_NewOrder.cs): the save has already ended; the box closes.</summary>
        private void IsYes(params object[] sender)
        {
        }

        /// <summary>商品明细 of the long-pressed row (Bill_Activity.SaveAndGoodsList.cs): the row's values into the detail controls.</summary>
        private void Show_GoodsRow_Detail(DataRow Output_DataRow)
        {
            Fill_D_Ctrl_List_ShowText(Output_DataRow);
        }

        /// <summary>取消 of the goods-detail dialog (Bill_Activity.SaveAndGoodsList.cs): the row is no longer being changed.</summary>
        private void GoodsRow_Cancel_Click(object sender, EventArgs e)
        {
            IsChangeGoodsRowIng = false;
        }

        /// <summary>继续录入 after the saved message (Bill_Activity.SaveAndGoodsList.cs): a new bill (Enter_NewOrderBill).</summary>
        private void Continue_NewBill_Click(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>继续修改 (Bill_Activity.SaveAndGoodsList.cs): "会跳转到单据明细页", the detail tab of the screen.</summary>
        private void Continue_Modify_Click(object sender, EventArgs e)
        {
            TabHost tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
            if (tabhost != null)
            {
                tabhost.CurrentTab = 1;
            }
        }

        /// <summary>确定 of "继续录入时不保存此单据" (Bill_Activity.SaveAndGoodsList.cs OnBack): a new bill without saving this one.</summary>
        private void NewBill_NoSave_Click(object sender, EventArgs e)
        {
            Enter_NewOrderBill();
        }

        /// <summary>The loaded bill's header row (Bill_Activity.SaveAndGoodsList.cs checks that its id is still stored).</summary>
        private DataRow DataReturnValue
        {
            get { return M_DataTable.Rows[0]; }
        }

        /// <summary>The detail rows of the given goods (Bill_Activity.SaveAndGoodsList.cs, for the empty-or-zero check before a save).</summary>
        private DataRow[] User_Get_D_CtrlRows_ForGoodsID(string GoodsID)
        {
            System.Collections.Generic.List<DataRow> Rows = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow item in D_DataTable.Rows)
            {
                if (item[D_GoodsID_ColumnName].ToString() == GoodsID)
                {
                    Rows.Add(item);
                }
            }
            return Rows.ToArray();
        }

        /// <summary>
        /// 物联明细选择后 (Bill_Activity.Goods_SelectMessage.cs Goods_SelectMessageComplete, "the overload that takes bool, bool, string"):
        /// fills the detail controls from the picked goods (Fill_DCtrl_Last, which has no other caller); in fast-scan mode
        /// it adds the line at once and returns its message.
        /// </summary>
        public string Goods_SelectMessage(Context context, bool IsReadDetail, bool IsExecuteBarcode, string StrPD_UnitName)
        {
            return Fill_DCtrl_Last(context, IsReadDetail, IsExecuteBarcode, StrPD_UnitName);
        }

        /// <summary>Shows the picked goods in the detail controls (Bill_Activity.Goods_SelectMessage.cs, normal mode, on the UI thread).</summary>
        private void Show_ItemInfo()
        {
            Fill_DCtrl_Last(this, false);
        }

        /// <summary>旨在标记点击的此商品数据操作 (Bill_Activity.Goods_SelectMessage.cs): set while the clicked goods is being handled.</summary>
        public bool GoodsOnSelficeClickFlag = false;

        /// <summary>The operation the screen passes to the goods-click hook (Bill_Activity.Goods_SelectMessage.cs); nothing sets one.</summary>
        public string OperateActionS = "";

        /// <summary>After the goods fill (Bill_Activity.Fill_DCtrl_Last.cs): the goods list and its count line again (UI_RefashCount).</summary>
        private void DD_H_Bind(Context context)
        {
            UI_RefashCount();
        }

        // ---- Bill_Activity.cs (OnCreate) ----

        /// <summary>新单 button: the new-bill step (OnBack: asks first when lines exist, then Enter_NewOrderBill), as 005's
        /// and 006's copies of this screen wire the same button.</summary>
        private void Bill_Btn_New_New(object sender, EventArgs e)
        {
            OnBack(sender, e);
        }

        /// <summary>The detail group button and its label: shows or hides the detail input (ImageBtn1_Click), as 005's
        /// GroupClick2 and 006's ToggleGroupLayout do for the same button.</summary>
        private void Bill_D_Query_Images(object sender, EventArgs e)
        {
            ImageBtn1_Click(sender, e);
        }

        /// <summary>Reads the bill's settings (Bill_XMLID, M_SqlRow, D_SqlRow, controls, rights: FillDataSet_Create) before the
        /// detail grid or list is built, as 005's and 006's copies call LoadBillData at this place.</summary>
        private void SetDetailControl_IsExtend_Switch()
        {
            FillDataSet_Create();
        }

        /// <summary>The grid's columns were changed by the user: they are stored (GridView_SaveDefSet_Click), as 005's
        /// SaveDetailRow does for the same event.</summary>
        private void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            GridView_SaveDefSet_Click(sender, e);
        }

        /// <summary>First item-click handler of the grid; the row click itself is Goods_ListView_ItemClick, subscribed after
        /// it (006's copy subscribes an empty handler at this place too).</summary>
        private void TouchListView1_DataListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>新单 backup found, "start anew": the new-bill backup lines are dropped (Clear_Temporary_Click).</summary>
        private void ButtonNew_Click(object sender, EventArgs e)
        {
            Clear_Temporary_Click(sender, e);
        }

        /// <summary>新单 backup found, "restore": the unfinished lines are read back (Import_incomplete_data).</summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            Import_incomplete_data(this);
        }

        /// <summary>Changed-bill backup found, "start anew": the backup is left unread and the screen goes on.</summary>
        private void ButtonNew_ChangeClick(object sender, EventArgs e)
        {
        }

        /// <summary>Changed-bill backup found, "restore": the unfinished lines are read back (Import_incomplete_data).</summary>
        private void ButtonOk_ChangeClick(object sender, EventArgs e)
        {
            Import_incomplete_data(this);
        }

        // ---- Bill_Activity.Right_Menu_Set.cs (right menu and WeChat pay) ----

        /// <summary>打印/查看: the bill printed on the handheld's printer (Bill_PrintBluetooth_MClick).</summary>
        private void Right_Menu_Button_Onclik(object sender, EventArgs e)
        {
            Bill_PrintBluetooth_MClick(sender, e);
        }

        /// <summary>The PC print button (PC_Print_BtnText): Bill_PrintSocket_MClick.</summary>
        private void Right_Menu_Button_Print_Onclik(object sender, EventArgs e)
        {
            Bill_PrintSocket_MClick(sender, e);
        }

        /// <summary>审核/结账查看 (shown with the check rights): the bill check (Bill_Check_Click).</summary>
        private void New_Check_Print(object sender, EventArgs e)
        {
            Bill_Check_Click(sender, e);
        }

        /// <summary>二维码扫描: the screen's scan entry (FastBarcode_Open_Dialog).</summary>
        private void Right_Menu_Button_Scanning_Print_Onclik(object sender, EventArgs e)
        {
            FastBarcode_Open_Dialog(sender, e);
        }

        /// <summary>The waiting state of a WeChat payment: made before the pay call and stopped when the payment went through.</summary>
        private sealed class PayHandler
        {
            private static PayHandler Current;

            private readonly System.Collections.Generic.Dictionary<int, System.Threading.Timer> Timers =
                new System.Collections.Generic.Dictionary<int, System.Threading.Timer>();

            public readonly Context context;

            private PayHandler(Context context)
            {
                this.context = context;
            }

            /// <summary>A new waiting state for this screen.</summary>
            public static PayHandler CreateHandler(Context context)
            {
                Current = new PayHandler(context);
                return Current;
            }

            /// <summary>The waiting state made last.</summary>
            public static PayHandler CreateHandler()
            {
                return Current ?? (Current = new PayHandler(null));
            }

            /// <summary>Stops the timer of that number, if one runs.</summary>
            public void StopTimer(int Index)
            {
                System.Threading.Timer Timer;
                if (Timers.TryGetValue(Index, out Timer))
                {
                    Timer.Dispose();
                    Timers.Remove(Index);
                }
            }
        }

        /// <summary>设置生成订单 after a payment went through: the bill is saved (Save_M_Sure).</summary>
        private void Go_YH_Order(object sender, EventArgs e)
        {
            RunOnUiThread(() => Save_M_Sure(sender, e));
        }

        /// <summary>The pay result (the pay client passes its message as sender): shown as a toast.</summary>
        private void WxPay_Callback(object sender, EventArgs e)
        {
            RunOnUiThread(() => Toast.MakeText(this, sender == null ? "" : sender.ToString(), ToastLength.Short).Show());
        }

        // ---- Bill_Activity.FastBarcodeAndMenus.cs (fast barcode entry) ----

        /// <summary>The scan loop of the fast barcode entry, run on its own task (FastBarcode_Add).</summary>
        private void Add_BarCode_And_GoodsList()
        {
            FastBarcode_Add(this);
        }

        /// <summary>录入 button of the fast barcode entry: the typed barcodes of the entry's field are queued.</summary>
        private void Enter_Barcode_Click(object sender, EventArgs e)
        {
            EditText Edit_Barcode = ((View)sender).RootView.FindViewById<EditText>(Resource.Id.Fast_Barcode_EditText1);
            Queue_Barcode(Edit_Barcode);
        }

        /// <summary>Enter in the barcode field of the fast barcode entry: its barcodes are queued.</summary>
        private bool Barcode_KeyUpEvent(View v, KeyEvent e)
        {
            if (e != null && e.KeyCode == Keycode.Enter)
            {
                Queue_Barcode(v as EditText);
                return true;
            }
            return false;
        }

        /// <summary>Each non-empty line of the field goes to the end of the barcode list that FastBarcode_Add works
        /// through; the field is emptied for the next scan.</summary>
        private void Queue_Barcode(EditText Edit_Barcode)
        {
            if (Edit_Barcode == null || List_Barcode == null)
            {
                return;
            }
            ComboxItemAdapter Barcode_Adapter = (ComboxItemAdapter)List_Barcode.Adapter;
            foreach (string Line in Edit_Barcode.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Line.Trim() != "")
                {
                    Barcode_Adapter.ListItem.Add(new ComBoxItemData(Line.Trim()));
                }
            }
            Barcode_Adapter.NotifyDataSetChanged();
            Edit_Barcode.Text = "";
        }

        /// <summary>滚动到最后: the fast barcode entry's lists shown at their last rows.</summary>
        private FastBarcodeLists MyThread { get { return new FastBarcodeLists(this); } }

        private sealed class FastBarcodeLists
        {
            private readonly Bill_Activity Owner;

            public FastBarcodeLists(Bill_Activity owner)
            {
                Owner = owner;
            }

            public void GOTO_End()
            {
                foreach (ListView List in new ListView[] { Owner.List_Barcode, Owner.List_Error })
                {
                    if (List != null && List.Adapter != null && List.Adapter.Count > 0)
                    {
                        List.SetSelection(List.Adapter.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// After a stored bill is read again (Bill_Activity.GoodsListHighlight.cs): its header row into the header controls
        /// (Show_M_CtrlList_Data), as Bill_Activity.MenuClicks.cs does with DisplayInfo_M at the same step of its load.
        /// </summary>
        private void Set_UnitCalculate(DataRow myrow)
        {
            Show_M_CtrlList_Data(myrow);
        }

        /// <summary>
        /// 预览并打印 (Bill_Activity.FastBarcodeAndMenus.cs, the 80 mm and 58 mm menu items, run off the UI thread under the "正在导出数据"
        /// dialog): the open bill is turned into its printer text (Lib_System.GetBillData) and shown; "打印" sends it to the
        /// PC's printer (Socket_Print) with the paper width as the print number. Cancel of the waiting dialog
        /// (IsThreadGO false) stops before anything is shown.
        /// </summary>
        private void Preview_Print_FromPC_With_Shop(Context context, User_ProgressBarDialog ShowDialog, int PaperWidth = 80)
        {
            string BillText = "";
            string ErrorText = "";
            try
            {
                if (M_DataTable == null || M_DataTable.Rows.Count == 0)
                {
                    ErrorText = "未读取单据信息，请打开单据后再试！";
                }
                else
                {
                    BillText = Lib_System.GetBillData(context, BillName, M_DataTable, D_DataTable, true);
                }
            }
            catch (Exception ex)
            {
                ErrorText = ex.Message;
            }
            ((Activity)context).RunOnUiThread(() =>
            {
                try
                {
                    ShowDialog.Dismiss();
                }
                catch { }
                if (!IsThreadGO)
                {
                    return;
                }
                if (ErrorText != "")
                {
                    Global_Variables.FunctionSet.MessgeError(context, null, ErrorText, "", BillName ?? "", true);
                    return;
                }
                User_Dialog Preview = new User_Dialog(context, Resource.Style.MyDialog);
                Preview.SetTitle("预览并打印(宽度" + PaperWidth.ToString() + "mm)");
                Preview.SetMessage(BillText);
                Preview.SetButton1("取消", delegate { });
                Preview.SetButton2("打印", delegate
                {
                    Global_Variables.FunctionSet.Socket_Print(context, BillName, M_DataTable, D_DataTable, PaperWidth.ToString());
                });
                Preview.Show();
            });
        }
    }
}
