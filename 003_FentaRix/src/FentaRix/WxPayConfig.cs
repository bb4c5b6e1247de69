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

        /// <summary>Agent company id (Bill_FZ_Check_Activity passes whether it is empty).</summary>
        public static string Agent_Company_ID = "";

        /// <summary>Reset by the bill screen (Bill_Activity) before a payment.</summary>
        public static bool NeedHolePay = false;

        /// <summary>Cleared by the bill screen (Bill_Activity) before a payment.</summary>
        public static string WeChatPayState = "";
    }
}
