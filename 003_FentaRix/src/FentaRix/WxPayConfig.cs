namespace FentaRix
{
    /// <summary>
    /// 微信支付參數: the merchant's WeChat Pay settings, filled from the key files at the main
    /// menu (Main_Frm) or on the pay settings screen (PaySet_Activity). Empty values mean
    /// WeChat Pay is not set up, which the bill screens check before offering it.
    /// </summary>
    public static class WxPayConfig
    {
        public static string APPID = "";

        public static string MCHID = "";

        public static string KEY = "";

        /// <summary>Agent (service-provider) company id; empty when the merchant pays directly.</summary>
        public static string Agent_Company_ID = "";

        /// <summary>Set by a bill screen before a payment; false when no full payment is needed.</summary>
        public static bool NeedHolePay = false;

        /// <summary>State text of the last payment, cleared before a new one.</summary>
        public static string WeChatPayState = "";
    }
}
