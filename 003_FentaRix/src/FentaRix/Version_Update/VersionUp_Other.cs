/*
 * An Android activity that takes a server IP and port, remembers them in small text files and,
 * once confirmed, hands the download and install of a newer APK to UpdateManager2. OnCreate reuses
 * an FTP download layout, hides every field except IP and port, and pre-fills both from the saved
 * files. The button handler checks the input and asks for confirmation before StartUpdate runs.
 * StartUpdate keeps Wi-Fi and the CPU awake, saves the inputs, closes the database connections and
 * reacts to UpdateManager2 events with progress dialogs, the package installer and a forced exit.
 * The back key offers to leave with or without saving the inputs.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Content.PM;
using System.IO;

using Java.IO;
using ZXing;
using System.Resources;
using static FentaRix.Global_Variables;
using System.Runtime.InteropServices;
using Android.Net.Wifi;
using Android.Provider;

using Android.Net;
using Android.Net.Wifi.P2p;

using Java.Util.Zip;
using Android.Graphics;
using System.Runtime.CompilerServices;
using FentaRix.Version_Update;

namespace FentaRix.Version_Update
{
    /// <summary>
    /// Activity that drives an HTTP-based self-update; all UpdateManager2 callbacks are marshalled
    /// back onto its UI thread before touching views.
    /// </summary>
    [Activity(Label = "HTTP版本更新")]
    public class VersionUp_Other : Activity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VersionUp_Other()
        {
            
        }



        /// <summary>
        /// Held for the whole update; created lazily in SetWifiOn and set back to null by
        /// SetWifiPowerOff.
        /// </summary>
        public Android.Net.Wifi.WifiManager.WifiLock mWifiLock;
        /// <summary>
        /// Partial wake lock, so the CPU keeps running with the screen off; lifecycle mirrors
        /// mWifiLock.
        /// </summary>
        public Android.OS.PowerManager.WakeLock mWakeLock;
        private Button button_Down;
        private EditText edit_TargetIP;
        private EditText edit_TargetPort;
        private EditText edit_FTP_User;
        private EditText edit_FTP_Pw;
        private CheckBox checkBox_is_Zip;
        private EditText edit_FTP_Code;
        private ProgressDialog progressDialog;
        private string ftpPath = "";
        private bool flag = true;
        private List<string> packageList = new List<string>();  //记录已存在应用包名

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string __toBytesString__(int val)
        {
            return ((byte)(val & 0xff)).ToString() + "." + ((byte)((val >> 8) & 0xff)).ToString() + "." + ((byte)((val >> 16) & 0xff)).ToString() + "." + ((byte)((val >> 24) & 0xff)).ToString();
        }


        /// <summary>
        /// Creates the Wi-Fi lock once and acquires it on every call; any exception is swallowed so
        /// the update can go on without the lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWifiOn()
        {
            try
            {
                if (this.mWifiLock == null)
                {
                    //获得WifiManager
                    var _wifiManager = (WifiManager)GetSystemService(Context.WifiService);
                    //创建wifilock
                    this.mWifiLock = _wifiManager.CreateWifiLock("MyWifi_On_Lock");
                    //不设置为参考计数，可以有效避免忘记释放的情况
                    this.mWifiLock.SetReferenceCounted(false);
                }
                // Because the lock is not reference counted, repeated acquires do not stack and a
                // single Release undoes them all.
                this.mWifiLock.Acquire();
            }
            catch
            { }
        }

        /// <summary>
        /// Same pattern as SetWifiOn, but for a partial wake lock that keeps the CPU awake during
        /// the download.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPowerON()
        {
            try
            {
                if (this.mWakeLock == null)
                {
                    PowerManager _powerManager = (PowerManager)GetSystemService(Context.PowerService);
                    this.mWakeLock = _powerManager.NewWakeLock(WakeLockFlags.Partial, "MyWifi_On_Lock");
                    this.mWakeLock.SetReferenceCounted(false);
                }

                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Acquire();
                }
            }
            catch { }
        }

        /// <summary>
        /// Releases both locks and nulls the fields so the next SetWifiOn or SetPowerON builds
        /// fresh ones. In this class it runs only from the error dialog's button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWifiPowerOff()
        {
            try
            {
                if (this.mWakeLock != null)
                {
                    this.mWakeLock.Release();
                    this.mWakeLock = null;
                }

                if (this.mWifiLock != null)
                {
                    this.mWifiLock.Release();
                    this.mWifiLock = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the form from the shared FTP layout, leaving only the IP and port inputs visible.
        /// Everything runs in one try block, so a missing view silently skips the rest of the
        /// setup, including attaching the button's click handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetContentView(Resource.Layout.FTP_Down);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                FindViewById<TextView>(Resource.Id.FTP_Down_title_TextView).Text = "HTTP版本更新";
                ftpPath = CommonVariable.Sdcard_Path + "/FentaRix/" + this.PackageName + "/DownFiles.xml";

                button_Down = FindViewById<Button>(Resource.Id.FTP_Down_Btn);
                edit_TargetIP = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_IP); ;
                edit_TargetPort = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_Port);
                edit_FTP_User = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_User); ;
                edit_FTP_Pw = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_Pw);
                checkBox_is_Zip = FindViewById<CheckBox>(Resource.Id.FTP_Frm_IsZip);
                checkBox_is_Zip.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                edit_FTP_Pw = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_Pw);
                //获取输入ftp下载码控件
                try
                {
                    // Looked up in its own try so that a layout without the code field does not
                    // abort the remaining lookups.
                    edit_FTP_Code = FindViewById<EditText>(Resource.Id.FTP_Down_Edit_FTP_Code);
                    FindViewById<LinearLayout>(Resource.Id.FTP_Down_LinearLayout_FTP_Code);
                }
                catch
                { }

                //修改IP Port  字样
                try
                {
                    // Relabels the IP and port captions and hides the captions of the fields that
                    // are not used here.
                    TextView text_IP = FindViewById<TextView>(Resource.Id.textView_IP);
                    TextView text_Port = FindViewById<TextView>(Resource.Id.textView_Port);
                    TextView text_User = FindViewById<TextView>(Resource.Id.textView_User);
                    TextView text_Pw = FindViewById<TextView>(Resource.Id.textView_Pw);
                    TextView text_Code = FindViewById<TextView>(Resource.Id.textView_Code);

                    text_IP.Text = "FTP服务器IP";
                    text_Port.Text = "FTP服务器端口";
                    text_Pw.Visibility = ViewStates.Gone;
                    text_User.Visibility = ViewStates.Gone;
                    text_Code.Visibility = ViewStates.Gone;
                }
                catch
                { }

                // Limits the port field to digits.
                edit_TargetPort.InputType = Android.Text.InputTypes.ClassNumber;
                // Restores the values written by StartUpdate or by the back-key "no" choice; the
                // first launch has no files yet.
                edit_TargetPort.Text = FunctionSet.ReadFileTxt(this, "VersionUp_Other/IP_Port.txt", "", "");
                edit_TargetIP.Text = FunctionSet.ReadFileTxt(this, "VersionUp_Other/IP_IP.txt", "", "");
                edit_FTP_Code.Visibility = ViewStates.Gone;
                edit_FTP_Pw.Visibility = ViewStates.Gone;
                edit_FTP_User.Visibility = ViewStates.Gone;
                checkBox_is_Zip.Checked = false;

                checkBox_is_Zip.Visibility = ViewStates.Gone;
                button_Down.Text = "开始下载";//"開始下載";
                button_Down.Click += Btn_Down_Click;
            }
            catch {; }
        }

        /// <summary>
        /// Rejects an IP or port that is empty or whitespace only, then asks for confirmation; only
        /// the second button starts the update, and the first button's handler does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Btn_Down_Click(object sender, EventArgs e)
        {
            try
            {
                if (edit_TargetIP.Text.Trim() == "" || edit_TargetPort.Text.Trim() == "")
                {
                    FunctionSet.MessgeError(this, null, "请检查参数是否完整", "", "", true);
                    return;
                }

                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("提示");
                dialog.SetMessage($"是否确定更新应用");//是否確定更新應用

                dialog.SetButton1($"确定", delegate
                {//確定
                });
                dialog.SetButton2($"更新", delegate
                {//更新
                    StartUpdate();
                });
                dialog.Show();
            }
            catch
            { }
        }

        /// <summary>
        /// Order matters here: locks first so the download survives screen-off, inputs saved so a
        /// restart pre-fills them, database connections closed, then events wired before
        /// showDownloadDialog starts the work. Any exception is swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartUpdate()
        {
            try
            {
                SetWifiOn();//设置WIFI常开
                SetPowerON();//保持CPU唤醒

                FunctionSet.CreateTxt(this, @"VersionUp_Other/IP_Port.txt", edit_TargetPort.Text, "", "");
                FunctionSet.CreateTxt(this, @"VersionUp_Other/IP_IP.txt", edit_TargetIP.Text, "", "");


                string temp_Dir = "";
                try
                {
                    // Uses the first segment of the package name, for example "com.abc.app" gives
                    // "com"; an empty first segment falls back to the full name.
                    temp_Dir = this.PackageName.Split('.')[0];
                }
                catch
                { }
                if (temp_Dir == "")
                {
                    temp_Dir = this.PackageName;
                }

                string tagert_TemFilePath = $"/fentarix/common/Temp/{edit_TargetIP.Text.Trim()}_{edit_TargetPort.Text.Trim()}/{temp_Dir}/";
                // All four SQLite connections are closed before the update and are not reopened
                // anywhere in this class.
                DataBaseConnection.SqliteConnInfo.Close();
                DataBaseConnection.SqliteConnPrint.Close();
                DataBaseConnection.SqliteConnXML.Close();
                DataBaseConnection.SqliteConn.Close();

                // Passes the remote temp path, the local FentaRix folder on the SD card, the
                // version file name and the APK path; the check properties are cleared right
                // after.
                UpdateManager2 AA = new UpdateManager2(this, tagert_TemFilePath, CommonVariable.Sdcard_Path + "/FentaRix/", $"VersionInfo.txt", "/VersionDownload/attachment.apk", "");
                AA.Check_Random = "";
                AA.Check_Suffix = "";

                // Download phase: replaces any open progress dialog with a "downloading" one. A
                // dismiss happens only when the sender is non-null, which assumes downloadDialog
                // already exists then.
                AA.SetEvent1 += (ss, ee) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (ss != null)
                        {
                            AA.downloadDialog.Dismiss();
                        }
                        AA.downloadDialog = ProgressDialog.Show(this, "提示", $"正在下载最新版本,请稍后");////確定
                    });
                };

                // Install phase: swaps the progress dialog and, when Setup_AppName is set, asks
                // the system to kill that package's background processes.
                AA.SetEvent2 += (ss, ee) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (ss != null)
                        {
                            AA.downloadDialog.Dismiss();
                        }
                        AA.downloadDialog = ProgressDialog.Show(this, "提示", $"更新应用");////確定
                        if (AA.Setup_AppName != "")
                        {
                            ActivityManager ac = (ActivityManager)this.GetSystemService(Context.ActivityService);
                            ac.KillBackgroundProcesses(AA.Setup_AppName);
                        }
                    });
                };

                // Finish phase: opens the package installer on the downloaded APK through a file
                // Uri, then shows a non-cancelable notice whose only button cleans up and ends
                // this process.
                AA.CloseEvent += (ss, ee) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (AA.Setup_ApkFilePath != "")
                        {
                            Android.Net.Uri apkUri = Android.Net.Uri.FromFile(new Java.IO.File(AA.Setup_ApkFilePath));
                            Intent install = new Intent(Intent.ActionView);
                            install.SetDataAndType(apkUri, "application/vnd.android.package-archive");
                            StartActivity(install);
                        }
                        // Runs on the UI thread, so the screen is frozen for two seconds before
                        // the notice appears.
                        System.Threading.Thread.Sleep(2000);



                        AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
                        alertDialog.SetIcon(global::Android.Resource.Drawable.IcDialogAlert);
                        alertDialog.SetTitle("新程序未安装完成，强制退出将影响程序更新，请再次手动启动该程序");//新應用程序安裝未完成，強制退出將影響程序升級，請再次手動啟動程序。

                        // Cleanup order: dismiss the progress dialog, recursively delete
                        // Setup_Del_FilePath, then kill the app's own process. Each step is
                        // guarded separately so one failure does not block the next.
                        alertDialog.SetNegativeButton("确定", new EventHandler<DialogClickEventArgs>(delegate
                        {
                            if (AA.Setup_Del_FilePath != "")
                            {
                                try
                                {
                                    AA.downloadDialog.Dismiss();
                                }
                                catch { }
                                try
                                {
                                    System.IO.Directory.Delete(AA.Setup_Del_FilePath, true);
                                }
                                catch { }
                            }
                            try
                            {
                                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                            }
                            catch { }
                        }));
                        alertDialog.SetCancelable(false);
                        alertDialog.Show();
                    });
                };

                // The progress dialog is dismissed from whatever thread raised the event; only the
                // error dialog is posted to the UI thread.
                AA.ErrorEvent += (ss, ee) =>
                {
                    if (AA.downloadDialog != null)
                    {
                        AA.downloadDialog.Dismiss();
                    }
                    RunOnUiThread(() =>
                    {
                        ShowErrorDialog();
                    });
                };

                //下载更新程序
                AA.showDownloadDialog(true);
            }
            catch
            { }
        }

        /// <summary>
        /// Non-cancelable, so the user must press its button, which is the only path that releases
        /// the Wi-Fi and wake locks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowErrorDialog()
        {
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetIcon(global::Android.Resource.Drawable.IcDialogAlert);
            alertDialog.SetTitle("错误 或 更新文件不存在");

            alertDialog.SetNegativeButton("确定", new EventHandler<DialogClickEventArgs>(ErrorDialog_Close_Click));
            alertDialog.SetCancelable(false);
            alertDialog.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ErrorDialog_Close_Click(object sender, DialogClickEventArgs e)
        {
            SetWifiPowerOff();//解除所有时常开功能
        }

        /// <summary>
        /// Returns true for the back press so the activity is not closed by default; the dialog
        /// decides instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool OnKeyDown(Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
        {
            //监控返回键
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("提示");
                dialog.SetMessage("是否放弃更新");//是否放棄更新


                dialog.SetButton1("确定", new EventHandler(Dialog_Abandon_Click));
                dialog.SetButton2("否", new EventHandler(Dialog_SaveAndExit_Click));
                dialog.Show();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Leaves without writing the current IP and port.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dialog_Abandon_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// Writes to the same two files StartUpdate uses, so the next OnCreate pre-fills these
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dialog_SaveAndExit_Click(object sender, EventArgs e)
        {
            FunctionSet.CreateTxt(this, @"VersionUp_Other/IP_Port.txt", edit_TargetPort.Text, "", "");
            FunctionSet.CreateTxt(this, @"VersionUp_Other/IP_IP.txt", edit_TargetIP.Text, "", "");
            this.Finish();
        }
    }





}
