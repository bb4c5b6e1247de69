namespace XH_Bill
{
    /// <summary>
    /// 系统变量: the local SQLite database files that ServerSet_Activity reopens after a change of settings. They are the
    /// files the start screen opens for the same connections (FentaRix.XHSystemString).
    /// </summary>
    public static class SystemVariable
    {
        /// <summary>基础信息库 (DataBaseConnection.SqliteConnInfo)</summary>
        public const string Sqlite_Basic = FentaRix.XHSystemString.InfoDirectory;
        /// <summary>配置库 (DataBaseConnection.SqliteConnXML)</summary>
        public const string Sqlite_Config = FentaRix.XHSystemString.DataDirectory;
        /// <summary>设置/资料库 (DataBaseConnection.SqliteConn)</summary>
        public const string Sqlite_Set = FentaRix.XHSystemString.ProductDirectory;
        /// <summary>打印库 (DataBaseConnection.SqliteConnPrint)</summary>
        public const string Sqlite_Print = FentaRix.XHSystemString.PrintDirectory;
    }
}
