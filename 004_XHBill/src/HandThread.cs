using System;
using System.Data.SqlClient;
using Android.OS;

namespace XH_Bill
{
    /// <summary>
    /// 后台线程: runs a piece of work off the UI thread and hands its outcome back on the UI thread
    /// (Bill_Assemble_Activity: PC print thread, PC save thread). Written from its callers.
    /// </summary>
    public static class HandThread
    {
        /// <summary>Runs the work on a background thread; nothing is reported back.</summary>
        public static void StartThread(Action work)
        {
            new System.Threading.Thread(() => work()) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs the work on a background thread. Then, on the UI thread: complete when it ended normally, dbError when
        /// it failed with a database (SqlClient) error, error for any other failure. The progress callbacks (one per
        /// detail table) are the caller's to report through; HandThread itself does not call them.
        /// </summary>
        public static void StartThread(Action work, Action complete, Action<Exception> error, Action<Exception> dbError, params Action<int>[] progress)
        {
            Handler ui = new Handler(Looper.MainLooper);
            new System.Threading.Thread(() =>
            {
                try
                {
                    work();
                    if (complete != null) { ui.Post(complete); }
                }
                catch (SqlException ex)
                {
                    if (dbError != null) { ui.Post(() => dbError(ex)); }
                }
                catch (Exception ex)
                {
                    if (error != null) { ui.Post(() => error(ex)); }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
