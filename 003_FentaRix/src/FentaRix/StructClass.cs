using System;
using Android.Graphics;
using FentaRix.OrderEdit;

namespace FentaRix
{
    /// <summary>
    /// Search modes; Accurate is the exact-match mode.
    /// </summary>
    public enum SelectType
    {
        ALL,
        Left,
        Right,
        Accurate
    }

    /// <summary>
    /// BillUpdate is 0, so with Flags it equals "no flag set" and a HasFlag test for it is always
    /// true.
    /// </summary>
    [global::System.Flags]
    public enum ManualUpdateType
    {
        BillUpdate = 0,
        SNUpdate = 1,
        CSUpdate = 2
    }

    /// <summary>
    /// NULL is -1, all bits set, so under Flags it overlaps every other member; compare with ==
    /// rather than bitwise tests.
    /// </summary>
    [global::System.Flags]
    public enum ConnectionType
    {
        NULL = -1,
        /// <summary>
        /// The members below count up from 0, so SqlConn is 0 and cannot be detected with a bit
        /// test.
        /// </summary>
        SqlConn,
        SqliteConn,
        SqliteConnXML,
        SqliteConnPrint,
        SqliteConnInfo,
        Error_Log,
        SqliteConnXMLBK,
        SqliteConnWrite
    }

    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public delegate void CancelHandler();

    /// <summary>
    /// Takes any number of arguments, so callers and handlers must agree on their order and types.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public delegate void CancelHandlers(params object[] sender);

    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public delegate void CompleteHandler();

    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public delegate void CompleteHandlers(params object[] sender);
}
