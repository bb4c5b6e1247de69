/*
 * Holds the shared state of the bill-entry activity (table and column names, the current master
 * and detail DataTables, control lists) and the handlers for its menu buttons, tab switching, grid
 * column layout, temporary and promotion rows, and Bluetooth printing. Temporary and promotion
 * detail rows live in two local SQLite tables, D_TableName_CE and the same name with "2" appended,
 * and are told apart by Def_M2: CommonVariable.PDA_RowNum for temporary rows and its negative for
 * promotion rows. The load handlers refill D_DataTable and D_DataTable2 and bind them to GridView1
 * and GridView2. The clear handlers export the rows to XML before deleting them. After a
 * successful load or clear, the User_Change hook, if set, is called with true for temporary rows
 * and false for promotion rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Security;

using System.Data.SqlClient;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Media;


using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        #region//公开变量

        /// <summary>调用改变单价方式的存储过程名称</summary>
        string ChangePrice_ProcName = "NN_sp_Change_Price";
        /// <summary>调用改变折扣的存储过程名称</summary>
        string ChangeDiscount_ProcName = "NN_sp_Change_Discount";
        /// <summary>判断当时折扣是否为空或为0</summary>
        protected bool IsGifi_Discount_Zore = true;
        /// <summary>主表附加字段</summary>
        protected string M_GuidColumns = "";

        /// <summary>子表附加字段</summary>
        protected string D_GuidColumns = "";
        /// <summary>保存客户订单编号List,0为/后的前缀,1为/后的后缀</summary>
        List<string> RefOrder_List = new List<string>();//区分/后
        /// <summary>保存/后前单据号</summary>
        string RefOrder_Prefix = "";
        /// <summary>保存/后后单据号</summary>
        string RefOrder_Suffix = "";
        /// <summary>保存完整BillNumber用于恢复</summary>
        string Full_BillNumber = "";
        /// <summary>保存完整RefOrderBill用于恢复</summary>
        string Full_RefOrderBill = "";
        /// <summary>自动生成的流水号</summary>
        protected string AutoBillNumber = "";
        /// <summary>判断是否为新单标志，如果为True则储存到ERP_PDA_Send（单据上传表），如果为False则须判断单据是否正由ERP_PDA_Send传回。</summary>
        protected bool IsNewBill = true;
        /// <summary>其它程序传来，需要写入子表的条码</summary>
        protected List<string> Add_BarCodeList = new List<string>();

        #region//自动控件设置

        /// <summary>控件的普遍文字大小</summary>
        public Int16 Ctrl_TextSize = 16;
        /// <summary>控件的普遍高度</summary>
        public Int16 Ctrl_Hight = 52;

        /// <summary> 主表控件列表 </summary>
        protected List<CtrlMessage> M_CtrlList = new List<CtrlMessage>();
        /// <summary> 从表控件列表 </summary>
        protected List<CtrlMessage> D_CtrlList = new List<CtrlMessage>();
        #endregion

        #region//公共属性

        ///<summary>
        ///属性保存单据名称
        ///</summary>
        protected string BillName = "";
        ///<summary>
        ///属性保存单据XMLID
        ///</summary>
        protected string Bill_XMLID = "";
        /// <summary>
        /// 属性保存单据附加字段
        /// </summary>
        protected string BillData_Column = "";

        ///<summary>
        ///主表名称
        ///</summary>
        protected string M_TableName = "";
        ///<summary>
        ///表头自定义表名，默认表头表名+“2”;
        ///</summary>
        protected string M_TableName_CE = "";
        ///<summary>
        ///从表名称
        ///</summary>
        protected string D_TableName = "";
        ///<summary>
        ///表体自定义表名，默认表头表名+“2”;
        ///</summary>
        protected string D_TableName_CE = "";

        /// <summary>
        /// 单据类型ID
        /// </summary>
        protected string Bill_TypeID = "";
        /// <summary>
        /// 单据类型种类
        /// </summary>
        protected string Bill_TypeID_Type = "int";
        /// <summary>
        /// 单据类型对应的主表字段名称
        /// </summary>
        protected string Bill_TypeColumnName = "";
        ///<summary>
        ///表头比较ID名称
        ///</summary>
        protected string M_ID_ColumnName = "";
        ///<summary>
        ///表头比较ID字段类型
        ///</summary>
        protected string M_ID_ColumnType = "";
        ///<summary>
        ///表体比较ID名称
        ///</summary>
        protected string D_M_ID_ColumnName = "";

        ///<summary>
        ///表体ID名称
        ///</summary>
        protected string D_ID_ColumnName = "";

        ///<summary>
        ///表体行标识名称
        ///</summary>
        protected string D_Index_ColumnName = "";

        ///<summary>
        ///表体数量字段名称
        ///</summary>
        protected string D_Qty_ColumnName = "";

        ///<summary>
        ///表体单价字段名称
        ///</summary>
        protected string D_Price_ColumnName = "";

        ///<summary>
        ///制单人字段名称，默认为Creater
        ///</summary>
        protected string M_Creater_ColumnName = "";
        ///<summary>
        ///审核人字段名称，默认为Checker
        ///</summary>
        protected string M_Checker_ColumnName = "";
        ///<summary>
        ///单据编号字段名称，一般为BillNo
        ///</summary>
        protected string M_BillNo_ColumnName = "";

        ///<summary>
        ///表体货品ID字段名称
        ///</summary>	
        protected string D_GoodsID_ColumnName = "";
        /// <summary>
        /// 从MC表所有列信息，用自组装语句0 创建新单据 1 修改单据的insert，2 修改单据的Update
        /// </summary>
        protected string M_Insert_ColumnList = "";
        /// <summary>
        /// Column list kept alongside M_Insert_ColumnList for assembling the UPDATE statement of a
        /// modified bill, the case 2 that the summary above describes.
        /// </summary>
        protected string M_Update_ColumnList = "";
        /// <summary>
        /// 从MD表所有列信息，用自组装语句 创建新单据 的insert
        /// </summary>
        protected string D_Insert_ColumnList = "";

        /// <summary>属性现实货品的ColumnName名称列表</summary>
        protected string ShowGoodsList = "";
        /// <summary>
        /// 当前主表中的数据
        /// </summary>
        protected DataTable M_DataTable = new DataTable();
        /// <summary>
        /// 当前子表中的数据
        /// </summary>
        protected DataTable D_DataTable = new DataTable();
        /// <summary>
        /// 当前子表中的原数据(存储原子表数据来刷新对比库存)
        /// </summary>
        protected DataTable D_DataTable_old = new DataTable();
        /// <summary>
        /// 当前子表中的数据
        /// </summary>
        protected DataTable D_DataTable2 = new DataTable();
        /// <summary>
        /// 当前子表中的原数据(存储原子表数据来刷新对比库存)
        /// </summary>
        protected DataTable D_DataTable_old2 = new DataTable();

        /// <summary>
        /// 主表MID
        /// </summary>
        protected string M_Main_ID = "";
        ///<summary>
        ///单位转换率字段名称
        ///</summary>
        protected string URate_ColumnName = "URate";
        ///<summary>
        ///对应的计量单位ID字段名称
        ///</summary>
        protected string URate_UnitID = "UnitID";
        ///<summary>
        ///对应的计量单位名称字段名称
        ///</summary>
        protected string URate_UnitName = "UnitName";

        /// <summary>
        /// 货品面板隐藏或显示状态
        /// </summary>
        public bool GroupState2 = true;

        /// <summary>保存需要订制格式化显示的货品控件的行</summary>
        protected List<string> GoodsShowCSS = new List<string>();

        #endregion
        #region//右侧设置区共公变量

        /// <summary>
        /// 右侧设置区控件高度
        /// </summary>
        public int Right_Menu_Ctrl_Height = 60;
        /// <summary>
        /// 保存右侧设置区控件列表
        /// </summary>
        public List<object> Right_Menu_CtrlList = new List<object>();
        #endregion
        #region//保存订单列表相关
        /// <summary>
        /// 保存订单列表相关数据
        /// </summary>
        DataSet OrderList_DataSet = new DataSet();

        #endregion
        #region//货品右键选项

        /// <summary>
        /// 设置表头“等于上一条保存记录的XX字段”时Label的宽度
        /// </summary>
        public int SetLabel_Width = 130;

        #region//参照选择配置

        /// <summary>
        /// 是否参照选择货品
        /// </summary>
        bool IsGoodsSelect = true;
        /// <summary>
        /// 保存提示文字的颜色
        /// </summary>
        public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);

        /// <summary>
        /// 弹出宽度
        /// </summary>
        string Popup_Width = "";

        #endregion
        /// <summary>
        /// 属性_货品ID（加密信息）
        /// </summary>
        string GoodsID = "";
        /// <summary>
        /// 保存货品参照选择行Select值
        /// </summary>
        protected DataSet Goods_Select_DataSet = new DataSet();
        #endregion

        #region//线程变量
        /// <summary>
        /// 判断是否刷新Loading线程（用于详单输完语音的时候）
        /// </summary>
        public bool IsThreadGO = true;

        #endregion

        #region//统计表头项目合计值
        /// <summary>保存行的属性String[子表名，源列，目标表头列，显示方式,附加参数]</summary>
        public List<string[]> FormulaList = new List<string[]>();
        #endregion


        /// <summary>
        /// 判断是否隐藏订制功能
        /// </summary>
        bool IsXHdzSet = true;
        #endregion
        #region//私有变量
        /// <summary>正在选择那哪个Combox的下标</summary>
        protected int ComBox_CtrlIndex = -1;
        /// <summary>保存转换率的内部值</summary>
        protected Double _FUnitRate = 1.0;
        #endregion
        #region//界面创建与事件
        /// <summary>
        /// 菜单按钮关闭后返回事件
        /// </summary>
        void BillMenu_IsOpened(object sender, EventArgs e)
        {
            // Each step has its own try, so a failure to hide the keyboard still lets the slide
            // state be checked and the menu toggled; both errors are discarded.
            try
            {
                //隐藏输入法
                InputMethodManager imm = (InputMethodManager)GetSystemService(Android.App.Activity.InputMethodService);
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
            }
            catch 
            {
            }
            try
            {
                //按菜单按钮后关闭右侧菜单
                int[] mLocation = new int[2];
                Slide_Container.MainContentView.GetLocationOnScreen(mLocation);
                // GetLocationOnScreen writes x into index 0 and y into index 1. An x of 0 means
                // the main content is not pushed aside, so both opened flags and the offset are
                // reset to match before the toggle below; any other x leaves them as they are.
                if (mLocation[0] == 0)
                {
                    Slide_Container.rightOpened = false;
                    Slide_Container.leftOpened = false;
                    Slide_Container.contentX = 0;
                }
            }
            catch { }
            //开关菜单
            Slide_Container.AnimatedLeftOpened = !Slide_Container.AnimatedLeftOpened;
        }
        /// <summary>
        /// 右侧控制区按钮关闭后返回事件
        /// </summary>
        void RightBillMenu_IsOpened(object sender, EventArgs e)
        {
            // Same sequence as BillMenu_IsOpened, except that the last step toggles the right-hand
            // menu instead of the left one.
            try
            {
                //隐藏输入法
                InputMethodManager imm = (InputMethodManager)GetSystemService(Android.App.Activity.InputMethodService);
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
            }
            catch 
            {
            }
            try
            {
                //按菜单按钮后关闭右侧菜单
                int[] mLocation = new int[2];
                Slide_Container.MainContentView.GetLocationOnScreen(mLocation);
                if (mLocation[0] == 0)
                {
                    Slide_Container.rightOpened = false;
                    Slide_Container.leftOpened = false;
                    Slide_Container.contentX = 0;
                }
            }
            catch { }
            //开关菜单
            Slide_Container.AnimatedRightOpened = !Slide_Container.AnimatedRightOpened;
        }
        /// <summary>
        /// 返回按钮事件
        /// </summary>
        void Back_Click(object sender, EventArgs e)
        {
            // Closes the activity directly; nothing in this handler writes the in-memory master or
            // detail tables first.
            Finish();
        }
        /// <summary>
        /// 改变选项卡事件：交换
        /// </summary>
        void TabChange(object sender, TabHost.TabChangeEventArgs e)
        {
            // When tab 0 is selected neither branch runs, so the shared views stay wherever the
            // last switch put them. Any failure, such as a missing view or fewer than three tabs
            // making GetChildAt return null, is swallowed by the catch.
            try
            {//交换表格_方式二
                // Tab 1 and tab 2 share one grid and one table layout. On each switch they are
                // moved into the selected tab's container. Each is removed from the other parent
                // before it is added, because a view with a parent can't be added again. Adding at
                // index 0 twice leaves tableLayout1 above Main_Panel_D.
                if (tabhost.TabWidget.GetChildAt(1).Selected)
                {
                    TableLayout tableLayout1 = FindViewById<TableLayout>(Resource.Id.tableLayout1);
                    LinearLayout BillCheck_Content_D = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D);
                    LinearLayout BillCheck_Content_D2 = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D2);
                    BillCheck_Content_D2.RemoveView(Main_Panel_D);
                    BillCheck_Content_D2.RemoveView(tableLayout1);
                    BillCheck_Content_D.AddView(Main_Panel_D, 0);
                    BillCheck_Content_D.AddView(tableLayout1, 0);
                }
                else if (tabhost.TabWidget.GetChildAt(2).Selected)
                {
                    TableLayout tableLayout1 = FindViewById<TableLayout>(Resource.Id.tableLayout1);
                    LinearLayout BillCheck_Content_D = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D);
                    LinearLayout BillCheck_Content_D2 = FindViewById<LinearLayout>(Resource.Id.BillCheck_Content_LinearLayout_D2);
                    BillCheck_Content_D.RemoveView(Main_Panel_D);
                    BillCheck_Content_D.RemoveView(tableLayout1);
                    BillCheck_Content_D2.AddView(Main_Panel_D, 0);
                    BillCheck_Content_D2.AddView(tableLayout1, 0);
                }
            }
            catch { }
        }
        /// <summary>
        /// 设置表异
        /// </summary>
        void SetGridViewColumn_Click(object sender, EventArgs e)
        {
            try
            {
                // Def_Set_String holds GridView1's current column layout; an empty string means
                // there is nothing to apply or store, so the handler returns with nothing changed.
                string Column_Set = GridView1.Def_Set_String;
                if (Column_Set == "") { return; }
                // The layout taken from the first grid is applied to the second, so both detail
                // grids show the same columns.
                GridView2.SetDataGroidColumn(Column_Set);
                // The layout is also kept in D_SqlRow's Def_SetString1 column, so the in-memory
                // configuration row matches what is written to the database below.
                D_SqlRow.BeginEdit();
                D_SqlRow["Def_SetString1"] = Column_Set;
                D_SqlRow.EndEdit();
                // A detached row from NewRow is filled column by column and passed to Encrypt, so
                // the encryption is applied to this copy rather than to D_SqlRow.
                DataRow dr_U = D_SqlRow.Table.NewRow();
                for (int h = 0; h < D_SqlRow.Table.Columns.Count; h++)
                {//遍历数据行
                    dr_U[h] = D_SqlRow[h];
                }
                FDataEncrypt.Encrypt(dr_U, FDataEncrypt.IsNewSqlite_PWType, "");
                // The copy updates the ERP_DetailMaster row whose XMLID equals Bill_XMLID; an
                // exception anywhere in this handler is swallowed with no message to the user.
                FunctionSet.Sqlite_UpdateDataRow(this, DataBaseConnection.SqliteConnXML, dr_U, "ERP_DetailMaster", "XMLID=" + Bill_XMLID);
            }
            catch { }
        }
        /// <summary>
        /// 临时保存按钮事件
        /// </summary>
        void Bill_TemporarySave(object sender, EventArgs e)
        {
            try
            {
                ///添加订单
                Enter_NewOrderBill();
                // After Enter_NewOrderBill, only detail rows whose Def_M2 equals
                // CommonVariable.PDA_RowNum are read back; for example, PDA_RowNum 7 gives WHERE
                // Def_M2=7. The table with "2" appended feeds the second grid.
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + " WHERE Def_M2=" + CommonVariable.PDA_RowNum, true);
                D_DataTable2 = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + "2" + " WHERE Def_M2=" + CommonVariable.PDA_RowNum, true);
                // Both grids are rebound to the newly read tables, replacing whatever D_DataTable
                // and D_DataTable2 held before.
                GridView1.Set_SourceDataTable(D_DataTable, false, "");
                GridView2.Set_SourceDataTable(D_DataTable2, false, "");
                //供外调用事件
                if (User_Change != null) { User_Change.Bill_TemporaryFill_Last(this, BillName, true); }
            }
            catch (Exception ex)
            {
                // Any error from the steps above, including inside Enter_NewOrderBill, is reported
                // here and the hook is not called.
                FunctionSet.MessgeError(this, ex, "", "", BillName + ".Bill_TemporarySave", true);
            }
        }
        /// <summary>
        /// 临时恢复按钮事件
        /// </summary>
        void Bill_TemporaryFill(object sender, EventArgs e)
        {
            // Before clearing, the rows whose Def_M2 equals PDA_RowNum in each table are written
            // to XML under a name ending in 上次表体, so the last temporary detail is kept as a file.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + " WHERE Def_M2=" + CommonVariable.PDA_RowNum, true), D_TableName_CE + "上次表体", "");
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + "2" + " WHERE Def_M2=" + CommonVariable.PDA_RowNum, true), D_TableName_CE + "2上次表体", "");
            // The delete removes every row with a positive Def_M2, not only the rows for the
            // current PDA_RowNum exported above. Promotion rows, stored with negative values, are
            // not touched.
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnOrderBill, "DELETE FROM " + D_TableName_CE + " WHERE Def_M2>0", false);
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnOrderBill, "DELETE FROM " + D_TableName_CE + "2" + " WHERE Def_M2>0", false);
            // The hook runs only if both exports and both deletes complete without throwing,
            // because nothing in this handler catches exceptions.
            if (User_Change != null) { User_Change.Bill_TemporaryDel_Last(this, BillName, true); }
        }
        /// <summary>
        /// 促销保存按钮事件
        /// </summary>
        void BillS_TemporarySave(object sender, EventArgs e)
        {
            try
            {
                // Promotion rows are stored with Def_M2 set to the negative of PDA_RowNum; with
                // PDA_RowNum 7 the concatenation yields WHERE Def_M2=-7.
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + " WHERE Def_M2=-" + CommonVariable.PDA_RowNum, true);
                //取出主表ID及来源
                string Main_ID = D_DataTable.Rows[0]["Def_MID"].ToString();
                // The master ID and the source come from the first row only, so all promotion rows
                // are treated as belonging to one bill. With no rows, Rows[0] throws and the catch
                // below reports it. Def_Type 1 selects local SQLite for the master row, and any
                // other value selects SQL Server.
                int Bill_Source = Convert.ToInt32(D_DataTable.Rows[0]["Def_Type"].ToString());
                // Both columns are dropped once they have been read, so the table bound to
                // GridView1 holds only the detail columns.
                D_DataTable.Columns.Remove("Def_MID");
                D_DataTable.Columns.Remove("Def_Type");
                if (Bill_Source == 1)
                {
                    // For source 1 the master row is read from the local M_TableName_CE table. If
                    // no row matches, M_DataTable.Rows[0] at Fill_M_Ctrl throws and the catch
                    // reports it.
                    M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + M_TableName_CE + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Main_ID, M_ID_ColumnType), true);
                }
                else
                {
                    // Otherwise the master row comes from the SQL Server table named in M_SqlRow's
                    // Server_TableName column. The ID is still formatted by SetSqliteValue
                    // according to M_ID_ColumnType.
                    M_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, "SELECT * FROM " + M_SqlRow["Server_TableName"].ToString().Trim() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(Main_ID, M_ID_ColumnType), true);
                    if (M_DataTable == null) { throw new Exception("主表数据不存在"); }
                    if (M_DataTable.Rows.Count == 0) { throw new Exception("主表数据不存在"); }
                    // The outer test accepts either list, but only M_GuidColumns is processed
                    // below; a non-empty D_GuidColumns on its own changes nothing here.
                    if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                    {
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                        {
                            //将Guid字段转为字符串
                            string[] GuidColumns = M_GuidColumns.Split(new string[] { "," }, StringSplitOptions.None);
                            // A column's DataType can be changed only while the table has no rows,
                            // so the schema is altered on the empty clone and the rows are copied
                            // in afterwards.
                            DataTable dt_New = M_DataTable.Clone();
                            bool IsChanged = false;
                            foreach (string ColumnName in GuidColumns)
                            {
                                if (dt_New.Columns.Contains(ColumnName))
                                {
                                    DataColumn dc = dt_New.Columns[ColumnName];
                                    if (dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                    {
                                        IsChanged = true;
                                        dc.DataType = typeof(string);
                                    }
                                }
                            }
                            // With IsChanged set, the rows are added from their ItemArray values,
                            // so each Guid value is converted to its string form on insert. If no
                            // column was changed, the original table is kept.
                            if (IsChanged)
                            {
                                foreach (DataRow dr in M_DataTable.Rows)
                                {
                                    dt_New.Rows.Add(dr.ItemArray);
                                }
                                M_DataTable = dt_New;
                            }
                        }
                    }
                    // Set_Select_M_Table receives the tables and control lists by ref and may
                    // replace them, so the calls after it use whatever it leaves behind. It runs
                    // only on the SQL Server path.
                    User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                }
                // The first master row fills the header controls on both paths; on the local path
                // this is the first point where an empty result throws.
                Fill_M_Ctrl(M_DataTable.Rows[0]);
                GridView1.Set_SourceDataTable(D_DataTable, false, "");
                // The second detail table is read with the same negative key. Its columns are
                // removed inside their own try: if Def_MID is missing, Def_Type stays in place as
                // well, the error is ignored and the grid is still bound.
                D_DataTable2 = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + "2" + " WHERE Def_M2=-" + CommonVariable.PDA_RowNum, true);
                try
                {
                    D_DataTable2.Columns.Remove("Def_MID");
                    D_DataTable2.Columns.Remove("Def_Type");
                }
                catch { }
                GridView2.Set_SourceDataTable(D_DataTable2, false, "");
                IsNewBill = false;
                // M_Main_ID is set for source 0, and for any other source only on a PDA, where
                // IsCheck_IsPDA is also raised. Source 1 on a non-PDA leaves M_Main_ID at its
                // previous value, which Bill_BluetoothPrint tests before printing.
                if (Bill_Source == 0)
                {
                    M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                }
                else if (CommonVariable.System_IsPDA)
                {
                    M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                    IsCheck_IsPDA = true;
                }
                ///供外调用事件
                if (User_Change != null) { User_Change.Bill_TemporaryFill_Last(this, BillName, false); }
            }
            catch (Exception ex)
            {
                // The error is reported under the Bill_TemporarySave label, and the hook is
                // skipped.
                FunctionSet.MessgeError(this, ex, "", "", BillName + ".Bill_TemporarySave", true);
            }
        }
        /// <summary>
        /// 促销恢复按钮事件
        /// </summary>
        void BillS_TemporaryFill(object sender, EventArgs e)
        {
            // This mirrors Bill_TemporaryFill for promotion rows: rows with Def_M2 equal to minus
            // PDA_RowNum are exported under names ending in 上次促销表体. Then every row with a negative
            // Def_M2 is deleted from both tables, and the hook is called with false.
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + " WHERE Def_M2=-" + CommonVariable.PDA_RowNum, true), D_TableName_CE + "上次促销表体", "");
            FunctionSet.SaveXML(FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnOrderBill, "SELECT * FROM " + D_TableName_CE + "2" + " WHERE Def_M2=-" + CommonVariable.PDA_RowNum, true), D_TableName_CE + "2上次促销表体", "");
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnOrderBill, "DELETE FROM " + D_TableName_CE + " WHERE Def_M2<0", false);
            FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnOrderBill, "DELETE FROM " + D_TableName_CE + "2" + " WHERE Def_M2<0", false);
            if (User_Change != null) { User_Change.Bill_TemporaryDel_Last(this, BillName, false); }
        }
        /// <summary>
        /// 蓝牙打印按钮事件
        /// </summary>
        void Bill_BluetoothPrint(object sender, EventArgs e)
        {
            try
            {
                // An empty M_Main_ID means no saved or loaded bill ID is known, so no master or
                // detail rows can be fetched for printing.
                if (M_Main_ID == "")
                {
                    FunctionSet.MessgeError(this, null, "请先保存单据，然后打印", "", "", true);
                    return;
                }
                // The print privilege is checked only after the ID test, so a user without the
                // privilege is first told to save the bill.
                if (!User_Privilege.IsPrint)
                {
                    FunctionSet.MessgeError(this, null, "非常抱歉，你没有该单据打印权限！", "", "", true);
                    return;
                }
                DataTable M_DataTable_P = new DataTable();
                DataTable D_DataTable_P = new DataTable();
                // On a PDA the data comes from the local SQLite tables named by TableName in
                // M_SqlRow and D_SqlRow. Otherwise it comes from the SQL Server tables named by
                // SQL_TableName. Both queries match M_Main_ID, against M_ID_ColumnName for the
                // master table and D_M_ID_ColumnName for the detail table.
                if (CommonVariable.System_IsPDA)
                {
                    string M_sqlstr = "SELECT * FROM " + M_SqlRow["TableName"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string D_sqlstr = "SELECT * FROM " + D_SqlRow["TableName"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    M_DataTable_P = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnXML, M_sqlstr, false);
                    D_DataTable_P = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.SqliteConnXML, D_sqlstr, false);
                }
                else
                {
                    string M_sqlstr = "SELECT * FROM " + M_SqlRow["SQL_TableName"].ToString() + " WHERE " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    string D_sqlstr = "SELECT * FROM " + D_SqlRow["SQL_TableName"].ToString() + " WHERE " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                    M_DataTable_P = FunctionSet.SqlServer_ExecuteFill(this, null, M_sqlstr, true);
                    D_DataTable_P = FunctionSet.SqlServer_ExecuteFill(this, null, D_sqlstr, true);
                }
                //执行蓝牙打印
                FunctionSet.Bluetooth_Bill_Print(this, BillName, Bill_XMLID, M_DataTable_P, D_DataTable_P, D_GoodsID_ColumnName, "");
            }
            catch (Exception ex)
            {
                // Errors from either query or from the print call are reported here, labelled with
                // the bill name.
                FunctionSet.MessgeError(this, ex, "", "", BillName + ".Bill_BluetoothPrint", true);
            }
        }
        #endregion
    }
}
