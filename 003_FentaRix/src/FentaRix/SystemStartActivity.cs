/*
 * Runs the startup screen: it picks the storage root and working folder, reads the device number
 * and screen metrics into Global_Variables, registers a broadcast receiver and sends three
 * broadcasts, then starts StartCheck on a thread-pool task. StartCheck polls until the receiver
 * has filled StrDevName and either CheckStr or the static Edit3_string, then validates them. It
 * validates either from the broadcast value or by comparing CheckStr with a stored key file. If
 * validation fails, it reads server settings and queries a remote SQL Server table, and every
 * dialog on that branch ends in Finish. If validation succeeds, it opens the SQLite and SQL
 * connections, loads and decrypts the message tables, and hands over through
 * IStart.GoTo_LoginActivity. The receiver and the worker thread share state only through static
 * fields, and every widget or dialog change from the worker is posted with RunOnUiThread.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Text;
using System.Data.SqlClient;
using System.Data.Sql;
using System.IO;
using Mono.Data.Sqlite;
using System.Diagnostics;
using FentaRix;

using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using Android.Graphics;
using Android.Telephony;
using Android.Media;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.Util;
using Android.Net;

// --------------
// 程式舊版、警告,並且非同意停用權限,不給於登入做後續動作。
// --------------

namespace FentaRix
{
    public partial class SystemStartActivity : Android.App.Activity
    {
        /// <summary>
        /// Set only when this partial activity itself implements IStartActivity. When it stays
        /// null, every hook call below is skipped, including GoTo_LoginActivity, so startup reaches
        /// 100% without navigating anywhere.
        /// </summary>
        IStartActivity IStart;

        // 宣告---- 
        // 顯示文字
        TextView textView1;
        // 狀態列
        ProgressBar progressBar1;
        /// <summary>
        /// When true, StartCheck loads and decrypts the message tables and runs ReadSysVersion and
        /// LoginSetValue. When false, it skips all of that but still opens the connections and
        /// calls the hooks. Nothing in this class changes it from true.
        /// </summary>
        protected bool IsRead_Message = true;
        /// <summary>
        /// Built in StartCheck only after the server ping succeeds. SystemCheck opens whatever this
        /// holds, so before that point it is empty and SystemCheck returns false.
        /// </summary>
        private string strConn = "";
        private string strSqlState = "";

        // 開啟廣播接收器
        private Registered_broadcastreceiver _registered_broadcastreceiver = null;
        /// <summary>
        /// Static so the nested receiver, which has no reference to the activity, can write it.
        /// StartCheck reads it on the worker thread. It keeps its value for the life of the
        /// process, so a relaunched activity starts with whatever the last XHPADINFO broadcast left
        /// here.
        /// </summary>
        private static string Edit3_string = "";

        /// <summary>
        /// Everything up to the task start runs synchronously on the UI thread. Two early returns
        /// skip both receiver registration and StartCheck: a veto from OnCreate_Before and a
        /// missing device number in ObtalorEZPDA mode.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Called before the try so the base activity is always initialised, even if setup
            // below throws and the catch silences it.
            base.OnCreate(bundle);
            // The outer catch swallows every exception. A failure anywhere in setup leaves the
            // splash screen showing with no background task started and no message to the user.
            try
            {
                // 設定視窗的功能(關閉標題列)
                RequestWindowFeature(WindowFeatures.NoTitle);
                // 設定 Layout控制項
                SetContentView(Resource.Layout.SystemStart);
                // 控制Activity呈現方式
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                //2. 系統提示
                progressBar1 = FindViewById<ProgressBar>(Resource.Id.SystemStart_progressBar1);
                textView1 = FindViewById<TextView>(Resource.Id.SystemStart_textView1);
                ImageView imageView1 = FindViewById<ImageView>(Resource.Id.SystemStart_imageView1);

                if (this is IStartActivity)
                {
                    IStart = (IStartActivity)this;
                    // If the hook returns false, setup stops here. The layout is already set, but
                    // no receiver, paths or worker exist.
                    if (IStart.OnCreate_Before(this) == false)
                    {
                        return;
                    }
                }

                if (IStart != null)
                {
                    if (IStart != null)
                    {
                        // These three feature flags are stored before any validation, so they keep
                        // the hook's values even when startup later aborts.
                        Global_Variables.Is_OpenSN = IStart.OpenSN(this);
                        Global_Variables.Is_ColorSize = IStart.OpenColorSize(this);
                        Global_Variables.Is_BillCheck = IStart.OpenBillCheck(this);
                    }
                }

                // 如果 主要目錄 不存在
                if (!System.IO.Directory.Exists(Global_Variables.CommonVariable.Sdcard_Path))
                {
                    // 主要目錄 -- 內存或記憶卡地址
                    Global_Variables.CommonVariable.Sdcard_Path = Sdcard_PathName.EMMC;
                }
                // 如果 主要目錄 還是不存在
                if (!System.IO.Directory.Exists(Global_Variables.CommonVariable.Sdcard_Path))
                {
                    // 內存或記憶卡地址
                    Global_Variables.CommonVariable.Sdcard_Path = Sdcard_PathName.Sdcard;
                }
                // 廠區包號提示 都用正式版的設定檔
                Global_Variables.CommonVariable.CE_CurrentPackage = Global_Variables.FunctionSet.ReadFileTxt(this, SdcardXA_REC_PACKAGENAMES, Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + SdcardXA_REC_PRODUCT__REMOTEOFF, "");
                // The working folder depends on the package tag read just above. For example, with
                // package name "p" and an empty tag the path is root + SdcardXA_REC_MAIN + "p".
                // With tag "A1" it becomes root + SdcardXA_REC_MAIN + "p_A1_T". The tag itself is
                // always read from the folder without the suffix.
                if (Global_Variables.CommonVariable.CE_CurrentPackage == "")
                {
                    // 主要路徑
                    Global_Variables.CommonVariable.CE_FileAddress_Path = Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName;
                }
                else
                {
                    // 主要路徑
                    Global_Variables.CommonVariable.CE_FileAddress_Path = Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + "_" + Global_Variables.CommonVariable.CE_CurrentPackage + "_T";
                }

                // ------
                // 判斷舊檔存在與否 並且刪除
                // ------
                try
                {
                    // When the marker file exists in the folder without the suffix, a file path is
                    // read from that folder's settings and the file it names is deleted. An empty
                    // path skips the delete, and any I/O error is ignored.
                    if (System.IO.File.Exists(Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + SdcardXA_REC_OBTALOREZPDA_DIRECTORY))
                    {
                        // 讀取舊檔路徑
                        string str = Global_Variables.FunctionSet.ReadFileTxt(this, SdcardXA_REC_INFORMATIONALUPDATE, Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + SdcardXA_REC_PRODUCT__REMOTEOFF, "");
                        // 如果檔案存在則刪除
                        if (str != "")
                        {
                            System.IO.File.Delete(str);
                        }
                    }
                }
                catch
                {
                }


                // The built-in image is set first, so it stays in place when neither picture file
                // exists or loading one fails. LOGO_PICTURE is checked before PDA_LOGO_PICTURE, so
                // the first one found wins.
                try
                {
                    // --------------
                    // 替換啟動圖片
                    // --------------
                    imageView1.SetImageResource(Resource.Drawable.MianLogin);

                    if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + SdcardXA_REC_LOGO_PICTURE))
                    {
                        Android.Net.Uri uri;
                        // The plain file path is parsed as a Uri with no scheme, and SetImageURI
                        // loads it from that path.
                        uri = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + SdcardXA_REC_LOGO_PICTURE);
                        imageView1.SetImageURI(uri);
                    }
                    else if (System.IO.File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + SdcardXA_REC_PDA_LOGO_PICTURE))
                    {
                        Android.Net.Uri uri;
                        uri = Android.Net.Uri.Parse(Global_Variables.CommonVariable.CE_FileAddress_Path + SdcardXA_REC_PDA_LOGO_PICTURE);
                        imageView1.SetImageURI(uri);
                    }
                }
                catch
                {
                }

                // 取得手機編號
                try
                {
                    // Reading the device id needs phone permission. If the id is null, shorter
                    // than seven characters, or the call is refused, the exception is swallowed
                    // and Android_Number keeps its earlier value.
                    TelephonyManager mTelephonyMgr = (TelephonyManager)GetSystemService(Context.TelephonyService);

                    // Only the last seven characters are kept as the short number. For example,
                    // "123456789012345" gives "9012345". The full id is kept separately as
                    // Android_Number_ALL.
                    string paramId = mTelephonyMgr.DeviceId;
                    // 取後七碼 手機編號
                    Global_Variables.CommonVariable.Android_Number = paramId.Substring(paramId.Length - 7, 7);
                    // 全碼 手機編號
                    Global_Variables.CommonVariable.Android_Number_ALL = paramId;
                }
                catch
                {
                }
                // Normalised to an empty string so the comparison below and the later string
                // concatenations never meet null.
                if (Global_Variables.CommonVariable.Android_Number == null)
                {
                    Global_Variables.CommonVariable.Android_Number = "";
                }
                // Only ObtalorEZPDA mode treats a missing device number as fatal. The dialog
                // cannot be cancelled, and its button runs button1_Click. Because this returns
                // before RegisterReceiver, the receiver field is still null there and only Finish
                // runs.
                if (Global_Variables.APP_State == XHSystemName.ObtalorEZPDA && Global_Variables.CommonVariable.Android_Number == "")
                {
                    User_Dialog User_aDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    User_aDialog.SetTitle("程式當機原因");
                    User_aDialog.SetMessage("找不到手機 IMEI 碼\n\n請檢查手機是否已開啟手機權限!");
                    User_aDialog.SetButton1("確定", button1_Click);
                    User_aDialog.SetCancelable(false);
                    User_aDialog.Show();

                    return;
                }

                // The bar runs from 0 to 100, and StartCheck posts fixed milestones from 10 up to
                // 100.
                textView1.Text = "正在啟動程式,請稍候...";
                progressBar1.Progress = 0;
                progressBar1.Max = 100;

                if (IStart != null)
                {
                    if (IStart != null)
                    {
                        // Runs before the broadcasts below, which send Android_Version_Series as
                        // an extra. It also runs before StartCheck uses the version suffix and
                        // series in file names and SQL values.
                        IStart.SetAndroidVersion(this);
                    }
                }

                // 捕抓系統可使用的高度
                Point point = new Point();
                // GetSize returns the usable display area in pixels into the Point, with X as
                // width and Y as height.
                this.WindowManager.DefaultDisplay.GetSize(point);
                Global_Variables.CommonVariable.Android_ScreenHeight = point.Y;
                Global_Variables.CommonVariable.Android_ScreenWidth = point.X;

                // 捕抓解析度
                DisplayMetrics dpmetrics = new DisplayMetrics();
                this.WindowManager.DefaultDisplay.GetMetrics(dpmetrics);
                // DensityDpi is the screen density bucket in dots per inch, stored as an int.
                Global_Variables.CommonVariable.Android_ScreenDensity = (int)dpmetrics.DensityDpi;

                // 除手機可使用的高、寬度(顯示產品座面)
                Global_Variables.CommonVariable.Android_ScreenHeight_Coefficient = Math.Round(Convert.ToDouble(Global_Variables.CommonVariable.Android_ScreenHeight) / 960, 2, MidpointRounding.AwayFromZero);
                // Each coefficient is a ratio against a 960 x 540 reference size and a 240 dpi
                // reference density, rounded to two decimals with midpoints away from zero. For
                // example, a 1280 px height gives 1280/960 = 1.333 → 1.33, a 1080 px width gives
                // 2.00, and 480 dpi gives 2.00.
                Global_Variables.CommonVariable.Android_ScreenWidth_Coefficient = Math.Round(Convert.ToDouble(Global_Variables.CommonVariable.Android_ScreenWidth) / 540, 2, MidpointRounding.AwayFromZero);
                // 除手機解析度(設定產品字型Size)
                Global_Variables.CommonVariable.Android_ScreenDensity_Coefficient = Math.Round(Convert.ToDouble(Global_Variables.CommonVariable.Android_ScreenDensity) / 240, 2, MidpointRounding.AwayFromZero);

                // The receiver is registered before anything is sent so that replies are not
                // missed. Because the filter also lists XHPADINFO and XHPDACHECK, the receiver
                // also matches the two broadcasts sent here, so whichever intent with those
                // actions arrives first fills the still-empty globals. A failure here is swallowed
                // and StartCheck still starts, but it then waits the full poll time.
                try
                {
                    IntentFilter aIntentFilter = new IntentFilter();
                    aIntentFilter.AddAction(XHSystemServer.XHSETPAD);
                    aIntentFilter.AddAction(XHSystemServer.XHPADINFO);
                    aIntentFilter.AddAction(XHSystemServer.XHPDACHECK);

                    // Kept in a field so button1_Click and StartCheck can unregister this same
                    // instance later.
                    _registered_broadcastreceiver = new Registered_broadcastreceiver();
                    RegisterReceiver(_registered_broadcastreceiver, aIntentFilter);
                    // 發送 廣播
                    Intent intent = new Intent();
                    // SHRESHCHECK is sent with no extras. The reply with the XHSETPAD action
                    // carries the values the receiver reads.
                    intent.SetAction(XHSystemServer.SHRESHCHECK);
                    SendBroadcast(intent);

                    Intent intent2 = new Intent();
                    intent2.SetAction(XHSystemServer.XHPADINFO);
                    // The extra key is the string form of XHSystemString.SystemVersionSeries. The
                    // receiver reads the same key back on the XHPADINFO and XHPDACHECK branches.
                    intent2.PutExtra(System.Convert.ToString(XHSystemString.SystemVersionSeries), System.Convert.ToString(Global_Variables.CommonVariable.Android_Version_Series));
                    SendBroadcast(intent2);

                    Intent intent3 = new Intent();
                    intent3.SetAction(XHSystemServer.XHPDACHECK);
                    intent3.PutExtra(System.Convert.ToString(XHSystemString.SystemVersionSeries), System.Convert.ToString(Global_Variables.CommonVariable.Android_Version_Series));
                    SendBroadcast(intent3);
                }
                catch
                {
                }

                // ***********
                // *   創建一個執行緒 --- 防止UI執行緒中途卡死
                // ***********
                System.Threading.Tasks.Task.Factory.StartNew(() => StartCheck(this));

            }
            catch
            {
            }
        }

        public bool SystemCheck()
        {
            try
            {
                // 連接資料庫 參數
                System.Data.SqlClient.SqlConnection SConn = new System.Data.SqlClient.SqlConnection(strConn);
                SConn.Open();
                // 增加可以申請的個數
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("UPDATE SysSetting SET XH_LoginCount = (select XH_LoginCount from SysSetting)+1 where (@Edition = CAST(XH_EDITION AS BINARY) COLLATE SQL_Latin1_General_CP1_CS_AS )", SConn);
                // The value has the form "Android_" + number + "_" + strSqlState + "_" + suffix +
                // "_" + series. For example, number 9012345, state "ST", suffix "A" and series "3"
                // give "Android_9012345_ST_A_3".
                cmd.Parameters.Add("@Edition", SqlDbType.VarChar).Value = "Android_" + Global_Variables.CommonVariable.Android_Number + "_" + strSqlState + "_" + Global_Variables.CommonVariable.Android_Version_Suffix + "_" + Global_Variables.CommonVariable.Android_Version_Series;
                cmd.ExecuteNonQuery();

                SConn.Close();
                cmd.Dispose();
                SConn.Dispose();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Used by every dialog shown before validation passes. The handler already runs on the UI
        /// thread, so RunOnUiThread runs the unregister at once, before Finish. An error from
        /// unregistering a receiver that was already removed is ignored.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                if (_registered_broadcastreceiver != null)
                {
                    // 在ＵＩ執行緒執行
                    this.RunOnUiThread(() =>
                    {
                        try
                        {
                            //卸載receiver
                            UnregisterReceiver(_registered_broadcastreceiver);
                        }
                        catch
                        {
                        }
                    });
                }
            }
            catch
            {
            }
            Finish();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so every widget or dialog change here is posted with
        /// RunOnUiThread and is not awaited. The context argument is this activity, and all dialogs
        /// are built with it.
        /// </summary>
        private void StartCheck(Context context)
        {
            try
            {
                // -------
                // 等待廣播
                // -------
                int int_i = 0;
                // Polls at most 50 times with a 100 ms sleep, so it waits about five seconds. It
                // stops early once StrDevName is set and either CheckStr or Edit3_string is set.
                // On timeout it simply continues with whatever values have arrived.
                for (int_i = 0; int_i < 50; int_i++)
                {
                    if ((Global_Variables.StrDevName != "" && Global_Variables.CheckStr != "") || (Global_Variables.StrDevName != "" && Edit3_string != ""))
                    {
                        break;
                    }
                    else
                    {
                        // Java.Lang.Thread.Sleep blocks only this worker thread, not the UI
                        // thread.
                        Java.Lang.Thread.Sleep(100);
                    }
                }

                // GetStringExtra returns null when the extra is missing, and the receiver stores
                // that directly, so it is normalised to an empty string here before the
                // comparisons.
                if (Edit3_string == null)
                {
                    Edit3_string = "";
                }
                // 尚未開通PDA程式 
                if ((Edit3_string == "" && Global_Variables.CheckStr == ""))
                {
                    // Neither value arrived within the wait, so the not-activated dialog is shown.
                    // The receiver stays registered until the button's button1_Click removes it.
                    this.RunOnUiThread(() =>
                    {
                        User_Dialog User_aDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        User_aDialog.SetTitle("程式當機原因");
                        User_aDialog.SetMessage("聯絡人-範例公司,電話:000-0000000#000");
                        User_aDialog.SetButton1("確定", button1_Click);
                        User_aDialog.SetCancelable(false);
                        User_aDialog.Show();
                    });

                    return;
                }

                // 只有E10才有權限回傳。
                if (Global_Variables.StrDevName != System.Convert.ToString(XHSystemName.ObtalorE10Runtime))
                {
                    // Startup continues only when StrDevName equals the string form of
                    // XHSystemName.ObtalorE10Runtime. Any other value, including an empty one left
                    // by a timeout while CheckStr did arrive, shows this dialog and returns.
                    this.RunOnUiThread(() =>
                    {
                        User_Dialog User_aDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        User_aDialog.SetTitle("程式當機原因");
                        User_aDialog.SetMessage("Sorry,系統訊息 - 請至Android市場重新下載。\n\n如果你有VPN,請先關閉VPN。");
                        User_aDialog.SetButton1("確定", button1_Click);
                        User_aDialog.SetCancelable(false);
                        User_aDialog.Show();
                    });
                    return;
                }
                try
                {
                    // Once the broadcast checks pass, the receiver is no longer needed. The
                    // unregister is only posted, and this thread goes on at once, so a late
                    // broadcast can still change the globals until the UI thread runs it.
                    if (_registered_broadcastreceiver != null)
                    {
                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                //卸載receiver
                                UnregisterReceiver(_registered_broadcastreceiver);
                            }
                            catch
                            {
                            }
                        });
                    }
                }
                catch
                {
                }

                // 塞選正確的 KEY 檔名稱
                String _CheckPathFileName = "";
                // The key file name carries the version suffix when there is one. For example,
                // suffix "B" gives KEYDIRECTORY + "B", and an empty suffix gives KEYDIRECTORY
                // alone.
                if (Global_Variables.CommonVariable.Android_Version_Suffix != "")
                {
                    _CheckPathFileName = XHSystemString.KEYDIRECTORY + Global_Variables.CommonVariable.Android_Version_Suffix;
                }
                else
                {
                    _CheckPathFileName = XHSystemString.KEYDIRECTORY;
                }

                // 驗證廣播接收是否正確
                bool checkstr_ok = false;
                // There are two ways to validate. A non-empty Edit3_string passes only when it
                // equals the string form of XHSystemName.ObtalorE10ModulePDACheck. Otherwise the
                // stored key file decides.
                if (Edit3_string != "")
                {
                    // The branch is entered only when Edit3_string equals that constant, so the
                    // number set just below is always the last seven characters of the constant's
                    // string form. It overwrites the value taken from the device id in OnCreate.
                    checkstr_ok = true;
                    if (Edit3_string == System.Convert.ToString(XHSystemName.ObtalorE10ModulePDACheck))
                    {
                        // 早上 11點 改(MEID使用)
                        Global_Variables.CommonVariable.Android_Number = Edit3_string.Substring(Edit3_string.Length - 7, 7);
                    }
                    else
                    {
                        checkstr_ok = false;
                    }
                }
                else
                {
                    // 看看檔案存在 判斷是否為授權檔案
                    if (System.IO.File.Exists(Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + System.Convert.ToString(XHSystemString.KEYSYSTEMDIRECTORY2) + _CheckPathFileName + System.Convert.ToString(XHSystemString.KEYSYSTEMFILEEXTENSIONNAME)))
                    {
                        Global_Variables.CommonVariable.Android_Number.ToCharArray();
                        Global_Variables.CommonVariable.Android_Version_Series.ToCharArray();
                        // The key file sits under the package folder without the suffix, plus
                        // KEYSYSTEMDIRECTORY2. It is the file that the READY button in the status
                        // dialog further down writes, using SetPassWord with the same 8795
                        // argument. Here its text is passed through GetPassWord with 8795 and then
                        // compared with the CheckStr received by broadcast.
                        string str;
                        // 授權碼保存
                        str = Global_Variables.CheckStr;
                        
                        // 讀取用户信息USER
                        string str2 = Global_Variables.FunctionSet.ReadFileTxt(this, _CheckPathFileName, Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + SdcardXA_REC_PRODUCT__REMOTEOFF, "" + System.Convert.ToString(XHSystemString.KEYSYSTEMFILEEXTENSIONNAME)).ToString();
                        // 判斷授權碼內容
                        str2 = Global_Variables.FunctionSet.GetPassWord(str2, 8795);
                        // 替換內容
                        string Edit3_string_value = str.Replace(" ", "").Replace("/", "").Replace(Global_Variables.FunctionSet.GetPassWord("PDAServer:", 0), "");
                        // Both sides have spaces, slashes and the GetPassWord("PDAServer:", 0)
                        // text removed before the comparison, so differences in those characters
                        // alone do not fail the match.
                        str2 = str2.Replace(" ", "").Replace("/", "").Replace(Global_Variables.FunctionSet.GetPassWord("PDAServer:", 0), "");
                        // Only an exact match after stripping sets checkstr_ok. A missing key file
                        // or a mismatch leaves it false, which leads to the server branch below.
                        if (Edit3_string_value == str2)
                        {
                            checkstr_ok = true;
                        }
                    }
                }

                // Reads the development SQL settings entry from the server settings file in the
                // working folder. A non-empty value is passed through GetPassWord three times,
                // with 2149, 14 and 6, and then split on '?'.
                try
                {
                    // 讀取開發人員用的資料庫參數 USER
                    String Read_DevelopmentUserData = Global_Variables.FunctionSet.ReadFileTxt(context, System.Convert.ToString(XHSystemString.DevelopmentUserDIRECTORY), Global_Variables.CommonVariable.CE_FileAddress_Path + System.Convert.ToString(XHSystemString.SERVERFILEEXTENSIONNAME), "");
                    // 判斷授權碼內容
                    if (Read_DevelopmentUserData != "")
                    {
                        Read_DevelopmentUserData = Global_Variables.FunctionSet.GetPassWord(Read_DevelopmentUserData, 2149);
                        Read_DevelopmentUserData = Global_Variables.FunctionSet.GetPassWord(Read_DevelopmentUserData, 14);
                        Read_DevelopmentUserData = Global_Variables.FunctionSet.GetPassWord(Read_DevelopmentUserData, 6);
                    }
                    // 替換內容
                    Read_DevelopmentUserData.ToCharArray();
                    // The fields are, in order, address, port, password, user and database. For
                    // example, "h?1433?x?u?d" gives five parts, and only the third part goes
                    // through GetPassWord with 3. An empty entry splits into one part, so index 1
                    // throws after XH_Server_Uri has been set to an empty string, and the other
                    // fields keep their earlier values.
                    string[] Read_DevelopmentUserData_arr = Read_DevelopmentUserData.Split('?');
                    Global_Variables.Struct_XHSQL.XH_Server_Uri = Convert.ToString(Read_DevelopmentUserData_arr[0]);
                    Global_Variables.Struct_XHSQL.XH_Server_Uri_Port = Convert.ToString(Read_DevelopmentUserData_arr[1]);
                    Global_Variables.Struct_XHSQL.XH_Server_Uri_PW = Global_Variables.FunctionSet.GetPassWord(Convert.ToString(Read_DevelopmentUserData_arr[2]), 3);
                    Global_Variables.Struct_XHSQL.XH_Server_Uri_User = Convert.ToString(Read_DevelopmentUserData_arr[3]);
                    try
                    {
                        // Has its own try so a four-part entry still loads. XH_Server_Uri_DataBase
                        // then keeps its earlier value.
                        Global_Variables.Struct_XHSQL.XH_Server_Uri_DataBase = Convert.ToString(Read_DevelopmentUserData_arr[4]);
                    }
                    catch { }
                }
                catch
                {
                }

                // The FTP entry is decoded the same way, with four '?' fields in the order
                // address, port, password and user. An empty or short entry throws partway
                // through, so earlier fields are set and the rest keep their old values, and the
                // error is ignored.
                try
                {
                    // 讀取FTP伺服器參數
                    String Read_FTPServerData = Global_Variables.FunctionSet.ReadFileTxt(context, XHSystemString.XHFTPDIRECTORY, Global_Variables.CommonVariable.CE_FileAddress_Path + System.Convert.ToString(XHSystemString.SERVERFILEEXTENSIONNAME), "");
                    // 判斷授權碼內容
                    if (Read_FTPServerData != "")
                    {
                        Read_FTPServerData = Global_Variables.FunctionSet.GetPassWord(Read_FTPServerData, 2149);
                        Read_FTPServerData = Global_Variables.FunctionSet.GetPassWord(Read_FTPServerData, 14);
                        Read_FTPServerData = Global_Variables.FunctionSet.GetPassWord(Read_FTPServerData, 6);
                    }
                    // 替換內容
                    Read_FTPServerData.ToCharArray();
                    string[] Read_FTPServerData_arr = Read_FTPServerData.Split('?');
                    Global_Variables.Struct_ServerFTP.FTP_Uri = Convert.ToString(Read_FTPServerData_arr[0]);
                    Global_Variables.Struct_ServerFTP.FTP_Uri_Port = Convert.ToString(Read_FTPServerData_arr[1]);
                    Global_Variables.Struct_ServerFTP.FTP_Uri_PW = Global_Variables.FunctionSet.GetPassWord(Convert.ToString(Read_FTPServerData_arr[2]), 3);
                    Global_Variables.Struct_ServerFTP.FTP_Uri_User = Convert.ToString(Read_FTPServerData_arr[3]);
                }
                catch{}
                
                // 主秘碼 開發秘碼 不執行SQL
                if (!checkstr_ok)
                {
                    // 讀取開發人員用的資料庫參數 USER
                    strSqlState = Global_Variables.FunctionSet.ReadFileTxt(context, XHSystemString.SQLSTATEDIRECTORY, Global_Variables.CommonVariable.CE_FileAddress_Path + System.Convert.ToString(XHSystemString.SERVERFILEEXTENSIONNAME), "");

                    // 判斷SQLAZURE或SERVER有無手動修正,嘗試 Ping
                    if (Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_XHSQL.XH_Server_Uri, Global_Variables.Struct_XHSQL.XH_Server_Uri_Port, false))
                    {

                        // Reached only when neither check passed. Connecting requires Ping_IP on
                        // the configured address and port to succeed first. When the address
                        // equals XHSystemString.PingIP, the port is cleared and left out.
                        // Otherwise a non-empty port is appended after a comma, so "srv" and
                        // "1433" give "srv,1433".
                        string str3 = "";
                        if (Global_Variables.Struct_XHSQL.XH_Server_Uri == XHSystemString.PingIP )
                        {
                            Global_Variables.Struct_XHSQL.XH_Server_Uri_Port = "";
                        }
                        else if (Global_Variables.Struct_XHSQL.XH_Server_Uri_Port != "")
                        {
                            str3 = "," + Global_Variables.Struct_XHSQL.XH_Server_Uri_Port;
                        }

                        // Initial Catalog takes XH_Server_Uri_User and User ID takes
                        // XH_Server_Uri_DataBase, so the fourth and fifth fields of the settings
                        // entry are used that way. Network Library=DBMSSOCN selects TCP/IP.
                        strConn = "Data Source=" + Global_Variables.Struct_XHSQL.XH_Server_Uri + str3 + ";Network Library=DBMSSOCN;Initial Catalog=" + Global_Variables.Struct_XHSQL.XH_Server_Uri_User + ";Integrated Security=false;User ID=" + Global_Variables.Struct_XHSQL.XH_Server_Uri_DataBase + ";Password=" + Global_Variables.Struct_XHSQL.XH_Server_Uri_PW + ";";

                        // 查詢資料庫
                        System.Data.SqlClient.SqlConnection SConn = new System.Data.SqlClient.SqlConnection(strConn);
                        // Opening the connection blocks this worker thread. A failure here is not
                        // caught locally, so it reaches the outer catch and is reported through
                        // MessgeError.
                        SConn.Open();
                        // A row matches only when XH_EDITION equals both @SqlState and @Edition
                        // under case-sensitive binary comparison. @Edition here leaves out
                        // strSqlState: it is "Android_" + number + "_" + suffix + "_" + series.
                        System.Data.SqlClient.SqlDataAdapter cmd = new System.Data.SqlClient.SqlDataAdapter("select XH_ID From SysSetting where CAST(@SqlState AS BINARY)=XH_EDITION COLLATE SQL_Latin1_General_CP1_CS_AS and (@Edition = CAST(XH_EDITION AS BINARY) COLLATE SQL_Latin1_General_CP1_CS_AS )", SConn);
                        cmd.SelectCommand.Parameters.Add("@SqlState", SqlDbType.VarChar).Value = strSqlState ?? "";
                        cmd.SelectCommand.Parameters.Add("@Edition", SqlDbType.VarChar).Value = "Android_" + Global_Variables.CommonVariable.Android_Number + "_" + Global_Variables.CommonVariable.Android_Version_Suffix + "_" + Global_Variables.CommonVariable.Android_Version_Series;

                        DataTable dt = new DataTable();
                        cmd.Fill(dt);
                        SConn.Close();

                        // 判斷是否有搜尋到   
                        string SendState = "";
                        // At least one matching row means the device has already applied, so the
                        // status dialog is shown. No row leads to the apply dialog in the else
                        // branch.
                        if (dt.Rows.Count > 0)
                        {
                            string XH_SENDEDITION = Convert.ToDateTime(dt.Rows[0]["XH_SENDEDITION"]).ToString("yyyy/MM/dd HH:mm:ss");

                            // 確認管理者端是否看見手機編號
                            if (Convert.ToBoolean(dt.Rows[0]["XH_Boolean"]))
                            {
                                // A true XH_Boolean in the first row gives READY and anything else
                                // gives NOREADY. The lambda below captures SendState to choose
                                // what its second button does.
                                SendState = XHSystemString.READY;
                            }
                            else
                            {
                                SendState = XHSystemString.NOREADY;
                            }
                            // The dialog is posted to the UI thread. The worker then reaches the
                            // return below without waiting, and every button here ends in Finish.
                            this.RunOnUiThread(() =>
                            {
                                User_Dialog User_aDialog = new User_Dialog(context, Resource.Style.MyDialog);

                                System.Text.StringBuilder str = new StringBuilder();
                                str.AppendLine("您的手機編號" + Global_Variables.CommonVariable.Android_Number + "已提出申請。");
                                str.Append("您目前狀態\n" + SendState + "\n目前版本已過期\n(確認取消會開啟門號提供開通人員確認.請把螢幕截圖之後交給開通人員開啟)");
                                User_aDialog.SetMessage(str.ToString());
                                User_aDialog.SetButton1("確定", ApplyState_Click);
                                // With READY, this button writes the key file that the key-file
                                // check above reads on the next launch, then asks for a restart.
                                // With NOREADY, it only shows a notice. Any exception inside is
                                // swallowed, so the dialog closes with no further message.
                                User_aDialog.SetButton2("確認取消", (b, c) =>
                                {
                                    try
                                    {
                                        if (SendState == XHSystemString.READY)
                                        {
                                            Global_Variables.CommonVariable.Android_Number.ToCharArray();
                                            Global_Variables.CommonVariable.Android_Version_Series.ToCharArray();
                                            // 授權碼保存
                                            string key = Global_Variables.CheckStr;
                                            // CheckStr from the broadcast is encoded with
                                            // SetPassWord and 8795, the same argument the key-file
                                            // check later passes to GetPassWord.
                                            key = Global_Variables.FunctionSet.SetPassWord(key, 8795);
                                            // 寫入授權檔
                                            Global_Variables.FunctionSet.CreateTxt(context, _CheckPathFileName, key, Global_Variables.CommonVariable.Sdcard_Path + SdcardXA_REC_MAIN + this.PackageName + System.Convert.ToString(XHSystemString.KEYSYSTEMDIRECTORY2), System.Convert.ToString(XHSystemString.KEYSYSTEMFILEEXTENSIONNAME));

                                            User_Dialog User_aDialog2 = new User_Dialog(context, Resource.Style.MyDialog);
                                            User_aDialog2.SetMessage("授權檔已寫入,請重新啟動程式。");
                                            User_aDialog2.SetButton1("確定", KeySaved_Click);
                                            User_aDialog2.SetCancelable(false);
                                            User_aDialog2.Show();
                                        }
                                        else
                                        {
                                            User_Dialog User_aDialog2 = new User_Dialog(context, Resource.Style.MyDialog);
                                            User_aDialog2.SetMessage("管理者端尚未確認,請盡速詢問開通人員.");
                                            User_aDialog2.SetButton1("確定", NotReady_Click);
                                            User_aDialog2.SetCancelable(false);
                                            User_aDialog2.Show();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                });

                                User_aDialog.SetCancelable(false);

                                User_aDialog.Show();
                            });

                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                User_Dialog User_aDialog = new User_Dialog(context, Resource.Style.MyDialog);
                                User_aDialog.SetMessage("您的手機編號" + Global_Variables.CommonVariable.Android_Number + "達到申請上限。");
                                // This button calls SystemCheck synchronously on the UI thread,
                                // using the strConn built above. The true or false result only
                                // chooses which status text the follow-up dialog shows before
                                // ApplyResult_Click finishes the activity.
                                User_aDialog.SetButton2("申請", (b, c) =>
                                {
                                    try
                                    {
                                        string XHDevice_Edition = "";
                                        if (SystemCheck() == true)
                                        {
                                            // 執行申請
                                            XHDevice_Edition = XHSystemString.SATISFYDEVICEREQUIREMENTS;
                                        }
                                        else
                                        {
                                            // 執行申請
                                            XHDevice_Edition = XHSystemString.NOTMEETDEVICEREQUIREMENTS;
                                        }

                                        User_Dialog User_aDialog2 = new User_Dialog(context, Resource.Style.MyDialog);
                                        User_aDialog2.SetMessage("此功能已透過APP端執行關於你的手機" + XHDevice_Edition + "\n請盡速詢問開通人員.");
                                        User_aDialog2.SetButton1("確定", ApplyResult_Click);
                                        User_aDialog2.SetCancelable(false);
                                        User_aDialog2.Show();
                                    }
                                    catch
                                    {
                                    }
                                });
                                // The confirm button closes without applying. Only the second
                                // button calls SystemCheck.
                                User_aDialog.SetButton1("確定", NoRecord_Click);
                                User_aDialog.SetCancelable(false);
                                User_aDialog.Show();
                            });
                        }

                    }
                    else
                    {
                        // The ping failed, so no connection is attempted and strConn keeps its
                        // previous value.
                        this.RunOnUiThread(() =>
                        {
                            User_Dialog User_aDialog = new User_Dialog(context, Resource.Style.MyDialog);
                            User_aDialog.SetMessage("您的手機編號" + Global_Variables.CommonVariable.Android_Number + "網路不通!!。");
                            User_aDialog.SetButton1("確定", NetworkError_Click);
                            User_aDialog.SetCancelable(false);
                            User_aDialog.Show();
                        });


                    }

                    // The unvalidated branch always stops here, so the data loading below runs
                    // only after a successful check.
                    return;
                }

                // null值設置
                this.RunOnUiThread(() =>
                {
                    // From here on the device is validated. Progress values only increase, and
                    // each post is queued after the previous ones, so the bar moves forward in
                    // order.
                    progressBar1.Progress = 10;
                    textView1.Text = "正在檢查檔案...";
                });


                // Clears the shared selection settings so that no filter or column list from an
                // earlier session carries into the next screens.
                Global_Variables.Struct_SelectData.FilerList = "";
                Global_Variables.Struct_SelectData.IsSqlStringWhere = false;
                Global_Variables.Struct_SelectData.ShowColumnList = null;
                Global_Variables.Struct_SelectData.SqlString = "";
                // 抛棄轉檔
                Global_Variables.CommonVariable.System_IsPDA = true;
                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 15;
                    textView1.Text = "正在啟動連接庫...";
                });
                // 主資料庫連線參數
                Global_Variables.DataBaseConnection.SqliteConnInfo = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.InfoDirectory, ""));

                // 讀取資料庫設定檔
                Global_Variables.FunctionSet.ReadSqlMessage(context);

                // SqliteConnInfo is created before ReadSqlMessage and before the XH_Salt query,
                // which both use it through the shared connection set. The SQL Server connection
                // below is built from Struct_SqlMessage.Sql_DataBase after ReadSqlMessage has run.
                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 17;
                    textView1.Text = "正在讀取庫存檔...";
                });


                // Only moves the bar. The text set in the previous post stays.
                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 18;
                });

                // 抛棄轉檔
                Global_Variables.DataBaseConnection.SqliteConnXML = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.DataDirectory, ""));
                // 讀取商品資料庫
                Global_Variables.DataBaseConnection.SqliteConn = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.ProductDirectory, ""));
                // 禁止讀取列印
                Global_Variables.DataBaseConnection.SqliteConnPrint = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.PrintDirectory, ""));
                // 讀取SQL資料庫連線
                Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
                // 放棄轉資料
                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 20;
                    textView1.Text = "正在讀取資料數量...";
                });

                try
                {
                    // 判斷新版加密方式
                    if (Global_Variables.FunctionSet.Sqlite_ExecuteScalar(context, ConnectionType.SqliteConnInfo, "SELECT XH_Salt FROM SysSetting", false, 60, false, true).ToString() == "True")
                    {
                        // The flag is set only when XH_Salt reads back as the string "True". A
                        // missing column, a null result or a query error leaves it unchanged, and
                        // it is never set back to false here. Every FDataEncrypt.Decrypt call
                        // below receives this flag.
                        FDataEncrypt.IsNewSqlite_PWType = true;
                    }
                }
                catch
                {
                }

                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 30;
                    textView1.Text = "正在讀取登入檔...";
                });
                // 讀取商品訊息
                Global_Variables.CommonVariable.DataSet_XML_Message = new DataSet();
                // Each XH_PDAMessage group with a given XH_PDAMessageSN becomes its own table in
                // DataSet_XML_Message, named by the fifth argument. Later code here and elsewhere
                // looks the tables up by those names, so adding two tables with the same name
                // would make DataSet throw.
                if (IsRead_Message)
                {
                    // These first two loads have no try of their own. If either fails, StartCheck
                    // drops to the outer catch and the error dialog, and the later indexer reads
                    // of XHSYSTEMMESSAGE and SYSTEMMESSAGE rely on that.
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '4'", true, "XHSYSTEMMESSAGE", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '3'", true, "SYSTEMMESSAGE", 60, false, true));
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 35;
                        textView1.Text = "正在讀取訊息檔...";
                    });
                    // 讀取功能menu
                    try
                    {
                        // Only menu rows with XH_isStatus '1' are loaded. The DefaultView sort on
                        // XH_Sort DESC is copied back with ToTable so the stored table is
                        // physically in that order.
                        DataTable dt = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name,XH_URL,XH_MenuSN,XH_Sort,XHBaseType From XH_PDAMenu where XH_isStatus = '1'", true, "", 60, false, true);
                        try
                        {
                            try
                            {
                                // A failed sort, for example when the XH_Sort column is missing,
                                // is ignored and the rows stay in query order.
                                dt.DefaultView.Sort = "XH_Sort DESC";
                            }
                            catch
                            {
                            }
                            // The filter " 1 > 0 " is true for every row, so ToTable keeps all
                            // rows and only applies the sort.
                            dt.DefaultView.RowFilter = " 1 > 0 ";
                            dt = dt.DefaultView.ToTable();
                        }
                        catch
                        {
                            // Used when the filter or ToTable above throws. It tries the sort
                            // alone once more, and if that fails too, the unsorted table is added.
                            try
                            {
                                dt.DefaultView.Sort = "XH_Sort DESC";
                                dt = dt.DefaultView.ToTable();
                            }
                            catch
                            {
                            }
                        }
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(dt);
                        // Groups 0, 1 and 2 are loaded together into one table, so a caller tells
                        // them apart by XH_Code, not by table.
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN in ('0','1','2')", true, "", 60, false, true));
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '6'", true, "XHMESSAGE", 60, false, true));
                    }
                    catch
                    {
                    }
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 40;
                        textView1.Text = "正在讀取Menu檔...";
                    });
                    // Groups 7 to 39 are added one after another with no try. If any load fails,
                    // the rest of StartCheck is abandoned through the outer catch.
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '7'", true, "XHMODULEMESSAGE1", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '9'", true, "XHMODULEMESSAGE2", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '11'", true, "XHMODULEBUSINESS1", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '13'", true, "XHMODULEBUSINESS2", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '15'", true, "XHMODULEWH1", 60, false, true));
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 45;
                        textView1.Text = "正在讀取Module檔...";
                    });
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '17'", true, "XHMODULEWH2", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '19'", true, "XHMODULEPD", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '21'", true, "XHMODULEPD2", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '23'", true, "XHMODULECU", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '25'", true, "XHMODULECU2", 60, false, true));
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 50;
                        textView1.Text = "正在讀取Product檔...";
                    });
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '27'", true, "XHMODULECU3", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '29'", true, "XHMODULEUS", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '31'", true, "XHMODULEUS2", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '33'", true, "XHMODULEUS3", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '35'", true, "XHMODULEUS4", 60, false, true));
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 55;
                        textView1.Text = "正在讀取Customer檔...";
                    });
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '37'", false, "XHMODULEUS5", 60, false, true));
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '39'", false, "XHMODULETORE", 60, false, true));
                    // Within this try, the first failure among groups 41 to 49 skips the remaining
                    // ones. Groups 51 and 53 below each have their own try. The decrypt steps
                    // check Contains first, so missing tables are simply skipped.
                    try
                    {
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '41'", false, "XHMODULETORE2", 60, false, true));
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '43'", false, "XHMODULETORE3", 60, false, true));
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '45'", false, "XHMODULETORE4", 60, false, true));
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '47'", false, "XHMODULEBILL", 60, false, true));
                        Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '49'", false, "XHMODULEBILL2", 60, false, true));
                    }
                    catch { }
                    try { Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '51'", false, "XHMODULEBILL3", 60, false, true)); }
                    catch { }
                    try { Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Add(Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.SqliteConnXML, "select XH_Code,XH_Name From XH_PDAMessage where XH_PDAMessageSN = '53'", false, "XHMODULEBILL4", 60, false, true)); }
                    catch { }

                    // 解鎖
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULEBILL3"))
                    {
                        // Only the BILL3 and BILL4 tables are decrypted inside this block. The
                        // other encrypted groups are decrypted after the LoginActivity_Before hook
                        // is posted.
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULEBILL3"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULEBILL4"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULEBILL4"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                }
                // The hook is only queued on the UI thread. It can run while this worker is still
                // decrypting the tables below, so it must not rely on that decryption being
                // finished.
                this.RunOnUiThread(() =>
                {
                    if (IStart != null)
                    {
                        if (IStart != null)
                        {
                            IStart.LoginActivity_Before(this);
                        }
                    }
                });

                // 解鎖
                if (IsRead_Message)
                {
                    // Indexed without Contains because the two adds at the top of this block had
                    // no try, so they exist if control reached here.
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHSYSTEMMESSAGE"], FDataEncrypt.IsNewSqlite_PWType, "");
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 58;
                        textView1.Text = "正在讀取檔案...";
                    });
                    FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SYSTEMMESSAGE"], FDataEncrypt.IsNewSqlite_PWType, "");
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 60;
                        textView1.Text = "正在讀取Account檔...";
                    });
                    // Groups 41 to 49 may be missing after a partial failure, so each one is
                    // decrypted only when Contains finds it.
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULETORE2"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULETORE2"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULETORE3"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULETORE3"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 62;
                        textView1.Text = "正在讀取檔案...";
                    });
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULETORE4"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULETORE4"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 64;
                        textView1.Text = "正在讀取檔案...";
                    });
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULEBILL"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULEBILL"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 66;
                        textView1.Text = "正在讀取檔案...";
                    });
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables.Contains("XHMODULEBILL2"))
                    {
                        FDataEncrypt.Decrypt(Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XHMODULEBILL2"], FDataEncrypt.IsNewSqlite_PWType, "");
                    }
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 70;
                        textView1.Text = "正在讀取Bill檔...";
                    });
                    // 系統版本
                    Global_Variables.FunctionSet.ReadSysVersion(this);
                    // ReadSysVersion and LoginSetValue run only when the message tables were
                    // loaded, and they run after all decryption is done.
                    this.RunOnUiThread(() =>
                    {
                        progressBar1.Progress = 80;
                        textView1.Text = "正在讀取System檔...";
                    });
                    // 登入帳號
                    Global_Variables.FunctionSet.LoginSetValue(this);
                }
                // Queued last, so it runs after every earlier progress post. The activity itself
                // stays open unless GoTo_LoginActivity closes it.
                this.RunOnUiThread(() =>
                {
                    progressBar1.Progress = 100;
                    textView1.Text = "正在讀取檔案...";
                    if (IStart != null)
                    {
                        if (IStart != null)
                        {
                            IStart.GoTo_LoginActivity(this);
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Any uncaught error in StartCheck, including a failed SQL open or a missing
                // table, is shown through MessgeError on the UI thread. The receiver may still be
                // registered if the failure came before the unregister step.
                this.RunOnUiThread(() =>
                {
                    Global_Variables.FunctionSet.MessgeError(context, ex, "", "SystemStartActivity = ", "", true);
                });
            }
            
        }

        /// <summary>
        /// Fills the static Global_Variables.StrDevName, Global_Variables.CheckStr and Edit3_string
        /// from incoming intents. StrDevName and CheckStr follow a first-value-wins rule: null is
        /// first turned into an empty string, and only an empty value is overwritten. Actions are
        /// matched by a case-insensitive Contains on the action name, and the checks run in the
        /// order XHPADINFO, XHPDACHECK, XHSETPAD.
        /// </summary>
        public class Registered_broadcastreceiver : BroadcastReceiver
        {
            // 收到廣播時,會呼叫到該方法
            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    if (intent.Action.ToUpper().Contains(XHSystemServer.XHPADINFO.ToUpper()))
                    {
                        if (Global_Variables.StrDevName == null)
                        {
                            Global_Variables.StrDevName = "";
                        }
                        if (Global_Variables.StrDevName == "")
                        {
                            // GetStringExtra returns null when the extra is missing, so StrDevName
                            // can become null again. The next matching broadcast turns it back
                            // into an empty string and may fill it.
                            Global_Variables.StrDevName = intent.GetStringExtra(System.Convert.ToString(XHSystemString.SystemVersionSeries));
                        }
                        // 手機剛開機會無法取得門號
                        try
                        {
                            // Unlike the two globals, Edit3_string is overwritten on every
                            // XHPADINFO broadcast, even with null, so the last such broadcast
                            // decides its value.
                            Edit3_string = intent.GetStringExtra(System.Convert.ToString(XHSystemString.String__A));
                        }
                        catch
                        {

                        }
                    }
                    else if (intent.Action.ToUpper().Contains(XHSystemServer.XHPDACHECK.ToUpper()))
                    {
                        if (Global_Variables.CheckStr == null)
                        {
                            Global_Variables.CheckStr = "";
                        }
                        if (Global_Variables.CheckStr == "")
                        {
                            // CheckStr comes from the SystemVersionSeries extra on this action,
                            // the same key the activity itself sends with XHPDACHECK.
                            Global_Variables.CheckStr = intent.GetStringExtra(System.Convert.ToString(XHSystemString.SystemVersionSeries));
                        }
                    }
                    else if (intent.Action.ToUpper().Contains(XHSystemServer.XHSETPAD.ToUpper()))
                    {
                        try
                        {
                            if (Global_Variables.StrDevName == null)
                            {
                                Global_Variables.StrDevName = "";
                            }
                            if (Global_Variables.CheckStr == null)
                            {
                                Global_Variables.CheckStr = "";
                            }
                            if (Global_Variables.StrDevName == "")
                            {
                                // On XHSETPAD, StrDevName comes from the String__A extra, and
                                // CheckStr comes from the extra whose key is the SHRESHCHECK
                                // action string.
                                Global_Variables.StrDevName = intent.GetStringExtra(System.Convert.ToString(XHSystemString.String__A));
                            }
                            if (Global_Variables.CheckStr == "")
                            {
                                Global_Variables.CheckStr = intent.GetStringExtra(System.Convert.ToString(XHSystemServer.SHRESHCHECK));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each of the handlers from here down only closes the activity. Each is tied to one dialog
        /// in StartCheck so that dialog can be told apart, and none of them unregisters the
        /// receiver, which StartCheck has already removed before these dialogs appear.
        /// </summary>
        private void NotReady_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Bound to the follow-up dialog shown after the apply button has called SystemCheck.
        /// </summary>
        private void ApplyResult_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Bound to the confirm button of the status dialog, which closes without writing a key
        /// file.
        /// </summary>
        private void ApplyState_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Bound to the notice after the key file is written. The next launch then takes the
        /// key-file branch of the check.
        /// </summary>
        private void KeySaved_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Bound to the confirm button of the dialog shown when no matching SysSetting row exists.
        /// </summary>
        private void NoRecord_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Bound to the dialog shown when the server ping fails.
        /// </summary>
        private void NetworkError_Click(object sender, EventArgs e)
        {
            Finish();
        }
    }
}
