/*
 * Charges a scanned WeChat Pay barcode as an Android background task and reports the outcome as a
 * message string. RunInBackground submits a micropay request, polls the order while the payer is
 * still confirming, and tries to cancel the order if polling runs out. OnPostExecute then closes
 * the waiting dialog, shows the message as a toast and raises Pay_CloseEvent. Callers must set
 * context, Pay_total and Pay_BarCode before starting the task.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.OS;

namespace FentaRix
{
    public class WX_Pay_Task : AsyncTask<string, int, string>
    {
        #region 事件
        public event EventHandler Pay_CloseEvent;
        #endregion
        #region 聲明
        public User_ProgressBarDialog Wat_Dialog;//等待窗口
        public Context context;
        /// <summary>
        /// Decimal amount as text; "0" counts as unset and makes the background step return an
        /// empty string.
        /// </summary>
        public string Pay_total = "0";
        public string Pay_BarCode = "";
        #endregion
        #region 重寫方法
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }
        protected override string RunInBackground(params string[] @params)
        {
            string auth_code = "";
            try
            {
                if (Pay_BarCode == "" || Pay_total == "0") return "";
                var data = new WxPayData();
                data.SetValue("auth_code", Pay_BarCode);//微信支付授权码
                data.SetValue("body", "微信媒體屏");//商品描述
                // total_fee is in the smallest currency unit, so "12.34" becomes 1234.
                data.SetValue("total_fee", Convert.ToInt32(Convert.ToDecimal(Pay_total) * 100));//订单总金额
                data.SetValue("out_trade_no", WxPayApi.GenerateOutTradeNo());

                var result = WxPayApi.Micropay(context, data, 10);//提交被扫支付API
                if (!result.IsSet("return_code") || result.GetValue("return_code").ToString() == "FAIL") { auth_code = "调用微信支付API失败!"; return auth_code; }
                result.CheckSign();//验证支付结果
                auth_code = result.Result_Message();
                // Any non-empty message other than "用戶支付中" is final; only that message or an empty
                // one falls through to polling.
                if (auth_code == "支付成功") return auth_code;
                else if (auth_code != "" && auth_code != "用戶支付中") return auth_code;//系统異常，需要重新扫
                string out_trade_no = data.GetValue("out_trade_no").ToString();
                int count = 10;//循环查询10次
                // At most 10 queries; state 2 means still pending and waits 2 seconds, so polling
                // lasts about 20 seconds.
                while (count-- > 0)
                {
                    int trade_state = 0;
                    string message = WxPayApi.Query(out_trade_no, out trade_state).Result_Message();
                    if (trade_state == 2) System.Threading.Thread.Sleep(2000);//2秒后继续查询
                    else if (trade_state == 1) { if (message == "支付成功") return "交易完成"; else if (message != "") return message; }//系統異常，需要重新掃
                    else { if (message != "") return message; }
                }
                // If cancelling fails, the payment may already have gone through.
                if (!WxPayApi.Cancel(out_trade_no, 0))//請求撤銷訂單
                {
                    return "可能支付成功，查詢微信會員訂單";
                }
            }
            catch (System.Exception)
            {
                return "交易異常，請刷新頁面查詢";
            }
            // Reached after a successful cancel, returning the original micropay message.
            return auth_code;
        }

        //方法3：回調刷新進度顯示
        protected override void OnProgressUpdate(params int[] values)
        {
            base.OnProgressUpdate(values);
            //在調用publishProgress之后被調用，在ui thread執行
        }

        //方法4：收尾工作
        protected override void OnPostExecute(string result)
        {
            base.OnPostExecute(result);
            try { Wat_Dialog?.Dismiss(); } catch { }
            try { Toast.MakeText(context, result, ToastLength.Long).Show(); } catch { }
            // The event's sender is the result message and its arguments are null.
            try { Pay_CloseEvent?.Invoke(result, null); } catch { }
        }
        #endregion
    }
}
