/*
 * Downloads selected server tables into the device's local SQLite database for offline use, in an
 * Android activity that shows a checklist of table groups and two progress bars. OnCreate fills
 * the checklist according to the mode passed in the TableName extra. The start button checks
 * Wi-Fi, may ask about restricted modules, pings the SQL Server and then calls
 * DownAllData_Database. That method runs two threads at once: a producer (NetWork_Down, or
 * UnLoading_Data for the named modes) fills DataTables from SQL Server and appends them to
 * DataSet_XML under DataSet_XML_Lock, while a background task running SqlExecuteResult takes them
 * from the front, rebuilds each local table and bulk-inserts its rows. The producer publishes the
 * planned table count in DataDownOldCount and sets IsDownFinished when it is done, while IsKill,
 * IsStopDown and IsStopInsert carry stop requests between the UI, the producer and the writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace XH_Bill
{
    /// <summary>
    /// Runs in portrait without a title bar. The button labelled "开始" doubles as the idle/busy
    /// marker: DownAllData_Database sets it to "下载中", and every finish or error path restores "开始",
    /// which OnKeyDown and the exit button test.
    /// </summary>
    [Activity(Label = "离线数据下载", Icon = "@drawable/DataUpDown")]
    public class DataDown_Old2 : Activity
    {
        #region 公变区
        /// <summary>
        /// These three work only as a set: when all are non-empty, the default branch of OnCreate
        /// lists Other_TableName as the single item, and UnLoading_Data fills it with
        /// Other_SelectSql instead of a plain select.
        /// </summary>
        public string Other_Type = "";
        public string Other_SelectSql = "";
        public string Other_TableName = "";
        #endregion

        #region 变量区
        /// <summary>
        /// Per-table download plan built by NetWork_Down from the configuration tables, then turned
        /// into one SELECT against the server and one DataTable queued for the local writer.
        /// </summary>
        public class DownListStr
        {
            string _TableName;
            public string TableName
            {
                get { return _TableName; }
                set { _TableName = value; }
            }
            string _ColumnNameList;
            public string ColumnNameList
            {
                get { return _ColumnNameList; }
                set { _ColumnNameList = value; }
            }
            /// <summary>
            /// Raw text appended after "from [table]", so it must start with its own keyword such
            /// as "where"; the timestamp filter is joined to it with "and" when it is non-blank.
            /// </summary>
            string _SelectWhere;
            public string SelectWhere
            {
                get { return _SelectWhere; }
                set { _SelectWhere = value; }
            }
            /// <summary>
            /// Name of the server column compared with the stored maximum; filled only when
            /// LoadTimstamp is on and the relation table has a TimeStamp column.
            /// </summary>
            string _TimeStamp;
            public string TimeStamp
            {
                get { return _TimeStamp; }
                set { _TimeStamp = value; }
            }
            string _TimeStampDeleteColumn;
            public string TimeStampDeleteColumn
            {
                get { return _TimeStampDeleteColumn; }
                set { _TimeStampDeleteColumn = value; }
            }
            string _CreateIndexList;
            public string CreateIndexList
            {
                get { return _CreateIndexList; }
                set { _CreateIndexList = value; }
            }

            /// <summary>
            /// True marks a view: IsCreateTableString is run on the server to recreate it before
            /// the select. When false, a non-empty IsCreateTableString replaces the generated
            /// select outright.
            /// </summary>
            bool _IsCreateTable;
            public bool IsCreateTable
            {
                get { return _IsCreateTable; }
                set { _IsCreateTable = value; }
            }
            string _IsCreateTableString;
            public string IsCreateTableString
            {
                get { return _IsCreateTableString; }
                set { _IsCreateTableString = value; }
            }
            /// <summary>
            /// When true, only the column layout is downloaded (the query is wrapped in "select top
            /// 0"), and the full query is kept in dictionaryCreateTable under the table name.
            /// </summary>
            bool _IsLocalCreate;
            public bool IsLocalCreate
            {
                get { return _IsLocalCreate; }
                set { _IsLocalCreate = value; }
            }
        }

        List<Sqlite_InstertList> Sqlite_InstertList_List = new List<Sqlite_InstertList>();
        /// <summary>
        /// Pairs a target table name with the text of an insert statement for it.
        /// </summary>
        public class Sqlite_InstertList
        {
            string _TableName;
            /// <summary>
            /// 插入的表名
            /// </summary>
            public string TableName
            {
                get { return _TableName; }
                set { _TableName = value; }
            }
            string _Instert_SqlString;
            /// <summary>
            /// 插入数据的语句
            /// </summary>
            public string Instert_SqlString
            {
                get { return _Instert_SqlString; }
                set { _Instert_SqlString = value; }
            }
        }
        /// <summary>
        /// Hand-off queue between producer and writer. The producer appends under DataSet_XML_Lock
        /// and the writer always takes Tables[0], so local tables are written in download order; a
        /// table leaves the queue once it has been written or has failed.
        /// </summary>
        private DataSet DataSet_XML = new DataSet();
        /// <summary>
        /// Comma-separated table names for the "HHPD_Data" mode, copied in OnCreate from the global
        /// DownFrm_StoreTableList.
        /// </summary>
        private string JiChuString = "";

        /// <summary>
        /// The five global module table names joined by commas inside one pair of single quotes. It
        /// is the TagString of the "基础档案" item and, in DataDown, the list of names excluded from
        /// the restriction check.
        /// </summary>
        private string GoodsString = string.Concat("'", FentaRix.Global_Variables.CommonVariable.PDATable_Name, ",",
                                  FentaRix.Global_Variables.CommonVariable.PDAModule_Android_Name, ",",
                                  FentaRix.Global_Variables.CommonVariable.PDAPrice_Module_Name, ",",
                                  FentaRix.Global_Variables.CommonVariable.PDAPrice_Module2_Name, ",",
                                  FentaRix.Global_Variables.CommonVariable.PDAStore_Module_Name, "'");

        /// <summary>
        /// Comma-separated table names listed as checklist items in the "Goods" mode.
        /// </summary>
        private string YeWuBufenString = string.Concat(

                            @"'TListStore,TPriceDiscountPD,TPriceDiscountPD_Barcode,TPriceCommodityAdjust,TPriceCommodityAdjustDetail,TListZPDJ,T_ZPDJ_Detail,U_Price_Copy_RuleList,
                            U_Price_Copy_Rule_Detail,U_Price_Copy_Rule_StoreTable,U_Memory_Table,U_Memory_Table_Detail,U_Memory_Table_Detail_FatherCell,U_Memory_Table_Detail_SonCell,TBarCodeNumberLib'"
                        );
        /// <summary>
        /// True while a run may continue. The dialog's "终止" button and the writer's completion both
        /// set it false, and the producer and writer loops stop when they see it false.
        /// </summary>
        private bool IsKill = true;
        /// <summary>
        /// 传过来的本地数据表集合
        /// </summary>
        private string StaticTableName = "";
        /// <summary>
        /// Comma-separated table names from the "DownList" extra, listed as items in the "List"
        /// mode.
        /// </summary>
        private string OpenString = "";

        private List<string> LaJiTableList = new List<string>();

        /// <summary>
        /// Table name to full query for IsLocalCreate items; the first query stored for a name is
        /// kept, and the map is not cleared between runs.
        /// </summary>
        private Dictionary<string, string> dictionaryCreateTable = new Dictionary<string, string>();

        /// <summary>
        /// Table name to the schema-only DataTable fetched for IsLocalCreate items; it holds the
        /// same object that is queued in DataSet_XML.
        /// </summary>
        private Dictionary<string, DataTable> dictionarySourceData = new Dictionary<string, DataTable>();

        /// <summary>
        /// Table name to the largest local timestamp found by Get_SelectTime; NetWork_Down clears
        /// both this map and DelWhereList at the start of every run.
        /// </summary>
        private Dictionary<string, object> SelectTimeList = new Dictionary<string, object>();

        private Dictionary<string, string> DelWhereList = new Dictionary<string, string>();

        private List<List<string>> List0 = new List<List<string>>();
        #endregion

        /// <summary>
        /// Held during a download so the radio and the CPU stay awake; both are released and nulled
        /// together by ReleaseLock.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;
        public PowerManager.WakeLock mWakeLock;

        /// <summary>
        /// WIFI锁
        /// </summary>
        private void AcquireWifiLock()
        {
            // The lock is created once and marked non-reference-counted, so any number of Acquire
            // calls is undone by the single Release in ReleaseLock.
            if (mWifiLock == null)
            {
                WifiManager mWifiManager = (WifiManager)GetSystemService(Context.WifiService);
                mWifiLock = mWifiManager.CreateWifiLock("Sample Lock");
                mWifiLock.SetReferenceCounted(false);
            }
            mWifiLock.Acquire();
        }

        /// <summary>
        /// WAKE锁
        /// </summary>
        private void AcquireWakeLock()
        {
            // ScreenDim keeps the screen on but dimmed, and AcquireCausesWakeup turns it on at
            // acquisition; non-reference-counted, as with the Wi-Fi lock, so repeated acquisitions
            // need only one release.
            if (mWakeLock == null)
            {
                PowerManager mPower = (PowerManager)GetSystemService(Context.PowerService); 
                mWakeLock = mPower.NewWakeLock(WakeLockFlags.ScreenDim
                                               | WakeLockFlags.AcquireCausesWakeup, "Sample Lock");
                mWakeLock.SetReferenceCounted(false);
            }
            if (mWakeLock != null)
            {
                mWakeLock.Acquire();
            }
        }

        /// <summary>
        /// 释放WAKE锁和WIFI锁
        /// </summary>
        private void ReleaseLock()
        {
            // Nulling the fields makes the next run create fresh locks; calling this twice is
            // harmless because of the null checks.
            if (mWakeLock != null)
            {
                mWakeLock.Release();
                mWakeLock = null;
            }
            if (mWifiLock != null)
            {
                mWifiLock.Release();
                mWifiLock = null;
            }
        }

        /// <summary>
        /// Backs the checklist: CheckText is the label, TagString the comma-separated server tables
        /// behind it, and CheckedValue whether the user chose it. The producers read only the
        /// checked entries.
        /// </summary>
        List<FentaRix.ListCheckData> ListData;
        ProgressBar PBar1;
        ProgressBar PBar2;
        Button DownActV4 = null;
        TextView BarText_1;
        TextView BarText_2;
        TextView BarText_3;
         
        /// <summary>
        /// 用于判断当前进行下载的是否使用流量数据
        /// </summary>
        public bool IsDataState = false;
        FentaRix.User_ProgressBarDialog userProgressBarDialog;
        /// <summary>
        /// Number of tables the producer plans to queue. It is zero until the producer sets it,
        /// which the writer loops treat as "not known yet" so they cannot end early.
        /// </summary>
        int DataDownOldCount;

        /// <summary>
        /// Time the last write completed, set by the writer loops.
        /// </summary>
        DateTime FileTime;

        /// <summary>
        /// Stop requests from the back key and exit button; the producers watch IsStopDown and the
        /// writers watch IsStopInsert. Both are cleared at each start.
        /// </summary>
        bool IsStopDown = false;
        bool IsStopInsert = false;
        /// <summary>
        /// Volatile because it is set on the producer thread and polled on the writer thread; it
        /// lets the writer end when the queue is empty even if fewer tables arrive than
        /// DataDownOldCount.
        /// </summary>
        volatile bool IsDownFinished = false;
        private readonly object DataSet_XML_Lock = new object();
        /// <summary>
        /// LoadNewData is set in OnCreate when the relation table carries usable timestamp settings
        /// and enables the restriction check in DataDown; LoadTimstamp chooses between full and
        /// incremental selects for the current run.
        /// </summary>
        bool LoadNewData;
        bool LoadTimstamp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(FentaRix.Resource.Layout.DataDown);
            RequestedOrientation = ScreenOrientation.Portrait;

            try
            {
                TextView TxtTitle = FindViewById<TextView>(FentaRix.Resource.Id.New_Down_title_TextView);
                Button Button_ProgramExit = FindViewById<Button>(FentaRix.Resource.Id.New_Down_BtnLeft);
                Button_ProgramExit.Click += ButtonnExit_Click;

                // Each extra is read in its own try so that one failing read leaves the others
                // intact.
                try
                {
                    StaticTableName = Intent.GetStringExtra("TableName");
                }
                catch { }
                try
                {
                    Other_Type = Intent.GetStringExtra("Other_Type");
                }
                catch { }
                try
                {
                    Other_SelectSql = Intent.GetStringExtra("Other_SelectSql");
                }
                catch { }
                try
                {
                    Other_TableName = Intent.GetStringExtra("Other_TableName");
                }
                catch { }
                try
                {
                    OpenString = Intent.GetStringExtra("DownList");
                }
                catch { }
                // Nulls are turned into empty strings because later code compares these fields
                // with "" rather than testing for null.
                try
                {
                    if (Other_Type == null)
                    { Other_Type = ""; }
                    if (Other_SelectSql == null)
                    { Other_SelectSql = ""; }
                    if (Other_TableName == null)
                    { Other_TableName = ""; }
                }
                catch { }
                
                // Whitespace-only names are normalised to "" so the switch below treats them as
                // the default mode.
                if (string.IsNullOrWhiteSpace(StaticTableName))
                {
                    StaticTableName = "";
                }
                if (string.IsNullOrWhiteSpace(StaticTableName))
                {
                    base.Title = "数据下载(请连接WIFI)";
                }
                else
                {
                    base.Title = "本地重建-" + StaticTableName + "(请连接WIFI)";
                }
                TxtTitle.Text = base.Title;
                
                LoadNewData = false;
                // Cached before the switch because the "HHPD_Data" branch splits it.
                JiChuString = FentaRix.Global_Variables.CommonVariable.DownFrm_StoreTableList;

                DownActV4 = FindViewById<Button>(Resource.Id.Down_Btn);
                ListView DownListView = FindViewById<ListView>(Resource.Id.Down_ListView);
                TextView Txtpg = FindViewById<TextView>(Resource.Id.Down_BarText1);
                TextView Txtpg2 = FindViewById<TextView>(Resource.Id.Down_BarText2);
                Txtpg.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                Txtpg2.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                PBar1 = FindViewById<ProgressBar>(Resource.Id.Down_progressBar1);
                PBar2 = FindViewById<ProgressBar>(Resource.Id.Down_progressBar2);
                PBar1.SetBackgroundResource(Resource.Drawable.Layout_Head_ALL);
                PBar2.SetBackgroundResource(Resource.Drawable.Layout_Head_ALL);
                PBar1.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.ProgressBar_CSS);
                PBar2.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.ProgressBar_CSS);
                BarText_1 = FindViewById<TextView>(Resource.Id.Down_TextView_Par1);
                BarText_2 = FindViewById<TextView>(Resource.Id.Down_TextView_Par2);
                BarText_3 = FindViewById<TextView>(Resource.Id.Down_TextView_Par3);
                BarText_1.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                BarText_2.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                BarText_3.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                //规范列表数据
                ListData = new List<FentaRix.ListCheckData>();
                DownListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

                FentaRix.ListCheckAdapter ListAdapter = null;


                // The mode chooses the checklist: "" lists groups from the relation table, named
                // modes list one item per table name, and any other value lists only
                // Other_TableName. Every item starts checked.
                switch (StaticTableName)
                {
                    case "":
                        #region 默认
                        BarText_2.Text = "";
                        System.Data.DataTable _List1Table = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Data_Relation_ADMIN"];
                        List<string> _List1 = new List<string>();

                        // The fixed first item downloads the module tables in GoodsString.
                        FentaRix.ListCheckData _BaseData = new FentaRix.ListCheckData();
                        _BaseData.CheckText = "基础档案";
                        _BaseData.CheckedValue = true;
                        _BaseData.TagString = GoodsString;
                        ListData.Add(_BaseData);

                        // Collects distinct group names from SaleBack_Table (trimmed and
                        // upper-cased), with blank values gathered into "默认分组".
                        foreach (DataRow _Row in _List1Table.Rows)
                        {
                            // Once any row has both a TimeStamp and a TimeStampDelete value,
                            // LoadNewData is set and the later rows are not checked again.
                            if (_List1Table.Columns.Contains("TimeStamp") && _List1Table.Columns.Contains("TimeStampDelete") && !LoadNewData
                                && !string.IsNullOrWhiteSpace(_Row["TimeStamp"].ToString()) && !string.IsNullOrWhiteSpace(_Row["TimeStampDelete"].ToString()))
                            {
                                LoadNewData = true;
                            }
                            string _GroupName = _Row["SaleBack_Table"].ToString().Trim().ToUpper();
                            if (string.IsNullOrWhiteSpace(_GroupName))
                            {
                                _GroupName = "默认分组";
                            }
                            if (!_List1.Contains(_GroupName))
                            {
                                _List1.Add(_GroupName);
                            }
                        }

                        for (int i = 0; i < _List1.Count; i++)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = _List1[i].ToString();
                            _DataList.CheckedValue = true;

                            // The filter for the default group also matches NULL and blank
                            // SaleBack_Table values, so rows that were given that group name above
                            // are found again here.
                            string _GroupWhere = "SaleBack_Table='" + _List1[i].ToString() + "'";
                            if (_List1[i].ToString() == "默认分组")
                            {
                                _GroupWhere = _GroupWhere + " OR SaleBack_Table IS NULL OR TRIM(SaleBack_Table)=''";
                            }
                            DataRow[] _ChoseDataRows = _List1Table.Select(_GroupWhere);

                            string _value = "";

                            // Joins the DndGroup_Table values of the group's rows with commas; for
                            // example, rows with SaleBack_Table "POS" and tables T1 and T2 give an
                            // item "POS" tagged "T1,T2".
                            for (int u = 0; u < _ChoseDataRows.Length; u++)
                            {
                                if (_value == "")
                                {
                                    _value = _ChoseDataRows[u]["DndGroup_Table"].ToString();
                                }
                                else
                                {
                                    _value = _value + "," + _ChoseDataRows[u]["DndGroup_Table"].ToString();
                                }
                            }
                            _DataList.TagString = _value;

                            ListData.Add(_DataList);
                        }
                        // "Goods" and "其他" are markers, not table names: NetWork_Down turns them
                        // into the goods/barcode downloads and the view downloads.
                        if (FentaRix.Global_Variables.CommonVariable.IsDown_GoodsAndBarCode_Data)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = "商品及条码数据";
                            _DataList.CheckedValue = true;
                            _DataList.TagString = "Goods";
                            ListData.Add(_DataList);
                        }

                        if (FentaRix.Global_Variables.CommonVariable.IsCreateView_Value)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = "商品数据";
                            _DataList.CheckedValue = true;
                            _DataList.TagString = "其他";
                            ListData.Add(_DataList);
                        }

                        break;
                    #endregion
                    case "HHPD_Data":
                        string[] _NameList991 = JiChuString.Split(',');
                        for (int i = 0; i < _NameList991.Length; i++)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = _NameList991[i];
                            _DataList.CheckedValue = true;
                            ListData.Add(_DataList);
                        }
                        break;
                    case "Other":
                        string[] _NameList2 = GoodsString.Split(',');
                        for (int i = 0; i < _NameList2.Length; i++)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = _NameList2[i];
                            _DataList.CheckedValue = true;
                            ListData.Add(_DataList);
                        }
                        break;
                    case "Goods":
                        string[] _NameList = YeWuBufenString.Split(',');
                        for (int i = 0; i < _NameList.Length; i++)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = _NameList[i];
                            _DataList.CheckedValue = true;
                            ListData.Add(_DataList);
                        }
                        break;
                    case "List":
                        string[] _NameList3 = OpenString.Split(',');
                        for (int i = 0; i < _NameList3.Length; i++)
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = _NameList3[i];
                            _DataList.CheckedValue = true;
                            ListData.Add(_DataList);
                        }
                        break;
                    // Shows a single item only when all three Other_ values were supplied;
                    // otherwise the list stays empty.
                    default:
                        if (Other_Type != "" && Other_TableName != "" && Other_SelectSql != "")
                        {
                            FentaRix.ListCheckData _DataList = new FentaRix.ListCheckData();
                            _DataList.CheckText = Other_TableName;
                            _DataList.CheckedValue = true;
                            ListData.Add(_DataList);
                        }
                        break;
                }

                FrameLayout layout1 = this.FindViewById<FrameLayout>(Resource.Id.Down_linearLayout1);
                layout1.SetBackgroundColor(Android.Graphics.Color.White);

                // Resizes text in the whole layout before the adapter's own label size is raised
                // by the global size offset.
                FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(layout1, -100);

                ListAdapter = new FentaRix.ListCheckAdapter(this, ListData);
                ListAdapter.Lab_TextSize = ListAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                DownListView.Adapter = ListAdapter;

                DownActV4.Click += DownActV4_Click;
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "消息提示", "错误提示", true);
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                // The button text is "开始" only when idle, so any other text means a run is in
                // progress.
                if (DownActV4.Text != "开始")
                {
                    FentaRix.User_Dialog ShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetTitle("消息提示");
                    ShowDialog.SetMessage("正在下载,确认取消下载吗?");
                    ShowDialog.SetButton1("确定", (c, ev) =>
                    {
                    });
                    // Only the second button acts: it sets both stop flags, and the producer and
                    // writer notice them at their next checkpoint.
                    ShowDialog.SetButton2("取消", (c, ev) =>
                    {
                        IsStopDown = true;
                        IsStopInsert = true;
                    });
                    ShowDialog.Show();
                }
                else
                {
                    FentaRix.User_Dialog ShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetTitle("消息提示");
                    ShowDialog.SetMessage("确定退出离线数据下载吗？");
                    ShowDialog.SetButton1("确定", (c, ev) => { });
                    // When idle, the second button closes the activity.
                    ShowDialog.SetButton2("取消", (c, ev) =>
                    {
                    Finish(); });
                    ShowDialog.Show();
                }

                // Returning true consumes Back, so the activity never closes without going through
                // one of the dialogs.
                return true;
            }

            return base.OnKeyDown(keyCode, e);

        }

        private void ButtonnExit_Click(object sender, EventArgs e)
        {
            // During a run the second button stops both threads and closes at once; when idle the
            // activity closes without asking.
            if (DownActV4.Text != "开始")
            {
                FentaRix.User_Dialog ShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                ShowDialog.SetTitle("消息提示");
                ShowDialog.SetMessage("正在下载,确认取消下载吗?");
                ShowDialog.SetButton1("确定", (c, ev) => { });
                ShowDialog.SetButton2("取消", (c, ev) =>
                {
                    IsStopDown = true;
                    IsStopInsert = true;
                    Finish();
                });
                ShowDialog.Show();
                return;
            }
            Finish();
        }

        #region 下载操作
        private void DownActV4_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears stop requests left over from an earlier run before anything starts.
                IsStopDown = false;
                IsStopInsert = false;
                LoadTimstamp = false;

                // Off Wi-Fi, the download starts only through the warning dialog's second button.
                if (!FentaRix.Global_Variables.FunctionSet.IsWifi(this))
                {
                    if (IsDataState)
                    {
                        IsDataState = false;
                        return;
                    }
                    IsDataState = true;
                    FentaRix.User_Dialog ShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetMessage("请先连接WIFI,再做下载操作，\n\r如果使用数据流量，\n\r可能会产生巨额的流量费用！");
                    ShowDialog.SetButton1("确定", (c, ev) => { });
                    ShowDialog.SetButton2("取消", (c, ev) =>
                    {
                        try
                        {
                            DataDown();
                        }
                        catch (Exception ex)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "消息提示", "", true);
                        }
                    });
                    ShowDialog.Show();
                    return;
                }

                DataDown();
            }
            catch (Exception ex)
            {
                // Resets the flags and closes any progress dialog so a failed start leaves the
                // screen ready for another try.
                IsStopDown = false;
                IsStopInsert = false;
                LoadTimstamp = false;
                try
                {
                    if (userProgressBarDialog != null)
                    {
                        userProgressBarDialog.Dismiss();
                    }
                }
                catch { }

                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "消息提示", "错误提示", true);
            }
        }

        /// <summary>
        /// 检查模块限制后开始下载
        /// </summary>
        private void DataDown()
        {
            if (LoadNewData)
            {
                // Only when LoadNewData is set, builds one query per checked table, skipping
                // blanks, the marker tags and the module tables in GoodsString, to count
                // restricted accounts.
                string _CheckString = "";

                List<string> NameList = new List<string>();

                foreach (string _StringName in GoodsString.Split(','))
                {
                    NameList.Add(_StringName.ToLower().Trim());
                }

                for (int i = 0; i < ListData.Count; i++)
                {
                    if (ListData[i].CheckedValue)
                    {
                        string[] _StrTable = ListData[i].TagString.Split(',');
                        for (int u = 0; u < _StrTable.Length; u++)
                        {
                            string _StrTableName = _StrTable[u].ToString().Trim();
                            if (_StrTableName == "" || _StrTableName == "Goods" || _StrTableName == "其他" || NameList.Contains(_StrTableName.ToLower()))
                            {
                                continue;
                            }

                            if (!string.IsNullOrWhiteSpace(_CheckString))
                            {
                                _CheckString = _CheckString + System.Environment.NewLine + " UNION ";
                            }

                            // Each part returns a label when UseDate is 0 ('可用期限') or, failing
                            // that, Counter is 0 ('剩余次数'), and an empty label otherwise.
                            _CheckString = _CheckString + System.Environment.NewLine + " select CASE UseDate when 0 then '可用期限' else CASE Counter when 0 then '剩余次数' else '' END END as UseName "
                                 + " , JetLag_Sum as JetLag from baccount where account='" + _StrTableName + ";'   ";
                        }
                    }
                }

                Double JetLag_Sum = 0;

                if (!string.IsNullOrWhiteSpace(_CheckString))
                {
                    // For tags "T1,T2" this becomes select count(*) from ( select … where
                    // account='T1;' UNION select … where account='T2;' )T where UseName <>'',
                    // counting only the restricted rows.
                    _CheckString = "select count(*) from (" + _CheckString + ")T where UseName <>'' ";

                    try
                    {
                        // Any failure leaves the count at 0, which skips the dialog and downloads
                        // normally.
                        JetLag_Sum = System.Convert.ToDouble(FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this, _CheckString, true, false, false));
                    }
                    catch { }
                }

                // With restrictions found, the user chooses: "标准下载" downloads whole tables, and
                // "回溯下载" turns on LoadTimstamp so only rows newer than the local maximum timestamp
                // are fetched.
                if (JetLag_Sum > 0)
                {
                    FentaRix.User_Dialog ShowDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetMessage("选定下载的模块中已有模块功能被限制，\n\r      是否继续下载数据");
                    ShowDialog.SetButton1("标准下载", (c, ev) =>
                    {
                        try
                        {
                            LoadTimstamp = false;

                            Check_SqlConnection();
                            DownAllData_Database();
                        }
                        catch (Exception ex)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "消息提示", "", true);
                        }
                    });
                    ShowDialog.SetButton2("回溯下载", (c, ev) =>
                    {
                        try
                        {
                            LoadTimstamp = true;

                            Check_SqlConnection();
                            DownAllData_Database();
                        }
                        catch (Exception ex)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "消息提示", "", true);
                        }
                    });

                    ShowDialog.Show();
                    return;
                }
            }

            try
            {
                // The plain path always downloads full tables.
                LoadTimstamp = false;

                Check_SqlConnection();
                DownAllData_Database();
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "消息提示", "", true);
            }
        }

        private void Check_SqlConnection()
        {
            // Fails fast with the server address in the message when the port cannot be reached;
            // the exception goes to the caller's catch, which shows it.
            if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, false))
            {
                throw new Exception("无法连接到：" + FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP + " " + System.Environment.NewLine + "请及时查看网络连接状态！");
            }
            FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
        }

        private void DownAllData_Database()
        {
            // The dialog is not cancelable; its "终止" button only clears IsKill, and both loops
            // react at their next check.
            userProgressBarDialog = new FentaRix.User_ProgressBarDialog(this, Resource.Style.MyDialog);
            IsKill = true;
            userProgressBarDialog.SetTitle("提醒");

            userProgressBarDialog.SetMessage("正在下载数据，请稍后！");
            userProgressBarDialog.SetButton("终止", (c, ev) =>
            {
                try
                {
                    IsKill = false;
                }
                catch { }
            });
            userProgressBarDialog.SetCancelable(false);
            userProgressBarDialog.Show();

            DownActV4.Enabled = false;
            DownActV4.Text = "下载中";
            // Must be reset before the threads start: a count of 0 keeps the writer from ending,
            // and clearing DataSet_XML drops tables left from an earlier run.
            DataDownOldCount = 0;
            IsDownFinished = false;
            DataSet_XML.Tables.Clear();
            AcquireWakeLock();

            AcquireWifiLock();

            // The writer runs in this task's background step; PostExecute and PublishProgress run
            // back on the UI thread, which is why they may touch the views.
            FentaRix.Generic_Int_Task _InsertTask = new FentaRix.Generic_Int_Task(this, true, true, "下载");
            _InsertTask.Event_RunInBackground += (c, ev) =>
            {
                SqlExecuteResult(ref _InsertTask);
            };
            _InsertTask.Event_PostExecute_Event += (c, ev) =>
            {
                if (_InsertTask.ErrorStr == "")
                {
                    // Clearing IsKill after the writer finishes also stops a producer that is
                    // still running.
                    IsKill = false;

                    BarText_2.Text = DataDownOldCount.ToString() + "/" + DataDownOldCount.ToString();
                    BarText_3.Text = DataDownOldCount.ToString() + "/" + DataDownOldCount.ToString();
                    DownActV4.Enabled = true;
                    DownActV4.Text = "开始";
                    Toast.MakeText(_InsertTask.context, "数据操作完毕！", ToastLength.Long).Show();

                    ReleaseLock();
                }
                else
                {
                    IsKill = false;

                    DownActV4.Enabled = true;
                    DownActV4.Text = "开始";

                    // A stop requested by the user is not reported as an error.
                    if (!_InsertTask.ErrorStr.Contains("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！"))
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(_InsertTask.context, null, _InsertTask.ErrorStr, "消息提示", "错误提示", true);
                    }

                    ReleaseLock();
                }

                try
                {
                    userProgressBarDialog.Dismiss();
                }
                catch { }
            };
            _InsertTask.Event_PublishProgress_Event += (c, ev) =>
            {
                try
                {
                    int first = (int)c;
                    // Zero starts a new table and resets the second bar using RunMessage1 as its
                    // maximum; any other value is the number of rows written so far.
                    if (first == 0)
                    {
                        BarText_2.Text = _InsertTask.RunMessage2.ToString() + "/" + DataDownOldCount.ToString();
                        BarText_3.Text = "总数/" + _InsertTask.RunMessage1.ToString();
                        PBar2.Progress = 0;
                        PBar2.Max = Convert.ToInt32(_InsertTask.RunMessage1);
                    }
                    else
                    {
                        BarText_3.Text = first.ToString() + "/" + _InsertTask.RunMessage1.ToString();
                        PBar2.Progress = first;
                    }
                }
                catch { }
            };
            // The writer is started first and then polls; the producer runs on the thread pool,
            // NetWork_Down for the group list and UnLoading_Data for the named modes.
            _InsertTask.Execute();


            if (StaticTableName == "")
            {
                Task.Factory.StartNew(() => { NetWork_Down(this); });
            }
            else
            {
                Task.Factory.StartNew(() => { UnLoading_Data(this); });
            }
        }
        #endregion

        /// <summary>
        /// 下载结束后的界面刷新
        /// </summary>
        private void ShowDownEnd()
        {
            // Must run on the UI thread because it updates views; it releases the locks that
            // DownAllData_Database acquired.
            BarText_2.Text = DataDownOldCount.ToString() + "/" + DataDownOldCount.ToString();
            BarText_3.Text = DataDownOldCount.ToString() + "/" + DataDownOldCount.ToString();
            DownActV4.Enabled = true;
            DownActV4.Text = "开始";
            ReleaseLock();
        }

        /// <summary>
        /// 逐行拼接语句写入本地数据库
        /// </summary>
        private void SqlCommand_Data_Execute_Result()
        {
            // Writes every queued table in one transaction on the shared connection, building each
            // insert with literal values from SetSqliteValue. A failure anywhere rolls back every
            // table.
            SqliteCommand _SqliteCommand = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConn);
            _SqliteCommand.Transaction = _SqliteCommand.Connection.BeginTransaction();
            try
            {
                List<string> CreateTableMessage_list = new List<string>();
                int j = 0;

                while (true)
                {
                    // Ends when the number of tables written reaches a nonzero DataDownOldCount;
                    // while the queue is empty it loops again.
                    if (j == DataDownOldCount && DataDownOldCount != 0)
                    {
                        break;
                    }
                    if (DataSet_XML.Tables.Count > 0)
                    {
                        DataTable _Table = DataSet_XML.Tables[0];
                        RunOnUiThread(() =>
                        {
                            BarText_2.Text = j.ToString() + "/" + DataDownOldCount.ToString();
                            BarText_3.Text = "总数/" + _Table.Rows.Count.ToString();
                            PBar2.Progress = 0;
                            PBar2.Max = _Table.Rows.Count;
                        });

                        List<string> ve2 = new List<string>();
                        // Each table is created once per call; if the create fails, the table is
                        // dropped and created again.
                        if (!CreateTableMessage_list.Contains(_Table.TableName))
                        {
                            CreateTableMessage_list.Add(_Table.TableName);
                            List<string> ve = new List<string>();
                            string TsqlString = FentaRix.Global_Variables.FunctionSet.TableToCreateTableStr(null, _Table, _Table.TableName, "", ref ve, ref ve2, true, false);
                            try
                            {
                                _SqliteCommand.CommandText = TsqlString;
                                _SqliteCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                                _SqliteCommand.CommandText = "drop table " + _Table.TableName + ";";
                                _SqliteCommand.ExecuteNonQuery();

                                _SqliteCommand.CommandText = TsqlString;
                                _SqliteCommand.ExecuteNonQuery();
                            }
                        }
                        for (int i = 0; i < _Table.Rows.Count; i++)
                        {
                            string _SqlString = "";
                            string _SqlString2 = "";

                            for (int u = 0; u < _Table.Columns.Count; u++)
                            {
                                string _ColumnName = _Table.Columns[u].ColumnName;
                                string _ColumnType = _Table.Columns[_ColumnName].DataType.Name;
                                //解决SQLLITE限制错误
                                string _Value = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(_Table.Rows[i][_ColumnName], _ColumnType.ToUpper());

                                if (u != 0)
                                {
                                    _SqlString2 = _SqlString2 + ",[" + _ColumnName + "]";
                                    _SqlString = _SqlString + "," + _Value;
                                }
                                else
                                {
                                    _SqlString2 = "[" + _ColumnName + "]";
                                    _SqlString = _Value;
                                }
                            }

                            _SqliteCommand.CommandText = "insert into [" + _Table.TableName + "] (" + _SqlString2 + ") values (" + _SqlString + ")";
                            _SqliteCommand.ExecuteNonQuery();
                            RunOnUiThread(() =>
                            {
                                BarText_3.Text = i.ToString() + "/" + _Table.Rows.Count.ToString();
                                PBar2.Progress = i;
                            });
                        }
                        // The table is removed from the queue only after all of its rows are
                        // inserted; the statements collected in ve2 then run on the same
                        // transaction.
                        j++;
                        DataSet_XML.Tables.Remove(_Table);
                        _Table.Dispose();
                        for (int u = 0; u < ve2.Count; u++)
                        {
                            _SqliteCommand.CommandText = ve2[u].ToString();
                            _SqliteCommand.ExecuteNonQuery();
                        }
                    }
                }
                _SqliteCommand.Transaction.Commit();

                FileTime = DateTime.Now;
                RunOnUiThread(() => { ShowDownEnd(); });
            }
            catch (Exception ex)
            {
                // The rollback covers all tables written in this call because they share one
                // transaction.
                _SqliteCommand.Transaction.Rollback();
                RunOnUiThread(() =>
                {
                    DownActV4.Enabled = true;
                    DownActV4.Text = "开始";
                    if (!ex.Message.Contains("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！"))
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "错误：" + ex.Message, "下载数据提示", "错误提示", true);
                    }
                    ReleaseLock();
                });
            }
        }

        /// <summary>
        /// 按参数写入本地数据库
        /// </summary>
        private void SqlCommand_Data_Execute_Parameter()
        {
            try
            {
                // A stop request is honoured before, between and during tables by throwing the
                // termination message.
                if (IsStopInsert)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }
                List<string> CreateTableMessage_list = new List<string>();
                int j = 0;
                while (true)
                {
                    if (IsStopInsert)
                    {
                        throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                    }
                    if (j == DataDownOldCount && DataDownOldCount != 0)
                    {
                        break;
                    }
                    if (DataSet_XML.Tables.Count > 0)
                    {
                        if (IsStopInsert)
                        {
                            throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                        }
                        try
                        {
                            // Each table gets a freshly reopened shared connection and its own
                            // transaction, so a failure affects only that table's rows.
                            FentaRix.Global_Variables.DataBaseConnection.SqliteConn.Close();
                        }
                        catch { }
                        FentaRix.Global_Variables.DataBaseConnection.SqliteConn.Open();
                        SqliteCommand _SqliteCommand = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConn);
                        _SqliteCommand.Transaction = _SqliteCommand.Connection.BeginTransaction();
                        DataTable _Table = DataSet_XML.Tables[0];
                        try
                        {
                            RunOnUiThread(() =>
                            {
                                BarText_2.Text = j.ToString() + "/" + DataDownOldCount.ToString();
                                BarText_3.Text = "总数/" + _Table.Rows.Count.ToString();
                                PBar2.Progress = 0;
                                PBar2.Max = _Table.Rows.Count;
                            });
                            _SqliteCommand.Parameters.Clear();
                            if (IsStopInsert)
                            {
                                throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                            }
                            List<SqliteParameter> ParameterList = new List<SqliteParameter>();
                            string _Values = "";
                            string _Columns = "";
                            // Creates the local table once per call, dropping and recreating it
                            // when the create fails, then runs the ve2 statements before any rows
                            // are inserted.
                            if (!CreateTableMessage_list.Contains(_Table.TableName))
                            {
                                CreateTableMessage_list.Add(_Table.TableName);
                                List<string> ve = new List<string>();
                                List<string> ve2 = new List<string>();
                                string TsqlString = FentaRix.Global_Variables.FunctionSet.TableToCreateTableStr(null, _Table, _Table.TableName, "", ref ve, ref ve2, true, false);
                                try
                                {
                                    _SqliteCommand.CommandText = TsqlString;
                                    _SqliteCommand.ExecuteNonQuery();
                                }
                                catch
                                {
                                    _SqliteCommand.CommandText = "drop table " + _Table.TableName + ";";
                                    _SqliteCommand.ExecuteNonQuery();
                                    _SqliteCommand.CommandText = TsqlString;
                                    _SqliteCommand.ExecuteNonQuery();
                                }
                                for (int u = 0; u < ve2.Count; u++)
                                {
                                    _SqliteCommand.CommandText = ve2[u].ToString();
                                    _SqliteCommand.ExecuteNonQuery();
                                }
                            }
                            if (IsStopInsert)
                            {
                                throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                            }
                            for (int u = 0; u < _Table.Columns.Count; u++)
                            {
                                SqliteParameter _Parameter;
                                // Guid columns are bound as strings and their values are passed as
                                // ToString() text; every other column binds the raw value.
                                if (_Table.Columns[u].DataType.Name.ToUpper() == "GUID")
                                {
                                    _Parameter = new SqliteParameter(DbType.String);
                                }
                                else
                                {
                                    _Parameter = new SqliteParameter();
                                }
                                _SqliteCommand.Parameters.Add(_Parameter);
                                ParameterList.Add(_Parameter);
                                string _ColumnName = _Table.Columns[u].ColumnName;
                                if (u != 0)
                                {
                                    _Columns = _Columns + ",[" + _ColumnName + "]";
                                    _Values += ",?";
                                }
                                else
                                {
                                    _Columns = "[" + _ColumnName + "]";
                                    _Values = "?";
                                }
                            }
                            // One statement with a ? per column is prepared once and reused for
                            // every row, with only the parameter values changing.
                            _SqliteCommand.CommandText = "insert into [" + _Table.TableName + "] (" + _Columns + ") values (" + _Values + ")";
                            for (int i = 0; i < _Table.Rows.Count; i++)
                            {
                                for (int u = 0; u < ParameterList.Count; u++)
                                {
                                    if (_Table.Columns[u].DataType.Name.ToUpper() == "GUID")
                                    {
                                        ParameterList[u].Value = _Table.Rows[i][u].ToString();
                                    }
                                    else
                                    {
                                        ParameterList[u].Value = _Table.Rows[i][u];
                                    }
                                }
                                _SqliteCommand.ExecuteNonQuery();
                                if (IsStopInsert)
                                {
                                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                                }
                                RunOnUiThread(() =>
                                {
                                    BarText_3.Text = i.ToString() + "/" + _Table.Rows.Count.ToString();
                                    PBar2.Progress = i;
                                });
                            }
                            // The table leaves the queue and its rows are committed before the
                            // connection closes.
                            j++;
                            DataSet_XML.Tables.Remove(_Table);
                            _Table.Dispose();
                            _SqliteCommand.Transaction.Commit();
                            _SqliteCommand.Dispose();
                            FentaRix.Global_Variables.DataBaseConnection.SqliteConn.Close();
                            if (IsStopInsert)
                            {
                                throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                            }
                        }
                        catch
                        {
                            // A failure inside a table, including a stop raised there, rolls back
                            // that table and drops it from the queue; a stop is then thrown again
                            // by the check at the top of the loop.
                            DataSet_XML.Tables.Remove(_Table);
                            _Table.Dispose();
                            _SqliteCommand.Transaction.Rollback();
                            _SqliteCommand.Dispose();
                            FentaRix.Global_Variables.DataBaseConnection.SqliteConn.Close();
                        }
                    }
                }
                FileTime = DateTime.Now;
                RunOnUiThread(() => { ShowDownEnd(); });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    DownActV4.Enabled = true;
                    DownActV4.Text = "开始";
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "下载数据提示", "错误提示", true);
                    ReleaseLock();
                });
            }
        }

        private void SqlExecuteResult(ref FentaRix.Generic_Int_Task e)
        {
            // The first pause gives the producer, started right after this task, a head start
            // before polling begins.
            Java.Lang.Thread.Sleep(1000);//每次等一秒，以保证资源持续更新
            List<string> CreateTableMessage_list = new List<string>();
            int j = 0;
            while (true)
            {
                // Ends when j, the number of tables handled, reaches the producer's nonzero count;
                // for example, 3 planned tables end the loop after the third.
                if (j == DataDownOldCount && DataDownOldCount != 0)
                {
                    break;
                }
                // Any stop source (the task's own stop, the "终止" button, or a failed producer)
                // aborts with the termination message.
                if (e.IsStop || !IsKill || IsStopInsert)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }
                DataTable _NextTable = null;
                // Only peeks at the front table under the lock and leaves it in place during the
                // write. An empty queue ends the loop once the producer has set IsDownFinished,
                // which covers runs that queue fewer tables than planned.
                lock (DataSet_XML_Lock)
                {
                    if (DataSet_XML.Tables.Count > 0)
                    {
                        _NextTable = DataSet_XML.Tables[0];
                    }
                    else if (IsDownFinished)
                    {
                        break;
                    }
                }
                if (_NextTable != null)
                {
                    using (DataTable _Table = _NextTable)
                    {
                        try
                        {
                            e.RunMessage2 = j.ToString();
                            e.RunMessage1 = _Table.Rows.Count.ToString();
                            // A zero progress value tells the UI to reset the second bar for this
                            // table's row count.
                            e.RunPublishProgress(0, _Table.Rows.Count);

                            bool IsCreateTable = false;
                            // Tracks table names seen in this run and passes whether this is the
                            // first one; the local table is dropped and recreated either way.
                            if (!CreateTableMessage_list.Contains(_Table.TableName))
                            {
                                IsCreateTable = true;
                                CreateTableMessage_list.Add(_Table.TableName);
                            }

                            DownData_Result_NotServer(ref e, _Table, IsCreateTable);

                            j++;

                            // Removes the written table from the queue under the lock so the
                            // producer can keep appending safely, then clears and disposes it.
                            if (_Table != null)
                            {
                                lock (DataSet_XML_Lock)
                                {
                                    if (DataSet_XML.Tables.Contains(_Table.TableName))
                                    {
                                        DataSet_XML.Tables.Remove(_Table);
                                    }
                                }
                                _Table.Clear();
                                _Table.Dispose();
                            }
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // A failed table still counts toward j and is removed from the queue,
                            // and the error is rethrown with only its message text.
                            j++;
                            if (DataSet_XML != null && _Table != null)
                            {
                                lock (DataSet_XML_Lock)
                                {
                                    if (DataSet_XML.Tables.Contains(_Table.TableName))
                                    {
                                        DataSet_XML.Tables.Remove(_Table);
                                    }
                                }
                                if (_Table != null)
                                {
                                    _Table.Clear();
                                    _Table.Dispose();
                                }
                            }
                            throw new Exception(ex.Message);
                        }
                    }
                }

                // Waits half a second between polls when nothing was ready or after a failed peek.
                Java.Lang.Thread.Sleep(500);
            }
            FileTime = DateTime.Now;
        }

        /// <summary>
        /// 重建本地表并写入下载的数据
        /// </summary>
        private void DownData_Result_NotServer(ref FentaRix.Generic_Int_Task e, DataTable _Table, bool IsCreateTable)
        {
            // A database-qualified name is written locally under its last part; for example,
            // "Archive..TGoods" becomes "TGoods".
            string _TableName = _Table.TableName;
            if (_Table.TableName.Contains(".."))
            {
                _TableName = _Table.TableName.Substring(_Table.TableName.IndexOf("..") + 2);
            }
            // Closes the shared connection if open and does all the work on a private connection
            // from the "LocalData" connection string, which is closed and disposed at the end.
            if (FentaRix.Global_Variables.DataBaseConnection.SqliteConn.State == ConnectionState.Open)
            {
                FentaRix.Global_Variables.DataBaseConnection.SqliteConn.Close();
            }
            SqliteConnection _Conn = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.ReturnSqliteConnect_String("LocalData", ""));
            _Conn.Open();
            using (SqliteCommand _Cmd = new SqliteCommand("", _Conn))
            {
                // Stops SQLite from waiting for disk syncs during this bulk load, which speeds up
                // the inserts.
                _Cmd.CommandText = "PRAGMA synchronous = OFF";
                _Cmd.ExecuteNonQuery();
                _Cmd.Transaction = _Cmd.Connection.BeginTransaction();
                try
                {
                    _Cmd.Parameters.Clear();
                    List<string> ColumnList = new List<string>();
                    List<string> IndexList = new List<string>();

                    // Any existing local table of that name is dropped, so every download fully
                    // replaces the local copy.
                    _Cmd.CommandText = "select count(*) from sqlite_master where type='table' and name='" + _TableName + "'";
                    if (Convert.ToDouble(_Cmd.ExecuteScalar()) > 0)
                    {
                        _Cmd.CommandText = "drop table " + _TableName + ";";
                        _Cmd.ExecuteNonQuery();
                    }
                    // Returns the CREATE statement and fills ColumnList with the columns to insert
                    // and IndexList with the index statements run next.
                    string TsqlString = FentaRix.Global_Variables.FunctionSet.TableToCreateTableStr(e.context, _Table, _TableName, "", ref ColumnList, ref IndexList, true, false);
                    _Cmd.CommandText = TsqlString;
                    _Cmd.ExecuteNonQuery();

                    using (DataTable _IndexTable = new DataTable())
                    {
                        _Cmd.CommandText = "select name from sqlite_master where type='index' and sql is not null and tbl_name='" + _TableName + "'";
                        new SqliteDataAdapter(_Cmd).Fill(_IndexTable);
                        if (_IndexTable.Rows.Count > 0)
                        {
                            foreach (DataRow _Row in _IndexTable.Rows)
                            {
                                if (Convert.ToDouble(_Cmd.ExecuteScalar()) > 0)
                                {
                                    _Cmd.CommandText = "drop index [" + _Row["name"].ToString() + "]";
                                    _Cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                    // Index statements run before the rows are inserted, so the indexes are filled
                    // along with the data.
                    for (int u = 0; u < IndexList.Count; u++)
                    {
                        _Cmd.CommandText = IndexList[u].ToString();
                        _Cmd.ExecuteNonQuery();
                    }

                    bool IsCommit = false;
                    string _Values = "";
                    string _Columns = "";
                    // Builds the column list and placeholders in ColumnList order; for columns A
                    // and B this gives "insert into [T] ([A],[B]) values (?,?)".
                    for (int u = 0; u < ColumnList.Count; u++)
                    {
                        if (_Values == "")
                        {
                            _Values = "?";
                            _Columns = "[" + ColumnList[u] + "]";
                        }
                        else
                        {
                            _Values += ",?";
                            _Columns = _Columns + ",[" + ColumnList[u] + "]";
                        }
                    }
                    _Cmd.CommandText = "insert into [" + _TableName + "] (" + _Columns + ") values (" + _Values + ")";
                    _Cmd.Parameters.Clear();
                    for (int i = 0; i < _Table.Rows.Count; i++)
                    {
                        for (int u = 0; u < ColumnList.Count; u++)
                        {
                            object _Value = _Table.Rows[i][ColumnList[u]];
                            // Parameters are created while writing the first row and then reused
                            // by position for every later row.
                            if (i == 0)
                            {
                                _Cmd.Parameters.Add(_Cmd.CreateParameter());
                            }
                            // A Guid is stored as its string form; a failing conversion leaves an
                            // empty string.
                            if (_Table.Columns[ColumnList[u]].DataType.Name.ToUpper() == "GUID")
                            {
                                string _StrValue = "";
                                try
                                {
                                    _StrValue = _Value.ToString();
                                }
                                catch { }
                                _Cmd.Parameters[u].Value = _StrValue;
                            }
                            else
                            {
                                _Cmd.Parameters[u].Value = _Value;
                            }
                        }
                        _Cmd.ExecuteNonQuery();
                        // At every 5000th row (i = 5000, 10000, and so on) the transaction is
                        // committed and a new one begun, which keeps each transaction bounded.
                        // IsCommit records whether the last row did that; for example, 5001 rows
                        // end at i = 5000, and the final commit below is then skipped.
                        if (i > 0 && i % 5000 == 0)
                        {
                            if (_Cmd.Transaction != null)
                            {
                                _Cmd.Transaction.Commit();
                            }
                            _Cmd.Transaction = _Cmd.Connection.BeginTransaction();
                            IsCommit = true;
                        }
                        else
                        {
                            IsCommit = false;
                        }
                        // Reports the first row, every hundredth and the last; for 250 rows the
                        // values sent are 1, 101, 201 and 250.
                        if (i % 100 == 0 || i == _Table.Rows.Count - 1)
                        {
                            e.RunPublishProgress(i + 1, _Table.Rows.Count);
                        }
                        // A stop ends the row loop early; the rows written so far are committed
                        // below, and SqlExecuteResult throws the termination message on its next
                        // pass.
                        if (e.IsStop || !IsKill)
                        {
                            break;
                        }
                    }
                    if (!IsCommit && _Cmd.Transaction != null)
                    {
                        _Cmd.Transaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back only the current batch, because earlier 5000-row batches are
                    // already committed, and wraps the error with a local-write prefix.
                    if (_Cmd.Transaction != null)
                    {
                        _Cmd.Transaction.Rollback();
                    }
                    throw new Exception("写入本地数据失败：" + System.Environment.NewLine + ex.Message, ex);
                }
                finally
                {
                    // Also disposes the table here, since its rows are not needed after writing.
                    if (_Table != null)
                    {
                        _Table.Dispose();
                    }
                }
            }
            _Conn.Close();
            _Conn.Dispose();
            _Conn = null;
        }

        /// <summary>
        /// 卸载数据
        /// </summary>
        private void UnLoading_Data(Context context)
        {

            try
            {

                // Takes the checked item labels as table names, so in these modes each label must
                // be a server table name.
                List<string> TableNameList = new List<string>();
                for (int i = 0; i < ListData.Count; i++)
                {
                    if (ListData[i].CheckedValue)
                    {
                        TableNameList.Add(ListData[i].CheckText);
                    }
                }

                RunOnUiThread(() =>
                {
                    PBar1.Progress = 0;
                    PBar1.Max = TableNameList.Count;
                    BarText_1.Text = "总数/" + TableNameList.Count.ToString();
                    BarText_2.Text = "总数/" + TableNameList.Count.ToString();
                    BarText_3.Text = "0/0";
                    PBar2.Progress = 0;
                    PBar2.Max = 0;
                });

                // Setting the count after the list is known lets the writer end once this many
                // tables have been handled.
                DataDownOldCount = TableNameList.Count;

                if (IsStopDown)
                {
                    return;
                }

                for (int i = 0; i < TableNameList.Count; i++)
                {
                    if (IsStopDown)
                    {
                        return;
                    }
                    if (!IsKill)
                    {
                        return;
                    }

                    // With the Other_ values set, only the item matching Other_TableName is
                    // fetched, using Other_SelectSql; other names queue nothing, and the writer
                    // then ends through IsDownFinished.
                    if (Other_Type != "" && Other_TableName != "" && Other_SelectSql != "")
                    {
                        if (TableNameList[i] == Other_TableName)
                        {
                            DataTable _Table = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, Other_SelectSql, false, "", 60, false);
                            _Table.TableName = TableNameList[i];
                            lock (DataSet_XML_Lock)
                            {
                                DataSet_XML.Tables.Add(_Table);
                            }
                        }
                    }
                    else
                    {
                        // Fetches the whole server table with a 60-second timeout and renames the
                        // result so that the writer creates a local table of the same name.
                        DataTable _Table = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, "select *from " + TableNameList[i] + " ", false, "", 60, false);
                        _Table.TableName = TableNameList[i];
                        lock (DataSet_XML_Lock)
                        {
                            DataSet_XML.Tables.Add(_Table);
                        }
                    }

                    RunOnUiThread(() =>
                    {
                        PBar1.Progress = i;
                        BarText_1.Text = i.ToString() + "/" + DataDownOldCount.ToString();
                    });
                }
                // Set only after every table is queued; an early return on a stop leaves it unset,
                // and the writer stops on the flags instead.
                IsDownFinished = true;

            }
            catch (Exception ex)
            {
                // Setting IsStopInsert makes the writer throw at its next poll, so a failed fetch
                // ends the whole run.
                IsStopInsert = true;
                ReleaseLock();
                RunOnUiThread(() =>
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, ex.Message, "下载数据提示", "错误提示", true);
                });
            }
        }

        /// <summary>
        /// 服务器上不存在的表返回true
        /// </summary>
        private bool TableNotExists(Context context, string _TableName)
        {
            try
            {
                string _Name = _TableName;
                string _DataBase = "";
                // For "db..name", the check looks in that database's sysobjects for the bare name;
                // otherwise it looks in the current database.
                string _CheckSql = "select count(*) from sysobjects where name='" + _TableName + "'";
                if (_Name.Contains(".."))
                {
                    _DataBase = _Name.Substring(0, _Name.IndexOf(".."));
                    _Name = _Name.Substring(_Name.IndexOf("..") + 2);
                    _CheckSql = "select count(*) from " + _DataBase + "..sysobjects where name='" + _Name + "'";
                }
                // True only when the count is exactly 0; any error returns false, so on failure
                // the table is still downloaded.
                return FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteScalar(context, null, _CheckSql, true, 60, false).ToString() == "0";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 取本地表的最大时间戳
        /// </summary>
        private void Get_SelectTime(Context context, DownListStr _Item)
        {
            // Works only for incremental runs on items that have both a timestamp column and a
            // delete column configured.
            if (string.IsNullOrWhiteSpace(_Item.TimeStamp) || string.IsNullOrWhiteSpace(_Item.TimeStampDeleteColumn) || !LoadTimstamp)
            {
                return;
            }
            object _SelectTime = null;
            try
            {
                string _TimeSql = "select max(" + _Item.TimeStamp.Trim() + ") from [" + _Item.TableName + "]";
                // Database-qualified names are used as written, because brackets would turn
                // "db..t" into one identifier.
                if (_Item.TableName.Contains(".."))
                {
                    _TimeSql = "select max(" + _Item.TimeStamp.Trim() + ") from " + _Item.TableName;
                }
                _SelectTime = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(context, _TimeSql, true, false, false);
            }
            catch { }
            // A null or DBNull result (such as from an empty table) becomes "", which records
            // nothing, so that table is downloaded in full.
            if (_SelectTime == null)
            {
                _SelectTime = "";
            }
            if (_SelectTime == DBNull.Value)
            {
                _SelectTime = "";
            }
            if (!string.IsNullOrWhiteSpace(_SelectTime.ToString()))
            {
                // The first value recorded for a table wins; later items with the same name leave
                // both maps as they are.
                if (!SelectTimeList.ContainsKey(_Item.TableName))
                {
                    SelectTimeList.Add(_Item.TableName, _SelectTime);
                }
                if (!DelWhereList.ContainsKey(_Item.TableName))
                {
                    DelWhereList.Add(_Item.TableName, _Item.TimeStampDeleteColumn);
                }
            }
        }

        /// <summary>
        /// 按下载配置从服务器取数据
        /// </summary>
        private void NetWork_Down(Context context)
        {
            try
            {
                if (IsStopDown)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }
                // Clears the per-run timestamp maps so values from an earlier run cannot filter
                // this one.
                SelectTimeList.Clear();
                DelWhereList.Clear();
                bool IsGoods = false;
                bool IsOther = false;
                List<string> TableList = new List<string>();

                // Merges the checked tags into a distinct table list and turns the marker tags
                // into flags; for example, tags "T1,T2" and "T2,Goods" give T1 and T2 with IsGoods
                // set.
                for (int i = 0; i < ListData.Count; i++)
                {
                    if (ListData[i].CheckedValue)
                    {
                        string[] _StrTable = ListData[i].TagString.Split(',');
                        for (int u = 0; u < _StrTable.Length; u++)
                        {
                            string _StrTableName = _StrTable[u].ToString().Trim();
                            if (_StrTableName != "" && !TableList.Contains(_StrTableName))
                            {
                                if (_StrTableName == "Goods")
                                {
                                    IsGoods = true;
                                }
                                else if (_StrTableName == "其他")
                                {
                                    IsOther = true;
                                }
                                else
                                {
                                    TableList.Add(_StrTableName);
                                }
                            }
                        }
                    }
                }
                // These checkpoints between planning phases throw the termination message, which
                // the catch below recognises and does not report.
                if (!IsKill || IsStopDown)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }

                List<DownListStr> DownMessageList = new List<DownListStr>();
                string GoodsTableName = "";
                string BarCodeTableName = "";

                for (int i = 0; i < TableList.Count; i++)
                {
                    if (!FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Data_Relation_ADMIN"))
                    {
                        continue;
                    }
                    DataTable _RelationTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Data_Relation_ADMIN"];
                    if (_RelationTable == null)
                    {
                        continue;
                    }
                    // The first relation row for the table supplies its settings; with no row,
                    // every setting is empty and the whole table is selected.
                    DataRow[] _Rows = _RelationTable.Select("DndGroup_Table='" + TableList[i].ToString() + "'");
                    // Tables missing on the server are left out of the plan and so are never
                    // counted in DataDownOldCount.
                    if (TableNotExists(context, TableList[i].ToString()))
                    {
                        continue;
                    }

                    DownListStr _Item = new DownListStr();
                    _Item.TableName = TableList[i].ToString();
                    _Item.IsCreateTable = false;
                    _Item.IsCreateTableString = "";
                    _Item.SelectWhere = _Rows.Length != 0 ? _Rows[0]["Select_Where"].ToString() : "";
                    if (_RelationTable.Columns.Contains("TimeStamp") && LoadTimstamp)
                    {
                        _Item.TimeStamp = _Rows.Length != 0 ? _Rows[0]["TimeStamp"].ToString() : "";
                    }
                    if (_RelationTable.Columns.Contains("TimeStampDelete") && LoadTimstamp)
                    {
                        _Item.TimeStampDeleteColumn = _Rows.Length != 0 ? _Rows[0]["TimeStampDelete"].ToString() : "";
                    }
                    _Item.ColumnNameList = _Rows.Length != 0 ? _Rows[0]["Column_NameList"].ToString() : "";
                    _Item.CreateIndexList = _Rows.Length != 0 ? _Rows[0]["Create_IndexList"].ToString() : "";
                    DownMessageList.Add(_Item);

                    Get_SelectTime(context, _Item);
                }
                if (!IsKill || IsStopDown)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }

                if (IsGoods && FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Data_Goods_ADMIN"))
                {
                    DataTable _GoodsTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Data_Goods_ADMIN"];
                    if (_GoodsTable != null)
                    {
                        // Only the first row of the goods configuration is read.
                        GoodsTableName = _GoodsTable.Rows[0]["Goods_TableName"].ToString();
                        string GoodsSelectSql = _GoodsTable.Rows[0]["Goods_SelectSql"].ToString();
                        BarCodeTableName = _GoodsTable.Rows[0]["BarCode_TableName"].ToString();
                        string BarCodeSelectSql = _GoodsTable.Rows[0]["BarCode_SelectSql"].ToString();
                        bool IsLocalCreate = false;
                        if (!string.IsNullOrWhiteSpace(GoodsTableName))
                        {
                            if (_GoodsTable.Columns.Contains("Goods_IsLocalCreate"))
                            {
                                string _Flag = _GoodsTable.Rows[0]["Goods_IsLocalCreate"].ToString().ToLower();
                                // The local-create flag accepts "true", "1" or "y" in any letter
                                // case.
                                if (_Flag == "true" || _Flag == "1" || _Flag == "y")
                                {
                                    IsLocalCreate = true;
                                }
                            }
                            DownListStr _Item = new DownListStr();
                            _Item.TableName = GoodsTableName;
                            _Item.IsCreateTable = false;
                            _Item.IsCreateTableString = GoodsSelectSql;
                            _Item.SelectWhere = "";
                            _Item.ColumnNameList = "";
                            _Item.CreateIndexList = "";
                            _Item.IsLocalCreate = IsLocalCreate;
                            DownMessageList.Add(_Item);
                        }
                        // The barcode query is added only when it is non-empty and names a
                        // different table, so a shared table is not downloaded twice.
                        if (!string.IsNullOrWhiteSpace(BarCodeSelectSql) && GoodsTableName != BarCodeTableName)
                        {
                            IsLocalCreate = false;
                            if (_GoodsTable.Columns.Contains("BarCode_IsLocalCreate"))
                            {
                                string _Flag = _GoodsTable.Rows[0]["BarCode_IsLocalCreate"].ToString().ToLower();
                                if (_Flag == "true" || _Flag == "1" || _Flag == "y")
                                {
                                    IsLocalCreate = true;
                                }
                            }
                            DownListStr _Item = new DownListStr();
                            _Item.TableName = BarCodeTableName;
                            _Item.IsCreateTable = false;
                            _Item.IsCreateTableString = BarCodeSelectSql;
                            _Item.SelectWhere = "";
                            _Item.ColumnNameList = "";
                            _Item.CreateIndexList = "";
                            _Item.IsLocalCreate = IsLocalCreate;
                            DownMessageList.Add(_Item);
                        }
                    }
                }
                if (!IsKill || IsStopDown)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }

                if (IsOther && FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Data_View_ADMIN"))
                {
                    DataTable _ViewTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Data_View_ADMIN"];
                    if (_ViewTable != null)
                    {
                        for (int i = 0; i < _ViewTable.Rows.Count; i++)
                        {
                            if (_ViewTable.Rows[i]["View_Name"].ToString().Trim() != "")
                            {
                                DownListStr _Item = new DownListStr();
                                _Item.TableName = _ViewTable.Rows[i]["View_Name"].ToString().Trim();
                                // Each named view is recreated on the server from
                                // View_CreateString and then selected like a table.
                                _Item.IsCreateTable = true;
                                _Item.IsCreateTableString = _ViewTable.Rows[i]["View_CreateString"].ToString().Trim();
                                _Item.SelectWhere = "";
                                _Item.ColumnNameList = "";
                                _Item.CreateIndexList = "";
                                DownMessageList.Add(_Item);
                            }
                        }
                    }
                }

                List<string[]> OtherDownList = new List<string[]>();
                try
                {
                    // Items from FTP_Other_DownList supply a table name at index 0 and a full
                    // query at index 1; any failure there is ignored and only the items already
                    // added are kept.
                    User_ChangeClass.FTP_Other_DownList(ref OtherDownList, "Down");
                    for (int i = 0; i < OtherDownList.Count; i++)
                    {
                        string[] _Other = OtherDownList[i];
                        DownListStr _Item = new DownListStr();
                        _Item.TableName = _Other[0];
                        _Item.IsCreateTable = false;
                        _Item.IsCreateTableString = _Other[1];
                        _Item.SelectWhere = "";
                        _Item.ColumnNameList = "";
                        _Item.CreateIndexList = "";
                        DownMessageList.Add(_Item);
                    }
                }
                catch { }
                if (!IsKill || IsStopDown)
                {
                    throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                }

                RunOnUiThread(() =>
                {
                    PBar1.Progress = 0;
                    PBar1.Max = DownMessageList.Count;
                    BarText_1.Text = "总数/" + DownMessageList.Count.ToString();
                    PBar2.Progress = 0;
                    PBar2.Max = 0;
                    BarText_3.Text = "0/0";
                });
                // The connection is reset once, before the fetch loop starts.
                FentaRix.Global_Variables.FunctionSet.ReSet_SqlServer_Connection();
                DataDownOldCount = DownMessageList.Count;

                for (int i = 0; i < DownMessageList.Count; i++)
                {
                    if (IsStopDown || !IsKill)
                    {
                        throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                    }
                    DownListStr _Item = DownMessageList[i];

                    // A failure to recreate a view aborts the whole run, with the view name in the
                    // message.
                    if (_Item.IsCreateTable)
                    {
                        try
                        {
                            string _CreateSql = "if exists (select 1 from sys.views where name='" + _Item.TableName + "')";
                            _CreateSql = _CreateSql + System.Environment.NewLine + "drop view [" + _Item.TableName + "]";
                            using (SqlCommand _Cmd = new SqlCommand(_CreateSql, FentaRix.Global_Variables.DataBaseConnection.SqlConn))
                            {
                                _Cmd.ExecuteNonQuery();
                                _Cmd.CommandText = _Item.IsCreateTableString;
                                _Cmd.ExecuteNonQuery();
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("创建视图[" + _Item.TableName + "]失败：" + System.Environment.NewLine + ex.Message, ex);
                        }
                    }

                    string _SelectSql = "";
                    // A blank column list selects every column, and table names are bracketed
                    // unless they are database-qualified.
                    if (string.IsNullOrWhiteSpace(_Item.ColumnNameList.Trim()))
                    {
                        _Item.ColumnNameList = "*";
                    }
                    _SelectSql = "select " + _Item.ColumnNameList + " from [" + _Item.TableName + "]";
                    if (_Item.TableName.Contains(".."))
                    {
                        _SelectSql = "select " + _Item.ColumnNameList + " from " + _Item.TableName;
                    }
                    object _SelectTime = null;
                    if (SelectTimeList != null && SelectTimeList.ContainsKey(_Item.TableName))
                    {
                        _SelectTime = SelectTimeList[_Item.TableName];
                    }
                    _SelectSql = _SelectSql + " " + _Item.SelectWhere.Trim();
                    // Adds a parameterised filter when a local maximum exists; for example,
                    // TimeStamp "TS" with SelectWhere "where Flag=1" gives "select * from [T]
                    // where Flag=1 and TS>@TS".
                    if (_SelectTime != null && !string.IsNullOrWhiteSpace(_SelectTime.ToString()))
                    {
                        if (!string.IsNullOrWhiteSpace(_Item.SelectWhere.Trim()))
                        {
                            _SelectSql += " and " + _Item.TimeStamp.Trim() + ">@" + _Item.TimeStamp.Trim();
                        }
                        else
                        {
                            _SelectSql += " where " + _Item.TimeStamp.Trim() + ">@" + _Item.TimeStamp.Trim();
                        }
                    }
                    // For non-view items a configured query replaces everything built above,
                    // including the timestamp filter.
                    if (!_Item.IsCreateTable && !string.IsNullOrWhiteSpace(_Item.IsCreateTableString))
                    {
                        _SelectSql = _Item.IsCreateTableString;
                    }

                    DataTable _Table = new DataTable();
                    string _NewTableName = _Item.TableName;
                    // DatatDown_SelectStr may return a replacement query, which takes priority
                    // when non-empty, and may change the table name; an empty name keeps the
                    // item's own.
                    string _ChangeSql = User_ChangeClass.DatatDown_SelectStr(context, ref _NewTableName, _SelectSql);
                    if (_NewTableName != "")
                    {
                        _Item.TableName = _NewTableName;
                    }
                    // For local-create items the full query is stored once per name, and the query
                    // actually run becomes "select top 0 * from (…) as T", so only the column
                    // layout comes down.
                    if (_Item.IsLocalCreate)
                    {
                        if (dictionaryCreateTable == null)
                        {
                            dictionaryCreateTable = new Dictionary<string, string>();
                        }
                        if (!dictionaryCreateTable.ContainsKey(_Item.TableName))
                        {
                            if (!string.IsNullOrWhiteSpace(_ChangeSql))
                            {
                                dictionaryCreateTable.Add(_Item.TableName, _ChangeSql);
                                _ChangeSql = "select top 0 * from (" + _ChangeSql + ") as T";
                            }
                            else
                            {
                                dictionaryCreateTable.Add(_Item.TableName, _SelectSql);
                                _SelectSql = "select top 0 * from (" + _SelectSql + ") as T";
                            }
                        }
                    }
                    string SelectSQL = "";
                    if (!string.IsNullOrWhiteSpace(_ChangeSql))
                    {
                        SelectSQL = _ChangeSql;
                    }
                    else
                    {
                        SelectSQL = _SelectSql;
                    }
                    using (SqlCommand _Cmd = new SqlCommand(SelectSQL, FentaRix.Global_Variables.DataBaseConnection.SqlConn))
                    {
                        // The timestamp value is passed as a parameter named after the column,
                        // which matches the @name placeholder added above.
                        if (_SelectTime != null && !string.IsNullOrWhiteSpace(_SelectTime.ToString()))
                        {
                            _Cmd.Parameters.AddWithValue("@" + _Item.TimeStamp.Trim(), _SelectTime);
                        }
                        using (SqlDataAdapter _Adapter = new SqlDataAdapter(_Cmd))
                        {
                            _Adapter.Fill(_Table);
                        }
                    }

                    RunOnUiThread(() =>
                    {
                        PBar1.IncrementProgressBy(1);
                        BarText_1.Text = (i + 1).ToString() + "/" + DownMessageList.Count.ToString();
                    });

                    if (DataSet_XML == null)
                    {
                        DataSet_XML = new DataSet();
                    }
                    _Table.TableName = _Item.TableName;
                    // Once added under the lock, the table is visible to the writer, which may
                    // start on it right away.
                    lock (DataSet_XML_Lock)
                    {
                        DataSet_XML.Tables.Add(_Table);
                    }
                    if (_Item.IsLocalCreate)
                    {
                        if (dictionarySourceData == null)
                        {
                            dictionarySourceData = new Dictionary<string, DataTable>();
                        }
                        if (!dictionarySourceData.ContainsKey(_Item.TableName))
                        {
                            dictionarySourceData.Add(_Item.TableName, _Table);
                        }
                    }
                    if (IsStopDown)
                    {
                        throw new Exception("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！");
                    }
                }
                // Lets the writer end when the queue empties, even if some planned tables never
                // arrived.
                IsDownFinished = true;
                RunOnUiThread(() =>
                {
                    BarText_1.Text = DownMessageList.Count.ToString() + "/" + DownMessageList.Count.ToString();
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    // Both flags are set on any failure so the writer stops too; the generic
                    // network message is shown unless the user asked to stop.
                    IsStopDown = true;
                    IsStopInsert = true;
                    DownActV4.Enabled = true;
                    DownActV4.Text = "开始";
                    if (!ex.Message.Contains("您终止了数据下载操作，请保留失败前的界面截屏并反馈给技术人员！"))
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, "下载数据失败，请检查网络后重试！", "下载数据提示", "错误提示", true);
                    }
                    ReleaseLock();
                });
            }
        }
    }
}
