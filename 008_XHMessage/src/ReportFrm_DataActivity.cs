/*
 * Shows a configurable report screen. OnCreate reads one row of the shared Report table, by
 * ReportID or by ReportCaption, and builds a grid and a set of filter rows from its comma- and
 * slash-separated Filter text. It then restores the user's saved filter choice and column layout.
 * Fill_Ctrl_M rebuilds the filter rows into Find_CtrlList, which the query, selection and focus
 * handlers all look up later. Query_Click starts Run_Query on a worker thread. Run_Query turns the
 * date range and filter texts into SQL, lets an optional IReport_Activity implementation rewrite
 * the SQL or supply the result, and passes the table and summary values back through
 * RunOnUiThread. Tapping a grid row opens Report_Detail_Activity with SQL narrowed to that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content.PM;
using Mono.Data.Sqlite;
using XH_Bill;
using FentaRix;

namespace XH_Message
{
    /// <summary>
    /// Has no launcher flag, so it is reached only through intents. OnCreate reads ReportName,
    /// MenuChar or Bill from the intent, and optionally ReportID.
    /// </summary>
    [Activity(Label = "报表查询")]
    public class ReportFrm_DataActivity : Activity
    {
        /// <summary>
        /// OnCreate sets this to the activity itself when the runtime type implements
        /// IReport_Activity; otherwise it stays null. Every hook call below checks it for null
        /// first, so the plain configuration-driven behaviour needs no implementation.
        /// </summary>
        private IReport_Activity Report_Interface;
        /// <summary>
        /// Holds the filter rows that Fill_Ctrl_M inflates. FilterLayout_Toggle removes it from
        /// Main_Layout and later inserts it back at index 1.
        /// </summary>
        private LinearLayout Filter_Layout;
        /// <summary>
        /// Created in OnCreate when IsSelectRow is false. Run_Query, Changed_Column and
        /// ListView_ItemClick all read or fill this grid.
        /// </summary>
        protected FentaRix.DataGrid_HorizontalScrollView GridView1;
        /// <summary>
        /// Created in OnCreate instead of GridView1 when IsSelectRow is true; it gets the same
        /// column layout and the same row click handlers.
        /// </summary>
        protected FentaRix.DataGridView_MultiLine GridViewMultiLine;
        /// <summary>
        /// Report_Filter split on commas; each entry is slash-separated as
        /// caption/column/type/query type/input mode/data source/default. For example, the entry
        /// "Name/CustName/String" gives the caption "Name", the column CustName and the type
        /// String. Later parts are optional.
        /// </summary>
        protected string[] Filers;
        /// <summary>
        /// Captions offered in the column-choice dialog, in Filers order. When a Date entry was
        /// found at index2 it is left out, so this array can be one shorter than Filers.
        /// </summary>
        private string[] Filer_Captions;
        /// <summary>
        /// Check state for each caption, kept parallel to Filer_Captions. FindCtrlLable_Click
        /// replaces it with the dialog's array, and Set_Last_SelectFiler recomputes it from the
        /// saved choice.
        /// </summary>
        protected bool[] CheckedItems;
        /// <summary>
        /// Page size for Run_Query. When COUNT(*) exceeds this value, only this many rows are
        /// fetched, and the grid is given the SQL and the total count so it can page through the
        /// rest.
        /// </summary>
        protected int Select_RowCount = 50;
        /// <summary>
        /// Table that Run_Query drops and refills with SELECT IDENTITY ... INTO when the
        /// description table has no identity column. It is then passed to the grid for paging.
        /// </summary>
        protected string Temporary_TableName = "电子表格.AutoID";
        /// <summary>
        /// Name of the IDENTITY column that Run_Query adds to the temporary table. It is
        /// overwritten with the real identity column name when syscolumns reports one for
        /// Select_TableName.
        /// </summary>
        protected string Temporary_AutoID = "AutoID";
        /// <summary>
        /// Filled from the DescriptionFields column. A non-empty value switches Run_Query to
        /// count-then-page mode, and the name is also passed to OBJECT_ID to find an identity
        /// column.
        /// </summary>
        protected string Select_TableName = "";
        protected string ReportName = "单据报表";
        /// <summary>
        /// When non-empty, OnCreate looks the Report row up by ReportID instead of by
        /// ReportCaption; a null extra is turned into "".
        /// </summary>
        protected string ReportID = "";
        protected string Report_Type = "待定";
        /// <summary>
        /// Server-side report SQL. If it contains "create table" or "Create #temp" (compared in
        /// upper case) and the device is not a PDA, the whole screen works in temp-table mode. In
        /// that mode every filter is shown, labels open no dialog, and values go in as
        /// SqlDataAdapter parameters instead of WHERE text.
        /// </summary>
        protected string Report_Select_SqlStr = "";
        /// <summary>
        /// SQL that Run_Query uses instead of Report_Select_SqlStr when System_IsPDA is set.
        /// </summary>
        protected string Report_Select_SqlStr_CE = "";
        /// <summary>
        /// After OnCreate this holds the filter list with its leading entry split off into
        /// TimeFilter, whenever the text has a comma after its first character.
        /// </summary>
        protected string Report_Filter = "";      
        /// <summary>
        /// Default column layout from the Report row. It is used when no layout has been saved for
        /// this report.
        /// </summary>
        protected string Report_ShowColumn = "";
        /// <summary>
        /// Column layout actually shown. It is read from the login settings under
        /// "_ReportShowColumn" plus ReportName, falls back to Report_ShowColumn, is rewritten by
        /// Changed_Column, and can be replaced by the Select_After hook.
        /// </summary>
        protected string Local_Report_ShowColumn = "";
        /// <summary>
        /// Either the literal "记录数", which shows RowCount, or "caption/column". In the second form
        /// Run_Query runs SUM(column) over the filtered query and shows it under the caption.
        /// </summary>
        protected string Report_SumColumn1 = "";
        /// <summary>
        /// Same format as Report_SumColumn1; it is shown in the second summary slot when the first
        /// slot is in use.
        /// </summary>
        protected string Report_SumColumn2 = "";
        protected string Detail_Select_SqlStr = "";
        protected string Detail_ShowColumn = "";
        /// <summary>
        /// Passed unchanged to Set_Report_Next_SelectSql when a grid row is tapped.
        /// </summary>
        private string UseIniFile = "";
        /// <summary>
        /// Column whose value in the tapped row narrows Next_SqlStr. When it is empty, the detail
        /// screen gets Next_SqlStr unfiltered.
        /// </summary>
        private string Select_ColumnName = "";
        /// <summary>
        /// Sent to the detail activity under the key Report_Filter.
        /// </summary>
        private string Next_ActivityFilter = "";
        /// <summary>
        /// SQL for the detail screen; on a PDA it comes from Next_Sql_CE, even when that column is
        /// empty. When it is empty, tapping a row does nothing.
        /// </summary>
        private string Next_SqlStr = "";
        /// <summary>
        /// Must also be non-empty for row navigation. It is sent under the key Report_ShowColumn.
        /// </summary>
        private string Detail_ActivityName = "";
        /// <summary>
        /// Taken from DetailSQLString, or from DetailSQLString_CE on a PDA, and sent to the detail
        /// activity as Detail_Select_SqlStr.
        /// </summary>
        private string Next_Detail_SqlStr = "";
        private string Next_Detail_ShowColumn = "";
        protected bool IsHasBarCodeCtrl = false;
        /// <summary>
        /// Result of the last query. Run_Query replaces it on the worker thread and then hands it
        /// to the grid inside RunOnUiThread.
        /// </summary>
        protected DataTable SelectDataTable;
        protected FentaRix.Struct_Class.CtrlMessage Ctrl_BarCode;
        /// <summary>
        /// One CtrlMessage per filter row, in display order; the last entry is always the
        /// query-button row. OnActivityResult indexes into it by position, and the other handlers
        /// find entries by comparing CtrlName with an EditText.
        /// </summary>
        protected List<FentaRix.Struct_Class.CtrlMessage> Find_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
        /// <summary>
        /// DateCtrl_ShowDialog treats the first two entries as a start/end pair and warns when the
        /// end is earlier than the start.
        /// </summary>
        protected List<FentaRix.Struct_Class.CtrlMessage> TimeCtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
        /// <summary>
        /// Added to System_TextSize to give the label and edit text size of every filter row.
        /// </summary>
        public short Ctrl_TextSize = 16;
        /// <summary>
        /// Used in Fill_Ctrl_M as Ctrl_Hight plus twice System_TextSize, converted by
        /// GetAndroid_Height, to size each filter edit.
        /// </summary>
        public short Ctrl_Hight = 60;

        // Ctrl_Hight 使用时需加系统字体大小

        private ImageButton Select_ImageBtn;
        /// <summary>
        /// Parent layout that receives the grid, and from which the filter and date layouts are
        /// removed or re-added at index 1.
        /// </summary>
        private LinearLayout Main_Layout;
        /// <summary>
        /// Summary caption and value, filled at the end of Run_Query from Report_SumColumn1, or
        /// with the record count.
        /// </summary>
        protected TextView SumTitleOne;
        protected TextView SumValueOne;

        /// <summary>
        /// Second summary slot; it is used only when Report_SumColumn1 is also set.
        /// </summary>
        protected TextView SumTitleTwo;
        protected TextView SumValueTwo;

        /// <summary>
        /// Start of the date range. OnCreate sets it to today's date, and its text must stay in a
        /// form that Convert.ToDateTime can parse, because Run_Query reads it back.
        /// </summary>
        protected EditText Edit_Date1;
        /// <summary>
        /// End of the date range. Run_Query adds one day and uses a strict less-than comparison, so
        /// rows at any time on the end day are included.
        /// </summary>
        protected EditText Edit_Date2;
        /// <summary>
        /// Hidden in OnCreate when no date column was found; FilterLayout_Toggle removes and
        /// re-adds it only when a date column exists.
        /// </summary>
        protected LinearLayout LayOut_DateTime;

        /// <summary>
        /// Label whose text is one of four search-mode captions; tapping it cycles Select_Type
        /// through SelectType_Click.
        /// </summary>
        protected TextView TView_SelectType;
        /// <summary>
        /// Decides how Run_Query turns each filter text into a predicate: equality, or LIKE with
        /// the wildcard on both sides, on the left, or on the right.
        /// </summary>
        protected FentaRix.SelectType Select_Type;
        /// <summary>
        /// First entry of the configured filter text, split off in OnCreate. Its column becomes
        /// DateTime_ColumnName only when no remaining entry has the type Date.
        /// </summary>
        protected string TimeFilter = "";
        /// <summary>
        /// Column that the date range applies to. When it is empty, the date layout is hidden and
        /// Run_Query adds no range predicate.
        /// </summary>
        protected string DateTime_ColumnName = "";
        /// <summary>
        /// Read once in OnCreate after SetContentView, so a subclass must set it before then, for
        /// example in its constructor. True selects the multi-line grid instead of GridView1.
        /// </summary>
        public bool IsSelectRow = false;
        /// <summary>
        /// Lets DateTime_FocusChange ignore the first focus gain after the screen opens, so the
        /// date picker does not pop up on its own; after that, every focus gain opens it.
        /// </summary>
        protected bool State = true;
        /// <summary>
        /// True while the filter area is shown; FilterLayout_Toggle flips it after each change.
        /// </summary>
        public bool GroupState1 = true;

        /// <summary>
        /// Created on the first ShowPopupMenu call and reused afterwards.
        /// </summary>
        public PopupMenu popupMenu;
        private FentaRix.User_ProgressBarDialog Query_ProgressDialog;
        private System.Threading.Thread Query_Thread;

        /// <summary>
        /// Rebuilt on every Run_Query. It maps each filter column to its raw text, "Where_" plus
        /// the column to its SQL predicate, and "Begin_"/"End_" plus the date column to the range.
        /// It is passed by ref to Set_Report_SelectSql and later to Set_Report_Next_SelectSql.
        /// </summary>
        protected Dictionary<string, string> MFilters = new Dictionary<string, string>();

        /// <summary>
        /// Focus handler for the two range edits. It does nothing on focus loss. On the first focus
        /// gain it only clears State; on every later gain it opens the same picker as a click, so
        /// moving focus onto a date edit also offers the dialog.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null) { return; }
            if (e.HasFocus)//获得焦点
            {
                //弹出对话框
                if (!State)
                {
                    DateTime_OnClick(sender, e);
                }
                State = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //日期对话框
        public void DateTime_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The sender must be an EditText, because the lambdas below capture it to write
                // the chosen date.
                EditText EDate = (EditText)sender;

                //隐藏输入键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // The edits are set to accept no keyboard input, so the soft keyboard is closed
                // before the dialog appears.
                imm.HideSoftInputFromWindow(EDate.WindowToken, 0);
                imm.Dispose();
                DatePicker NewDataPicker = new DatePicker(this);
                // The calendar view is switched off so only the date fields are shown.
                NewDataPicker.CalendarViewShown = false; NewDataPicker.DateTime = Convert.ToDateTime(EDate.Text);

                User_Dialog ud = new User_Dialog(this, Resource.Style.MyDialog);
                ud.SetTitle(("选择日期"));
                ud.SetMessageView(NewDataPicker);
                ud.SetButton1("取消", (sender1, e1) =>
                {

                });
                ud.SetButton2("今　天", (sender1, e1) =>
                {
                    EDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                });
                ud.SetButton3("确定", (sender1, e1) =>
                {
                    EDate.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                });

                ud.Show();
            }
            catch { }
        }

        /// <summary>
        /// Tap handler for filter edits whose control row has ControlType Combox. It resolves that
        /// control row, runs its SourceSQL, and shows a single-choice list. The picked text goes
        /// into the edit, and the ID, text and data row go into the matching Find_CtrlList entry;
        /// Selected_Combox_After is then offered the change.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //下拉列表
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            string ctrlName = "";
            try
            {
                // Tag holds the whole filter entry set by Fill_Ctrl_M. For example,
                // "Shop/ShopID/String/Q1/特定/Shops" gives ctrlName "Shop", QueryType "Q1",
                // InputMode "特定" and DataSource "Shops". A tag with fewer than six parts throws,
                // and the outer catch reports it.
                string[] list3 = ((EditText)sender).Tag.ToString().Split(new char[] { '/' });
                ctrlName = list3[0].ToString();
                string QueryType = list3[3];
                string InputMode = list3[4];
                string DataSource = list3[5];
                string SourceSQL1 = "";

                DataRow[] ctrl_list = null;
                // "自动" skips the configuration lookup. Any other query type is looked up by
                // QueryCaption in the Query table; if no row matches, the [0] index throws and the
                // outer catch shows the error.
                if (QueryType != "自动")
                {
                    SourceSQL1 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Query"].Select("QueryCaption='" + QueryType + "'")[0]["ReportID"].ToString();
                    try
                    {
                        // "特定" reads the control row from the Control table, and any other mode
                        // reads it from Control_Ctrl. Both are matched on the report ID found
                        // above and the data source caption.
                        if (InputMode == "特定")
                        {
                            ctrl_list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].Select("ReportCaption='" + SourceSQL1 + "' and FilerCaption='" + DataSource + "'");
                        }
                        else
                        {
                            ctrl_list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control_Ctrl"].Select("ReportCaption='" + SourceSQL1 + "' and FilerCaption='" + DataSource + "'");
                        }
                    }
                    catch { }
                }
                DataRow ctrl_select = null;
                // In "默认" mode the rows found above are ignored and the hook builds the control
                // row from a fresh Control row, the caption, the column (list3[1]) and the data
                // type (list3[2]). Without a hook, or with a null result, the tap does nothing.
                if (InputMode == "默认")
                {
                    if (Report_Interface != null)
                    {
                        try
                        {
                            if (Report_Interface != null)
                            {
                                ctrl_select = Report_Interface.Set_Report_Control_DataRow(ReportName, ctrlName, ((string[])list3[1].ToString().Split(new char[] { '/' }))[0], DataSource, list3[2], FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].NewRow());
                            }
                        }
                        catch { throw new Exception("Report_Control_DataRow获取控件行时出错"); }
                    }
                    if (ctrl_select == null) { return; }
                }
                else
                {
                    // In the other modes a missing or empty match ends the tap silently, and the
                    // first matching row is used.
                    if (ctrl_list == null) { return; }
                    if (ctrl_list.Length == 0) { return; }
                    ctrl_select = ctrl_list[0];
                }

                List<FentaRix.Struct_Class.CtrlMessage> Judge_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
                List<FentaRix.Struct_Class.CtrlMessage> Judge_TimeCtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
                FentaRix.Struct_Class.CtrlMessage Ctrl_Null = new FentaRix.Struct_Class.CtrlMessage();
                // The SourceSQL text is passed through Bill_Select_Before_Judge under the key
                // ReportName_ctrlName, and the SQL it returns is what gets run.
                string SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, ReportName + "_" + ctrlName, "", ref Judge_CtrlList, ref Judge_TimeCtrlList, ref Ctrl_Null, ctrl_select["SourceSQL"].ToString(), false);

                DataTable ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SqlString);//联合查询,关联单据;
                // The lists hold one extra slot at the end, set to "", so the dialog also offers a
                // blank choice. With three result rows the arrays have four entries, and index 3
                // is the blank one.
                string[] ComBox_Items = new string[1];
                string[] ComBox_ItemsID = new string[1];
                if (ComBoxDataTable.Rows.Count > 0)
                {
                    ComBox_Items = new string[ComBoxDataTable.Rows.Count + 1];
                    ComBox_ItemsID = new string[ComBoxDataTable.Rows.Count + 1];
                }

                for (int i = 0; i < ComBoxDataTable.Rows.Count; i++)
                {
                    // ResultSQL has the form "idColumn,textColumn"; part 1 gives the visible text
                    // and part 0 gives the ID stored in ReturnID.
                    ComBox_Items[i] = ComBoxDataTable.Rows[i][(ctrl_select["ResultSQL"].ToString().Split(new char[] { ',' }))[1].ToString()].ToString();
                    ComBox_ItemsID[i] = ComBoxDataTable.Rows[i][(ctrl_select["ResultSQL"].ToString().Split(new char[] { ',' }))[0].ToString()].ToString();
                }
                ComBox_Items[ComBoxDataTable.Rows.Count] = "";
                ComBox_ItemsID[ComBoxDataTable.Rows.Count] = "";
                // An empty result shows a message instead of a list containing only the blank
                // entry.
                if (ComBoxDataTable.Rows.Count == 0)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "" + ctrlName + "数据为空无法操作。", "", "", true);
                    return;
                }


                #region 循环获取控件类
                // Replaces the local Ctrl_Null with the Find_CtrlList entry for this edit, so the
                // choice below is written into the shared entry that Run_Query and the hooks see.
                // If several entries match, the last one wins.
                for (int i = 0; i < Find_CtrlList.Count; i++)
                {
                    if ((Find_CtrlList[i].CtrlName).Equals(((EditText)sender)))//应仅有一个控件
                    {
                        Ctrl_Null = Find_CtrlList[i];
                    }
                }
                #endregion


                // A global flag shared with other dialogs. If it is still set, this tap only
                // clears it and returns, and the next tap opens the list; otherwise it is set
                // before the dialog is shown.
                if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                }
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;

                User_Dialog ud = new User_Dialog(this, Resource.Style.MyDialog);
                ud.SetTitle("请选择" + ctrlName + "");
                ud.SetTitleSize(25);

                // On a pick, the ID, text and row are stored first and the edit text is set
                // afterwards. For the trailing blank entry, ReturnID and ShowText become "", the
                // row lookup at that position throws, the inner catch skips it, and the edit is
                // cleared.
                ud.SetListView_CheckBox(ComBox_Items, new EventHandler<AdapterView.ItemClickEventArgs>((ss, ee) =>
                {
                    try
                    {
                        try
                        {
                            Ctrl_Null.ReturnID = ComBox_ItemsID[ee.Position].ToString();
                            Ctrl_Null.ShowText = ComBox_Items[ee.Position].ToString();
                            Ctrl_Null.Ctrl_SelectDataRow = ComBoxDataTable.Rows[ee.Position];
                        }
                        catch { }
                        ((EditText)sender).Text = ComBox_Items[ee.Position].ToString();

                        if (Report_Interface != null)
                        {
                            // The hook gets the updated entry and the whole filter list by ref, so
                            // it can change other filter rows in reaction to this choice.
                            Report_Interface.Selected_Combox_After(this, ref Ctrl_Null, ref Find_CtrlList);
                        }
                    }
                    catch { }
                }), false, false, true);
                ud.Show();
            }
            catch (Exception ex)
            {
                // Reports any failure with the control name, using the key ReportName_ctrlName.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "选择框报错。", ReportName + "_" + ctrlName, true);
                return;
            }

        }

        /// <summary>
        /// Handler for the select button on filter rows whose control row has ControlType Time. It
        /// resolves the control row the same way ComBox_OnClick does, loads the shared
        /// Struct_SelectData with the SQL, filter list, show columns and order column, and opens
        /// XH_Bill.Select_Activity with request code 3. OnActivityResult copies the chosen row back
        /// into the filter row.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //下拉选择
        public void Btn_SelectClick(object sender, EventArgs e)
        {
            if (sender == null) { return; }
            string ctrlName = "";
            try
            {
                // The sender is the select button itself, and its Tag is the filter entry with "/"
                // and the row's index appended by Fill_Ctrl_M.
                Button NewSelectBtn = ((Button)sender);

                //隐藏输入键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(NewSelectBtn.WindowToken, 0);
                imm.Dispose();
                string[] list3 = NewSelectBtn.Tag.ToString().Split(new char[] { '/' });
                ctrlName = list3[0].ToString();
                string QueryType = list3[3];
                string InputMode = list3[4];
                string DataSource = list3[5];
                // The last Tag part is that appended index. For example,
                // "Shop/ShopID/String/Q1/特定/Shops/2" gives 2, the third entry of Find_CtrlList; it
                // is sent out and read back as Ctrl_CtrlIndex.
                int ctrl_index = Convert.ToInt32(list3[list3.Length - 1].ToString());
                string SourceSQL1 = "";

                DataRow[] ctrl_list = null;
                if (QueryType != "自动")
                {
                    SourceSQL1 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Query"].Select("QueryCaption='" + QueryType + "'")[0]["ReportID"].ToString();
                    try
                    {
                        if (InputMode == "特定")
                        {
                            ctrl_list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].Select("ReportCaption='" + SourceSQL1 + "' and FilerCaption='" + DataSource + "'");
                        }
                        else
                        {
                            ctrl_list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control_Ctrl"].Select("ReportCaption='" + SourceSQL1 + "' and FilerCaption='" + DataSource + "'");
                        }
                    }
                    catch { }
                }
                DataRow ctrl_select = null;
                if (InputMode == "默认")
                {
                    if (Report_Interface != null)
                    {
                        try
                        {
                            if (Report_Interface != null)
                            {
                                ctrl_select = Report_Interface.Set_Report_Control_DataRow(ReportName, ctrlName, ((string[])list3[1].ToString().Split(new char[] { '/' }))[0], DataSource, list3[2], FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].NewRow());
                            }
                        }
                        catch { throw new Exception("Report_Control_DataRow获取控件行时出错"); }
                    }
                    if (ctrl_select == null) { return; }
                }
                else
                {
                    if (ctrl_list == null) { return; }
                    if (ctrl_list.Length == 0) { return; }
                    ctrl_select = ctrl_list[0];
                }

                // Uses the same global dialog flag as ComBox_OnClick: a flag left set makes this
                // tap only clear it.
                if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false; return;
                }
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;

                #region 获取显示列
                List<string> Select_ShowColumnList = new List<string>();
                // The columns shown in the selection screen come from the control row's ShowColumn
                // text.
                Select_ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, ctrl_select["ShowColumn"].ToString(), false);
                FentaRix.Global_Variables.Struct_SelectData.FilerList = ctrl_select["Filter"].ToString();//过滤项目
                FentaRix.Global_Variables.Struct_SelectData.SqlString = ctrl_select["SourceSQL"].ToString();//sql语句

                // These locals have the same names as the fields, so Bill_Select_Before_Judge
                // writes into lists that are dropped when the method returns; the activity's own
                // filter rows are untouched by this call.
                List<FentaRix.Struct_Class.CtrlMessage> Find_CtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
                List<FentaRix.Struct_Class.CtrlMessage> TimeCtrlList = new List<FentaRix.Struct_Class.CtrlMessage>();
                FentaRix.Struct_Class.CtrlMessage Ctrl_Null = new FentaRix.Struct_Class.CtrlMessage();
                FentaRix.Global_Variables.Struct_SelectData.SqlString = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, ReportName + "_" + ctrlName, "", ref Find_CtrlList, ref TimeCtrlList, ref Ctrl_Null, FentaRix.Global_Variables.Struct_SelectData.SqlString, true);
                // Records whether the rewritten SQL already contains a WHERE, taken from
                // CheckWhere.
                FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = FentaRix.Global_Variables.Struct_SelectData.CheckWhere(FentaRix.Global_Variables.Struct_SelectData.SqlString);//是否有where条件


                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList = Select_ShowColumnList;
                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "";
                // OrderByColumn is optional. When the column is missing, the catch leaves
                // ShowColumnList2 as "".
                try { FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = ctrl_select["OrderByColumn"].ToString(); }
                catch { }
                // The table behind the previous selection's row is disposed before a new selection
                // starts.
                if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                {
                    try
                    {
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
                    }
                    catch { }
                }
                #endregion
                // IsSelect stays false unless the selection screen sets it. OnActivityResult
                // returns at once while it is false, so backing out changes nothing.
                FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
                FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
                Intent NewIntent = new Intent(this, typeof(XH_Bill.Select_Activity));
                Bundle NewBundle = new Bundle();
                NewBundle.PutInt("Ctrl_CtrlIndex", ctrl_index);
                NewBundle.PutString("Report_Name", ctrlName);
                NewBundle.PutString("Bill_ID", "");
                // Bill_Status is optional; a control row without that column sends no status.
                try { NewBundle.PutString("Bill_Status", ctrl_select["Bill_Status"].ToString().Trim()); }
                catch { }
                NewIntent.PutExtras(NewBundle);
                // Request code 3 is the only code OnActivityResult handles.
                StartActivityForResult(NewIntent, 3);
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "选择框报错。",  ReportName + "_" + ctrlName, true);
                return;
            }
        }

        #region 组合列表的单击和长击事件
        /// <summary>
        /// The base handler only reads the item ID; a subclass overrides it to act on the items it
        /// added in Add_PopupMenu.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int index = e.Item.ItemId;
        }
        /// <summary>
        /// Empty in the base class. ShowPopupMenu calls it once, right after creating popupMenu and
        /// before attaching the click handler, so an override adds its items to popupMenu there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //添加组合菜单项目
        public virtual void Add_PopupMenu()
        {
        }
        /// <summary>
        /// Cycles the search mode 模糊找 → 末尾位 → 开头位 → 精确找 → 模糊找, which sets Select_Type to KeyRight,
        /// KeyLeft, KeyEqu and KeyLike in turn. Each step saves the new mode under
        /// ReportFrmOneType, which OnCreate reads back. Label text outside these four captions
        /// changes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectType_Click(object e, System.EventArgs s)// 选择类型
        {
            string str = TView_SelectType.Text;
            if (str == ("模糊找"))
            {
                Select_Type = FentaRix.SelectType.KeyRight;
                TView_SelectType.Text = ("末尾位");
                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "ReportFrmOneType", "KeyRight", true, "");
            }
            else if (str == ("末尾位"))
            {
                Select_Type = FentaRix.SelectType.KeyLeft;
                TView_SelectType.Text = ("开头位");
                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "ReportFrmOneType", "KeyLeft", true, "");
            }
            else if (str == ("开头位"))
            {
                Select_Type = FentaRix.SelectType.KeyEqu;
                TView_SelectType.Text = ("精确找");
                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "ReportFrmOneType", "KeyEqu", true, "");
            }
            else if (str == ("精确找"))
            {
                Select_Type = FentaRix.SelectType.KeyLike;
                TView_SelectType.Text = ("模糊找");
                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "ReportFrmOneType", "KeyLike", true, "");
            }
        }

        /// <summary>
        /// Builds the menu on the first call, anchored to the view passed in; later calls reuse it,
        /// so the anchor and the single click subscription never change. Errors are ignored and no
        /// menu is shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void ShowPopupMenu(View view)
        {
            try
            {
                //添加组合菜单项目
                if (popupMenu == null)
                {
                    popupMenu = new PopupMenu(this, view);
                    Add_PopupMenu();
                    popupMenu.MenuItemClick += new EventHandler<PopupMenu.MenuItemClickEventArgs>(popupMenu_MenuItemClick);
                }
                //显示
                if (popupMenu != null)
                {
                    popupMenu.Show();
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Android creates the activity through this empty constructor; all state is set up in
        /// OnCreate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReportFrm_DataActivity()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Btn_Back_Click(object e, System.EventArgs s)
        {
            Finish();
        }

        /// <summary>
        /// Builds the screen in a fixed order. It reads the intent and the Report row, then creates
        /// the grid and the date edits, then computes the filter captions and shows the first
        /// filter row, and finally restores the saved filter choice. Later steps use fields set by
        /// earlier ones, such as Report_Filter, Filer_Captions and Filter_Layout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            // 创建视图（应用于报表参数）
            SetContentView(Resource.Layout.ReportFrmOne);
            try
            {
                RequestedOrientation = ScreenOrientation.Portrait;//强制为竖屏
                ReportName = Intent.GetStringExtra("ReportName") ?? Intent.GetStringExtra("MenuChar") ?? Intent.GetStringExtra("Bill"); // the main menu puts MenuChar, the report menu Bill
                ReportID = Intent.GetStringExtra("ReportID");//子窗口打开时传参用
                // On PDA devices the title gets a "-PDA版" suffix.
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    Title = ReportName + "-PDA版";
                }
                else
                {
                    Title = ReportName;
                }
                FindViewById<TextView>(Resource.Id.ReportFrm_title_TextView).Text = Title;//设置标题
                FindViewById<Button>(Resource.Id.ReportFrm_BtnLeft).Click += new EventHandler(Btn_Back_Click);
                Button ReportFrm_BtnRight = FindViewById<Button>(Resource.Id.ReportFrm_BtnRight);
                ReportFrm_BtnRight.Visibility = ViewStates.Visible;
                ReportFrm_BtnRight.Click += new EventHandler((s, e) =>
                {
                    //弹出自定义菜单
                    ShowPopupMenu(ReportFrm_BtnRight);
                });


                TView_SelectType = FindViewById<TextView>(Resource.Id.ReportFrm_Text_SelectType);
                // The summary layout starts hidden.
                FindViewById<LinearLayout>(Resource.Id.ReportFrmSum_Layout).Visibility = ViewStates.Gone;//汇总数据先隐藏
                // KeyLike is the default, so a missing or unknown saved value keeps KeyLike; in
                // that case the label keeps the text from the layout.
                Select_Type = FentaRix.SelectType.KeyLike;
                string SelectTypeStr = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "ReportFrmOneType", "").ToString();
                switch (SelectTypeStr)
                {
                    case "KeyLike":
                        Select_Type = FentaRix.SelectType.KeyLike;
                        TView_SelectType.Text = ("模糊找");
                        break;
                    case "KeyEqu":
                        Select_Type = FentaRix.SelectType.KeyEqu;
                        TView_SelectType.Text = ("精确找");
                        break;
                    case "KeyRight":
                        Select_Type = FentaRix.SelectType.KeyRight;
                        TView_SelectType.Text = ("末尾位");
                        break;
                    case "KeyLeft":
                        Select_Type = FentaRix.SelectType.KeyLeft;
                        TView_SelectType.Text = ("开头位");
                        break;
                }
                // The label's click handler cycles the mode and saves it for the next visit.
                TView_SelectType.Click += new EventHandler(SelectType_Click);
            }
            catch { }

            //实现一个接口
            try
            {
                // Lets a subclass provide the hooks simply by implementing the interface, without
                // registering anything.
                if (this is IReport_Activity)
                {
                    Report_Interface = (IReport_Activity)this;
                }
            }
            catch { }

            #region 日期相关
            LayOut_DateTime = FindViewById<LinearLayout>(Resource.Id.ReportFrm_Layout_DateTime);
            Edit_Date1 = FindViewById<EditText>(Resource.Id.ReportFrm_EditText_Date1);
            Edit_Date2 = FindViewById<EditText>(Resource.Id.ReportFrm_EditText_Date2);

            // With no input type and no cursor the edits cannot be typed into, so dates can only
            // come from the picker; both focus and click open it.
            Edit_Date1.SetCursorVisible(false); Edit_Date1.InputType = Android.Text.InputTypes.Null;
            Edit_Date2.SetCursorVisible(false); Edit_Date2.InputType = Android.Text.InputTypes.Null;

            Edit_Date1.FocusChange += new EventHandler<View.FocusChangeEventArgs>(DateTime_FocusChange);
            Edit_Date1.Click += new EventHandler(DateTime_OnClick);

            Edit_Date2.FocusChange += new EventHandler<View.FocusChangeEventArgs>(DateTime_FocusChange);
            Edit_Date2.Click += new EventHandler(DateTime_OnClick);

            // Both ends of the range start at today's date in yyyy-MM-dd form, the same form the
            // picker writes.
            Edit_Date1.Text = DateTime.Today.ToString("yyyy-MM-dd");
            Edit_Date2.Text = DateTime.Today.ToString("yyyy-MM-dd");
            #endregion

            #region 字体放大处理
            FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.ReportFrmOne_frameLayout), -100);
            #endregion

            #region 获取报表行(原始数据)
            // A missing ReportID extra is turned into "", so the caption lookup is used.
            if (ReportID == null) { ReportID = ""; }
            DataRow[] list;
            if (ReportID == "")
            {
                // Looks up the configuration row by caption. When no row matches, every
                // configuration field keeps its default "", which makes Filers a single empty
                // entry.
                list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Report"].Select("ReportCaption='" + ReportName + "'");
            }
            else
            {
                list = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Report"].Select("ReportID='" + ReportID + "'");
            }
            if (list.Length != 0)
            {
                try
                {
                    // DescriptionFields is optional; a missing column leaves Select_TableName
                    // empty, so Run_Query skips the count and paging step.
                    Select_TableName = list[0]["DescriptionFields"].ToString();
                }
                catch { }
                Report_Filter = list[0]["Filter"].ToString();//过滤
                try
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        // On a PDA a non-empty PDAFilter replaces the normal filter list.
                        string pda_Filter = list[0]["PDAFilter"].ToString();
                        if (pda_Filter != "") { Report_Filter = pda_Filter; }
                    }
                }
                catch { }
                // Splits off the first entry. For "Day/BillDate/Date,Name/CustName/String",
                // TimeFilter becomes "Day/BillDate/Date" and Report_Filter becomes
                // "Name/CustName/String". A list with no comma, or one that starts with a comma,
                // is left whole.
                int index = 0;
                index = Report_Filter.IndexOf(",");
                if (index > 0)
                {
                    TimeFilter = Report_Filter.Substring(0, index);
                    Report_Filter = Report_Filter.Substring(index + 1);
                }
                Report_Select_SqlStr = list[0]["SQLString"].ToString();//SQL语句
                Report_Select_SqlStr_CE = list[0]["SQLString_CE"].ToString();//传PDA端的SQL语句
                // The saved layout is read under the same key that Changed_Column writes.
                Local_Report_ShowColumn = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "_ReportShowColumn" + ReportName, "");
                Report_ShowColumn = list[0]["ShowColumn"].ToString();//报表单列显示方式
                Report_SumColumn1 = list[0]["SumColumn1"].ToString();//第一个汇总列
                Report_SumColumn2 = list[0]["SumColumn2"].ToString();//第二个汇总列

                Detail_Select_SqlStr = list[0]["DetailSQLString"].ToString();//明细SQL语句
                Detail_ShowColumn = list[0]["DetailShowColumn"].ToString();//明细单列显示方式

                UseIniFile = list[0]["UseIniFile"].ToString();
                Select_ColumnName = list[0]["Select_ColumnName"].ToString();//选定记录后，必需要传给下一级的列名

                Next_SqlStr = list[0]["Next_Sql"].ToString();//报表跳转明细传出的SQL语句
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    Next_SqlStr = list[0]["Next_Sql_CE"].ToString();//报表跳转明细传出的SQL语句   PDA端
                }
                Detail_ActivityName = list[0]["DetailActivityName"].ToString();//报表跳转明细页码
                Next_ActivityFilter = list[0]["NextActivityFilter"].ToString();//报表跳转明细传出的过滤条件
                // On non-PDA devices this repeats DetailSQLString; a PDA reads DetailSQLString_CE
                // instead.
                Next_Detail_SqlStr = list[0]["DetailSQLString"].ToString();//新增明细SQL
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    Next_Detail_SqlStr = list[0]["DetailSQLString_CE"].ToString();//新增明细SQL  PDA端
                }
                Next_Detail_ShowColumn = list[0]["DetailShowColumn"].ToString();//传输的默认显示列

            }

            #endregion

            #region 列表显示为组合菜单方式
            // The list view from the layout is hidden; a grid is created in code and added to
            // Main_Layout.
            FindViewById<ListView>(Resource.Id.ReportFrm_ListView).Visibility = ViewStates.Gone;
            Main_Layout = FindViewById<LinearLayout>(Resource.Id.ReportFrm_Main_Layout);
            ((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).SetMargins(((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).LeftMargin, ((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).TopMargin, ((ViewGroup.MarginLayoutParams)Main_Layout.LayoutParameters).RightMargin, 0);
            if (IsSelectRow)
            {
                GridViewMultiLine = new FentaRix.DataGridView_MultiLine(this);
                Main_Layout.AddView(GridViewMultiLine);
                // -1 is Android's MATCH_PARENT, so the grid fills Main_Layout.
                GridViewMultiLine.LayoutParameters.Height = -1;
                GridViewMultiLine.LayoutParameters.Width = -1;
                GridViewMultiLine.IsShow_SumRow = true;//显示列汇总行
                GridViewMultiLine.IsShow_RowSN = true;
                GridViewMultiLine.DataRow_Height = 50;//行高

                GridViewMultiLine.ChangeColumn_ReductionButton = false;
                GridViewMultiLine.SetRowSelect_Format(true, 40, "", false, 30);//自带返回参数
                //设置列格式
                if (Local_Report_ShowColumn == "")
                {
                    Local_Report_ShowColumn = Report_ShowColumn;
                }
                GridViewMultiLine.SetDataGroidColumn(Local_Report_ShowColumn);
                GridViewMultiLine.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(ListView_ItemClick);
                GridViewMultiLine.DataListView_ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(ListView_ItemLongClick);
            }
            else
            {
                GridView1 = new FentaRix.DataGrid_HorizontalScrollView(this);
                Main_Layout.AddView(GridView1);
                GridView1.LayoutParameters.Height = -1;
                GridView1.LayoutParameters.Width = -1;
                GridView1.DataRow_Height = 50;//行高
                GridView1.IsShow_SumRow = true;//显示列汇总行
                GridView1.IsShow_RowSN = true;

                //设置列格式
                if (Local_Report_ShowColumn == "")
                {
                    Local_Report_ShowColumn = Report_ShowColumn;
                }
                GridView1.SetDataGroidColumn(Local_Report_ShowColumn);

                // Fires when the user changes the grid's columns, so Changed_Column can save the
                // new layout for this report.
                GridView1.ChangedColumnList_Event += new EventHandler(Changed_Column);//修改显示列触发的事件
                // The row handlers are attached only when the grid has created its inner list
                // view.
                if (GridView1.DataGrid_ListView != null)
                {
                    GridView1.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(ListView_ItemClick);
                    GridView1.DataListView_ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(ListView_ItemLongClick);
                }
            }

            #endregion

            #region 过滤条件创建控件
            Filter_Layout = FindViewById<LinearLayout>(Resource.Id.ReportFrmLayout);
            Filers = Report_Filter.Split(new char[] { ',' });

            try
            {
                // Read here, before the filter rows are built; Set_Last_SelectFiler applies it at
                // the end of OnCreate.
                Last_SelectFiler = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, ReportName + "_SelectFilter", "");
            }
            catch { }

            #region 获取时间过滤


            // Finds the last filter entry whose third part is Date (compared in upper case) and
            // takes its second part as the date column. Entries with fewer than three parts throw
            // and are skipped.
            int index2 = -1;
            for (int i = 0; i < Filers.Length; i++)
            {
                try
                {

                    // In temp-table mode every iteration hits continue, so no Date entry is taken
                    // from the list and all filters stay as separate rows.
                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        if (Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                        {
                            continue;//含创建临时表的 跳过
                        }
                    }
                    if (Filers[i].ToString().Split(new char[] { '/' })[2].ToString().ToUpper() == ("Date").ToUpper())
                    {
                        index2 = i;
                        DateTime_ColumnName = Filers[i].ToString().Split(new char[] { '/' })[1].ToString();
                    }
                }
                catch
                {

                }


            }
            // Without a Date entry in the list, the column of the split-off first entry is used;
            // index2 stays -1, so no caption is left out.
            if (!string.IsNullOrWhiteSpace(TimeFilter) && string.IsNullOrWhiteSpace(DateTime_ColumnName))
            {
                index2 = -1;
                DateTime_ColumnName = TimeFilter.Split(new char[] { '/' })[1].ToString();
            }
            // With a Date entry found at index2, the caption arrays are one shorter. For example,
            // three entries with the date at index 1 give arrays of length 2; without any date
            // column the date layout is hidden and the arrays keep full length.
            if (DateTime_ColumnName != "")
            {
                Filer_Captions = new string[Filers.Length - (index2 == -1 ? 0 : 1)];
                CheckedItems = new bool[Filers.Length - (index2 == -1 ? 0 : 1)];
            }
            else//不含时间，日期，显示的过滤字段可从小到大
            {
                LayOut_DateTime.Visibility = ViewStates.Gone;
                Filer_Captions = new string[Filers.Length];
                CheckedItems = new bool[Filers.Length];
            }
            #endregion


            // Item_Num advances only for entries that are kept. With three entries and the date at
            // index 1, entry 0 goes to slot 0 and is checked, entry 1 is skipped, and entry 2 goes
            // to slot 1 unchecked.
            int Item_Num = -1;
            for (int i = 0; i < Filers.Length; i++)
            {
                if (index2 == -1 || index2 != i)
                {
                    Item_Num++;
                    string[] list2 = Filers[i].ToString().Split(new char[] { '/' });
                    Filer_Captions[Item_Num] = list2[0].ToString();//显示项目

                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        // In temp-table mode every caption starts checked, because all filters are
                        // shown.
                        if (Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                        {
                            CheckedItems[Item_Num] = true;
                            continue;//含创建临时表的过滤条件 框打勾
                        }
                    }

                    if (i == 0)
                    {
                        CheckedItems[Item_Num] = true;//默认首列打勾显示
                    }
                    else
                    {
                        CheckedItems[Item_Num] = false;
                    }
                }
            }
            // Shows only the first non-date entry at first: entry 1 when the date entry is at
            // index 0, otherwise entry 0.
            int index3 = 0;
            if (index2 == 0) { index3 = 1; }
            string[] list4 = new string[] { Filers[index3] };
            if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
            {
                // In temp-table mode every entry is shown at once.
                if (Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                {
                    list4 = Filers;//含创建临时表的过滤条件 框打勾
                }
            }
            Fill_Ctrl_M(list4);
            #endregion

            //布局列表与隐藏
            Select_ImageBtn = FindViewById<ImageButton>(Resource.Id.Select_ImageBtn);
            // The image button and the text beside it both show or hide the filter area.
            TextView NewTextView2 = FindViewById<TextView>(Resource.Id.ReportFrm_M_Text1);
            Select_ImageBtn.Click += new EventHandler(FilterLayout_Toggle);
            NewTextView2.Click += new EventHandler(FilterLayout_Toggle);


            SumTitleOne = FindViewById<TextView>(Resource.Id.ReportFrm_SumOneTitle);
            SumTitleTwo = FindViewById<TextView>(Resource.Id.ReportFrm_SumTwoTitle);

            SumValueOne = FindViewById<TextView>(Resource.Id.ReportFrm_SumOneValue);
            SumValueTwo = FindViewById<TextView>(Resource.Id.ReportFrm_SumTwoValue);
            //修改上次查询的过滤条件与设置上新过滤条件
            Set_Last_SelectFiler();
        }

        /// <summary>
        /// Receives the row picked in Select_Activity, under request code 3. The returned
        /// Ctrl_CtrlIndex chooses the Find_CtrlList entry; a missing extra gives -1, whose index
        /// throws and is swallowed by the outer catch. ResultSQL part 0 names the ID column and
        /// part 1 the text column, and each read has its own catch, so a missing column keeps the
        /// old value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //弹出窗口返回事件
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == 3)
                {
                    if (!FentaRix.Global_Variables.Struct_SelectData.IsSelect)
                    {
                        return;
                    }
                    int ctrl_index = data.GetIntExtra("Ctrl_CtrlIndex", -1);
                    // Relies on Find_CtrlList keeping the same order it had when Btn_SelectClick
                    // sent the index.
                    FentaRix.Struct_Class.CtrlMessage ctrl = Find_CtrlList[ctrl_index];
                    if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
                    {
                        try
                        {
                            ctrl.ReturnID = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[((ctrl.Ctrl_DataRow["ResultSQL"].ToString().Split(new char[] { ',' }))[0]).ToString()].ToString();
                        }
                        catch { }
                        try
                        {
                            ctrl.ShowText = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[((ctrl.Ctrl_DataRow["ResultSQL"].ToString().Split(new char[] { ',' }))[1]).ToString()].ToString();
                        }
                        catch { }
                        ((EditText)ctrl.CtrlName).Text = ctrl.ShowText;
                    }
                }
            }
            catch { }

        }
        #region 列表处理
        /// <summary>
        /// Empty in the base class; a subclass overrides it to react to long presses on grid rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //列表虚拟长按单击
        public virtual void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
        }
        /// <summary>
        /// Opens Report_Detail_Activity for the tapped row when both Next_SqlStr and
        /// Detail_ActivityName are set. The SQL comes from the Set_Report_Next_SelectSql hook or,
        /// failing that, from Next_SqlStr narrowed to the row's Select_ColumnName value. Hook
        /// errors are rethrown, caught by the surrounding catches and dropped, so such a tap does
        /// nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                try
                {
                    if (Next_SqlStr != "" && Detail_ActivityName != "")
                    {
                        string SqlString = "";
                        try
                        {
                            if (Report_Interface != null)
                            {
                                // The hook receives the current filters and MFilters as left by
                                // the last Run_Query, together with the row's data from GridView1.
                                SqlString = Report_Interface.Set_Report_Next_SelectSql(ReportName, Next_SqlStr, Find_CtrlList, MFilters, UseIniFile, GridView1.SourceData.Rows[e.Position]);
                            }
                        }
                        catch { throw new Exception(" Set_Report_Next_SelectSql 报错 "); }
                        // An empty hook result, or no hook at all, falls back to the configured
                        // SQL.
                        if (SqlString == "")//如果SqlString没有内容，则配置过滤条件。否则自定义SQL。
                        {
                            SqlString = Next_SqlStr;
                            if (Select_ColumnName != "")
                            {
                                // Single quotes are doubled before the value goes into the
                                // literal. For example, O'Brien becomes 'O''Brien', giving SELECT
                                // * FROM (Next_SqlStr) AS SearchTable where col='O''Brien'.
                                string SelectValue = GridView1.SourceData.Rows[e.Position][Select_ColumnName].ToString().Replace("'", "''");
                                SqlString = " SELECT * FROM (" + Next_SqlStr + ")  AS SearchTable where " + Select_ColumnName + "='" + SelectValue + "'";
                            }
                        }
                        //加入传值函数

                        Bundle bundle = new Bundle();
                        bundle.PutString("ReportName", ReportName);
                        bundle.PutString("Report_FilterColumn", Select_ColumnName);//过滤语句

                        bundle.PutString("Report_Filter", Next_ActivityFilter);//过滤语句
                        bundle.PutString("Select_select", SqlString);
                        bundle.PutString("Report_ShowColumn", Detail_ActivityName);
                        bundle.PutString("Detail_Select_SqlStr", Next_Detail_SqlStr);
                        bundle.PutString("Detail_ShowColumn", Next_Detail_ShowColumn);

                        bool CanStart = true;
                        if (Report_Interface != null)
                        {
                            try
                            {
                                // The hook receives the bundle by ref, so it can change or add
                                // extras, and it returns false to stop the navigation.
                                CanStart = Report_Interface.GoTo_NextActivity(this, ref bundle);
                            }
                            catch
                            {
                                throw new Exception("GoTo_NextActivity 报错 ");
                            }
                        }
                        if (CanStart)
                        {
                            Intent intent = new Intent(this, typeof(Report_Detail_Activity));
                            intent.PutExtras(bundle);
                            StartActivity(intent, bundle);
                        }
                    }
                }
                catch { }

            }
            catch { }
        }
        #endregion

        #region 报表触发事件
        /// <summary>
        /// Serialises the grid's columns, skipping the generated "列汇总" column, as comma-joined
        /// entries "title/bind/width/type/decimals/isSum", with isSum written as 1 or 0. For
        /// example, two columns give "Name/Name/120/String/0/0,Qty/Qty/80/Decimal/2/1". The text is
        /// saved per report, and OnCreate passes it back to SetDataGroidColumn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //改变列显示方式
        public void Changed_Column(object sender, EventArgs e)
        {
            try
            {
                string ShowColumnList = "";
                for (int i = 0; i < GridView1.DataGroidColumnList.Count; i++)
                {
                    FentaRix.DataGridColumn ShowColumn = GridView1.DataGroidColumnList[i];
                    if (ShowColumn.DataColumn_BindColumn != "列汇总")
                    {
                        string IsSum = "0";
                        if (ShowColumn.IsSumData)
                        {
                            IsSum = "1";
                        }
                        // The first entry is written without a leading comma, and the later ones
                        // are appended after a comma.
                        if (ShowColumnList == "")
                        {
                            ShowColumnList = ShowColumn.DataColumn_Title_Text + "/" + ShowColumn.DataColumn_BindColumn + "/" + ShowColumn.ColumnWidth + "/" + ShowColumn.DataColumn_DataType + "/" + ShowColumn.DataColumn_Decimal_Num + "/" + IsSum;
                        }
                        else
                        {
                            ShowColumnList += "," + ShowColumn.DataColumn_Title_Text + "/" + ShowColumn.DataColumn_BindColumn + "/" + ShowColumn.ColumnWidth + "/" + ShowColumn.DataColumn_DataType + "/" + ShowColumn.DataColumn_Decimal_Num + "/" + IsSum;
                        }
                    }
                }
                Local_Report_ShowColumn = ShowColumnList;
                FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "_ReportShowColumn" + ReportName, Local_Report_ShowColumn, true, "");
            }
            catch { }
        }

        /// <summary>
        /// Hides or shows the filter area. Hiding removes Filter_Layout, and also LayOut_DateTime
        /// when a date column exists. Showing inserts Filter_Layout at index 1 and then
        /// LayOut_DateTime at index 1, which moves the filters to index 2, so the date range sits
        /// above them. Without a date column the date layout stays a hidden child; it is never
        /// removed and so never re-added, since adding a view that still has a parent throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FilterLayout_Toggle(Object e, EventArgs s)//显示或隐藏
        {
            try
            {
                if (GroupState1)
                {
                    Select_ImageBtn.SetImageResource(Resource.Drawable.Group1);
                    Main_Layout.RemoveView(Filter_Layout);
                    if (DateTime_ColumnName != "")
                    {
                        Main_Layout.RemoveView(LayOut_DateTime);
                    }
                }
                else
                {
                    Select_ImageBtn.SetImageResource(Resource.Drawable.Group2);
                    if (DateTime_ColumnName == "")
                    {
                        Main_Layout.AddView(Filter_Layout, 1);
                    }
                    else
                    {
                        Main_Layout.AddView(Filter_Layout, 1);
                        Main_Layout.AddView(LayOut_DateTime, 1);
                    }
                }
                GroupState1 = !GroupState1;
            }
            catch { }

        }
        #endregion

        #region 选择
        /// <summary>
        /// Closes the keyboard, using the first filter edit's window token; Fill_Ctrl_M always
        /// creates at least the button row. It then shows a progress dialog whose only way out is
        /// its 取消 button and starts Run_Query on a new thread. If the previous query thread is
        /// still running, no new thread is started.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Query_Click(object e, System.EventArgs s)
        {
            try
            {
                // 隐藏输入法键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(((EditText)Find_CtrlList[0].CtrlName).WindowToken, 0);
                imm.Dispose();

                // 显示正在加载对话框
                Query_ProgressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                Query_ProgressDialog.SetMessage("正在查询...");
                Query_ProgressDialog.SetButton("取消", new EventHandler(QueryCancel_Click));
                Query_ProgressDialog.SetCancelable(false);
                Query_ProgressDialog.Show();
                //启动线程加载数据
                IsQueryContinue = true;
                if (Query_Thread != null)
                {
                    // A finished thread cannot be restarted, so each query gets a new Thread
                    // object.
                    if (Query_Thread.ThreadState != System.Threading.ThreadState.Running)
                    {
                        Query_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Run_Query));
                        Query_Thread.Start();
                    }
                }
                else
                {
                    Query_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Run_Query));
                    Query_Thread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Cleared by the cancel button and checked between steps in Run_Query. A cancel takes
        /// effect only at those checkpoints, so a database call already running completes first.
        /// The exception thrown at a checkpoint is recognised by its message, and no error dialog
        /// is shown for it.
        /// </summary>
        private bool IsQueryContinue = true;
        /// <summary>
        /// Makes DateCtrl_FocusChange ignore its first event.
        /// </summary>
        private bool IsFirstDateFocus = true;

        /// <summary>
        /// Only clears IsQueryContinue; Run_Query stops at its next checkpoint and dismisses the
        /// dialog itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void QueryCancel_Click(object e, System.EventArgs s)
        {
            try
            {
                try
                {
                    IsQueryContinue = false;//终止操作
                }
                catch { }
            }
            catch { }
        }

        //报表按钮点击执行查询
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Run_Query()
        {
            // Runs on the worker thread, so every access to views goes through RunOnUiThread. The
            // result takes one of three paths. The first is a table supplied by the Other_Select
            // hook. The second, for temp-table SQL on a non-PDA device, runs the SQL through
            // SqlDataAdapter with typed parameters. The third wraps the report SQL as a subquery
            // with FindStr appended, and may count and page the result. Every failure, including a
            // cancel, becomes an exception handled by the final catch.
            try
            {
                // Fails fast when the configured server address and port do not respond. The
                // dialog is dismissed here and again by the final catch, whose own try absorbs the
                // second dismissal.
                if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
                {
                    RunOnUiThread(new Action(() =>
                    {
                        Query_ProgressDialog.Dismiss();
                    }));
                    throw new Exception("连接网络无效，请先检查手机网络是否正常，请您先点击登陆设置，可以设置服务端的地址！");
                }
                if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                // MFilters is cleared because Dictionary.Add throws on a duplicate key, and keys
                // from the previous run would otherwise collide.
                if (MFilters == null)
                {
                    MFilters = new Dictionary<string, string>();
                }
                MFilters.Clear();

                #region 设置表头查询条件
                string FindStr = "";
                // With start day D1 and end day D2 on column BillDate, this builds " and
                // BillDate>='D1' and BillDate<'D2 plus one day' ", which covers every time on D2.
                // Both branches build the same text.
                if (DateTime_ColumnName != "")//设置表头查询条件
                {
                    string BeginDateText = (Convert.ToDateTime(Edit_Date1.Text)).ToString("yyyy-MM-dd");
                    if (DateTime_ColumnName.Contains("Date"))
                    {
                        FindStr = " and " + DateTime_ColumnName + ">='" + BeginDateText + "' and " + DateTime_ColumnName + "<'" + (Convert.ToDateTime(Edit_Date2.Text)).AddDays(1).ToString("yyyy-MM-dd") + "' ";
                    }
                    else
                    {
                        FindStr = " and " + DateTime_ColumnName + ">='" + BeginDateText + "' and " + DateTime_ColumnName + "<'" + (Convert.ToDateTime(Edit_Date2.Text)).AddDays(1).ToString("yyyy-MM-dd") + "' ";
                    }
                    // The hooks can read the range through these keys; End_ holds the day after
                    // the end date, as used in the predicate.
                    MFilters.Add("Begin_" + DateTime_ColumnName, BeginDateText);
                    MFilters.Add("End_" + DateTime_ColumnName, (Convert.ToDateTime(Edit_Date2.Text)).AddDays(1).ToString("yyyy-MM-dd"));
                    // Right after Clear only the Begin_ and End_ keys exist, so the Where_ entry
                    // for the date column is added here on every run.
                    if (!MFilters.ContainsKey("Filter_" + DateTime_ColumnName))
                    {
                        if (DateTime_ColumnName.Contains("Date"))
                        {
                            MFilters.Add("Where_" + DateTime_ColumnName, DateTime_ColumnName + ">='" + BeginDateText + "' and " + DateTime_ColumnName + "<'" + (Convert.ToDateTime(Edit_Date2.Text)).AddDays(1).ToString("yyyy-MM-dd") + "'");
                        }
                        else
                        {
                            MFilters.Add("Where_" + DateTime_ColumnName, DateTime_ColumnName + ">='" + BeginDateText + "' and " + DateTime_ColumnName + "<'" + (Convert.ToDateTime(Edit_Date2.Text)).AddDays(1).ToString("yyyy-MM-dd") + "'");
                        }
                    }
                }
                else
                {
                    FindStr = "";
                }

                #endregion

                #region 获取过滤查询条件
                // Starts from an empty table, which the SqlDataAdapter path fills directly.
                SelectDataTable = new DataTable();
                string SqlStr = "";
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    SqlStr = Report_Select_SqlStr_CE;
                }
                else
                {
                    SqlStr = Report_Select_SqlStr;
                }

                // An empty report SQL stops the query with a message.
                if (SqlStr == "")
                {
                    RunOnUiThread(new Action(() =>
                    {
                        Query_ProgressDialog.Dismiss();
                    }));
                    throw new Exception("报表SQL语句为空，报表无法执行！");
                }
                if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                Dictionary<string, string> SelectCtrlData_List = new Dictionary<string, string>();
                List<string> SelectCtrlData_TypeList = new List<string>();



                // Turns every non-empty filter text into a predicate on its column (Obj1), using
                // the current search mode. For example, in KeyLike mode the text ab'c on CustName
                // becomes " and CustName  like '%ab''c%' ". When two rows share a column, the
                // first row's text and predicate are kept in MFilters, while both predicates go
                // into FindStr.
                for (int i = 0; i < Find_CtrlList.Count; i++)
                {
                    FentaRix.Struct_Class.CtrlMessage findctrl = Find_CtrlList[i];

                    if (((EditText)(findctrl.CtrlName)).Text.Trim() != "")
                    {
                        // Quotes are doubled before the text goes into the SQL literal; MFilters
                        // keeps the raw trimmed text.
                        string FindText = ((EditText)(findctrl.CtrlName)).Text.Trim().Replace("'", "''");
                        string sqlstr = "";
                        switch (Select_Type)
                        {
                            case FentaRix.SelectType.KeyEqu://精确查询
                                sqlstr = " = '" + FindText + "'";
                                break;
                            case FentaRix.SelectType.KeyLike://模糊查询
                                sqlstr = " like '%" + FindText + "%' ";
                                break;
                            case FentaRix.SelectType.KeyRight://右查询
                                sqlstr = " like '%" + FindText + "'";
                                break;
                            case FentaRix.SelectType.KeyLeft://左查询
                                sqlstr = " like '" + FindText + "%' ";
                                break;
                        }
                        if (!MFilters.ContainsKey(findctrl.Obj1.ToString()))
                        {
                            MFilters.Add(findctrl.Obj1.ToString(), ((EditText)(findctrl.CtrlName)).Text.Trim());
                        }
                        if (!MFilters.ContainsKey("Where_" + findctrl.Obj1.ToString()))
                        {
                            MFilters.Add("Where_" + findctrl.Obj1.ToString(), sqlstr);
                        }
                        // Every predicate starts with " and ", so FindStr can follow the "where
                        // 1=1" that the wrapping queries use. Date columns simply get one space
                        // fewer.
                        if (findctrl.Obj1.ToString().Contains("Date"))
                        {
                            if (FindStr == "")
                            {
                                FindStr = FindStr + " and " + findctrl.Obj1.ToString() + sqlstr;
                            }
                            else
                            {
                                FindStr = FindStr + " and " + findctrl.Obj1.ToString() + sqlstr;
                            }
                        }
                        else
                        {
                            if (FindStr == "")
                            {
                                FindStr = FindStr + " and " + findctrl.Obj1.ToString() + " " + sqlstr;
                            }
                            else
                            {
                                FindStr = FindStr + " and " + findctrl.Obj1.ToString() + " " + sqlstr;
                            }
                        }
                    }
                    // In temp-table mode every filter row adds a parameter, even an empty one. Its
                    // name is the column, its value is the text (or the row's default, Obj3, when
                    // the text is empty), and its type is Obj2; the two collections are filled in
                    // the same order. The trailing button row has an empty name and type and the
                    // value "条幅插入", so it matches no parameter type below. A second row with the
                    // same column makes Add throw.
                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        if (Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                        {
                            string CtrlValue = ((EditText)(findctrl.CtrlName)).Text.Trim();
                            if (((EditText)(findctrl.CtrlName)).Text.Trim() == "")
                            {
                                try
                                {
                                    if ((string)findctrl.Obj3 != "")
                                    {
                                        CtrlValue = ((string)findctrl.Obj3).ToString();
                                    }
                                }
                                catch { }
                            }
                            SelectCtrlData_List.Add(((string)findctrl.Obj1).ToString(), CtrlValue);
                            SelectCtrlData_TypeList.Add(((string)findctrl.Obj2).ToString());
                        }
                    }
                }
                #endregion
                int RowCount = 0;//查询行索引数
                double Report_SumColumn1_Value = 0;
                double Report_SumColumn2_Value = 0;
                string New_Sqlstr = "";


                // The Set_Report_SelectSql hook may return replacement SQL. In temp-table mode it
                // gets the parameter dictionary, otherwise MFilters. A non-empty New_Sqlstr is
                // used without FindStr appended, so the hook's SQL must apply the filters itself.
                try
                {
                    if (Report_Interface != null)
                    {
                        if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                        {
                            if (Report_Select_SqlStr.ToUpper().Contains("Create Table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                            {
                                New_Sqlstr = Report_Interface.Set_Report_SelectSql(ReportName, SqlStr, FindStr, Find_CtrlList, ref SelectCtrlData_List);
                            }
                            else
                            {
                                New_Sqlstr = Report_Interface.Set_Report_SelectSql(ReportName, SqlStr, FindStr, Find_CtrlList, ref MFilters);
                            }
                        }
                        else
                        {
                            New_Sqlstr = Report_Interface.Set_Report_SelectSql(ReportName, SqlStr, FindStr, Find_CtrlList, ref MFilters);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is kept, and the final catch reports it.
                    throw new Exception(ex.Message);
                }



                #region 复杂报表处理(调整返回结果集)
                // Other_Select may hand back a complete result table by ref. Its exceptions are
                // ignored, so the hook is optional.
                DataTable SelectDataTable1 = null;
                if (Report_Interface != null)
                {
                    try
                    {
                        Report_Interface.Other_Select(null, ReportName, SqlStr, ref SelectDataTable1, ref FindStr, Find_CtrlList);
                    }
                    catch
                    {
                    }
                }
                if (SelectDataTable1 != null)
                {
                    SelectDataTable = SelectDataTable1;
                    try
                    {
                        bool IsShow_SumRow = false;
                        if (Report_Interface != null)
                        {
                            // Select_After may replace the table or the column layout, and
                            // requests a summary row by setting IsShow_SumRow.
                            Report_Interface.Select_After(ReportName, ref SelectDataTable, ref Local_Report_ShowColumn, ref IsShow_SumRow);
                        }
                        try
                        {
                            // The new layout is applied only when a summary row was requested and
                            // a layout exists.
                            if (IsShow_SumRow && Local_Report_ShowColumn != "")
                            {
                                //设置列格式
                                RunOnUiThread(new Action(() =>
                                {
                                    GridView1.IsShow_SumRow = true;
                                    GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                                    GridView1.ReShowDataGroid();
                                    GridView1.Re_SetSumLayout();
                                    try { Query_ProgressDialog.Dismiss(); }
                                    catch { }
                                }));
                            }
                        }
                        catch { }
                    }
                    catch
                    {
                        throw new Exception("复杂报表中调整返回结果集失败");
                    }


                    // RowCount is the table's row count here, because no COUNT query is run on
                    // this path.
                    RowCount = SelectDataTable.Rows.Count;//获取查询结果集的行
                    RunOnUiThread(new Action(() =>
                    {
                        GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                        try { Query_ProgressDialog.Dismiss(); }
                        catch { }
                    }));

                }
                else if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA && (Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) || Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper())))
                {
                    // The hook's SQL, when present, replaces the report SQL, and the parameters
                    // are added to it.
                    if (New_Sqlstr != "") { SqlStr = New_Sqlstr; }
                    #region 传SqlConnection
                    try
                    {
                        // Errors while resetting the connection are ignored, and the adapter below
                        // uses whatever shared connection is left.
                        FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                    }
                    catch { }
                    SqlDataAdapter myAdapter = new SqlDataAdapter(SqlStr, FentaRix.Global_Variables.DataBaseConnection.SqlConn);
                    // m walks SelectCtrlData_TypeList in step with the dictionary's insertion
                    // order, so each parameter gets the type of the filter row that added it.
                    int m = -1;
                    foreach (KeyValuePair<string, string> kvp in SelectCtrlData_List)
                    {
                        m = m + 1;//参数下标
                        string s_Name = kvp.Key;
                        string s_Value = kvp.Value;
                        string s_Type = SelectCtrlData_TypeList[m].ToUpper();
                        switch (s_Type)
                        {
                            case "NVARCHAR":
                                myAdapter.SelectCommand.Parameters.Add(s_Name, SqlDbType.NVarChar).Value = s_Value;
                                break;
                            // Dates are passed as NVarChar text in yyyy-MM-dd form, and an empty
                            // value is sent as "".
                            case "DATETIME":
                                if (s_Value == "")
                                {
                                    myAdapter.SelectCommand.Parameters.Add(s_Name, SqlDbType.NVarChar).Value = "";
                                }
                                else
                                {
                                    myAdapter.SelectCommand.Parameters.Add(s_Name, SqlDbType.NVarChar).Value = Convert.ToDateTime(s_Value).ToString("yyyy-MM-dd");
                                }
                                break;
                            // Empty numeric values are sent as 0. Text that is not a number makes
                            // the conversion throw, and the query is reported as failed.
                            case "NUMERIC":
                                if (s_Value == "") { s_Value = "0"; }
                                myAdapter.SelectCommand.Parameters.Add(s_Name, SqlDbType.Decimal).Value = Convert.ToDouble(s_Value);
                                break;
                            case "INT":
                                if (s_Value == "") { s_Value = "0"; }
                                myAdapter.SelectCommand.Parameters.Add(s_Name, SqlDbType.Int).Value = Convert.ToInt32(s_Value);
                                break;
                        }

                    }
                    // All four parameter types are read back as they stand; other type names add
                    // no parameter, so the SQL must not expect one.
                    myAdapter.Fill(SelectDataTable);
                    myAdapter.Dispose();
                    #endregion
                    if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                    // Both checks run before Select_After, so a cancel arriving during Fill
                    // discards the result.
                    if (SelectDataTable == null) { throw new Exception("无法建立表SelectDataTable"); }
                    #region 调整返回结果集
                    try
                    {
                        bool IsShow_SumRow = false;
                        if (Report_Interface != null)
                        {
                            Report_Interface.Select_After(ReportName, ref SelectDataTable, ref Local_Report_ShowColumn, ref IsShow_SumRow);
                            try
                            {
                                if (IsShow_SumRow && Local_Report_ShowColumn != "")
                                {
                                    //设置列格式
                                    RunOnUiThread(new Action(() =>
                                    {
                                        GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                                        GridView1.ReShowDataGroid();
                                    }));
                                }
                            }
                            catch { }
                        }
                    }
                    catch
                    {
                        throw new Exception("复杂报表中调整返回结果集失败");
                    }
                    #endregion
                    RunOnUiThread(new Action(() =>
                    {
                        GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                        try { Query_ProgressDialog.Dismiss(); }
                        catch { }
                    }));
                }
                else
                {
                    #region 执行汇总数
                    //计算特别的汇总数,让虚拟表格显示
                    try
                    {
                        if (Report_SumColumn1.Trim() != "" && Report_SumColumn1 != ("记录数"))
                        {
                            string[] list = (Report_SumColumn1).Split(new char[] { '/' });
                            if (New_Sqlstr != "")
                            {
                                Report_SumColumn1_Value = Convert.ToDouble(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT SUM(" + list[1].ToString() + ") FROM (" + New_Sqlstr + ")  AS SearchTable where 1=1"));
                            }
                            else
                            {
                                Report_SumColumn1_Value = Convert.ToDouble(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT SUM(" + list[1].ToString() + ") FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr));
                            }
                        }
                    }
                    catch { }
                    try
                    {
                        // With hook SQL this second sum wraps New_Sqlstr with no WHERE clause;
                        // otherwise it matches the first sum.
                        if (Report_SumColumn2.Trim() != "" && Report_SumColumn2 != ("记录数"))
                        {
                            string[] list = (Report_SumColumn2).Split(new char[] { '/' });
                            if (New_Sqlstr != "")
                            {
                                Report_SumColumn2_Value = Convert.ToDouble(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT SUM(" + list[1].ToString() + ") FROM (" + New_Sqlstr + ")  AS SearchTable"));
                            }
                            else
                            {
                                Report_SumColumn2_Value = Convert.ToDouble(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT SUM(" + list[1].ToString() + ") FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr));
                            }
                        }
                    }
                    catch { }
                    #endregion
                    #region 执行具体结果
                    // A configured description table turns on counting. A result that exceeds
                    // Select_RowCount is paged, and a smaller one is fetched whole.
                    if (Select_TableName != "")
                    {
                        #region 获取结果集行数
                        if (New_Sqlstr != "")
                        {
                            RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM (" + New_Sqlstr + ")  AS SearchTable where 1=1"));
                        }
                        else
                        {
                            RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT COUNT(*) FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr));
                        }
                        #endregion


                        string IDName = "";//可存ID主键名的变量
                        // For example, a COUNT of 230 with the default page size of 50 fetches 50
                        // rows now. The grid is then given the SQL, the page size twice, the total
                        // 230 and the key column so it can fetch more.
                        if (RowCount > Select_RowCount)//必需要重建临时表来进行多次查询
                        {
                            if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                            // On a PDA the first page is taken with LIMIT instead of TOP, and no
                            // temporary table is built.
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                            {
                                //当结果集粒度大时，用结果集来执行
                                if (New_Sqlstr != "")
                                {
                                    SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + New_Sqlstr + ")  AS SearchTable LIMIT " + Select_RowCount);
                                }
                                else
                                {
                                    SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr + " LIMIT " + Select_RowCount);
                                }
                            }
                            else
                            {
                                // Looks up the identity column of Select_TableName through
                                // syscolumns and COLUMNPROPERTY IsIdentity, to get a stable order
                                // for paging.
                                IDName = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "SELECT name FROM syscolumns WHERE id = OBJECT_ID('" + Select_TableName + "') AND COLUMNPROPERTY(id, name, 'IsIdentity') = 1", null, false, false).ToString();
                                //当结果集粒度大时，重建新表来执行
                                if (IDName != "")
                                {
                                    if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                                    if (New_Sqlstr != "")
                                    {
                                        SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT TOP " + Select_RowCount.ToString() + " * FROM (" + New_Sqlstr + ")  AS SearchTable ORDER BY " + IDName + " ");
                                    }
                                    else
                                    {
                                        SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT TOP " + Select_RowCount.ToString() + " * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr + " ORDER BY " + IDName + " ");
                                    }
                                    Temporary_AutoID = IDName;
                                }
                                else
                                {
                                    if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                                    // Without an identity column the temporary table is dropped
                                    // and rebuilt with SELECT IDENTITY(INT,1,1) ... INTO, which
                                    // numbers every matching row; the first page is read from it
                                    // in that order.
                                    FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "DROP TABLE " + Temporary_TableName, null, false, false);
                                    if (New_Sqlstr != "")
                                    {
                                        FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "SELECT IDENTITY(INT,1,1) AS " + Temporary_AutoID + ", * INTO " + Temporary_TableName + " FROM (" + New_Sqlstr + ")  AS SearchTable", null, false, false);
                                    }
                                    else
                                    {
                                        FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "SELECT IDENTITY(INT,1,1) AS " + Temporary_AutoID + ", * INTO " + Temporary_TableName + " FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr + " ", null, false, false);
                                    }
                                    SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT TOP " + Select_RowCount.ToString() + " * FROM " + Temporary_TableName + " ORDER BY " + Temporary_AutoID + " ");
                                }
                            }
                        }
                        else
                        {
                            // At or below the page size the whole filtered result is fetched in
                            // one query.
                            if (New_Sqlstr != "")
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + New_Sqlstr + ")  AS SearchTable where 1=1");
                            }
                            else
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr);
                            }
                        }
                        if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                        // The null check applies only in debug mode.
                        if (FentaRix.Global_Variables.IsDebugState && SelectDataTable == null) { throw new Exception("无法建立表SelectDataTable"); }
                        if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                        #region 调整返回结果集
                        try
                        {
                            bool IsShow_SumRow = false;
                            if (Report_Interface != null)
                            {
                                Report_Interface.Select_After(ReportName, ref SelectDataTable, ref Local_Report_ShowColumn, ref IsShow_SumRow);
                                try
                                {
                                    if (IsShow_SumRow && Local_Report_ShowColumn != "")
                                    {
                                        //设置列格式
                                        RunOnUiThread(new Action(() =>
                                        {
                                            GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                                            GridView1.ReShowDataGroid();
                                        }));
                                    }
                                }
                                catch { }
                            }
                        }
                        catch
                        {
                            throw new Exception("复杂报表中调整返回结果集失败");
                        }
                        #endregion
                        // For a paged result the grid gets the SQL to page from: New_Sqlstr when a
                        // hook supplied it, otherwise the wrapped report SQL with FindStr. It also
                        // gets the temporary table name only when no identity column was found.
                        // Unpaged results are passed without paging data.
                        RunOnUiThread(new Action(() =>
                        {
                            if (RowCount > Select_RowCount)
                            {
                                if (New_Sqlstr != "")
                                {
                                    if (IDName != "")
                                    {
                                        GridView1.Set_SourceDataTable(SelectDataTable, true, New_Sqlstr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, "");
                                    }
                                    else
                                    {
                                        GridView1.Set_SourceDataTable(SelectDataTable, true, New_Sqlstr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, Temporary_TableName);
                                    }
                                }
                                else if (IDName != "")
                                {
                                    GridView1.Set_SourceDataTable(SelectDataTable, true, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, "");
                                }
                                else
                                {
                                    GridView1.Set_SourceDataTable(SelectDataTable, true, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, Temporary_TableName);
                                }
                            }
                            else
                            {
                                GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                            }
                            try { Query_ProgressDialog.Dismiss(); }
                            catch { }
                        }));
                    }
                    else
                    {
                        // Without a description table there is no count step, and the filtered
                        // query is fetched whole.
                        if (New_Sqlstr != "")
                        {
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + New_Sqlstr + ")  AS SearchTable");
                            }
                            else
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + New_Sqlstr + ")  AS SearchTable where 1=1");
                            }
                        }
                        else
                        {
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr + " ");
                            }
                            else
                            {
                                SelectDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "SELECT * FROM (" + SqlStr + ")  AS SearchTable where 1=1" + FindStr);
                            }
                        }

                        if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }

                        #region 调整返回结果集
                        try
                        {
                            bool IsShow_SumRow = false;
                            if (Report_Interface != null)
                            {
                                Report_Interface.Select_After(ReportName, ref SelectDataTable, ref Local_Report_ShowColumn, ref IsShow_SumRow);
                            }

                            try
                            {
                                if (IsShow_SumRow && Local_Report_ShowColumn != "")
                                {
                                    //设置列格式
                                    RunOnUiThread(new Action(() =>
                                    {
                                        GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                                        GridView1.ReShowDataGroid();
                                    }));
                                }
                            }
                            catch { }

                        }
                        catch
                        {
                            throw new Exception("复杂报表中调整返回结果集失败");
                        }
                        #endregion
                        // RowCount is read after Select_After, so it counts any rows the hook
                        // added or removed.
                        RowCount = SelectDataTable.Rows.Count;//获取查询结果集的行
                        RunOnUiThread(new Action(() =>
                        {
                            GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                            try { Query_ProgressDialog.Dismiss(); }
                            catch { }
                        }));
                    }
                    #endregion
                }
                #endregion

                #region 显示汇总数
                // A cancel at this last checkpoint skips the summary update.
                if (!IsQueryContinue) { throw new Exception("正在查询终止操作！"); }
                RunOnUiThread(new Action(() =>
                {
                    // 设置汇总数据（应用于报表查询表头下面的汇总数据）
                    bool IsShowSum = false;
                    // "记录数" shows the row count from RowCount; any other value shows its caption
                    // (part 0) and the sum computed earlier, formatted by DecmailToString.
                    if (Report_SumColumn1.Trim() != "")
                    {
                        if (Report_SumColumn1.Trim().ToUpper() == ("记录数").ToUpper())
                        {
                            SumTitleOne.Text = ("记录数: ");
                            SumValueOne.Text = RowCount.ToString();
                        }
                        else
                        {
                            string[] list = (Report_SumColumn1).Split(new char[] { '/' });
                            SumTitleOne.Text = (list[0] + ":");
                            SumValueOne.Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(Report_SumColumn1_Value.ToString());
                        }
                        IsShowSum = true;
                    }


                    // When the first slot is in use, Report_SumColumn2 goes into the second slot
                    // by the same rule.
                    if (Report_SumColumn2.Trim() != "")
                    {
                        if (IsShowSum)
                        {
                            if (Report_SumColumn2.Trim().ToUpper() == ("记录数").ToUpper())
                            {
                                SumTitleTwo.Text = ("记录数: ");
                                SumValueTwo.Text = RowCount.ToString();
                            }
                            else
                            {
                                string[] list = (Report_SumColumn2).Split(new char[] { '/' });
                                SumTitleTwo.Text = (list[0] + ":");
                                SumValueTwo.Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(Report_SumColumn2_Value.ToString());
                            }
                        }
                        else
                        {
                            if (Report_SumColumn1.Trim().ToUpper() == ("记录数").ToUpper())
                            {
                                SumTitleOne.Text = ("记录数: ");
                                SumValueOne.Text = RowCount.ToString();
                            }
                            else
                            {
                                string[] list = (Report_SumColumn1).Split(new char[] { '/' });
                                SumTitleOne.Text = (list[0] + ":");
                                SumValueOne.Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(Report_SumColumn1_Value.ToString());
                            }
                        }
                    }
                    try { Query_ProgressDialog.Dismiss(); }
                    catch { }
                }));
                #endregion
            }
            catch (Exception ex)
            {
                // The dialog is dismissed in all cases. A cancel, recognised by its message, ends
                // quietly; every other error is shown with its message.
                RunOnUiThread(new Action(() =>
                {
                    try { Query_ProgressDialog.Dismiss(); } catch { }
                    if (ex.Message != "正在查询终止操作！")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "报表查询报错", "单据报表", true);
                    }
                }));
            }
        }
        #endregion
        //点击选择控件与Lable触发事件
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DateCtrl_FocusChange(object e, Android.Views.View.FocusChangeEventArgs s)
        {
            // DateCtrl_FocusChange ignores the first event it ever receives, as well as null
            // senders and focus loss; every other focus gain opens DateCtrl_ShowDialog, and errors
            // are shown.
            if (IsFirstDateFocus) { IsFirstDateFocus = false; return; }
            if (e == null) { return; }
            if (s.HasFocus == false) { return; }
            try
            {
                DateCtrl_ShowDialog(e, null);
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "显示日期对话框时报错。", true);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DateCtrl_ShowDialog(object e, System.EventArgs s)
        {
            // Works like DateTime_OnClick, but an empty edit is seeded with Bill_StartDate instead
            // of failing to parse. On 确定 it also compares the first two TimeCtrlList edits, and
            // shows a message when the end date is earlier than the start; the picked date is kept
            // either way.
            try
            {
                EditText DateTimeCtrl = (EditText)e;

                //隐藏输入键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(DateTimeCtrl.WindowToken, 0);
                imm.Dispose();
                DateTime Date_now;
                if (DateTimeCtrl.Text != "")
                {
                    Date_now = Convert.ToDateTime(DateTimeCtrl.Text);
                }
                else
                {
                    Date_now = FentaRix.Global_Variables.CommonVariable.Bill_StartDate;
                }
                DatePicker NewDataPicker = new DatePicker(this);
                NewDataPicker.CalendarViewShown = false; NewDataPicker.DateTime = Date_now;

                User_Dialog ud = new User_Dialog(this, Resource.Style.MyDialog);
                ud.SetTitle("选择日期");
                ud.SetMessageView(NewDataPicker);
                ud.SetButton1("取消", (sender1, e1) =>
                {
                });
                ud.SetButton2("今　天", (sender1, e1) =>
                {
                    DateTimeCtrl.Text = DateTime.Today.ToString("yyyy-MM-dd");
                });
                ud.SetButton3("确定", (sender1, e1) =>
                {
                    DateTimeCtrl.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                    if (TimeCtrlList.Count > 1)
                    {
                        FentaRix.Struct_Class.CtrlMessage ctrl1 = TimeCtrlList[0];
                        FentaRix.Struct_Class.CtrlMessage ctrl2 = TimeCtrlList[1];
                        if (((EditText)(ctrl1.CtrlName)).Text.Trim() != "" && ((EditText)(ctrl2.CtrlName)).Text.Trim() != "")
                        {
                            // DateTime.Parse throws on text that is not a date, and the error is
                            // swallowed inside the dialog callback.
                            DateTime StartTime = DateTime.Parse((((EditText)(ctrl1.CtrlName)).Text).ToString());
                            if (DateTime.Parse((((EditText)(ctrl2.CtrlName)).Text).ToString()) < StartTime)
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "会话报表查询时，起始日期不能大于结束日期。", "", "", true);
                            }
                        }
                    }
                });

                ud.Show();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "显示日期对话框时报错。", true);
            }
        }
        /// <summary>
        /// Shows every filter caption with its current check state. On confirm the checked captions
        /// are mapped back to their full Filers entries (case-insensitive caption match, last match
        /// wins), joined with commas, saved under ReportName plus "_SelectFilter", and rebuilt with
        /// Fill_Ctrl_M. Both arguments are ignored; label taps pass null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //标签点击
        public void FindCtrlLable_Click(object sender, View.LongClickEventArgs e)
        {
            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle("选择需要的列");
            ShowList.SetListView_Multiselect(Filer_Captions, CheckedItems, new EventHandler((ss, ee) =>
            {
                int z = 0;
                string New_Filter = "";
                bool IsFirstValue = true;
                for (int i = 0; i < ShowList.ListItemChecked.Length; i++)
                {
                    if (ShowList.ListItemChecked[i])
                    {
                        // Searches the full Filers list, which may include the date entry, so the
                        // caption at position i maps back to its entry wherever it sits.
                        int index = -1;
                        for (int j = 0; j < Filers.Length; j++)
                        {
                            string[] list2 = Filers[j].ToString().Split(new char[] { '/' });
                            if (Filer_Captions[i].ToUpper() == list2[0].ToUpper())
                            {
                                index = j;
                            }
                        }
                        if (index > -1)
                        {
                            z++;
                            if (IsFirstValue)
                            {
                                New_Filter = Filers[index];
                                IsFirstValue = false;
                            }
                            else
                            {
                                New_Filter = New_Filter + "," + Filers[index];
                            }
                        }
                    }
                }
                // Removes the old rows before Fill_Ctrl_M adds new ones, because Fill_Ctrl_M does
                // not clear the layout itself.
                Filter_Layout.RemoveAllViews();
                // With nothing checked, the first caption is checked again and its entry is used,
                // so at least one filter row plus the button row always remain.
                if (z <= 0)
                {
                    for (int j = 0; j < Filers.Length; j++)
                    {
                        string[] list2 = Filers[j].ToString().Split(new char[] { '/' });
                        if (Filer_Captions[0].ToUpper() == list2[0].ToUpper())
                        {
                            ShowList.ListItemChecked[0] = true;
                            New_Filter = Filers[j];
                        }
                    }
                }
                //记录新的过滤条件
                Last_SelectFiler = New_Filter;

                try
                {
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, ReportName + "_SelectFilter", Last_SelectFiler, true, "");
                }
                catch { }


                //重新过滤
                string[] list = New_Filter.Split(new char[] { ',' });
                // Adopts the dialog's array, so the next dialog opens with these checks.
                CheckedItems = ShowList.ListItemChecked;
                Fill_Ctrl_M(list);
            }));
            ShowList.Show();
        }
        /// <summary>
        /// Comma-joined full filter entries chosen last time; it is stored per report and read in
        /// OnCreate.
        /// </summary>
        private string Last_SelectFiler = "";
        //设置控件-上一次的选择的过滤条件            
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Set_Last_SelectFiler()
        {
            // Restores the saved filter choice. A caption counts as checked when its text appears
            // anywhere in the saved string, so the match is by substring, not by whole entry. The
            // saved entries themselves are passed to Fill_Ctrl_M.
            if (Last_SelectFiler != "")
            {
                Filter_Layout.RemoveAllViews();
                string[] list = Last_SelectFiler.Split(new char[] { ',' });
                for (int j = 0; j < Filer_Captions.Length; j++)
                {
                    if (Last_SelectFiler.Contains(Filer_Captions[j].ToString()))
                    {
                        CheckedItems[j] = true;
                    }
                    else
                    {
                        CheckedItems[j] = false;
                    }
                }
                Fill_Ctrl_M(list);
            }
        }
        /// <summary>
        /// Builds one inflated row per entry plus a final query-button row, adding each row's
        /// CtrlMessage to Find_CtrlList in the same order. Callers must clear Filter_Layout first,
        /// as FindCtrlLable_Click and Set_Last_SelectFiler do. An exception stops the loop, and
        /// rows already added stay.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //创建过滤条件控件
        public virtual void Fill_Ctrl_M(string[] list)
        {
            #region 初始化选择框
            try
            {
                // Cleared here so that the list and the rows added below stay in step, and list
                // positions match the indexes sent by Btn_SelectClick.
                Find_CtrlList.Clear();
                IsHasBarCodeCtrl = false;
                Ctrl_BarCode = null;

                //末尾加入查询按钮行
                string[] newStr = new string[list.Length + 1];
                for (int i = 0; i < list.Length; i++)
                {
                    newStr[i] = list[i];
                }
                // "条幅插入//" splits into the caption "条幅插入", an empty column and an empty type, so
                // the last row is an ordinary edit whose select button later becomes the query
                // button.
                newStr[list.Length] = "条幅插入//";
                list = newStr;

                for (int i = 0; i < list.Length; i++)
                {
                    string[] ListFis2 = (string[])list[i].ToString().Split(new char[] { '/' });
                    if (ListFis2[0] != null)
                    {
                        string CtrlName = ListFis2[0];
                        // An entry without a "/" throws here and ends the build.
                        string ColumnName = ListFis2[1];
                        string DataType = "String";
                        string QueryType = "";
                        try
                        {
                            // Query type, input mode and data source are optional; a missing part
                            // leaves "", which turns customisation off for the row.
                            QueryType = ListFis2[3];
                        }
                        catch { }
                        string InputMode = "";
                        try
                        {
                            InputMode = ListFis2[4];
                        }
                        catch { }
                        string DataSource = "";
                        try
                        {
                            DataSource = ListFis2[5];
                        }
                        catch { }
                        //构造类
                        FentaRix.Struct_Class.CtrlMessage FindCtrl = new FentaRix.Struct_Class.CtrlMessage();
                        FindCtrl.CtrlType = "Edit_Text";
                        FindCtrl.DataType = DataType;
                        FindCtrl.ColumnType = "线索长度";

                        View newCtrlView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        TableRow U_TableRow = (TableRow)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView Label = (TextView)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText EText = (EditText)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button Btn_Delete = (Button)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button Btn_Enter = (Button)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button Btn_Select = (Button)newCtrlView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                        Btn_Enter.Visibility = ViewStates.Gone;
                        Btn_Select.Visibility = ViewStates.Gone;
                        Btn_Delete.Visibility = ViewStates.Gone;

                        // Labels widen with the system text size, by six units per text-size step,
                        // on top of a 120-unit base converted by GetAndroid_Width.
                        Label.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(120) + FentaRix.Global_Variables.CommonVariable.System_TextSize * 6);

                        Label.TextSize = this.Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                        if (CtrlName == "")
                        {
                            Label.Text = "";
                        }
                        else
                        {
                            Label.Text = CtrlName + ":";
                        }
                        EText.TextSize = this.Ctrl_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;

                        EText.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(this.Ctrl_Hight + FentaRix.Global_Variables.CommonVariable.System_TextSize * 2);
                        // The whole entry is kept in the Tag, because ComBox_OnClick reads its
                        // parts back from there.
                        EText.Tag = list[i].ToString();
                        EText.SetSingleLine(true);

                        // Date rows open the picker and start at today; all other rows run the
                        // query when Enter is released, through EText_KeyUpEvent.
                        if (ListFis2[2].ToString().ToUpper() == ("Date").ToUpper())
                        {
                            EText.SetCursorVisible(false); EText.InputType = Android.Text.InputTypes.Null;
                            EText.Click += new EventHandler(DateTime_OnClick);
                            EText.Text = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                        else //非Date
                        {
                            FentaRix.EditTextKeyListener keyListener = new FentaRix.EditTextKeyListener();
                            keyListener.KeyUpEvent += new FentaRix.KeyEventHander(EText_KeyUpEvent);
                            EText.SetOnKeyListener(keyListener);
                        }
                        try
                        {
                            // Obj2 is the entry's type, used as the SQL parameter type in
                            // temp-table mode, and Obj3 is its optional seventh part, used as the
                            // default value when the edit is empty.
                            FindCtrl.Obj2 = ListFis2[2];
                        }
                        catch { }
                        try
                        {
                            FindCtrl.Obj3 = ListFis2[6];
                        }
                        catch { }


                        // A column name of "启用" disables the edit.
                        if (ColumnName.ToString() == ("启用"))
                        {
                            EText.Enabled = false;
                        }
                        FindCtrl.Ctrl_Button = Btn_Select;
                        FindCtrl.Ctrl_Button_Del = Btn_Delete;
                        FindCtrl.Ctrl_Button_Enter = Btn_Enter;
                        FindCtrl.CtrlName = EText;
                        FindCtrl.ReturnID = "";
                        // Obj1 is the column name; Run_Query uses it as the MFilters key and as
                        // the left side of each predicate.
                        FindCtrl.Obj1 = ColumnName;
                        //过滤条件定制化
                        if (QueryType != "" && InputMode != "" && DataSource != "")
                        {

                            try
                            {
                                string ShowText = "";
                                DataRow[] ComBoxDataRow_List = null;
                                if (QueryType != "自动")
                                {
                                    ShowText = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Query"].Select("QueryCaption='" + QueryType + "'")[0]["ReportID"].ToString();
                                    try
                                    {
                                        if (InputMode == "特定")
                                        {
                                            ComBoxDataRow_List = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].Select("ReportCaption='" + ShowText + "' and FilerCaption='" + DataSource + "'");
                                        }
                                        else
                                        {
                                            ComBoxDataRow_List = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control_Ctrl"].Select("ReportCaption='" + ShowText + "' and FilerCaption='" + DataSource + "'");
                                        }

                                    }
                                    catch { }
                                }
                                DataRow ComBoxDataRow = null;
                                if (InputMode == "默认")
                                {
                                    if (Report_Interface != null)
                                    {
                                        try
                                        {
                                            if (Report_Interface != null)
                                            {
                                                // DataType is always "String" here, so the hook
                                                // receives String for every row.
                                                ComBoxDataRow = Report_Interface.Set_Report_Control_DataRow(ReportName, CtrlName, ColumnName, DataSource, DataType, FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Control"].NewRow());
                                            }
                                        }
                                        catch { throw new Exception("Report_Control_DataRow获取控件行时出错"); }
                                    }
                                    if (ComBoxDataRow == null) { throw new Exception("未获取到控件行"); }
                                }
                                else
                                {
                                    if (ComBoxDataRow_List == null) { throw new Exception("未获取到控件行"); }
                                    if (ComBoxDataRow_List.Length == 0) { throw new Exception("未获取到控件行"); }
                                    ComBoxDataRow = ComBoxDataRow_List[0];
                                }
                                // Kept on the row so that OnActivityResult can read ResultSQL from
                                // it later.
                                FindCtrl.Ctrl_DataRow = ComBoxDataRow;


                                // Combox rows become tap-only: a tap opens ComBox_OnClick's list,
                                // and typing is blocked.
                                if (ComBoxDataRow["ControlType"].ToString().ToUpper() == ("Combox").ToUpper())
                                {
                                    EText.Click += new EventHandler(ComBox_OnClick);
                                    EText.InputType = Android.Text.InputTypes.Null;
                                    EText.SetCursorVisible(false);

                                    FindCtrl.CtrlType = "Combox";
                                    FindCtrl.DataType = DataType;
                                    FindCtrl.ColumnType = "";

                                }
                                // Time rows keep typing enabled but use the select button. The
                                // button's Tag gets the row index i, which equals this row's
                                // position in Find_CtrlList, and Edit_FocusChange puts back the
                                // picked text when the edit loses focus.
                                if (ComBoxDataRow["ControlType"].ToString().ToUpper() == ("Time").ToUpper())
                                {
                                    FindCtrl.CtrlType = "Time";
                                    FindCtrl.DataType = DataType;
                                    FindCtrl.ColumnType = "";

                                    EText.FocusChange += new EventHandler<View.FocusChangeEventArgs>(Edit_FocusChange);
                                    Btn_Select.Tag = list[i] + "/" + i.ToString();
                                    Btn_Select.Click += new EventHandler(Btn_SelectClick);
                                }
                            }
                            catch
                            {
                            }


                        }

                        // Clearing leaves ReturnID as it was; Run_Query reads only the edit text.
                        Btn_Delete.Click += new EventHandler((s, e) =>
                        {
                            EText.Text = "";
                            FindCtrl.ShowText = "";
                        });


                        // Adjusts the row when focus changes. A focused row gets the focused
                        // background and shows delete, plus the select button for Time rows and
                        // the button row, and the edit is narrowed by the button's width and
                        // margins. An unfocused row hides its buttons except the query button.
                        EText.FocusChange += new EventHandler<View.FocusChangeEventArgs>((s, e) =>
                        {
                            try
                            {
                                LinearLayout MainLayout = FindViewById<LinearLayout>(Resource.Id.ReportFrm_Main_Layout);
                                int Layout_Margin = ((ViewGroup.MarginLayoutParams)MainLayout.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)MainLayout.LayoutParameters).RightMargin;
                                int Button_Width = 0;
                                if (FindCtrl.Ctrl_Button != null)
                                {
                                    // The button's width plus its margins, subtracted below so the
                                    // edit and button fit the screen width.
                                    Button_Width = ((ViewGroup.MarginLayoutParams)FindCtrl.Ctrl_Button.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)FindCtrl.Ctrl_Button.LayoutParameters).RightMargin + FindCtrl.Ctrl_Button.LayoutParameters.Width;
                                }
                                if (EText.IsFocused)
                                {
                                    U_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                                    if (FindCtrl.Ctrl_Button_Enter != null) { FindCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone; }
                                    if (FindCtrl.Ctrl_Button_Del != null) { FindCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone; }
                                    if (FindCtrl.Ctrl_Button != null) { FindCtrl.Ctrl_Button.Visibility = ViewStates.Gone; }
                                    if (FindCtrl.CtrlType.ToUpper() == ("Time").ToUpper())
                                    {
                                        if (FindCtrl.Ctrl_Button_Del != null) { FindCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                                        if (FindCtrl.Ctrl_Button != null) { FindCtrl.Ctrl_Button.Visibility = ViewStates.Visible; }
                                        EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin - Button_Width - 5;
                                    }
                                    else if (FindCtrl.CtrlType.ToUpper() == ("Select").ToUpper() || FindCtrl.CtrlType.ToUpper() == ("Button").ToUpper())
                                    {
                                        if (FindCtrl.Ctrl_Button_Del != null) { FindCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                                        if (FindCtrl.Ctrl_Button != null) { FindCtrl.Ctrl_Button.Visibility = ViewStates.Visible; }
                                        EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin - Button_Width - 5;
                                    }
                                    else
                                    {
                                        if (FindCtrl.Ctrl_Button_Del != null) { FindCtrl.Ctrl_Button_Del.Visibility = ViewStates.Visible; }
                                        EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin;
                                        // Obj3 is read when the event fires, so the button-row
                                        // marker set after this handler was attached is already in
                                        // place.
                                        if ((string)FindCtrl.Obj3 == "条幅插入")
                                        {
                                            FindCtrl.Ctrl_Button.Visibility = ViewStates.Visible;
                                            EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin - Button_Width - 5;
                                        }
                                    }
                                }
                                else
                                {
                                    U_TableRow.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                                    if (FindCtrl.Ctrl_Button_Enter != null) { FindCtrl.Ctrl_Button_Enter.Visibility = ViewStates.Gone; }
                                    if (FindCtrl.Ctrl_Button_Del != null) { FindCtrl.Ctrl_Button_Del.Visibility = ViewStates.Gone; }
                                    if (FindCtrl.Ctrl_Button != null) { FindCtrl.Ctrl_Button.Visibility = ViewStates.Gone; }
                                    if ((string)FindCtrl.Obj3 == "条幅插入")
                                    {
                                        FindCtrl.Ctrl_Button.Visibility = ViewStates.Visible;
                                        EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin - Button_Width - 5;
                                    }
                                    else
                                    {
                                        EText.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Margin;
                                    }
                                }
                            }
                            catch { }
                        });

                        Filter_Layout.AddView(newCtrlView);


                        Find_CtrlList.Add(FindCtrl);

                        #region 标签点击
                        // In temp-table mode on non-PDA devices the labels open no column dialog,
                        // because every filter row is always shown.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsPDA || !Report_Select_SqlStr.ToUpper().Contains("create table".ToUpper()) && !Report_Select_SqlStr.ToUpper().Contains("Create #temp".ToUpper()))
                        {
                            Label.Click += new EventHandler((s,e)=> {
                                InputMethodManager imm2 = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                imm2.HideSoftInputFromWindow(Label.WindowToken, 0);
                                imm2.Dispose();
                                FindCtrlLable_Click(null, null);
                            });
                        }
                        #endregion


                        // An empty string instead of null lets the (string)Obj3 comparisons and
                        // default-value reads work for every row.
                        if (FindCtrl.Obj3 == null) { FindCtrl.Obj3 = ""; }
                        // The last row is always the appended button row; its select button runs
                        // the query and stays visible.
                        if (i == list.Length - 1)
                        {
                            //最后一行为查询按钮
                            FindCtrl.Obj3 = "条幅插入";
                            Btn_Select.Click += new EventHandler(Query_Click);
                            Btn_Select.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "显示日期对话框时报错。", true);
            }
            #endregion
        }

        #region 显示指定的过滤条件
        /// <summary>
        /// Runs the query when Enter is released in a filter edit, and consumes that key. A null
        /// event is treated as Enter; all other keys return false so normal editing continues.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EText_KeyUpEvent(Android.Views.View v, Android.Views.KeyEvent e)
        {
            try
            {
                Keycode KeyCode;
                if (e == null)
                {
                    KeyCode = Keycode.Enter;
                }
                else
                {
                    KeyCode = e.KeyCode;
                }
                if (KeyCode == Keycode.Enter)
                {
                    try
                    {
                        Query_Click(null, null);
                    }
                    catch { }
                    return true;
                }
                else { return false; }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "过滤条件快取填写Edit报错.", "", true);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// On focus loss of a Time row, empty text clears ShowText and ReturnID. Other text is
        /// reset to the last value picked through Select_Activity, unless Is_U_Button allows free
        /// typing, in which case the typed text becomes ShowText. Focus gain and rows without a
        /// matching CtrlMessage are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //报表TextBox与选择框失去焦点后进行焦点还原
        public void Edit_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (sender == null) { return; }
            if (e.HasFocus)
            {
                return;
            }
            try
            {
                EditText newSender = (EditText)sender;
                //隐藏输入键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(((EditText)sender).WindowToken, 0);
                imm.Dispose();
                FentaRix.Struct_Class.CtrlMessage FindCtrl = null;
                for (int j = 0; j < Find_CtrlList.Count; j++)
                {
                    // Finds the row by comparing its EditText reference; if several rows match,
                    // the last one wins.
                    if ((Find_CtrlList[j].CtrlName).Equals(newSender))
                    {
                        FindCtrl = Find_CtrlList[j];
                    }
                }
                if (FindCtrl == null) { return; }
                if (FindCtrl.CtrlType.ToUpper() == ("Time").ToUpper())
                {
                    if (newSender.Text == "")
                    {
                        FindCtrl.ShowText = "";
                        FindCtrl.ReturnID = "";
                    }
                    else
                    {
                        if (!FindCtrl.Is_U_Button)
                        {
                            //与定值不符 ，执行还原定值
                            if (newSender.Text != FindCtrl.ShowText)
                            {
                                newSender.Text = FindCtrl.ShowText;
                            }
                        }
                        else
                        {
                            FindCtrl.ShowText = newSender.Text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "过滤条件快取控件失去焦点报错.", true);
            }
        }
    }

}
