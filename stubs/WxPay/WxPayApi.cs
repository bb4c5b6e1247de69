// Stand-in for the WeChat Pay client's WxPayApi (barcode pay, order query, cancel, and the small pay
// form the bill screens show). No WeChat Pay service can be had here: every payment, query and cancel
// answers as the service does when a payment does not go through (return_code "FAIL").
using System;
using System.Threading;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public static class WxPayApi
    {
        /// <summary>The message every call answers with.</summary>
        const string NoService = "无法连接微信支付服务，支付未完成";

        /// <summary>Amount of the last payment attempt (as typed).</summary>
        public static string Pay_Money = "";

        /// <summary>Payment method of the last attempt.</summary>
        public static string Pay_Type = "";

        /// <summary>Result text of the last attempt.</summary>
        public static string Pay_Str = "";

        /// <summary>The answer to every call: the service could not be reached.</summary>
        static WxPayData Failed()
        {
            WxPayData result = new WxPayData();
            result.SetValue("return_code", "FAIL");
            result.SetValue("return_msg", NoService);
            result.SetValue("err_code_des", NoService);
            return result;
        }

        static bool Paid(WxPayData result)
        {
            return result.IsSet("return_code") && result.GetValue("return_code").ToString() == "SUCCESS"
                && result.IsSet("result_code") && result.GetValue("result_code").ToString() == "SUCCESS";
        }

        /// <summary>A new merchant order number: the time to the second and 18 random hex digits (32 characters).</summary>
        public static string GenerateOutTradeNo()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 18);
        }

        /// <summary>Barcode (payer's code) payment of the order in inputObj, waiting at most timeOut seconds.</summary>
        public static WxPayData Micropay(Context context, WxPayData inputObj, int timeOut)
        {
            return Failed();
        }

        /// <summary>Barcode payment with the payer's code authCode, waiting at most timeOut seconds.</summary>
        public static WxPayData MicroPay(WxPayData inputObj, int timeOut, string authCode)
        {
            inputObj.SetValue("auth_code", authCode);
            return Failed();
        }

        /// <summary>
        /// Asks for the state of an order. tradeState: 1 final (paid or failed), 2 still paying,
        /// 0 no answer (as here).
        /// </summary>
        public static WxPayData Query(string out_trade_no, out int tradeState)
        {
            tradeState = 0;
            return Failed();
        }

        /// <summary>Cancels an order; false when the cancel did not go through (as here).</summary>
        public static bool Cancel(string out_trade_no, int depth)
        {
            return false;
        }

        /// <summary>
        /// Builds the pay form the callers put in a dialog: the info text (when given), the amount
        /// field and the payer's code field, handed back through money and payCode. Every caller
        /// passes selectType false; the form offers no choice of method.
        /// </summary>
        public static LinearLayout Pay_SelectType(Context context, bool selectType, string info, ref EditText money, ref EditText payCode)
        {
            LinearLayout layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            if (!string.IsNullOrEmpty(info))
            {
                TextView infoText = new TextView(context);
                infoText.Text = info;
                layout.AddView(infoText);
            }
            if (money == null) money = new EditText(context);
            if (payCode == null) payCode = new EditText(context);

            TextView moneyLabel = new TextView(context);
            moneyLabel.Text = "金额:";
            layout.AddView(moneyLabel);
            money.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            money.SetSingleLine();
            layout.AddView(money);

            TextView payCodeLabel = new TextView(context);
            payCodeLabel.Text = "付款码:";
            layout.AddView(payCodeLabel);
            payCode.Hint = "扫描或输入付款码";
            payCode.SetSingleLine();
            layout.AddView(payCode);
            return layout;
        }

        /// <summary>
        /// Charges money (the amount typed) through WeChat Pay. Returns { "1", "" } when paid,
        /// otherwise { "0", reason }; goNext and callback run only after a payment.
        /// </summary>
        public static string[] Pay(Context context, string opts, string nextButtonText, string body, EventHandler goNext, string money, EventHandler callback)
        {
            Pay_Money = money;
            Pay_Type = "微信支付";
            WxPayData data = new WxPayData();
            data.SetValue("body", body);
            data.SetValue("out_trade_no", GenerateOutTradeNo());
            WxPayData result = Micropay(context, data, 10);
            Pay_Str = result.Result_Message();
            if (Paid(result))
            {
                goNext?.Invoke(context, EventArgs.Empty);
                callback?.Invoke(Pay_Str, EventArgs.Empty);
                return new string[] { "1", "" };
            }
            return new string[] { "0", Pay_Str };
        }

        /// <summary>
        /// Charges the amount in moneyView with the payer's code in payCodeView, by the first of
        /// payTypes. Returns true when paid, and then runs printThread if printAfterPay; otherwise
        /// shows the reason and returns false.
        /// </summary>
        public static bool Pay_Main(Context context, View moneyView, string[] payTypes, View payCodeView,
            string appId, string mchId, string subMchId, string key, bool printAfterPay, bool directMerchant,
            string body, Thread printThread)
        {
            Pay_Money = (moneyView as TextView)?.Text ?? "";
            Pay_Type = payTypes != null && payTypes.Length > 0 ? payTypes[0] : "";
            WxPayData data = new WxPayData();
            data.SetValue("body", body);
            data.SetValue("out_trade_no", GenerateOutTradeNo());
            WxPayData result = MicroPay(data, 10, (payCodeView as TextView)?.Text ?? "");
            Pay_Str = result.Result_Message();
            if (Paid(result))
            {
                if (printAfterPay) printThread?.Start();
                return true;
            }
            Toast.MakeText(context, "支付失败！" + Pay_Str, ToastLength.Long).Show();
            return false;
        }
    }
}
