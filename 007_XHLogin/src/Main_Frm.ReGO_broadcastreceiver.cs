/*
 * Runs Main_Frm's menu actions: two uploads that each show a progress dialog and start a worker
 * thread, a database reconnect toggle, the password screen and a table save task. Several small
 * helpers close whatever dialog the shared progressDialog field holds. The nested receiver reacts
 * to each broadcast in two ways: it may start a database probe that gets one reconnect retry and a
 * watchdog thread with a 14-second limit, and it may reconnect a Bluetooth printer.
 * BackgroundTaskHost.LoadSettings reads two key files and the system values, then builds
 * Owner.MainShow_List from the extra menu items.
 */
namespace XH_Login
{
    using System;
    using Android.App;
    using Android.Bluetooth;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Widget;
    using Java.Lang;
    using Java.Net;
    using System.Data.SqlClient;
    using System.Threading;
    using XH_Bill;
    using MelriVia;
    using XH_Bill_SN;
    using FentaRix;
    using static FentaRix.Global_Variables;
    using XH_Message;
    using static SecureResources.ResourceStrings;
    using Debug = System.Diagnostics.Debug;
    using Exception = System.Exception;
    using Boolean = System.Boolean;
    using String = System.String;
    using Activity = Android.App.Activity;
    using DialogInterface = Android.Content.IDialogInterface;
    using Integer = Java.Lang.Integer;
    using Math = System.Math;
    using Object = System.Object;
    using Thread = System.Threading.Thread;
    using Type = System.Type;
    using Convert = System.Convert;
    using System.Data;

    public partial class Main_Frm : Activity
    {
        #region -- 事件 ——
        /// <summary>
        /// Stores a new non-cancelable horizontal dialog in the shared progressDialog field, which
        /// the dismiss helpers below close, and then runs Up_Error_Log on its own thread so the UI
        /// thread stays free.
        /// </summary>
        private void ShowErrorLogUpload(object e, EventArgs i)
        {
            progressDialog = new ProgressDialog(this);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressDialog.SetMessage(DecodeString(15166));
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            new Thread(new ThreadStart(this.Up_Error_Log)).Start();
        }

        /// <summary>
        /// Same pattern as the error-log upload, but the worker thread runs Up_Wince_db.
        /// </summary>
        private void ShowWinceDbUpload(object e, EventArgs i)
        {
            progressDialog = new ProgressDialog(this);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressDialog.SetMessage(DecodeString(15182));
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            new Thread(new ThreadStart(this.Up_Wince_db)).Start();
        }

        /// <summary>
        /// Works as a toggle on System_IsPDA. If the flag is false, it only sets the status text
        /// and turns the flag on. If the flag is true, it reopens SqlConn: on success the flag ends
        /// false, and on failure it ends true and an error message is shown.
        /// </summary>
        private void CheckDatabaseConnection(object e, EventArgs i)
        {
            if (!CommonVariable.System_IsPDA)
            {
                Main_state.Text = DecodeString(976);
                CommonVariable.System_IsPDA = true;
                return;
            }
            Boolean error = false;
            // The flag is cleared before the attempt, so it reads false while the connection is
            // being reopened, whatever the outcome.
            CommonVariable.System_IsPDA = false;

            try
            {
                // Close has its own try, so an exception from Close is ignored and Open still
                // runs.
                try
                {
                    DataBaseConnection.SqlConn.Close();
                }
                catch
                {
                }
                DataBaseConnection.SqlConn.Open();
            }
            catch
            {
                error = true;
            }
            // Only an exception from Open can set error, because the inner catch swallows any
            // exception from Close.
            if (!error)
            {
                CommonVariable.System_IsPDA = false;
                Main_state.Text = DecodeString(1320);
                return;
            }
            Main_state.Text = DecodeString(976);
            CommonVariable.System_IsPDA = true;
            FunctionSet.MessgeError(this, null, DecodeString(15200) , DecodeString(15228), "", true);
        }

        private void OpenChangePassword(object e, EventArgs i)
        {
            // Opens ChangeModulePwd with request code 0.
            Intent intent = new Intent(this, typeof(ChangeModulePwd));
            StartActivityForResult(intent, 0);
        }

        private void StartLoadTask(object e, EventArgs i)
        {
            // The Generic_Int_Task runs SaveTableToSqlServer as its background handler and
            // ShowSaveResult after it finishes. Both handlers are attached before Execute so that
            // neither event is missed.
            TableSaveTask saveTask = new TableSaveTask();
            saveTask._s_Task = new Generic_Int_Task(this, true, false, DecodeString(15146));
            saveTask._s_Task.Event_RunInBackground += new EventHandler(saveTask.SaveTableToSqlServer);
            saveTask._s_Task.Event_PostExecute_Event += new EventHandler(saveTask.ShowSaveResult);
            saveTask._s_Task.Execute();
        }

        /// <summary>
        /// Shows the error message before dismissing. Both steps share one try, so if MessgeError
        /// throws, the dialog is left open, and a null progressDialog is silently ignored.
        /// </summary>
        private void DismissDialogWithError()
        {
            try
            {
                FunctionSet.MessgeError(this, null, DecodeString(15240) , "", "", true);
                progressDialog.Dismiss();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closes whatever dialog progressDialog holds. A null field or a failed Dismiss is
        /// ignored.
        /// </summary>
        private void DismissDialog()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }
        }

        private void DismissProgress()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Identical in behaviour to DismissDialogWithError.
        /// </summary>
        private void ShowErrorAndDismiss()
        {
            try
            {
                FunctionSet.MessgeError(this, null, DecodeString(15240) , "", "", true);
                progressDialog.Dismiss();
            }
            catch
            {

            }
        }

        private void HideProgressDialog()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {
            }
        }

        private void CloseProgressDialog()
        {
            try
            {
                progressDialog.Dismiss();
            }
            catch
            {

            }

        }

        #endregion

        /// <summary>
        /// Probes the SQL Server connection when a broadcast arrives, and at most one probe runs at
        /// a time. The state below is shared between OnReceive, the task's event handlers and the
        /// watchdog thread.
        /// </summary>
        public class ReGO_broadcastreceiver : BroadcastReceiver
        {
            /// <summary>
            /// Non-null while a probe is running. OnReceive starts a probe only when this is null,
            /// and the watchdog sets it back to null when it ends.
            /// </summary>
            private Generic_Int_Task activeTask;
            /// <summary>
            /// Set by the post-execute handler and polled once a second by the watchdog thread.
            /// </summary>
            private Boolean taskFinished = false;
            /// <summary>
            /// Seconds counter used by the watchdog. OnReceive resets it to 1 for each new probe.
            /// </summary>
            private int retryCount = 1;
            /// <summary>
            /// The broadcast's context, which the watchdog casts to Activity so it can post the
            /// timeout toast on the UI thread.
            /// </summary>
            private Context receiverContext;
            #region -- 事件 ——
            /// <summary>
            /// Called on the UI thread when the watchdog's polling loop runs out before the task
            /// finishes.
            /// </summary>
            private void ShowTimeoutToast()
            {
                try
                {
                    Toast.MakeText(activeTask.context, DecodeString(17110), ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            /// <summary>
            /// Sets taskFinished first, so the watchdog stops whether or not the task failed. The
            /// toast appears only when the task left a non-empty ErrorStr.
            /// </summary>
            private void ShowTaskErrorToast(object  e, EventArgs i)
            {
                taskFinished = true;
                if (activeTask.ErrorStr != "")
                {
                    try
                    {
                        Toast.MakeText(activeTask.context, DecodeString(17158), ToastLength.Long).Show();
                    }
                    catch
                    {
                    }
                }
            }
            /// <summary>
            /// Runs on the task's background thread. A result with no rows counts as a lost
            /// connection, whether the query failed (its exception is swallowed) or simply returned
            /// nothing. In that case the connection is reset and the query is tried once more, and
            /// if that attempt is also empty, the method throws so the task ends with an error.
            /// </summary>
            private void QueryInBackground(object  e, EventArgs i)
            {
                DataTable dt=new DataTable ();
                try
                {
                    
                    SqlDataAdapter sda = new SqlDataAdapter(DecodeString(16698), DataBaseConnection.SqlConn);
                    // A 3-second timeout keeps each attempt short. Even two attempts plus the
                    // reset normally fit inside the watchdog's 14-second limit.
                    sda.SelectCommand.CommandTimeout = 3;
                    sda.Fill(dt);
                    

                }
                catch
                {

                }
                if (dt == null)
                {
                    dt = new DataTable();
                }
                if (dt.Rows.Count == 0)
                {
                    ((Activity)this.activeTask.context).RunOnUiThread(new Action(this.ShowReconnectingToast));

                    // Resets the connection before the single retry, so the second query uses it
                    // rather than the one that just failed.
                    FunctionSet.ReSet_SqlServer_Connection();
                    try
                    {
                        SqlDataAdapter sda = new SqlDataAdapter(DecodeString(16698), DataBaseConnection.SqlConn);
                        sda.SelectCommand.CommandTimeout = 3;
                        sda.Fill(dt);


                    }
                    catch
                    {

                    }
                    if (dt == null)
                    {
                        dt = new DataTable();
                    }
                    if (dt.Rows.Count == 0)
                    {
                        // Throwing here, rather than returning, is how a second failure is
                        // reported to the task.
                        throw new Exception(DecodeString(17204));
                    }
                    ((Activity)this.activeTask.context).RunOnUiThread(new Action(this.ShowReconnectedToast));
                }
            }

            private  void ShowReconnectingToast()
            {
                try
                {
                    Toast.MakeText(activeTask.context, DecodeString(17222), ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            private void ShowReconnectedToast()
            {
                try
                {
                    Toast.MakeText(activeTask.context, DecodeString(17238), ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            #endregion
            /// <summary>
            /// Has two independent parts, each with its own try, so a failure in the probe part
            /// never stops the Bluetooth reconnect.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    // Prevents overlapping probes. A broadcast that arrives while one is active
                    // skips the probe but still runs the Bluetooth part.
                    if (activeTask == null)
                    {
                        taskFinished = false;
                        retryCount = 1;
                        receiverContext = context;

                        // A probe runs only when System_IsPDA is false.
                        if (!CommonVariable.System_IsPDA)
                        {
                            activeTask = new Generic_Int_Task(context, true, false, DecodeString(17090));
                            activeTask.Event_PostExecute_Event += new EventHandler(ShowTaskErrorToast);
                            activeTask.Event_RunInBackground += new EventHandler(QueryInBackground);
                            activeTask.Execute();

                            // The watchdog thread enforces the time limit and cleans up the task
                            // and its dialog afterwards.
                            new Thread(new ThreadStart(this.WaitForTaskAndDismiss)).Start();
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // A device with no Bluetooth adapter stops here.
                    if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter == null)
                    {
                        return;
                    }
                    // Reconnects only when every condition holds: a print object exists, a last
                    // printer name is set, the chat service and its current device exist, and the
                    // service is not already connected. It then reconnects to that same device.
                    if (CommonVariable.Bluetooth_Print != null && CommonVariable.Last_Printer_Name != "" && CommonVariable.BlueTooth_chatService != null && CommonVariable.BlueTooth_chatService.CurrDevice != null && !CommonVariable.BlueTooth_chatService.IsConnectState)
                    {
                        CommonVariable.BlueTooth_chatService.Connect(CommonVariable.BlueTooth_chatService.CurrDevice);
                    }
                }
                catch
                {

                }
            }
            /// <summary>
            /// Polls once per second. Trace: retryCount starts at 1, and if the task never
            /// finishes, it sleeps at counts 1 through 14 and reaches 15 after about 14 seconds, so
            /// the timeout toast appears. If taskFinished is seen earlier, the loop breaks with a
            /// count below 15 and no toast is shown.
            /// </summary>
            private void WaitForTaskAndDismiss()
            {
                try
                {
                    while (retryCount < 15)
                    {
                        if (taskFinished)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                        retryCount++;
                    }
                    if (retryCount >= 15)
                    {
                        ((Activity)this.receiverContext).RunOnUiThread(new Action(this.ShowTimeoutToast));
                    }
                    // The task is stopped, its dialog dismissed and the task disposed only when a
                    // dialog exists. activeTask is still cleared in every case, so the next
                    // broadcast can start a new probe.
                    if (activeTask != null && activeTask.U_ProgressBarDialog != null)
                    {
                        activeTask.IsStop = true;
                        activeTask.U_ProgressBarDialog.Dismiss();
                        activeTask.Dispose();
                    }
                    activeTask = null;
                }
                catch
                {
                    activeTask = null;
                }
            }
        }

        private sealed partial class BackgroundTaskHost
        {
            /// <summary>
            /// Must be set before LoadSettings runs, because its context and RunPublishProgress are
            /// used there.
            /// </summary>
            public Generic_Int_Task _Task;
            /// <summary>
            /// The form that receives the loaded lists, the extra menu items and the calls to
            /// DataEncrypt and Load_Main_Message.
            /// </summary>
            public Main_Frm Owner;

            /// <summary>
            /// Has an event-handler signature so it can be attached to a task event. Exceptions
            /// thrown outside its inner try blocks leave the method and reach the caller.
            /// </summary>
            internal void LoadSettings(object e, EventArgs i)
            {
                try
                {
                    string KeySn_File = "";
                    // The file text is decoded with GetPassWord and split on commas, and only the
                    // first three parts are used. For "a,b,c", APPID becomes a, MCHID b and KEY c.
                    // For "a,b", APPID and MCHID are set, then the index error is swallowed and
                    // KEY keeps its old value.
                    KeySn_File = FunctionSet.ReadFileTxt(_Task.context, DecodeString(15260), "", "");
                    KeySn_File = FunctionSet.GetPassWord(KeySn_File, 7456);
                    if (KeySn_File != "")
                    {
                        string[] Strs = KeySn_File.Split(',');
                        WxPayConfig.APPID = Strs[0].ToString();
                        WxPayConfig.MCHID = Strs[1].ToString();
                        WxPayConfig.KEY = Strs[2].ToString();
                    }
                }
                catch
                {
                }
                try
                {
                    string KeySn_File = "";
                    // Same format and partial-update behaviour as the first file, but with a
                    // different key, and the values fill the CommonVariable payment fields.
                    KeySn_File = FunctionSet.ReadFileTxt(_Task.context, DecodeString(15274), "", "");
                    KeySn_File = FunctionSet.GetPassWord(KeySn_File, 8521);
                    if (KeySn_File != "")
                    {
                        string[] Strs = KeySn_File.Split(',');
                        CommonVariable.Pay_APPID = Strs[0].ToString();
                        CommonVariable.Pay_MCHID = Strs[1].ToString();
                        CommonVariable.Pay_MCHKEY = Strs[2].ToString();
                    }
                }
                catch
                {
                }
                Owner.MainShow_List = FunctionSet.Get_SystemValue(DecodeString(15304)).ToString();

                Owner.SystemSet_List = FunctionSet.Get_SystemValue(DecodeString(15332)).ToString();

                // Both lists are required. An empty value throws and ends LoadSettings before any
                // menu building starts.
                if (Owner.MainShow_List == "")
                {
                    throw new Exception(DecodeString(15358));
                }
                if (Owner.SystemSet_List == "")
                {
                    throw new Exception(DecodeString(15378));
                }
                // Two fixed substitutions are applied to SystemSet_List, each to every occurrence.
                Owner.SystemSet_List = Owner.SystemSet_List.Replace(DecodeString(15402), DecodeString(15420));
                Owner.SystemSet_List = Owner.SystemSet_List.Replace(DecodeString(15444), DecodeString(15460));

                bool IsShow = false;
                // IsShow is filled by reference and later decides whether the _Str entry is added.
                User_ChangeClass.IsShow_Pay(ref IsShow);

                string fontsize = FunctionSet.Get_DefValue(DecodeString(15574));

                User_ChangeClass.Set_DefaultFrm_Message();
                if (fontsize != "")
                {
                    // Convert.ToInt16 throws on text that is not numeric or outside the short
                    // range. That exception is not caught here.
                    CommonVariable.System_TextSize = Convert.ToInt16(fontsize);
                }
                try
                {
                    // Turns the flag on only when the scalar's text equals the expected value. Any
                    // exception, including a null result, leaves the flag unchanged.
                    if (FunctionSet.Sqlite_ExecuteScalar(_Task.context, ConnectionType.System_DB, DecodeString(15586), false, 60).ToString() == DecodeString(2376))
                    {
                        FDataEncrypt.IsNewSqlite_PWType = true;
                    }
                }
                catch
                {
                }
                // CommonVariable.IsED makes DataEncrypt run only while the flag is still false,
                // and it is set afterwards.
                if (!CommonVariable.IsED)
                {
                    Owner.DataEncrypt(_Task.context, _Task);
                    CommonVariable.IsED = true;
                }
                
                Owner.Load_Main_Message(_Task.context);
                try
                {
                    // When IMain is null, every ExtraMenuItem keeps its prior value. If one
                    // Set_Obj call throws, the remaining calls are skipped, but items already
                    // filled stay set.
                    if (Global_Variables.IMain != null)
                    {
                        Global_Variables.IMain.Set_Obj1(Owner, ref Owner.ExtraMenuItem1);
                        Global_Variables.IMain.Set_Obj2(Owner, ref Owner.ExtraMenuItem2);
                        Global_Variables.IMain.Set_Obj3(Owner, ref Owner.ExtraMenuItem3);
                        Global_Variables.IMain.Set_Obj4(Owner, ref Owner.ExtraMenuItem4);
                        Global_Variables.IMain.Set_Obj5(Owner, ref Owner.ExtraMenuItem5);
                        Global_Variables.IMain.Set_Obj6(Owner, ref Owner.ExtraMenuItem6);
                        Global_Variables.IMain.Set_Obj7(Owner, ref Owner.ExtraMenuItem7);
                        Global_Variables.IMain.Set_Obj8(Owner, ref Owner.ExtraMenuItem8);
                        Global_Variables.IMain.Set_Obj9(Owner, ref Owner.ExtraMenuItem9);
                        // On the IsSISS system, the tenth item is a fixed string and Set_Obj10 is
                        // not called.
                        if (User_ChangeClass.IsSISS_System())
                        {
                            Owner.ExtraMenuItem10 = DecodeString(17258);
                        }
                        else
                        {
                            Global_Variables.IMain.Set_Obj10(Owner, ref Owner.ExtraMenuItem10);
                        }
                    }
                   
                }
                catch
                {
                   
                }

                string _Str = "";
                if (IsShow)
                {
                    _Str = _Str + DecodeString(15480);
                }

                string _Str1 = "";
                // Each non-empty item, taken in order 1 to 10, is wrapped in the same prefix and
                // suffix. With only items 1 and 3 set, _Str1 holds
                // prefix+item1+suffix+prefix+item3+suffix.
                if (Owner.ExtraMenuItem1 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem1 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem2 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem2 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem3 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem3 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem4 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem4 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem5 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem5 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem6 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem6 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem7 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem7 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem8 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem8 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem9 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem9 + DecodeString(15500);
                }
                if (Owner.ExtraMenuItem10 != "")
                {
                    _Str1 = _Str1 + DecodeString(8470) + Owner.ExtraMenuItem10 + DecodeString(15500);
                }
                // If the marker is present, the menu items and then the pay entry are inserted
                // before every occurrence of the marker, because Replace changes them all. If it
                // is absent, they are appended at the end.
                if (Owner.MainShow_List.Contains(DecodeString(15510)))
                {
                    Owner.MainShow_List = Owner.MainShow_List.Replace(DecodeString(15510), _Str1 + _Str + DecodeString(15510));
                }
                else
                {
                    Owner.MainShow_List = Owner.MainShow_List + _Str1 + _Str;
                }

                Owner.MainShow_List = Owner.MainShow_List.Replace(DecodeString(15524), DecodeString(15540));

                // Reports progress to the task as the array {20, 20}.
                _Task.RunPublishProgress(new int[] { 20, 20 });
            }
        }
    }
}
