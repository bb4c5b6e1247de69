// Stand-in for the WeChat Pay client's WxPayData: the key/value bag a payment request is built in and
// an answer is read from. No WeChat Pay service can be had here, so no answer ever carries a signature.
using System;
using System.Collections.Generic;

namespace FentaRix
{
    public class WxPayData
    {
        // Kept in key order, as the service's parameters are listed.
        readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public void SetValue(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>The value under key, or null when it is not set.</summary>
        public object GetValue(string key)
        {
            object value;
            values.TryGetValue(key, out value);
            return value;
        }

        public bool IsSet(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value != null;
        }

        /// <summary>
        /// Checks the answer's signature. Every answer here comes from the stand-in, not from a
        /// service, so none is signed and the check always fails (the callers catch it).
        /// </summary>
        public bool CheckSign()
        {
            throw new Exception("WxPayData: the answer carries no valid signature (no WeChat Pay service is reachable)");
        }

        /// <summary>
        /// The answer in words for the user: the service's message when the call failed,
        /// "支付成功" for a paid order, "用戶支付中" while the payer is still confirming,
        /// otherwise the error description ("" when there is none).
        /// </summary>
        public string Result_Message()
        {
            if (Text("return_code") != "SUCCESS") return Text("return_msg");
            if (IsSet("trade_state"))
            {
                if (Text("trade_state") == "SUCCESS") return "支付成功";
                if (Text("trade_state") == "USERPAYING") return "用戶支付中";
                return Text("trade_state_desc");
            }
            if (Text("result_code") == "SUCCESS") return "支付成功";
            if (Text("err_code") == "USERPAYING") return "用戶支付中";
            return Text("err_code_des");
        }

        string Text(string key)
        {
            object value = GetValue(key);
            return value == null ? "" : value.ToString();
        }
    }
}
