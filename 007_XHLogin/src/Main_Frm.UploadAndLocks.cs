/*
 * Sends diagnostic files from the device to the FTP server and manages the Wi-Fi and CPU wake
 * locks held by the activity. Both upload methods first probe the SQL server address with Ping_IP
 * and show only a toast if that probe fails. Otherwise they close the SQLite connections that use
 * the files, size the shared progressDialog in kilobytes, and pass it by reference to FTP_UpLoad.
 * They then report the outcome through MessgeError and hide the dialog on the UI thread. The lock
 * helpers create each lock lazily in the mWifiLock and mWakeLock fields, ReleaseLocks clears those
 * fields, and OnDestroy calls ReleaseLocks when the activity ends.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using static FentaRix.Global_Variables;
using Global_Variables = FentaRix.Global_Variables;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {

        /// <summary>
        /// Uploads the error log database to the Error_Log folder under the upload directory, with
        /// a name built from Android_ and the device number. If the file is absent, a message says
        /// so and the dialog is still hidden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public void Up_Error_Log()
        {
            // The probe targets the SQL server address, not the FTP host used below. The toast is
            // posted through RunOnUiThread so this method can be called from a worker thread.
            if (!Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_XHSQL.XH_Server_Uri, FentaRix.Global_Variables.Struct_XHSQL.XH_Server_Uri_Port, false))
            {
                RunOnUiThread(delegate
                {
                    Toast.MakeText(this, "服务器群 IP或端口异常", ToastLength.Long).Show();
                });
            }
            else
            {
                try
                {
                    if (File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_Log.db"))
                    {
                        // Closed before the file is read so no open connection writes to it during
                        // the upload; this method does not reopen it afterwards.
                        if (Global_Variables.DataBaseConnection.SqliteCon_Error_Log.State == ConnectionState.Open)
                        {
                            Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Close();
                        }
                        // Length / 1024 is integer division, so the kilobyte count is truncated
                        // before Math.Round. For example, a 5000-byte file gives 4, and a file
                        // under 1024 bytes gives 0.
                        int max = Convert.ToInt32(Math.Round(Convert.ToDecimal((new FileInfo(Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_Log.db")).Length / 1024L), 2));
                        progressDialog.Progress = 0;
                        progressDialog.Max = max;
                        // FTP_UpLoad receives the dialog by reference so it can advance Progress
                        // against the Max set above.
                        if (!Global_Variables.FunctionSet.FTP_UpLoad(ref progressDialog, Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_Log.db", "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/上传照片/Error_Log/", "Android_" + Global_Variables.CommonVariable.Android_Number + "", Global_Variables.Struct_ServerFTP.FTP_Uri, Global_Variables.Struct_ServerFTP.FTP_Uri_Port, Global_Variables.Struct_ServerFTP.FTP_Uri_User, Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number))
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "手机错误日志上传失败", "", "", true);
                        }
                        else
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "手机错误日志上传成功", "", "", true);
                        }
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "手机无错误日志", "", "", true);
                    }
                    // Reached after the success, failure and no-file branches alike, so the dialog
                    // is hidden in each of them.
                    RunOnUiThread(delegate
                    {
                        progressDialog.Hide();
                    });
                }
                catch (Exception exception2)
                {
                    Exception exception = exception2;
                    // Any exception, including one from FileInfo or FTP_UpLoad, is reported with
                    // its message plus the extra folder and prefix arguments used only on this
                    // path, and then the dialog is hidden.
                    Global_Variables.FunctionSet.MessgeError(this, null, exception.Message, "CEMessageError/", "Up_Error_Log_", true);
                    RunOnUiThread(delegate
                    {
                        progressDialog.Hide();
                    });
                }
            }
        }

        /// <summary>
        /// Uploads CE_Data.db under a _DB_ name and CE_db_sqlite.db under a _DBI_ name to the
        /// upload folder. The shared connections are then reopened whatever the outcome, as long as
        /// the server probe passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public void Up_Wince_db()
        {
            if (!Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_XHSQL.XH_Server_Uri, FentaRix.Global_Variables.Struct_XHSQL.XH_Server_Uri_Port, false))
            {
                RunOnUiThread(delegate
                {
                    Toast.MakeText(this, "服务器群 IP或端口异常", ToastLength.Long).Show();
                });
            }
            else
            {
                try
                {
                    if (File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_db_sqlite.db"))
                    {
                        // Both connections are closed before the files are read and are reopened
                        // in the final try block.
                        if (Global_Variables.DataBaseConnection.SqliteConn.State == ConnectionState.Open)
                        {
                            Global_Variables.DataBaseConnection.SqliteConn.Close();
                        }
                        if (Global_Variables.DataBaseConnection.SqliteConnXML.State == ConnectionState.Open)
                        {
                            Global_Variables.DataBaseConnection.SqliteConnXML.Close();
                        }
                        // The progress limit comes from the size of CE_db_sqlite.db in whole
                        // kilobytes (4 for a 5000-byte file). It serves both uploads, because Max
                        // and Progress are set only here.
                        int max = Convert.ToInt32(Math.Round(Convert.ToDecimal((new FileInfo(Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_db_sqlite.db")).Length / 1024L), 2));
                        progressDialog.Progress = 0;
                        progressDialog.Max = max;
                        // The first dot-separated segment of the package name prefixes both remote
                        // names. For a package com.a.b it is com, and the empty string is kept if
                        // the index lookup throws.
                        string[] AppName = PackageName.Split('.');
                        string ReAppName = "";
                        try
                        {
                            ReAppName = AppName[0];
                        }
                        catch
                        {
                        }
                        // With ReAppName com, CE_CurrentPackage P and device number 7, this gives
                        // com_DB_P_Android_7_.
                        string PostDBName = ReAppName + "_DB_" + Global_Variables.CommonVariable.CE_CurrentPackage + "_Android_" + Global_Variables.CommonVariable.Android_Number + "_";
                        // A failed first upload is reported but does not stop the second one, and
                        // a successful first upload shows no message.
                        if (!Global_Variables.FunctionSet.FTP_UpLoad(ref progressDialog, Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_Data.db", "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/上传照片/", PostDBName, Global_Variables.Struct_ServerFTP.FTP_Uri, Global_Variables.Struct_ServerFTP.FTP_Uri_Port, Global_Variables.Struct_ServerFTP.FTP_Uri_User, Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number))
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "手机数据库CE_Data上传失败", "", "", true);
                        }
                        // The same pattern with _DBI_ gives the second file a name distinct from
                        // the first.
                        PostDBName = ReAppName + "_DBI_" + Global_Variables.CommonVariable.CE_CurrentPackage + "_Android_" + Global_Variables.CommonVariable.Android_Number + "_";
                        if (Global_Variables.FunctionSet.FTP_UpLoad(ref progressDialog, Global_Variables.CommonVariable.CE_FileAddress_Path + "CE_db_sqlite.db", "ftp://" + Global_Variables.Struct_ServerFTP.FTP_Uri + ":" + Global_Variables.Struct_ServerFTP.FTP_Uri_Port + "/上传照片/", PostDBName, Global_Variables.Struct_ServerFTP.FTP_Uri, Global_Variables.Struct_ServerFTP.FTP_Uri_Port, Global_Variables.Struct_ServerFTP.FTP_Uri_User, Global_Variables.Struct_ServerFTP.FTP_Uri_PW, Global_Variables.CommonVariable.Android_Number))
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "手机数据库CE_Data_Interface_JY上传成功", "", "", true);
                        }
                        else
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "手机数据库CE_Data_Interface_JY上传失败", "", "", true);
                        }
                    }
                    else
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "手机数据库不存在", "", "", true);
                    }
                    RunOnUiThread(delegate
                    {
                        progressDialog.Hide();
                    });
                }
                catch (Exception exception2)
                {
                    Exception exception = exception2;
                    // Unlike Up_Error_Log, this passes the exception object itself with an empty
                    // message.
                    Global_Variables.FunctionSet.MessgeError(this, exception, "", "CEMessageError/", "Up_Wince_db_", true);
                    RunOnUiThread(delegate
                    {
                        progressDialog.Hide();
                    });
                }
                // Runs after success, failure or a missing file and reopens only connections whose
                // state is Closed. Errors while reopening are ignored.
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
                catch
                {
                }
            }
        }

        /// <summary>
        /// Creates the Wi-Fi lock once, keeps it in mWifiLock and acquires it. Because reference
        /// counting is off, repeated calls hold a single lock that one Release frees. Any exception
        /// is swallowed, which can leave the lock unacquired.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void AcquireWifiLock()
        {
            try
            {
                if (mWifiLock == null)
                {
                    // The string wifi is the Context.WifiService key, and the cast matches the
                    // service it returns.
                    WifiManager wifi = (WifiManager)GetSystemService("wifi");
                    mWifiLock = wifi.CreateWifiLock("wmlocl");
                    mWifiLock.SetReferenceCounted(false);
                }
                mWifiLock.Acquire();
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Uses the same lazy pattern for a partial wake lock, which keeps the CPU running while
        /// the screen may switch off. Reference counting is off here too, so one Release undoes any
        /// number of Acquire calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void AcquireWakeLock()
        {
            try
            {
                if (mWakeLock == null)
                {
                    PowerManager powerManager = (PowerManager)GetSystemService("power");
                    mWakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "wmlocl");
                    mWakeLock.SetReferenceCounted(false);
                }
                // The null check guards the case where creating the lock above returned nothing.
                if (mWakeLock != null)
                {
                    mWakeLock.Acquire();
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Releases whichever locks exist and nulls the fields, so the acquire methods build fresh
        /// locks on their next call. Exceptions are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void ReleaseLocks()
        {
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
            catch (Exception exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        protected override void OnDestroy()
        {
            try
            {
                // Locks are released before base.OnDestroy so they are not held once the activity
                // is torn down. Exceptions from base.OnDestroy are also swallowed.
                ReleaseLocks();
                base.OnDestroy();
            }
            catch
            {
            }
        }

    }
}
