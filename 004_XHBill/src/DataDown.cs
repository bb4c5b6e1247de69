/*
 * Shows a screen that lets the user tick server tables, copies their rows from SQL Server into the
 * local SQLite file, and reports progress in two bars. OnCreate builds the tick list from the
 * launch extras and the XML configuration. The download button goes through CheckLocalData and
 * DownStart to StartDownload. When ClassString is empty, DownloadTables does all the work on one
 * pool thread. Otherwise FillSqlServerDataSet fills tables into SqlServer_DataSet while
 * CreateSqliteTableAndInsert, run by InsertTask, takes them out and writes them locally. The flags
 * IsRunning, IsCommunicate and IsFillFinished carry stop and finish signals between the UI thread
 * and these workers.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.Text;
using Android.Net;
using Android.Net.Wifi;
using Android.Graphics;
using FentaRix;
using CommonVariable = FentaRix.Global_Variables.CommonVariable;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;
using DataBaseConnection = FentaRix.Global_Variables.DataBaseConnection;
using static FentaRix.Global_Variables;
namespace XH_Bill
{
    /// <summary>
    /// All download state lives in instance fields of this activity. StartDownload resets the
    /// counters, flags and hand-over dataset before each run, so one screen handles one run at a
    /// time and a later run starts from a cleared state.
    /// </summary>
    [Activity(Label = "离线数据下载", Icon = "@drawable/DataUpDown")]
    public class DataDown : Activity
    {
        //不休眠休眠关闭的代码
        public WifiManager.WifiLock mWifiLock; //WiFi 锁
        /// <summary>
        /// Both locks are created lazily by AcquireWifiLock and AcquireWakeLock and held for the
        /// whole run. ReleaseLocks releases them and sets the fields to null, so the next run
        /// builds fresh lock objects.
        /// </summary>
        public PowerManager.WakeLock mWakeLock;//cpu锁(当屏幕关闭时继续执行cpu)

        /// <summary>
        /// Filled from the launch extras, and turned into empty strings when an extra is absent.
        /// When all three are non-empty and ClassString matches none of the named cases, the list
        /// gets one entry named Other_TableName. FillSqlServerDataSet then fills that entry with
        /// Other_SelectSql instead of a whole-table select.
        /// </summary>
        public string Other_Type = "";
        public string Other_SelectSql = "";
        public string Other_TableName = "";

        private List<DataDown.Sqlite_InstertList> Sqlite_InstertList_List = new List<DataDown.Sqlite_InstertList>();
        /// <summary>
        /// Items shown in the tick list. CheckText is the name that FillSqlServerDataSet downloads.
        /// For the module list built when ClassString is empty, TagString holds comma-separated
        /// table ids, or the WEB and VW markers, which CheckLocalData and DownloadTables expand.
        /// </summary>
        private List<ListCheckData> ListTableList;

        /// <summary>
        /// Hand-over queue between the filling thread and the insert loops. FillSqlServerDataSet
        /// adds each filled table under lock on this object. The insert loops take Tables[0] and
        /// remove it when done, so tables are written in the order they were filled.
        /// </summary>
        private DataSet SqlServer_DataSet = new DataSet();

        private ProgressBar ProgressBar1;
        private ProgressBar ProgressBar2;

        private Button BtnHttp;
        private TextView TextView_Par1;
        private TextView TextView_Par2;
        private TextView TextView_Par3;

        /// <summary>
        /// Picks the list OnCreate builds. Empty gives the module list and the DownloadTables path.
        /// Price, PDADateDown, RFID_BoundDate and ModuleTable give fixed name lists, and any other
        /// value gives the single Other entry.
        /// </summary>
        private string ClassString = "";
        private string StoreTableListString = "";
        private string Object_TableNameString = "";
        /// <summary>
        /// Comma-joined names of six common tables taken from CommonVariable. It serves as the tag
        /// of the all-base-data entry and as the name list for PDADateDown. CheckLocalData uses it
        /// to leave these tables out of its count of rows already stored.
        /// </summary>
        private string CommonString = CommonVariable.PDATable_Name +',' + CommonVariable.PDAModule_Android_Name + ',' + CommonVariable.PDAPrice_Module_Name + ',' +
            CommonVariable.PDAPrice_Module2_Name + ',' + CommonVariable.PDAStore_Module_Name + "," + CommonVariable.PDATableData_Name;
        /// <summary>
        /// Fixed comma list of table names shown when ClassString is RFID_BoundDate; each name
        /// becomes one ticked entry.
        /// </summary>
        private string IsRFIDBoundTable = "CFD_TableName,RFID_Card_List,RFID_MatchingGoodsBarCode1,RFID_MatchingGoodsBarCode2";

        /// <summary>
        /// Stop request for the download threads. The stop button and the leave and back dialogs
        /// set it, and FillSqlServerDataSet, DownloadTables and CheckStop read it. IsCommunicate2
        /// is the matching flag that InsertDataSetToLocalSqlite checks between its steps.
        /// </summary>
        private bool IsCommunicate = false;
        private bool IsCommunicate2 = false;
        /// <summary>
        /// Becomes true in the module list case once any Table_List row has both TimeStamp and
        /// TimeStampDeleteColumn filled. Only then does CheckLocalData offer an update-only
        /// download.
        /// </summary>
        private bool IsCanStore = false;
        /// <summary>
        /// Chosen per run by DownStart. When false, DownloadTables does not copy the time stamp
        /// settings, so every table is fetched whole and its local copy rebuilt.
        /// </summary>
        private bool IsTimeStampDown = false;
        /// <summary>
        /// Set true by StartDownload. Cleared by the stop button, by completion and by failed
        /// fills. Every worker loop checks it, and DateReader_SaveSqlite rolls back the current
        /// table's transaction when it turns false in the middle of a read.
        /// </summary>
        private bool IsRunning = true;
        /// <summary>
        /// Written by the filling thread and read by the insert thread without a lock. Because it
        /// is volatile, the insert loop sees the new value on its next pass and can end once the
        /// queue is empty and filling is done.
        /// </summary>
        private volatile bool IsFillFinished = false;

        /// <summary>
        /// Number of tables expected in the run. The insert loops end when their processed count
        /// equals it, but only when it is non-zero. Until the filling thread sets it, those loops
        /// depend on IsFillFinished or the stop flags instead.
        /// </summary>
        private int TableCount = 0;
        /// <summary>
        /// Set to the current time when an insert loop has handled all its tables.
        /// </summary>
        private DateTime BackGroundDatetime;

        private List<string> CreatedTableList = new List<string>();
        /// <summary>
        /// For items marked IsLocalCreate, DownloadTables keeps the real query here by table name,
        /// while the server download of that item is cut down to its schema alone.
        /// </summary>
        private Dictionary<string, string> LocalCreateSqlList = new Dictionary<string, string>();
        /// <summary>
        /// Holds the empty schema table of each IsLocalCreate item by name; the first table stored
        /// for a name is kept.
        /// </summary>
        private Dictionary<string, DataTable> LocalCreateTableList = new Dictionary<string, DataTable>();
        /// <summary>
        /// Filled by DownloadTables: maps a table name to the largest time stamp value already
        /// stored for it. That value is the lower bound of the update-only select for the table.
        /// </summary>
        private Dictionary<string, Object> TableTimeStampNowValue = new Dictionary<string, Object>();
        /// <summary>
        /// Maps each table that has a stored time stamp maximum to its configured
        /// TimeStampDeleteColumn.
        /// </summary>
        private Dictionary<string, string> TableDeleteColumns = new Dictionary<string, string>();
        List<List<string>> Sqlite_InstertWhereList = new List<List<string>>();

        /// <summary>
        /// Toggle used by BtnDown_Click when the device is not on Wi-Fi. It is set when the
        /// mobile-data dialog opens, and the next press only clears it and returns.
        /// </summary>
        public bool IsDataState = false;
        /// <summary>
        /// Modal progress dialog created by StartDownload. Each end path dismisses it inside a try
        /// because it may already be closed.
        /// </summary>
        private User_ProgressBarDialog HintDialog;

        /// <summary>
        /// The caption of BtnHttp doubles as the run state: any caption other than the finished one
        /// means a run may still be active. In that case the dialog asks first, and the handler of
        /// its second button sets both stop flags before calling Finish, so the worker loops end on
        /// their next check. The first button's handler is empty.
        /// </summary>
        private void BtnLeft_Click(object sender, System.EventArgs e)
        {
            if (BtnHttp.Text != "完  成")
            {
                User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                User_Dialog.SetTitle("系统提示!");
                User_Dialog.SetMessage("正在更新数据,\r\n您确定离开此界面吗?");
                User_Dialog.SetButton1("确定", (s, aa) => { });
                User_Dialog.SetButton2("取消", (s, aa) => { IsCommunicate = true; IsCommunicate2 = true; this.Finish(); });
                User_Dialog.Show();
            }
            else
            {
                this.Finish();
            }
        }

        /// <summary>
        /// Clears the stop and mode flags so a new run is not halted by a stop left over from an
        /// earlier one. On Wi-Fi it goes straight to CheckLocalData. On any other network it shows
        /// a mobile-data warning and runs CheckLocalData from the dialog's second button.
        /// </summary>
        private void BtnDown_Click(object sender, System.EventArgs e)
        {
            try
            {
                IsCommunicate = false;
                IsCommunicate2 = false;
                IsTimeStampDown = false;
                if (!FunctionSet.IsWifi(this))
                {
                    // Off Wi-Fi, successive presses alternate. The first press shows the dialog
                    // and sets IsDataState, the second press only clears it and returns, and the
                    // third shows the dialog again.
                    if (IsDataState)
                    {
                        IsDataState = false;
                        return;
                    }
                    IsDataState = true;
                    User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_Dialog.SetMessage("您确定要用流量进行下载数据吗?\r\n\r\n流量数据下载,可能会需要大量流量.\r\n如果您不希望消耗大量流量\r\n请使用WIFI连接后再进行本操作");
                    User_Dialog.SetButton1("确定", (s, aa) => { });
                    User_Dialog.SetButton2("取消", (s, aa) =>
                    {
                        try
                        {
                            CheckLocalData();
                        }
                        catch (Exception ex)
                        {
                            FunctionSet.MessgeError(this, ex, ex.Message, "错误", "", true);
                        }
                    });
                    User_Dialog.Show();
                    return;
                }
                CheckLocalData();
            }
            catch (Exception ex)
            {
                // This handler is reached only when a failure happens before any worker starts. It
                // clears the flags and closes a progress dialog if one was opened, then reports
                // the error.
                IsCommunicate = false;
                IsCommunicate2 = false;
                IsTimeStampDown = false;
                try
                {
                    if (HintDialog != null)
                        HintDialog.Dismiss();
                }
                catch { }
                FunctionSet.MessgeError(this, ex, ex.Message, "错误", "关闭", true);
            }
        }

        /// <summary>
        /// Reads the launch extras, titles the screen and builds ListTableList according to
        /// ClassString, with every entry ticked. Any exception during this setup is shown through
        /// MessgeError.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(FentaRix.Resource.Layout.DataDown);

            //屏幕竖屏
            RequestedOrientation = ScreenOrientation.Portrait;

            try
            {
                //设置标题
                TextView BarTextView = FindViewById<TextView>(FentaRix.Resource.Id.New_Down_title_TextView);
                FindViewById<Button>(FentaRix.Resource.Id.New_Down_BtnLeft).Click += BtnLeft_Click;

                // Each extra is read in its own try, so one failing read does not stop the others.
                // Absent Other extras come back null and are turned into empty strings below,
                // because later checks compare them with "".
                try
                {
                    ClassString = Intent.GetStringExtra("ClassString");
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
                    Object_TableNameString = Intent.GetStringExtra("Object_TableName");
                }
                catch { }
                try
                {
                    if (Other_Type == null) { Other_Type = ""; }
                    if (Other_SelectSql == null) { Other_SelectSql = ""; }
                    if (Other_TableName == null) { Other_TableName = ""; }
                }
                catch { }

                // A null or blank ClassString becomes empty and selects the module list case in
                // the switch below.
                if (string.IsNullOrWhiteSpace(ClassString))
                    ClassString = "";

                if (string.IsNullOrWhiteSpace(ClassString))
                {
                    this.Title = "视图数据更新";
                }
                else
                {
                    this.Title = ClassString + "下载";
                }

                BarTextView.Text = this.Title;

                // IsCanStore starts false on every create and only the module list case can raise
                // it.
                IsCanStore = false;
                StoreTableListString = CommonVariable.DownFrm_StoreTableList;
                string[] ls_Value1;

                //确认按钮
                BtnHttp = FindViewById<Button>(Resource.Id.Down_Btn);

                ListView ListView1 = FindViewById<ListView>(Resource.Id.Down_ListView);

                //进度条1
                TextView PView1 = FindViewById<TextView>(Resource.Id.Down_BarText1);
                TextView PView2 = FindViewById<TextView>(Resource.Id.Down_BarText2);

                PView1.SetTextColor(CommonVariable.EditTextColor);
                PView2.SetTextColor(CommonVariable.EditTextColor);
                ProgressBar1 = FindViewById<ProgressBar>(Resource.Id.Down_progressBar1);
                ProgressBar2 = FindViewById<ProgressBar>(Resource.Id.Down_progressBar2);
                ProgressBar1.SetBackgroundResource(Resource.Drawable.Layout_Head_ALL);
                ProgressBar2.SetBackgroundResource(Resource.Drawable.Layout_Head_ALL);
                ProgressBar1.ProgressDrawable = this.Resources.GetDrawable(Resource.Drawable.ProgressBar_CSS);
                ProgressBar2.ProgressDrawable = this.Resources.GetDrawable(Resource.Drawable.ProgressBar_CSS);

                TextView_Par1 = FindViewById<TextView>(Resource.Id.Down_TextView_Par1);
                TextView_Par2 = FindViewById<TextView>(Resource.Id.Down_TextView_Par2);
                TextView_Par3 = FindViewById<TextView>(Resource.Id.Down_TextView_Par3);

                TextView_Par1.SetTextColor(CommonVariable.EditTextColor);
                TextView_Par2.SetTextColor(CommonVariable.EditTextColor);
                TextView_Par3.SetTextColor(CommonVariable.EditTextColor);

                ListTableList = new List<ListCheckData>();

                ListView1.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                switch (ClassString)
                {
                    // Builds the module list from the Table_List configuration. The first entry is
                    // all base data, tagged with CommonString. Each distinct trimmed, upper-cased
                    // TableName then adds one entry tagged with the comma-joined TableListID
                    // values of its rows. Optional WEB and VW entries come last.
                    case ""://默认导出表
                        {
                            TextView_Par2.Text = "";
                            DataTable TableDatas = CommonVariable.DataSet_XML_Message.Tables["Table_List"];
                            List<string> NameList = new List<string>();

                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = "所有基础数据(不包含图片)";
                            Listitem.CheckedValue = true;
                            Listitem.TagString = CommonString;
                            ListTableList.Add(Listitem);
                            foreach (DataRow Dr in TableDatas.Rows)
                            {
                                // Both time stamp columns must exist in the configuration and be
                                // filled on at least one row. The !IsCanStore test skips further
                                // checks once such a row has been found.
                                if (TableDatas.Columns.Contains("TimeStamp") && TableDatas.Columns.Contains("TimeStampDeleteColumn") && !IsCanStore &&
                                    !string.IsNullOrWhiteSpace(Dr["TimeStamp"].ToString()) && !string.IsNullOrWhiteSpace(Dr["TimeStampDeleteColumn"].ToString()))
                                {
                                    IsCanStore = true;
                                }

                                string Name = Dr["TableName"].ToString().Trim().ToUpper();
                                // Rows with a blank module name are grouped under one fixed
                                // placeholder name.
                                if (string.IsNullOrWhiteSpace(Name)) { Name = "未分配模块"; }

                                if (!NameList.Contains(Name))
                                {
                                    NameList.Add(Name);
                                }
                            }
                            for (int Z = 0; Z < NameList.Count; Z++)
                            {
                                ListCheckData Listitem1 = new ListCheckData();
                                Listitem1.CheckText = NameList[Z].ToString();
                                Listitem1.CheckedValue = true;

                                // DataTable.Select compares strings without case by default, so
                                // the upper-cased name still matches stored rows. For example,
                                // rows (sale, T1) and (Sale, T2) give one entry SALE tagged T1,T2.
                                DataRow[] Drs = TableDatas.Select("TableName = '" + NameList[Z].ToString() + "'");

                                string M_TableName = "";
                                for (int i1 = 0; i1 < Drs.Length; i1++)
                                {
                                    if (M_TableName == "")
                                    {
                                        M_TableName = Drs[i1]["TableListID"].ToString();
                                    }
                                    else
                                    {
                                        M_TableName = M_TableName + "," + Drs[i1]["TableListID"].ToString();
                                    }
                                }
                                Listitem1.TagString = M_TableName;
                                ListTableList.Add(Listitem1);
                            }
                            // WEB and VW are markers, not table names. DownloadTables turns WEB
                            // into the goods and barcode downloads and VW into the configured
                            // server views.
                            if (CommonVariable.IsDown_GoodsAndBarCode_Data)
                            {
                                ListCheckData GoodsItem = new ListCheckData();
                                GoodsItem.CheckText = "商品条码数据";
                                GoodsItem.CheckedValue = true;
                                GoodsItem.TagString = "WEB";
                                ListTableList.Add(GoodsItem);
                            }
                            if (CommonVariable.IsCreateView_Value)
                            {
                                ListCheckData ViewItem = new ListCheckData();
                                ViewItem.CheckText = "视图数据";
                                ViewItem.CheckedValue = true;
                                ViewItem.TagString = "VW";
                                ListTableList.Add(ViewItem);
                            }
                        }
                        break;
                    case "Price"://价格数据
                        // This case and the named cases below list plain table names with no
                        // TagString. Such lists run through FillSqlServerDataSet, which downloads
                        // each ticked entry by its CheckText.
                        ls_Value1 = StoreTableListString.Split(',');
                        for (int Z = 0; Z < ls_Value1.Length; Z++)
                        {
                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = ls_Value1[Z];
                            Listitem.CheckedValue = true;
                            ListTableList.Add(Listitem);
                        }
                        break;
                    case "PDADateDown":
                        ls_Value1 = CommonString.Split(',');
                        for (int Z = 0; Z < ls_Value1.Length; Z++)
                        {
                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = ls_Value1[Z];
                            Listitem.CheckedValue = true;
                            ListTableList.Add(Listitem);
                        }
                        break;
                    case "RFID_BoundDate":
                        ls_Value1 = IsRFIDBoundTable.Split(',');
                        for (int Z = 0; Z < ls_Value1.Length; Z++)
                        {
                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = ls_Value1[Z];
                            Listitem.CheckedValue = true;
                            ListTableList.Add(Listitem);
                        }
                        break;
                    case "ModuleTable"://模块下添加
                        ls_Value1 = Object_TableNameString.Split(',');
                        for (int Z = 0; Z < ls_Value1.Length; Z++)
                        {
                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = ls_Value1[Z];
                            Listitem.CheckedValue = true;
                            ListTableList.Add(Listitem);
                        }
                        break;
                    default:
                        // Without all three Other values the list stays empty, and a run then has
                        // no tables to fetch.
                        if (Other_Type != "" && Other_TableName != "" && Other_SelectSql != "")
                        {
                            ListCheckData Listitem = new ListCheckData();
                            Listitem.CheckText = Other_TableName;
                            Listitem.CheckedValue = true;
                            ListTableList.Add(Listitem);
                        }
                        break;
                }

                FrameLayout LinearLayout_1 = FindViewById<FrameLayout>(Resource.Id.Down_linearLayout1);
                LinearLayout_1.SetBackgroundColor(Color.White);
                FunctionSet.ReSetView_TextSize(LinearLayout_1, -100);

                // The list object itself is handed to the adapter, and the later download steps
                // read CheckedValue from these same items.
                ListCheckAdapter Adapter = new ListCheckAdapter(this, ListTableList);
                Adapter.Lab_TextSize = Adapter.Lab_TextSize + CommonVariable.System_TextSize;
                ListView1.Adapter = Adapter;

                BtnHttp.Click += BtnDown_Click;
            }
            catch (Exception ex) { FunctionSet.MessgeError(this, ex, "", "错误", "关闭", true); }
        }

        //不休眠
        private void AcquireWifiLock()
        {
            // The lock is created once and then reused. Because it is not reference counted, the
            // single Release in ReleaseLocks frees it however many times Acquire was called.
            if (mWifiLock == null)
            {
                WifiManager wm = (WifiManager)GetSystemService(Context.WifiService);
                mWifiLock = wm.CreateWifiLock("DataDownLock");
                mWifiLock.SetReferenceCounted(false);
            }
            mWifiLock.Acquire();
        }

        private void AcquireWakeLock()
        {
            //让cpu 不休眠 
            if (mWakeLock == null)
            {
                PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                // The wake lock keeps the screen dimmed instead of letting it turn off, and it
                // wakes the device when acquired. This keeps the device awake while a long
                // download runs.
                mWakeLock = pm.NewWakeLock(WakeLockFlags.ScreenDim | WakeLockFlags.AcquireCausesWakeup, "DataDownLock");
                mWakeLock.SetReferenceCounted(false);
            }
            if (mWakeLock != null)
            {
                mWakeLock.Acquire();    //得到锁
            }
        }

        //判断是否能联接至SqlServer
        private void Sql_Connection_Ping()
        {
            //先进行IP检测
            if (!FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
                throw new Exception("连接至" + Struct_SqlMessage.Sql_IP + "失败!" + Environment.NewLine + "\r\n请检查网络设定是否正确.");

            //做完IP检测以后进行SQL连接.
            FunctionSet.ReSet_SqlServer_Connection();
        }

        /// <summary>
        /// Chooses between a full and an update-only run. With IsCanStore set, it counts the rows
        /// already stored in the ticked tables. A positive total asks the user: the dialog's first
        /// button starts a full download and its second an update-only one. Otherwise the full
        /// download starts directly.
        /// </summary>
        private void CheckLocalData()
        {
            if (IsCanStore)
            {
                string CountSql = "";
                List<string> CommonList = new List<string>();
                double DataCount = 0d;
                // Common tables are excluded from the count; names are compared trimmed and in
                // lower case.
                foreach (string Name in CommonString.Split(','))
                {
                    CommonList.Add(Name.ToLower().Trim());
                }
                for (int i = 0; i < ListTableList.Count; i++)
                {
                    if (ListTableList[i].CheckedValue)
                    {
                        string[] ls_Value1 = ListTableList[i].TagString.Split(',');
                        for (int j = 0; j < ls_Value1.Length; j++)
                        {
                            string Name = ls_Value1[j].ToString().Trim();
                            // Blank tags and the WEB and VW markers are skipped. Each remaining
                            // name adds one Count(*) branch joined with Union All.
                            if (Name != "" && Name != "WEB" && Name != "VW" && !CommonList.Contains(Name.ToLower()))
                            {
                                if (!string.IsNullOrWhiteSpace(CountSql))
                                {
                                    CountSql = CountSql + Environment.NewLine + " Union All ";
                                }
                                CountSql = CountSql + Environment.NewLine + "Select Count(*) As Num From [" + Name + "]";
                            }
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(CountSql))
                {
                    // With tags A and B the text becomes Select Sum(Num) From ( Select Count(*) As
                    // Num From [A] Union All Select Count(*) As Num From [B]) T, which returns one
                    // total.
                    CountSql = "Select Sum(Num) From (" + CountSql + ") T";
                    try
                    {
                        // Any failure of the count is swallowed and leaves DataCount at 0, so the
                        // code falls through to a full download.
                        DataCount = Convert.ToDouble(FunctionSet.ExecuteScalar(this, CountSql, true, false, false));
                    }
                    catch { }
                }
                if (DataCount > 0d)
                {
                    User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_Dialog.SetMessage("本地已有数据,是否重新下载全部数据?\r\n取消则只下载更新的数据.");
                    User_Dialog.SetButton1("确定", (s, aa) => { DownStart(false); });
                    User_Dialog.SetButton2("取消", (s, aa) => { DownStart(true); });
                    User_Dialog.Show();
                    return;
                }
            }
            DownStart(false);
        }

        /// <summary>
        /// Records the mode that DownloadTables reads, pings the server address and resets the
        /// server connection before any thread starts. A failed ping throws here, is shown, and the
        /// run never begins.
        /// </summary>
        private void DownStart(bool TimeStampDown)
        {
            try
            {
                IsTimeStampDown = TimeStampDown;
                Sql_Connection_Ping();
                StartDownload();
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, ex.Message, "错误", "", true);
            }
        }

        /// <summary>
        /// Prepares the dialog, button, counters and locks for a run, then starts the workers. For
        /// the module list (empty ClassString), DownloadTables does all the work and InsertTask is
        /// never executed. For other lists, InsertTask consumes tables on its background thread
        /// while FillSqlServerDataSet fills them on a pool thread.
        /// </summary>
        private void StartDownload()
        {
            HintDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
            IsRunning = true;
            HintDialog.SetTitle("系统提示!");
            HintDialog.SetMessage("正在下载数据,请稍候...");
            // Stopping only sets flags. The worker loops notice them at their next check and end
            // by throwing the stop marker text, which the end handlers recognise and do not report
            // as an error.
            HintDialog.SetButton("停止", (s, aa) =>
            {
                try
                {
                    IsRunning = false;
                    IsCommunicate = true;
                }
                catch { }
            });
            HintDialog.SetCancelable(false);
            HintDialog.Show();
            BtnHttp.Enabled = false;
            BtnHttp.Text = "下载中...";
            // The counters and the hand-over dataset are cleared so tables left over from a
            // stopped run are not inserted again.
            TableCount = 0;
            IsFillFinished = false;
            SqlServer_DataSet.Tables.Clear();
            AcquireWakeLock();
            AcquireWifiLock();

            Generic_Int_Task InsertTask = new Generic_Int_Task(this, true, true, "DataDown");
            // The task is passed by ref so the insert code can publish progress and read IsStop on
            // it.
            InsertTask.Event_RunInBackground += (s, aa) => { CreateSqliteTableAndInsert(ref InsertTask); };
            // Runs after the background insert ends. An empty ErrorStr means success: the bars
            // show all tables done and, for PDADateDown, the PDA table list is saved to XML.
            // Otherwise the error is shown unless it is the stop marker. Both paths release the
            // locks and close the progress dialog.
            InsertTask.Event_PostExecute_Event += (s, aa) =>
            {
                if (InsertTask.ErrorStr == "")
                {
                    IsRunning = false;
                    TextView_Par2.Text = " " + TableCount.ToString() + "/" + TableCount.ToString();
                    TextView_Par3.Text = "";
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    if (ClassString == "PDADateDown")
                    {
                        FunctionSet.PDA_Table_Save_XML(InsertTask.context);
                    }
                    Toast.MakeText(InsertTask.context, "操作完成", ToastLength.Long).Show();
                    ReleaseLocks();
                }
                else
                {
                    IsRunning = false;
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    if (!InsertTask.ErrorStr.Contains("线程已停止"))
                    {
                        FunctionSet.MessgeError(InsertTask.context, null, InsertTask.ErrorStr, "错误提示", "关闭", true);
                    }
                    ReleaseLocks();
                }
                try
                {
                    HintDialog.Dismiss();
                }
                catch { }
            };
            InsertTask.Event_PublishProgress_Event += (sender, aa) =>
            {
                try
                {
                    // A value of 0 marks the start of a new table: the row total comes from
                    // RunMessage1 and the table index from RunMessage2, both set just before. Any
                    // other value is the row reached in the current table.
                    int Value = (int)sender;
                    if (Value == 0)
                    {
                        TextView_Par2.Text = " " + InsertTask.RunMessage2.ToString() + "/" + TableCount.ToString();
                        TextView_Par3.Text = "数量:" + InsertTask.RunMessage1.ToString();
                        ProgressBar2.Progress = 0;
                        ProgressBar2.Max = Convert.ToInt32(InsertTask.RunMessage1);
                    }
                    else
                    {
                        TextView_Par3.Text = " " + Value.ToString() + "/" + InsertTask.RunMessage1.ToString();
                        ProgressBar2.Progress = Value;
                    }
                }
                catch { }
            };

            // Module list runs return here, so InsertTask has handlers attached but is never
            // started.
            if (ClassString == "")
            {
                Task.Factory.StartNew(() => DownloadTables(this));
                return;
            }
            // InsertTask starts first. Its loop sleeps one second before it reads TableCount,
            // which FillSqlServerDataSet sets before its first fill.
            InsertTask.Execute();
            Task.Factory.StartNew(() => FillSqlServerDataSet(this));
        }

        /// <summary>
        /// Setting the fields to null lets a later call skip the release and makes the Acquire
        /// methods build new locks. Several end paths, including error paths, call this method.
        /// </summary>
        private void ReleaseLocks()
        {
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
        /// Reads the first table under the same lock that the filling thread holds while adding, so
        /// the read does not overlap an Add. It throws if the dataset is empty, so callers check
        /// Tables.Count first.
        /// </summary>
        private DataTable GetFirstDataSetTable()
        {
            lock (SqlServer_DataSet)
            {
                return SqlServer_DataSet.Tables[0];
            }
        }

        /// <summary>
        /// Shows both counters as complete, re-enables the button with the finished caption and
        /// releases the locks; it must run on the UI thread.
        /// </summary>
        private void ShowInsertFinish()
        {
            TextView_Par2.Text = " " + TableCount.ToString() + "/" + TableCount.ToString();
            TextView_Par3.Text = " " + TableCount.ToString() + "/" + TableCount.ToString();
            BtnHttp.Enabled = true;
            BtnHttp.Text = "完  成";
            ReleaseLocks();
        }

        /// <summary>
        /// Consumer variant that writes every table in one transaction on the shared SQLite
        /// connection, building each insert from literal values produced by SetSqliteValue. It
        /// loops until its processed count reaches TableCount, then commits once. Any error rolls
        /// back everything from this call.
        /// </summary>
        private void InsertDataSetToSqlite()
        {
            SqliteCommand cmd = new SqliteCommand("", DataBaseConnection.SqliteConn);
            cmd.Transaction = cmd.Connection.BeginTransaction();
            try
            {
                List<string> ALL_TableNameList = new List<string>();
                int Count = 0;
                while (true)
                {
                    // The loop ends only through the count. While the queue is empty it goes round
                    // again at once, with no sleep.
                    if (Count == TableCount && TableCount != 0) { break; }
                    if (SqlServer_DataSet.Tables.Count > 0)
                    {
                        DataTable DataTable_Instert = SqlServer_DataSet.Tables[0];
                        RunOnUiThread(() =>
                        {
                            TextView_Par2.Text = " " + Count.ToString() + "/" + TableCount.ToString();
                            TextView_Par3.Text = "数量:" + DataTable_Instert.Rows.Count.ToString();
                            ProgressBar2.Progress = 0;
                            ProgressBar2.Max = DataTable_Instert.Rows.Count;
                        });

                        List<string> IndexColumnsList = new List<string>();
                        // A table is created only the first time its name appears in the call. If
                        // the create statement fails, the table is dropped and the statement runs
                        // again.
                        if (!ALL_TableNameList.Contains(DataTable_Instert.TableName))
                        {
                            ALL_TableNameList.Add(DataTable_Instert.TableName);
                            List<string> columns = new List<string>();
                            string createstr = FunctionSet.TableToCreateTableStr(null, DataTable_Instert, DataTable_Instert.TableName, "", ref columns, ref IndexColumnsList, true, false);
                            try
                            {
                                cmd.CommandText = createstr;
                                cmd.ExecuteNonQuery();
                            }
                            catch
                            {
                                cmd.CommandText = "Drop Table [" + DataTable_Instert.TableName + "]";
                                cmd.ExecuteNonQuery();
                                cmd.CommandText = createstr;
                                cmd.ExecuteNonQuery();
                            }
                        }

                        for (int k = 0; k < DataTable_Instert.Rows.Count; k++)
                        {
                            string strSql1 = "";
                            string strSql2 = "";
                            for (int q = 0; q < DataTable_Instert.Columns.Count; q++)
                            {
                                string Name = DataTable_Instert.Columns[q].ColumnName;
                                string TypeName = DataTable_Instert.Columns[Name].DataType.Name;
                                // SetSqliteValue turns each cell into SQL text using the
                                // upper-cased .NET type name of the column, for example INT32 or
                                // STRING.
                                string Value = FunctionSet.SetSqliteValue(DataTable_Instert.Rows[k][Name], TypeName.ToUpper());
                                if (q != 0)
                                {
                                    strSql1 = strSql1 + ",[" + Name + "]";
                                    strSql2 = strSql2 + "," + Value;
                                }
                                else
                                {
                                    strSql1 = "[" + Name + "]";
                                    strSql2 = Value;
                                }
                            }
                            cmd.CommandText = "Insert Into " + DataTable_Instert.TableName + "(" + strSql1 + ") Values (" + strSql2 + ")";
                            cmd.ExecuteNonQuery();
                            RunOnUiThread(() =>
                            {
                                TextView_Par3.Text = " " + k.ToString() + "/" + DataTable_Instert.Rows.Count.ToString();
                                ProgressBar2.Progress = k;
                            });
                        }

                        Count = Count + 1;
                        // The table leaves the queue before its indexes are built, so the next
                        // pass looks at the following table.
                        SqlServer_DataSet.Tables.Remove(DataTable_Instert);
                        DataTable_Instert.Dispose();

                        //创建索引
                        for (int k = 0; k < IndexColumnsList.Count; k++)
                        {
                            cmd.CommandText = IndexColumnsList[k].ToString();
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                cmd.Transaction.Commit();
                BackGroundDatetime = DateTime.Now;
                RunOnUiThread(ShowInsertFinish);
            }
            catch (Exception ex)
            {
                cmd.Transaction.Rollback();
                RunOnUiThread(() =>
                {
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    if (!ex.Message.Contains("线程已停止"))
                    {
                        FunctionSet.MessgeError(this, null, "数据操作失败!" + ex.Message, "错误提示", "关闭", true);
                    }
                    ReleaseLocks();
                });
            }
        }

        /// <summary>
        /// Producer: downloads each ticked entry, named by CheckText, from SQL Server in list order
        /// and appends it to SqlServer_DataSet for the insert thread. TableCount is set to the
        /// number of ticked entries before the first fill. IsFillFinished is set only after the
        /// last one.
        /// </summary>
        private void FillSqlServerDataSet(Context context)
        {
            try
            {
                List<string> TableNameList = new List<string>();
                for (int k = 0; k < ListTableList.Count; k++)
                {
                    if (ListTableList[k].CheckedValue)
                    {
                        TableNameList.Add(ListTableList[k].CheckText);
                    }
                }
                RunOnUiThread(() =>
                {
                    ProgressBar1.Progress = 0;
                    ProgressBar1.Max = TableNameList.Count;
                    TextView_Par1.Text = "数量:" + TableNameList.Count.ToString();
                    TextView_Par2.Text = "数量:" + TableNameList.Count.ToString();
                    TextView_Par3.Text = "数量:";
                    ProgressBar2.Progress = 0;
                    ProgressBar2.Max = 0;
                });
                TableCount = TableNameList.Count;
                if (IsCommunicate)
                {
                    return;
                }
                for (int i = 0; i < TableNameList.Count; i++)
                {
                    if (IsCommunicate)
                    {
                        return;
                    }
                    if (!IsRunning)
                    {
                        return;
                    }
                    // In Other mode only the entry equal to Other_TableName is filled, using
                    // Other_SelectSql; other names are passed over and add nothing to the queue.
                    if (Other_Type != "" && Other_TableName != "" && Other_SelectSql != "")
                    {
                        if (TableNameList[i] == Other_TableName)
                        {
                            DataTable OtherTable = FunctionSet.SqlServer_ExecuteFill(context, null, Other_SelectSql, false, "", 60, false);
                            OtherTable.TableName = TableNameList[i];
                            lock (SqlServer_DataSet)
                            {
                                SqlServer_DataSet.Tables.Add(OtherTable);
                            }
                        }
                    }
                    else
                    {
                        // Every other list fetches whole tables; the DataTable is renamed so the
                        // insert side creates the local table under the listed name.
                        DataTable DataTable1 = FunctionSet.SqlServer_ExecuteFill(context, null, "Select * From [" + TableNameList[i] + "]", false, "", 60, false);
                        DataTable1.TableName = TableNameList[i];
                        lock (SqlServer_DataSet)
                        {
                            SqlServer_DataSet.Tables.Add(DataTable1);
                        }
                    }
                    RunOnUiThread(() =>
                    {
                        ProgressBar1.Progress = i;
                        TextView_Par1.Text = " " + i.ToString() + "/" + TableCount.ToString();
                    });
                }
                IsFillFinished = true;
            }
            catch (Exception ex)
            {
                // A failed fill clears IsRunning. The insert loop then throws the stop marker on
                // its next pass, so only this error reaches the user.
                IsRunning = false;
                RunOnUiThread(() => FunctionSet.MessgeError(this, ex, ex.Message, "错误", "", true));
                ReleaseLocks();
            }
        }

        //写入数据
        private void CreateSqliteTableAndInsert(ref Generic_Int_Task e)
        {
            // Background body of InsertTask: takes tables from SqlServer_DataSet one at a time and
            // rewrites each into the local file through CreateTableAndInsert. The loop ends when
            // the handled count reaches a non-zero TableCount, or when filling is finished and the
            // queue is empty. It throws the stop marker when the task is stopped or IsRunning is
            // cleared.
            Java.Lang.Thread.Sleep(1000);

            List<string> ALL_TableNameList = new List<string>();

            int Count = 0;
            while (true)
            {
                // With three ticked tables, TableCount is 3 and the loop breaks after the third
                // table even if IsFillFinished has not yet been set.
                if (Count == TableCount && TableCount != 0) { break; }
                if (e.IsStop || !IsRunning) { throw new Exception("线程已停止"); }

                if (SqlServer_DataSet.Tables.Count > 0)
                {
                    // The using block disposes the table even when an exception leaves it.
                    using (DataTable DataTable_Instert = GetFirstDataSetTable())
                    {
                        try
                        {
                            // RunMessage1 and RunMessage2 must be set before publishing 0, because
                            // the progress handler reads them to show the row total and the table
                            // index.
                            e.RunMessage2 = Count.ToString();
                            e.RunMessage1 = DataTable_Instert.Rows.Count.ToString();
                            e.RunPublishProgress(new int[] { 0, DataTable_Instert.Rows.Count });

                            // Tran_Increment becomes true the first time a table name is seen in
                            // this run.
                            bool Tran_Increment = false;
                            if (!ALL_TableNameList.Contains(DataTable_Instert.TableName))
                            {
                                Tran_Increment = true;
                                ALL_TableNameList.Add(DataTable_Instert.TableName);
                            }

                            CreateTableAndInsert(ref e, DataTable_Instert, Tran_Increment);

                            Count = Count + 1;

                            if (DataTable_Instert != null)
                            {
                                // The table is taken out of the queue under the lock, so the next
                                // pass finds the following table at index 0.
                                lock (SqlServer_DataSet)
                                {
                                    if (SqlServer_DataSet.Tables.Contains(DataTable_Instert.TableName))
                                    {
                                        SqlServer_DataSet.Tables.Remove(DataTable_Instert);
                                    }
                                }
                                DataTable_Instert.Clear();
                                DataTable_Instert.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed table still counts and leaves the queue, and only its
                            // message is rethrown. Any table still in the queue is not written.
                            Count = Count + 1;
                            if (SqlServer_DataSet != null && DataTable_Instert != null)
                            {
                                lock (SqlServer_DataSet)
                                {
                                    if (SqlServer_DataSet.Tables.Contains(DataTable_Instert.TableName))
                                    {
                                        SqlServer_DataSet.Tables.Remove(DataTable_Instert);
                                    }
                                }

                                if (DataTable_Instert != null)
                                {
                                    DataTable_Instert.Clear();
                                    DataTable_Instert.Dispose();
                                }
                            }
                            throw new Exception(ex.Message);
                        }
                    }
                }
                else if (IsFillFinished && SqlServer_DataSet.Tables.Count == 0)
                {
                    break;
                }
                else
                {
                    // When the queue is empty and filling is still running, the loop polls every
                    // 500 ms.
                    Java.Lang.Thread.Sleep(500);
                }
            }

            BackGroundDatetime = System.DateTime.Now;
        }

        /// <summary>
        /// Replaces the local copy of one table. It drops the table if present, creates it from the
        /// DataTable schema, builds indexes and inserts every row through one reused parameter
        /// list. It works on its own connection to LocalData.db after closing the shared one, and
        /// commits in batches.
        /// </summary>
        private void CreateTableAndInsert(ref Generic_Int_Task e, DataTable _DataTable, bool Is_Increment)
        {
            string tablename = _DataTable.TableName;
            if (_DataTable.TableName.Contains(".."))
            {
                // A name in database..table form keeps only the part after the two dots, so
                // Stock..Goods becomes Goods.
                tablename = _DataTable.TableName.Substring(_DataTable.TableName.IndexOf("..") + 2);
            }

            // The shared connection is closed before a second connection to the same file is
            // opened, and this method never reopens it.
            if (DataBaseConnection.SqliteConn.State == ConnectionState.Open)
            {
                DataBaseConnection.SqliteConn.Close();
            }
            SqliteConnection Conn = new SqliteConnection(FunctionSet.ReturnSqliteConnect_String("LocalData.db", ""));
            try
            {
            Conn.Open();

            using (var cmd = new SqliteCommand("", Conn))
            {
                cmd.CommandText = "PRAGMA default_synchronous=off;";
                cmd.ExecuteNonQuery();
                cmd.Transaction = cmd.Connection.BeginTransaction();
                try
                {
                    cmd.Parameters.Clear();
                    List<string> columns = new List<string>();
                    List<string> IndexColumnsList = new List<string>();

                    // An existing table is dropped, so each call replaces the local data of that
                    // table completely.
                    cmd.CommandText = "Select Count(*) From sqlite_master Where type='table' And name='" + tablename + "'";
                    if (Convert.ToDouble(cmd.ExecuteScalar()) > 0d)
                    {
                        cmd.CommandText = "Drop Table [" + tablename + "]";
                        cmd.ExecuteNonQuery();
                    }
                    // TableToCreateTableStr returns the create statement and fills columns with
                    // the column order and IndexColumnsList with index statements. Both lists
                    // drive the steps below.
                    string sourceSql = FunctionSet.TableToCreateTableStr(e.context, _DataTable, tablename, "", ref columns, ref IndexColumnsList, true, false);
                    cmd.CommandText = sourceSql;
                    cmd.ExecuteNonQuery();

                    using (DataTable IndexTable = new DataTable())
                    {
                        // Lists the index names that sqlite_master records for this table name
                        // before the new indexes are created.
                        cmd.CommandText = "Select name From sqlite_master Where type='index' And tbl_name='" + tablename + "'";
                        new SqliteDataAdapter(cmd).Fill(IndexTable);
                        if (IndexTable != null && IndexTable.Rows.Count > 0)
                        {
                            foreach (DataRow Dr in IndexTable.Rows)
                            {
                                if (Convert.ToDouble(cmd.ExecuteScalar()) > 0d)
                                {
                                    cmd.CommandText = "Drop Index [" + Dr["name"].ToString() + "]";
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }

                    //创建索引
                    for (int i = 0; i < IndexColumnsList.Count; i++)
                    {
                        cmd.CommandText = IndexColumnsList[i].ToString();
                        cmd.ExecuteNonQuery();
                    }

                    bool Tran_Increment = false;
                    string strSql1 = "";
                    string strSql2 = "";
                    // The insert gets one ? per column in columns order. For columns Id and Name
                    // it reads ([Id],[Name]) Values (?,?), and the positional parameters are bound
                    // in that same order.
                    for (int i = 0; i < columns.Count; i++)
                    {
                        if (strSql2 == "")
                        {
                            strSql2 = "?";
                            strSql1 = "[" + columns[i] + "]";
                        }
                        else
                        {
                            strSql2 += ",?";
                            strSql1 = strSql1 + ",[" + columns[i] + "]";
                        }
                    }
                    cmd.CommandText = "Insert Into " + tablename + " (" + strSql1 + ") Values (" + strSql2 + ")";
                    cmd.Parameters.Clear();

                    for (int j = 0; j < _DataTable.Rows.Count; j++)
                    {
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Byte array columns are stored as the text that ToString gives, not
                            // as blobs. A failing conversion leaves an empty string.
                            if (_DataTable.Columns[columns[i]].DataType.Name.ToUpper() == "BYTE[]")
                            {
                                object Text = _DataTable.Rows[j][columns[i]];
                                // Parameters are created only while filling the first row. Every
                                // later row reuses them and overwrites their values by index.
                                if (j == 0)
                                {
                                    cmd.Parameters.Add(cmd.CreateParameter());
                                }
                                string Value = "";
                                try
                                {
                                    Value = Text.ToString();
                                }
                                catch { }
                                cmd.Parameters[i].Value = Value;
                            }
                            else
                            {
                                object Text = _DataTable.Rows[j][columns[i]];
                                if (j == 0)
                                {
                                    cmd.Parameters.Add(cmd.CreateParameter());
                                }
                                cmd.Parameters[i].Value = Text;
                            }
                        }

                        cmd.ExecuteNonQuery();
                        // Every 5000th row index commits and opens a new transaction. With 12000
                        // rows, the commits come after rows 0 to 5000 and 5001 to 10000, and the
                        // final commit below writes the last 1999.
                        if (j > 0 && j % 5000 == 0)
                        {
                            if (cmd.Transaction != null)
                            {
                                cmd.Transaction.Commit();
                            }
                            cmd.Transaction = cmd.Connection.BeginTransaction();
                            Tran_Increment = true;
                        }
                        else
                        {
                            Tran_Increment = false;
                        }

                        // Progress is published every 100 rows and on the last row, so the UI
                        // thread is not flooded.
                        if (j % 100 == 0 || j == _DataTable.Rows.Count - 1)
                        {
                            e.RunPublishProgress(new int[] { j + 1, _DataTable.Rows.Count });
                        }
                        // A stop breaks out after the current row, and the rows inserted so far
                        // are still committed below.
                        if (e.IsStop || !IsRunning) { break; }
                    }
                    // Tran_Increment is true only when the last row was a batch boundary; the
                    // transaction just opened then holds nothing, so the final commit is skipped.
                    // With 5001 rows, row 5000 commits and the loop ends.
                    if (!Tran_Increment && cmd.Transaction != null)
                    {
                        cmd.Transaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // A failure rolls back only the open batch; batches committed earlier stay in
                    // the file.
                    if (cmd.Transaction != null)
                    {
                        cmd.Transaction.Rollback();
                    }
                    throw new Exception("数据写入失败!" + Environment.NewLine + ex.Message, ex);
                }
                finally
                {
                    // The DataTable is disposed here and again by the caller's using block.
                    if (_DataTable != null)
                    {
                        _DataTable.Dispose();
                    }
                }
            }
            }
            finally
            {
                Conn.Close();
                Conn.Dispose();
            }
        }

        /// <summary>
        /// Another consumer variant. For each table it reopens the shared SQLite connection,
        /// creates the table when its name is first seen, binds one SqliteParameter per column and
        /// commits that table on its own. IsCommunicate2 is checked between steps and rows.
        /// </summary>
        private void InsertDataSetToLocalSqlite()
        {
            try
            {
                // A stop marker thrown inside a table's try is absorbed by that table's catch. The
                // check at the top of the next pass throws it again to the outer handler.
                if (IsCommunicate2) { throw new Exception("线程已停止!"); }
                List<string> ALL_TableNameList = new List<string>();
                int Count = 0;
                while (true)
                {
                    if (IsCommunicate2) { throw new Exception("线程已停止!"); }
                    if (Count == TableCount && TableCount != 0) { break; }

                    if (SqlServer_DataSet.Tables.Count > 0)
                    {
                        if (IsCommunicate2) { throw new Exception("线程已停止!"); }
                        try
                        {
                            DataBaseConnection.SqliteConn.Close();
                        }
                        catch { }
                        DataBaseConnection.SqliteConn.Open();
                        SqliteCommand cmd = new SqliteCommand("", DataBaseConnection.SqliteConn);
                        cmd.Transaction = cmd.Connection.BeginTransaction();
                        DataTable DataTable_Instert = SqlServer_DataSet.Tables[0];
                        try
                        {
                            RunOnUiThread(() =>
                            {
                                TextView_Par2.Text = " " + Count.ToString() + "/" + TableCount.ToString();
                                TextView_Par3.Text = "数量:" + DataTable_Instert.Rows.Count.ToString();
                                ProgressBar2.Progress = 0;
                                ProgressBar2.Max = DataTable_Instert.Rows.Count;
                            });
                            cmd.Parameters.Clear();
                            if (IsCommunicate2) { throw new Exception("线程已停止!"); }

                            var sqlParameter = new List<SqliteParameter>();
                            string strSql2 = "";
                            string strSql1 = "";
                            if (!ALL_TableNameList.Contains(DataTable_Instert.TableName))
                            {
                                ALL_TableNameList.Add(DataTable_Instert.TableName);
                                List<string> columns = new List<string>();
                                List<string> IndexColumnsList = new List<string>();
                                string createstr = FunctionSet.TableToCreateTableStr(null, DataTable_Instert, DataTable_Instert.TableName, "", ref columns, ref IndexColumnsList, true, false);
                                try
                                {
                                    cmd.CommandText = createstr;
                                    cmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                    cmd.CommandText = "Drop Table [" + DataTable_Instert.TableName + "]";
                                    cmd.ExecuteNonQuery();
                                    cmd.CommandText = createstr;
                                    cmd.ExecuteNonQuery();
                                }
                                //创建索引
                                for (int k = 0; k < IndexColumnsList.Count; k++)
                                {
                                    cmd.CommandText = IndexColumnsList[k].ToString();
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            if (IsCommunicate2) { throw new Exception("线程已停止!"); }

                            for (int i = 0; i < DataTable_Instert.Columns.Count; i++)
                            {
                                SqliteParameter parameter;
                                // Byte array columns get a String-typed parameter and receive
                                // ToString text, as in CreateTableAndInsert.
                                if (DataTable_Instert.Columns[i].DataType.Name.ToUpper() == "BYTE[]")
                                {
                                    parameter = new SqliteParameter(DbType.String);
                                }
                                else
                                {
                                    parameter = new SqliteParameter();
                                }

                                cmd.Parameters.Add(parameter);
                                sqlParameter.Add(parameter);

                                string Name = DataTable_Instert.Columns[i].ColumnName;
                                if (i != 0)
                                {
                                    strSql1 = strSql1 + ",[" + Name + "]";
                                    strSql2 += ",?";
                                }
                                else
                                {
                                    strSql1 = "[" + Name + "]";
                                    strSql2 = "?";
                                }
                            }

                            // Parameters are bound by column index, so the insert's column list
                            // and the parameter list both follow DataTable column order.
                            cmd.CommandText = "Insert Into " + DataTable_Instert.TableName + "(" + strSql1 + ") Values (" + strSql2 + ")";

                            for (int k = 0; k < DataTable_Instert.Rows.Count; k++)
                            {
                                for (int i = 0; i < sqlParameter.Count; i++)
                                {
                                    if (DataTable_Instert.Columns[i].DataType.Name.ToUpper() == "BYTE[]")
                                    {
                                        sqlParameter[i].Value = DataTable_Instert.Rows[k][i].ToString();
                                    }
                                    else
                                    {
                                        sqlParameter[i].Value = DataTable_Instert.Rows[k][i];
                                    }
                                }
                                cmd.ExecuteNonQuery();
                                if (IsCommunicate2) { throw new Exception("线程已停止!"); }
                                RunOnUiThread(() =>
                                {
                                    TextView_Par3.Text = " " + k.ToString() + "/" + DataTable_Instert.Rows.Count.ToString();
                                    ProgressBar2.Progress = k;
                                });
                            }

                            // Count rises only for tables written without error. A failed table is
                            // removed from the queue without being counted.
                            Count = Count + 1;
                            SqlServer_DataSet.Tables.Remove(DataTable_Instert);
                            DataTable_Instert.Dispose();
                            cmd.Transaction.Commit();
                            cmd.Dispose();
                            DataBaseConnection.SqliteConn.Close();
                            if (IsCommunicate2) { throw new Exception("线程已停止!"); }
                        }
                        catch
                        {
                            // A failed table is rolled back and dropped from the queue, and the
                            // loop moves on without reporting it.
                            SqlServer_DataSet.Tables.Remove(DataTable_Instert);
                            DataTable_Instert.Dispose();
                            cmd.Transaction.Rollback();
                            cmd.Dispose();
                            DataBaseConnection.SqliteConn.Close();
                        }
                    }
                }
                BackGroundDatetime = DateTime.Now;
                RunOnUiThread(ShowInsertFinish);
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    FunctionSet.MessgeError(this, ex, "", "错误提示", "关闭", true);
                    ReleaseLocks();
                });
            }
        }

        /// <summary>
        /// Streams one server query straight into a local table. Rows come from a SqlDataReader on
        /// a separate SqlConnection and go into SQLite through positional parameters on a new
        /// connection, inside one transaction. _DataTable supplies only the schema, Row_Count only
        /// the bar total, and TimeStampParameter the lower bound for an update-only read.
        /// </summary>
        public void DateReader_SaveSqlite(DataTable _DataTable, string sqlStr, int Row_Count, SqlParameter TimeStampParameter = null)
        {
            List<string> columns = new List<string>();
            List<string> IndexColumnsList = new List<string>();
            string sourceSql = FunctionSet.TableToCreateTableStr(null, _DataTable, _DataTable.TableName, "", ref columns, ref IndexColumnsList, true, false);
            string strSql2 = "";
            string strSql1 = "";
            for (int i = 0; i < columns.Count; i++)
            {
                if (strSql2 == "")
                {
                    strSql2 = "?";
                    strSql1 = "[" + columns[i] + "]";
                }
                else
                {
                    strSql2 += ",?";
                    strSql1 = strSql1 + ",[" + columns[i] + "]";
                }
            }
            string tablename = _DataTable.TableName;
            if (_DataTable.TableName.Contains(".."))
            {
                // Same database..table stripping as CreateTableAndInsert, so the local table name
                // never carries the database prefix.
                tablename = _DataTable.TableName.Substring(_DataTable.TableName.IndexOf("..") + 2);
            }
            if (DataBaseConnection.SqliteConn.State == ConnectionState.Open)
            {
                DataBaseConnection.SqliteConn.Close();
            }
            SqliteConnection Conn = new SqliteConnection(FunctionSet.ReturnSqliteConnect_String("LocalData.db", ""));
            SqliteCommand cmd = null;
            SqlConnection SqlConn = null;
            SqlCommand SqlCmd = null;
            SqlDataReader DataReader = null;
            try
            {
            Conn.Open();
            cmd = new SqliteCommand("", Conn);
            cmd.CommandText = "PRAGMA default_synchronous=off;";
            cmd.ExecuteNonQuery();
            // The transaction begins before the drop and create below, so a rollback also undoes
            // those statements.
            cmd.Transaction = Conn.BeginTransaction();
            cmd.CommandText = "Select Count(*) From sqlite_master Where name='" + tablename + "' And type='table'";
            // A download of the rows newer than the time stamp adds them to the table the phone has.
            bool IsTableKept = Convert.ToInt32(cmd.ExecuteScalar()) > 0 && TimeStampParameter != null;
            // When the table is not kept, it is dropped, recreated and given its indexes before
            // any row goes in. A kept table receives the new rows on top of its current ones.
            if (!IsTableKept)
            {
                cmd.CommandText = "Drop Table If Exists [" + tablename + "]";
                cmd.ExecuteNonQuery();
                cmd.CommandText = sourceSql;
                cmd.ExecuteNonQuery();
                //创建索引
                for (int i = 0; i < IndexColumnsList.Count; i++)
                {
                    cmd.CommandText = IndexColumnsList[i].ToString();
                    cmd.ExecuteNonQuery();
                }
            }
            cmd.Parameters.Clear();
            cmd.CommandText = "Insert Into " + tablename + "(" + strSql1 + ") Values (" + strSql2 + ")";

            // A fresh server connection is built from the shared connection's string, so the open
            // reader does not tie up the shared connection.
            SqlConn = new SqlConnection(DataBaseConnection.SqlConn.ConnectionString);
            SqlConn.Open();
            SqlCmd = new SqlCommand(sqlStr, SqlConn);
            // Without a parameter the select has no @ placeholder, so nothing is added.
            if (TimeStampParameter != null)
            {
                SqlCmd.Parameters.Add(TimeStampParameter);
            }
            DataReader = SqlCmd.ExecuteReader();
            RunOnUiThread(() =>
            {
                TextView_Par2.Text = "数量:" + Row_Count.ToString();
                TextView_Par3.Text = "";
                ProgressBar2.Progress = 0;
                ProgressBar2.Max = Row_Count;
            });
            int R_row = 0;
            while (DataReader.Read())
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    // Parameters are created during the first row and then reused. Values are
                    // looked up in the reader by column name in the order that columns gives, so
                    // they line up with the placeholders.
                    if (R_row == 0)
                    {
                        cmd.Parameters.Add(cmd.CreateParameter());
                    }
                    cmd.Parameters[i].Value = DataReader[columns[i]];
                }
                cmd.ExecuteNonQuery();
                R_row = R_row + 1;
                RunOnUiThread(() =>
                {
                    ProgressBar2.IncrementProgressBy(1);
                    TextView_Par2.Text = " " + R_row.ToString() + "/" + Row_Count.ToString();
                });
                // Stopping ends the read, and the rollback below undoes everything since the
                // transaction began, including any drop and create. The local table is left as it
                // was before this call.
                if (!IsRunning)
                {
                    break;
                }
            }
            cmd.Parameters.Clear();
            if (!IsRunning)
            {
                cmd.Transaction.Rollback();
            }
            else
            {
                cmd.Transaction.Commit();
            }
            // The normal path closes and disposes each object and nulls cmd and Conn. The finally
            // block then closes whatever an exception left open.
            Conn.Close();
            cmd.Dispose();
            Conn.Dispose();
            cmd = null;
            Conn = null;
            _DataTable.Dispose();
            _DataTable = null;
            DataReader.Close();
            SqlConn.Close();
            SqlConn.Dispose();
            SqlCmd.Dispose();
            }
            finally
            {
                if (DataReader != null && !DataReader.IsClosed)
                {
                    DataReader.Close();
                }
                if (SqlCmd != null)
                {
                    SqlCmd.Dispose();
                }
                if (SqlConn != null)
                {
                    SqlConn.Close();
                    SqlConn.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (Conn != null)
                {
                    Conn.Close();
                    Conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws the stop marker when IsRunning is cleared or IsCommunicate is set. DownloadTables
        /// calls it between its preparation stages, and its handler does not show this message.
        /// </summary>
        private void CheckStop()
        {
            if (!IsRunning) { throw new Exception("线程已停止!"); }
            if (IsCommunicate) { throw new Exception("线程已停止!"); }
        }

        /// <summary>
        /// Asks the server's sysobjects for the name, looking in the named database when the name
        /// has database..table form. For example, Shop..Goods queries Shop..sysobjects for Goods.
        /// Only a count of 0 returns true. Any error returns false, so the table is still queued.
        /// </summary>
        private bool IsServerTableMissing(Context context, string TableName)
        {
            try
            {
                string Name = TableName;
                string DataBaseName = "";
                string CheckSql = "Select Count(*) From sysobjects Where name='" + TableName + "'";
                if (Name.Contains(".."))
                {
                    DataBaseName = Name.Substring(0, Name.IndexOf(".."));
                    Name = Name.Substring(Name.IndexOf("..") + 2);
                    CheckSql = "Select Count(*) From " + DataBaseName + "..sysobjects Where name='" + Name + "'";
                }
                if (FunctionSet.SqlServer_ExecuteScalar(context, null, CheckSql, true, 60, false).ToString() == "0")
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Only exact matches count. Callers lower-case the value first, so True and YES pass while
        /// " 1" or "on" do not.
        /// </summary>
        private bool IsTrueText(string Value)
        {
            return Value == "true" || Value == "1" || Value == "yes";
        }

        /// <summary>
        /// Whole module-list download on one pool thread. It expands the ticked tags into server
        /// table names and builds one DownListStr per table, goods or barcode query, view and
        /// FTP-listed query. For each item it counts the rows, reads an empty schema table and
        /// streams the rows through DateReader_SaveSqlite. Every exception ends in the single
        /// handler at the end.
        /// </summary>
        private void DownloadTables(Context context)
        {
            try
            {
                if (IsCommunicate) { throw new Exception("线程已停止!"); }
                // The time stamp maps are cleared so values from a previous run are not reused.
                TableTimeStampNowValue.Clear();
                TableDeleteColumns.Clear();
                bool ForWeb = false;
                bool ForVW = false;
                List<string> SqlServerTableList = new List<string>();
                for (int i = 0; i < ListTableList.Count; i++)
                {
                    if (ListTableList[i].CheckedValue)
                    {
                        // Tags from all ticked entries are merged and duplicates dropped, so an id
                        // listed under two modules is fetched once.
                        string[] ls_Value1 = ListTableList[i].TagString.Split(',');
                        for (int j = 0; j < ls_Value1.Length; j++)
                        {
                            string Name = ls_Value1[j].ToString().Trim();
                            if (Name != "" && !SqlServerTableList.Contains(Name))
                            {
                                if (Name == "WEB")
                                {
                                    ForWeb = true;
                                }
                                else if (Name == "VW")
                                {
                                    ForVW = true;
                                }
                                else
                                {
                                    SqlServerTableList.Add(Name);
                                }
                            }
                        }
                    }
                }
                CheckStop();

                List<DownListStr> DownMessageList = new List<DownListStr>();
                string GoodsTableName = "";
                string BarCodeTableName = "";
                for (int i = 0; i < SqlServerTableList.Count; i++)
                {
                    if (!CommonVariable.DataSet_XML_Message.Tables.Contains("Table_List")) { continue; }
                    DataTable TableDatas = CommonVariable.DataSet_XML_Message.Tables["Table_List"];
                    if (TableDatas == null) { continue; }

                    // Settings come from the first Table_List row with this TableListID. When no
                    // row matches, the settings are empty and the item becomes a plain whole-table
                    // select.
                    DataRow[] Drs = TableDatas.Select("TableListID = '" + SqlServerTableList[i].ToString() + "'");
                    // Tables not found on the server are skipped without an error.
                    if (IsServerTableMissing(context, SqlServerTableList[i].ToString())) { continue; }

                    DownListStr Item = new DownListStr();
                    Item.TableName = SqlServerTableList[i].ToString();
                    Item.IsCreateTable = false;
                    Item.IsCreateTableString = "";
                    if (Drs.Length != 0)
                    {
                        Item.SelectWhere = Drs[0]["SelectContent"].ToString();
                        // Time stamp settings are copied only for update-only runs. In a full run
                        // they stay null and the check below fails on its first condition.
                        if (TableDatas.Columns.Contains("TimeStamp") && IsTimeStampDown)
                        {
                            Item.TimeStamp = Drs[0]["TimeStamp"].ToString();
                        }
                        if (TableDatas.Columns.Contains("TimeStampDeleteColumn") && IsTimeStampDown)
                        {
                            Item.TimeStampDeleteColumn = Drs[0]["TimeStampDeleteColumn"].ToString();
                        }
                        Item.ColumnNameList = Drs[0]["ColumnNameList"].ToString();
                        Item.CreateIndexList = Drs[0]["CreateIndexList"].ToString();
                    }
                    else
                    {
                        Item.SelectWhere = "";
                        if (TableDatas.Columns.Contains("TimeStamp") && IsTimeStampDown)
                        {
                            Item.TimeStamp = "";
                        }
                        if (TableDatas.Columns.Contains("TimeStampDeleteColumn") && IsTimeStampDown)
                        {
                            Item.TimeStampDeleteColumn = "";
                        }
                        Item.ColumnNameList = "";
                        Item.CreateIndexList = "";
                    }
                    DownMessageList.Add(Item);

                    // An update-only table needs both columns configured and a non-blank maximum.
                    // Otherwise no entry is stored and the table is downloaded whole and rebuilt.
                    if (!string.IsNullOrWhiteSpace(Item.TimeStamp) && !string.IsNullOrWhiteSpace(Item.TimeStampDeleteColumn.ToString()) && IsTimeStampDown)
                    {
                        object TimeStampValue = null;
                        try
                        {
                            string TimeStampSql = "Select Max(" + Item.TimeStamp.Trim() + ") From [" + Item.TableName + "]";
                            if (Item.TableName.Contains(".."))
                            {
                                TimeStampSql = "Select Max(" + Item.TimeStamp.Trim() + ") From " + Item.TableName;
                            }
                            // The largest time stamp is read through FunctionSet.ExecuteScalar.
                            // Null, DBNull or a failure all become an empty string.
                            TimeStampValue = FunctionSet.ExecuteScalar(context, TimeStampSql, true, false, false);
                        }
                        catch { }
                        if (TimeStampValue == null)
                        {
                            TimeStampValue = "";
                        }
                        if (TimeStampValue == DBNull.Value)
                        {
                            TimeStampValue = "";
                        }
                        if (!string.IsNullOrWhiteSpace(TimeStampValue.ToString()))
                        {
                            if (!TableTimeStampNowValue.ContainsKey(Item.TableName))
                            {
                                TableTimeStampNowValue.Add(Item.TableName, TimeStampValue);
                            }
                            if (!TableDeleteColumns.ContainsKey(Item.TableName))
                            {
                                TableDeleteColumns.Add(Item.TableName, Item.TimeStampDeleteColumn);
                            }
                        }
                    }
                }
                CheckStop();

                if (ForWeb && CommonVariable.DataSet_XML_Message.Tables.Contains("GoodsAndBarCode"))
                {
                    // Goods and barcode settings come from the first row of GoodsAndBarCode. Their
                    // select strings are complete queries carried in IsCreateTableString, which
                    // later replace the generated select.
                    DataTable GoodsTable = CommonVariable.DataSet_XML_Message.Tables["GoodsAndBarCode"];
                    if (GoodsTable != null)
                    {
                        GoodsTableName = GoodsTable.Rows[0]["Goods_TableName"].ToString();
                        string GoodsSelectStr = GoodsTable.Rows[0]["Goods_SelectStr"].ToString();
                        BarCodeTableName = GoodsTable.Rows[0]["BarCode_TableName"].ToString();
                        string BarCodeSelectStr = GoodsTable.Rows[0]["BarCode_SelectStr"].ToString();
                        bool IsLocalCreate = false;
                        if (!string.IsNullOrWhiteSpace(GoodsTableName))
                        {
                            if (GoodsTable != null && GoodsTable.Columns.Contains("Goods_IsLocalCreate"))
                            {
                                IsLocalCreate = IsTrueText(GoodsTable.Rows[0]["Goods_IsLocalCreate"].ToString().ToLower());
                            }
                            DownListStr GoodsItem = new DownListStr();
                            GoodsItem.TableName = GoodsTableName;
                            GoodsItem.IsCreateTable = false;
                            GoodsItem.IsCreateTableString = GoodsSelectStr;
                            GoodsItem.SelectWhere = "";
                            GoodsItem.ColumnNameList = "";
                            GoodsItem.CreateIndexList = "";
                            GoodsItem.IsLocalCreate = IsLocalCreate;
                            DownMessageList.Add(GoodsItem);
                        }
                        // The barcode query is added only when it has text and its table name
                        // differs from the goods table name.
                        if (!string.IsNullOrWhiteSpace(BarCodeSelectStr) && GoodsTableName != BarCodeTableName)
                        {
                            IsLocalCreate = false;
                            if (GoodsTable != null && GoodsTable.Columns.Contains("BarCode_IsLocalCreate"))
                            {
                                IsLocalCreate = IsTrueText(GoodsTable.Rows[0]["BarCode_IsLocalCreate"].ToString().ToLower());
                            }
                            DownListStr BarCodeItem = new DownListStr();
                            BarCodeItem.TableName = BarCodeTableName;
                            BarCodeItem.IsCreateTable = false;
                            BarCodeItem.IsCreateTableString = BarCodeSelectStr;
                            BarCodeItem.SelectWhere = "";
                            BarCodeItem.ColumnNameList = "";
                            BarCodeItem.CreateIndexList = "";
                            BarCodeItem.IsLocalCreate = IsLocalCreate;
                            DownMessageList.Add(BarCodeItem);
                        }
                    }
                }
                CheckStop();

                if (ForVW && CommonVariable.DataSet_XML_Message.Tables.Contains("CreateView_List"))
                {
                    // Views are marked IsCreateTable. Before download, each view is dropped on the
                    // server if present and recreated from CreateViewStr, then read like a table.
                    DataTable ViewTable = CommonVariable.DataSet_XML_Message.Tables["CreateView_List"];
                    if (ViewTable != null)
                    {
                        for (int i = 0; i < ViewTable.Rows.Count; i++)
                        {
                            if (ViewTable.Rows[i]["ViewName"].ToString().Trim() != "")
                            {
                                DownListStr ViewItem = new DownListStr();
                                ViewItem.TableName = ViewTable.Rows[i]["ViewName"].ToString().Trim();
                                ViewItem.IsCreateTable = true;
                                ViewItem.IsCreateTableString = ViewTable.Rows[i]["CreateViewStr"].ToString().Trim();
                                ViewItem.SelectWhere = "";
                                ViewItem.ColumnNameList = "";
                                ViewItem.CreateIndexList = "";
                                DownMessageList.Add(ViewItem);
                            }
                        }
                    }
                }

                List<string[]> RetFileInforAry = new List<string[]>();
                try
                {
                    // Each FTP list entry gives a table name in slot 0 and a select string in slot
                    // 1. A failure while listing is ignored and the run continues without these
                    // entries.
                    User_ChangeClass.FTP_Other_DownList(ref RetFileInforAry, @"\PersonOnly");
                    for (int i = 0; i < RetFileInforAry.Count; i++)
                    {
                        string[] FileInfor = RetFileInforAry[i];
                        DownListStr FileItem = new DownListStr();
                        FileItem.TableName = FileInfor[0];
                        FileItem.IsCreateTable = false;
                        FileItem.IsCreateTableString = FileInfor[1];
                        FileItem.SelectWhere = "";
                        FileItem.ColumnNameList = "";
                        FileItem.CreateIndexList = "";
                        DownMessageList.Add(FileItem);
                    }
                }
                catch { }
                CheckStop();

                RunOnUiThread(() =>
                {
                    ProgressBar1.Progress = 0;
                    ProgressBar1.Max = DownMessageList.Count;
                    TextView_Par1.Text = "数量:" + DownMessageList.Count.ToString();
                    ProgressBar2.Progress = 0;
                    ProgressBar2.Max = 0;
                    TextView_Par3.Text = "数量:";
                });
                FunctionSet.ReSet_SqlServer_Connection();
                // TableCount here counts every queued item, including goods, barcode, views and
                // FTP queries.
                TableCount = DownMessageList.Count;

                for (int i = 0; i < DownMessageList.Count; i++)
                {
                    if (IsCommunicate) { throw new Exception("线程已停止!"); }
                    if (!IsRunning) { throw new Exception("线程已停止!"); }

                    DownListStr Item = DownMessageList[i];
                    if (Item.IsCreateTable)
                    {
                        try
                        {
                            // The drop and the create run as two commands on the shared server
                            // connection, which is opened here if it is not already open.
                            string ViewSql = "If Exists (Select * From sysobjects Where name='" + Item.TableName + "')";
                            ViewSql = ViewSql + Environment.NewLine + "Drop View [" + Item.TableName + "]";
                            if (DataBaseConnection.SqlConn.State != ConnectionState.Open)
                            {
                                DataBaseConnection.SqlConn.Open();
                            }
                            using (SqlCommand ViewCmd = new SqlCommand(ViewSql, DataBaseConnection.SqlConn))
                            {
                                ViewCmd.ExecuteNonQuery();
                                ViewCmd.CommandText = Item.IsCreateTableString;
                                ViewCmd.ExecuteNonQuery();
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("创建视图 " + Item.TableName + " 失败!" + Environment.NewLine + ex.Message, ex);
                        }
                    }

                    string SelectSql = "";
                    if (string.IsNullOrWhiteSpace(Item.ColumnNameList.Trim()))
                    {
                        Item.ColumnNameList = "*";
                    }
                    // Names in database..table form are used as written and all others are
                    // bracketed; a blank column list becomes *.
                    SelectSql = "Select " + Item.ColumnNameList + " From [" + Item.TableName + "]";
                    if (Item.TableName.Contains(".."))
                    {
                        SelectSql = "Select " + Item.ColumnNameList + " From " + Item.TableName;
                    }
                    object TimeStampValue = null;
                    if (TableTimeStampNowValue != null && TableTimeStampNowValue.ContainsKey(Item.TableName))
                    {
                        TimeStampValue = TableTimeStampNowValue[Item.TableName];
                    }
                    SelectSql = SelectSql + " " + Item.SelectWhere.Trim();
                    // With TimeStamp UpdTime, a stored maximum and an empty SelectWhere, the
                    // select becomes Select * From [Goods]  Where UpdTime > @UpdTime. A non-empty
                    // SelectWhere such as Where Kind=1 gets And UpdTime > @UpdTime appended
                    // instead.
                    if (TimeStampValue != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Item.SelectWhere.Trim()))
                        {
                            if (!string.IsNullOrWhiteSpace(TimeStampValue.ToString()))
                            {
                                SelectSql += " And " + Item.TimeStamp.Trim() + " > @" + Item.TimeStamp.Trim();
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(TimeStampValue.ToString()))
                        {
                            SelectSql += " Where " + Item.TimeStamp.Trim() + " > @" + Item.TimeStamp.Trim();
                        }
                    }
                    // Goods, barcode and FTP items replace the whole select with their own query,
                    // which carries no time stamp filter.
                    if (!Item.IsCreateTable && !string.IsNullOrWhiteSpace(Item.IsCreateTableString))
                    {
                        SelectSql = Item.IsCreateTableString;
                    }

                    string NewTableName = Item.TableName;
                    // DatatDown_SelectStr may rename the item and return a substitute query; a
                    // non-empty substitute is used in place of SelectSql.
                    string ChangeSql = User_ChangeClass.DatatDown_SelectStr(context, ref NewTableName, SelectSql);
                    if (NewTableName != "")
                    {
                        Item.TableName = NewTableName;
                    }
                    // The first time an IsLocalCreate item is seen, its real query is stored and
                    // the download is wrapped in Where 1=0. The server then returns the columns
                    // but no rows.
                    if (Item.IsLocalCreate)
                    {
                        if (LocalCreateSqlList == null)
                        {
                            LocalCreateSqlList = new Dictionary<string, string>();
                        }
                        if (!LocalCreateSqlList.ContainsKey(Item.TableName))
                        {
                            if (!string.IsNullOrWhiteSpace(ChangeSql))
                            {
                                LocalCreateSqlList.Add(Item.TableName, ChangeSql);
                                ChangeSql = "Select * From (" + ChangeSql + ") T Where 1=0";
                            }
                            else
                            {
                                LocalCreateSqlList.Add(Item.TableName, SelectSql);
                                SelectSql = "Select * From (" + SelectSql + ") T Where 1=0";
                            }
                        }
                    }
                    string DownSql = "";
                    if (!string.IsNullOrWhiteSpace(ChangeSql))
                    {
                        DownSql = ChangeSql;
                    }
                    else
                    {
                        DownSql = SelectSql;
                    }

                    // The shared server connection is closed, and a separate one is opened for the
                    // count and the schema read.
                    DataBaseConnection.SqlConn.Close();
                    DataTable DownTable = new DataTable();
                    SqlConnection DownConn = new SqlConnection(DataBaseConnection.SqlConn.ConnectionString);
                    DownConn.Open();
                    int RowCount = 0;
                    // Count(*) over the wrapped query gives Row_Count for the progress bar, and
                    // Top 0 fills DownTable with columns only. The rows themselves are read later
                    // by DateReader_SaveSqlite.
                    using (SqlCommand DownCmd = new SqlCommand("Select Count(*) From (" + DownSql + ") T", DownConn))
                    {
                        if (TimeStampValue != null && !string.IsNullOrWhiteSpace(TimeStampValue.ToString()))
                        {
                            DownCmd.Parameters.AddWithValue("@" + Item.TimeStamp.Trim(), TimeStampValue);
                        }
                        RowCount = Convert.ToInt32(DownCmd.ExecuteScalar());
                        DownCmd.CommandText = "Select Top 0 * From (" + DownSql + ") T";
                        using (SqlDataAdapter DataAdapter = new SqlDataAdapter(DownCmd))
                        {
                            DataAdapter.Fill(DownTable);
                            DownTable.TableName = Item.TableName;
                        }
                    }
                    DownConn.Close();
                    SqlParameter TimeStampParameter = null;
                    if (TimeStampValue != null && !string.IsNullOrWhiteSpace(TimeStampValue.ToString()))
                    {
                        // A new parameter with the same name and value is built for
                        // DateReader_SaveSqlite, because an ADO.NET parameter can sit in only one
                        // command's collection and the first one stays with DownCmd.
                        TimeStampParameter = new SqlParameter("@" + Item.TimeStamp.Trim(), TimeStampValue);
                    }
                    DateReader_SaveSqlite(DownTable, DownSql, RowCount, TimeStampParameter);
                    RunOnUiThread(() =>
                    {
                        ProgressBar1.IncrementProgressBy(1);
                        TextView_Par1.Text = " " + (i + 1).ToString() + "/" + DownMessageList.Count.ToString();
                    });
                    if (DownTable == null)
                    {
                        string ErrorText = "下载表 " + Item.TableName + " 失败!";
                        ErrorText = ErrorText + Environment.NewLine + "查询语句:[" + DownSql + "]";
                        throw new Exception(ErrorText);
                    }
                    // The schema table of each IsLocalCreate item is kept by name; the first table
                    // stored for a name stays.
                    if (Item.IsLocalCreate)
                    {
                        if (LocalCreateTableList == null)
                        {
                            LocalCreateTableList = new Dictionary<string, DataTable>();
                        }
                        if (!LocalCreateTableList.ContainsKey(Item.TableName))
                        {
                            LocalCreateTableList.Add(Item.TableName, DownTable);
                        }
                    }
                    if (IsCommunicate) { throw new Exception("线程已停止!"); }
                }

                // On success the UI thread shows everything complete, clears IsRunning, re-enables
                // the button with the finished caption, releases the locks and closes the dialog.
                RunOnUiThread(() =>
                {
                    TextView_Par1.Text = " " + DownMessageList.Count.ToString() + "/" + DownMessageList.Count.ToString();
                    IsRunning = false;
                    TextView_Par2.Text = " " + TableCount.ToString() + "/" + TableCount.ToString();
                    TextView_Par3.Text = "";
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    Toast.MakeText(this, "操作完成", ToastLength.Long).Show();
                    ReleaseLocks();
                    try
                    {
                        HintDialog.Dismiss();
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                // Any failure sets both stop flags and shows one generic message unless it is the
                // stop marker. Rows that DateReader_SaveSqlite committed for earlier items stay in
                // the file.
                RunOnUiThread(() =>
                {
                    try
                    {
                        HintDialog.Dismiss();
                    }
                    catch { }
                    IsCommunicate = true;
                    IsCommunicate2 = true;
                    BtnHttp.Enabled = true;
                    BtnHttp.Text = "完  成";
                    if (!ex.Message.Contains("线程已停止"))
                    {
                        FunctionSet.MessgeError(context, null, "数据下载失败!", "错误提示", "关闭", true);
                    }
                    ReleaseLocks();
                });
            }
        }

        /// <summary>
        /// The back key always opens a dialog and is consumed. While a run is active, the dialog's
        /// second button only sets the stop flags and the screen stays open. Once the run has
        /// finished, the second button closes the screen.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                if (BtnHttp.Text != "完  成")
                {
                    User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_Dialog.SetTitle("系统提示!");
                    User_Dialog.SetMessage("正在更新数据,\r\n您确定离开此界面吗?");
                    User_Dialog.SetButton1("确定", (s, aa) => { });
                    User_Dialog.SetButton2("取消", (s, aa) => { IsCommunicate = true; IsCommunicate2 = true; });
                    User_Dialog.Show();
                }
                else
                {
                    User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_Dialog.SetTitle("系统提示!");
                    User_Dialog.SetMessage("您确定退出此界面吗?");
                    User_Dialog.SetButton1("确定", (s, aa) => { });
                    User_Dialog.SetButton2("取消", (s, aa) => { this.Finish(); });
                    User_Dialog.Show();
                }
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// One download item. When IsCreateTable is true, IsCreateTableString holds the create text
        /// of a server view. When it is false, a non-empty IsCreateTableString is a full select
        /// used instead of the generated one. Items with IsLocalCreate keep their query in
        /// LocalCreateSqlList and download only their schema.
        /// </summary>
        public class DownListStr
        {
            public string TableName { get; set; }
            public string ColumnNameList { get; set; }
            public string SelectWhere { get; set; }
            public string TimeStamp { get; set; }
            public string TimeStampDeleteColumn { get; set; }
            public string CreateIndexList { get; set; }
            public bool IsCreateTable { get; set; }
            public string IsCreateTableString { get; set; }
            public bool IsLocalCreate { get; set; }
        }

        /// <summary>
        /// Pairs a table name with an insert SQL text.
        /// </summary>
        public class Sqlite_InstertList
        {
            public string TableName { get; set; }
            public string Instert_SqlString { get; set; }
        }
    }
}
