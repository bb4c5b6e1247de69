using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    // Members of Bill_Check_Activity under the names its files use for them: the hook object, views and state that the
    // screen holds under other names, the column names and date formats of the detail control settings, and handlers
    // and steps that forward to the screen's own.
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 定义单据 接口变量 (set in OnCreate when the subclass implements IBill_Check_Activity; kept in m_bill_check_activity)
        /// </summary>
        private IBill_Check_Activity Bill_Check_Event { get { return m_bill_check_activity; } set { m_bill_check_activity = value; } }

        /// <summary>Refer: the hook object (AddGoodsList_Last), the same as m_bill_check_activity</summary>
        private IBill_Check_Activity Refer { get { return m_bill_check_activity; } }

        // Views that OnCreate (Bill_Check_Activity.OnCreate.cs) looks up under these names; Bill_Check_Activity.cs declares
        // them under plain names in the same order (container, title, left/right buttons, right/left set layouts,
        // detail content layout).
        private ref BillContainer Bill_Container => ref billContainer;
        private ref BillContainer Slide_Layout => ref billContainer;
        private ref TextView Title_TextView => ref titleTextView;
        private ref Button Btn_Left => ref button1;
        private ref Button Btn_Right => ref button2;
        private ref LinearLayout Right_Set_Layout => ref layout1;
        private ref LinearLayout Left_Set_Layout => ref layout2;
        private ref LinearLayout D_Content_Layout => ref layout3;
        /// <summary>选择商品 分组按钮 (Resource.Id.BillCheck_D_Btn)</summary>
        private ImageButton D_Btn_Group;
        /// <summary>单身 下拉/文本按钮 选择按钮 (set by Set_D_Ctrl_Edit)</summary>
        private Button ComBox_SelectBtn;
        private Button TextButton_SelectBtn;
        /// <summary>引用 / 返回 buttons of the reference mode</summary>
        private Button btnChecking;
        private Button Btn_Check_Remove;

        /// <summary>当前扫描的条码</summary>
        private string Current_BarCode = "";
        /// <summary>条码查询字段 and its display name</summary>
        private string BarCode_SelectColumn = "";
        private string BarCode_SelectColumnText = "";
        /// <summary>扫描条码模式 / 条码规则 / 字体设置 flags of the settings menu</summary>
        private bool IsBarCode_SelectByColumn = false;
        private bool IsBarCode_Rule = false;
        private bool Is_CheckAllGoods = false;
        /// <summary>下拉文本变化 hook flag (ComBoxText_Change)</summary>
        private bool IsComBoxText_Change = false;
        /// <summary>布局只初始化一次 (0: not yet)</summary>
        private int Init_Layout_State = 0;
        /// <summary>验单菜单 (XML) read by the left menu</summary>
        private DataSet Left_Menu_DataSet;
        /// <summary>待加入的商品行 (moved into D_DataTable one at a time)</summary>
        private List<object> Add_GoodsRow_List = new List<object>();
        /// <summary>拆单 rows cut from the source list</summary>
        private List<DataRow> D_DataTable_Source_CutList = new List<DataRow>();

        // 批量验单 (Bill_Check_Activity.Check_Bill_Click.cs): the bill IDs to check, the counts and the failed IDs of the run, the
        // last error text, and the bill printed afterwards.
        private string[] M_IDList = new string[0];
        private List<string> Error_M_IDList = new List<string>();
        private int SuccessNum = 0;
        private int ExistNum = 0;
        private int Total = 0;
        private string Error_Str = "";
        private bool IsShowMessage = true;
        private string PrintID = "";

        /// <summary>The date/time field that the EditText1_* handlers (Bill_Check_Activity.LoadTask.cs) set, and its control.</summary>
        private EditText EditText1;
        private Struct_Class.CtrlMessage _Ctrl;
        /// <summary>查找框 and result list of the pick dialog that ComBoxMyItemsFindEventHandler filters.</summary>
        private EditText Dialog_Text;
        private ListView Dialog_ListView;

        /// <summary>报错 on this screen (FunctionSet.MessgeError with this activity as the context).</summary>
        private void MessgeError(System.Exception ex, string Message, string Title, string BillName, bool IsShow)
        {
            FunctionSet.MessgeError(this, ex, Message, Title, BillName, IsShow);
        }

        /// <summary>
        /// Hidden-string accessor used by the nested helper classes (the table is not in the project).
        /// </summary>
        private static string MyStr(int offset) { return HiddenStrings.HiddenStringTable.Get(offset); }

        public partial class SelectGoods_Int_Task
        {
            /// <summary>等待框 shown while the task runs (isWaitCtrl)</summary>
            private ref bool IsShow_WaitCtrl => ref isWaitCtrl;

            /// <summary>等待框 cancel button: asks the task to stop (IsConnClose)</summary>
            private void WaitDialog_Cancel_Click(object sender, System.EventArgs e)
            {
                IsConnClose(sender, e);
            }
        }

        private sealed partial class GoodsAdd_Steps
        {
            /// <summary>
            /// The screen that the goods-adding steps work on.
            /// </summary>
            public Bill_Check_Activity Owner;
            public Context context;
            /// <summary>
            /// The goods row into which the new quantity is merged (null: a new line).
            /// </summary>
            public DataRow Old_GoodsRow;
            /// <summary>
            /// The goods row the update steps write back.
            /// </summary>
            public DataRow GoodsRow;
            public bool IsClearGoodsCtrl;
            public bool IsReSetD_LayOut;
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

        /// <summary>Cancel of the goods query started by SelectGoods_Int_Task.</summary>
        private void Cancel_Click(params object[] sender)
        {
            Goods_SelectMessageCancel(sender);
        }

        /// <summary>标题栏 左/右 buttons: open or close the left / right menu (Mainmenu_Click / Bill_Check_Activity_Click).</summary>
        private void BtnLeft_Click(object sender, System.EventArgs e)
        {
            Mainmenu_Click(sender, e);
        }

        private void BtnRight_Click(object sender, System.EventArgs e)
        {
            Bill_Check_Activity_Click(sender, e);
        }


        /// <summary>保存 button (Btn_Save_Click).</summary>
        private void Save_Btn_Click(object sender, System.EventArgs e)
        {
            Btn_Save_Click(sender, e);
        }

        /// <summary>查询单据 button: opens the bill query (Btn_SelectBill_Click, BillSelect_Activity).</summary>
        private void Select_Btn_Click(object sender, System.EventArgs e)
        {
            Btn_SelectBill_Click(sender, e);
        }

        // Columns of the detail control settings rows that Fill_Ctrl_D reads (Bill_Check_Activity.Fill_Ctrl_D.cs).
        // The same method names most of them as literals elsewhere: the rows are selected by
        // "OrderNameID_1" and "DSK_Difference_D" from the values read through Ctrl_ID and Ctrl_SortID,
        // a pair stays together by "ZX_DZAction" (then read through Ctrl_BillIsShow), the column read
        // through Ctrl_DataColumnName is written and compared as "DSK_DataColumnName", and the one
        // through Ctrl_Action as "Action". The hint and data-type columns are named nowhere else.
        private const string Ctrl_ID = "OrderNameID_1";
        private const string Ctrl_SortID = "DSK_Difference_D";
        private const string Ctrl_BillIsShow = "ZX_DZAction";
        private const string Ctrl_DataColumnName = "DSK_DataColumnName";
        private const string Ctrl_Action = "Action";
        private const string Ctrl_Hint = "Ctrl_Hint";
        private const string Ctrl_DataType = "Ctrl_DataType";

        /// <summary>明细单据打印: print bill name and title from the barcode field's setting "A/B", and whether printing deletes the lines.</summary>
        private string str_BillName_Print = "";
        private string str_BillTitleName_Print = "";
        private bool isDeleteAfterPrint = false;

        /// <summary>
        /// 重新布局从表 (Bill_Check_Activity.AddGoodsList_Run.cs, after goods were added): the detail entry panel is
        /// rebuilt as the screen does after loading a bill (Bill_Check_Activity.Fill_Main_DataTable.cs): control list
        /// cleared, then Fill_Ctrl_D into D_Layout.
        /// </summary>
        private void ResetD_LayOut()
        {
            D_CtrlList.Clear();
            Fill_Ctrl_D(ref D_Layout, false);
        }

        /// <summary>
        /// Resets the goods entry after a goods-row change was refused, confirmed or handed to its
        /// dialog (Bill_Check_Activity.DeleteRows.cs): the detail entry fields are cleared as after an add and
        /// the barcode box takes the focus (the steps Clear_D_CtrlListText_UI and EText_Barcode.RequestFocus
        /// that the screen uses for this elsewhere).
        /// </summary>
        private void Reset_Goods_Input()
        {
            try
            {
                Clear_D_CtrlListText_UI(false, 0);
                EText_Barcode.RequestFocus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ends the screen after a finished print or operation (Bill_Check_Activity.Print_Bill.cs): the message
        /// ("…,2秒后退出") is shown, and the screen closes two seconds later, as it says.
        /// </summary>
        private void ActivityClose_Success(string message)
        {
            Toast.MakeText(this, message, ToastLength.Short).Show();
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(2000);
                RunOnUiThread(() => { Finish(); });
            }).Start();
        }

        /// <summary>Key listener of the detail text fields (Bill_Check_Activity.Set_D_Ctrl_Edit.cs): the screen's EditKeyUpEvent.</summary>
        private bool EditText_KeyUpEvent(View v, KeyEvent e)
        {
            return EditKeyUpEvent(v, e);
        }

        /// <summary>
        /// The field's enter button imitating an Enter key-up (Bill_Check_Activity.Set_D_Ctrl_Edit.cs passes the
        /// screen, the Enter key code and -1): EditKeyUpEvent with no key event, which it reads as
        /// Enter, for the field that has the focus.
        /// </summary>
        private bool EditText_KeyUpEvent(object sender, int keyCode, int repeat)
        {
            View v = sender as View ?? CurrentFocus;
            return EditKeyUpEvent(v, null);
        }

        /// <summary>The same step as Bill_Check_Activity.GoodsAddSteps.cs names it on the screen object.</summary>
        internal void Set_D_LayOut()
        {
            ResetD_LayOut();
        }

        /// <summary>
        /// The compiler's holder of this class's capture-free button handlers (Bill_Check_Activity.UiCallbacks.cs
        /// and .PrintStates.cs): Instance is its one instance, ImageClose_Handler/KeepRow_Handler the cached delegates, PrinterSelect_Ok_Click..KeepRow_Click the handler bodies.
        /// Each is the button of a dialog that only closes it (the image preview's close button, the
        /// "keep the row" button, the dismiss buttons of the print prompts, whose printing runs from the
        /// other button); having no captures, they reach no state, so their bodies are empty and the
        /// dialog closes itself on any button.
        /// </summary>
        [Serializable]
        private sealed class Close_Handlers
        {
            public static readonly Close_Handlers Instance = new Close_Handlers();
            public static EventHandler ImageClose_Handler;
            public static EventHandler KeepRow_Handler;

            internal void PrinterSelect_Ok_Click(object sender, EventArgs e) { }
            internal void PrinterSelect_Cancel_Click(object sender, EventArgs e) { }
            internal void BillPrint_Cancel_Click(object sender, EventArgs e) { }
            internal void RecordPrint_Cancel_Click(object sender, EventArgs e) { }
            internal void ImageClose_Click(object sender, EventArgs e) { }
            internal void KeepRow_Click(object sender, EventArgs e) { }
        }

        protected partial class User_Privilege
        {
            /// <summary>The unit id of the goods row just picked (Bill_Check_Activity.Goods_SelectMessage.cs), kept for the save.</summary>
            public static string Save_TempUnitID = "";
        }

        /// <summary>What ErrorDisplay (Bill_Check_Activity.PrintStates.cs) reports for: the screen and the context its box shows on.</summary>
        private sealed class ErrorContext
        {
            public Bill_Check_Activity Screen;
            public Context context;
        }

        /// <summary>The state dh (Bill_Check_Activity.PrintStates.cs) carries; nothing reads it.</summary>
        private sealed class di
        {
        }

        /// <summary>Loading state of the header data (SaveCancel clears it when it ends).</summary>
        private sealed class LoadState
        {
            public bool IsLoading;
        }

        private readonly LoadState M_LoadDataRead = new LoadState();

        /// <summary>The message helper Bill_Check_Activity.Goods_SelectMessage.cs calls: a message box with a title.</summary>
        private static class Comm
        {
            public static void ShowMessage(Context context, string message, string title)
            {
                Global_Variables.FunctionSet.MessageBox(context, message, title);
            }
        }

        /// <summary>"无引用录单" in the no-shipment-number prompt (Bill_Check_Activity.Left_Btn_Click.cs): the entry goes on on this
        /// screen; the dialog closes itself.</summary>
        private void Button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>"返回" in the same prompt: back to the screen; the dialog closes itself.</summary>
        private void Button2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Key listener of the header text fields (Bill_Check_Activity.Fill_Ctrl_M.cs): the screen's EditKeyUpEvent.</summary>
        private bool Text_KeyUpEvent(View v, KeyEvent e)
        {
            return EditKeyUpEvent(v, e);
        }

        /// <summary>Tap on the bill-number field (Bill_Check_Activity.Fill_Ctrl_M.cs): Num_ClcikToCode, which lets the number be
        /// typed (005's copy of this screen does the same as EnableBillNumberInput).</summary>
        private void Ctrl_Bill_Number_Click(object sender, EventArgs e)
        {
            Num_ClcikToCode(sender, e);
        }

        /// <summary>启用主表镜像 (Bill_Check_Activity.Fill_Main_DataTable.cs): shows the loaded header row in the header fields, the screen's
        /// ShowValue, which nothing else calls (the bill screens do the same with Show_M_CtrlList_Data / DefaultToEditText).</summary>
        private void About_MainMirror(DataRow dr)
        {
            ShowValue(dr);
        }

        /// <summary>填充新的表体一行记录对控件的赋值 (Fill_D_CtrlValue_UI, on the UI thread): fills the detail fields from
        /// the goods row just found (SelectRow), the screen's Change_Fill_D_Ctrl, which nothing else calls.</summary>
        private void FindGoodsInfo_OldGoods_UI(Context context)
        {
            Change_Fill_D_Ctrl(SelectRow);
        }

        /// <summary>Paging of the goods summary (Bill_Check_Activity.SelectGoods_Int_Task.cs resets it before a picked goods is added):
        /// whether the summary page is showing, its page and its rows. Nothing else in the project pages the summary,
        /// so it stays off.</summary>
        private bool bill_IsSumPage;
        private int bill_PageIndex;
        private readonly List<DataRow> Bill_SumList = new List<DataRow>();

        /// <summary>重新布局从表 as Bill_Check_Activity.Bill_Except.cs names it: ResetD_LayOut.</summary>
        private void ReSet_D_LayOut()
        {
            ResetD_LayOut();
        }

        /// <summary>Goods rows waiting to be added after the detail panel is rebuilt (Bill_Check_Activity.Bill_Except.cs adds the
        /// first and clears the list); nothing else in the project queues one.</summary>
        private readonly System.Collections.ArrayList Pending_GoodsRows = new System.Collections.ArrayList();

        /// <summary>The goods code being entered, cleared once a line is done (Bill_Check_Activity.Bill_Except.cs).</summary>
        private string Input_Goods_Code = "";

        #region Bill_Check_Activity.SaveComplete.cs (SaveComplete)
        /// <summary>
        /// A list of the check screen as SaveComplete refreshes it: the grid's rows (its adapter), and a refresh that
        /// redraws them after their saved state changed.
        /// </summary>
        private sealed class CheckListGrid
        {
            private readonly Func<GridViewAdapter> Adapter;

            public CheckListGrid(Func<GridViewAdapter> adapter)
            {
                Adapter = adapter;
            }

            public int CellsCount => Adapter()?.Count ?? 0;

            /// <summary>Redraws the rows after the bill's rows in TableName (keyed by KeyValues) were saved.</summary>
            public void RefreshChangedStatus(SqliteConnection Connection, string TableName, List<string> KeyValues)
            {
                Adapter()?.NotifyDataSetChanged();
            }
        }

        /// <summary>The checked lines (NewAdapter) and the source lines (NewAdapter_Source).</summary>
        private CheckListGrid gv_CheckList_M => new CheckListGrid(() => NewAdapter);
        private CheckListGrid gv_CheckList_D => new CheckListGrid(() => NewAdapter_Source);

        /// <summary>The key values of the bill on screen: its master ID.</summary>
        private List<string> GetKeyColumnValueList()
        {
            return new List<string> { M_Main_ID ?? "" };
        }

        /// <summary>A message to the user on this screen.</summary>
        private void ShowMessage(string Message)
        {
            FunctionSet.MessageBox(this, Message, BillName ?? "");
        }

        /// <summary>How this screen was opened: to enter check bills.</summary>
        private Global_Variables.ApplicationType c_ApplicationType = Global_Variables.ApplicationType.Bill;

        /// <summary>Opens screens of the bill flow.</summary>
        private sealed class JxcManager
        {
            /// <summary>Opens a new screen of Current's kind with Current's extras (and Extras), closing Current when
            /// Finish_Current is set: a new bill after a save.</summary>
            public void ShowActivity(Activity Current, Bundle Extras, string Title, bool Finish_Current)
            {
                Intent NewIntent = new Intent(Current, Current.GetType());
                if (Current.Intent?.Extras != null)
                {
                    NewIntent.PutExtras(Current.Intent.Extras);
                }
                if (Extras != null)
                {
                    NewIntent.PutExtras(Extras);
                }
                Current.StartActivity(NewIntent);
                if (Finish_Current)
                {
                    Current.Finish();
                }
            }
        }

        private readonly JxcManager dJxcManager = new JxcManager();

        /// <summary>单据预览: the saved bill shown again (its header read back into the fields).</summary>
        private void Bill_Preview()
        {
            if (M_DataTable != null && M_DataTable.Rows.Count > 0)
            {
                ShowValue(M_DataTable.Rows[0]);
            }
        }

        /// <summary>The arguments of a change of the screen's buttons' enabled state.</summary>
        private sealed class FBBtnEnableEventArgs : EventArgs
        {
            public readonly bool Enabled;

            public FBBtnEnableEventArgs(bool enabled)
            {
                Enabled = enabled;
            }
        }

        /// <summary>Enables or disables the screen's save button (Bill_Btn_Save).</summary>
        private void os_Action(FBBtnEnableEventArgs e)
        {
            if (Bill_Btn_Save != null)
            {
                Bill_Btn_Save.Enabled = e.Enabled;
            }
        }
        #endregion

        #region Bill_Check_Activity.UserLinearLayout.cs
        /// <summary>The screen's hook object (IBill_Check_Activity), kept in m_bill_check_activity.</summary>
        private IBill_Check_Activity Bill_Event => m_bill_check_activity;

        /// <summary>The configuration UserLinearLayout is given (nothing in it is read).</summary>
        public class XML_Configuration
        {
        }

        /// <summary>"+" of a group of UserLinearLayout: the group's field row is shown.</summary>
        private void btn_first_add_Click(object sender, EventArgs e)
        {
            if (((View)sender)?.Parent is View Row)
            {
                Row.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>"-" of a group of UserLinearLayout: the group's field row is hidden.</summary>
        private void btn_first_del_Click(object sender, EventArgs e)
        {
            if (((View)sender)?.Parent is View Row)
            {
                Row.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>The screen's left and right set panels (layout2, layout1), whose widths the fields leave out.</summary>
        private LinearLayout LinearLayoutLeft => layout2;
        private LinearLayout LinearLayoutRight => layout1;

        /// <summary>The amount and pay-code fields of the pay dialog.</summary>
        private EditText money_Edit;
        private EditText payCode_Edit;
        private EditText Money_Edit => money_Edit ??= new EditText(this);
        private EditText PayCode_Edit => payCode_Edit ??= new EditText(this);

        /// <summary>完成: the paid bill is saved, as the save button does.</summary>
        private void AdjustTransfer_ClickBtn_Complete(object sender, EventArgs e)
        {
            Btn_Save_Click(sender, e);
        }

        /// <summary>The bill's master ID (M_Main_ID), sent to the PC print.</summary>
        private string M_SeedID => M_Main_ID;

        /// <summary>The caption of the title being edited: the screen's title.</summary>
        private string Lab_Text => Title;
        #endregion

        #region Bill_Check_Activity.LoadTask.cs
        /// <summary>A new background task on this screen (Bill_Check_Activity_Task runs one per load).</summary>
        private Generic_Int_Task LoadTask => new Generic_Int_Task(this);

        /// <summary>Writes the loaded header row into the header fields (ShowValue).</summary>
        private void SetCtrlData(DataRow Row)
        {
            ShowValue(Row);
        }

        /// <summary>The date and time pickers of the date dialog, and the pick-list dialog.</summary>
        private DatePicker NewDataPicker;
        private TimePicker NewTimePicker;
        private User_Dialog ShowList;
        #endregion

        // The screen's customer hook object (IBill_Check_Activity, kept in m_bill_check_activity) under the names
        // the halves use for it: the generic control events, the detail image, the custom function order and the
        // extended function interface all call IBill_Check_Activity members.
        private IBill_Check_Activity Generic_Ctrl_Event { get { return m_bill_check_activity; } }
        private IBill_Check_Activity DCtrl_ShowImage { get { return m_bill_check_activity; } }
        private IBill_Check_Activity m_CustomFunctionOrder_111 { get { return m_bill_check_activity; } }
        private IBill_Check_Activity Extended_Function_Interface_Check { get { return m_bill_check_activity; } }

        /// <summary>只填充控件 (Fill_D_CtrlValue): set when only the fields are filled and the line is not added.</summary>
        private bool Is_Fill_Only = false;

        /// <summary>删除的明细行 (a copy of each row before it leaves D_DataTable)</summary>
        private System.Collections.Generic.List<DataRow> OldDataTableRow = new System.Collections.Generic.List<DataRow>();

        /// <summary>网络连接不正常 (OnCreate): the screen cannot work without the server, so OK closes it.</summary>
        private void MyDialog_Click_PCloudLock(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>连续扫描 check box: opens the fast-barcode entry when it is ticked (Btn_FastBarcodeShow_OnClick).</summary>
        private void Check_Barcode_Click(object sender, EventArgs e)
        {
            Btn_FastBarcodeShow_OnClick(sender, e);
        }

        /// <summary>
        /// 初始化单据布局 (OnCreate, once): loads the bill settings (M_SqlRow, D_SqlRow, column names) and builds the
        /// header and detail controls and tables, the screen's Fill_Ctrl_Table.
        /// </summary>
        private void Init_Bill_Layout()
        {
            Fill_Ctrl_Table();
        }

        /// <summary>明细列表 columns changed by the user: the new column list is kept in the bill settings
        /// (D_SqlRow["ShowColumnList0"], read when the grid is built).</summary>
        private void GridView1_ChangedColumnList_Event(object sender, EventArgs e)
        {
            try
            {
                string ShowColumnString = GridView1.Def_Set_String;
                if (ShowColumnString == "")
                {
                    return;
                }
                D_SqlRow["ShowColumnList0"] = ShowColumnString;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
        }

        /// <summary>单据明细 dialog OK (Bill_Check_Activity.SaveAndGoodsList.cs): the edited quantity and price go back into the line
        /// at that position, which is then redrawn and highlighted.</summary>
        private void Update_D_DataTable(int Position)
        {
            try
            {
                DataRow UpdateRow = D_DataTable.Rows[Position];
                if (Ctrl_D_GoodsNumber != null && D_Qty_ColumnName != "" && Ctrl_D_GoodsNumber.CtrlName.Text.Trim() != "")
                {
                    UpdateRow[D_Qty_ColumnName] = Ctrl_D_GoodsNumber.CtrlName.Text.Trim();
                }
                if (Ctrl_D_Price != null && D_Price_ColumnName != "" && Ctrl_D_Price.CtrlName.Text.Trim() != "")
                {
                    UpdateRow[D_Price_ColumnName] = Ctrl_D_Price.CtrlName.Text.Trim();
                }
                Bill_Except_UpdateRow(UpdateRow, true, false, "0");
                SumValue();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
            finally
            {
                CommonVariable.System_IsDialogState = false;
            }
        }

        /// <summary>显示选中的单据行: fills the detail fields from the goods row (Change_Fill_D_Ctrl).</summary>
        private void Goto_D_DataTable_Set_CtrlListValue(DataRow GoodsRow)
        {
            Change_Fill_D_Ctrl(GoodsRow);
        }

        /// <summary>查看上一次保存的单据数据 (是): loads the data kept in the cache tables (Restore_Data_Confirm).</summary>
        private void Look_PrevDatas(object sender, EventArgs e)
        {
            Restore_Data_Confirm(sender, e);
        }

        /// <summary>缓存数据 read (Btn_ReadCache_Click, off the UI thread): imports the cached lines and closes the
        /// wait dialog.</summary>
        private void Read_Cache_Data(Context context)
        {
            try
            {
                Import_incomplete_data(context);
            }
            finally
            {
                RunOnUiThread(CloseShowDialog);
            }
        }

        /// <summary>全部条码 (right menu): checks all goods against the scanned codes (CheckAllGoods_Click).</summary>
        private void Btn_Scan_A_Click(object sender, EventArgs e)
        {
            CheckAllGoods_Click(sender, e);
        }

        /// <summary>打印 (right menu, caption PC_Print_BtnText): the print choice dialog (PClick_Btn_Print).</summary>
        private void Btn_Print_Label_Click(object sender, EventArgs e)
        {
            PClick_Btn_Print(sender, e);
        }

        /// <summary>验单 (right menu, shown with the check right): Check_Bill.</summary>
        private void Btn_Check_Pro_Click(object sender, EventArgs e)
        {
            Check_Bill(sender, e);
        }

        /// <summary>条码选检 (right menu): the fast barcode entry (Btn_FastBarcodeShow_OnClick).</summary>
        private void Btn_Check_Single_Click(object sender, EventArgs e)
        {
            Btn_FastBarcodeShow_OnClick(sender, e);
        }

        /// <summary>收款 (right menu, shown when IsShow_Pay allows it): totals the lines and asks the payment type
        /// (btnOnClickSum).</summary>
        private void Btn_Approve_Print_Click(object sender, EventArgs e)
        {
            btnOnClickSum(sender, e);
        }

        /// <summary>导入单据: shows the imported header row in the header fields (ShowValue).</summary>
        private void LabelChange(DataRow dr)
        {
            ShowValue(dr);
        }

        /// <summary>支付成功: the paid bill is saved (Save_Btn_Click).</summary>
        private void Pay_Result_Save(object sender, EventArgs e)
        {
            Save_Btn_Click(sender, e);
        }

        /// <summary>Closes the save's wait dialog (UI thread).</summary>
        private void CloseShowDialog()
        {
            if (UShowDialog != null)
            {
                UShowDialog.CloseDialog();
            }
        }

        /// <summary>在线单保存 committed (UI thread): the wait dialog closes and the save is confirmed.</summary>
        private void ShowDialog()
        {
            CloseShowDialog();
            Toast.MakeText(this, "保存成功！", ToastLength.Short).Show();
        }

        /// <summary>在线单保存 failed before its transaction began (UI thread).</summary>
        private void ErMsg()
        {
            CloseShowDialog();
            FunctionSet.MessgeError(this, null, "保存失败！", "", BillName, true);
        }

        /// <summary>总数 line (SumValue, UI thread): line count, quantity total and amount total.</summary>
        private void Show_SumValue_UI()
        {
            try
            {
                GoodsNumTextView.Text = D_DataTable.Rows.Count + "行," + GoodsSumValue(D_Qty_ColumnName) + "," +
                                        GoodsSumValue(M_SqlRow["mon"].ToString(), "总金额:");
            }
            catch { }
        }

        /// <summary>列表获得焦点: the goods rows lose their highlight.</summary>
        private void Restore_GoodsRow_Color()
        {
            try
            {
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Highlight_List.Clear();
                    if (GridView1.DataGrid_ListView != null && GridView1.DataGrid_ListView.Adapter != null)
                    {
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    }
                }
                else if (NewAdapter != null)
                {
                    NewAdapter.Highlight_List.Clear();
                    NewAdapter.NotifyDataSetChanged();
                }
            }
            catch { }
        }

        /// <summary>颜色不存在 (UI thread, Fill_D_CtrlValue).</summary>
        private void Color_NotFound_UI()
        {
            FunctionSet.MessgeError(this, null, "颜色不存在！", "", BillName, true);
        }

        /// <summary>尺码不存在 (UI thread, Fill_D_CtrlValue).</summary>
        private void Size_NotFound_UI()
        {
            FunctionSet.MessgeError(this, null, "尺码不存在！", "", BillName, true);
        }

        /// <summary>快速扫码 quantity error (UI thread, Fill_D_CtrlValue).</summary>
        private void ShowErr_Fast_GoodsNumber()
        {
            FunctionSet.MessgeError(this, null, "数量错误！", "", BillName, true);
        }

        /// <summary>商品图片 tapped (detail layout): the enlarged image (ShowGoodsImage_Click).</summary>
        private void Image_ImageView_Click(object sender, EventArgs e)
        {
            ShowGoodsImage_Click(sender, e);
        }

        /// <summary>引用 (reference mode): the entered goods line is added (AddGoods_Click).</summary>
        private void btn_check_Click(object sender, EventArgs e)
        {
            AddGoods_Click(sender, e);
        }

        /// <summary>返回 (reference mode): the goods entry is reset (Reset_Goods_Input).</summary>
        private void btn_CheckRemove_Click(object sender, EventArgs e)
        {
            Reset_Goods_Input();
        }

        /// <summary>删除 confirmed (btnMDelete_Click2): the bill's cached data is deleted (Ctrl_Bill_Temporary_Click).</summary>
        private void btnMDelete_Click2_Confirm(object sender, EventArgs e)
        {
            Ctrl_Bill_Temporary_Click(sender, e);
        }

        /// <summary>全部验完, each line (UI thread): the unit rate of the selected unit in the detail fields
        /// (the unit control's selected row, column URate_ColumnName), 1 when none is chosen.</summary>
        private void GetUrate()
        {
            _FUnitRate = 1d;
            try
            {
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    if (D_CtrlList[i].ColumnType != null && D_CtrlList[i].ColumnType.Trim() == "COMPANYCODE" && D_CtrlList[i].Ctrl_SelectDataRow != null
                        && D_CtrlList[i].Ctrl_SelectDataRow.Table.Columns.Contains(URate_ColumnName))
                    {
                        _FUnitRate = Convert.ToDouble(D_CtrlList[i].Ctrl_SelectDataRow[URate_ColumnName]);
                        break;
                    }
                }
            }
            catch
            {
                _FUnitRate = 1d;
            }
        }

        /// <summary>全部验完 finished (UI thread): the list of goods not yet checked is refreshed (Update_UnCheckGridData).</summary>
        private void DataShowNotGoods()
        {
            Update_UnCheckGridData();
        }

        /// <summary>快速扫码 dialog shown: the scanned codes are worked off in the background (FastBarcode_Add).</summary>
        private void Task_Show_Item()
        {
            FastBarcode_Add(this);
        }

        /// <summary>快速扫码 code refused (UI thread): it moves from the scan list to the error list with its reason.</summary>
        private void AddErrorBarcode(string ErrorBarcode)
        {
            try
            {
                ComboxItemAdapter ErrorAdapter = (ComboxItemAdapter)List_Error.Adapter;
                ErrorAdapter.ListItem.Insert(0, new ComBoxItemData(ErrorBarcode));
                ErrorAdapter.NotifyDataSetChanged();
                if (((ComboxItemAdapter)List_Barcode.Adapter).ListItem.Count > 0)
                {
                    RemoveFirstBarcodeItem();
                }
                FunctionSet.Start_Vibration(this);
            }
            catch { }
        }

        /// <summary>同步单据 (off the UI thread): the bills waiting on the phone are sent (Auto_Bill_Class.Auto_Update_Android_Order),
        /// then the wait dialog closes.</summary>
        private void Sync_Bill_Data(Context context)
        {
            try
            {
                int Count = Auto_Bill_Class.Auto_Update_Android_Order(BillName);
                RunOnUiThread(() => { Toast.MakeText(context, "同步完成：" + Count, ToastLength.Short).Show(); });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() => { FunctionSet.MessgeError(context, ex, "", "同步单据", BillName, true); });
            }
            finally
            {
                RunOnUiThread(CloseShowDialog);
            }
        }

        /// <summary>新建 button: the screen starts an empty bill (header and detail fields cleared, lines dropped).</summary>
        private void New_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_M_CtrlListText();
                Clear_D_CtrlListText_UI();
                if (D_DataTable != null) { D_DataTable.Rows.Clear(); }
                if (D_DataTable_Source != null) { D_DataTable_Source.Rows.Clear(); }
                M_Main_ID = "";
                IsNewBill = true;
                IsChange = false;
                SumValue();
                Update_UnCheckGridData();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName, true);
            }
        }

        /// <summary>PDA客户端压缩数据库 (OnCreate, when Temporary_Check_BackUp is set): the phone's user database is compacted.</summary>
        private void Firm_BackUp_DataBase()
        {
            try
            {
                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DB_UserData, "VACUUM", false, 60, false, true);
            }
            catch { }
        }

        /// <summary>保存后自动提交 on the handheld (UI thread): the saved bill is finished as after an upload (SaveComplete).</summary>
        private void 新增自动保存后提交动作(bool IsShowMessage)
        {
            SaveComplete(this, M_Main_ID);
        }

        /// <summary>保存后自动提交 before the upload (UI thread): the wait dialog says the bill is being sent.</summary>
        private void 新增自动保存后提交动作1()
        {
            if (UShowDialog != null)
            {
                UShowDialog.SetMessage("正在提交单据...");
            }
        }

        /// <summary>表头 label tapped (Fill_Ctrl_M): the field of that type takes the focus for input.</summary>
        private void Startpy(string ColumnType)
        {
            try
            {
                for (int i = 0; i < M_CtrlList.Count; i++)
                {
                    if (M_CtrlList[i].ColumnType == ColumnType && M_CtrlList[i].CtrlName != null)
                    {
                        M_CtrlList[i].CtrlName.RequestFocus();
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>超出源单最大数量 split (Bill_Check_Activity.AddGoodsList.cs): while the lines are added one by one the screen
        /// is marked as in a dialog step (CommonVariable.System_IsDialogState), and released afterwards.</summary>
        private void path_safety_check(bool IsBegin = true)
        {
            CommonVariable.System_IsDialogState = IsBegin;
        }

        /// <summary>生成单据 task state (BuildBill): the screen the task reports its progress on.</summary>
        private sealed class BuildBill_State
        {
            public Context context;
        }

        /// <summary>引用单据 loaded (Bill_Check_Activity.OnActivityResult.cs): the header fields take the referenced bill's header row (ShowValue).</summary>
        private void Btn_Select_After_Tag(DataRow MRow)
        {
            ShowValue(MRow);
        }

        /// <summary>批量验单 on the handheld: the header and detail table settings of the bill (M_SqlRow, D_SqlRow).</summary>
        private DataRow M_T_SqlRow { get { return M_SqlRow; } }
        private DataRow D_T_SqlRow { get { return D_SqlRow; } }

        /// <summary>批量验单 progress (off the UI thread): the wait dialog of Progress_Sqlite / Progress_SqlServer
        /// (CommonVariable.Show_WaitDialog) shows the step text.</summary>
        private void delay(int Percent, string Message)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (CommonVariable.Show_WaitDialog != null)
                    {
                        CommonVariable.Show_WaitDialog.SetMessage(Message);
                    }
                }
                catch { }
            });
        }

        /// <summary>验单后打印 (PrintBill_Thread): the checked bill (PrintID) is printed as the 打印 button does
        /// (PrintPDA_Click), on the UI thread.</summary>
        private void Bill_Print(Context context)
        {
            ((Activity)context).RunOnUiThread(() => PrintPDA_Click(null, EventArgs.Empty));
        }

        public partial class SelectGoods_Int_Task
        {
            /// <summary>The goods query with its wait dialog flag; the task cannot be cancelled.</summary>
            public SelectGoods_Int_Task(Context _context, bool IsWait_Ctrl) : this(_context, IsWait_Ctrl, false)
            {
            }
        }

        /// <summary>
        /// Column of the barcode field's control row that holds the detail print setting "name/title"
        /// (Fill_Ctrl_D, Bill_Check_Activity.Fill_Ctrl_D.cs). Named nowhere else, so it takes its own name, as
        /// Ctrl_Hint and Ctrl_DataType do.
        /// </summary>
        private const string Ctrl_ID_D = "Ctrl_ID_D";

        /// <summary>
        /// Flag carried through the load of a referenced bill (OnActivityResult, requestCode 1,
        /// Bill_Check_Activity.OnActivityResult.cs): read before the background work and put back after it.
        /// </summary>
        private bool IsShowDataFinishBeforeInto_OrIsNot = false;

        /// <summary>
        /// 固定引用的单据: the bill types a referenced bill must belong to (Bill_Check_Activity.OnActivityResult.cs).
        /// Null or empty puts no restriction; nothing fills it.
        /// </summary>
        private List<string> BillCheckTypeList = null;

        // Names that Bill_Check_Activity.GoodsList_Add.cs uses to build a detail row from the detail control settings. Where
        // another file fixes a value it is used (CtrlType as CNStr.c_TableLine_CtrlType, DefaultValue as
        // Bill_Check_Activity_ST.cs reads it); the other column names and kinds are their own names, the way the
        // screen names its control kinds elsewhere ("CtrlType_Btn_2", "CtrlType_Combox" in .M_Ctrl_SetValue), so that a setting
        // written with the same name is found. The message captions are absent texts and read their markers.
        // columns of a detail control settings row
        private const string SqlItem_Long = "SqlItem_Long";
        private const string SqlItem_Type = "SqlItem_Type";
        private const string SqlItem_Name = "SqlItem_Name";
        private const string SqlItemNameSEx = "SqlItemNameSEx";
        private const string SQLItemCombination = "SQLItemCombination";
        private const string DefaultValue = "DefaultValue";
        private const string IsNo_Edit = "IsNo_Edit";
        private const string ZTD = "ZTD";
        private const string CtrlType = "CtrlType";
        private const string ComBoxDataTable = "ComBoxDataTable";
        private const string ColumnAssignment = "ColumnAssignment";
        private const string SqlType = "SqlType";
        private const string Formula = "Formula";

        // columns of a detail row
        private const string T_CheckBill_WIP_Amount = "T_CheckBill_WIP_Amount";
        private const string PDA_PositionId = "PDA_PositionId";

        // control kinds (CtrlType) and setting values compared with them
        private const string CtrlType_StandardText = "CtrlType_StandardText";
        private const string CtrlType_BaseDataComboBox = "CtrlType_BaseDataComboBox";
        private const string CtrlType_HiddenText = "CtrlType_HiddenText";
        private const string D_Column_UnitName = "D_Column_UnitName";
        private const string TypeBit_Cz = "TypeBit_Cz";
        private const string TypeBit_Czx = "TypeBit_Czx";
        private const string CommonEmpty = "CommonEmpty";
        /// <summary>A default of 1 (a set bit) is not written (the name spells the value).</summary>
        private const string CommonBit_1 = "1";

        // The SQL type of a date column, lower-cased as the code compares it (Get_Ctrl_DefValue's "DateTime").
        private const string Type_dataTime = "datetime";

        // Date formats of a default value, compared with the lower-cased format the settings give. Where the
        // lower-cased text is itself a correct format (the standard "g", "t" and "m" patterns), the code formats
        // with the label itself; otherwise lower-casing has turned MM (month) into mm (minutes) or HH into hh, and the
        // code formats with the Format_str_ of the right case.
        private const string Type_str_datatime = "g";
        private const string Type_str_time = "t";
        private const string Type_str_monthday = "m";
        private const string Type_str_date = "yyyy-mm-dd";
        private const string Format_str_date = "yyyy-MM-dd";
        private const string Type_str_datetimeL = "yyyy-mm-dd hh:mm:ss";
        private const string Format_str_datetimeL = "yyyy-MM-dd HH:mm:ss";
        private const string Type_str_yearmonth = "yyyy-mm";
        private const string Format_str_yearmonth = "yyyy-MM";
        private const string Type_str_timeL = "hh:mm:ss";
        private const string Format_str_timeL = "HH:mm:ss";

        // captions of the error messages
        private static string Name_Message => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.Name_Message");
        private static string Title_Message => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.Title_Message");
        private static string D_ProName => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_ProName");
        private static string D_Name => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_Name");
        private static string D_Formula => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_Formula");
        private static string D_ErrorMessage => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_ErrorMessage");

        /// <summary>
        /// 导入库存信息 (ViewSetFocus1): nothing in the project says what it imports, and ViewSetFocus1 is never
        /// subscribed, so it does nothing.
        /// </summary>
        private void Import_Bill_AutoTask_KCInfo()
        {
        }
    }
}
