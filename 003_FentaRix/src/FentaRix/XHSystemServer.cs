namespace FentaRix
{
    /// <summary>
    /// 廣播 action names exchanged at start with the companion service app (SystemStartActivity
    /// registers a receiver for XHSETPAD, XHPADINFO and XHPDACHECK and sends SHRESHCHECK,
    /// XHPADINFO and XHPDACHECK). SHRESHCHECK is also the extra key of the check string in an
    /// XHSETPAD reply. The receiver matches an action by Contains, so no name contains another.
    /// </summary>
    public static class XHSystemServer
    {
        public const string XHSETPAD = "com.XH_NET.XHSETPAD";
        public const string XHPADINFO = "com.XH_NET.XHPADINFO";
        public const string XHPDACHECK = "com.XH_NET.XHPDACHECK";
        public const string SHRESHCHECK = "com.XH_NET.SHRESHCHECK";
    }
}
