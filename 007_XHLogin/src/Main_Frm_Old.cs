/*
 * Builds the main menu grid of a handheld business app and runs the one-time startup work after
 * login. OnCreate reads two encrypted payment settings files, merges configured bill entries into
 * a comma-separated menu string and hands it to MainShowList, which turns each
 * "name/x/module/level" entry into a grid item. On the first pass in a process it starts four
 * threads that decrypt disjoint tables of the shared
 * Global_Variables.CommonVariable.DataSet_XML_Message, plus one that loads trial, barcode-rule and
 * error-log settings. Each decrypt thread reports success through Main_AsynTask_Count, and the
 * fourth report triggers the finishing work: bill names, print settings and a data-edition check.
 * Up_Error_Log and Up_Wince_db send local SQLite files over FTP, and the lifecycle overrides
 * manage wake and Wi-Fi locks and restart-after-crash handling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Mono.Data.Sqlite;

using FentaRix;   //MobileData
using FentaRix.SystemSetting;
using XH_Bill;
using MelriVia;
using XH_Bill_SN;

using XH_Message;
using XH_Login;

namespace XH_Login
{
    /// <summary>
    /// 主画面 New
    /// </summary>
    [Activity(Label = "New_Main_Activity")]    //注意一定要设置Label，要不乱码，还不能直接写文字，要用UTF-8
    public partial class Main_Frm_Old : Activity
    {
        /// <summary>
        /// Menu grid that MainShowList refills. Each call installs a new N_AnimalListAdapter, and
        /// taps reach GridViewImageClick through that adapter's ImageButton_Click event rather than
        /// through the grid's own ItemClick.
        /// </summary>
        private GridView gridViewMenu;
        /// <summary>
        /// Mirrors the activity Title. MainShowList and OnActivityResult write the same string to
        /// both, so the two stay in step.
        /// </summary>
        private TextView Title_Text_New;
        /// <summary>备份子画面返回键时间。</summary>
        public DateTime? lastBackKeyDownTime = null;
        /// <summary>异步处理纪录次数。</summary>
        int AsynTask_Count;

        /// <summary>
        /// Progress bar shared by the two FTP upload methods. Each method resets Progress to 0,
        /// sets Max to a file size in kilobytes, passes the bar to FTP_UpLoad by ref, and finally
        /// dismisses it on the UI thread.
        /// </summary>
        private ProgressDialog vProgress_Dialog;
        /// <summary>数据加密等待框</summary>
        private User_ProgressBarDialog DataEncrypt_Dialog;

        /// <summary>初始化完成事件。</summary>
        protected EventHandler<EventArgs> initializedEventHandler;

        /// <summary>广播接收器。</summary>
        private ReGO_broadcastreceiver Reveiver;

        /// <summary>Title 其他说明字符串。</summary>
        public string Title_OtherStr = "";

        #region 业务单据

        /// <summary>
        /// Ten slots that IMain.Set_Obj1..Set_Obj10 may fill by ref in OnCreate. Each slot that
        /// ends up non-empty becomes one extra menu entry of the form "value/-1/-2/-3". A slot left
        /// at "" adds nothing.
        /// </summary>
        private string Bill_Show_Str_1 = "";
        private string Bill_Show_Str_2 = "";
        private string Bill_Show_Str_3 = "";
        private string Bill_Show_Str_4 = "";
        private string Bill_Show_Str_5 = "";
        private string Bill_Show_Str_6 = "";
        private string Bill_Show_Str_7 = "";
        private string Bill_Show_Str_8 = "";
        private string Bill_Show_Str_9 = "";
        private string Bill_Show_Str_10 = "";
        #endregion

        /// <summary>主画面显示的单据</summary>
        public string MainShow_List = "";
        /// <summary>
        /// Second menu list read from the system values. It must be non-empty or OnCreate finishes
        /// the activity. Every "盘点" in it is rewritten to "盘点复盘" before use.
        /// </summary>
        private string OtherFrm_ShowList = "";
        /// <summary>是否为主画面。</summary>
        public bool IsMain = true;

        /// <summary>
        /// Log tag used by the lifecycle methods when writing Android debug output.
        /// </summary>
        private readonly string TAG = "XH_.Main_Frm";

        /// <summary>
        /// On create main frm old.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            // The base call must come first. RequestWindowFeature must come before SetContentView,
            // because Android rejects feature requests once content has been added.
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Main_Interface);

            // Locks the screen to portrait, whatever the existing comment says about animation.
            RequestedOrientation = ScreenOrientation.Portrait;  //设置旋转动画

            #region 2016-03-10 Test For Instance

            try
            {
                // When the running activity implements IMainActivity, it is published as the
                // global IMain, and every later IMain call in this class goes through it.
                // Otherwise IMain keeps whatever value it already had, possibly null, and the
                // IMain-guarded steps below are skipped.
                if (this is IMainActivity)
                {
                    Global_Variables.IMain = (IMainActivity)this;
                }
            }
            catch { }
            #endregion

            try
            {
                if (Global_Variables.IMain != null)
                {
                    // Wake and Wi-Fi locks are taken only when IMain exists and IsNotDormancy
                    // returns false for this activity. Any failure is swallowed, leaving the
                    // device free to sleep.
                    if (!Global_Variables.IMain.IsNotDormancy(this))
                    {
                        try
                        {
                            Acquire_WakeLock();
                            Acquire_WifiLock();
                        }
                        catch { }
                    }
                }
            }
            catch { }
            #region 2016-03-10 Get Bill

            try
            {
                if (Global_Variables.IMain != null)
                {
                    // One try covers all ten calls, so an exception in, say, Set_Obj4 leaves slots
                    // 4 to 10 at "" while slots 1 to 3 keep what they received.
                    Global_Variables.IMain.Set_Obj1(this, ref Bill_Show_Str_1);
                    Global_Variables.IMain.Set_Obj2(this, ref Bill_Show_Str_2);
                    Global_Variables.IMain.Set_Obj3(this, ref Bill_Show_Str_3);
                    Global_Variables.IMain.Set_Obj4(this, ref Bill_Show_Str_4);
                    Global_Variables.IMain.Set_Obj5(this, ref Bill_Show_Str_5);
                    Global_Variables.IMain.Set_Obj6(this, ref Bill_Show_Str_6);
                    Global_Variables.IMain.Set_Obj7(this, ref Bill_Show_Str_7);
                    Global_Variables.IMain.Set_Obj8(this, ref Bill_Show_Str_8);
                    Global_Variables.IMain.Set_Obj9(this, ref Bill_Show_Str_9);
                    Global_Variables.IMain.Set_Obj10(this, ref Bill_Show_Str_10);
                }
            }
            catch { }
            #endregion

            #region 2016-02-22 Get WX Pay Config From Dat.

            try
            {
                // Reads the first payment file, passes its text through GetPassWord with a fixed
                // numeric argument and splits the result on commas. Parts 0, 1 and 2 go to
                // WxPayConfig.APPID, MCHID and KEY. With only two parts the third index throws and
                // is swallowed, so APPID and MCHID are set and KEY keeps its previous value.
                string Return_Value = Global_Variables.FunctionSet.ReadFileTxt(this, "Config/APPID_集合.dat", "", "");
                Return_Value = Global_Variables.FunctionSet.GetPassWord(Return_Value, 7456);
                if (Return_Value != "")
                {
                    string[] list = Return_Value.Split(',');
                    FentaRix.WxPayConfig.APPID = list[0].ToString();
                    FentaRix.WxPayConfig.MCHID = list[1].ToString();
                    FentaRix.WxPayConfig.KEY = list[2].ToString();
                }
            }
            catch { }
            #endregion

            #region 2016-02-23 Get Pay Config From Dat.

            try
            {
                // Same read, decode and split sequence for the second settings file, with a
                // different numeric argument. The first three comma parts fill Pay_APPID,
                // Pay_MCHID and Pay_MCHKEY, and an empty decoded string leaves all three
                // untouched.
                string Return_Value = Global_Variables.FunctionSet.ReadFileTxt(this, "Config/Pay_Code_设置.dat", "", "");
                Return_Value = Global_Variables.FunctionSet.GetPassWord(Return_Value, 8521);
                if (Return_Value != "")
                {
                    string[] list = Return_Value.Split(',');
                    Global_Variables.CommonVariable.Pay_APPID = list[0].ToString();
                    Global_Variables.CommonVariable.Pay_MCHID = list[1].ToString();
                    Global_Variables.CommonVariable.Pay_MCHKEY = list[2].ToString();
                }
            }
            catch { }
            #endregion

            #region 2016-01-21 注册广播

            try
            {
                // Subscribes ReGO_broadcastreceiver to this action string, so each such broadcast
                // gives the Bluetooth printer link a chance to reconnect (see OnReceive below).
                IntentFilter Inttntfiltera = new IntentFilter();
                Inttntfiltera.AddAction("FentaRix.FentaRix_ActivityClass.getEwNewRData");
                Reveiver = new ReGO_broadcastreceiver();
                RegisterReceiver(Reveiver, Inttntfiltera);
            }
            catch { }
            #endregion

            // The counter goes back to 0 before any decrypt thread starts, because
            // Main_AsynTask_Count runs the completion work exactly when the count reaches 4.
            Title_Text_New = FindViewById<TextView>(Resource.Id.Main_Menu_Title);
            gridViewMenu = FindViewById<GridView>(Resource.Id.Main_Menu_GridView);
            AsynTask_Count = 0;

            // The wait dialog has no buttons. It is shown only when IsED is false, the same flag
            // that gates the decrypt threads, and it is dismissed either by the fourth successful
            // thread or by any thread that fails.
            DataEncrypt_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
            DataEncrypt_Dialog.IsShowBtn = false;
            DataEncrypt_Dialog.SetMessage("数据加密请等待(Data encryption, please wait。。。)");
            if (!Global_Variables.CommonVariable.IsED)
            {
                DataEncrypt_Dialog.Show();
            }
            /*这块要在开线程之前,主要是因为databse已经扩充的Sqlite字段*/
            Global_Variables.CommonVariable.BillMessage_Table = Global_Variables.FunctionSet.ExecuteFill(this, "Select Distinct Bill_Number From " + Global_Variables.CommonVariable.PDAModule_Android_Name + " Where (IsReturn_Data_Business = 1 Or IsReturn_Data_Api = 1) And OpenID = '" + Global_Variables.CommonVariable.OpenID.Trim().Replace("'", "''") + "' ", null, false, false);

            // Both lists come from Get_SystemValue. If either is empty the activity shows an error
            // and finishes, and the return skips everything below: no menu, no decrypt threads and
            // no IsED change.
            MainShow_List = Global_Variables.FunctionSet.Get_SystemValue("Mian_ShowList").ToString();
            OtherFrm_ShowList = Global_Variables.FunctionSet.Get_SystemValue("OtherFrm_ShowList").ToString();
            if (MainShow_List == "")
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "JM_Main_Frm_001i：Get Main Show Bill Error!", "", "", true);
                Finish();
                return;
            }
            else if (OtherFrm_ShowList == "")
            {
                Global_Variables.FunctionSet.MessgeError(this, null, "JM_Main_Frm_002i：Get Other Frm Show Bill Error!", "", "", true);
                Finish();
                return;
            }
            else
            {
                // Example: "A,盘点,盘点" becomes "A,盘点复盘,盘点复盘" after the first Replace, then "A,盘点复盘"
                // after the second, which merges one adjacent duplicate pair.
                OtherFrm_ShowList = OtherFrm_ShowList.Replace("盘点", "盘点复盘");
                OtherFrm_ShowList = OtherFrm_ShowList.Replace("盘点复盘,盘点复盘", "盘点复盘");
            }

            #region 2016-05-18 Fixed

            // IsShow_Pay sets the flag by ref. When it is true, the fixed entry "扫码收款," is queued
            // for insertion next to the bill entries.
            bool Is_Pay = false;
            XH_Bill.User_ChangeClass.IsShow_Pay(ref Is_Pay);

            string Temp_Value = "";
            if (Is_Pay)
            {
                Temp_Value += "扫码收款,";
            }

            string Obj = "";
            // Each non-empty slot contributes a comma-wrapped entry. Example: slot 1 = "A" and
            // slot 3 = "B" give ",A/-1/-2/-3,,B/-1/-2/-3,". The doubled commas are collapsed
            // further down.
            if (Bill_Show_Str_1 != "") { Obj += "," + Bill_Show_Str_1 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_2 != "") { Obj += "," + Bill_Show_Str_2 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_3 != "") { Obj += "," + Bill_Show_Str_3 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_4 != "") { Obj += "," + Bill_Show_Str_4 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_5 != "") { Obj += "," + Bill_Show_Str_5 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_6 != "") { Obj += "," + Bill_Show_Str_6 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_7 != "") { Obj += "," + Bill_Show_Str_7 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_8 != "") { Obj += "," + Bill_Show_Str_8 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_9 != "") { Obj += "," + Bill_Show_Str_9 + "/-1/-2/-3,"; }
            if (Bill_Show_Str_10 != "") { Obj += "," + Bill_Show_Str_10 + "/-1/-2/-3,"; }

            // String.Replace affects every occurrence. So when "盘点" is present, the bill and pay
            // entries are inserted before each occurrence, keeping them ahead of that entry in
            // menu order; otherwise they go at the end.
            if (MainShow_List.Contains("盘点"))
            {
                MainShow_List = MainShow_List.Replace("盘点", Obj + Temp_Value + "盘点");
            }
            else
            {
                MainShow_List = MainShow_List + Obj + Temp_Value;
            }
            // Replace(",,", ",") works in one non-overlapping pass, so ",," becomes "," but ",,,"
            // becomes ",,". Trim(',') then strips commas at either end. Example:
            // "X/a/1/0,A/-1/-2/-3,,B/-1/-2/-3," becomes "X/a/1/0,A/-1/-2/-3,B/-1/-2/-3".
            MainShow_List = MainShow_List.Replace(",,", ",").Trim(',');

            // Renames every "盘点复盘" in the main list to "盘点1" just before the grid is built.
            MainShow_List = MainShow_List.Replace("盘点复盘", "盘点1");

            #endregion

            // The title "主菜单" makes MainShowList set IsMain to true.
            MainShowList(MainShow_List, "主菜单");
            // Set_DefaultFrm_Message runs whether or not a default is stored. A non-empty
            // P_SetDefault must be numeric and fit Int16, because Convert.ToInt16 here is outside
            // any try.
            string P_SetDefault = Global_Variables.FunctionSet.Get_DefValue("P_SetDefault");
            XH_Bill.User_ChangeClass.Set_DefaultFrm_Message();
            if (P_SetDefault != "")
            {
                Global_Variables.CommonVariable.System_TextSize = Convert.ToInt16(P_SetDefault);
            }
            #region 验证，如果数据库加密没有，那就是新的加密方式

            try
            {
                // Sets IsNewSqlite_PWType when sqlite_master's Sql column for FentaRix_Temporary
                // reads "T". This must happen before the threads below start, since every Decrypt
                // call passes that flag. A null scalar makes ToString throw, the exception is
                // swallowed, and the flag keeps its old value.
                if (Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.DefaultCon, "Select Sql From Sqlite_master Where name = 'FentaRix_Temporary'", false, 60, false, true).ToString() == "T")
                {
                    FDataEncrypt.IsNewSqlite_PWType = true;
                }
            }
            catch { }
            #endregion

            if (!Global_Variables.CommonVariable.IsED)
            {
                //Login启动时，已经写了一个异步来读取加载数据的了，现在再写一个是为了，判断有无异常，可以以弹出窗口通知用户，然后让用户，通知维护人员，使用电脑上，重新从JXLS导入文件
                Thread oThread1 = new Thread(new ThreadStart(DataEncrypt1));
                // The four decrypt threads work on disjoint table sets of the same DataSet. Only
                // they call Main_AsynTask_Count, so the count reaches 4 only if all four finish
                // without an exception.
                oThread1.Start();
                Thread oThread2 = new Thread(new ThreadStart(DataEncrypt2));
                oThread2.Start();
                Thread oThread3 = new Thread(new ThreadStart(DataEncrypt3));
                oThread3.Start();
                Thread oThread4 = new Thread(new ThreadStart(DataEncrypt4));
                oThread4.Start();

                // Load_Main_Message runs in parallel and is not counted, so the completion work in
                // Main_AsynTask_Count can run before or after the trial and barcode settings are
                // loaded.
                Thread oThread5 = new Thread(Load_Main_Message);
                oThread5.Start();

                // IsED is set as soon as the threads are started, not when they finish. A later
                // OnCreate in the same process skips both the wait dialog and the threads, even if
                // a thread failed.
                Global_Variables.CommonVariable.IsED = true;
            }

            // The grid's own ItemClick gets a handler with no body. Taps are handled through the
            // adapter event wired in MainShowList.
            this.gridViewMenu.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
                {
                };
        }

        /// <summary>
        /// Ups the error log.
        /// </summary>
        public void Up_Error_Log()
        {
            // Reachability is checked against the XH server address and port, although the upload
            // itself targets the FTP server settings. When the ping fails the method shows a
            // message, dismisses the dialog on the UI thread and returns before touching any file.
            if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_XHSQL.XH_Server_Uri, Global_Variables.Struct_XHSQL.XH_Server_Uri_Port, false))
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "嘗試連線內網SQLSERVER_按返回鍵繼續訪問。", "", "", true);
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
                return;
            }
            try
            {
                // Nothing is sent unless the error-log database exists. Its global connection is
                // closed first so the file is not held open during the upload, and this method
                // does not reopen it.
                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db"))
                {
                    if (Global_Variables.DataBaseConnection.SqliteCon_Error_Log.State == ConnectionState.Open)
                    {
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Close();
                    }
                    // Length / 1024 is integer division on a long, so Math.Round has no fraction
                    // left to round. Example: 5000 bytes gives 4, which becomes the progress Max.
                    int Curr_File_Size = Convert.ToInt32(Math.Round(Convert.ToDecimal(new System.IO.FileInfo(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db").Length / 1024), 2));

                    vProgress_Dialog.Progress = 0;
                    vProgress_Dialog.Max = Curr_File_Size;

                    // The remote name is built from the device's Android_Number with an ".abc"
                    // extension, placed under MobileData/Error_Log/ on the configured FTP host and
                    // port.
                    if (Global_Variables.FunctionSet.FTP_UpLoad(ref vProgress_Dialog,
                        Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db",
                        "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/MobileData/Error_Log/",
                        "SqlCommand_FentaRix_Error_Log-" + Global_Variables.CommonVariable.Android_Number + ".abc",
                        Global_Variables.Struct_ServerFTP.FTP_Uri,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_Port,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_User,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number
                        ) == false)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "上傳失敗!", "", "", true);
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "上傳最新錯誤日志成功。按返回鍵繼續。", "", "", true);
                    }
                }
                else
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "無錯誤日志。", "", "", true);
                }
                // Both the success path and the catch path dismiss the progress dialog on the UI
                // thread and swallow any error from Dismiss.
                RunOnUiThread(() =>
                {
                    try
                    {
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, null, ex.Message, "程序異常", "發生錯誤_按返回鍵繼續", true);
                RunOnUiThread(() =>
                {
                    try
                    {
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
            }
        }

        /// <summary>
        /// Ups the wince_db.
        /// </summary>
        public void Up_Wince_db()
        {
            // Same reachability gate as Up_Error_Log: a failed ping shows a message, dismisses the
            // dialog and returns while both database connections are still open.
            if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_XHSQL.XH_Server_Uri, Global_Variables.Struct_XHSQL.XH_Server_Uri_Port, false))
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "嘗試連線內網SQLSERVER_按返回鍵繼續訪問。", "", "", true);
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
                return;
            }
            try
            {
                // The existence of XH_Error_Log.db gates both uploads, including the FentaRix.db
                // upload that follows. Without that file, neither is sent.
                if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db"))
                {
                    // The main and XML connections are closed before their files are sent. They
                    // are reopened after the try/catch further down, whether the uploads succeeded
                    // or not.
                    if (Global_Variables.DataBaseConnection.SqliteConn.State == ConnectionState.Open)
                    {
                        Global_Variables.DataBaseConnection.SqliteConn.Close();
                    }
                    if (Global_Variables.DataBaseConnection.SqliteConnXML.State == ConnectionState.Open)
                    {
                        Global_Variables.DataBaseConnection.SqliteConnXML.Close();
                    }
                    // Max is taken from XH_Error_Log.db's size in whole kilobytes, and both
                    // uploads below reuse it.
                    int Curr_File_Size = Convert.ToInt32(Math.Round(Convert.ToDecimal(new System.IO.FileInfo(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db").Length / 1024), 2));

                    vProgress_Dialog.Progress = 0;
                    vProgress_Dialog.Max = Curr_File_Size;

                    // The prefix is the package name up to its first dot. Example: "com.x.y" gives
                    // "com", so the first remote file is
                    // "com_Database-<CE_CurrentPackage>-<Android_Number>.abc".
                    string[] PackName = this.PackageName.Split('.');
                    string PackName2 = "";
                    try
                    {
                        PackName2 = PackName[0];
                    }
                    catch { }
                    string sss = PackName2 + "_Database-" + Global_Variables.CommonVariable.CE_CurrentPackage + "-" + Global_Variables.CommonVariable.Android_Number + ".abc";
                    // A failed first upload shows its message but does not stop the second. The
                    // success message reflects only the second upload's result.
                    if (Global_Variables.FunctionSet.FTP_UpLoad(ref vProgress_Dialog,
                        Global_Variables.CommonVariable.CE_FileAddress_Path + "FentaRix.db",
                        "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/MobileData/Wince_DB/",
                        sss,
                        Global_Variables.Struct_ServerFTP.FTP_Uri,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_Port,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_User,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number
                        ) == false)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "上傳失敗!", "", "", true);
                    }
                    // Same folder and naming scheme as the first file, with "_Log" before the
                    // extension, so the two files sit side by side for one device.
                    sss = PackName2 + "_Database-" + Global_Variables.CommonVariable.CE_CurrentPackage + "-" + Global_Variables.CommonVariable.Android_Number + "_Log.abc";
                    if (Global_Variables.FunctionSet.FTP_UpLoad(ref vProgress_Dialog,
                        Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db",
                        "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/MobileData/Wince_DB/",
                        sss,
                        Global_Variables.Struct_ServerFTP.FTP_Uri,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_Port,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_User,
                        Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number
                        ) == false)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "上傳失敗!", "", "", true);
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "上傳最新錯誤日志成功。按返回鍵繼續。", "", "", true);
                    }
                }
                else
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "無錯誤日志。", "", "", true);
                }
                RunOnUiThread(() =>
                {
                    try
                    {
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "程序異常", "發生錯誤_按返回鍵繼續", true);
                RunOnUiThread(() =>
                {
                    try
                    {
                        vProgress_Dialog.Dismiss();
                    }
                    catch { }
                });
            }
            // The connections are reopened only if they are in the Closed state, and any failure
            // to reopen is swallowed.
            try
            {
                if (Global_Variables.DataBaseConnection.SqliteConn.State == ConnectionState.Closed)
                {
                    Global_Variables.DataBaseConnection.SqliteConn.Open();
                }
                if (Global_Variables.DataBaseConnection.SqliteConnXML.State == ConnectionState.Closed)
                {
                    Global_Variables.DataBaseConnection.SqliteConnXML.Open();
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets the show list of the bill.
        /// </summary>
        /// <param name="IsBill">If set to <c>true</c> is bill.</param>
        /// <returns>The bill show list.</returns>
        public string GetBillShowList(bool IsBill)
        {
            // IsBill picks the filter: true lists customer orders ("客户订单") and false lists
            // purchase orders ("采购订单"). Any exception, including a missing Bill_Message table,
            // shows a message and returns "".
            try
            {
                string Str_Filer = "Bill_Type='客户订单'";

                if (!IsBill)//采购订单
                {
                    Str_Filer = "Bill_Type='采购订单'";
                }

                var dbTable = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Bill_Message"];
                try
                {
                    // Sorting through DefaultView and ToTable yields a sorted copy ordered by
                    // Bill_Number. If sorting throws, the unsorted table is used instead.
                    dbTable.DefaultView.Sort = "Bill_Number asc";
                    dbTable = dbTable.DefaultView.ToTable();
                }
                catch { }

                string returnValue = "";

                DataRow[] dr = dbTable.Select(Str_Filer);
                for (int i = 0; i < dr.Length; i++)
                {
                    // A bill is kept when Open_Bill finds no row or finds one with a non-empty
                    // OpenID, and IsBill_Show also accepts it. MainShowList applies the same
                    // OpenID test again.
                    DataRow drr = Global_Variables.FunctionSet.Open_Bill(dr[i]["Bill_Number"].ToString());
                    if (drr == null || drr["OpenID"].ToString() != "")
                    {
                        if (XH_Bill.User_ChangeClass.IsBill_Show(dr[i]["Bill_Number"].ToString(), IsBill))
                        {
                            // Entries are joined with commas and no trailing comma. Example: bills
                            // B1 and B2 give "B1/-1/-2/-3,B2/-1/-2/-3".
                            if (returnValue == "")
                            {
                                returnValue = dr[i]["Bill_Number"].ToString() + "/-1/-2/-3";
                            }
                            else
                            {
                                returnValue = returnValue + "," + dr[i]["Bill_Number"].ToString() + "/-1/-2/-3";
                            }
                        }
                    }
                }

                // With no matching bill, a fixed full menu is returned. Otherwise the three system
                // entries (upload errors, status, version) are appended. Continuing the example:
                // "B1/-1/-2/-3,B2/-1/-2/-3,主菜单/上傳错误/3/0,…".
                if (returnValue == "")
                {
                    returnValue = "主菜单/采购收货/1/0,主菜单/采购退货/1/0,主菜单/销售出貨/1/0,主菜单/销售退货/1/0,主菜单/库存查询/1/1,主菜单/库存调拨/1/1,主菜单/綁定標籤/1/1,主菜单/标签领新/1/1,主菜单/客户订单/2/1,主菜单/采购订单/2/1,主菜单/盘点复盘/4/1,主菜单/上傳错误/3/0,主菜单/状态管理/3/0,主菜单/版本信息/3/0";
                }
                else
                {
                    returnValue = returnValue + ",主菜单/上傳错误/3/0,主菜单/状态管理/3/0,主菜单/版本信息/3/0";
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "Get_BillShowList失敗", true);
                return "";
            }
        }

        /// <summary>
        /// Mains the show list.
        /// </summary>
        /// <param name="Show_List">Show list.</param>
        /// <param name="TitelText">Titel text.</param>
        /// <param name="AddItem">Add item.</param>
        public void MainShowList(string Show_List, string TitelText, string AddItem = "")
        {
            // IsMain is true only when the title is exactly "主菜单". Any other title marks a
            // submenu.
            if (TitelText == "主菜单")
            {
                IsMain = true;
            }
            else
            {
                IsMain = false;
            }
            // OnActivityResult swaps these two parenthesised suffixes by exact text, so changing
            // either wording here breaks that later swap.
            if (Global_Variables.CommonVariable.System_IsPDA)
            {
                Title = TitelText + "、(PDA狀態.按導航鍵切換)" + Title_OtherStr;
            }
            else
            {
                Title = TitelText + "、(非PDA狀態.按導航鍵切換)" + Title_OtherStr;
            }
            // An optional extra entry is appended with a comma separator before the list is
            // parsed.
            if (AddItem != "")
            {
                Show_List = Show_List + "," + AddItem;
            }

            Title_Text_New.Text = Title;
            try
            {
                // When Web_Message has rows, every "/1:0" in the list becomes "/1:2". If the table
                // is missing, the exception is swallowed and the list is left as it was.
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Web_Message"].Rows.Count > 0)
                {
                    Show_List = Show_List.Replace("/1:0", "/1:2");
                }
            }
            catch { }
            // Entries are split on ',' and each entry on '/'. Segment 0 is the name, segment 2 is
            // the module number and the optional segment 3 is the level. An entry with fewer than
            // three segments, or a segment 2 that is not an Int16, throws out of this method
            // uncaught.
            string[] Show_List_Array = Show_List.Split(',');
            List<Animal> items = new List<Animal>();
            for (int i = 0; i < Show_List_Array.Length; i++)
            {
                //角标意义：0单号，2模块编号，
                string[] ArrayValue = Show_List_Array[i].Split('/');
                // A module number of -1 hides the entry. Bill entries built as "X/-1/-2/-3" have
                // -2 in segment 2, so they pass this test.
                if (Convert.ToInt16(ArrayValue[2].ToString()) != -1)
                {
                    DataRow drr = Global_Variables.FunctionSet.Open_Bill(ArrayValue[0].ToString());
                    if (drr == null || drr["OpenID"].ToString() != "")
                    {
                        if (XH_Bill.User_ChangeClass.MainFrm_IsShowBill(this, ArrayValue[0].ToString()))
                        {
                            // ImageIndex comes from GetImageIndex on the name. OutOrIn takes
                            // segment 2: -2 for bill entries, and for example 1 for
                            // "主菜单/采购收货/1/0".
                            Animal item = new Animal
                            {
                                ImageIndex = XH_Bill.User_ChangeClass.GetImageIndex(ArrayValue[0].ToString(), 0),
                                Name = ArrayValue[0].ToString(),
                                LabText = ArrayValue[0].ToString(),
                                OutOrIn = Convert.ToInt16(ArrayValue[2].ToString())
                            };
                            // The level comes from segment 3 only when there are exactly four
                            // segments, otherwise it is 0. Example: "A/-1/-2/-3" gives IsLower -3.
                            if (ArrayValue.Length == 4)
                            {
                                item.IsLower = Convert.ToInt16(ArrayValue[3].ToString());
                            }
                            else
                            {
                                item.IsLower = 0;
                            }
                            // The named group entries are forced to level 1.
                            if (ArrayValue[0].ToString() == "业务管理" || ArrayValue[0].ToString() == "库存管理" || ArrayValue[0].ToString() == "采购订单" || ArrayValue[0].ToString() == "客户订单" || ArrayValue[0].ToString() == "报表查询" || ArrayValue[0].ToString() == "系统设置")
                            {
                                item.IsLower = 1;
                            }
                            // The title checks run after the group rule and win. Inside the
                            // "业务管理", "库存管理" and "系统设置" submenus every item gets -1, -2 or -3
                            // respectively, even a group name.
                            if (TitelText == "业务管理")
                            {
                                item.IsLower = -1;
                            }
                            if (TitelText == "库存管理")
                            {
                                item.IsLower = -2;
                            }
                            if (TitelText == "系统设置")
                            {
                                item.IsLower = -3;
                            }
                            items.Add(item);
                        }
                    }
                }
            }
            // A fresh adapter replaces the previous one on each call, and its image-button event
            // is wired to GridViewImageClick.
            N_AnimalListAdapter adapter = new N_AnimalListAdapter(this, items);
            adapter.ImageButton_Click += GridViewImageClick;
            gridViewMenu.Adapter = adapter;
        }

        /// <summary>
        /// Datas the encrypt1.
        /// </summary>
        public void DataEncrypt1()
        {
            // Off PDA mode, UpdateDB runs before any decryption. Each table is decrypted in place
            // only if the DataSet contains it, so missing tables are skipped without error.
            try
            {
                if (!Global_Variables.CommonVariable.System_IsPDA)
                {
                    Global_Variables.FunctionSet.UpdateDB(this);
                }

                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Bill_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Bill_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Bill_Message_Detail"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Bill_Message_Detail"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Common_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Common_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("BarCode_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BarCode_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                // This is reached only when every step above succeeded. It is one of the four
                // increments that Main_AsynTask_Count waits for.
                Main_AsynTask_Count();
            }
            catch (Exception ex)
            {
                // On failure the wait dialog is closed and an error shown, but there is no
                // increment. The count then never reaches 4 for this run, so the completion work
                // in Main_AsynTask_Count never happens.
                RunOnUiThread(() =>
                {
                    if (DataEncrypt_Dialog != null)
                    {
                        DataEncrypt_Dialog.Dismiss();
                    }
                    Global_Variables.FunctionSet.MessgeError(this, ex, null, "DataEncrypt11_資料加密失敗, 請通知軟體維護人員。", "", true);
                });
            }
        }

        /// <summary>
        /// Datas the encrypt2.
        /// </summary>
        public void DataEncrypt2()
        {
            try
            {
                // Second table set: barcode, bill, server and user tables, none of which the other
                // three threads touch. Success and failure are handled as in DataEncrypt1.
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("BarCode_Table"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BarCode_Table"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Bill_Table"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Bill_Table"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Server_Table"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Server_Table"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("User_Table"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["User_Table"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                // Counted only on success, like the other decrypt threads.
                Main_AsynTask_Count();
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    if (DataEncrypt_Dialog != null)
                    {
                        DataEncrypt_Dialog.Dismiss();
                    }
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "DataEncrypt222_資料加密失敗, 請通知軟體維護人員。", "", true);
                });
            }
        }

        /// <summary>
        /// Datas the encrypt3.
        /// </summary>
        public void DataEncrypt3()
        {
            try
            {
                // Third table set: login, report and the two SQL message tables. Login_Message is
                // later read by the edition check in Main_AsynTask_Count.
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Login_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Login_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Reprot_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Reprot_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Web_SQL_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Web_SQL_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("User_SQL_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["User_SQL_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                // Counted only on success. A failure in any one of the four threads leaves the
                // total below 4.
                Main_AsynTask_Count();
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    if (DataEncrypt_Dialog != null)
                    {
                        DataEncrypt_Dialog.Dismiss();
                    }
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "DataEncrypt33_資料加密失敗, 請通知軟體維護人員。", "", true);
                });
            }
        }

        /// <summary>
        /// Datas the encrypt4.
        /// </summary>
        public void DataEncrypt4()
        {
            try
            {
                // Fourth table set, three tables, including Web_Message, whose row count
                // MainShowList uses.
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("NPda_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["NPda_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Web_Message"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Web_Message"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("Post_BarCode2"))
                {
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Post_BarCode2"], FDataEncrypt.IsNewSqlite_PWType, "");
                }
                // Counted only on success, like the other three threads.
                Main_AsynTask_Count();
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    if (DataEncrypt_Dialog != null)
                    {
                        DataEncrypt_Dialog.Dismiss();
                    }
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "DataEncrypt44_資料加密失敗, 請通知軟體維護人員。", "", true);
                });
            }
        }

        /// <summary>
        /// Loads the main message.
        /// </summary>
        public void Load_Main_Message()
        {
            try
            {
                //1、單據初始化
                IAuto_Bill_Class Curr_Auto_Bill_Class = null;

                // Color-size mode takes priority over serial-number mode. When neither flag is
                // set, null is assigned to Auto_Bill_Class.I_Auto_Bill.
                if (Global_Variables.Is_ColorSize)
                {
                    Curr_Auto_Bill_Class = new FZ_I_Auto_Bill();
                }
                else if (Global_Variables.Is_OpenSN)
                {
                    Curr_Auto_Bill_Class = new SN_I_Auto_Bill();
                }
                Auto_Bill_Class.I_Auto_Bill = Curr_Auto_Bill_Class;
                //顏色尺碼
                SizeColor_ChangeClass.Set_FZ_ColumnName();

                //銷售記錄
                XH_Bill.User_ChangeClass.SalesRecord_Set_Def_Format();
                // The three sales-record setup calls run in this order: default format, then
                // current format, then the select string.
                XH_Bill.User_ChangeClass.SalesRecord_Set_Now_Format();
                XH_Bill.User_ChangeClass.SalesRecord_Set_SqlSelectString();

                #region 試用限制

                //試用限制
                Global_Variables.Struct_TrialVersion.ALLNumber = -1;
                // With ALLNumber starting at -1, meaning no limit read yet, the three copies below
                // are merged. CurrentNumber keeps the largest count seen, ALLNumber the smallest
                // limit, IsTrial becomes true if any copy flags 1, and Trial_Remark takes the last
                // readable copy's Value2.
                Global_Variables.Struct_TrialVersion.CurrentNumber = 0;
                Global_Variables.Struct_TrialVersion.IsTrial = false;
                Global_Variables.Struct_TrialVersion.Trial_Remark = "";

                try
                {
                    // Three copies of the same record are read from three locations. One try wraps
                    // all of them, so an exception while reading or parsing an earlier copy skips
                    // the later ones.
                    DataSet DS_Card = Global_Variables.FunctionSet.ReadXML("bk.xhxml", Global_Variables.CommonVariable.Sdcard_Path + "config/");
                    DataSet DS_SDCard_Card = Global_Variables.FunctionSet.ReadXML("bk111.xhxml", Global_Variables.CommonVariable.Sdcard_Path + "Android/Sdcadd/SDCards/");
                    DataSet DS_SDCard_Card2 = Global_Variables.FunctionSet.ReadXML("bk2222.xhxml", Global_Variables.CommonVariable.Sdcard_Path + "Android/Sdcadd/Cardss/");

                    if (DS_Card.Tables.Count > 0)
                    {
                        DataTable DB_TBL = DS_Card.Tables[0];
                        if (DB_TBL.Rows.Count > 0)
                        {
                            string My_Value = DB_TBL.Rows[0]["Value1"].ToString();
                            if (My_Value != "")
                            {
                                // Value1 is passed through GetPassWord twice with two fixed
                                // arguments. It counts only when the result splits on '|' into
                                // exactly three integers: current count, trial flag and total.
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 1357);
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 963);
                                string[] MyList = My_Value.Split('|');
                                if (MyList.Length == 3)
                                {
                                    int Curr_Number = Convert.ToInt32(MyList[0]);
                                    int Is_T = Convert.ToInt32(MyList[1]);
                                    int ALL_Number = Convert.ToInt32(MyList[2]);

                                    // Merge example: copies "5|0|100" and "7|1|80" give
                                    // CurrentNumber 7, ALLNumber 80 and IsTrial true.
                                    if (Curr_Number > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = Curr_Number;
                                    }
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }
                                    if (ALL_Number < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }

                                    if (Is_T == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            // Value2 is taken even when Value1 was empty or did not have three
                            // parts.
                            string My_Value2 = DB_TBL.Rows[0]["Value2"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = My_Value2;
                        }
                    }
                    if (DS_SDCard_Card.Tables.Count > 0)
                    {
                        DataTable DB_TBL = DS_SDCard_Card.Tables[0];
                        if (DB_TBL.Rows.Count > 0)
                        {
                            string My_Value = DB_TBL.Rows[0]["Value1"].ToString();
                            if (My_Value != "")
                            {
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 1357);
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 963);
                                string[] MyList = My_Value.Split('|');
                                if (MyList.Length == 3)
                                {
                                    // Same merge as for the first copy: a larger count raises
                                    // CurrentNumber, and a smaller total lowers ALLNumber.
                                    int Curr_Number = Convert.ToInt32(MyList[0]);
                                    int Is_T = Convert.ToInt32(MyList[1]);
                                    int ALL_Number = Convert.ToInt32(MyList[2]);

                                    if (Curr_Number > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = Curr_Number;
                                    }
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }
                                    if (ALL_Number < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }

                                    if (Is_T == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            // Overwrites the remark from the first copy whenever this table has a
                            // row.
                            string My_Value2 = DB_TBL.Rows[0]["Value2"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = My_Value2;
                        }
                    }
                    if (DS_SDCard_Card2.Tables.Count > 0)
                    {
                        DataTable DB_TBL = DS_SDCard_Card2.Tables[0];
                        if (DB_TBL.Rows.Count > 0)
                        {
                            string My_Value = DB_TBL.Rows[0]["Value1"].ToString();
                            if (My_Value != "")
                            {
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 1357);
                                My_Value = Global_Variables.FunctionSet.GetPassWord(My_Value, 963);
                                string[] MyList = My_Value.Split('|');
                                if (MyList.Length == 3)
                                {
                                    // Third copy, merged by the same max and min rules. Its
                                    // Value2, if present, becomes the final remark.
                                    int Curr_Number = Convert.ToInt32(MyList[0]);
                                    int Is_T = Convert.ToInt32(MyList[1]);
                                    int ALL_Number = Convert.ToInt32(MyList[2]);

                                    if (Curr_Number > Global_Variables.Struct_TrialVersion.CurrentNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.CurrentNumber = Curr_Number;
                                    }
                                    if (Global_Variables.Struct_TrialVersion.ALLNumber == -1)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }
                                    if (ALL_Number < Global_Variables.Struct_TrialVersion.ALLNumber)
                                    {
                                        Global_Variables.Struct_TrialVersion.ALLNumber = ALL_Number;
                                    }

                                    if (Is_T == 1)
                                    {
                                        Global_Variables.Struct_TrialVersion.IsTrial = true;
                                    }
                                }
                            }

                            string My_Value2 = DB_TBL.Rows[0]["Value2"].ToString();
                            Global_Variables.Struct_TrialVersion.Trial_Remark = My_Value2;
                        }
                    }
                }
                catch { }
                #endregion

                //生成条码规则
                Global_Variables.Struct_BarCodeRule.RuleType = "";
                // Every rule field is reset before reading. When neither rule checkbox is "T",
                // RuleType stays "" and all positions stay 0 instead of keeping values from an
                // earlier run.
                Global_Variables.Struct_BarCodeRule.ALLCount = 0;
                Global_Variables.Struct_BarCodeRule.BarCode1 = 0;
                Global_Variables.Struct_BarCodeRule.BarCode2 = 0;
                Global_Variables.Struct_BarCodeRule.BatchNo1 = 0;
                Global_Variables.Struct_BarCodeRule.BatchNo2 = 0;
                Global_Variables.Struct_BarCodeRule.Number1 = 0;
                Global_Variables.Struct_BarCodeRule.Number2 = 0;
                Global_Variables.Struct_BarCodeRule.Number3 = 0;
                Global_Variables.Struct_BarCodeRule.Price1 = 0;
                Global_Variables.Struct_BarCodeRule.Price2 = 0;
                Global_Variables.Struct_BarCodeRule.Price3 = 0;
                Global_Variables.Struct_BarCodeRule.SN1 = 0;
                Global_Variables.Struct_BarCodeRule.SN2 = 0;
                Global_Variables.Struct_BarCodeRule.Code1 = 0;
                Global_Variables.Struct_BarCodeRule.Code2 = 0;
                Global_Variables.Struct_BarCodeRule.Sign_Code = "";
                Global_Variables.Struct_BarCodeRule.Size1 = 0;
                Global_Variables.Struct_BarCodeRule.Size2 = 0;
                Global_Variables.Struct_BarCodeRule.Color1 = 0;
                Global_Variables.Struct_BarCodeRule.Color2 = 0;

                try
                {
                    // The two K_BarCode values are read whatever rule is active, and a read
                    // failure leaves them unchanged.
                    Global_Variables.Struct_BarCodeRule.K_BarCode1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "K_BarCode1", "");
                    Global_Variables.Struct_BarCodeRule.K_BarCode2 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "K_BarCode2", "");
                }
                catch { }

                // The single-code rule (Type_S_1) wins over the sign-code rule (Type_S_2) when
                // both are enabled. Blank fields become 0. A non-blank field must be an integer,
                // or Convert throws to the outer catch, which shows an error and skips the
                // error-log and config-file steps below.
                if (Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_chkbox_OneCode", "").ToString() == "T")
                {
                    string BR_BarCodeRule_textBox_Length_TotalCount = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Length_TotalCount", "");
                    string BR_BarCodeRule_textBox_BarCode1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_BarCode1_1", "");
                    string BR_BarCodeRule_textBox_BarCode1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_BarCode1_End1", "");
                    string BR_BarCodeRule_textBox_Number_Total_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Number_Total_1", "");
                    string BR_BarCodeRule_textBox_Number_Total_2 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Number_Total_2", "");
                    string BR_BarCodeRule_textBox_Number_Total_3 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Number_Total_3", "");
                    string BR_BarCodeRule_textBox_Price_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Price_1", "");
                    string BR_BarCodeRule_textBox_Price_2 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Price_2", "");
                    string BR_BarCodeRule_textBox_Price_3 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Price_3", "");
                    string BR_BarCodeRule_textBox_SN_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_SN_1", "");
                    string BR_BarCodeRule_textBox_SN_2 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_SN_2", "");
                    string BR_BarCodeRule_textBox_BatchNo1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_BatchNo1_1", "");
                    string BR_BarCodeRule_textBox_BatchNo1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_BatchNo1_End1", "");
                    string BR_BarCodeRule_textBox_Color1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Color1_1", "");
                    string BR_BarCodeRule_textBox_Color1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Color1_End1", "");
                    string BR_BarCodeRule_textBox_Size1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Size1_1", "");
                    string BR_BarCodeRule_textBox_Size1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Size1_End1", "");
                    string BR_BarCodeRule_textBox_Code1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Code1_1", "");
                    string BR_BarCodeRule_textBox_Code1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BR_BarCodeRule_textBox_Code1_End1", "");

                    Global_Variables.Struct_BarCodeRule.RuleType = "Type_S_1";
                    Global_Variables.Struct_BarCodeRule.ALLCount = BR_BarCodeRule_textBox_Length_TotalCount != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Length_TotalCount) : 0;
                    Global_Variables.Struct_BarCodeRule.BarCode1 = BR_BarCodeRule_textBox_BarCode1_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_BarCode1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.BarCode2 = BR_BarCodeRule_textBox_BarCode1_End1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_BarCode1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.BatchNo1 = BR_BarCodeRule_textBox_BatchNo1_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_BatchNo1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.BatchNo2 = BR_BarCodeRule_textBox_BatchNo1_End1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_BatchNo1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.Number1 = BR_BarCodeRule_textBox_Number_Total_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Number_Total_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Number2 = BR_BarCodeRule_textBox_Number_Total_2 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Number_Total_2) : 0;
                    Global_Variables.Struct_BarCodeRule.Number3 = BR_BarCodeRule_textBox_Number_Total_3 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Number_Total_3) : 0;
                    Global_Variables.Struct_BarCodeRule.Price1 = BR_BarCodeRule_textBox_Price_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Price_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Price2 = BR_BarCodeRule_textBox_Price_2 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Price_2) : 0;
                    Global_Variables.Struct_BarCodeRule.Price3 = BR_BarCodeRule_textBox_Price_3 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Price_3) : 0;
                    Global_Variables.Struct_BarCodeRule.SN1 = BR_BarCodeRule_textBox_SN_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_SN_1) : 0;
                    Global_Variables.Struct_BarCodeRule.SN2 = BR_BarCodeRule_textBox_SN_2 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_SN_2) : 0;
                    Global_Variables.Struct_BarCodeRule.Code1 = BR_BarCodeRule_textBox_Code1_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Code1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Code2 = BR_BarCodeRule_textBox_Code1_End1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Code1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.Color1 = BR_BarCodeRule_textBox_Color1_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Color1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Color2 = BR_BarCodeRule_textBox_Color1_End1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Color1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.Size1 = BR_BarCodeRule_textBox_Size1_1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Size1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Size2 = BR_BarCodeRule_textBox_Size1_End1 != "" ? Convert.ToInt32(BR_BarCodeRule_textBox_Size1_End1) : 0;
                }
                else if (Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_chkbox_Sign_Code", "").ToString() == "T")
                {
                    string BarCodeRule_textBox_Sign_Code = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Sign_Code", "");
                    string BarCodeRule_textBox_BarCode1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_BarCode1_1", "");
                    string BarCodeRule_textBox_Number1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Number1_1", "");
                    string BarCodeRule_textBox_Number1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Number1_End1", "");
                    string BarCodeRule_textBox_Price1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Price1_1", "");
                    string BarCodeRule_textBox_Price1_End1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Price1_End1", "");
                    string BarCodeRule_textBox_BatchNo1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_BatchNo1_1", "");
                    string BarCodeRule_textBox_SN1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_SN1_1", "");
                    string BarCodeRule_textBox_Color1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Color1_1", "");
                    string BarCodeRule_textBox_Size1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Size1_1", "");
                    string BarCodeRule_textBox_Code1_1 = Global_Variables.FunctionSet.ReadLoginSetValue(this, "BarCodeRule_textBox_Code1_1", "");

                    // Type_S_2 stores its end positions in Number3 and Price3, and leaves the
                    // second-position fields such as Number2, Price2 and BarCode2 at the 0 set
                    // above.
                    Global_Variables.Struct_BarCodeRule.RuleType = "Type_S_2";
                    Global_Variables.Struct_BarCodeRule.Sign_Code = BarCodeRule_textBox_Sign_Code;
                    Global_Variables.Struct_BarCodeRule.BarCode1 = BarCodeRule_textBox_BarCode1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_BarCode1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.BatchNo1 = BarCodeRule_textBox_BatchNo1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_BatchNo1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Number1 = BarCodeRule_textBox_Number1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Number1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Number3 = BarCodeRule_textBox_Number1_End1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Number1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.Price1 = BarCodeRule_textBox_Price1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Price1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Price3 = BarCodeRule_textBox_Price1_End1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Price1_End1) : 0;
                    Global_Variables.Struct_BarCodeRule.SN1 = BarCodeRule_textBox_SN1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_SN1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Code1 = BarCodeRule_textBox_Code1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Code1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Size1 = BarCodeRule_textBox_Size1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Size1_1) : 0;
                    Global_Variables.Struct_BarCodeRule.Color1 = BarCodeRule_textBox_Color1_1 != "" ? Convert.ToInt32(BarCodeRule_textBox_Color1_1) : 0;
                }

                //数据库文件没有就创建
                try
                {
                    // A missing error-log database is created with its one table. Either branch
                    // leaves the global SqliteCon_Error_Log open for later use.
                    if (!System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db"))
                    {
                        SqliteConnection.CreateFile(Global_Variables.CommonVariable.CE_FileAddress_Path + "XH_Error_Log.db");
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("XH_Error_Log.db", ""));
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();
                        SqliteCommand Cmd = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                        Cmd.CommandText = "Create Table FentaRix_Error_Log (ID NVARCHAR(50) NOT NULL Default NULL,Oper NVARCHAR(50),Title NVARCHAR(50),Android_Number NVARCHAR(50),ModuleNo NVARCHAR(50),MobileTime NVARCHAR(50),MobileModel NVARCHAR(50),ErrorNote NVARCHAR(50),ErrorMessage NVARCHAR(100),SQL_Command NVARCHAR(2000),StacK_Trace NVARCHAR(4000),IsSendEmail NVARCHAR(5),RetryPushCount NVARCHAR(5),Date nvarchar(100))";
                        Cmd.ExecuteNonQuery();
                        Cmd.Dispose();
                    }
                    else
                    {
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String("XH_Error_Log.db", ""));
                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();
                        SqliteCommand Cmd = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                        Cmd.CommandText = "Select Count(0) From FentaRix_Error_Log";
                        int RowCount = Convert.ToInt32(Cmd.ExecuteScalar());
                        // Trimming starts only above 6000 rows and cuts back to 5000. Example:
                        // 6200 rows gives Limit 1200, leaving 5000.
                        if (RowCount > 6000)
                        {
                            Cmd.CommandText = "Delete From FentaRix_Error_Log Where ID In (Select ID From FentaRix_Error_Log Limit " + (RowCount - 5000) + ")";//不要改5000，因为在"写错误日志"中有判断
                            Cmd.ExecuteNonQuery();
                        }
                        Cmd.Dispose();
                    }
                }
                catch { }

                //SD卡上创建Config，存放所有的配置文件
                try
                {
                    // Creates bk.xhxml as a SQLite file holding an Info table with Id, Value1 and
                    // Value2 columns. This runs after the trial read above, so a first run finds
                    // no record in it.
                    if (!System.IO.File.Exists(Global_Variables.CommonVariable.Sdcard_Path + "Config/bk.xhxml"))
                    {
                        SqliteConnection.CreateFile(Global_Variables.CommonVariable.Sdcard_Path + "Config/bk.xhxml");
                        SqliteConnection Con;
                        Con = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "Config/bk.xhxml" + ";Pooling=true;encoding = 'UTF-8'");
                        Con.Open();
                        SqliteCommand Cmd = new SqliteCommand("", Con);
                        Cmd.CommandText = @"Create Table Info (Id NVARCHAR(20),Value1 NVARCHAR(4000),Value2 NVARCHAR(100))";
                        Cmd.ExecuteNonQuery();
                        Con.Close();
                        Cmd.Dispose();
                        Con.Dispose();
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Shown on the UI thread. The flag passed differs from the one the decrypt threads
                // pass.
                RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "讀取加載綁定規則和網絡配置發生錯誤_按返回鍵繼續", false);
                });
            }
        }

        /// <summary>
        /// Mains the asyn task count.
        /// </summary>
        private void Main_AsynTask_Count()
        {
            // Interlocked.Increment keeps concurrent threads from losing a count, so exactly one
            // caller sees 4 and runs the block below on its own background thread.
            int Curr_Count = Interlocked.Increment(ref AsynTask_Count);

            if (Curr_Count == 4)
            {
                #region 设置物流内容

                try
                {
                    // Set_AccountMessage runs on the calling worker thread, before the UI work is
                    // posted.
                    XH_Bill.User_ChangeClass.Set_AccountMessage();
                }
                catch { }
                #endregion
                RunOnUiThread(() =>
                {
                    //输出
                    DataEncrypt_Dialog.Dismiss();
                    try
                    {
                        // IMain is told that decryption has closed right after the wait dialog is
                        // dismissed.
                        if (Global_Variables.IMain != null)
                        {
                            Global_Variables.IMain.DataEncryptClosed(this);
                        }
                    }
                    catch { }
                    // The dictionary is created only when null, so entries from an earlier run
                    // stay. Dictionary.Add throws on a duplicate Bill_Number, and each such row
                    // shows its own failure message while the loop continues.
                    if (Global_Variables.CommonVariable.BillNameDic == null)
                    {
                        Global_Variables.CommonVariable.BillNameDic = new Dictionary<string, string>();
                    }
                    foreach (DataRow Bill_Row in Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Bill_Message"].Rows)
                    {
                        try
                        {
                            Global_Variables.CommonVariable.BillNameDic.Add(Bill_Row["Bill_Number"].ToString(), Bill_Row["Bill_Name"].ToString());
                        }
                        catch
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "加載單據名稱失敗", "", "", true);
                        }
                    }
                    try
                    {
                        // Grid display is the default: it is on when the stored value is "1" or
                        // empty, and off for any other value.
                        if (Global_Variables.FunctionSet.Get_DefValue("IsDataGridView") == "1" || Global_Variables.FunctionSet.Get_DefValue("IsDataGridView") == "")
                        {
                            Global_Variables.Is_DataGridView = true;
                        }
                        else
                        {
                            Global_Variables.Is_DataGridView = false;
                        }
                    }
                    catch { }
                    try
                    {
                        // The auto-update flag is only ever set to true here, never back to false.
                        // The interval must be an integer when present, or the catch also skips
                        // the Auto_UpdateBill call.
                        if (Global_Variables.FunctionSet.Get_DefValue("IsAuto_UpdateBill").ToString() == "T")
                        {
                            Global_Variables.CommonVariable.IsAuto_UpdateBill = true;
                        }
                        if (Global_Variables.FunctionSet.Get_DefValue("IsAuto_UpdateBill_Time").ToString() != "")
                        {
                            Global_Variables.CommonVariable.IsAuto_UpdateBill_Time = Convert.ToInt32(Global_Variables.FunctionSet.Get_DefValue("IsAuto_UpdateBill_Time").ToString());
                        }
                        XH_Bill.Auto_Bill_Class.Auto_UpdateBill(this, true);
                    }
                    catch { }
                    try
                    {
                        // A second receiver listens for both the auto-bill action and the action
                        // ReGO_broadcastreceiver handles, so one broadcast can reach both.
                        IntentFilter AutoBill_Filter = new IntentFilter("FentaRix.AutoBill_Action");
                        AutoBill_Filter.AddAction("FentaRix.FentaRix_ActivityClass.getEwNewRData");
                        XH_Bill.AutoBill_broadcastreceiver AutoBill_Receiver = new XH_Bill.AutoBill_broadcastreceiver();
                        RegisterReceiver(AutoBill_Receiver, AutoBill_Filter);
                    }
                    catch { }
                    try
                    {
                        // Defaults are assigned first, one copy each and empty texts, and the
                        // first Print_Set row overrides them. Each numeric field sits in its own
                        // try, so a bad value keeps its default without stopping the rest.
                        DataTable Print_Table = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.DefaultCon, "Select * From Print_Set", true, "", 60, false, true);
                        Global_Variables.Struct_Print_Data.PrintType = "";
                        Global_Variables.Struct_Print_Data.Title1 = "";
                        Global_Variables.Struct_Print_Data.Title2 = "";
                        Global_Variables.Struct_Print_Data.TitleSize = 0;
                        Global_Variables.Struct_Print_Data.DataSize = 0;
                        Global_Variables.Struct_Print_Data.Ending1 = "";
                        Global_Variables.Struct_Print_Data.Ending2 = "";
                        Global_Variables.Struct_Print_Data.Ending3 = "";
                        Global_Variables.Struct_Print_Data.Bill_Print_Number = 1;
                        Global_Variables.Struct_Print_Data.Bill_Print_SN = "";
                        Global_Variables.Struct_Print_Data.IsPrint_BillName = false;
                        Global_Variables.Struct_Print_Data.Print_Number = 1;
                        Global_Variables.Struct_Print_Data.Printer_GoRowNum = "";
                        if (Print_Table.Rows.Count > 0)
                        {
                            try
                            {
                                Global_Variables.Struct_Print_Data.DataSize = Convert.ToInt32(Print_Table.Rows[0]["DataSize"]);
                            }
                            catch { }
                            try
                            {
                                Global_Variables.Struct_Print_Data.PrintType = Print_Table.Rows[0]["PrintType"].ToString();
                            }
                            catch { }
                            Global_Variables.Struct_Print_Data.Title1 = Print_Table.Rows[0]["Title1"].ToString();
                            Global_Variables.Struct_Print_Data.Title2 = Print_Table.Rows[0]["Title2"].ToString();
                            try
                            {
                                Global_Variables.Struct_Print_Data.TitleSize = Convert.ToInt32(Print_Table.Rows[0]["TitleSize"]);
                            }
                            catch { }
                            Global_Variables.Struct_Print_Data.Ending1 = Print_Table.Rows[0]["Ending1"].ToString();
                            Global_Variables.Struct_Print_Data.Ending2 = Print_Table.Rows[0]["Ending2"].ToString();
                            Global_Variables.Struct_Print_Data.Ending3 = Print_Table.Rows[0]["Ending3"].ToString();
                            try
                            {
                                Global_Variables.Struct_Print_Data.Bill_Print_Number = Convert.ToInt32(Print_Table.Rows[0]["Bill_Print_Number"]);
                            }
                            catch { }
                            Global_Variables.Struct_Print_Data.Bill_Print_SN = Print_Table.Rows[0]["Bill_Print_SN"].ToString();
                            try
                            {
                                Global_Variables.Struct_Print_Data.Print_Number = Convert.ToInt32(Print_Table.Rows[0]["Print_Number"]);
                            }
                            catch { }
                            if (Print_Table.Rows[0]["IsPrint_BillName"].ToString().Trim() == "T")
                            {
                                Global_Variables.Struct_Print_Data.IsPrint_BillName = true;
                            }
                            else
                            {
                                Global_Variables.Struct_Print_Data.IsPrint_BillName = false;
                            }
                            // Printer_Width has no default in the reset above, so it is only
                            // written when a row exists.
                            Global_Variables.Struct_Print_Data.Printer_Width = Print_Table.Rows[0]["Printer_Width"].ToString();
                            Global_Variables.Struct_Print_Data.Printer_GoRowNum = Print_Table.Rows[0]["Printer_GoRowNum"].ToString();
                            try
                            {
                                Global_Variables.Struct_Print_Data.SetTitle1_Position = Print_Table.Rows[0]["SetTitle1_Position"].ToString();
                            }
                            catch { }
                            try
                            {
                                Global_Variables.Struct_Print_Data.SetTitle2_Position = Print_Table.Rows[0]["SetTitle2_Position"].ToString();
                            }
                            catch { }
                            try
                            {
                                // Null title positions, possible when their try blocks above
                                // failed, are normalised to "" so later string use is not given
                                // null.
                                if (Global_Variables.Struct_Print_Data.SetTitle1_Position == null)
                                {
                                    Global_Variables.Struct_Print_Data.SetTitle1_Position = "";
                                }
                                if (Global_Variables.Struct_Print_Data.SetTitle2_Position == null)
                                {
                                    Global_Variables.Struct_Print_Data.SetTitle2_Position = "";
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                });
                #region 加密提示

                try
                {
                    // The edition check runs on the worker thread right after the UI block is
                    // posted. It reads NowData_Edition from the first Login_Message row, if any.
                    string Temp_Edition = "";
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Login_Message"].Rows.Count > 0)
                    {
                        Temp_Edition = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Login_Message"].Rows[0]["NowData_Edition"].ToString();
                    }

                    if (Temp_Edition == null)
                    {
                        Temp_Edition = "";
                    }
                    // Precedence groups this as (both editions non-empty AND …) OR
                    // ServerDiff_IsTrue. So a server-difference flag alone shows the dialog, and
                    // the comparison is case-insensitive: "v2" against "V2" shows nothing.
                    if (Temp_Edition != "" && Global_Variables.CommonVariable.Curr_DB_Edition != "" || Global_Variables.ServerDiff_IsTrue)
                    {
                        if (Temp_Edition.ToUpper() != Global_Variables.CommonVariable.Curr_DB_Edition.ToUpper() || Global_Variables.ServerDiff_IsTrue)
                        {
                            // PDA devices get the dialog that can only end the process. Other
                            // devices get the dialog that offers the settings screen.
                            if (Global_Variables.CommonVariable.System_IsPDA)
                            {
                                RunOnUiThread(() =>
                                {
                                    Create_PDA_Dialog();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    Create_DataEncrypt_Dialog();
                                });
                            }
                        }
                    }
                }
                catch { }
                #endregion
            }
        }

        /// <summary>
        /// Create the pda dialog.
        /// </summary>
        private void Create_PDA_Dialog()
        {
            // The dialog cannot be cancelled, so its single button, which kills the process, is
            // the only way out.
            User_Dialog Curr_Dialog = new User_Dialog(this, Resource.Style.MyDialog);

            Curr_Dialog.SetTitle("提醒消息");
            Curr_Dialog.SetMessage("PDA防Crash機制(請核對業務單號)：等待您按確定鍵關閉菜單，此作業當前的PDA號會自動上傳到服務器。上傳到服務器成功后，請重新開啟菜單！");

            Curr_Dialog.SetButton1("確定", (sender, e) =>
            {
                RunOnUiThread(() =>
                {
                    // KillProcess ends the whole app process, not just this activity.
                    Process.KillProcess(Process.MyPid());
                });
            });

            Curr_Dialog.SetCancelable(false);
            Curr_Dialog.Show();
        }

        /// <summary>
        /// Create_s the data encrypt dialog.
        /// </summary>
        private void Create_DataEncrypt_Dialog()
        {
            // The dialog cannot be cancelled. "退出" asks for a second confirmation before killing
            // the process, and "確定" leads to the settings-difference screen.
            User_Dialog Curr_Dialog = new User_Dialog(this, Resource.Style.MyDialog);

            Curr_Dialog.SetTitle("提醒消息");
            Curr_Dialog.SetMessage("若是加密提示，退出后重新登陸，檢查登陸中查看用戶信息加密字樣");

            Curr_Dialog.SetButton1("退出", (sender, e) =>
            {
                User_Dialog Exit_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                Exit_Dialog.SetTitle("提醒消息");
                Exit_Dialog.SetMessage("確定要退出嗎？");
                Exit_Dialog.SetButton1("確定", (exitSender, exitArgs) =>
                {
                    RunOnUiThread(() =>
                    {
                        Process.KillProcess(Process.MyPid());
                    });
                });
                Exit_Dialog.SetCancelable(false);
                Exit_Dialog.Show();
            });

            Curr_Dialog.SetButton2("確定", (sender, e) =>
            {
                try
                {
                    if (Global_Variables.IMain != null)
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutBoolean("IsFalse", true);
                        // IMain gets the first chance to handle navigation with IsFalse set to
                        // true. Only when it returns false is Diff_Activity started, with the same
                        // bundle used both as extras and as start options. With IMain null, this
                        // button does nothing.
                        if (!Global_Variables.IMain.GoTo_SetDiff(this, bundle))
                        {
                            //跳轉設置
                            Intent Set_Main = new Intent(this, typeof(XH_Bill.Diff_Activity));
                            Set_Main.PutExtras(bundle);
                            this.StartActivity(Set_Main, bundle);
                        }
                    }
                }
                catch
                {
                }
            });
            Curr_Dialog.SetCancelable(false);
            Curr_Dialog.Show();
        }

        #region 2016-02-27 生命周期

        /// <summary>
        /// On resume.
        /// </summary>
        protected override void OnResume()
        {
            // If the application has not finished initializing and restart-on-crash is enabled for
            // an activity other than LoginActivity_Old, the app restarts at login. Otherwise a
            // handler is subscribed to the Initialized event and kept in a field so OnPause can
            // remove it.
            base.OnResume();
            Android.Util.Log.Debug(TAG, "OnResume");

            //如果初始化未執行
            if (!ExceptionHandlerApplication.Current.IsInitialized)
            {
                //我們設置 IsInitialized 為 fsle, 假如應用程式被重開, 哪我們可以重新執行初始化程序
                Android.Util.Log.Debug(TAG, "OnResume - Not Initialized");

                //如果拋出一個異常, 並且主Activity不是 LoginActivity_Old 在開始重啟則釋放程序到LoginActivity_Old.
                if (ExceptionHandlerApplication.Current.RestartMainActivityOnCrash && GetType() != typeof(LoginActivity_Old))
                {
                    Android.Util.Log.Debug(TAG, "OnResume - Restarting");
                    RestartApp();
                }
                else
                {
                    //監聽ExceptionHandlerApplication Initialized 事件, 當初始化finish時收到事件
                    initializedEventHandler = new EventHandler<EventArgs>(OnInitialized);
                    ExceptionHandlerApplication.Current.Initialized += initializedEventHandler;
                }
            }
            else
            {
                Android.Util.Log.Debug(TAG, "OnResume - Activity already Initialized");
            }
        }
        #endregion

        #region 2016-03-11测试

        /// <summary>
        /// On activity result event.（重绘界面）
        /// </summary>
        /// <param name="requestCode">Request code.</param>
        /// <param name="resultCode">Result code.</param>
        /// <param name="data">Data.</param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // A child screen may toggle PDA mode, so on return the title suffix is swapped to
            // match the current flag. Example: "主菜单、(PDA狀態.按導航鍵切換)" becomes "主菜单、(非PDA狀態.按導航鍵切換)"
            // when System_IsPDA is now false.
            try
            {
                if (!FentaRix.Global_Variables.CommonVariable.System_IsPDA)
                {
                    Title = Title.Replace("(PDA狀態.按導航鍵切換)", "(非PDA狀態.按導航鍵切換)");
                    Title_Text_New.Text = Title;
                }
                else
                {
                    Title = Title.Replace("(非PDA狀態.按導航鍵切換)", "(PDA狀態.按導航鍵切換)");
                    Title_Text_New.Text = Title;
                }
            }
            catch { }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// On pause.
        /// </summary>
        protected override void OnPause()
        {
            // Removes only the most recently stored handler. Each OnResume that subscribes
            // replaces the field first.
            base.OnPause();
            //取消订阅事件
            if (initializedEventHandler != null)
            {
                ExceptionHandlerApplication.Current.Initialized -= initializedEventHandler;
            }
        }
        #endregion

        #region 2016-03-11 方法重启APP

        /// <summary>
        /// Restart app.
        /// </summary>
        protected void RestartApp()
        {
            // Login is started before this activity finishes, so the task is never left without a
            // screen.
            Android.Util.Log.Debug(TAG, "Restarting in MainActivity");
            StartActivity(typeof(LoginActivity_Old));
            Finish();
        }
        #endregion

        /// <summary>
        /// Finisheds the initializing.
        /// </summary>
        protected void FinishedInitializing()
        {
        }

        /// <summary>
        /// 初始化完成时回到主线程。
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            // The Initialized event may fire off the UI thread, so the callback is marshalled onto
            // it.
            RunOnUiThread(() =>
            {
                FinishedInitializing();
            });
        }

        #region 锁定WIFI
        /// <summary>
        /// Created on first acquire and not reference-counted, so one Release frees it however many
        /// times Acquire ran.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;

        /// <summary>
        /// Acquires the wifi lock.
        /// </summary>
        /// <returns>The wifi lock.</returns>
        private void Acquire_WifiLock()
        {
            try
            {
                if (mWifiLock == null)
                {
                    // The lock is created only once. Later calls just acquire the existing lock
                    // again.
                    WifiManager manager = (WifiManager)GetSystemService(WifiService);
                    mWifiLock = manager.CreateWifiLock("XH_WL_Info");
                    mWifiLock.SetReferenceCounted(false);
                }

                mWifiLock.Acquire();
            }
            catch { }
        }

        /// <summary>
        /// 用于避免手机休眠	
        /// </summary>
        public PowerManager.WakeLock mWakeLock;

        /// <summary>
        /// Acquires the wake lock.
        /// </summary>
        /// <returns>The wake lock.</returns>
        private void Acquire_WakeLock()
        {
            try
            {
                if (mWakeLock == null)
                {
                    PowerManager mgr = (PowerManager)GetSystemService(Context.PowerService);
                    // A partial wake lock keeps the CPU running while the screen may turn off.
                    // Being non-reference-counted, repeated acquires need a single release.
                    mWakeLock = mgr.NewWakeLock(WakeLockFlags.Partial, "XH_WL_Info");
                    mWakeLock.SetReferenceCounted(false);
                }
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();
                }
            }
            catch { }
        }

        /// <summary>
        /// Releases the lock.
        /// </summary>
        private void Release_Lock()
        {
            // Releasing and then nulling each lock makes the next acquire create a fresh one. One
            // try covers both, so an exception releasing the wake lock leaves the Wi-Fi lock held.
            try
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
            catch { }
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        protected override void OnDestroy()
        {
            // Locks are released before base.OnDestroy. Both calls share one try that swallows any
            // exception.
            try
            {
                Release_Lock();
                base.OnDestroy();
            }
            catch { }
        }

        #endregion
        #region 广播回调
        /// <summary>
        /// Reacts to the broadcast action registered in OnCreate by trying to bring a configured
        /// Bluetooth printer link back up.
        /// </summary>
        public class ReGO_broadcastreceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    // Returns early on a device with no Bluetooth adapter.
                    if (BluetoothAdapter.DefaultAdapter == null)
                    {
                        return;
                    }
                    // Reconnects only when a printer object exists, a last printer name is
                    // recorded, and the chat service has a current device but is not connected. In
                    // every other case the broadcast is ignored, and any exception is swallowed.
                    if (FentaRix.Global_Variables.CommonVariable.Bluetooth_Print != null && FentaRix.Global_Variables.CommonVariable.Last_Printer_Name != "")
                    {
                        if (FentaRix.Global_Variables.CommonVariable.BlueTooth_chatService != null)
                        {
                            if (FentaRix.Global_Variables.CommonVariable.BlueTooth_chatService.CurrDevice != null)
                            {
                                if (!FentaRix.Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState)
                                {
                                    FentaRix.Global_Variables.CommonVariable.BlueTooth_chatService.Connect(FentaRix.Global_Variables.CommonVariable.BlueTooth_chatService.CurrDevice);
                                    return;
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }
        #endregion
    }
}
