namespace FentaRix
{
    /// <summary>
    /// 系統字串: file and folder names, intent extra keys and status words used by the start
    /// check (SystemStartActivity). Folder pieces that start with "/" are appended to a path that
    /// has no trailing slash; file names get their extension from ReadFileTxt/CreateTxt.
    /// </summary>
    public static class XHSystemString
    {
        // 授權檔: <Sdcard_Path><SdcardXA_REC_MAIN><package><KEYSYSTEMDIRECTORY2><KEYDIRECTORY+suffix><KEYSYSTEMFILEEXTENSIONNAME>.
        // It is read back through SystemStartActivity.SdcardXA_REC_PRODUCT__REMOTEOFF, so both name the same folder.
        public const string KEYDIRECTORY = "XH_Key";
        public const string KEYSYSTEMDIRECTORY2 = "/Product/RemoteOff/";
        public const string KEYSYSTEMFILEEXTENSIONNAME = ".key";

        // 伺服器參數檔 folder under CE_FileAddress_Path, and the three files kept in it.
        public const string SERVERFILEEXTENSIONNAME = "/Server";
        public const string DevelopmentUserDIRECTORY = "DevelopmentUser";
        public const string XHFTPDIRECTORY = "XHFTP";
        public const string SQLSTATEDIRECTORY = "SqlState";

        // 本機位址: a registration server at this address is reached on the default port (no port in the connection string).
        public const string PingIP = "127.0.0.1";

        // 管理者端確認狀態 and 申請結果, shown in the start dialogs.
        public const string READY = "READY";
        public const string NOREADY = "NOREADY";
        public const string SATISFYDEVICEREQUIREMENTS = "SATISFYDEVICEREQUIREMENTS";
        public const string NOTMEETDEVICEREQUIREMENTS = "NOTMEETDEVICEREQUIREMENTS";

        // SQLite 資料庫檔 under CE_FileAddress_Path (the same files User_ChangeClass opens for these connections).
        public const string InfoDirectory = "XH_MESSAGE.db";
        public const string DataDirectory = "XML.db";
        public const string ProductDirectory = "DB_INFO.db";
        public const string PrintDirectory = "PRINT.db";

        // 廣播 extra keys.
        public const string SystemVersionSeries = "SystemVersionSeries";
        public const string String__A = "String__A";
    }
}
