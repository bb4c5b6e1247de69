/*
 * Wraps an Android AsyncTask so that callers supply the work through events, passing data as the
 * sender with null EventArgs. Event_RunInUI fires before the work starts, Event_RunInBackground
 * fires once per string parameter (or once with null when there are none),
 * Event_PublishProgress_Event fires on every progress update, and Event_PostExecute_Event receives
 * 1 on completion or 0 on stop or error. When IsWait_Ctrl is set, a progress dialog opens at once
 * if IsWaitShow is true; otherwise a watcher thread opens it by publishing the -100/-100 pair once
 * a second has passed. IsStop, set by the dialog's cancel button, is checked between parameters,
 * and IsEnd, set in OnPostExecute, stops the watcher. The RunMessage and RunObj fields carry data
 * between handlers, and Clear_Data resets them.
 */
using Android.App;
using System;
using System.Threading.Tasks;


namespace FentaRix
{
    public partial class Generic_Int_Task : Android.OS.AsyncTask<string, int, int>
    {
        // *************************************************************************************
        // 建構式
        // *************************************************************************************
        public Generic_Int_Task(Android.Content.Context _context)
        {
            // This constructor leaves IsWait_Ctrl and IsCancelTask false, so no progress dialog is
            // ever shown.
            context = _context;
        }

        /// <summary>
        /// Start time taken in OnPreExecute; OutDateTimeShowProgressBar compares it against now.
        /// </summary>
        public DateTime StateTime;
        public User_ProgressBarDialog U_ProgressBarDialog;
        /// <summary>
        /// Turns on the dialog handling in OnPreExecute, OnProgressUpdate and OnPostExecute.
        /// </summary>
        bool IsWait_Ctrl = false;
        /// <summary>
        /// Written on the UI thread by the cancel button and read on the background thread before
        /// each parameter.
        /// </summary>
        public bool IsStop = false;                //*** 強制停止 ***
        public bool IsEnd = false;                 //*** 已結束(在OnPostExecute時更新) ***
        /// <summary>
        /// Decides whether the dialog gets a cancel button.
        /// </summary>
        bool IsCancelTask = false;
        public string Wait_Message = "";
        public Android.Content.Context context;
        /// <summary>
        /// True shows the dialog immediately; false waits one second and shows it only if the task
        /// is still running.
        /// </summary>
        public bool IsWaitShow;
        // *************************************************************************************

        // *************************************************************************************
        // 事件處理
        // *************************************************************************************
        //*** 來自使用視窗 ***
        public event EventHandler Event_RunInUI;    //Get From UI Data
        public string RunMessage1 = "";
        public string RunMessage2 = "";
        public string RunMessage3 = "";
        public string RunMessage4 = "";
        public string RunMessage5 = "";
        /// <summary>
        /// These start as empty strings, but Clear_Data sets them to null, so handlers may see
        /// either value.
        /// </summary>
        public object RunObj1 = "";
        public object RunObj2 = "";
        public object RunObj3 = "";
        public object RunObj4 = "";
        public object RunObj5 = "";

        //*** RunInBackground ***
        public event EventHandler Event_RunInBackground;
        //*** 接收回傳值處理 ***
        public event EventHandler Event_PublishProgress_Event;
        //*** PostExecute ***
        public event EventHandler Event_PostExecute_Event;
        // *************************************************************************************

        // *************************************************************************************
        // 兩個建構式
        // *************************************************************************************
        public Generic_Int_Task(Android.Content.Context _context, bool IsWait_Ctrl, bool IsCancelTask,
                                string WaitMessage = "")
        {
            try
            {
                context = _context;
                this.IsWait_Ctrl = IsWait_Ctrl;
                this.IsCancelTask = IsCancelTask;
                Wait_Message = WaitMessage;
            }
            catch { }
        }
        // **************************************************************************************

        // ***************************************************************
        // 清除變數
        // ***************************************************************
        public void Clear_Data()
        {
            // ErrorStr is also cleared, so a caller can reset everything before reusing the same
            // fields.
            ErrorStr = "";
            RunMessage1 = "";
            RunMessage2 = "";
            RunMessage3 = "";
            RunMessage4 = "";
            RunMessage5 = "";
            RunObj1 = null;
            RunObj2 = null;
            RunObj3 = null;
            RunObj4 = null;
            RunObj5 = null;
        }
        // ***************************************************************


        // *************************************************************************************
        // 一開始執行(跑STOP燈號)
        // *************************************************************************************
        public string ErrorStr = "";
        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            try
            {
                // Clears any previous error text; a failure anywhere in this method is recorded
                // here instead of being thrown.
                ErrorStr = "";
                //*** 呼叫傳送完就回來 ***

                if (Event_RunInUI != null) Event_RunInUI(null, null);


                //*** 控制 UI 迴轉提示要等待ˋ ***
                if (IsWait_Ctrl == true)
                {
                    if (IsWaitShow == true)
                    {
                        U_ProgressBarDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                        U_ProgressBarDialog.SetTitle("要求訊息");
                        U_ProgressBarDialog.IsShowBtn = IsCancelTask;


                        //*** 訊息不傳遞 就會挑過去 ***
                        string Message = Wait_Message ?? "";
                        // A null or empty Wait_Message falls back to the default waiting text.
                        if (Message == "") { Message = "資料處理中...請等待!"; }
                        U_ProgressBarDialog.SetMessage(Message);

                        //*** 可否取消執行 ***
                        if (IsCancelTask == true)
                        {
                            U_ProgressBarDialog.SetButton("取消", U_ProgressBarDialog_Click);
                        }
                        // The dialog cannot be dismissed by the back key; only OnPostExecute
                        // closes it, and the cancel button, when present, only sets IsStop.
                        U_ProgressBarDialog.SetCancelable(false);

                        //*** 呼叫進度顯示窗啟動，但不會影響到程式執行 ***
                        U_ProgressBarDialog.Show();
                    }
                    else
                    {
                        //*** 以時間來判斷，是否有沒關掉進度 ***
                        StateTime = DateTime.Now;
                        // Runs on a thread-pool thread, so the one-second wait does not block the
                        // UI thread.
                        Task.Factory.StartNew(() => OutDateTimeShowProgressBar());
                    }
                }
            }
            catch (Exception Err) { ErrorStr = Err.Message; }
        }


        // *************************************************************************************
        // 轉換 UI 進度條(超過1秒沒關閉執行完畢，就開啟進度條)
        // *************************************************************************************
        public void OutDateTimeShowProgressBar()
        {
            while (true)
            {
                if (IsEnd == true) { break; }
                // Checks every 100 ms. With StateTime at 10:00:00.000, the first check at or after
                // 10:00:01.000 publishes the sentinel once and returns. If IsEnd becomes true
                // first, the loop exits and no dialog appears.
                if (DateTime.Now.AddSeconds(-1) >= StateTime)
                {
                    RunPublishProgress(-100, -100);
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }

        }

        // *************************************************************************************
        // 強制輸出
        // *************************************************************************************
        public void RunPublishProgress(params int[] values)
        {
            // Exceptions from PublishProgress are swallowed, so the watcher thread never fails
            // because of them.
            try { PublishProgress(values); } catch { }
        }




        // *************************************************************************************
        // 正在執行(執行內容在這裡)
        // *************************************************************************************
        protected override int RunInBackground(params string[] @params)
        {
            try
            {
                // Returning 0 before the first handler call makes OnPostExecute report the task as
                // stopped.
                if (IsStop == true) { return 0; }

                if (@params.Length > 0)
                {

                    for (int count = 0; count < @params.Length; count++)
                    {
                        if (IsStop == true) { return 0; }
                        // Each parameter is passed as the sender, and progress is published after
                        // that handler returns. With three parameters the updates are (0,3), (1,3)
                        // and (2,3).
                        if (Event_RunInBackground != null) Event_RunInBackground(@params[count], null);

                        //*** 回傳執行進度 ***
                        PublishProgress(count, @params.Length);
                    }
                }
                else {
                    if (IsStop == true) { return 0; }
                    // With no parameters the handler runs once with a null sender, and no progress
                    // is published.
                    if (Event_RunInBackground != null) Event_RunInBackground(null, null); }
            }
            catch (Exception err)
            {
                // An exception thrown by a handler skips the remaining parameters; the result is 0
                // and the message is kept in ErrorStr.
                ErrorStr = err.Message;
                return 0;
            }

            //*** 執行完成 ***
            return 1;
        }


        // *************************************************************************************
        // 回傳進度處理
        // *************************************************************************************
        protected override void OnProgressUpdate(params int[] values)
        {
            try
            {
                base.OnProgressUpdate(values);

                try
                {
                    if (IsWait_Ctrl == true)
                    {
                        // The first value is the index just completed and the second is the total,
                        // unless both are -100, the watcher's signal to open the dialog.
                        int EndCount = values[0];
                        int AllCount = values[1];

                        //*** 第一次執行(換視窗) ***
                        if (EndCount == -100 && AllCount == -100)
                        {
                            U_ProgressBarDialog = new User_ProgressBarDialog(context, Resource.Style.MyDialog);
                            U_ProgressBarDialog.SetTitle("要求訊息");

                            //*** 訊息不傳遞 就會挑過去 ***
                            string Message = Wait_Message ?? "";
                            if (Message == "") { Message = "資料處理中...請等待!"; }
                            U_ProgressBarDialog.SetMessage(Message);

                            U_ProgressBarDialog.IsShowBtn = IsCancelTask;
                            //*** 可否取消執行 ***
                            if (IsCancelTask == true)
                            {
                                U_ProgressBarDialog.SetButton("取消", U_ProgressBarDialog_Click);
                            }
                            U_ProgressBarDialog.SetCancelable(false);

                            //*** 呼叫進度顯示窗啟動，但不會影響到程式執行 ***
                            U_ProgressBarDialog.Show();
                        }
                        else if (U_ProgressBarDialog != null)
                        {
                            // Shows the one-based count, so the update (1,3) displays 2/3; nothing
                            // is shown if no dialog has been created yet.
                            U_ProgressBarDialog.SetMessage("目前" + (EndCount + 1).ToString() + "/" + AllCount.ToString());
                        }
                    }
                }
                catch { }

                //*** 呼叫傳送完就回來 ***
                if (Event_PublishProgress_Event != null) Event_PublishProgress_Event(values[0], null);



            }
            catch { }
        }
        private void U_ProgressBarDialog_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Cancelling only raises the flag; the handler already running finishes, and
                    // the loop stops before the next parameter with result 0.
                    IsStop = true;
                }
                catch { }
            }
            catch { }
        }
        // *************************************************************************************



        // *************************************************************************************
        // 執行完成觸發
        // *************************************************************************************
        protected override void OnPostExecute(int result)
        {
            base.OnPostExecute(result);

            //*** 要求訊息結束 ***
            try
            {
                // Set before the dialog is closed so the watcher thread stops and cannot open a
                // dialog after the work is done.
                IsEnd = true;
                if (IsWait_Ctrl == true)
                {
                    if (U_ProgressBarDialog != null)
                    {
                        // Dismissed, disposed and nulled so that a late progress update finds no
                        // dialog to write to.
                        U_ProgressBarDialog.Dismiss();
                        U_ProgressBarDialog.Dispose();
                        U_ProgressBarDialog = null;
                    }
                }
            }
            catch { }

            //*** 呼叫傳送完就回來 ***
            try { if (Event_PostExecute_Event != null) Event_PostExecute_Event(result, null); }
            catch { }

        }
    }
}
