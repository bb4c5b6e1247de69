/*
 * Runs a search-and-pick screen: it reads the query, filter list and column layout from
 * Global_Variables.Struct_SelectData and the intent extras, builds one input row per chosen
 * filter, and runs the search on a worker thread. Results appear either in a
 * DataGridView_MultiLine grid (when IsShowCheckBox is true) or in the ListView through a
 * GridViewAdapter. Results above Top_Model_RowNum rows are paged. The picked row goes into
 * Struct_SelectData.Select_DataRow, or the checked rows into SelectDataTable, and IsSelect is set
 * before the activity finishes. Calls run in this order: OnCreate, SetSearchSelect, the search
 * button, ExecuteSelect on the worker, then ResetWindow or ShowNoData back on the UI thread.
 * TemporaryIsClearFind is the cancel flag shared by the progress dialog and the worker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Text;

using Button = Android.Widget.Button;
using CheckBox = Android.Widget.CheckBox;
using ListView = Android.Widget.ListView;
using TextView = Android.Widget.TextView;
using Thread = System.Threading.Thread;
using FentaRix;
using static FentaRix.Struct_Class;
namespace XH_Bill
{
    [Activity(Label = "查询选择", Icon = "@drawable/Select")]
    public class Select_Activity : Activity
    {
        /// <summary>
        /// Multi-line grid, created only when IsShowCheckBox is true; in list mode it stays null
        /// and searchLv shows the results instead.
        /// </summary>
        DataGridView_MultiLine gridViewControl;
        /// <summary>
        /// Set to true when the no-primary-key paging path has filled the temporary table.
        /// </summary>
        bool PDA_IsBack;
        /// <summary>
        /// Latest query result, replaced on every search. Its Clone() gives the schema for
        /// Struct_SelectData.SelectDataTable, and it is disposed when a selection closes the
        /// screen.
        /// </summary>
        DataTable New_DataSourceTable;
        /// <summary>
        /// Set from the intent. When true, OnCreate fills the first filter with the passed keyword
        /// and starts a search, ExecuteSelect appends OtherFiler, and ResetWindow picks the result
        /// on its own when exactly one row comes back; ResetWindow and ShowNoData then clear it.
        /// </summary>
        bool IsAutoFind;
        /// <summary>
        /// Recreated for each search and dismissed by ResetWindow or by the worker's error path.
        /// </summary>
        User_ProgressBarDialog Progress_Dialog;
        TextView txtResRows;
        ListView searchLv;
        TextView Text_SelectType;
        /// <summary>
        /// Chooses the LIKE pattern that ExecuteSelect builds for every filled filter box.
        /// </summary>
        SelectType SelectTypeValue;
        /// <summary>
        /// Chooses which table in DataSet_XML_Message, Android_SelectSettingTable or
        /// Android_SelectSettingFileTable, holds the saved column layout for this screen.
        /// </summary>
        bool IsSelectSettingTable;
        LinearLayout LinearLayout_SelectFiler;
        /// <summary>
        /// Display labels ("name是:"), one per FilerList entry, in the same order as New_DataFiler
        /// and FindCtrlArray.
        /// </summary>
        string[] New_DataGroup;
        /// <summary>
        /// Column part of each FilerList entry; a combined entry holds several columns joined with
        /// '+'.
        /// </summary>
        string[] New_DataFiler;
        /// <summary>
        /// Checked state of each filter in the filter chooser dialog, indexed like New_DataGroup.
        /// </summary>
        bool[] FindCtrlArray;
        /// <summary>
        /// Text box of the first filter row; auto-find writes the keyword here and ExecuteSelect
        /// rejects single quotes typed into it.
        /// </summary>
        EditText Find_EditText;
        TextView Find_LableName;
        /// <summary>
        /// Search button of the last filter row; auto-find triggers it with CallOnClick.
        /// </summary>
        Button FindCtrlButton;
        PopupMenu popupMenu = null;
        /// <summary>
        /// Worker thread running ExecuteSelect. A new one starts only when none exists or the
        /// previous one is not in the Running state.
        /// </summary>
        Thread SelectThread;

        /// <summary>
        /// Comma-separated "label是:/column" entries for the filters the user chose, stored per
        /// paramsql under "Select_&lt;paramsql&gt;_DataFiler".
        /// </summary>
        private string Save_DataFiler = "";
        private string sqlparamsql = "";
        /// <summary>
        /// Result size above which only the first page is loaded and the pager in the adapter or
        /// grid fetches the rest.
        /// </summary>
        private int Top_Model_RowNum = 50; //达到多少切换模式
        /// <summary>
        /// Temporary SQLite table that holds the whole result when no PK_ index is found for
        /// paging; it is emptied before each new fill and when the screen closes.
        /// </summary>
        private string TempTableName = "Android_temp_Select";
        /// <summary>
        /// Key column for paging: the rowid alias in the temporary table, or the PK_ index name
        /// when one is found.
        /// </summary>
        private string TempKeyName = "MPKey";
        /// <summary>
        /// Text that must directly follow "top 1000" in SqlString for the Cgv_Checked column to be
        /// injected; it also names the PK_ entry looked up in sqlite_master.
        /// </summary>
        private string strTempDeleteSelect = "";
        private List<GridViewType> New_GoodsList = new List<GridViewType>();
        /// <summary>
        /// Dbtable value used to find this screen's saved column layout row; when it is empty,
        /// column editing is turned off.
        /// </summary>
        private string CtrlColumnName = "";
        /// <summary>
        /// DBase value paired with CtrlColumnName in the same settings lookup.
        /// </summary>
        private string CtrlColumnValue = "";
        private string strTempToViewDeleteSelect = "";
        private string StrDeleteSelect = "";
        /// <summary>
        /// Grid mode flag. It starts from Global_Variables.Is_DataGridView and is forced to true in
        /// OnCreate when the caller asks for checkboxes.
        /// </summary>
        private bool IsShowCheckBox = Global_Variables.Is_DataGridView; //显示选择项与表格式显示
        /// <summary>
        /// Minimum height of each filter text box.
        /// </summary>
        public int Ctrl_Height = 50;
        /// <summary>
        /// Label width in each filter row; the text box's left padding is this plus 5 so the text
        /// starts after the label.
        /// </summary>
        public int SetLabel_Width = 130;
        public Color Edit_Color = new Color(0, 5, 255);
        public Color HintTextColor = new Color(155, 155, 155);
        public short Ctrl_TextSize = 16;
        /// <summary>
        /// One CtrlMessage per visible filter row; ExecuteSelect reads each one's EditText and
        /// ReturnID column to build the WHERE clause.
        /// </summary>
        public List<CtrlMessage> Find_CtrlList = new List<CtrlMessage>();
        /// <summary>
        /// Cancel flag. Each search click sets it to true and the progress dialog button sets it to
        /// false. The worker checks it between steps and aborts through the silent sentinel
        /// exception.
        /// </summary>
        private bool TemporaryIsClearFind = true;
        /// <summary>
        /// Reads the intent extras and the shared settings, sets up the grid or the list, rewrites
        /// the shared SQL and column layout, builds the filter arrays and rows, then optionally
        /// starts an auto search; any exception leaves the screen partly built with no message.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Window features must be requested before SetContentView, which is why this call
            // comes before the layout is set.
            base.RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.SelectFrm);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            try
            {
                Button SelectFrm_BtnLeft = FindViewById<Button>(Resource.Id.SelectFrm_BtnLeft);
                SelectFrm_BtnLeft.Click += new EventHandler(Click_SelectFrm_BtnLeft);
                Button SelectFrm_BtnRight = FindViewById<Button>(Resource.Id.SelectFrm_BtnRight);
                SelectFrm_BtnRight.SetBackgroundResource(Resource.Drawable.action_menu);
                SelectFrm_BtnRight.Click += new EventHandler(delegate (object s, EventArgs e)
                {
                    ShowPopupMenu(SelectFrm_BtnRight);
                });

                TextView SelectFrm_title_TextView = FindViewById<TextView>(Resource.Id.SelectFrm_title_TextView);

                LinearLayout_SelectFiler = FindViewById<LinearLayout>(Resource.Id.SelectFrm_SelectFiler);
                try
                {
                    // paramsql names this query; it is used in the title, the saved filter key and
                    // the sort settings file name.
                    sqlparamsql = Intent.GetStringExtra("paramsql");
                    Title = "[" + sqlparamsql + "]选择框";
                    SelectFrm_title_TextView.Text = Title;
                    try
                    {
                        // Restores the filter choice last saved by FindCtrlLable_Click for this
                        // paramsql; an empty default means only the first filter is shown.
                        Save_DataFiler = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "Select_" + sqlparamsql + "_DataFiler", "");
                    }
                    catch { }
                }
                catch { }
                //搜索关键字
                string StrSelName = "";
                try
                {
                    StrSelName = Intent.GetStringExtra("selname");
                }
                catch { }
                //是否自动查询
                try
                {
                    IsAutoFind = Intent.GetBooleanExtra("HhqSqNL9JN", false);
                }
                catch { }
                try
                {
                    IsAutoFind = Intent.GetBooleanExtra("HhqSqNL9JN", false);
                }
                catch { }
                try
                {
                    strTempDeleteSelect = Intent.GetStringExtra("deleteselect");
                }
                catch { }
                try
                {
                    strTempToViewDeleteSelect = Intent.GetStringExtra("deleteselect2view");
                }
                catch { }
                try
                {
                    StrDeleteSelect = Intent.GetStringExtra("deleteselect2");
                }
                catch { }
                // Missing extras come back as null; they are turned into "" so the later
                // concatenations and comparisons with "" work.
                try
                {
                    if (strTempToViewDeleteSelect == null)
                    {
                        strTempToViewDeleteSelect = "";
                    }
                    if (StrDeleteSelect == null)
                    {
                        StrDeleteSelect = "";
                    }
                }
                catch { }
                try
                {
                    // The flag chooses the settings table; the two strings are the Dbtable and
                    // DBase keys of the saved column layout.
                    IsSelectSettingTable = Intent.GetBooleanExtra("HhqSqNL9G0", false);
                    CtrlColumnName = Intent.GetStringExtra("HhqSqNL9G1");
                    CtrlColumnValue = Intent.GetStringExtra("HhqSqNL9G2");
                }
                catch { }
                if (CtrlColumnName == null)
                {
                    CtrlColumnName = "";
                }
                if (CtrlColumnValue == null)
                {
                    CtrlColumnValue = "";
                }
                //显示选项(CheckBox)  & 列表式显示
                if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                {
                    IsShowCheckBox = true;
                }
                Text_SelectType = FindViewById<TextView>(Resource.Id.Select_Text_SelectType);
                // Exact match is the default when the stored text is missing or matches none of
                // the four labels; the label text doubles as the state that OnSelectType_Click
                // cycles through.
                SelectTypeValue = SelectType.Exactly;
                try
                {
                    string StrSelectTypeValue = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "HhqSqNL9N0", "").ToString();
                    switch (StrSelectTypeValue)
                    {
                        case "精确查询:":
                            SelectTypeValue = SelectType.Exactly;
                            Text_SelectType.Text = "精确查询:";
                            break;
                        case "弱链查询:":
                            SelectTypeValue = SelectType.Weak;
                            Text_SelectType.Text = "弱链查询:";
                            break;
                        case "强链查询:":
                            SelectTypeValue = SelectType.Strong;
                            Text_SelectType.Text = "强链查询:";
                            break;
                        case "全表查询:":
                            SelectTypeValue = SelectType.SetUp;
                            Text_SelectType.Text = "全表查询:";
                            break;
                    }
                    Text_SelectType.Click += new EventHandler(OnSelectType_Click);
                }
                catch { }
                searchLv = FindViewById<ListView>(Resource.Id.Select_ListView1);
                LinearLayout FowmLayoutSelect = FindViewById<LinearLayout>(Resource.Id.Select_Layout);
                Button Btn_Enter = FindViewById<Button>(Resource.Id.SelectFrm_Btn_Enter);
                txtResRows = FindViewById<TextView>(Resource.Id.SelectFrm_TxtNum);
                searchLv.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                //创建视图表格
                if (IsShowCheckBox)
                {
                    try
                    {
                        // When a saved layout row exists for DBase/Dbtable, its CField replaces
                        // ShowColumnList2, so columns the user changed earlier come back.
                        if (CtrlColumnName != "" && CtrlColumnValue != "")
                        {
                            DataRow[] dataRow;
                            if (IsSelectSettingTable)
                            {
                                dataRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Android_SelectSettingTable"].Select("DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                            }
                            else
                            {
                                dataRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Android_SelectSettingFileTable"].Select("DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                            }
                            if (dataRow.Length != 0) //存在就修改
                            {
                                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = dataRow[0]["CField"].ToString();
                            }
                        }
                    }
                    catch { }
                    // Grid mode hides the ListView and puts the grid into the container so that it
                    // fills it.
                    searchLv.Visibility = ViewStates.Gone;
                    LinearLayout ListView1 = FindViewById<LinearLayout>(Resource.Id.Select_LinearLayout_ListView1);
                    gridViewControl = new DataGridView_MultiLine(this);
                    ListView1.AddView(gridViewControl);
                    gridViewControl.LayoutParameters.Height = LinearLayout.LayoutParams.MatchParent;
                    gridViewControl.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
                    gridViewControl.IsShow_SumRow = false;
                    gridViewControl.IsShow_RowSN = true;
                    gridViewControl.DataRow_Height = 40;
                    if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                    {
                        // Adds a selection checkbox column bound to the Cgv_Checked field that the
                        // SQL rewrite below injects.
                        gridViewControl.SetRowSelect_Format(FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox, 40, "Cgv_Checked", false, 30);
                    }
                    //设置显示列
                    if (FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 == "")
                    {
                        for (int columnSelectIndex = 0; columnSelectIndex < FentaRix.Global_Variables.Struct_SelectData.ShowColumnList.Count; columnSelectIndex++)
                        {
                            FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 += ";" + FentaRix.Global_Variables.Struct_SelectData.ShowColumnList[columnSelectIndex].Replace('&', '|').Replace(',', '|');
                        }
                    }
                    try
                    {
                        if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                        {
                            // Adds the checkbox column at the front if it is missing, e.g.
                            // "Cgv_Checked/123;Name/GName"; the check ignores case so it is not
                            // added twice.
                            if (!FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2.ToUpper().Contains("Cgv_Checked".ToUpper()))
                            {
                                FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "Cgv_Checked/123" + FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2;
                            }
                            // Adds a constant 0 column named Cgv_Checked to the shared SQL so
                            // every row has a checkbox field. The text only matches when "top
                            // 1000", "distinct top 1000" or "*from" is directly followed by
                            // strTempDeleteSelect.
                            if (!FentaRix.Global_Variables.Struct_SelectData.SqlString.ToUpper().Contains("Cgv_Checked".ToUpper()))
                            {
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("top 1000" + strTempDeleteSelect, "top 1000  0 as Cgv_Checked" + strTempDeleteSelect);
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("distinct top 1000" + strTempDeleteSelect, "top 1000  0 as Cgv_Checked" + strTempDeleteSelect);
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("*from" + strTempDeleteSelect, "*, 0 as Cgv_Checked from" + strTempDeleteSelect);
                            }
                            // Second pass for capitalized keywords ("Top", "Distinct Top",
                            // "*From"); it runs only if the lower-case pass inserted nothing.
                            if (!FentaRix.Global_Variables.Struct_SelectData.SqlString.ToUpper().Contains("Cgv_Checked".ToUpper()))
                            {
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("Top 1000" + strTempDeleteSelect, "top 1000  0 as Cgv_Checked" + strTempDeleteSelect);
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("Distinct Top 1000" + strTempDeleteSelect, "top 1000  0 as Cgv_Checked" + strTempDeleteSelect);
                                FentaRix.Global_Variables.Struct_SelectData.SqlString = FentaRix.Global_Variables.Struct_SelectData.SqlString.Replace("*From" + strTempDeleteSelect, "*, 0 as Cgv_Checked From" + strTempDeleteSelect);
                            }
                        }
                    }
                    catch { }
                    gridViewControl.SetDataGroidColumn(FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2);
                    // Column editing is offered only when a layout key was passed;
                    // DataGrid_Changed_Column saves the change back to the settings row.
                    if (CtrlColumnName != "")
                    {
                        //修改字段按钮
                        gridViewControl.ChangeColumn_ReductionButton = false;
                        //修改字段事件
                        gridViewControl.ChangedColumnList_Event += new EventHandler(DataGrid_Changed_Column);
                    }
                    else
                    {
                        gridViewControl.IsChangeColumn = false;
                    }
                    if (gridViewControl.DataGrid_ListView != null)
                    {
                        gridViewControl.DataListView_ItemClick += (ListView_ItemClick);
                    }
                }
                New_GoodsList = new List<GridViewType>();
                // In single-pick mode a row tap returns the result, so the Enter button is removed
                // from the layout.
                if (!FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                {
                    FowmLayoutSelect.RemoveView(Btn_Enter);
                }
                //判断查询过滤器参数是否存在问题
                if (FentaRix.Global_Variables.Struct_SelectData.FilerList == "")
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未传入:FilerList参数", "", "", true);
                    return;
                }
                if (FentaRix.Global_Variables.Struct_SelectData.SqlString == "")
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未传入:SqlString参数", "", "", true);
                    return;
                }
                if (FentaRix.Global_Variables.Struct_SelectData.ShowColumnList == null)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未传入:ShowColumnList参数", "", "", true);
                    return;
                }
                //判断查询过滤器
                string[] FilerArray = FentaRix.Global_Variables.Struct_SelectData.FilerList.Split(',');
                if (FilerArray.Length > 1)
                {
                    string StrKeyValue = "";
                    for (int FilerIndex = 0; FilerIndex < FilerArray.Length; FilerIndex++)
                    {
                        // Each entry must contain '/'; otherwise indexing [1] throws and the outer
                        // catch ends OnCreate silently.
                        string[] StrTemp = FilerArray[FilerIndex].ToString().Split('/');
                        StrKeyValue += StrKeyValue == "" ? StrTemp[1].ToString() : "+" + StrTemp[1].ToString();
                    }
                    StrKeyValue = "[FiKey]/" + StrKeyValue;
                    FentaRix.Global_Variables.Struct_SelectData.FilerList = StrKeyValue + "," + FentaRix.Global_Variables.Struct_SelectData.FilerList;
                    FilerArray = FentaRix.Global_Variables.Struct_SelectData.FilerList.Split(',');
                }
                //查询过滤器名称数组
                New_DataFiler = new string[FilerArray.Length];
                New_DataGroup = new string[FilerArray.Length];
                //查询过滤器按钮选中数组
                FindCtrlArray = new bool[FilerArray.Length];
                for (int FilerIndex = 0; FilerIndex < FilerArray.Length; FilerIndex++)
                {
                    string[] StrKeyFilerValue = FilerArray[FilerIndex].ToString().Split('/');
                    New_DataGroup[FilerIndex] = StrKeyFilerValue[0].ToString() + "是:";
                    New_DataFiler[FilerIndex] = StrKeyFilerValue[1].ToString();
                    if (FilerIndex == 0)
                    {
                        FindCtrlArray[FilerIndex] = true;
                    }
                    else
                    {
                        FindCtrlArray[FilerIndex] = false;
                    }
                }
                // The default is a single input row for the first entry, which is the combined one
                // when there are several filters.
                string[] StrOption = new string[] { FilerArray[0] };
                try
                {
                    // Restores the saved choice. Saved entries are compared with FilerArray
                    // ignoring case and "是:", so "名称是:/GName" matches "名称/GName". Matched filters
                    // are checked and become the rows shown; when nothing matches, every box stays
                    // unchecked and the default single row is kept.
                    if (Save_DataFiler != "")
                    {
                        FindCtrlArray[0] = false;
                        string[] tempFifterValue = Save_DataFiler.Split(',');
                        List<string> tempFifterList = new List<string>();
                        for (int tk1 = 0; tk1 < tempFifterValue.Length; tk1++)
                        {
                            for (int tk2 = 0; tk2 < FilerArray.Length; tk2++)
                            {
                                if (tempFifterValue[tk1].ToUpper().Replace("是:", "") == FilerArray[tk2].ToString().ToUpper().Replace("是:", ""))
                                {
                                    FindCtrlArray[tk2] = true;
                                    tempFifterList.Add(tempFifterValue[tk1]);
                                    break;
                                }
                            }
                        }
                        string temp2FifterString = "";
                        for (int tk1 = 0; tk1 < tempFifterList.Count; tk1++)
                        {
                            if (temp2FifterString == "")
                            {
                                temp2FifterString = tempFifterList[tk1];
                            }
                            else
                            {
                                temp2FifterString = temp2FifterString + "," + tempFifterList[tk1];
                            }
                        }
                        if (temp2FifterString != "")
                        {
                            StrOption = temp2FifterString.Split(',');
                        }
                        else
                        {
                            FindCtrlArray[0] = false;
                        }
                    }
                }
                catch { }
                //加载查询过滤器控件
                SetSearchSelect(StrOption);
                //事件
                searchLv.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(SetItem_Click);
                Btn_Enter.Click += new EventHandler(Click_Btn_Enter);
                // Auto-find puts the keyword in the first box and clicks the search button through
                // code, which goes through the same progress dialog and worker path as a manual
                // search.
                if (IsAutoFind)
                {
                    Find_EditText.Text = StrSelName;
                    FindCtrlButton.CallOnClick();
                }
                //设置字体大小
                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.Select_LinearLayout_ListView1), -100);
            }
            catch { }
        }
        /// <summary>
        /// 右上角菜单
        /// </summary>
        /// <param name="view"></param>
        private void ShowPopupMenu(View view)
        {
            try
            {
                // The menu is built once and reused; item id 1 opens the sort dialog in
                // popupMenu_MenuItemClick.
                if (popupMenu == null)
                {
                    popupMenu = new PopupMenu(this, view);
                    popupMenu.Menu.AddSubMenu(1, 1, 0, "排序设置");
                    popupMenu.MenuItemClick += new EventHandler<PopupMenu.MenuItemClickEventArgs>(popupMenu_MenuItemClick);
                }
                if (popupMenu != null)
                {
                    popupMenu.Show();
                }
            }
            catch { }
        }
        /// <summary>
        /// Lists the visible columns so one can be chosen for sorting. In grid mode the column
        /// string is ShowColumnList2; in list mode it is ShowColumnList joined with commas. ';' and
        /// '|' are turned into ',' and each "Title/Column" entry is split. The chosen column name,
        /// or "" for a blank slot, is written to the "&lt;paramsql&gt;_orderbycolumnindex" file and
        /// used by the next search.
        /// </summary>
        public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int itemId = e.Item.ItemId;
            if (itemId == 1)
            {
                try
                {
                    string[] ShowNames;
                    string ColumnString = "";
                    if (IsShowCheckBox)
                    {
                        ColumnString = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2;
                    }
                    else
                    {
                        for (int columnIndex = 0; columnIndex < FentaRix.Global_Variables.Struct_SelectData.ShowColumnList.Count; columnIndex++)
                        {
                            if (ColumnString == "")
                            {
                                ColumnString = FentaRix.Global_Variables.Struct_SelectData.ShowColumnList[columnIndex];
                            }
                            else
                            {
                                ColumnString = ColumnString + "," + FentaRix.Global_Variables.Struct_SelectData.ShowColumnList[columnIndex];
                            }
                        }
                    }
                    // For example "Cgv_Checked/123;Name/GName|Code/GCode" becomes three entries;
                    // the checkbox entry is shown blank. Each entry needs a '/' part, otherwise
                    // the exception is swallowed and no dialog appears.
                    ColumnString = ColumnString.Replace(";", ",").Replace("|", ",");
                    string[] ColumnArray = ColumnString.Split(',');
                    // One extra blank slot at the end; picking it, or the blank checkbox slot,
                    // saves "" and so clears the sort.
                    ShowNames = new string[ColumnArray.Length + 1];
                    string[] selectOrderByDBName = new string[ColumnArray.Length + 1];
                    for (int columnIndex = 0; columnIndex < ColumnArray.Length; columnIndex++)
                    {
                        string[] ColumnValue = ColumnArray[columnIndex].Split('/');
                        if (ColumnValue[0] == "Cgv_Checked")
                        {
                            ShowNames[columnIndex] = "";
                            selectOrderByDBName[columnIndex] = "";
                        }
                        else
                        {
                            ShowNames[columnIndex] = ColumnValue[0];
                            selectOrderByDBName[columnIndex] = ColumnValue[1];
                        }
                    }
                    ShowNames[ColumnArray.Length] = "";
                    selectOrderByDBName[ColumnArray.Length] = "";
                    User_Dialog OrderDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    OrderDialog.SetTitle("选择排序字段");
                    OrderDialog.SetTitleSize(25);
                    OrderDialog.SetListView_CheckBox(ShowNames, new EventHandler<AdapterView.ItemClickEventArgs>((sss, eee) =>
                    {
                        try
                        {
                            string OrderColumn = "";
                            if (selectOrderByDBName[eee.Position] != "")
                            {
                                OrderColumn = selectOrderByDBName[eee.Position];
                            }
                            FentaRix.Global_Variables.FunctionSet.CreateTxt(this, sqlparamsql + "_orderbycolumnindex", OrderColumn, "", "");
                        }
                        catch { }
                    }), false, false, true);
                    OrderDialog.Show();
                }
                catch { }
            }
        }
        protected void Click_SelectFrm_BtnLeft(Object sender, System.EventArgs e)
        {
            Finish();
        }
        /// <summary>
        /// Cycles the match mode Exact → Prefix (强链) → Suffix (全表) → Contains (弱链) → Exact and
        /// saves it as the login setting; the change applies from the next search.
        /// </summary>
        private void OnSelectType_Click(object sender, EventArgs e)
        {
            switch (Text_SelectType.Text)
            {
                case "精确查询:":
                    SelectTypeValue = SelectType.Strong;
                    Text_SelectType.Text = "强链查询:";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "HhqSqNL9N0", "强链查询:", true);
                    break;
                case "强链查询:":
                    SelectTypeValue = SelectType.SetUp;
                    Text_SelectType.Text = "全表查询:";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "HhqSqNL9N0", "全表查询:", true);
                    break;
                case "全表查询:":
                    SelectTypeValue = SelectType.Weak;
                    Text_SelectType.Text = "弱链查询:";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "HhqSqNL9N0", "弱链查询:", true);
                    break;
                case "弱链查询:":
                    SelectTypeValue = SelectType.Exactly;
                    Text_SelectType.Text = "精确查询:";
                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "HhqSqNL9N0", "精确查询:", true);
                    break;
            }
        }
        /// <summary>
        /// 代码加载查询过滤器
        /// </summary>
        /// <param name="ifitlername"></param>
        private void SetSearchSelect(string[] ifitlername)
        {
            try
            {
                Find_CtrlList.Clear();
                for (int i = 0; i < ifitlername.Length; i++)
                {
                    string[] StrTemp1 = ifitlername[i].Split('/');
                    if (StrTemp1[0] != null)
                    {
                        string Ctrl_LableName = StrTemp1[0];
                        string Ctrl_ColumnName = StrTemp1[1];
                        // The data type defaults to "Ntype" when an entry has no third part.
                        string Ctrl_ColumnType = "Ntype";
                        if (StrTemp1.Length > 2)
                        {
                            Ctrl_ColumnType = StrTemp1[2];
                        }
                        CtrlMessage NewCtrl = new CtrlMessage();
                        Find_CtrlList.Add(NewCtrl);
                        NewCtrl.CtrlType = "EditText";
                        NewCtrl.DataType = Ctrl_ColumnType;
                        NewCtrl.ColumnType = "0";
                        NewCtrl.ReturnID = Ctrl_ColumnName;
                        View popupView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                        TableRow N_tableRow1 = (TableRow)popupView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                        TextView N_Lab = (TextView)popupView.FindViewById(Resource.Id.Ctrl_Layout_Text);
                        EditText N_Edit = (EditText)popupView.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                        Button N_btn_del = (Button)popupView.FindViewById(Resource.Id.Ctrl_Layout_Del);
                        Button N_btn_Save = (Button)popupView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                        Button N_btn_Select = (Button)popupView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
                        NewCtrl.CtrlName = N_Edit;
                        N_Lab.Text = Ctrl_LableName;
                        (N_btn_del.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 13, 0);
                        // All three row buttons start hidden; the delete button shows while the
                        // box has focus, and the select button shows on the last row only.
                        N_btn_Save.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.SetHintTextColor(HintTextColor);
                        N_Edit.TextSize = Ctrl_TextSize;
                        // The left padding is the label width plus 5 so typed text starts after
                        // the label; the right padding leaves room for the delete button.
                        N_Edit.SetPadding(SetLabel_Width + 5, 0, 52, 0);
                        N_Edit.SetSingleLine(true);
                        N_Edit.SetMinHeight(Ctrl_Height);
                        N_Lab.LayoutParameters.Width = SetLabel_Width;
                        N_Lab.TextSize = Ctrl_TextSize;
                        N_btn_Save.TextSize = Ctrl_TextSize;
                        N_btn_Select.TextSize = Ctrl_TextSize;
                        LinearLayout_SelectFiler.AddView(popupView);
                        N_Edit.Tag = Ctrl_ColumnName;
                        // Margins make the stacked rows look like one block: a top margin of 3
                        // only on the first row, a bottom margin of 3 only on the last, and both
                        // when there is a single row.
                        if (ifitlername.Length == 1)
                        {
                            (popupView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 3, 6, 3);
                        }
                        else
                        {
                            if (i == 0)
                            {
                                (popupView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 3, 6, 0);
                            }
                            else
                            {
                                if (i == ifitlername.Length - 1)
                                {
                                    (popupView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 0, 6, 3);
                                }
                                else
                                {
                                    (popupView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 0, 6, 0);
                                }
                            }
                        }
                        //修改宽度
                        N_btn_Select.LayoutParameters.Width = N_btn_Select.LayoutParameters.Width + 20;
                        LinearLayout NLayoutLinear = FindViewById<LinearLayout>(Resource.Id.Select_LinearLayout_ListView1);
                        // Each box is as wide as the screen minus the list container's side
                        // margins; the last row also subtracts the search button's width, its
                        // margins and 15 more. For example, a 720 screen, margins of 10+10 and a
                        // 90-wide button with 0 margins gives 720-20-90-15 = 595.
                        int LayoutLinearMargin = (NLayoutLinear.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin + (NLayoutLinear.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin;
                        int BtnSelectMargin = (N_btn_Select.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin + (N_btn_Select.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin + N_btn_Select.LayoutParameters.Width;
                        N_Edit.LayoutParameters.Width = (FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - LayoutLinearMargin);
                        // Tapping a label hides the keyboard and opens the filter chooser.
                        N_Lab.Click += (sss, eee) =>
                        {
                            InputMethodManager myInputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                            myInputMethodManager.HideSoftInputFromWindow(N_Lab.WindowToken, 0);
                            myInputMethodManager.Dispose();
                            FindCtrlLable_Click(null, null);
                        };
                        if (i == 0)
                        {
                            Find_EditText = N_Edit;
                            Find_LableName = N_Lab;
                        }
                        if (i == ifitlername.Length - 1)
                        {
                            N_btn_Select.Visibility = ViewStates.Visible;
                            N_Edit.LayoutParameters.Width = (FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - LayoutLinearMargin - BtnSelectMargin - 15);
                            FindCtrlButton = N_btn_Select;
                            // Hides the keyboard, shows a non-cancelable progress dialog whose
                            // button sets the cancel flag, sets TemporaryIsClearFind back to true,
                            // then starts ExecuteSelect on a new thread unless the previous thread
                            // is still Running.
                            N_btn_Select.Click += (sss, eee) =>
                            {
                                try
                                {
                                    InputMethodManager myInputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                    myInputMethodManager.HideSoftInputFromWindow(N_Edit.WindowToken, 0);
                                    myInputMethodManager.Dispose();
                                    Progress_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                                    TemporaryIsClearFind = true;
                                    Progress_Dialog.SetTitle("请稍后");
                                    Progress_Dialog.SetMessage("执行数据查询，请稍后...");
                                    Progress_Dialog.SetButton("确定", new EventHandler(Click_CancelFind));
                                    Progress_Dialog.SetCancelable(false);
                                    Progress_Dialog.Show();
                                    if (SelectThread != null)
                                    {
                                        if (SelectThread.ThreadState != System.Threading.ThreadState.Running)
                                        {
                                            SelectThread = new Thread(new System.Threading.ThreadStart(ExecuteSelect));
                                            SelectThread.Start();
                                        }
                                    }
                                    else
                                    {
                                        SelectThread = new Thread(new System.Threading.ThreadStart(ExecuteSelect));
                                        SelectThread.Start();
                                    }
                                }
                                catch (Exception er)
                                {
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "执行查询异常：", "错误信息", true);
                                }
                            };
                        }
                        // Clears both the box and the CtrlMessage's ShowText.
                        N_btn_del.Click += (e, ex) =>
                        {
                            try
                            {
                                N_Edit.Text = "";
                                NewCtrl.ShowText = "";
                            }
                            catch { }
                        };
                        // Focus switches the row background and shows the delete button only while
                        // the box is focused.
                        N_Edit.FocusChange += (tabsender, e) =>
                        {
                            try
                            {
                                if (N_Edit.IsFocused)
                                {
                                    N_tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                                    N_btn_del.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    N_tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                                    N_btn_del.Visibility = ViewStates.Gone;
                                }
                            }
                            catch { }
                        };
                        try
                        {
                            // Passes the box by ref with its column and label to
                            // User_ChangeClass.Select_Fill_Filter_Last; any failure leaves the box
                            // as it is.
                            User_ChangeClass.Select_Fill_Filter_Last(this, "HhqSqNL9KE", StrTemp1[1], StrTemp1[0], ref N_Edit);
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 查询过滤器多选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void FindCtrlLable_Click(object sender, System.EventArgs e)
        {
            try
            {
                //多选
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle("选择查询条件：");
                ShowList.SetListView_Multiselect(New_DataGroup, FindCtrlArray, new EventHandler(delegate
                (object unuseid, EventArgs unusexx)
                {
                    string[] nItems;
                    int iNum = 0;
                    string StrKeyName = "";
                    bool IsNoNull = true;
                    for (int j = 0; j < ShowList.ListItemChecked.Length; j++)
                    {
                        if (ShowList.ListItemChecked[j])
                        {
                            iNum = iNum + 1;
                            if (IsNoNull)
                            {
                                StrKeyName = New_DataGroup[j] + "/" + New_DataFiler[j];
                                IsNoNull = false;
                            }
                            else
                            {
                                StrKeyName = StrKeyName + "," + New_DataGroup[j] + "/" + New_DataFiler[j];
                            }
                        }
                    }
                    // Old rows are removed before the rebuild, because SetSearchSelect only adds
                    // views.
                    LinearLayout_SelectFiler.RemoveAllViews();
                    // If nothing is checked, the first filter is used, so at least one input row
                    // always exists.
                    if (iNum <= 0)
                    {
                        ShowList.ListItemChecked[0] = true;
                        StrKeyName = New_DataGroup[0] + "/" + New_DataFiler[0];
                    }
                    Save_DataFiler = StrKeyName;
                    try
                    {
                        FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_" + sqlparamsql + "_DataFiler", Save_DataFiler, true);
                    }
                    catch { }
                    //重新加载查询数据
                    nItems = Save_DataFiler.Split(',');
                    SetSearchSelect(nItems);
                }));
                ShowList.Show();
            }
            catch { }
        }
        /// <summary>
        /// 表格行点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (!FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                {
                    // The PDA check comes first, so on PDA devices the sqlite_master lookup is
                    // skipped.
                    if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA && Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                    }
                    if (gridViewControl.SourceData != null && gridViewControl.SourceData.Rows.Count > 0)
                    {
                        DataRow searchRow = gridViewControl.SourceData.Rows[e.Position];
                        // NewRow gives a detached row with the same schema, and values are copied
                        // by index; the row is never added to a table and is handed over through
                        // Struct_SelectData.Select_DataRow.
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = searchRow.Table.NewRow();
                        for (int j = 0; j < searchRow.ItemArray.Length; j++)
                        {
                            FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[j] = searchRow[j];
                        }
                        FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                        // The picked data is left in Struct_SelectData (IsSelect and
                        // Select_DataRow), not in the returned intent.
                        this.SetResult(Result.Canceled, Intent);
                        this.Finish();
                    }
                }
                else
                {
                    for (int columnIndex = 0; columnIndex < gridViewControl.DataGroidColumnList.Count; columnIndex++)
                    {
                        DataGrid_MultiLineColumn GridColumn = gridViewControl.DataGroidColumnList[columnIndex];
                        for (int rowsIndex = 0; rowsIndex < GridColumn.DataGridColumns.Count; rowsIndex++)
                        {
                            List<DataGrid_MultiLineRow> GridRows = GridColumn.DataGridColumns[rowsIndex];
                            for (int rowIndex = 0; rowIndex < GridRows.Count; rowIndex++)
                            {
                                DataGrid_MultiLineRow GridRow = GridRows[rowIndex];
                                if (GridRow.Column_IsChange == 1 || GridRow.SingleRow_BindColumn.ToUpper() == "Cgv_Checked".ToUpper())
                                {
                                    // Reads the tapped row's value for that column and formats it
                                    // through DecmailToString; if formatting fails the raw text is
                                    // shown.
                                    string ShowValue = gridViewControl.SourceData.Rows[e.Position][GridRow.SingleRow_BindColumn].ToString();
                                    if (ShowValue != "")
                                    {
                                        try
                                        {
                                            ShowValue = FentaRix.Global_Variables.FunctionSet.DecmailToString(ShowValue);
                                        }
                                        catch { }
                                    }
                                    User_Dialog EditDialog = new User_Dialog(this, Resource.Style.MyDialog);
                                    // The input allows signed decimal numbers only.
                                    EditDialog.SetDialogType(1, true, InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned);
                                    EditDialog.SetTitle("修改[" + GridRow.SingleRow_Title_Text + "]选择框");
                                    EditDialog.SetMessage(ShowValue);
                                    EditDialog.SetButton1("确定", new EventHandler((btnSender, btnArgs) =>
                                    {
                                    }));
                                    // "保存" writes the value as a double into every copy that
                                    // exists: the grid's source table, the grid adapter's table
                                    // and item row, and the list adapter's row. Each write has its
                                    // own try, so missing adapters are skipped. A blank input or
                                    // one that fails to parse changes nothing.
                                    EditDialog.SetButton2("保存", new EventHandler((btnSender, btnArgs) =>
                                    {
                                        try
                                        {
                                            if (EditDialog.InputEdit.Text.Trim() != "")
                                            {
                                                try
                                                {
                                                    gridViewControl.SourceData.Rows[e.Position][GridRow.SingleRow_BindColumn] = Convert.ToDouble(EditDialog.InputEdit.Text.Trim());
                                                }
                                                catch { }
                                                try
                                                {
                                                    ((DataGridView_MultiLine_ItemAdapter)gridViewControl.DataGrid_ListView.Adapter).Grid_DataTable.Rows[e.Position][GridRow.SingleRow_BindColumn] = Convert.ToDouble(EditDialog.InputEdit.Text.Trim());
                                                }
                                                catch { }
                                                try
                                                {
                                                    ((DataGridView_MultiLine_ItemAdapter)gridViewControl.DataGrid_ListView.Adapter).ListItem[e.Position].SourceRow[GridRow.SingleRow_BindColumn] = Convert.ToDouble(EditDialog.InputEdit.Text.Trim());
                                                }
                                                catch { }
                                                try
                                                {
                                                    ((GridViewAdapter)searchLv.Adapter)[e.Position].SourceRow[GridRow.SingleRow_BindColumn] = Convert.ToDouble(EditDialog.InputEdit.Text.Trim());
                                                }
                                                catch { }
                                            }
                                            ((DataGridView_MultiLine_ItemAdapter)gridViewControl.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                                            InputMethodManager myInputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                                            myInputMethodManager.HideSoftInputFromWindow(EditDialog.InputEdit.WindowToken, 0);
                                            myInputMethodManager.Dispose();
                                        }
                                        catch { }
                                    }));
                                    EditDialog.Show();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "点击行事件，异常原因：", "错误信息", true);
            }
        }
        /// <summary>
        /// Handles a tap on a ListView row. In every case it first empties the temporary table
        /// (skipped on PDA devices); in single-pick mode it then copies the row into
        /// Select_DataRow, disposes the result table, sets IsSelect and finishes. With checkboxes
        /// nothing more happens, because selection is confirmed through Click_Btn_Enter.
        /// </summary>
        public void SetItem_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == false)
                {
                    if (Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                    }
                }
                //显示选项(CheckBox)  & 列表式显示
                if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox == false)
                {
                    DataRow searchRow = ((GridViewAdapter)searchLv.Adapter)[e.Position].SourceRow;
                    FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = searchRow.Table.NewRow();
                    for (int j = 0; j < searchRow.ItemArray.Length; j++)
                    {
                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[j] = searchRow[j];
                    }
                    New_DataSourceTable.Dispose();
                    FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                    this.SetResult(Result.Canceled, Intent);
                    this.Finish();
                }
            }
            catch (Exception er)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "点击行事件，异常原因：", "错误信息", true);
            }
        }
        /// <summary>
        /// 确定选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_Btn_Enter(object sender, EventArgs e)
        {
            try
            {
                if (IsShowCheckBox)
                {
                    try
                    {
                        // Any previous selection table is disposed first, so the result holds only
                        // the rows checked in this confirmation.
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                        {
                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                        }
                        DataGridView_MultiLine_ItemAdapter myAdapter = (DataGridView_MultiLine_ItemAdapter)gridViewControl.DataGrid_ListView.Adapter;
                        for (int i = 0; i < myAdapter.Count; i++)
                        {
                            if (myAdapter[i].IsSelect)
                            {
                                // The schema is cloned from the current result when the first
                                // checked row is found, so the table stays null when nothing is
                                // checked; the null check below relies on this.
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                {
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = New_DataSourceTable.Clone();
                                }
                                DataRow dataRow = myAdapter[i].SourceRow;
                                DataRow newDataRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();
                                for (int j = 0; j < dataRow.ItemArray.Length; j++)
                                {
                                    newDataRow[j] = dataRow[j];
                                }
                                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(newDataRow);
                            }
                        }
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有选择任何数据！！！", "", "", true); return;
                        }
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有选择任何数据！！！", "", "", true); return;
                        }
                        // The paging temp table is emptied before leaving, skipped on PDA devices.
                        if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA && Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                        }
                        New_DataSourceTable.Dispose();
                        FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                        this.SetResult(Result.Canceled, Intent);
                        this.Finish();
                    }
                    catch
                    { }
                }
                else if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                {
                    try
                    {
                        GridViewAdapter myAdapter = (GridViewAdapter)searchLv.Adapter;
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable != null)
                        {
                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Dispose();
                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = null;
                        }
                        for (int i = 0; i < myAdapter.Count; i++)
                        {
                            if (myAdapter[i].CheckedValue)
                            {
                                if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                {
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = New_DataSourceTable.Clone();
                                }
                                DataRow dataRow = ((GridViewAdapter)searchLv.Adapter)[i].SourceRow;
                                DataRow newDataRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();
                                for (int j = 0; j < dataRow.ItemArray.Length; j++)
                                {
                                    newDataRow[j] = dataRow[j];
                                }
                                FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(newDataRow);
                            }
                        }
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有选择任何数据！！！", "", "", true); return;
                        }
                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有选择任何数据！！！", "", "", true); return;
                        }
                        if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA && Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                        }
                        New_DataSourceTable.Dispose();
                        FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                        this.SetResult(Result.Canceled, Intent);
                        this.Finish();
                    }
                    catch
                    { }
                }
            }
            catch (Exception er)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "确定选择异常：", "错误信息", true);
            }
        }
        /// <summary>
        /// 取消查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_CancelFind(object sender, EventArgs e)
        {
            try
            {
                TemporaryIsClearFind = false;
            }
            catch { }
        }
        /// <summary>
        /// Worker body, so all UI work goes through RunOnUiThread. It builds the WHERE clause from
        /// the filter boxes, counts the rows, loads all of them or only the first page, and hands
        /// the rows to ResetWindow. Cancels and empty results throw the sentinel message
        /// "查询SQL不存在", which the catch treats as a silent stop, dismissing only the dialog; any
        /// other exception is shown as an error.
        /// </summary>
        private void ExecuteSelect()
        {
            try
            {
                #region 执行新查询线程
                // Only the first box rejects quotes outright; quotes in every box are also doubled
                // when the clause is built below.
                if (Find_EditText.Text.Contains('\''))
                { throw new Exception("查询条件不能包含单引号"); }
                //查询记录
                int RowCount = 0;
                if (FentaRix.Global_Variables.Struct_SelectData.SqlString == "")
                { throw new Exception("查询SQL不存在"); }
                if (!TemporaryIsClearFind)
                { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                string ProSqlSelect = FentaRix.Global_Variables.Struct_SelectData.SqlString;
                //重构查询SQL
                bool sqlwhere = false;
                // OtherFiler is applied only to auto-find searches. IsSqlStringWhere means
                // SqlString already has a WHERE, so the filter is added with And; otherwise a
                // WHERE is started and sqlwhere records it.
                if (IsAutoFind)
                {
                    if (FentaRix.Global_Variables.Struct_SelectData.OtherFiler == null)
                    {
                        FentaRix.Global_Variables.Struct_SelectData.OtherFiler = "";
                    }
                    if (FentaRix.Global_Variables.Struct_SelectData.OtherFiler != "")
                    {
                        if (FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere)
                        {
                            ProSqlSelect += " And(" + FentaRix.Global_Variables.Struct_SelectData.OtherFiler + ")";
                        }
                        else
                        {
                            ProSqlSelect += " where " + FentaRix.Global_Variables.Struct_SelectData.OtherFiler;
                            sqlwhere = true;
                        }
                    }
                }
                string Str_Where = "";
                //匹配过滤条件
                for (int selectdataandindex = 0; selectdataandindex < Find_CtrlList.Count; selectdataandindex++)
                {
                    try
                    {
                        if (((EditText)Find_CtrlList[selectdataandindex].CtrlName).Text.Trim() != "")
                        {
                            string FindText = ((EditText)Find_CtrlList[selectdataandindex].CtrlName).Text.Trim().Replace("'", "''");
                            string StrLike = "";
                            // With the text AB: Weak gives '%AB%' (contains), Exactly gives 'AB',
                            // Strong gives 'AB%' (starts with), SetUp gives '%AB' (ends with).
                            // Every mode still uses LIKE.
                            switch (SelectTypeValue)
                            {
                                case SelectType.Weak:
                                    StrLike = "'%" + FindText + "%'";
                                    break;
                                case SelectType.Exactly:
                                    StrLike = "'" + FindText + "'";
                                    break;
                                case SelectType.Strong:
                                    StrLike = "'" + FindText + "%'";
                                    break;
                                case SelectType.SetUp:
                                    StrLike = "'%" + FindText + "'";
                                    break;
                            }
                            // A combined filter ORs the pattern over each column, e.g. ReturnID
                            // "GName+GCode" with '%AB%' gives " ( GName Like '%AB%' or GCode Like
                            // '%AB%')"; separate filters are joined with And.
                            if (Find_CtrlList[selectdataandindex].ReturnID.Contains("+"))
                            {
                                string[] ss = Find_CtrlList[selectdataandindex].ReturnID.Split('+');
                                string temp_filevalue = "";
                                for (int sd = 0; sd < ss.Length; sd++)
                                {
                                    if (temp_filevalue == "")
                                    {
                                        temp_filevalue += " " + ss[sd] + " Like " + StrLike;
                                    }
                                    else
                                    {
                                        temp_filevalue += " or " + ss[sd] + " Like " + StrLike;
                                    }
                                }
                                if (Str_Where == "")
                                {
                                    Str_Where += " (" + temp_filevalue + ")";
                                }
                                else
                                {
                                    Str_Where += " And(" + temp_filevalue + ")";
                                }
                            }
                            else
                            {
                                if (Str_Where == "")
                                {
                                    Str_Where += " " + Find_CtrlList[selectdataandindex].ReturnID + " Like " + StrLike;
                                }
                                else
                                {
                                    Str_Where += " And " + Find_CtrlList[selectdataandindex].ReturnID + " Like " + StrLike;
                                }
                            }
                        }
                    }
                    catch { }
                }
                // Filter conditions are added with And when a WHERE already exists, from the
                // original SQL or from OtherFiler, and start a WHERE otherwise.
                if (Str_Where != "")
                {
                    if (sqlwhere || FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere)
                    {
                        ProSqlSelect += " And" + Str_Where;
                    }
                    else
                    {
                        ProSqlSelect += " where " + Str_Where;
                    }
                }
                if (!TemporaryIsClearFind)
                { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                // Counts through a subquery with an alias; the count chooses between full load and
                // paging and becomes the total shown.
                RowCount = Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, "Select count(1) as iCounts From (" + ProSqlSelect + ") YL6z0DSetaW", null, true));
                if (RowCount == 0)
                { RunOnUiThread(ShowNoData); throw new Exception("查询SQL不存在"); }//无数据
                //动态创建数据源
                New_DataSourceTable = new DataTable();
                //排序条件
                string ShowTitle = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, sqlparamsql + "_orderbycolumnindex", "", "");
                string ColumnIndex = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, sqlparamsql + "_orderbycolumnindex", "", "");
                if (ShowTitle != "")
                {
                    ShowTitle = " Order by " + ShowTitle;
                }

                string IDName = "";
                // For example with 120 rows and the limit of 50, only 50 rows are loaded here and
                // the pager gets 50, 50, 120 and the SQL so it can fetch the rest.
                if (RowCount > Top_Model_RowNum)
                {
                    if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                    {
                        if (!TemporaryIsClearFind)
                        { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                        // On PDA devices the first page comes straight from the query with LIMIT
                        // and the optional order clause.
                        New_DataSourceTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, @"Select * From (" + ProSqlSelect + @") As Android_temp_Select_SqlTable Where 1=1 " + ShowTitle + " Limit " + Top_Model_RowNum, null, true);
                    }
                    else
                    {
                        // Checks sqlite_master for an entry named PK_ plus strTempDeleteSelect;
                        // its name, when found, is the paging order key.
                        IDName = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, @"select name from sqlite_master where name ='PK_" + (strTempDeleteSelect ?? "").Replace("'", "''") + @"'", null, false, false).ToString();
                        if (!TemporaryIsClearFind)
                        { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                        if (IDName != "")
                        {
                            New_DataSourceTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, @"Select Top " + Top_Model_RowNum.ToString() + @" * from (" + ProSqlSelect + ") as Sqlite_Table Order by " + IDName + " ", null, true);
                            if (ColumnIndex != "")
                            {
                                // The in-memory sort covers only the rows loaded, not the whole
                                // result.
                                New_DataSourceTable.DefaultView.Sort = ColumnIndex + " Asc";
                                New_DataSourceTable = New_DataSourceTable.DefaultView.ToTable();//排序用
                            }
                            // The pager uses the found key name from here on.
                            TempKeyName = IDName;
                        }
                        else
                        {//无主键值
                            // No key found: the whole result is copied into the temporary table
                            // with rowid as MPKey, after emptying any older content, so pages can
                            // be read by key order.
                            PDA_IsBack = true;
                            if (Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                            {
                                FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                            }
                            FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, @"Select rowid As " + TempKeyName + @",* Into " + TempTableName + @" From (" + ProSqlSelect + @") As Android_temp_Select_SqlTable Where 1=1 " + ShowTitle);
                            New_DataSourceTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, @"Select Top " + Top_Model_RowNum.ToString() + @" * From " + TempTableName + @" Order by " + TempKeyName + " ", null, true);
                        }
                    }
                }
                else
                {//动态创建数据源
                    // Up to the limit, every row is loaded at once and no pager is set.
                    New_DataSourceTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, ProSqlSelect, null, true);
                    if (ColumnIndex != "")
                    {
                        New_DataSourceTable.DefaultView.Sort = ColumnIndex + " Asc";
                        New_DataSourceTable = New_DataSourceTable.DefaultView.ToTable();//排序用
                    }
                }
                if (!TemporaryIsClearFind)
                { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                //生成数据表
                List<GridViewType> GoodsList = new List<GridViewType>();
                for (int j = 0; j < New_DataSourceTable.Rows.Count; j++)
                {
                    GridViewType NewItem = new GridViewType();
                    NewItem.SourceRow = New_DataSourceTable.Rows[j];
                    GoodsList.Add(NewItem);
                }
                if (!TemporaryIsClearFind)
                { throw new Exception("查询SQL不存在"); }//用户点击取消查询，中止
                // Passes the count, the rows, the key name and the final SQL to the UI thread;
                // IDName tells ResetWindow which paging source to set.
                RunOnUiThread(delegate { ResetWindow(RowCount, GoodsList, IDName, ProSqlSelect); });
                #endregion
            }
            catch (Exception er)
            {
                RunOnUiThread(delegate
                {
                    if (Progress_Dialog != null)
                    {
                        Progress_Dialog.Dismiss();
                    }
                    // The sentinel message is not shown, which keeps cancels and empty results
                    // quiet.
                    if (er.Message != "查询SQL不存在")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "加载临时表异常,请重建临时表。异常如下：", "错误信息", true);
                    }
                });
            }
        }
        /// <summary>
        /// 切换表格头显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGrid_Changed_Column(object sender, System.EventArgs e)
        {
            try
            {
                if (CtrlColumnName != "" && CtrlColumnValue != "")
                {
                    DataRow[] dataRow;
                    if (IsSelectSettingTable)
                    {
                        dataRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Android_SelectSettingTable"].Select("DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                    }
                    else
                    {
                        dataRow = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Android_SelectSettingFileTable"].Select("DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                    }
                    if (dataRow.Length != 0) //存在就修改
                    {
                        string new_appvakue = gridViewControl.Def_Set_String;
                        if (new_appvakue == "") { return; }
                        dataRow[0].BeginEdit();
                        dataRow[0]["CField"] = new_appvakue;
                        dataRow[0].EndEdit();
                        // Only the copy is encrypted, so the in-memory row keeps the plain CField
                        // that OnCreate reads next time.
                        DataRow dr = dataRow[0].Table.NewRow();
                        for (int t = 0; t < dataRow[0].Table.Columns.Count; t++)
                        {
                            dr[t] = dataRow[0][t];
                        }
                        FentaRix.FDataEncrypt.Encrypt(dr, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                        if (IsSelectSettingTable)
                        {
                            FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, dr, "Android_SelectSettingTable", "DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                        }
                        else
                        {
                            FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, dr, "Android_SelectSettingFileTable", "DBase='" + CtrlColumnValue + "' and Dbtable='" + CtrlColumnName + "'");
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// On Back it empties the temporary table (skipped on PDA devices) and finishes, using up
        /// the key; IsSelect is not set here.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == false)
                {
                    if ((PDA_IsBack = true) && Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                    {
                        FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                    }
                }
                this.Finish();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Runs on the UI thread when the count is 0. It shows a zero total, clears the list and
        /// the grid, shows a toast and turns auto-find off. The worker then throws the sentinel,
        /// which dismisses the progress dialog.
        /// </summary>
        private void ShowNoData()
        {
            txtResRows.Text = "共查询到0条数据";
            //清空listview
            searchLv.Adapter = null;
            try
            {
                if (IsShowCheckBox)
                {
                    gridViewControl.Set_SourceDataTable(new DataTable(), false, "", 0, 0, 0, "", "");
                }
            }
            catch { }
            //设置提示语
            Toast.MakeText(this, "没有查询到数据,请根据输入信息仔细核对", ToastLength.Short).Show();
            IsAutoFind = false;
        }

        /// <summary>
        /// UI-thread half of a search. It dismisses the progress dialog, shows the total, hides the
        /// keyboard and binds the rows to the list or the grid with paging when needed, then
        /// handles the auto-find single-row pick.
        /// </summary>
        private void ResetWindow(int RowCount, List<GridViewType> GoodsList, string IDName, string ProSqlSelect)
        {
            try
            {
                if (Progress_Dialog != null)
                {
                    Progress_Dialog.Dismiss();
                }
                txtResRows.Text = "共查询到" + RowCount.ToString();
                InputMethodManager myInputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                myInputMethodManager.HideSoftInputFromWindow(Find_EditText.WindowToken, 0);
                myInputMethodManager.Dispose();
                //显示选项(CheckBox)  & 列表式显示
                if (!IsShowCheckBox)
                {
                    // In list mode, a fresh adapter is built from ShowColumnList on every search.
                    GridViewAdapter ScanGadapter = new GridViewAdapter(this, "", "", GoodsList, FentaRix.Global_Variables.Struct_SelectData.ShowColumnList, FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox);
                    if (RowCount > Top_Model_RowNum)
                    {
                        if (IDName != "")
                        {
                            // With a key index, paging reads from the SQL ordered by that key; the
                            // temp table name is passed only when IDName is empty.
                            ScanGadapter.SetPaging_Select("", TempKeyName, Top_Model_RowNum, Top_Model_RowNum, RowCount, ProSqlSelect);
                        }
                        else
                        {
                            ScanGadapter.SetPaging_Select(TempTableName, TempKeyName, Top_Model_RowNum, Top_Model_RowNum, RowCount, ProSqlSelect);
                        }
                    }
                    ScanGadapter.Lab_TextSize = ScanGadapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    // The old adapter's item list is cleared before the new adapter replaces it.
                    if (searchLv.Adapter != null)
                    {
                        ((GridViewAdapter)searchLv.Adapter).GoodsList.Clear();
                        searchLv.Adapter = null;
                    }
                    searchLv.Adapter = ScanGadapter;
                }
                else
                {
                    // The grid gets the same paging data as the list adapter; below the limit it
                    // gets the table with paging turned off.
                    if (RowCount > Top_Model_RowNum)
                    {
                        if (IDName != "")
                        {
                            gridViewControl.Set_SourceDataTable(New_DataSourceTable, true, ProSqlSelect, Top_Model_RowNum, Top_Model_RowNum, RowCount, TempKeyName, "");
                        }
                        else
                        {
                            gridViewControl.Set_SourceDataTable(New_DataSourceTable, true, ProSqlSelect, Top_Model_RowNum, Top_Model_RowNum, RowCount, TempKeyName, TempTableName);
                        }
                    }
                    else
                    {
                        gridViewControl.Set_SourceDataTable(New_DataSourceTable, false, "", 0, 0, 0, "", "");
                    }
                }
                // Auto-find is turned off before the check, so the automatic pick can happen only
                // once per screen. With exactly one row it is picked without a tap.
                if (IsAutoFind == true)
                {
                    IsAutoFind = false;
                    if (RowCount == 1)
                    {//只有一条数据时直接选中
                        try
                        {
                            if (FentaRix.Global_Variables.CommonVariable.System_IsPDA == false)
                            {
                                if (Convert.ToInt32(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(null, @"select count(1) from  sqlite_master where type ='table'" + " and  Name ='" + TempTableName + "'")) > 0)
                                {
                                    FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, "delete  from  " + TempTableName);
                                }
                            }
                            // In list mode the single row goes into SelectDataTable (created from
                            // the schema if null, not cleared first) when checkboxes are
                            // requested, or into Select_DataRow otherwise.
                            if (!IsShowCheckBox)
                            {
                                DataRow searchRow = ((GridViewAdapter)searchLv.Adapter)[0].SourceRow;
                                if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                                {
                                    if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = New_DataSourceTable.Clone();
                                    }
                                    DataRow newDataRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();
                                    for (int j = 0; j < searchRow.ItemArray.Length; j++)
                                    {
                                        newDataRow[j] = searchRow[j];
                                    }
                                    FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(newDataRow);
                                }
                                else
                                {
                                    FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = searchRow.Table.NewRow();
                                    for (int j = 0; j < searchRow.ItemArray.Length; j++)
                                    {
                                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[j] = searchRow[j];
                                    }
                                }
                                New_DataSourceTable.Dispose();
                                FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                                this.SetResult(Result.Canceled, Intent);
                                this.Finish();
                            }
                            else
                            {
                                // In grid mode the row comes from the grid adapter for the
                                // checkbox case, or from SourceData row 0 for single pick; nothing
                                // happens when the grid has no rows.
                                if (gridViewControl.SourceData != null && gridViewControl.SourceData.Rows.Count > 0)
                                {
                                    if (FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox)
                                    {
                                        if (FentaRix.Global_Variables.Struct_SelectData.SelectDataTable == null)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.SelectDataTable = New_DataSourceTable.Clone();
                                        }
                                        DataRow dataRow = ((DataGridView_MultiLine_ItemAdapter)gridViewControl.DataGrid_ListView.Adapter)[0].SourceRow;
                                        DataRow newDataRow = FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.NewRow();
                                        for (int j = 0; j < dataRow.ItemArray.Length; j++)
                                        {
                                            newDataRow[j] = dataRow[j];
                                        }
                                        FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Add(newDataRow);
                                    }
                                    else
                                    {
                                        DataRow dataRow = gridViewControl.SourceData.Rows[0];
                                        FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = dataRow.Table.NewRow();
                                        for (int j = 0; j < dataRow.ItemArray.Length; j++)
                                        {
                                            FentaRix.Global_Variables.Struct_SelectData.Select_DataRow[j] = dataRow[j];
                                        }
                                    }
                                    FentaRix.Global_Variables.Struct_SelectData.IsSelect = true;
                                    this.SetResult(Result.Canceled, Intent);
                                    this.Finish();
                                }

                            }
                        }
                        catch (Exception er)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, er, "", "点击行事件，异常原因：", "错误信息", true);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
