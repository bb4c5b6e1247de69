// Stand-in for Mono.Data.Sqlite.SqliteConnection (Mono's SQLite provider), handing on to Microsoft.Data.Sqlite.
// Mono's connection strings ("Data Source=file;Version=3;Password=...;Pooling=..." or "URI=file:path;...") are
// translated to Microsoft.Data.Sqlite's: the file becomes Data Source; Version, Password, Pooling, encoding and
// Mono's other tuning keys are dropped. Password is dropped because the SQLite library here has no encryption:
// files are written in plain form. Connections are not pooled, so a closed connection releases its file.
using System;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    // The threading modes of SetConfig. Serialized is what the SQLite library here runs in already.
    public enum SQLiteConfig
    {
        SingleThread = 1,
        MultiThread = 2,
        Serialized = 3,
    }

    public class SqliteConnection : DbConnection, ICloneable
    {
        private string _connectionString = "";
        private Microsoft.Data.Sqlite.SqliteConnection _inner;

        // The transaction now open on this connection; commands run in it whether or not they name it, as in Mono.
        internal SqliteTransaction ActiveTransaction;

        // The app shares one connection between threads (SetConfig(Serialized)); each call into SQLite is taken
        // in turn under this lock, as SQLite's serialized mode does.
        internal readonly object Sync = new object();

        public SqliteConnection() { }

        public SqliteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        // SQLite's threading mode. The library here is built serialized, so there is nothing to change.
        public static void SetConfig(SQLiteConfig config) { }

        // Creates an empty database file (the file is replaced if it exists).
        public static void CreateFile(string databaseFileName)
        {
            System.IO.File.WriteAllBytes(databaseFileName, new byte[0]);
        }

        // Connections are not pooled here, so there is nothing to clear.
        public static void ClearAllPools() { }

        internal Microsoft.Data.Sqlite.SqliteConnection Inner
        {
            get
            {
                if (_inner == null || _inner.State != ConnectionState.Open)
                    throw new InvalidOperationException("Database is not open");
                return _inner;
            }
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                if (State == ConnectionState.Open)
                    throw new InvalidOperationException("Cannot change the connection string while the connection is open");
                _connectionString = value ?? "";
            }
        }

        public override string Database => "main";
        public override string DataSource => TranslateConnectionString(_connectionString).DataSource;
        public override string ServerVersion => _inner != null ? _inner.ServerVersion : "";
        public override ConnectionState State => _inner == null ? ConnectionState.Closed : _inner.State;

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("Connection is already open");
            if (_inner == null)
                _inner = new Microsoft.Data.Sqlite.SqliteConnection();
            _inner.ConnectionString = TranslateConnectionString(_connectionString).ToString();
            try
            {
                _inner.Open();
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                throw SqliteException.From(ex);
            }
        }

        public override void Close()
        {
            if (ActiveTransaction != null)
            {
                ActiveTransaction.Dispose();
                ActiveTransaction = null;
            }
            _inner?.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotImplementedException();
        }

        public new SqliteTransaction BeginTransaction() => (SqliteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        public new SqliteTransaction BeginTransaction(IsolationLevel isolationLevel) => (SqliteTransaction)BeginDbTransaction(isolationLevel);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (ActiveTransaction != null)
                throw new InvalidOperationException("A transaction is already open on this connection");
            try
            {
                lock (Sync)
                    ActiveTransaction = new SqliteTransaction(this, Inner.BeginTransaction(isolationLevel), isolationLevel);
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                throw SqliteException.From(ex);
            }
            return ActiveTransaction;
        }

        public new SqliteCommand CreateCommand() => new SqliteCommand(this);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        public object Clone() => new SqliteConnection(_connectionString);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                _inner?.Dispose();
                _inner = null;
            }
            base.Dispose(disposing);
        }

        // Mono's keys to Microsoft.Data.Sqlite's.
        internal static Microsoft.Data.Sqlite.SqliteConnectionStringBuilder TranslateConnectionString(string monoConnectionString)
        {
            var mono = new DbConnectionStringBuilder();
            mono.ConnectionString = monoConnectionString ?? "";
            var result = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            result.Pooling = false;
            bool failIfMissing = false, readOnly = false;
            foreach (string key in mono.Keys)
            {
                string value = Convert.ToString(mono[key]);
                switch (key.Replace(" ", "").ToLowerInvariant())
                {
                    case "datasource":
                    case "uri":
                        result.DataSource = StripFileScheme(value);
                        break;
                    case "failifmissing":
                        failIfMissing = IsTrue(value);
                        break;
                    case "readonly":
                        readOnly = IsTrue(value);
                        break;
                    case "defaulttimeout":
                        if (int.TryParse(value, out int timeout))
                            result.DefaultTimeout = timeout;
                        break;
                    // Version, Password, Pooling, Max Pool Size, New, Compress, UTF8Encoding, encoding, DateTimeFormat,
                    // BinaryGUID, Cache Size, Page Size, Synchronous, Journal Mode, Legacy Format, Enlist: not used here.
                }
            }
            result.Mode = readOnly ? Microsoft.Data.Sqlite.SqliteOpenMode.ReadOnly
                : failIfMissing ? Microsoft.Data.Sqlite.SqliteOpenMode.ReadWrite
                : Microsoft.Data.Sqlite.SqliteOpenMode.ReadWriteCreate;
            return result;
        }

        private static string StripFileScheme(string value)
        {
            if (value.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return value.Substring(7);
            if (value.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                return value.Substring(5);
            return value;
        }

        private static bool IsTrue(string value) =>
            value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("yes", StringComparison.OrdinalIgnoreCase) || value == "1";
    }
}
