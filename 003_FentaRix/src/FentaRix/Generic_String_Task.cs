/*
 * A simpler AsyncTask wrapper with the same event pattern and no dialog or stop flag.
 * Event_RunInBackground fires once per string parameter, or once with null when there are none.
 * Event_PublishProgress receives each completed index, and Event_PostExecute receives "OK", or
 * "ERR" when a handler throws, in which case ErrorStr holds the message.
 */
using Android.Content;
using Android.OS;
using System;
using Android.App;

namespace FentaRix
{
    public class Generic_String_Task : AsyncTask<string, int, string>
    {
        // *************************************************************************************
        // 建構式
        // *************************************************************************************
        public Generic_String_Task(Android.Content.Context _context)
        {
            context = _context;
        }
        public Android.Content.Context context;
        // *************************************************************************************



        // *************************************************************************************
        // 事件處理
        // *************************************************************************************
        //*** RunInBackground ***
        public event EventHandler Event_RunInBackground;
        //*** 接收回傳值處理 ***
        public event EventHandler Event_PublishProgress;
        //*** PostExecute ***
        public event EventHandler Event_PostExecute;
        // *************************************************************************************



        // *************************************************************************************
        // 一開始執行(跑STOP燈號)
        // *************************************************************************************
        public string ErrorStr = "";
        /// <summary>
        /// No setup is done here and ErrorStr is not reset; any error text comes only from
        /// RunInBackground.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }




        // *************************************************************************************
        // 強制輸出
        // *************************************************************************************
        public void RunPublishProgress(params int[] values)
        {
            try
            {
                // Exceptions from PublishProgress are swallowed, so callers from any thread get no
                // error back.
                PublishProgress(values);
            }
            catch { }
        }




        // *************************************************************************************
        // 正在執行(執行內容在這裡)
        // *************************************************************************************
        protected override string RunInBackground(params string[] @params)
        {
            try
            {
                if (@params.Length > 0)
                {

                    // Each parameter is passed as the sender, and only its index is published
                    // after the handler returns, with no total; three parameters publish 0, 1 and
                    // 2.
                    for (int count = 0; count < @params.Length; count++)
                    {
                        if (Event_RunInBackground != null) Event_RunInBackground(@params[count], null);

                        //*** 回傳執行進度 ***
                        PublishProgress(count);
                    }
                }
                else { if (Event_RunInBackground != null) Event_RunInBackground(null, null); }
            }
            catch (Exception err)
            {
                // The first exception skips the remaining parameters and makes the result "ERR".
                ErrorStr = err.Message;
                return "ERR";
            }

            //*** 執行完成 ***
            return "OK";
        }



        // *************************************************************************************
        // 回傳進度處理
        // *************************************************************************************
        protected override void OnProgressUpdate(params int[] values)
        {
            try
            {
                base.OnProgressUpdate(values);


                //*** 呼叫傳送完就回來 ***
                if (Event_PublishProgress != null) Event_PublishProgress(values[0], null);



            }
            catch { }
        }


        // *************************************************************************************
        // 執行完成觸發
        // *************************************************************************************
        protected override void OnPostExecute(string result)
        {
            base.OnPostExecute(result);


            //*** 呼叫傳送完就回來 ***
            try { if (Event_PostExecute != null) Event_PostExecute(result, null); }
            catch { }



        }
    }
}
