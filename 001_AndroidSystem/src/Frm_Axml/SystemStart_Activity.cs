/*
 * The launcher activity puts native SQLite into serialized threading mode at start-up, then serves
 * the FentaRix start-up hooks. SetAndroidVersion copies the version strings into Global_Variables
 * and registers this app's user, serial-number and size/colour handlers. OpenSN and OpenColorSize
 * each ask LoginUtils.SoftControl for the software type. GoTo_LoginActivity hands over to
 * Login_Activity. The Back key asks for confirmation before the process is killed.
 */
using System;

using Android.App;
using Android.Runtime;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Mono.Data.Sqlite;

using FentaRix;
using XH_Login;
using AndroidSystem.SoftCode;
using AndroidSystem.Frm_Axml;
using System.Runtime.InteropServices;

using AndroidSystem.Type;
using XH_Bill;

using AndroidSystem.Type_SN;
using XH_Bill_SN;
using AndroidSystem.Type_FZ;
using MelriVia;

namespace AndroidSystem.Frm_Axml
{
    [Activity(MainLauncher = true, Icon = "@drawable/Software")]
    public class SystemStart_Activity : FentaRix.SystemStartActivity, FentaRix.IStartActivity
    {
        /// <summary>
        /// These are direct P/Invoke bindings to the native SQLite library, so the global
        /// configuration can be changed outside Mono.Data.Sqlite.
        /// </summary>
        [DllImport("libsqlite.so", EntryPoint = "sqlite3_shutdown")]
        internal static extern int sqlite3_shutdown();

        [DllImport("libsqlite.so", EntryPoint = "sqlite3_initialize")]
        internal static extern int sqlite3_initialize();



        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // SQLite accepts global configuration only before the library is initialized or after
            // it is shut down. Because of that, the order is shut down, configure, then initialize
            // again.
            sqlite3_shutdown();
            // In serialized mode, SQLite lets one connection be used from several threads.
            SqliteConnection.SetConfig(SQLiteConfig.Serialized);
            sqlite3_initialize();
            Global_Variables.IsDebugState = false;
        }
        #region IStartActivity
        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// IStartActivity reference.
        /// </summary>
        void IStartActivity.SetAndroidVersion(Context context)
        {
            Global_Variables.CommonVariable.Android_Version_Series = AndroidSystem.SoftCode.LoginUtils.Version_Series;
            Global_Variables.CommonVariable.Android_Version_Suffix = AndroidSystem.SoftCode.LoginUtils.Version_Suffix;

            User_ChangeClass.Set_I_User_Change(new IUser_Change());

            SN_ChangeClass.Set_ISNChange(new IUser_SN());

            SizeColor_ChangeClass.Set_ISizeColor(new IUser_SizeColor());
        }
        void IStartActivity.GoTo_LoginActivity(Context context)
        {
            // Calling Finish removes the start screen from the back stack, so Back on the login
            // screen does not return here.
            StartActivity(typeof(AndroidSystem.Login_Activity));
            Finish();
        }
        void IStartActivity.LoginActivity_Before(Context context)
        {
        }

        bool IStartActivity.OnCreate_Before(Context context)
        {
            return true;
        }
        /// <summary>
        /// Returns true only when SoftControl reports Serial; every other software type gives
        /// false.
        /// </summary>
        bool IStartActivity.OpenSN(Context context)
        {
            bool IsOpenSN = false;
            LoginUtils.SoftType softType = LoginUtils.SoftControl(context);
            if (softType == LoginUtils.SoftType.Serial)
            {
                IsOpenSN = true;
            }

            return IsOpenSN;
        }
        /// <summary>
        /// Returns true only for Clothing. Because SoftControl is called again here, this result
        /// and OpenSN's cannot both be true for the same software type.
        /// </summary>
        bool IStartActivity.OpenColorSize(Context context)
        {
            bool IsOpenColorSize = false;
            LoginUtils.SoftType softType = LoginUtils.SoftControl(context);
            if (softType == LoginUtils.SoftType.Clothing)
            {
                IsOpenColorSize = true;
            }
            return IsOpenColorSize;
        }

        bool IStartActivity.OpenBillCheck(Context context)
        {
            return true;
        }
        #endregion
        #region IDialogMethod
        /// <summary>
        /// A Back press on key-down is always consumed (true is returned), so the base class never
        /// closes the activity. Other keys go to the base handler.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down) //KeyCode 4
            {
                // Any exception while building or showing the dialog is swallowed, and the Back
                // press is still consumed.
                try
                {
                    User_Dialog alert = new User_Dialog(this, Resource.Style.Style_Dialog_Alert);
                    alert.SetTitle("提示");
                    alert.SetMessage("是否退出程序?");
                    alert.SetButton1("否", delegate
                    {
                        return;
                    }
                    );
                    alert.SetButton2("是", delegate
                    {
                       // Killing the process ends the whole app at once, not just this activity.
                       Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                    );
                   
                    alert.Show();
                }
                catch
                {
                }
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        #endregion
    }
}
