// Stand-in for System.Data.SqlClient.SqlConnection. SQL Server cannot run here: each Initial Catalog (or Database)
// is a SQLite database file "<catalog>.db" in the folder that the setting SQLSERVER_DIR names (an environment
// variable; default "sqlserver" under the current folder), which Open() creates if it is missing; ChangeDatabase and
// USE take only a catalog whose file is there. The statements run on it through Microsoft.Data.Sqlite, with the few
// T-SQL rewrites in TSql.cs.
// There is no network and no fixed address: Data Source, User ID, Password and the other keys of the connection
// string are accepted and ignored. A catalog that is not named is "master"; an empty connection string cannot be
// opened, as with SqlClient.
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : DbConnection, ICloneable
    {
        private string _connectionString = "";
        private string _database = "master";
        private string _dataSource = "";
        private int _connectionTimeout = 15;
        private Microsoft.Data.Sqlite.SqliteConnection _inner;

        // The transaction now open on this connection; commands run in it whether or not they name it.
        internal SqlTransaction ActiveTransaction;

        public SqlConnection() { }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        // The folder of the catalog files: the setting SQLSERVER_DIR, or "sqlserver" under the current folder.
        public static string DatabaseFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SQLSERVER_DIR");
                return Path.GetFullPath(string.IsNullOrWhiteSpace(dir) ? "sqlserver" : dir);
            }
        }

        internal Microsoft.Data.Sqlite.SqliteConnection Inner
        {
            get
            {
                if (_inner == null || _inner.State != ConnectionState.Open)
                    throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is closed.");
                return _inner;
            }
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                if (State == ConnectionState.Open)
                    throw new InvalidOperationException("Not allowed to change the 'ConnectionString' property. The connection's current state is open.");
                _connectionString = value ?? "";
                var builder = new DbConnectionStringBuilder();
                builder.ConnectionString = _connectionString;
                _database = "master";
                _dataSource = "";
                _connectionTimeout = 15;
                foreach (string key in builder.Keys)
                {
                    string v = Convert.ToString(builder[key]).Trim();
                    switch (key.Replace(" ", "").ToLowerInvariant())
                    {
                        case "initialcatalog":
                        case "database":
                            if (v.Length > 0) _database = v;
                            break;
                        case "datasource":
                        case "server":
                        case "address":
                        case "addr":
                            _dataSource = v;
                            break;
                        case "connecttimeout":
                        case "connectiontimeout":
                        case "timeout":
                            int.TryParse(v, out _connectionTimeout);
                            break;
                    }
                }
            }
        }

        public override string Database => _database;
        public override string DataSource => _dataSource;
        public override int ConnectionTimeout => _connectionTimeout;
        public override string ServerVersion => "10.00.0000";
        public override ConnectionState State => _inner == null ? ConnectionState.Closed : _inner.State;

        // The catalog's file.
        internal string DatabaseFile => Path.Combine(DatabaseFolder, _database + ".db");

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            if (_connectionString.Trim().Length == 0)
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            try
            {
                Directory.CreateDirectory(DatabaseFolder);
                var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
                {
                    DataSource = DatabaseFile,
                    Mode = Microsoft.Data.Sqlite.SqliteOpenMode.ReadWriteCreate,
                    Pooling = false,
                };
                _inner = new Microsoft.Data.Sqlite.SqliteConnection(builder.ToString());
                _inner.Open();
                using (var cmd = _inner.CreateCommand())
                {
                    cmd.CommandText = TSql.CatalogViews;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                _inner?.Dispose();
                _inner = null;
                throw SqlException.From(ex);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                _inner?.Dispose();
                _inner = null;
                throw new SqlException("Cannot open database \"" + _database + "\" requested by the login. " + ex.Message, 4060, ex);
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
            _inner?.Dispose();
            _inner = null;
        }

        // As on SQL Server, a catalog that is not there (here: has no file) is refused, and the connection stays on its own.
        public override void ChangeDatabase(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName) || !File.Exists(Path.Combine(DatabaseFolder, databaseName + ".db")))
                throw new SqlException("Database '" + databaseName + "' does not exist. Make sure that the name is entered correctly.", 911, null);
            bool wasOpen = State == ConnectionState.Open;
            Close();
            _database = databaseName;
            if (wasOpen) Open();
        }

        public new SqlTransaction BeginTransaction() => (SqlTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        public new SqlTransaction BeginTransaction(IsolationLevel iso) => (SqlTransaction)BeginDbTransaction(iso);
        public SqlTransaction BeginTransaction(string transactionName) => BeginTransaction();
        public SqlTransaction BeginTransaction(IsolationLevel iso, string transactionName) => BeginTransaction(iso);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (ActiveTransaction != null)
                throw new InvalidOperationException("SqlConnection does not support parallel transactions.");
            try
            {
                ActiveTransaction = new SqlTransaction(this, Inner.BeginTransaction(), isolationLevel);
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                throw SqlException.From(ex);
            }
            return ActiveTransaction;
        }

        public new SqlCommand CreateCommand() => new SqlCommand("", this);
        protected override DbCommand CreateDbCommand() => CreateCommand();

        public object Clone() => new SqlConnection(_connectionString);

        public static void ClearAllPools() { }
        public static void ClearPool(SqlConnection connection) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
