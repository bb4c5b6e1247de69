/*
 * Holds the bill-checking screen's shared state: table and column names, master and detail
 * DataTables, grid settings and flags. It also wires the button handlers for the side menus,
 * closing, saving the grid layout, printing, checking, opening the order editors, switching
 * between offline and online, and background sync and upload. Several handlers branch on
 * CommonVariable.System_IsPDA: when true they read SQLite tables or refuse the action, and when
 * false they use SQL Server. Most actions first check that M_Main_ID is non-empty and that the
 * needed User_Privilege flag is set, and they report problems through FunctionSet.MessgeError.
 * Sync and upload show a progress dialog without a button, then run their save method on a Task
 * started with Task.Factory.StartNew.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views.InputMethods;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Licensing.Core;

namespace XH_Bill_SN
{
    /// <summary>
    /// 验单引用
    /// </summary>  
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 全局或自定义变量
        /// <summary>
        /// 是否将折扣设为0
        /// </summary>
        protected bool IsGifi_Discount_Zore = true;

        /// <summary>
        /// Created when the activity object is constructed, so it is non-null until something
        /// assigns it.
        /// </summary>
        protected SN_Class SN_Privilege = new SN_Class();

        /// <summary>
        /// These column-name holders start as empty strings rather than null, so code can compare
        /// or concatenate them without null checks.
        /// </summary>
        protected string M_GuidColumns = "";
        /// <summary>
        /// 从表条码单号
        /// </summary>
        protected string D_GuidColumns = "";

        /// <summary>
        /// 原始单据名
        /// </summary>
        protected string Source_BillName = "";

        /// <summary>
        /// Private text state starts empty and the key list starts as an empty list rather than
        /// null.
        /// </summary>
        private string LastSearchText = "";
        private string LastFilterText = "";
        private string ColumnNamesCsv = "";
        private string SavedFilterText = "";
        private List<string> PendingKeys = new List<string>();

        /// <summary>
        /// 是否为新单据
        /// </summary>
        public bool IsNewBill = true;

        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        private List<string> ChangedKeys = new List<string>();
        #endregion

        #region 控件属性变量
        /// <summary>
        /// 单据自定义风格
        /// </summary>
        public short Ctrl_TextSize = 16;
        /// <summary>
        /// 单据自定义风格
        /// </summary>
        public short Ctrl_Hight = 52;
        /// <summary>
        /// 在线查询字段
        /// </summary>
        public List<CtrlMessage> M_CtrlList = new List<CtrlMessage>();
        /// <summary>
        /// 从表在线查询字段
        /// </summary>
        public List<CtrlMessage> D_CtrlList = new List<CtrlMessage>();
        #endregion

        #region 业务员变量属性
        /// <summary>
        /// 单据名
        /// </summary>
        public string BillName = "";
        /// <summary>
        /// 单据配置ID
        /// </summary>
        public string Bill_XMLID = "";
        /// <summary>
        /// 单据行商品配置字段名
        /// </summary>
        protected string BillData_Column = "";
        /// <summary>
        /// 主从单表名
        /// </summary>
        protected string M_TableName = "";
        /// <summary>
        /// Detail-table counterpart of M_TableName.
        /// </summary>
        protected string D_TableName = "";
        /// <summary>
        /// 主从单自定义字段的二次验证表名
        /// </summary>
        protected string M_TableName_CE = "";
        protected string D_TableName_CE = "";
        /// <summary>
        /// 单据类型标志
        /// </summary>
        protected string Bill_TypeID = "";
        /// <summary>
        /// Unlike its neighbours, this default is read from the stored string table during field
        /// initialization, when the activity object is constructed and before any lifecycle method
        /// runs.
        /// </summary>
        protected string Bill_TypeID_Type = ResourceStrings.ReadStoredString(7654);
        protected string Bill_TypeColumnName = "";

        /// <summary>
        /// 子母单据GUID链接
        /// </summary>
        protected string M_ID_ColumnName = "";
        /// <summary>
        /// Passed with M_Main_ID to FunctionSet.SetSqliteValue, which formats the id for the WHERE
        /// clauses in PrintBill and for the SeedID in PrintWithPrinterSelect.
        /// </summary>
        protected string M_ID_ColumnType = "";
        /// <summary>
        /// Detail-table column that PrintBill matches against M_Main_ID, so only the detail rows of
        /// the current master row are selected.
        /// </summary>
        protected string D_M_ID_ColumnName = "";
        /// <summary>
        /// Further detail-table column names; empty until configured.
        /// </summary>
        protected string D_ID_ColumnName = "";
        protected string D_Index_ColumnName = "";
        /// <summary>
        /// 子母单据数量字段、价格字段
        /// </summary>
        protected string D_Qty_ColumnName = "";
        /// <summary>
        /// Detail price column name, paired with D_Qty_ColumnName above.
        /// </summary>
        protected string D_Price_ColumnName = "";
        /// <summary>
        /// 子母单据操作员字段、审核字段
        /// </summary>
        protected string M_Creater_ColumnName = "";
        /// <summary>
        /// Master checker column name, paired with M_Creater_ColumnName above.
        /// </summary>
        protected string M_Checker_ColumnName = "";
        /// <summary>
        /// 单据编号字段设置
        /// </summary>
        protected string M_BillNo_ColumnName = "";
        /// <summary>
        /// Passed to FunctionSet.Bluetooth_Bill_Print along with the printed tables.
        /// </summary>
        protected string D_GoodsID_ColumnName = "";
        /// <summary>
        /// 主表保存类型
        /// </summary>
        protected string M_Insert_ColumnList = "";
        /// <summary>
        /// 主表编辑类型
        /// </summary>
        protected string M_Update_ColumnList = "";
        /// <summary>
        /// 子表保存类型
        /// </summary>
        protected string D_Insert_ColumnList = "";
        /// <summary>
        /// 商品编号显示条件
        /// </summary>
        protected string ShowGoodsList = "";
        /// <summary>
        /// 原始单据从表
        /// </summary>
        protected DataTable D_DataTable_Source = new DataTable();
        /// <summary>
        /// 主表单据
        /// </summary>
        protected DataTable M_DataTable = new DataTable();
        /// <summary>
        /// Detail rows of the current bill, the counterpart of M_DataTable.
        /// </summary>
        protected DataTable D_DataTable = new DataTable();
        /// <summary>
        /// 共用单据Main_ID标识
        /// </summary>
        protected string M_Main_ID = "";
        /// <summary>
        /// 验单人字段
        /// </summary>
        protected string CheckerColumnName = "";
        /// <summary>
        /// 单位字段
        /// </summary>
        protected string URate_ColumnName = "URate", URate_UnitID = "URate_UnitID", URate_UnitName = "URate_UnitName";

        /// <summary>
        /// 分组状态
        /// </summary>
        public bool GroupState2 = true;
        #endregion

        /// <summary>
        /// Grid type lists and excluded keys start empty, not null.
        /// </summary>
        private List<GridViewType> MainGridTypes = new List<GridViewType>();
        private List<GridViewType> DetailGridTypes = new List<GridViewType>();
        private List<string> ExcludedKeys = new List<string>();

        /// <summary>
        /// Right-menu control height and the list of its controls.
        /// </summary>
        public int Right_Menu_Ctrl_Height = 60;
        public List<object> Right_Menu_CtrlList = new List<object>();
        /// <summary>
        /// Starts as an empty DataSet with no tables.
        /// </summary>
        private DataSet CheckedItems = new DataSet();

        #region 常量变量
        /// <summary>
        /// 属性表宽度
        /// </summary>
        public int SetLabel_Width = 150;
        /// <summary>
        /// 提示字体色彩
        /// </summary>
        public Color HintTextColor = new Color(155, 155, 155);

        /// <summary>
        /// Last scanned text starts empty, the cache DataSet has no tables, and the grid flag
        /// starts true.
        /// </summary>
        private string LastScanText = "";
        private DataSet CacheDataSet = new DataSet();
        private bool IsGridReady = true;
        /// <summary>
        ///  选择的批号
        /// </summary>
        protected string Select_SN_Value = "";
        /// <summary>
        /// Starts true when the activity object is constructed.
        /// </summary>
        private bool IsFirstShow = true;
        /// <summary>
        /// 单据显示字段属性数组
        /// </summary>
        public List<string[]> FormulaList = new List<string[]>();
        /// <summary>
        /// SelectedRowIndex starts at -1, outside any valid row index.
        /// </summary>
        private bool IsDiscountEnabled = true;
        private int SelectedRowIndex = -1;
        /// <summary>
        /// Unit rate defaults to 1, not 0.
        /// </summary>
        protected double _FUnitRate = 1;

        #endregion


        #region 按钮创建监听
        /// <summary>
        /// Hides the soft keyboard, fixes up stale open flags when the content is visibly at rest,
        /// then flips the left drawer's animated state.
        /// </summary>
        private void ToggleLeftMenu(object sender, EventArgs e)
        {
            // Kept in its own try, so a failed keyboard hide never stops the menu toggle.
            try { ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(this.Window.DecorView.WindowToken, 0); }
            catch { }
            try
            {
                // When the content view's left edge sits at screen x 0, the content is not
                // shifted, so the container's open flags and contentX are reset. For example,
                // leftOpened still true while the content is at x 0 becomes false, and the toggle
                // below then opens the menu.
                int[] Location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(Location);
                if (Location[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }
            // Outside the try blocks, so the toggle runs even if reading the view position threw.
            billContainer.AnimatedLeftOpened = !billContainer.AnimatedLeftOpened;
        }
        /// <summary>
        /// Mirror of ToggleLeftMenu that flips AnimatedRightOpened instead.
        /// </summary>
        private void ToggleRightMenu(object sender, EventArgs e)
        {
            try { ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(this.Window.DecorView.WindowToken, 0); }
            catch { }
            try
            {
                int[] Location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(Location);
                if (Location[0] == 0)
                {
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }
            billContainer.AnimatedRightOpened = !billContainer.AnimatedRightOpened;
        }
        /// <summary>
        /// 返回按钮
        /// </summary>
        private void CloseBill(object sender, EventArgs e)
        {
            // Finish ends this activity and returns to the previous screen.
            Finish();
        }
        /// <summary>
        /// 保存按钮
        /// </summary>
        private void SaveGridSettings(object sender, EventArgs e)
        {
            // Any exception in this block is swallowed, so a failed save shows no message.
            try
            {
                string ScanText = GridView1.Def_Set_String;
                // An empty layout string means there is nothing to save, so the stored settings
                // are left untouched.
                if (ScanText == "") return;
                // Applies the layout to the old grid before it is persisted.
                GridView1_Old.SetDataGroidColumn(ScanText);
                D_SqlRow.BeginEdit();
                D_SqlRow[ResourceStrings.ReadStoredString(15604)] = ScanText;
                D_SqlRow.EndEdit();
                // Copies D_SqlRow column by column into a new row of the same table. Encryption is
                // then applied to this copy, not to D_SqlRow.
                DataRow Newrow1 = D_SqlRow.Table.NewRow();
                for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++) Newrow1[i] = D_SqlRow[i];
                FDataEncrypt.Encrypt(Newrow1, FDataEncrypt.IsNewSqlite_PWType, "");
                // Updates the SQLite settings row, using a WHERE text made from a stored prefix
                // followed by Bill_XMLID.
                FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, Newrow1, ResourceStrings.ReadStoredString(1268), ResourceStrings.ReadStoredString(13506) + Bill_XMLID);
            }
            catch { }
        }
        /// <summary>
        /// 打印按钮
        /// </summary>
        private void PrintBill(object sender, EventArgs e)
        {
            try
            {
                // A bill with no M_Main_ID has no saved rows to print.
                if (M_Main_ID == "")
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15040), "", "", true);
                    return;
                }
                if (!User_Privilege.IsPrint)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15058), "", "", true);
                    return;
                }
                DataTable Print_DataTable = new DataTable();
                DataTable Print_DataTable2 = new DataTable();
                // In offline mode the master and detail table names come from one column of
                // M_SqlRow and D_SqlRow and are queried through SQLite. Online, another column
                // names SQL Server tables. In both cases the master is filtered by M_ID_ColumnName
                // and the detail by D_M_ID_ColumnName, using the same formatted M_Main_ID.
                if (CommonVariable.System_IsPDA)
                {
                    string ExecCmd_S = "SELECT * FROM " + M_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string ExecCmd_S2 = "SELECT * FROM " + D_SqlRow[ResourceStrings.ReadStoredString(9046)].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    Print_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.XHJH, ExecCmd_S, false, "", 60, false, true);
                    Print_DataTable2 = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.XHJH, ExecCmd_S2, false, "", 60, false, true); 
                }
                else
                {
                    string ExecCmd_S = "SELECT * FROM " + M_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string ExecCmd_S2 = "SELECT * FROM " + D_SqlRow[ResourceStrings.ReadStoredString(9202)].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    Print_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, ExecCmd_S, true, "", 60, false);
                    Print_DataTable2 = FunctionSet.SqlServer_ExecuteFill(this, null, ExecCmd_S2, true, "", 60, false);
                }
                // Sends the master table, the detail table and the goods-id column name to
                // Bluetooth printing together with the bill name and config id.
                FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, Print_DataTable, Print_DataTable2, D_GoodsID_ColumnName, "");
            }
            catch (Exception ex)
            {
                // The error text is BillName followed by a stored suffix.
                FunctionSet.MessgeError(this, ex, "", "", BillName + ResourceStrings.ReadStoredString(2862), true);
            }
        }

        /// <summary>
        /// Builds a PrintSelectionState for this bill, checks the mode, id and privilege, then
        /// picks the confirm dialog or the multi-select printer list depending on a stored bill
        /// setting.
        /// </summary>
        private void PrintWithPrinterSelect(object sender, EventArgs e)
        {
            try
            {
                PrintSelectionState Selection = new PrintSelectionState();
                Selection.Activity = this;
                // Printing with printer selection is refused in offline mode before any other
                // check.
                if (CommonVariable.System_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, "无线版中不能传输打印,请切换到有线版操作!", "", "", true);
                    return;
                }
                // Also refused while IsCheck_IsPDA is true, even if an id exists.
                if (M_Main_ID == "" || IsCheck_IsPDA == true)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15102), "", "", true);
                    return;
                }
                if (!User_Privilege.IsPrint)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15058), "", "", true);
                    return;
                }
                // The id is formatted the same way as in the print queries.
                Selection.SeedID = FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                Selection.PC_Number_List = "";
                Selection.ListSelect = FunctionSet.Get_Printer_Select();

                bool Show_Dialog = false;
                try
                {
                    // Reads a bill config row. A missing row, a missing column or any exception
                    // leaves Show_Dialog false, which falls back to the printer list.
                    DataRow MainRow = FunctionSet.Open_Bill(ResourceStrings.ReadStoredString(15128));
                    if (MainRow != null && MainRow[ResourceStrings.ReadStoredString(3618)].ToString() == "全双工") Show_Dialog = true;
                }
                catch { }

                // When the setting equals "全双工", a two-button dialog is shown whose second button
                // calls Selection.PrintSelectedSn directly.
                if (Show_Dialog)
                {
                    User_Dialog dia = new User_Dialog(this, Resource.Style.MyDialog);
                    dia.SetTitle(ResourceStrings.ReadStoredString(384));
                    dia.SetMessage(ResourceStrings.ReadStoredString(15162));
                    dia.SetButton1(ResourceStrings.ReadStoredString(1766), ClickHandlers.Instance.NoOpHandler02);
                    dia.SetButton2(ResourceStrings.ReadStoredString(1760), Selection.PrintSelectedSn);
                    dia.Show();
                }
                else
                {
                    // Otherwise a multi-select list of CommonVariable.PrintNumberList is shown,
                    // seeded with Selection.ListSelect. Checked entries go to
                    // ListState.PrintCheckedSn.
                    ShowListPrintState ListState = new ShowListPrintState();
                    ListState.Selection = Selection;
                    ListState.ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                    ListState.ShowList_P.SetTitle(ResourceStrings.ReadStoredString(15180));
                    ListState.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, ListState.Selection.ListSelect, ListState.PrintCheckedSn);
                    ListState.ShowList_P.SetButton1(ResourceStrings.ReadStoredString(1466), ClickHandlers.Instance.NoOpHandler03);
                    ListState.ShowList_P.SetButton2(ResourceStrings.ReadStoredString(410), ClickHandlers.Instance.NoOpHandler04);
                    ListState.ShowList_P.Show();
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + ResourceStrings.ReadStoredString(15194), true);
            }
        }
        /// <summary>
        /// 审核单据
        /// </summary>
        private void CheckBill(object sender, EventArgs e)
        {
            try
            {
                // The guards run in order: checking privilege, then online mode, then a saved bill
                // that is not flagged IsCheck_IsPDA. The first failing guard shows its message and
                // returns.
                if (!User_Privilege.IsBill_Check)
                {
                    FunctionSet.MessgeError(this, null, "你没有验单权限!", "", "", true);
                    return;
                }
                if (CommonVariable.System_IsPDA == true)
                {
                    FunctionSet.MessgeError(this, null, "只能在线审核单据,请切换到在线再操作!", "", "", true);
                    return;
                }
                if (M_Main_ID == "" || IsCheck_IsPDA == true)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15102), "", "", true);
                    return;
                }
                string Str = "";
                // Passes the bill name, both table names, the type id and the master id to
                // Bill_Check.
                XH_Bill.User_ChangeClass.Bill_Check(this, BillName, M_TableName, D_TableName, Bill_TypeID, M_Main_ID, false, ref Str);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", BillName + ResourceStrings.ReadStoredString(15264), true);
            }
        }
        /// <summary>
        /// 隐藏键盘
        /// </summary>
        private void ToggleKeyboard(object sender, EventArgs e)
        {
            // ToggleSoftInput with ShowFlags.Forced flips the keyboard's visibility: it shows the
            // keyboard when hidden and hides it when shown.
            try { ((InputMethodManager)GetSystemService(Context.InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None); }
            catch { }
        }

        /// <summary>
        /// Opens the order edit list for this bill, passing BillName and Bill_XMLID in the extras
        /// bundle.
        /// </summary>
        private void OpenOrderEditList(object sender, EventArgs e)
        {
            Intent myIntent = new Intent(this, typeof(OrderEdit_Bill_ListActivity));
            Bundle eventData = new Bundle();
            eventData.PutString(ResourceStrings.ReadStoredString(1164), BillName);
            eventData.PutString(ResourceStrings.ReadStoredString(15292), Bill_XMLID);
            myIntent.PutExtras(eventData);
            // Both order screens use request code 88, so their results come back with the same
            // code.
            StartActivityForResult(myIntent, 88);
        }

        /// <summary>
        /// Same bundle as OpenOrderEditList, but it opens the single order editor.
        /// </summary>
        private void OpenOrderEdit(object sender, EventArgs e)
        {
            Intent myIntent = new Intent(this, typeof(OrderEditActivity));
            Bundle eventData = new Bundle();
            eventData.PutString(ResourceStrings.ReadStoredString(1164), BillName);
            eventData.PutString(ResourceStrings.ReadStoredString(15292), Bill_XMLID);
            myIntent.PutExtras(eventData);
            StartActivityForResult(myIntent, 88);
        }

        /// <summary>
        /// Going offline is immediate and needs no network check. Going online succeeds only if the
        /// server answers a ping and the connection reopens; otherwise the mode falls back to
        /// offline and an error is shown.
        /// </summary>
        private void ToggleOfflineMode(object sender, EventArgs e)
        {
            if (!CommonVariable.System_IsPDA)
            {
                CommonVariable.System_IsPDA = true;
                // Swaps one stored title fragment for the other so the title shows the new mode.
                Title = Title.Replace(ResourceStrings.ReadStoredString(4108), ResourceStrings.ReadStoredString(4116));
                TitleLabel.Text = Title;
                return;
            }
            bool IsConnectFail = false;
            // Set to online before the connection test. Each branch below sets the final value.
            CommonVariable.System_IsPDA = false;
            if (FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
            {
                try
                {
                    // Closing first, with any failure ignored, lets Open start from a closed
                    // connection.
                    try { DataBaseConnection.SqlConn.Close(); }
                    catch { }
                    DataBaseConnection.SqlConn.Open();
                }
                catch { IsConnectFail = true; }
            }
            else
            {
                IsConnectFail = true;
            }
            if (!IsConnectFail)
            {
                CommonVariable.System_IsPDA = false;
                Title = Title.Replace(ResourceStrings.ReadStoredString(4116), ResourceStrings.ReadStoredString(4108));
            }
            else
            {
                // For example, when the ping fails, IsConnectFail is true, so the mode returns to
                // offline and the title keeps its offline text.
                CommonVariable.System_IsPDA = true;
                FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(15308), ResourceStrings.ReadStoredString(15336), "", true);
            }
            // Refreshes the label in both outcomes. On failure the title was not changed.
            TitleLabel.Text = Title;
        }

        private void StopAutoUpdateAndSync(object sender, EventArgs e)
        {
            // A non-zero AutoThread_IsRun means the auto thread is running, so it is asked to stop
            // and Auto_UpdateBill is called with false.
            if (XH_Bill.Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                XH_Bill.Auto_Bill_Class.AutoThread_IsStop = true;
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(this, false);
            }
            // Rechecked after the stop request. If the thread is still running, a dialog is shown
            // on the UI thread and the sync does not start.
            if (XH_Bill.Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                RunOnUiThread(new Action(ShowAutoUpdateBusyDialog));
                return;
            }
            // The progress dialog has its button hidden, and the save work runs on a Task so the
            // UI thread is not blocked.
            progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, ResourceStrings.ReadStoredString(410), ResourceStrings.ReadStoredString(15348));
            progressDialog.IsShowBtn = false;
            progressDialog.Show();
            Task.Factory.StartNew(new Action(RunSyncTask));
        }

        /// <summary>
        /// Offers the choice between stopping the auto bill work and a no-op button, and swallows
        /// any dialog error.
        /// </summary>
        private void ShowAutoUpdateBusyDialog()
        {
            try
            {
                User_Dialog dia = new User_Dialog(this, Resource.Style.MyDialog);
                dia.SetMessage(ResourceStrings.ReadStoredString(15366));
                dia.SetButton1(ResourceStrings.ReadStoredString(15392), ClickHandlers.Instance.StopAutoBill);
                dia.SetButton2(ResourceStrings.ReadStoredString(15404), ClickHandlers.Instance.NoOpHandler08);
                dia.Show();
            }
            catch { }
        }

        /// <summary>
        /// Runs on the Task started by StopAutoUpdateAndSync and passes this activity to
        /// SaveBillWithSerialNumbers.
        /// </summary>
        private void RunSyncTask()
        {
            SaveBillWithSerialNumbers(this);
        }

        /// <summary>
        /// Same pattern as the sync path, but it runs SaveBillChanges and shows a different
        /// progress message.
        /// </summary>
        private void StartUploadWithProgress(object sender, EventArgs e)
        {
            progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, ResourceStrings.ReadStoredString(410), ResourceStrings.ReadStoredString(15416));
            progressDialog.IsShowBtn = false;
            progressDialog.Show();
            Task.Factory.StartNew(new Action(RunUploadTask));
        }

        private void RunUploadTask()
        {
            SaveBillChanges(this);
        }

        /// <summary>
        /// Resets the detail editor before clearing IsChangeGoodsRowIng, so the flag stays set
        /// during the reset.
        /// </summary>
        private void FinishGoodsRowChange(object sender, EventArgs e)
        {
            ResetDetailEditor();
            IsChangeGoodsRowIng = false;
        }

        /// <summary>
        /// Reloads the data through LoadBillData2.
        /// </summary>
        private void RefreshDetailGrid(object sender, EventArgs e)
        {
            LoadBillData2();
        }

        /// <summary>
        /// A non-cancelable dialog, so the user must pick a button: the first runs OnDestroyCleanup
        /// and the second runs ClearTemporaryTables.
        /// </summary>
        private void ShowConfirmDialog(object sender, EventArgs e)
        {
            User_Dialog dia = new User_Dialog(this, Resource.Style.MyDialog);
            dia.SetTitle(ResourceStrings.ReadStoredString(16346));
            dia.SetMessage(ResourceStrings.ReadStoredString(18344));
            dia.SetButton1(ResourceStrings.ReadStoredString(1766), OnDestroyCleanup);
            dia.SetButton2(ResourceStrings.ReadStoredString(1760), ClearTemporaryTables);
            dia.SetCancelable(false);
            dia.Show();
        }
        #endregion

    }
}
