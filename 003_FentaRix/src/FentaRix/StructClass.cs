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
        Accurate,
        // Names the other parts use for the same four modes: ALL is LIKE '%x%', Left is 'x%' (starts with), Right is '%x' (ends with), Accurate is = 'x'.
        KeyLike = ALL, KeyLeft = Left, KeyRight = Right, KeyEqu = Accurate,
        Weak = ALL, Strong = Left, SetUp = Right, Exactly = Accurate,
        Fuzzy = ALL, Left_Fuzzy = Left, Nonaccurate = Right,
        Op_All = ALL, Op_SartToEnd = Left, Op_EndToSart = Right, Op_Contain = Accurate,
        Like = ALL, Equal = Accurate,
        // Negated modes of the barcode search (SetBarCodeActivity): NOT LIKE '%x%' and != 'x'.
        NotLike,
        NotNot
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
        CSUpdate = 2,
        // Names the other parts use: plain bills, serial-number (SN) bills, colour/size (FZ) bills.
        Normal = BillUpdate, ManualType_Normal = BillUpdate, 普通模式 = BillUpdate,
        SN = SNUpdate, ManualType_SN = SNUpdate, 序列号模式 = SNUpdate,
        SZ = CSUpdate, ManualType_FZColor = CSUpdate, 面料序列模式 = CSUpdate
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
        SqliteConnWrite,
        // Names the other parts use for the local bill/data SQLite store (SqliteConn: the bill working tables *_CE, goods, price tags, backups).
        Default = SqliteConn, Sqlite = SqliteConn, SQLite = SqliteConn, SqliteCon = SqliteConn, DataBase = SqliteConn, Local = SqliteConn, LocalSqlite = SqliteConn, LocalHost = SqliteConn, LocalMobile = SqliteConn, LocalTest = SqliteConn, Local_Bill = SqliteConn,
        Temporary = SqliteConn, SqliteConnOrderBill = SqliteConn, GeneralData = SqliteConn, Work = SqliteConn, PDA = SqliteConn, Normal = SqliteConn, DefaultConnection = SqliteConn, DefaultCon = SqliteConn, WMS_Client = SqliteConn, HO_ZH_Other = SqliteConn,
        Public = SqliteConn, Main = SqliteConn, MainForm = SqliteConn, Global = SqliteConn, GlobaConn = SqliteConn, CustomerConnect = SqliteConn, Conn_0 = SqliteConn, PrintStockGlobal_Data = SqliteConn, MES = SqliteConn, Inside = SqliteConn,
        BillTemporaryType = SqliteConn, Production = SqliteConn, Auto = SqliteConn, AutoConnection = SqliteConn, IsAuto = SqliteConn, 两表使用 = SqliteConn, 安卓 = SqliteConn, XHJH = SqliteConn, Demo = SqliteConn, CrossPlatform = SqliteConn,
        DB_UserData = SqliteConn, User = SqliteConn, UserDataBase = SqliteConn, Other = SqliteConn, Disk = SqliteConn, CrazyDatabase = SqliteConn, Selrenor_Android = SqliteConn, Service = SqliteConn, Query = SqliteConn, Position = SqliteConn,
        Base = SqliteConn, BillDownload = SqliteConn, Bill_Sqlite_Connection = SqliteConn, ConnectionType_DataBase_Sqlite_LianSuo = SqliteConn, DataConnection_SaveDB = SqliteConn, DataBaseFile_BillCache = SqliteConn, Android_User_Bill = SqliteConn,
        Type_AllDatabaseType = SqliteConn, SQLSERVER_PDA = SqliteConn, SqlServerConnection = SqliteConn, OleDbConnection = SqliteConn, DB_XHM7 = SqliteConn, Sqlite_SupperDb = SqliteConn, UploadType = SqliteConn, NotConnection_ExecuteNonQuery = SqliteConn,
        System = SqliteConn, Login_Verify = SqliteConn, MySqlite = SqliteConn, SqliteAccountBook = SqliteConn,
        // Names for "no store given" (NULL, which the Sqlite_* methods route to SqliteConn as well).
        None = NULL, Not_Need = NULL, 未定义 = NULL, 留空 = NULL, Is_NULL = NULL, NoWait = NULL, NO_OK = NULL,
        // Names for the local XML/message store (SqliteConnXML: XH_PDAMessage, XH_PDAMenu, XML_Message, the Txs_Bill_* field lists).
        Sqlite_XML = SqliteConnXML, SqliteXML = SqliteConnXML, XMLLocalDB = SqliteConnXML, Transit = SqliteConnXML, PDA_Message = SqliteConnXML,
        // Names for the local settings store (SqliteConnInfo: LoginSet, InterFaceInfoList, SysSetting, per-user settings tables).
        Setting = SqliteConnInfo, System_DB = SqliteConnInfo, SystemEmbeddedDataBase = SqliteConnInfo, MasterInfo_DB_Connection = SqliteConnInfo, Sqlite_Default = SqliteConnInfo,
        // Name for the local print store (SqliteConnPrint: print formats and the bills copied for printing).
        Print = SqliteConnPrint,
        // Name for the SQL Server business database (SqlConn), used where a caller picks server against local.
        Application = SqlConn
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
