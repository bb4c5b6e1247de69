/*
 * Provides the shared state and toolbar and menu handlers of an Android activity that checks a
 * bill. The state includes header and detail table and column names, data tables, control lists
 * and flags. Handlers hide the keyboard and slide the side panels, and write an edited price back
 * into a local SQLite row. Printing and checking first require a saved bill (M_Main_ID non-empty)
 * and the right privilege. They then read from local SQLite or SQL Server depending on
 * Global_Variables.CommonVariable.System_IsPDA, which SwitchOnline_Click flips after probing the
 * server. IsThreadGO is a shared stop flag: the stop and cancel handlers clear it, and the stock
 * lookup checks it around its query.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Views.InputMethods;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;


namespace MelriVia
{
    // 双单引用检查
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Looks up size/color stock for the goods id in SelectRow. Results and errors are posted
        /// back through RunOnUiThread, so the method can run on a worker thread.
        /// </summary>
        public void SelectSizeColor_StockNumber()
        {
            // 获取色码库存 @area明细还是表头
            try
            {
                // 子线程
                string IsColumn = (Ctrl_D_Stock != null ? Ctrl_D_Stock.ReturnID : (Ctrl_Bill_Stock != null ? Ctrl_Bill_Stock.ReturnID : ""));
                // Checked before the query so a stop request skips it entirely; the thrown
                // exception lands in the catch below.
                if (!IsThreadGO) throw new Exception(LookupStrings.StringLookup.Get(1038));
                DataTable tab = SizeColor_ChangeClass.Get_GoodsColor_StockNum(null, BillName,
                    IsColumn, SelectRow[D_GoodsID_ColumnName].ToString(), "", "");
                // Checked again after the query so a stop requested while it ran discards the
                // result instead of showing it.
                if (!IsThreadGO) throw new Exception(LookupStrings.StringLookup.Get(1038));
                // 界面显示
                RunOnUiThread(() =>
                {
                });
            }
            catch (Exception ex)
            {
                // The failure is handled on the UI thread because any message must be shown from
                // there.
                RunOnUiThread(() =>
                {
                    // An IndexOutOfRangeException is replaced by the fixed text
                    // Address.Error_IndexOutOfRange; every other exception keeps its own message.
                    string error = ex is IndexOutOfRangeException ? Address.Error_IndexOutOfRange : ex.Message;
                });
            }
        }

        protected string M_GuidColumns = "";      // 订货表
        protected string D_GuidColumns = "";     // 订货表        
        protected SizeColor_Class SizeColor_Privilege = new SizeColor_Class();
        protected string Source_BillName = "";
        private string Set_BillNoAdd_Where = "";  // 单据号过滤条件
        private string sizeValue = "";
        private string columnFilterText = "";
        private string billCheckCode = "";
        private List<string> Set_Note_ColumnName = new List<string>();
        // 添加状态
        public bool IsNewBill = true;         // 是否添加新单据
        /// <summary>
        /// Barcodes collected for adding lines.
        /// </summary>
        protected List<string> Add_BarCodeList = new List<string>();
        // 下面的尺寸控件的基础设置
        public short Ctrl_TextSize = 16;
        public short Ctrl_Hight = 52;  // 默认52
        // 注意两个界面的列表的顺序要一致才可以
        public List<CtrlMessage> M_CtrlList = new List<CtrlMessage>();
        public List<CtrlMessage> D_CtrlList = new List<CtrlMessage>();
        public string BillName = "";
        public string Bill_XMLID = "";
        protected string BillData_Column = "";
        protected string M_TableName = "";
        protected string D_TableName = "";
        protected string M_TableName_CE = "";
        protected string D_TableName_CE = "";
        protected string Bill_TypeID = "";                          // 备份的类型
        /// <summary>
        /// Starts from a lookup-table string rather than empty, unlike Bill_TypeID above.
        /// </summary>
        protected string Bill_TypeID_Type = LookupStrings.StringLookup.Get(7588);             // 备份的类型
        protected string Bill_TypeColumnName = "";
        protected string M_ID_ColumnName = "";                         // 主表主键
        protected string M_ID_ColumnType = "";
        /// <summary>
        /// Detail rows point to their header through this column; PrintList_Click filters the
        /// detail table on it with M_Main_ID.
        /// </summary>
        protected string D_M_ID_ColumnName = "";                       // 明细表的外键
        protected string D_ID_ColumnName = "";
        protected string D_Index_ColumnName = "";                       // 明细表的行号
        protected string D_Qty_ColumnName = "";                       // 明细表的数量
        protected string D_Price_ColumnName = "";                       // 明细表的单价
        protected string M_Creater_ColumnName = "";                       // 制单人
        protected string M_Checker_ColumnName = "";                       // 审核人
        protected string M_BillNo_ColumnName = "";
        protected string D_GoodsID_ColumnName = "";
        protected string M_Insert_ColumnList = "";         // 保存数据的列
        protected string M_Update_ColumnList = "";
        protected string D_Insert_ColumnList = "";
        protected string ShowGoodsList = "";
        /// <summary>
        /// Size/color pressure table.
        /// </summary>
        protected DataTable SizeColor_DataTable_Source = new DataTable();   // 尺压色码
        protected DataTable D_DataTable_Source = new DataTable();           // 单据数据备份
        protected DataTable M_DataTable = new DataTable();                  // 系统单据数据
        protected DataTable D_DataTable = new DataTable();                  // 系统单据数据
        /// <summary>
        /// Key of the bill currently loaded. Empty means no saved bill, and PrintList_Click,
        /// PrintListP_Click and CheckSavePS_Click all refuse to run then.
        /// </summary>
        protected string M_Main_ID = "";
        protected string CheckerColumnName = "";
        /// <summary>
        /// The three unit-rate names are read from the lookup table when the activity object is
        /// built.
        /// </summary>
        protected string URate_ColumnName = LookupStrings.StringLookup.Get(14344);
        protected string URate_UnitID = LookupStrings.StringLookup.Get(14358);
        protected string URate_UnitName = LookupStrings.StringLookup.Get(14374);
        public bool GroupState2 = true;       // 删除按钮的当前状态
        public bool GroupState3 = true;       // 修改按钮的当前状态

        protected List<GridViewType> GoodsListView = new List<GridViewType>();
        protected List<GridViewType> GoodsListView_Source = new List<GridViewType>();
        protected List<string> GoodsShowCSS = new List<string>();

        public int Right_Menu_Ctrl_Height = 60;
        /// <summary>
        /// Holds mixed control types, hence Object.
        /// </summary>
        public List<Object> Right_Menu_CtrlList = new List<Object>();  // 右侧菜单控件列表
        private DataSet spareDataSet = new DataSet();                   // 数据缓冲
        private string goodsIdValue = "";
        public int SetLabel_Width = 130;
        public Color HintTextColor = new Color(155, 155, 155);   // 控件提示颜色值
        private string lastBarCode = "";
        protected DataSet Goods_Select_DataSet = new DataSet();
        /// <summary>
        /// Shared between threads: StopThread_Click and CancelThread_Click set it false, and
        /// SelectSizeColor_StockNumber aborts when it sees false.
        /// </summary>
        protected bool IsThreadGO = true;           // 令线程中断
        private bool isReady = true;
        public List<string[]> FormulaList = new List<string[]>();
        private bool isSaveEnabled = true;
        private int selectedIndex = -1;
        /// <summary>
        /// Starts at 1, the neutral factor, until a unit rate is assigned.
        /// </summary>
        protected double _FUnitRate = 1;

        #region "  事件   "
        // 工具条按钮事件
        private void Item_LeftTable_Click(object sender, EventArgs e)
        {
            // Hides the soft keyboard first; a failure here is ignored so the panel still toggles.
            try
            {
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)
                    GetSystemService(LookupStrings.StringLookup.Get(4752));
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken,
                    Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            catch { }
            try
            {
                // Reads the main content's screen position. An x of 0 means the content sits
                // unshifted, so both open flags and contentX are reset to match before toggling.
                int[] location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(location);
                if (location[0] == 0)
                {// 特殊状态
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }
            // Flips the animated left-panel state: open becomes closed and closed becomes open.
            billContainer.AnimatedLeftOpened = !billContainer.AnimatedLeftOpened;
        }

        /// <summary>
        /// Same keyboard-hide and position reset as Item_LeftTable_Click, but it toggles the right
        /// panel instead of the left.
        /// </summary>
        private void Item_AddBill_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)
                    GetSystemService(LookupStrings.StringLookup.Get(4752));
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken,
                    Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            catch { }
            try
            {
                int[] location = new int[2];
                billContainer.MainContentView.GetLocationOnScreen(location);
                if (location[0] == 0)
                {// 特殊状态
                    billContainer.rightOpened = false;
                    billContainer.leftOpened = false;
                    billContainer.contentX = 0;
                }
            }
            catch { }
            billContainer.AnimatedRightOpened = !billContainer.AnimatedRightOpened;
        }

        // 无图片菜单函数
        private void NoPhotoMenu_Click(object sender, EventArgs e)
        {
            // Closes this activity.
            Finish();
        }
        // 售价复写
        private void SavePrice(object sender, EventArgs e)
        {
            try
            {
                // An empty default value means nothing was chosen, so the row is left unchanged.
                string Value = GridView1.Def_Set_String;
                if (Value == "") return;
                // The value goes into the old grid and into the detail SQL row. BeginEdit/EndEdit
                // wrap the single column change.
                GridView1_Old.SetDataGroidColumn(Value);
                D_SqlRow.BeginEdit();
                D_SqlRow[LookupStrings.StringLookup.Get(15102)] = Value;
                D_SqlRow.EndEdit();
                // Copies every column into a new row of the same table. The row that is encrypted
                // and written is a separate object from D_SqlRow, which is not passed on.
                DataRow NewRow = D_SqlRow.Table.NewRow();
                for (int i = 0; i < D_SqlRow.Table.Columns.Count; i++)
                {
                    NewRow[i] = D_SqlRow[i];
                }
                // The copy is encrypted and then updated in the XML SQLite database, filtered by a
                // lookup key joined with Bill_XMLID. Errors are swallowed, so a failed save shows
                // nothing.
                FDataEncrypt.Encrypt(NewRow, FDataEncrypt.IsNewSqlite_PWType, "");  //加密
                Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this,
                    Global_Variables.DataBaseConnection.SqliteConnXML, NewRow,
                    LookupStrings.StringLookup.Get(6382),
                    LookupStrings.StringLookup.Get(12946) + Bill_XMLID);
            }
            catch { }
        }
        // 打印
        private void PrintList_Click(object sender, EventArgs e)
        {

            try
            {
                // Without a saved bill id there is nothing to print, so the user gets a message
                // and the method stops.
                if (M_Main_ID == "")
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(14522), "", "", true);
                    return;
                }
                // 权限判断
                if (!User_Privilege.IsPrint)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(14540), "", "", true);
                    return;
                }
                // Empty defaults, replaced by the two queries below.
                DataTable tab = new DataTable();
                DataTable tab_Detail = new DataTable();
                // 读取数据库
                if (Global_Variables.CommonVariable.System_IsPDA)
                {
                    // Offline mode builds two SELECTs from lookup fragments, the table name stored
                    // in M_SqlRow or D_SqlRow, and the id formatted by SetSqliteValue for
                    // M_ID_ColumnType. The header query matches M_ID_ColumnName; the detail query
                    // matches D_M_ID_ColumnName with the same id.
                    string selectSql = LookupStrings.StringLookup.Get(9104) + M_SqlRow[LookupStrings.StringLookup.Get(9018)] + LookupStrings.StringLookup.Get(9138) + M_ID_ColumnName +
                       LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string selectSql_D = LookupStrings.StringLookup.Get(9104) + D_SqlRow[LookupStrings.StringLookup.Get(9018)] + LookupStrings.StringLookup.Get(9138) + D_M_ID_ColumnName +
                        LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    tab = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.IsAuto, selectSql, false, "", 60, false, true);
                    tab_Detail = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.IsAuto, selectSql_D, false, "", 60, false, true);
                }
                else
                {
                    // Online mode uses the same query shape but takes the table name from a
                    // different column of the SQL rows and runs it on SQL Server.
                    string selectSql = LookupStrings.StringLookup.Get(9104) + M_SqlRow[LookupStrings.StringLookup.Get(9174)] + LookupStrings.StringLookup.Get(9138) + M_ID_ColumnName +
                        LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string selectSql_D = LookupStrings.StringLookup.Get(9104) + D_SqlRow[LookupStrings.StringLookup.Get(9174)] + LookupStrings.StringLookup.Get(9138) + D_M_ID_ColumnName +
                        LookupStrings.StringLookup.Get(802) + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    tab = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, selectSql, true, "", 60, false);
                    tab_Detail = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, selectSql_D, true, "", 60, false);
                }
                // Header and detail tables go to the Bluetooth printer together with the goods id
                // column name.
                Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, tab, tab_Detail, D_GoodsID_ColumnName, "");

            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + LookupStrings.StringLookup.Get(2578), true);
            }
        }

        // 打印
        private void PrintListP_Click(object sender, EventArgs e)
        {
            try
            {
                // This print path is refused in offline (PDA) mode.
                if (Global_Variables.CommonVariable.System_IsPDA)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null,
                              LookupStrings.StringLookup.Get(14558), "", "", true);
                    return;
                }
                // Also refused without a saved bill or when IsCheck_IsPDA is set.
                if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null,
                               LookupStrings.StringLookup.Get(14584), "", "", true);
                    return;
                }
                // 权限判断
                if (!User_Privilege.IsPrint)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(14540), "", "", true);
                    return;
                }
                // The bill id is formatted once here and captured by the dialog callbacks below.
                string SeedID = Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                string PC_Number_List = "";
                // Current printer selection flags, which preselect the items of the multiselect
                // list.
                bool[] ListSelect = Global_Variables.FunctionSet.Get_Printer_Select();
                bool IsPrint_OutPrice = false;
                try
                {
                    // Reads a setting row. If its value column equals one lookup value, a plain
                    // confirm dialog is shown instead of the printer list. Any error leaves
                    // IsPrint_OutPrice false, so the list dialog is shown.
                    DataRow sqlrow = Global_Variables.FunctionSet.Open_Bill(LookupStrings.StringLookup.Get(14610));
                    if (sqlrow != null && sqlrow[LookupStrings.StringLookup.Get(3256)].ToString() == LookupStrings.StringLookup.Get(14638))
                    {
                        IsPrint_OutPrice = true;
                    }
                }
                catch { }
                // 弹出提示框                
                if (IsPrint_OutPrice)
                {
                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(LookupStrings.StringLookup.Get(984));
                    ShowList.SetMessage(LookupStrings.StringLookup.Get(14644));
                    ShowList.SetButton1(LookupStrings.StringLookup.Get(1578),
                        (object sender1, EventArgs e1) =>
                        {
                        });

                    ShowList.SetButton2(LookupStrings.StringLookup.Get(1572), (sender1, e1) =>
                    {
                        // The request string is the selection text, a separator, then one of two
                        // lookup values chosen by the user's SqlSearch_IsPrice_out privilege.
                        PC_Number_List = ListSelect.ToString() + LookupStrings.StringLookup.Get(14654) +
                                (User_Privilege.SqlSearch_IsPrice_out ? LookupStrings.StringLookup.Get(14646) : LookupStrings.StringLookup.Get(2432));
                        // The printer setting is cleared before the call, so if Bluetooth_P_ShowQR
                        // throws the field stays empty instead of holding the previous value.
                        Global_Variables.FunctionSet.Printer_IP_Port_S = "";
                        Global_Variables.FunctionSet.Printer_IP_Port_S = Global_Variables.FunctionSet.Bluetooth_P_ShowQR(this, BillName, Bill_XMLID, SeedID, PC_Number_List);
                    });
                    ShowList.Show();
                }
                else
                {
                    User_Dialog ShowList_P = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList_P.SetTitle(LookupStrings.StringLookup.Get(14662));
                    // Each list click immediately builds the request from the click's Which value
                    // and sends it, so several clicks send several requests.
                    ShowList_P.SetListView_Multiselect(Global_Variables.CommonVariable.PrintNumberList, ListSelect,
                        (object sender1, EventArgs e1) =>
                        {
                            PC_Number_List = ((DialogClickEventArgs)e1).Which.ToString() + LookupStrings.StringLookup.Get(1870) +
                                    (User_Privilege.SqlSearch_IsPrice_out ? LookupStrings.StringLookup.Get(14646) : LookupStrings.StringLookup.Get(2432));
                            Global_Variables.FunctionSet.Printer_IP_Port_S = "";
                            Global_Variables.FunctionSet.Printer_IP_Port_S = Global_Variables.FunctionSet.Bluetooth_P_ShowQR(this, BillName, Bill_XMLID, SeedID, PC_Number_List);
                        });
                    ShowList_P.SetButton1(LookupStrings.StringLookup.Get(2678), (os, e1) =>
                    {
                    });
                    ShowList_P.SetButton2(LookupStrings.StringLookup.Get(1010), (os, e1) =>
                    {

                    });
                    ShowList_P.Show();
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + LookupStrings.StringLookup.Get(14676), true);
            }
        }

        private void CheckSavePS_Click(object sender, EventArgs e)
        {
            try
            {
                // Three gates in order: the check privilege, then online mode, then a saved bill
                // not flagged IsCheck_IsPDA. The first failing gate shows its message and returns.
                if (!User_Privilege.IsBill_Check)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(14706), "", "", true);
                    return;
                }
                if (Global_Variables.CommonVariable.System_IsPDA)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null,
                              LookupStrings.StringLookup.Get(14724), "", "", true);
                    return;
                }
                if (M_Main_ID == "" || IsCheck_IsPDA)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null,
                               LookupStrings.StringLookup.Get(14584), "", "", true);
                    return;
                }
                string SetPS = "";
                // Passes both table names, the type id and the current bill id; SetPS is handed
                // over by ref as Bill_Check's signature requires.
                User_ChangeClass.Bill_Check(this, BillName, M_TableName,
                    D_TableName, Bill_TypeID, M_Main_ID, false, ref SetPS);
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", BillName + LookupStrings.StringLookup.Get(14746), true);
            }
        }

        private void ChangeIME_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)
                    GetSystemService(LookupStrings.StringLookup.Get(4752));
                // ToggleSoftInput shows the keyboard if hidden and hides it if shown; Forced keeps
                // it up until hidden explicitly.
                imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced,
                    Android.Views.InputMethods.HideSoftInputFlags.None);

            }
            catch { }
        }

        // 订货本地列表
        private void OrderList_Click(object sender, EventArgs e)
        {
            // Opens the local order list with the bill name and XML id as extras.
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(OrderEdit_Bill_ListActivity));
            Android.OS.Bundle extras = new Android.OS.Bundle();
            extras.PutString(LookupStrings.StringLookup.Get(584), BillName);
            extras.PutString(LookupStrings.StringLookup.Get(14774), Bill_XMLID);
            intent.PutExtras(extras);
            // OrderEdit_Click uses the same request code 88, so a result handler keyed on the code
            // treats both activities alike.
            StartActivityForResult(intent, 88);
        }

        // 订货本地添加
        private void OrderEdit_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(OrderEditActivity));
            Android.OS.Bundle extras = new Android.OS.Bundle();
            extras.PutString(LookupStrings.StringLookup.Get(584), BillName);
            extras.PutString(LookupStrings.StringLookup.Get(14774), Bill_XMLID);
            intent.PutExtras(extras);
            StartActivityForResult(intent, 88);
        }

        private void SwitchOnline_Click(object sender, EventArgs e)
        {
            // Going from online to offline needs no check: set PDA mode, swap the title marker and
            // update the status text.
            if (!Global_Variables.CommonVariable.System_IsPDA)
            {
                Global_Variables.CommonVariable.System_IsPDA = true;
                this.Title = this.Title.Replace(LookupStrings.StringLookup.Get(3746), LookupStrings.StringLookup.Get(3754));
                this.statusTextView.Text = this.Title;
                return;
            }
            bool IsError = false;
            // Going online clears PDA mode provisionally, then pings the server's IP and port
            // before touching the connection.
            Global_Variables.CommonVariable.System_IsPDA = false;
            if (Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, false))
            {
                try
                {
                    // The old connection is closed first, ignoring errors such as an
                    // already-closed connection, so Open starts from a closed state.
                    try
                    {
                        Global_Variables.DataBaseConnection.SqlConn.Close();
                    }
                    catch
                    {
                    }
                    Global_Variables.DataBaseConnection.SqlConn.Open();
                }
                catch
                {
                    // A failed reopen, like a failed ping, counts as an error and keeps the app
                    // offline.
                    IsError = true;
                }
            }
            else
            {
                IsError = true;
            }
            if (!IsError)
            {
                // On success, the title marker is swapped in the opposite direction of the offline
                // branch.
                Global_Variables.CommonVariable.System_IsPDA = false;
                this.Title = this.Title.Replace(LookupStrings.StringLookup.Get(3754), LookupStrings.StringLookup.Get(3746));
            }
            else
            {
                // On failure, PDA mode is restored so later reads use local SQLite, and the user
                // is told why.
                Global_Variables.CommonVariable.System_IsPDA = true;
                Global_Variables.FunctionSet.MessgeError(this, null, LookupStrings.StringLookup.Get(14790), LookupStrings.StringLookup.Get(14818), "", true);
            }
            // Runs for both outcomes so the status bar always matches the title.
            this.statusTextView.Text = this.Title;
        }

        private void StopThread_Click(object sender, EventArgs e)
        {
            try
            {
                // Only clears the shared flag; a running worker sees it at its next check.
                this.IsThreadGO = false;
            }
            catch
            {
            }
        }

        private void CancelThread_Click(object sender, EventArgs e)
        {
            try
            {
                // Same effect as StopThread_Click, bound to a different control.
                this.IsThreadGO = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dismisses the progress dialog if one exists; errors, for example from a dialog already
        /// gone, are ignored.
        /// </summary>
        private void ThreadEnd_Progress()
        {
            try
            {
                if (this.progressDialog != null)
                {
                    this.progressDialog.Dismiss();
                }
            }
            catch
            {
            }
        }

        private void ResetGoodsShowNumber_Click(object sender, EventArgs e)
        {
            // Resets the goods-show-number change flag.
            this.isChangeGoodsShowNumber = false;
        }

        private void AutoUpdate_Click(object sender, EventArgs e)
        {
            // A non-zero AutoThread_IsRun means the automatic update is running, so it is asked to
            // stop and Auto_UpdateBill is called with false.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                Auto_Bill_Class.AutoThread_IsStop = true;
                Auto_Bill_Class.Auto_UpdateBill(this, false);
            }
            // If the automatic update still reports running, a notice is shown and no save starts,
            // so two saves never overlap from here.
            if (Auto_Bill_Class.AutoThread_IsRun != 0)
            {
                RunOnUiThread(delegate
                {
                    try
                    {
                        User_Dialog Dialog_Time = new User_Dialog(this, Resource.Style.MyDialog);
                        Dialog_Time.SetMessage(LookupStrings.StringLookup.Get(14848));
                        Dialog_Time.SetButton1(LookupStrings.StringLookup.Get(14874), delegate (object sender1, EventArgs e1)
                        {
                        });
                        Dialog_Time.SetButton1(LookupStrings.StringLookup.Get(14886), delegate (object sender1, EventArgs e1)
                        {
                        });
                        Dialog_Time.Show();
                    }
                    catch
                    {
                    }
                });
                return;
            }
            // Shows a progress dialog without a button, so the user cannot dismiss it, then saves
            // the bill on a task-pool thread to keep the UI responsive.
            this.progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, LookupStrings.StringLookup.Get(1010), LookupStrings.StringLookup.Get(14830));
            this.progressDialog.IsShowBtn = false;
            this.progressDialog.Show();
            Task.Factory.StartNew(delegate
            {
                SaveBillToDatabase(this);
            });
        }
        #endregion
    }
}
