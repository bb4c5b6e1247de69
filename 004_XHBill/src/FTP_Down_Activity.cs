/*
 * Asks a SQL Server database to prepare an offline data package for this device, waits for it, and
 * installs the resulting SQLite file. OnCreate fills the form from the phone's Wi-Fi address and
 * the saved login settings, then locks every field except the FTP code. The download button leads
 * to Start_Down, which holds wake and Wi-Fi locks and runs Down_Record on a background task.
 * Down_Record prepares the message tables, files a request row (plus one row per table to build,
 * for type 001), and polls that row once a second until it reports completion or an error. The
 * isInterrupt flag, cleared by the dialog's cancel button and checked by the worker between steps,
 * is the only link the UI has to a running download.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net.Wifi;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
namespace XH_Bill
{
    /// <summary>
    /// FTP下载
    /// </summary>
    [Android.App.Activity(Label = "下载离线数据包")]
    public class FTP_Down_Activity : Android.App.Activity
    {
        /// <summary>
        /// Folder the finished package is read from: Sdcard_Path/PackageName/DOWN, set in OnCreate.
        /// Down_Record checks Temporary_Table.zip or Temporary_Table.sqlite here and deletes both
        /// once the database has been copied.
        /// </summary>
        private string sDownFilePath = "";
        /// <summary>
        /// True while a download may go on. Start_Down sets it to true before each run and the
        /// progress dialog's cancel button sets it to false; the worker stops at its next check of
        /// the flag.
        /// </summary>
        private bool isInterrupt = true;
        private List<string> SettingList = new List<string>();
        /// <summary>
        /// Created on first use by Acquire_WifiLock and set back to null by Release_Lock, so each
        /// download after a release gets a new lock object.
        /// </summary>
        public WifiManager.WifiLock mWifiLock;
        /// <summary>
        /// Created on first use by Acquire_WakeLock and set back to null by Release_Lock, the same
        /// way as the Wi-Fi lock.
        /// </summary>
        public PowerManager.WakeLock mWakeLock;
        /// <summary>
        /// These three start from the global connection settings. Down_Record resets them on every
        /// run before User_ChangeClass.FTP_Conn_DB_IsMaster may change them by ref, so one run's
        /// changes never carry into the next. They end up in the Memo1 value of the request row.
        /// </summary>
        private string BCPUser_BCPCode = Struct_SqlMessage.Sql_DataBase;
        private string BCPUser_AccountDB_Name = CommonVariable.AccountDB_Name;
        private string BCPUser_AccountDB_TableName = CommonVariable.AccountDB_TableName;
        private Button mLoadApk_Btn;
        private EditText mLoadApk_EditIp;
        private EditText mLoadApk_EditText1_Port;
        private EditText mLoadApk_EditText2_User;
        private EditText mLoadApk_EditText3_Password;
        private CheckBox mFTP_Frm_IsZip;
        /// <summary>
        /// FTP code field. Its text is saved under the ftpcode key and sent as the wxpath column of
        /// the request row.
        /// </summary>
        private EditText mLoadApk_EditText02;
        /// <summary>
        /// One dialog per run, created in Start_Down. The background worker updates its title and
        /// progress, and FunctionSet.UpZipFile also receives it during unpacking.
        /// </summary>
        private ProgressDialog mPDialog_Down;

        public void Set_Log()
        {
        }

        /// <summary>
        /// wifi Ip 地址转换
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string FrmMain_Leave(int num)
        {
            // WifiInfo.IpAddress holds the address with the first octet in the lowest byte, so
            // each byte is cut out from low to high. For example 0x0100A8C0 gives 192.168.0.1.
            return ((byte)num) + "." + ((byte)(num >> 8)) + "." + ((byte)(num >> 16)) + "." + ((byte)(num >> 24));
        }

        /// <summary>
        /// Creates the lock the first time and acquires it on every call. Acquiring a lock the app
        /// already holds changes nothing here, because it is not reference counted.
        /// </summary>
        private void Acquire_WifiLock()
        {
            if (mWifiLock == null)
            {
                WifiManager mWifiManager = (WifiManager)GetSystemService(Context.WifiService);
                mWifiLock = mWifiManager.CreateWifiLock("FTP_Down_Activity");
                // Without reference counting, one Release frees the lock however many times
                // Acquire ran, so repeated downloads do not pile up holds.
                mWifiLock.SetReferenceCounted(false);
            }
            mWifiLock.Acquire();
        }

        /// <summary>
        /// A partial wake lock keeps the CPU running while the screen may turn off, so the
        /// one-second polling loop keeps going when the phone goes idle.
        /// </summary>
        private void Acquire_WakeLock()
        {
            if (mWakeLock == null)
            {
                PowerManager mPowerManager = (PowerManager)GetSystemService(Context.PowerService);
                mWakeLock = mPowerManager.NewWakeLock(WakeLockFlags.Partial, "FTP_Down_Activity");
                mWakeLock.SetReferenceCounted(false);
            }
            if (mWakeLock != null)
            {
                mWakeLock.Acquire();
            }
        }

        /// <summary>
        /// Each lock is nulled after release so the next Acquire builds a fresh one, and a second
        /// call does nothing.
        /// </summary>
        private void Release_Lock()
        {
            // Called from both the success path and the error path of Down_Record, on the
            // background thread, once the dialog work has been posted to the UI thread.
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
        /// Sets up the form. FunctionSet.MakeLanguage runs before base.OnCreate and before the
        /// layout is inflated. RequestWindowFeature must also come before SetContentView, because
        /// Android refuses window features once content has been set.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            FunctionSet.MakeLanguage(this);
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.FTP_Down);

            RequestedOrientation = ScreenOrientation.Portrait;

            // The outer catch swallows every setup failure. The download button's handler is
            // attached last, so an exception anywhere earlier leaves that button without a click
            // handler.
            try
            {
                this.FindViewById<Button>(Resource.Id.FTP_Down_BtnLeft).Click += new EventHandler(FTP_Down_BtnLeft_Click);
                // For example, with an SD card path of /sdcard this gives /sdcard/<package
                // name>/DOWN.
                sDownFilePath = CommonVariable.Sdcard_Path + "/" + PackageName + "/" + "DOWN";
                mLoadApk_Btn = this.FindViewById<Button>(Resource.Id.FTP_Down_Btn);
                mLoadApk_EditIp = this.FindViewById<EditText>(Resource.Id.FTP_Down_Edit_IP);
                mLoadApk_EditText1_Port = this.FindViewById<EditText>(Resource.Id.FTP_Down_Edit_Port);
                mLoadApk_EditText2_User = this.FindViewById<EditText>(Resource.Id.FTP_Down_Edit_User);
                mLoadApk_EditText3_Password = this.FindViewById<EditText>(Resource.Id.FTP_Down_Edit_Pw);
                mFTP_Frm_IsZip = this.FindViewById<CheckBox>(Resource.Id.FTP_Frm_IsZip);
                // Gives the zip checkbox the app's shared checkbox drawable in place of the
                // platform default.
                mFTP_Frm_IsZip.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                try
                {
                    mLoadApk_EditText02 = this.FindViewById<EditText>(Resource.Id.FTP_Down_Edit_FTP_Code);
                }
                catch { }

                // The IP field cannot be typed into. It is always filled from the phone's current
                // Wi-Fi address.
                mLoadApk_EditIp.InputType = InputTypes.Null; mLoadApk_EditIp.SetCursorVisible(false);
                // A numeric keyboard is set for the port, although the field is disabled further
                // down.
                mLoadApk_EditText1_Port.InputType = InputTypes.ClassNumber;

                // Port, user and password come from saved login settings. Defaults fill in blanks
                // and then the fields are locked, so only the FTP code field stays editable.
                mLoadApk_EditText1_Port.Text = FunctionSet.ReadLoginSetValue(this, "T006", "");
                mLoadApk_EditText3_Password.Text = FunctionSet.ReadLoginSetValue(this, "T008", "");
                mLoadApk_EditText2_User.Text = FunctionSet.ReadLoginSetValue(this, "T007", "");

                // Only the FTP code is shown as saved, with no default. An empty saved value
                // leaves the field blank.
                mLoadApk_EditText02.Text = FunctionSet.ReadLoginSetValue(this, "ftpcode", "");
                // The zip choice is not restored from settings, so every visit starts in plain
                // mode unless the user ticks it.
                mFTP_Frm_IsZip.Checked = false;
                if (mLoadApk_EditText2_User.Text == "")
                {
                    mLoadApk_EditText2_User.Text = "android";
                }
                if (mLoadApk_EditText3_Password.Text == "")
                {
                    mLoadApk_EditText3_Password.Text = "android";
                }
                // Port 21 is the standard FTP control port, used when nothing has been saved.
                if (mLoadApk_EditText1_Port.Text == "")
                {
                    mLoadApk_EditText1_Port.Text = "21";
                }
                // Wi-Fi is switched on if it is off, and the address is read straight away. When
                // the phone has no address yet, IpAddress is 0 and FrmMain_Leave turns it into
                // 0.0.0.0.
                try
                {
                    WifiManager mWifiManager = (WifiManager)GetSystemService(Context.WifiService);
                    if (!mWifiManager.IsWifiEnabled)
                    {
                        mWifiManager.SetWifiEnabled(true);
                    }
                    int ipAddress = mWifiManager.ConnectionInfo.IpAddress;
                    string ip = FrmMain_Leave(ipAddress);
                    mLoadApk_EditIp.Text = ip;
                }
                catch { }

                // The saved values and defaults shown above cannot be edited on this screen.
                mLoadApk_EditText2_User.Enabled = false;
                mLoadApk_EditText1_Port.Enabled = false;
                mLoadApk_EditText3_Password.Enabled = false;
                mLoadApk_EditIp.Enabled = false;
                mLoadApk_Btn.Click += new EventHandler(mLoadApk_Btn_Click);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The on-screen back button closes the screen right away, without the save prompt that the
        /// hardware Back key shows in OnKeyDown.
        /// </summary>
        private void FTP_Down_BtnLeft_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Checks the network and the form, refreshes the address, sends a broadcast, and then lets
        /// the user pick a download type. The work itself starts only from the dialog buttons.
        /// </summary>
        private void mLoadApk_Btn_Click(object sender, EventArgs e)
        {
            try
            {
                // Without Wi-Fi the download cannot start, since the request points at this
                // phone's Wi-Fi address.
                if (!FunctionSet.IsWifi(this))
                {
                    FunctionSet.MessgeError(this, null, GetString(Resource.String.Activity_Frm_SeetingNetWork_CE), "", "", true);
                    return;
                }
                // Both values are tested as they stand at the moment of the click, before the
                // address is read again below.
                if (mLoadApk_EditIp.Text.Trim() == "" || mLoadApk_EditText1_Port.Text.Trim() == "")
                {
                    FunctionSet.MessgeError(this, null, GetString(Resource.String.CE_Activity_FTP_Down_Error_CE), "", "", true);
                    return;
                }

                // The address is read again on each click, since the phone may have joined another
                // network after the screen opened.
                try
                {
                    WifiManager mWifiManager = (WifiManager)GetSystemService(Context.WifiService);
                    if (!mWifiManager.IsWifiEnabled)
                    {
                        mWifiManager.SetWifiEnabled(true);
                    }
                    int ipAddress = mWifiManager.ConnectionInfo.IpAddress;
                    string ip = FrmMain_Leave(ipAddress);
                    mLoadApk_EditIp.Text = ip;
                }
                catch { }

                // The broadcast carries the flag extra 000 here. Start_Down sends a second
                // broadcast with 001 before the work starts.
                Intent mintent = new Intent(BF09.broadcast);
                mintent.PutExtra("flag", "000");
                SendBroadcast(mintent);

                // OK closes the choice with nothing else done. Btn_Login starts type 001, which
                // also files table definitions. The third button starts type 002, which files the
                // request row only.
                User_Dialog mmdialog = new User_Dialog(this, Resource.Style.MyDialog);
                mmdialog.SetTitle(GetString(Resource.String.AlertDialog_TIP));
                mmdialog.SetMessage(GetString(Resource.String.FTP_Down_Up_1));
                mmdialog.SetButton1(GetString(Resource.String.Btn_OK), new EventHandler(delegate(object se, EventArgs ev)
                {
                }));
                mmdialog.SetButton2(GetString(Resource.String.Btn_Login), new EventHandler(delegate(object se, EventArgs ev)
                {
                    Start_Down("001");
                }));
                mmdialog.SetButton3("下载数据", new EventHandler(delegate(object se, EventArgs ev)
                {
                    Start_Down("002");
                }));
                mmdialog.Show();
            }
            catch { }
        }

        /// <summary>
        /// Prepares the UI side of a download and hands the work to a background task. Any
        /// exception here is swallowed, so a failure before StartNew leaves no dialog and no work
        /// running.
        /// </summary>
        private void Start_Down(string DownType)
        {
            try
            {
                // Both one-second pauses around the broadcast run on the thread that handled the
                // dialog click, before the progress dialog appears.
                Java.Lang.Thread.Sleep(1000);
                Intent mintent1 = new Intent(BF09.broadcast);
                mintent1.PutExtra("flag", "001");
                SendBroadcast(mintent1);
                Java.Lang.Thread.Sleep(1000);

                // Clears any cancel left over from an earlier run, so the new worker does not stop
                // at its first check.
                isInterrupt = true;
                mPDialog_Down = new ProgressDialog(this);
                mPDialog_Down.SetTitle("应用更新最新版");
                mPDialog_Down.SetProgressStyle(ProgressDialogStyle.Horizontal);
                // The dialog cannot be cancelled, so this button is the only way to stop a run.
                // Pressing it closes the dialog, but the worker goes on until it next reads
                // isInterrupt.
                mPDialog_Down.SetButton(GetString(Resource.String.Btn_Cancel), new EventHandler<DialogClickEventArgs>(mLoadApk_DownDialog_Cancel));
                mPDialog_Down.SetCancelable(false);
                mPDialog_Down.Show();
                // The partial wake lock and the Wi-Fi lock keep the CPU and radio up while the
                // worker polls. Release_Lock is called on both success and failure paths.
                Acquire_WakeLock();
                Acquire_WifiLock();
                // Down_Record catches its own exceptions and reports them through RunOnUiThread,
                // so the task ends without faulting.
                Task.Factory.StartNew(new System.Action(delegate() { Down_Record(this, DownType); }));
            }
            catch { }
        }

        private void mLoadApk_DownDialog_Cancel(object sender, DialogClickEventArgs e)
        {
            // Cancel only clears the flag. The background loop notices it at its next check, which
            // can be up to a second later or after a long SQL call ends.
            isInterrupt = false;
        }

        /// <summary>
        /// OK from the Back prompt closes the screen without saving anything.
        /// </summary>
        private void mLoadApk_AlertDialogFunction(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Modify writes back the current field values and then closes the screen. The port, user
        /// and password fields are disabled, so what is saved is what OnCreate loaded, with any
        /// defaults it filled in. For example, a blank saved port comes back as 21.
        /// </summary>
        private void mLoadApk_AlertDialog1_Change(object sender, EventArgs e)
        {
            FunctionSet.SaveLoginSetValue(this, "T008", mLoadApk_EditText3_Password.Text, false, "");
            FunctionSet.SaveLoginSetValue(this, "T007", mLoadApk_EditText2_User.Text, false, "");
            FunctionSet.SaveLoginSetValue(this, "T006", mLoadApk_EditText1_Port.Text, false, "");
            // Only the ftpcode save passes true. The other three pass false.
            FunctionSet.SaveLoginSetValue(this, "ftpcode", mLoadApk_EditText02.Text, true, "");
            Finish();
        }

        /// <summary>
        /// Runs on a background task. It makes sure the message tables have the needed columns,
        /// files a request row for this device, optionally files the table definitions, polls the
        /// row until the state code is 006 or 007, checks the file and installs it. Every exit,
        /// whether by success, error or cancel, closes the dialog and releases the locks.
        /// </summary>
        protected void Down_Record(Context mytxt, string DownType)
        {
            // Both start as null so the catch block can tell whether a connection was ever made.
            SqlConnection mConnection = null;
            SqlDataAdapter msda = null;
            try
            {
                if (!isInterrupt)
                {
                    // The exception message "1" marks a user cancel or a silent stop. The catch
                    // below closes the dialog without showing an error for it.
                    throw new Exception("1");
                }
                // The error is shown here and the exception message is 1, so the catch block does
                // not show a second message for the same failure.
                if (!FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
                {
                    FunctionSet.MessgeError(this, null, GetString(Resource.String.XhActivity_Public_AlertDialog_Error), "", "", true);
                    throw new Exception("1");
                }
                // Defaults to the master-center connection. FTP_Conn_DB_IsMaster may set it to
                // false and replace the three names used in Memo1.
                bool IsMasterCenter = true;
                BCPUser_BCPCode = Struct_SqlMessage.Sql_DataBase;
                BCPUser_AccountDB_Name = CommonVariable.AccountDB_Name;
                BCPUser_AccountDB_TableName = CommonVariable.AccountDB_TableName;
                User_ChangeClass.FTP_Conn_DB_IsMaster(ref IsMasterCenter, ref BCPUser_BCPCode, ref BCPUser_AccountDB_Name, ref BCPUser_AccountDB_TableName);

                // A master center connects to the Accessfilemanage database; otherwise the current
                // Sql_DataBase is used. Both connections come from
                // FunctionSet.ReturnConnect_String.
                if (IsMasterCenter)
                {
                    mConnection = new SqlConnection(FunctionSet.ReturnConnect_String("Accessfilemanage", "", "", "", "", false));
                }
                else
                {
                    mConnection = new SqlConnection(FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
                }
                //消息表是否存在
                mConnection.Open();
                // This returns 1 when the message table exists and 0 when it does not.
                msda = new SqlDataAdapter("IF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE TYPE='U' AND NAME='" + CommonVariable.AccountFTP_MessageTable_Name + "') SELECT 0 ELSE SELECT 1", mConnection);
                // The adapter's SelectCommand runs directly on the connection opened above.
                // Nothing here relies on the adapter opening a connection itself.
                int iCount = Convert.ToInt32(msda.SelectCommand.ExecuteScalar());
                // A newly created table starts with the columns in this CREATE. The checks that
                // follow add DownID, Memo1, OUrl, UpdateNo, Url and wxpath when they are missing.
                if (iCount == 0)
                {
                    //消息表不存在
                    msda.SelectCommand.CommandText = "CREATE TABLE " + CommonVariable.AccountFTP_MessageTable_Name + "([ID] [int] IDENTITY(1,1) PRIMARY KEY ,[ProgressBarCurrentStep] [bigint] NOT NULL DEFAULT ((0)),[ProgressBarMinimum] [bigint] NOT NULL DEFAULT ((0)),[ProgressBarMaximum] [bigint] NOT NULL DEFAULT ((100)),[ProgressBarStep] [int] NOT NULL DEFAULT ((1)),[RichTextBoxMsg] [text] ,[BtnDownEnabled] [bit] NOT NULL DEFAULT ((1)),[BtnDownText] [nvarchar](100) NOT NULL DEFAULT ('开始'),[BtnCancelEnabled] [bit] NOT NULL DEFAULT ((1)),[BtnCancelText] [nvarchar](100) NOT NULL DEFAULT ('退出'),[Andriod_BH] [char](8) NOT NULL,[Zip_File_Length] [bigint] NULL,[DownID] [nvarchar](50) NOT NULL DEFAULT(CONVERT(NVARCHAR(50), GETDATE(), 108)))";
                    msda.SelectCommand.ExecuteNonQuery();
                }
                else if (iCount != 1)
                {
                    msda.SelectCommand.CommandText = "DROP TABLE " + CommonVariable.AccountFTP_MessageTable_Name;
                    msda.SelectCommand.ExecuteNonQuery();
                    msda.SelectCommand.CommandText = "CREATE TABLE " + CommonVariable.AccountFTP_MessageTable_Name + "([ID] [int] IDENTITY(1,1) PRIMARY KEY ,[ProgressBarCurrentStep] [bigint] NOT NULL DEFAULT ((0)),[ProgressBarMinimum] [bigint] NOT NULL DEFAULT ((0)),[ProgressBarMaximum] [bigint] NOT NULL DEFAULT ((100)),[ProgressBarStep] [int] NOT NULL DEFAULT ((1)),[RichTextBoxMsg] [text] ,[BtnDownEnabled] [bit] NOT NULL DEFAULT ((1)),[BtnDownText] [nvarchar](100) NOT NULL DEFAULT ('开始'),[BtnCancelEnabled] [bit] NOT NULL DEFAULT ((1)),[BtnCancelText] [nvarchar](100) NOT NULL DEFAULT ('退出'),[Andriod_BH] [char](8) NOT NULL,[Zip_File_Length] [bigint] NULL,[DownID] [nvarchar](50) NOT NULL DEFAULT(CONVERT(NVARCHAR(50), GETDATE(), 108)))";
                    msda.SelectCommand.ExecuteNonQuery();
                }

                // From here each check adds a column only when it is missing, so the same steps
                // work on tables made by either CREATE above or by older layouts.
                iCount = 0;
                //消息表是否有DownID字段
                msda = new SqlDataAdapter("IF COL_LENGTH('" + CommonVariable.AccountFTP_MessageTable_Name + "', 'DownID') IS NULL SELECT 0 ELSE SELECT 1", mConnection);
                // COL_LENGTH returns NULL when either the column or the whole table is missing, so
                // the query gives 0 in both cases.
                iCount = Convert.ToInt32(msda.SelectCommand.ExecuteScalar());
                if (iCount == 0)
                {
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD DownID NVARCHAR(50) DEFAULT(CONVERT(NVARCHAR(50), GETDATE(), 108))";
                    msda.SelectCommand.ExecuteNonQuery();
                }

                iCount = 0;
                //消息详细表是否有序列字段
                msda = new SqlDataAdapter("IF COL_LENGTH('" + CommonVariable.AccountFTP_MessageTable_Detail_Name + "', 'ID') IS NULL SELECT 0 ELSE SELECT 1", mConnection);
                // Checking the ID column of the detail table also tests whether the table exists:
                // a missing table gives NULL and so 0, which leads to the CREATE below.
                iCount = Convert.ToInt32(msda.SelectCommand.ExecuteScalar());
                if (iCount == 0)
                {
                    //消息详细表不存在
                    msda.SelectCommand.CommandText = "CREATE TABLE " + CommonVariable.AccountFTP_MessageTable_Detail_Name + " ([ID] [int] IDENTITY(1,1) PRIMARY KEY,[ErrorNumber] [int],[ErrorFunctionName] [nvarchar](100),[ErrorFrm] [nvarchar](200),[ErrorMessge] [nvarchar](1000),[DateTime] [nvarchar](50) NOT NULL DEFAULT (CONVERT(NVARCHAR(50), GETDATE(), 102) + SPACE(1) + CONVERT(NVARCHAR(50), GETDATE(), 108)),[ErrorPar1] [nvarchar](200),[ErrorPar2] [nvarchar](200),[PersonCode] [nchar](10),[Andriod_BH] [nvarchar](50))";
                    msda.SelectCommand.ExecuteNonQuery();
                }

                iCount = 0;
                //消息表是否有 Memo1 字段
                msda = new SqlDataAdapter("IF COL_LENGTH('" + CommonVariable.AccountFTP_MessageTable_Name + "', 'Memo1') IS NULL SELECT 0 ELSE SELECT 1", mConnection);
                // Memo1 stands for the group of four. When it exists, OUrl, UpdateNo and Url are
                // assumed to exist as well and are not checked one by one.
                iCount = Convert.ToInt32(msda.SelectCommand.ExecuteScalar());
                if (iCount == 0)
                {
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD Memo1 [ntext] NULL";
                    msda.SelectCommand.ExecuteNonQuery();
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD OUrl [nvarchar](50) NULL";
                    msda.SelectCommand.ExecuteNonQuery();
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD UpdateNo [nvarchar](50) NULL";
                    msda.SelectCommand.ExecuteNonQuery();
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD Url [nvarchar](50) NULL";
                    msda.SelectCommand.ExecuteNonQuery();
                }

                iCount = 0;
                //消息表是否有 wxpath 字段
                msda.SelectCommand.CommandText = " IF NOT EXISTS (SELECT * FROM   SYSCOLUMNS WHERE  ID = OBJECT_ID('" + CommonVariable.AccountFTP_MessageTable_Name + "') AND NAME = 'wxpath') SELECT 0 ELSE SELECT 1";
                iCount = Convert.ToInt32(msda.SelectCommand.ExecuteScalar());
                if (iCount == 0)
                {
                    msda.SelectCommand.CommandText = "ALTER TABLE " + CommonVariable.AccountFTP_MessageTable_Name + " ADD wxpath [nvarchar](50) NULL";
                    msda.SelectCommand.ExecuteNonQuery();
                }

                if (!isInterrupt)
                {
                    throw new Exception("1");
                }
                // Earlier detail and message rows for this device are removed first. The polling
                // query selects by Andriod_BH and reads only Rows[0], so a leftover row would be
                // read in place of the new one.
                msda.SelectCommand.CommandText = "DELETE " + CommonVariable.AccountFTP_MessageTable_Detail_Name + " WHERE Andriod_BH ='" + CommonVariable.Android_Number + "'";
                // The detail rows go first, then the message row, both matched on this device's
                // Android_Number.
                msda.SelectCommand.ExecuteNonQuery();
                msda.SelectCommand.CommandText = "DELETE " + CommonVariable.AccountFTP_MessageTable_Name + " WHERE Andriod_BH ='" + CommonVariable.Android_Number + "'";
                msda.SelectCommand.ExecuteNonQuery();

                if (!isInterrupt)
                {
                    throw new Exception("1");
                }
                // 000 requests the plain SQLite file and 001 the zip. The value is sent as
                // UpdateNo, and the loop below later reads UpdateNo back from the server.
                string Zip_FileName = "000";
                if (mFTP_Frm_IsZip.Checked)
                {
                    Zip_FileName = "001";
                }

                string OPathway = "";
                if (mLoadApk_EditText1_Port.Text.Trim() != "")
                {
                    OPathway = "ftp://" + mLoadApk_EditIp.Text.Trim() + ":" + mLoadApk_EditText1_Port.Text.Trim() + "/" + PackageName + "/database/";
                }
                else
                {
                    OPathway = "ftp://" + mLoadApk_EditIp.Text.Trim() + "/" + PackageName + "/database/";
                }

                if (!isInterrupt)
                {
                    throw new Exception("1");
                }
                // BtnCancelText doubles as the state code. It starts at 000 and the server moves
                // it through 001 to 007, which the loop below reads.
                msda.SelectCommand.CommandText = "INSERT " + CommonVariable.AccountFTP_MessageTable_Name + "(Memo1,Andriod_BH,UpdateNo,AccountDB_SelectSql,Url,OtherTable_Array,OtherTable_Conn_Str,OtherTable_SelectSql,BtnCancelText) VALUES(@Memo1,'" + CommonVariable.Android_Number + "',@UpdateNo,@AccountDB_SelectSql,@Url,@OtherTable_Array,@OtherTable_Conn_Str,@OtherTable_SelectSql,@BtnCancelText)";
                // Memo1 packs the FTP target as
                // "ip,port,user,password,device#database,accountDb,accountTable". The server side
                // splits it on these separators, so none of the parts may hold a comma or '#'.
                msda.SelectCommand.Parameters.Add("@Memo1", SqlDbType.NVarChar).Value = mLoadApk_EditIp.Text.Trim() + "," + mLoadApk_EditText1_Port.Text.Trim() + "," + mLoadApk_EditText2_User.Text.Trim() + "," + mLoadApk_EditText3_Password.Text.Trim() + "," + CommonVariable.Android_Number + "#" + BCPUser_BCPCode + "," + BCPUser_AccountDB_Name + "," + BCPUser_AccountDB_TableName;
                // The six parameters that follow bind the remaining named columns of the INSERT.
                // Android_Number is written into the statement text.
                msda.SelectCommand.Parameters.Add("@UpdateNo", SqlDbType.NVarChar).Value = Zip_FileName;
                msda.SelectCommand.Parameters.Add("@AccountDB_SelectSql", SqlDbType.NVarChar).Value = CommonVariable.AccountDB_SelectSql;
                msda.SelectCommand.Parameters.Add("@Url", SqlDbType.NVarChar).Value = OPathway;
                // These three values come from User_ChangeClass, and the request row carries them
                // unchanged.
                msda.SelectCommand.Parameters.Add("@OtherTable_Array", SqlDbType.NVarChar).Value = User_ChangeClass.FTP_Other();
                msda.SelectCommand.Parameters.Add("@OtherTable_Conn_Str", SqlDbType.NVarChar).Value = User_ChangeClass.FTP_Other_ConnStr();
                msda.SelectCommand.Parameters.Add("@OtherTable_SelectSql", SqlDbType.NVarChar).Value = User_ChangeClass.FTP_Other_SelectSql();
                msda.SelectCommand.Parameters.Add("@BtnCancelText", SqlDbType.NVarChar).Value = "000";
                msda.SelectCommand.ExecuteNonQuery();
                // The SELECT that follows takes no parameters. Clearing them here keeps each later
                // command limited to the parameters it adds itself.
                msda.SelectCommand.Parameters.Clear();
                // @@IDENTITY must be read right after the INSERT on this same connection. It
                // becomes the DownID that ties every row made in Insert_Table_CreateTable_SqlStr
                // to this request.
                msda.SelectCommand.CommandText = "SELECT @@IDENTITY";
                // The identity comes back as a number and is kept as text. For example, 57 becomes
                // "57" and is placed straight into WHERE ID=57 below and into the DownID of each
                // table row.
                string Download_BH = msda.SelectCommand.ExecuteScalar().ToString();
                // Only type 001 sends table definitions. Type 002 files the request alone.
                if (DownType == "001")
                {
                    // The adapter is passed by ref, and Insert_Table_CreateTable_SqlStr keeps
                    // using the same command and connection. This matters because each @@IDENTITY
                    // read there must see the INSERT just made on this connection.
                    Insert_Table_CreateTable_SqlStr(mytxt, ref msda, DownType, Download_BH);
                }
                msda.SelectCommand.Parameters.Clear();
                // wxpath is set in a separate UPDATE after the table rows are filed, keyed by the
                // request ID.
                msda.SelectCommand.CommandText = "UPDATE " + CommonVariable.AccountFTP_MessageTable_Name + " SET wxpath=@wxpath WHERE ID=" + Download_BH;
                // An empty FTP code is stored as an empty string, not as NULL.
                msda.SelectCommand.Parameters.Add("@wxpath", SqlDbType.NVarChar).Value = mLoadApk_EditText02.Text.Trim();
                msda.SelectCommand.ExecuteNonQuery();
                msda.SelectCommand.Parameters.Clear();

                if (!isInterrupt)
                {
                    throw new Exception("1");
                }
                // A short pause before the first poll, before the one-second rhythm of the loop
                // starts.
                System.Threading.Thread.Sleep(500);
                // Each i*Step flag is 0 until its state is first seen. That first sight resets the
                // timeout count and the bar, and later polls in the same state only add to the
                // count. msgContentTmp keeps the last counter value seen in the current stage.
                double mRuningTime = 0;
                string mMsgContext = "";
                string FileSize_KB = "";
                int iConnectStep = 0;
                int iDownStep = 0;
                int iUnzipStep = 0;
                int iZipStep = 0;
                int iAccountStep = 0;
                string msgContentTmp = "";
                // This loop polls the message row once a second until the server reports 006
                // (done) or 007 (error), or the user cancels. mRuningTime counts polls with no
                // progress and is reset whenever a stage starts or its counter changes. Past 150
                // the download is treated as timed out.
                while (true)
                {
                    if (!isInterrupt)
                    {
                        throw new Exception("1");
                    }
                    // -1 is set only by state 006, and it is the only normal way out of the loop.
                    if (mRuningTime == -1)
                    {
                        break;
                    }
                    if (mRuningTime > 150)
                    {
                        throw new Exception(GetString(Resource.String.AlertDialog_FTP_Error_Down));
                    }
                    // The query matches rows by device number, and only Rows[0] is used. This is
                    // why the old rows for this device were deleted before the INSERT.
                    msda.SelectCommand.CommandText = "SELECT ProgressBarMinimum,ProgressBarMaximum,ProgressBarStep,ProgressBarCurrentStep,RichTextBoxMsg,BtnDownEnabled,BtnDownText,BtnCancelEnabled,BtnCancelText,Zip_File_Length,UpdateNo FROM " + CommonVariable.AccountFTP_MessageTable_Name + " WHERE Andriod_BH='" + CommonVariable.Android_Number + "'";
                    System.Data.DataTable _Table = new System.Data.DataTable();
                    // Fill uses the connection that is already open and leaves it open, so the
                    // loop needs no reconnect between polls.
                    msda.Fill(_Table);
                    if (_Table.Rows.Count > 0)
                    {
                        // The server may rewrite UpdateNo. The value read here, not the checkbox,
                        // decides later whether a zip or a bare sqlite file is checked.
                        Zip_FileName = _Table.Rows[0]["UpdateNo"].ToString();
                        string mState = _Table.Rows[0]["BtnCancelText"].ToString();
                        switch (mState)
                        {
                            case "001":
                                if (iConnectStep == 0)
                                {
                                    iConnectStep = 1;
                                    // Entering the connect stage resets the timeout count and the
                                    // bar. Later polls in the same stage only count up.
                                    mRuningTime = 0;
                                    RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Coming_Down)); }));
                                    mPDialog_Down.Progress = 0;
                                }
                                else
                                {
                                    mRuningTime += 1;
                                }
                                break;
                            // For example, BtnDownText 35 and ProgressBarMaximum 120 give a bar at
                            // 35 of 120 and a title built around the text 35-120.
                            case "002":
                                if (iDownStep == 0)
                                {
                                    iDownStep = 1;
                                    mRuningTime = 0;
                                    msgContentTmp = "";
                                }
                                else
                                {
                                    mRuningTime += 1;
                                }

                                // During download the progress counter is read from BtnDownText,
                                // not ProgressBarCurrentStep. Any change in it means progress and
                                // restarts the timeout count.
                                if (msgContentTmp != _Table.Rows[0]["BtnDownText"].ToString())
                                {
                                    msgContentTmp = _Table.Rows[0]["BtnDownText"].ToString();
                                    mRuningTime = 0;
                                }

                                try
                                {
                                    mPDialog_Down.Progress = 0;
                                    // ProgressBarMaximum is read on every poll, so a change
                                    // written by the server takes effect at the next poll.
                                    mPDialog_Down.Max = Convert.ToInt32(_Table.Rows[0]["ProgressBarMaximum"]);
                                    // A non-numeric BtnDownText throws here and the catch leaves
                                    // the bar at 0 for this poll.
                                    mPDialog_Down.Progress = Convert.ToInt32(_Table.Rows[0]["BtnDownText"]);
                                }
                                catch { }
                                //改变状态
                                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Down1) + _Table.Rows[0]["BtnDownText"].ToString() + "-" + _Table.Rows[0]["ProgressBarMaximum"].ToString() + GetString(Resource.String.AlertDialog_FTP_Down2)); }));
                                break;
                            // Unpacking reports progress in ProgressBarCurrentStep, and a change
                            // in that value resets the timeout count. The title is still built
                            // from BtnDownText and ProgressBarMaximum.
                            case "003":
                                if (iUnzipStep == 0)
                                {
                                    iUnzipStep = 1;
                                    mRuningTime = 0;
                                    mPDialog_Down.Progress = 0;
                                    msgContentTmp = "";
                                }
                                else
                                {
                                    mRuningTime += 1;
                                }

                                if (msgContentTmp != _Table.Rows[0]["ProgressBarCurrentStep"].ToString())
                                {
                                    msgContentTmp = _Table.Rows[0]["ProgressBarCurrentStep"].ToString();
                                    mRuningTime = 0;
                                }

                                try
                                {
                                    mPDialog_Down.Progress = 0;
                                    mPDialog_Down.Max = Convert.ToInt32(_Table.Rows[0]["ProgressBarMaximum"]);
                                    mPDialog_Down.Progress = Convert.ToInt32(_Table.Rows[0]["ProgressBarCurrentStep"]);
                                }
                                catch { }

                                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_unZipping) + _Table.Rows[0]["BtnDownText"].ToString() + "-" + _Table.Rows[0]["ProgressBarMaximum"].ToString() + GetString(Resource.String.AlertDialog_FTP_unZipping_List)); }));
                                break;
                            // The packing stage has no counter, so the bar is shown full and only
                            // the title changes.
                            case "004":
                                if (iZipStep == 0)
                                {
                                    iZipStep = 1;
                                    mRuningTime = 0;
                                    mPDialog_Down.Progress = 0;
                                    mPDialog_Down.Max = 100;
                                    mPDialog_Down.Progress = 100;
                                }
                                else
                                {
                                    // The packing stage counts only 0.3 per poll, so it may run
                                    // about 500 seconds with no visible change before it times
                                    // out, while the other stages get about 150.
                                    mRuningTime += 0.3;
                                }
                                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle("处理中..."); }));
                                break;
                            // The first poll in this state reads RichTextBoxMsg once as the
                            // package size in bytes. Later polls use that stored size, and the
                            // check after the loop compares it with the length of the file on
                            // disk.
                            case "005":
                                if (iAccountStep == 0)
                                {
                                    msgContentTmp = "";
                                    iAccountStep = 1;
                                    mRuningTime = 0;
                                    mPDialog_Down.Progress = 0;
                                    mPDialog_Down.Max = 100;
                                    mPDialog_Down.Progress = 100;

                                    // If RichTextBoxMsg is not a whole number, the conversion on
                                    // the next line throws outside any inner try. The run then
                                    // ends through the outer catch, which shows that error.
                                    mMsgContext = _Table.Rows[0]["RichTextBoxMsg"].ToString();
                                    // The division by 1024 is done on Int64 before the conversion
                                    // to decimal, so the fraction is dropped and the rounding to
                                    // two places always shows whole kilobytes. For example 1536000
                                    // bytes shows as 1500KB, and 1500 bytes shows as 1KB.
                                    FileSize_KB = Math.Round(Convert.ToDecimal(Convert.ToInt64(mMsgContext) / 1024), 2).ToString() + "KB";
                                    RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Zip_Title) + FileSize_KB); }));
                                    // After the size appears in the title, the bar restarts at 0
                                    // of 100 for the percentage computed below.
                                    mPDialog_Down.Progress = 0;
                                    mPDialog_Down.Max = 100;
                                }
                                else
                                {
                                    mRuningTime += 1;
                                }

                                if (msgContentTmp != _Table.Rows[0]["ProgressBarCurrentStep"].ToString())
                                {
                                    msgContentTmp = _Table.Rows[0]["ProgressBarCurrentStep"].ToString();
                                    mRuningTime = 0;
                                }
                                try
                                {
                                    // The percent is current step over the size read from
                                    // RichTextBoxMsg when state 005 began, times 100. For example
                                    // 512000 of 1024000 gives 50. A zero or non-numeric size
                                    // throws here and the catch leaves the bar as it was.
                                    mPDialog_Down.Progress = (int)(Convert.ToInt64(_Table.Rows[0]["ProgressBarCurrentStep"].ToString()) / (float)Convert.ToInt64(Convert.ToInt64(mMsgContext)) * 100);
                                }
                                catch { }
                                break;
                            // -1 is not a count. The checks at the top of the loop see it and
                            // break before the timeout test.
                            case "006":
                                mRuningTime = -1;//-1 完成
                                break;
                            // The server's RichTextBoxMsg text becomes the exception message, so
                            // the catch block shows it. A text of exactly 1 would close the dialog
                            // silently, like a cancel.
                            case "007":
                                throw new Exception(_Table.Rows[0]["RichTextBoxMsg"].ToString());
                        }
                    }
                    else
                    {
                        // When no row exists for this device yet, the poll still counts toward the
                        // timeout.
                        mRuningTime += 1;
                    }
                    // With one poll per second plus the query time, the 150 limit works out to a
                    // little over two and a half minutes with no progress.
                    System.Threading.Thread.Sleep(1000);
                }

                if (!isInterrupt)
                {
                    throw new Exception("1");
                }

                // A download only counts as good when the local file length matches the byte count
                // the server wrote to RichTextBoxMsg in state 005.
                if (mRuningTime == -1)//-1 完成
                {
                    // Zip_FileName now holds the UpdateNo value last read in the loop, not
                    // necessarily the value of the checkbox.
                    if (Zip_FileName == "001")
                    {
                        // In zip mode the zip file is compared with the announced size and then
                        // unpacked into the download folder. That unpacking is expected to produce
                        // Temporary_Table.sqlite, which is copied below.
                        if (new FileInfo(sDownFilePath + "/" + "Temporary_Table.zip").Length.ToString() == mMsgContext)
                        {
                            RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Check_Zip)); }));
                            // The progress dialog is passed along, so unpacking can show its own
                            // progress. A false result ends the run with the unzip error.
                            if (!FunctionSet.UpZipFile(mytxt, sDownFilePath + "/" + "Temporary_Table.zip", sDownFilePath + "/", this.mPDialog_Down))
                            {
                                throw new Exception(GetString(Resource.String.AlertDialog_FTP_Zip_UNZIP));
                            }
                        }
                        else
                        {
                            throw new Exception(GetString(Resource.String.AlertDialog_FTP_Cannot_FTP));
                        }
                    }
                    else
                    {
                        // In plain mode the sqlite file itself must match the size the server
                        // announced.
                        if (new FileInfo(sDownFilePath + "/" + "Temporary_Table.sqlite").Length.ToString() != mMsgContext)
                        {
                            throw new Exception(GetString(Resource.String.AlertDialog_FTP_Cannot_FTP));
                        }
                    }
                }
                else
                {
                    throw new Exception(GetString(Resource.String.AlertDialog_Wait_Nodata));
                }

                try
                {
                    // The shared SQLite connection is closed before its file is replaced by the
                    // copy below. The catch covers a connection that is already closed or was
                    // never opened.
                    DataBaseConnection.SqliteConn.Close();
                }
                catch { }
                // The copy overwrites the installed database, then both temporary files are
                // deleted so the next run starts clean. File.Delete does not throw when the zip is
                // missing in plain mode.
                System.IO.File.Copy(sDownFilePath + "/" + "Temporary_Table.sqlite", CommonVariable.CE_FileAddress_Path + "/" + "Temporary_Table.sqlite", true);
                System.IO.File.Delete(sDownFilePath + "/" + "Temporary_Table.sqlite");
                System.IO.File.Delete(sDownFilePath + "/" + "Temporary_Table.zip");
                // By this point the new database is already in place. A cancel here only skips the
                // success message and closes the dialog quietly; it does not undo the copy.
                if (!isInterrupt)
                {
                    throw new Exception("1");
                }
                mConnection.Close();
                mConnection.Dispose();
                msda.Dispose();
                // Dismissing the dialog and showing the result both go through RunOnUiThread,
                // because this method runs on the background task.
                RunOnUiThread(new System.Action(
                    delegate()
                    {
                        if (mPDialog_Down != null)
                        {
                            mPDialog_Down.Dismiss();
                        }
                        FunctionSet.MessgeError(this, null, GetString(Resource.String.AlertDialog_FTP_Down1), "", "", true);
                    }));
                Release_Lock();
            }
            catch (Exception ee)
            {
                // Cleanup failures are swallowed. One case is msda still being null when the
                // connection failed to open: Dispose on it throws after the connection has already
                // been closed.
                try
                {
                    if (mConnection != null)
                    {
                        mConnection.Close();
                        mConnection.Dispose();
                        msda.Dispose();
                    }
                }
                catch { }
                RunOnUiThread(new System.Action(
                    delegate()
                    {
                        if (mPDialog_Down != null)
                        {
                            mPDialog_Down.Dismiss();
                        }
                        // Any message other than 1 is shown as an error. Cancels, the failed ping
                        // (which showed its own message) and the other checks that throw 1 end
                        // silently.
                        if (ee.Message != "1")
                        {
                            FunctionSet.MessgeError(this, ee, "", GetString(Resource.String.XhActivity_Pnd_AlertDialog_Error_Path), GetString(Resource.String.AlertDialog_Description), true);
                        }
                    }));
                Release_Lock();
            }
        }

        /// <summary>
        /// This writes one S_BCP_DownInfo_Temporary row per table the server must build, all tagged
        /// with DownID and this device. Each create or select script is written into that row by
        /// Update_CreateTable_Str.
        /// </summary>
        public void Insert_Table_CreateTable_SqlStr(Context context, ref SqlDataAdapter sqlda, string DownType, string DownID)
        {
            // This value is read from the checkbox, not from UpdateNo, so every row filed here
            // carries the zip choice made on the screen.
            string Downloads = "000";
            if (mFTP_Frm_IsZip.Checked)
            {
                Downloads = "001";
            }

            // Rows built from Insert_SqlString are filled in only through
            // @AccountTableName_ForcedReset. Any other parameters added to the command are left
            // unused.
            string Insert_SqlString = "INSERT INTO S_BCP_DownInfo_Temporary([DownID],[Android_BH],[DownType],[TableName],[SqlServer]) VALUES('" + DownID + "','" + CommonVariable.Android_Number + "','" + Downloads + "',@AccountTableName_ForcedReset,'" + Struct_SqlMessage.Sql_DataBase + "')";
            // Unlike Insert_SqlString, this form stores three account values for each row and
            // leaves TableName and SqlServer unset.
            string Insert_Account_SqlString = "INSERT INTO S_BCP_DownInfo_Temporary([DownID],[Android_BH],[DownType],[AccountTableName_UsedReset],[AccountTableName_ForcedReset],[AccountTableName_UsedReset_UnicodeCode]) VALUES('" + DownID + "','" + CommonVariable.Android_Number + "','" + Downloads + "',@AccountTableName_UsedReset,@AccountTableName_ForcedReset,@AccountTableName_UsedReset_UnicodeCode)";
            sqlda.SelectCommand.Parameters.Clear();
            // Defaults to true. User_ChangeClass.FTP_IsDef_AccountTable may turn it off, and then
            // the default account table row is skipped.
            bool IsDef_AccountTable = true;
            User_ChangeClass.FTP_IsDef_AccountTable(ref IsDef_AccountTable);
            if (IsDef_AccountTable)
            {
                // The row is filed only when both the unicode code from the first XML table and
                // AccountTable are non-blank.
                if (CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTableName_String_UnicodeCode"].ToString().Trim() != "" && CommonVariable.AccountTable.Trim() != "")
                {
                    sqlda.SelectCommand.CommandText = Insert_Account_SqlString;
                    // The cast text is sent as a plain string value, so the server receives the
                    // words "CAST(... AS VARBINARY)" and does not run them as a cast.
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset", System.Data.SqlDbType.NVarChar).Value = "CAST(" + CommonVariable.AccountTable + "AS VARBINARY)";
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = CommonVariable.AccountTable;
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset_UnicodeCode", System.Data.SqlDbType.NVarChar).Value = CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTableName_String_UnicodeCode"].ToString().Trim();
                    sqlda.SelectCommand.ExecuteNonQuery();
                    sqlda.SelectCommand.Parameters.Clear();
                }
            }
            RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_StateTable)); }));
            // Each entry is read as [0] the forced name, [1] the used name and [2] the unicode
            // code. An exception anywhere in this block skips the remaining entries without any
            // message, and the method goes on with the next group.
            List<string[]> Other_List = new List<string[]>();
            try
            {
                User_ChangeClass.FTP_Other_DownList(ref Other_List, Translate.Sys_AmendTable_Name);
                for (int i = 0; i < Other_List.Count; i++)
                {
                    string[] subOther = Other_List[i];
                    sqlda.SelectCommand.CommandText = Insert_Account_SqlString;
                    // Names from the master source are passed as they are. All others are wrapped
                    // in the same cast text as above.
                    if (subOther[1].ToUpper().Contains(CommonVariable.ODBC_MasterName.ToUpper()))
                    {
                        sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset", System.Data.SqlDbType.NVarChar).Value = subOther[1];
                    }
                    else
                    {
                        sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset", System.Data.SqlDbType.NVarChar).Value = "CAST(" + subOther[1] + "AS VARBINARY)";
                    }
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = subOther[0];
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset_UnicodeCode", System.Data.SqlDbType.NVarChar).Value = subOther[2];
                    sqlda.SelectCommand.ExecuteNonQuery();

                    sqlda.SelectCommand.Parameters.Clear();
                }
            }
            catch { }
            sqlda.SelectCommand.Parameters.Clear();

            // Each suffix array pairs by index with its type array, so both must keep the same
            // length. Every source table yields one row per suffix, for example A gives three
            // tables: name, name_B and name_C.
            string[] mSuffix_A = new string[] { "", "_B", "_C" };
            string[] mType_A = new string[] { "A", "A", "C" };
            // Each row that uses the B set gives ten table names, and each row that uses the C set
            // gives eleven. The C set has one more suffix, _L.
            string[] mSuffix_B = new string[] { "", "_B", "_D", "_E", "_F", "_G", "_H", "_I", "_J", "_K" };
            string[] mType_B = new string[] { "", "", "D", "D", "F", "F", "H", "H", "H", "H" };
            string[] mSuffix_C = new string[] { "", "_B", "_D", "_E", "_F", "_G", "_H", "_I", "_J", "_K", "_L" };
            string[] mType_C = new string[] { "", "", "D", "D", "F", "F", "H", "H", "H", "H", "H" };

            // A blank TableName falls back to DataBaseType followed by TableName_Dataset. Rows
            // with a blank name or a blank Sql_Select are skipped.
            DataTable mGroup_Table = CommonVariable.DataSet_XML_Message.Tables["SqliteTable_Group"];
            for (int i = 0; i < mGroup_Table.Rows.Count; i++)
            {
                // The lambda captures the loop variable i. The UI thread may run it after i has
                // moved on, so the number shown can be ahead of the real one.
                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FK_DTable) + (i + 1) + GetString(Resource.String.AlertDialog_FTP_DTable_Count) + CommonVariable.DataSet_XML_Message.Tables["SqliteTable_Group"].Rows.Count + GetString(Resource.String.AlertDialog_FTP_DTable_Tips)); }));
                sqlda.SelectCommand.Parameters.Clear();
                string mTableName = mGroup_Table.Rows[i]["TableName"].ToString().Trim();
                if (mTableName == "")
                {
                    mTableName = mGroup_Table.Rows[i]["DataBaseType"].ToString().Trim() + mGroup_Table.Rows[i]["TableName_Dataset"].ToString().Trim();
                }
                string mSelectSql = mGroup_Table.Rows[i]["Sql_Select"].ToString().Trim();
                if (mSelectSql != "" && mTableName != "")
                {
                    Insert_CreateTable_List(context, sqlda, Insert_SqlString, mTableName, mSelectSql, mSuffix_A, mType_A);
                }
            }
            sqlda.SelectCommand.Parameters.Clear();

            // Rows of this table use the B suffix set, so each row with a select and a name adds
            // ten rows, each with its own CREATE script.
            DataTable mCreate_Table = CommonVariable.DataSet_XML_Message.Tables["Sqlserver_Table_Create_Name_A"];
            for (int i = 0; i < mCreate_Table.Rows.Count; i++)
            {
                // The count shown comes from this table's row count, read again each time the
                // title is set.
                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FK_DTable) + (i + 1) + GetString(Resource.String.AlertDialog_FTP_DTable_Count1) + CommonVariable.DataSet_XML_Message.Tables["Sqlserver_Table_Create_Name_A"].Rows.Count + GetString(Resource.String.AlertDialog_FTP_DTable_Tips)); }));
                sqlda.SelectCommand.Parameters.Clear();
                string mTableName = mCreate_Table.Rows[i]["TableName"].ToString().Trim();
                string mSelectSql = mCreate_Table.Rows[i]["Sql_Select"].ToString().Trim();
                if (mSelectSql != "" && mTableName != "")
                {
                    Insert_CreateTable_List(context, sqlda, Insert_SqlString, mTableName, mSelectSql, mSuffix_B, mType_B);
                }
            }
            sqlda.SelectCommand.Parameters.Clear();

            //默认值表
            DataTable mZd_Table = CommonVariable.DataSet_XML_Message.Tables[Translate.Sys_ZdTable_Name];
            for (int i = 0; i < mZd_Table.Rows.Count; i++)
            {
                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Default) + (i + 1) + GetString(Resource.String.AlertDialog_FTP_DTable_Count) + CommonVariable.DataSet_XML_Message.Tables[Translate.Sys_ZdTable_Name].Rows.Count + GetString(Resource.String.AlertDialog_FTP_DTable_Tips)); }));
                sqlda.SelectCommand.Parameters.Clear();
                string mTableName = mZd_Table.Rows[i]["TableName"].ToString().Trim();
                string mSelectSql = mZd_Table.Rows[i]["Sql_Select"].ToString().Trim();
                if (mSelectSql != "" && mTableName != "")
                {
                    Insert_CreateTable_List(context, sqlda, Insert_SqlString, mTableName, mSelectSql, mSuffix_C, mType_C);
                }
            }
            sqlda.SelectCommand.Parameters.Clear();

            //关系定义表
            DataTable mNameLink_Table = CommonVariable.DataSet_XML_Message.Tables["B_NameLink"];
            for (int i = 0; i < mNameLink_Table.Rows.Count; i++)
            {
                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_NameTable) + (i + 1) + GetString(Resource.String.AlertDialog_FK_DTable) + CommonVariable.DataSet_XML_Message.Tables["B_NameLink"].Rows.Count + GetString(Resource.String.AlertDialog_RelationTable)); }));
                sqlda.SelectCommand.Parameters.Clear();
                string mTableName = mNameLink_Table.Rows[i]["TableName"].ToString().Trim();
                string mSelectSql = mNameLink_Table.Rows[i]["Sql_Select"].ToString().Trim();
                if (mSelectSql != "" && mTableName != "")
                {
                    Insert_CreateTable_List(context, sqlda, Insert_SqlString, mTableName, mSelectSql, mSuffix_B, mType_B);
                }
            }
            sqlda.SelectCommand.Parameters.Clear();

            // FunctionSet.IsNull gives false for a missing flag, so without an explicit setting
            // the account table is not filed.
            if (Convert.ToBoolean(FunctionSet.IsNull(CommonVariable.DataSet_XML_Message.Tables["Other"].Rows[0]["IsDown_AccountTable"], false)))
            {
                string mAccount_SelectSql = CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable_SelectSql"].ToString();
                sqlda.SelectCommand.CommandText = Insert_SqlString;
                // The account table's select text, not a CREATE script, is what
                // Update_CreateTable_Str stores in this row.
                sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable"].ToString().Trim();
                sqlda.SelectCommand.ExecuteNonQuery();
                sqlda.SelectCommand.Parameters.Clear();
                Update_CreateTable_Str(sqlda, mAccount_SelectSql);
                // When the account table was renamed, the old name is filed as well, with its own
                // select script.
                if (CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable"].ToString().Trim() != CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable_Old"].ToString().Trim())
                {
                    sqlda.SelectCommand.CommandText = Insert_SqlString;
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable_Old"].ToString().Trim();
                    sqlda.SelectCommand.ExecuteNonQuery();
                    Update_CreateTable_Str(sqlda, CommonVariable.DataSet_XML_Message.Tables[0].Rows[0]["AccountTable_Old_SelectSql"].ToString());
                }
                sqlda.SelectCommand.Parameters.Clear();
            }
            sqlda.SelectCommand.Parameters.Clear();

            // Builds a SELECT for each reload row. For example, name T with source S gives SELECT
            // * FROM S AS T, and any where clause and memo text are appended after a space.
            // Without a source it is SELECT * FROM T.
            // User_ChangeClass.FTP_ReSet_MessageTable_SelectSql may then rewrite the text before
            // it is filed.
            DataTable UpDateTableDetail = CommonVariable.DataSet_XML_Message.Tables["UpDateTable_SelectSql"];
            for (int i = 0; i < UpDateTableDetail.Rows.Count; i++)
            {
                RunOnUiThread(new System.Action(delegate() { mPDialog_Down.SetTitle(GetString(Resource.String.AlertDialog_FTP_Pro) + (i + 1).ToString() + GetString(Resource.String.AlertDialog_FTP_DTable_Count) + UpDateTableDetail.Rows.Count.ToString() + GetString(Resource.String.AlertDialog_FTP_DTable_Tips)); }));
                sqlda.SelectCommand.Parameters.Clear();
                string mReload_TableName = UpDateTableDetail.Rows[i]["reload_TableName"].ToString().Trim();
                if (mReload_TableName != "")
                {
                    string mSelectSql = "";
                    if (UpDateTableDetail.Rows[i]["reload_TableName_From"].ToString().Trim() != "")
                    {
                        mSelectSql = "SELECT * FROM " + UpDateTableDetail.Rows[i]["reload_TableName_From"].ToString().Trim() + " AS " + mReload_TableName;
                    }
                    else
                    {
                        mSelectSql = "SELECT * FROM " + mReload_TableName;
                    }
                    if (UpDateTableDetail.Rows[i]["reload_AndroidServerCode_Sender_WhereClause"].ToString().Trim() != "")
                    {
                        mSelectSql = mSelectSql + " " + UpDateTableDetail.Rows[i]["reload_AndroidServerCode_Sender_WhereClause"].ToString().Trim();
                    }
                    if (UpDateTableDetail.Rows[i]["reload_Memo"].ToString().Trim() != "")
                    {
                        mSelectSql = mSelectSql + " " + UpDateTableDetail.Rows[i]["reload_Memo"].ToString().Trim();
                    }
                    User_ChangeClass.FTP_ReSet_MessageTable_SelectSql(mReload_TableName, ref mSelectSql);
                    // This INSERT adds reload_AndroidServerCode to the row. The @@IDENTITY read in
                    // Update_CreateTable_Str then picks up this row, because it runs right after
                    // this INSERT.
                    sqlda.SelectCommand.CommandText = "INSERT INTO S_BCP_DownInfo_Temporary([DownID],[Android_BH],[DownType],[reload_AndroidServerCode],[TableName],[SqlServer]) VALUES('" + DownID + "','" + CommonVariable.Android_Number + "','" + Downloads + "',@reload_AndroidServerCode,@AccountTableName_ForcedReset,'" + Struct_SqlMessage.Sql_DataBase + "')";
                    sqlda.SelectCommand.Parameters.Add("@reload_AndroidServerCode", System.Data.SqlDbType.NVarChar).Value = UpDateTableDetail.Rows[i]["reload_AndroidServerCode"].ToString().Trim();
                    sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = mReload_TableName;
                    sqlda.SelectCommand.ExecuteNonQuery();
                    Update_CreateTable_Str(sqlda, mSelectSql);
                }
                sqlda.SelectCommand.Parameters.Clear();
            }
            sqlda.SelectCommand.Parameters.Clear();

            // Runs only when the EDM_Date_Code flag is set. A row is filed only when both the SQL
            // Server source and the SQLite table name are non-blank, and the source text is stored
            // as the row's script.
            if (Convert.ToBoolean(FunctionSet.IsNull(CommonVariable.DataSet_XML_Message.Tables["Other"].Rows[0]["EDM_Date_Code"], false)))
            {
                DataTable mTableField_Array = CommonVariable.DataSet_XML_Message.Tables["AccountCount_TableList"];
                for (int i = 0; i < mTableField_Array.Rows.Count; i++)
                {
                    sqlda.SelectCommand.Parameters.Clear();
                    if (mTableField_Array.Rows[i]["SqlServerDataTable"].ToString().Trim() != "" && mTableField_Array.Rows[i]["SqliteTable"].ToString().Trim() != "")
                    {
                        sqlda.SelectCommand.CommandText = Insert_SqlString;
                        sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = mTableField_Array.Rows[i]["SqliteTable"].ToString().Trim();
                        sqlda.SelectCommand.ExecuteNonQuery();
                        Update_CreateTable_Str(sqlda, mTableField_Array.Rows[i]["SqlServerDataTable"].ToString().Trim());
                    }
                }
            }
            sqlda.SelectCommand.Parameters.Clear();

            // Eight fixed names. Each gets a row with only its name filled in; no script is
            // written for these rows.
            List<string> mPDA_TableList = new List<string>();
            mPDA_TableList.Add("PDA_Config");
            // Null names become empty strings, and a row is still filed for them.
            mPDA_TableList.Add(CommonVariable.PDATable_Name ?? "");
            mPDA_TableList.Add(CommonVariable.PDAModule_Android_Name ?? "");
            mPDA_TableList.Add(CommonVariable.PDAPrice_Module_Name ?? "");
            mPDA_TableList.Add(CommonVariable.PDAStore_Module_Name ?? "");
            mPDA_TableList.Add(CommonVariable.PDAPrice_Module2_Name ?? "");
            mPDA_TableList.Add("PDA_Menu");
            mPDA_TableList.Add("PDA_Version");
            for (int i = 0; i < mPDA_TableList.Count; i++)
            {
                sqlda.SelectCommand.Parameters.Clear();
                sqlda.SelectCommand.CommandText = Insert_SqlString;
                sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset", System.Data.SqlDbType.Text, -1).Value = "CAST(" + mPDA_TableList[i] + "AS VARBINARY)";
                sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = mPDA_TableList[i];
                sqlda.SelectCommand.ExecuteNonQuery();
            }
            sqlda.SelectCommand.Parameters.Clear();
        }

        /// <summary>
        /// The WHERE 1=2 select gives the column layout, and one CREATE script is built for each
        /// suffix. Each name and script pair is then filed as a row followed by its script, in
        /// suffix order.
        /// </summary>
        private void Insert_CreateTable_List(Context context, SqlDataAdapter sqlda, string Insert_SqlString, string TableName, string SelectSql, string[] Suffix_List, string[] Type_List)
        {
            // The WHERE 1=2 clause returns no rows but keeps the column layout, which is all that
            // is needed to build the CREATE scripts.
            DataTable mTable = FunctionSet.SqlServer_ExecuteFill(context, null, "SELECT * FROM (" + SelectSql + ") AS T WHERE 1=2", true, "", 60, false);
            List<string> mField_List = new List<string>();
            List<string> mFieldType_List = new List<string>();
            List<string> Create_List = new List<string>();
            List<string> Name_List = new List<string>();
            for (int k = 0; k < Suffix_List.Length; k++)
            {
                // The same field lists are passed by ref for every suffix, so each call sees
                // whatever the one before left in them.
                Create_List.Add(FunctionSet.TableToCreateTableStr(context, mTable, TableName + Suffix_List[k], Type_List[k], ref mField_List, ref mFieldType_List, true, true));
                Name_List.Add(TableName + Suffix_List[k]);
            }
            sqlda.SelectCommand.Parameters.Clear();
            // Update_CreateTable_Str has to come right after each INSERT, because it finds the new
            // row through @@IDENTITY.
            for (int k = 0; k < Create_List.Count; k++)
            {
                sqlda.SelectCommand.CommandText = Insert_SqlString;
                sqlda.SelectCommand.Parameters.Add("@AccountTableName_ForcedReset", System.Data.SqlDbType.NVarChar).Value = Name_List[k];
                sqlda.SelectCommand.ExecuteNonQuery();
                sqlda.SelectCommand.Parameters.Clear();
                Update_CreateTable_Str(sqlda, Create_List[k]);
            }
        }

        private void Update_CreateTable_Str(SqlDataAdapter sqlda, string CreateTable_Str)
        {
            sqlda.SelectCommand.CommandText = "SELECT @@IDENTITY";
            string Table_ID = sqlda.SelectCommand.ExecuteScalar().ToString();
            // Long scripts are split into parts stored in CreateTable_Str, CreateTable_Str1,
            // CreateTable_Str2 and so on, so the table needs one column for every part that
            // String_Separate returns.
            List<string> Str_List = FunctionSet.String_Separate(CreateTable_Str, 5);
            // For example, a script that String_Separate splits into three parts fills
            // CreateTable_Str, CreateTable_Str1 and CreateTable_Str2 of one row.
            for (int k = 0; k < Str_List.Count; k++)
            {
                string Field_Name = "CreateTable_Str";
                if (k != 0)
                {
                    Field_Name = "CreateTable_Str" + k.ToString();
                }
                sqlda.SelectCommand.CommandText = "UPDATE S_BCP_DownInfo_Temporary SET " + Field_Name + "=@AccountTableName_UsedReset WHERE ID=" + Table_ID;
                sqlda.SelectCommand.Parameters.Add("@AccountTableName_UsedReset", System.Data.SqlDbType.NVarChar).Value = Str_List[k];
                sqlda.SelectCommand.ExecuteNonQuery();
                sqlda.SelectCommand.Parameters.Clear();
            }
        }

        /// <summary>
        /// Back asks before leaving. OK leaves without saving, and Modify saves the settings and
        /// then leaves.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Returning true consumes the Back press, so the screen stays open until one of the
            // dialog's buttons closes it. All other keys get the default handling.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                User_Dialog mmdialog = new User_Dialog(this, Resource.Style.MyDialog);
                mmdialog.SetTitle(GetString(Resource.String.AlertDialog_TIP));
                mmdialog.SetMessage(GetString(Resource.String.AlertDialog_FTP_IsChange));
                mmdialog.SetButton1(GetString(Resource.String.Btn_OK), new EventHandler(mLoadApk_AlertDialogFunction));
                mmdialog.SetButton2(GetString(Resource.String.Btn_Modif), new EventHandler(mLoadApk_AlertDialog1_Change));
                mmdialog.Show();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
    }
}
