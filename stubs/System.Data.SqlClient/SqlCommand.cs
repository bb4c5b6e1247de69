// Stand-in for System.Data.SqlClient.SqlCommand: runs the statement on the catalog's SQLite file through
// Microsoft.Data.Sqlite, after the rewrites in TSql.cs. A command runs in the transaction open on its connection.
// Stored procedures cannot run here and fail with SqlException, as does every statement SQLite rejects.
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand, ICloneable
    {
        private string _commandText = "";
        private SqlConnection _connection;
        private SqlTransaction _transaction;
        private readonly SqlParameterCollection _parameters = new SqlParameterCollection();

        public SqlCommand() { }
        public SqlCommand(string cmdText) { CommandText = cmdText; }
        public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; _connection = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction)
        {
            CommandText = cmdText;
            _connection = connection;
            _transaction = transaction;
        }

        public override string CommandText
        {
            get => _commandText;
            set => _commandText = value ?? "";
        }

        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        public new SqlConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (SqlConnection)value;
        }

        public new SqlParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;

        public new SqlTransaction Transaction
        {
            get => _transaction;
            set => _transaction = value;
        }

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set => _transaction = (SqlTransaction)value;
        }

        /// <summary>
        /// Cancel does nothing in this stub, where SqlClient's Cancel tries to stop the command
        /// while it runs.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        public new SqlParameter CreateParameter() => new SqlParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        public object Clone()
        {
            var copy = new SqlCommand(_commandText, _connection, _transaction) { CommandTimeout = CommandTimeout, CommandType = CommandType };
            foreach (var p in _parameters.Items) copy._parameters.Add((SqlParameter)p.Clone());
            return copy;
        }

        public override int ExecuteNonQuery()
        {
            var inner = CreateInner();
            if (inner == null) return -1;
            using (inner)
            {
                try { return inner.ExecuteNonQuery(); }
                catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqlException.From(ex); }
                catch (InvalidOperationException ex) when (IsMissingParameter(ex)) { throw new SqlException(ex.Message, 137, ex); }
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                if (reader.FieldCount > 0 && reader.Read())
                    return reader.GetValue(0);
                return null;
            }
        }

        public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            var inner = CreateInner() ?? CreateInnerFor("SELECT 1 WHERE 0");
            try
            {
                // SchemaOnly and KeyInfo are dropped before SQLite sees the behavior, and the
                // reader uses only CloseConnection. A SchemaOnly reader therefore still runs the
                // statement and returns its rows, where SqlClient returns column information only.
                var innerBehavior = behavior & ~(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly);
                return new SqlDataReader(inner, inner.ExecuteReader(innerBehavior), _connection, behavior);
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                inner.Dispose();
                throw SqlException.From(ex);
            }
            catch (InvalidOperationException ex) when (IsMissingParameter(ex))
            {
                inner.Dispose();
                throw new SqlException(ex.Message, 137, ex);
            }
            catch
            {
                inner.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        // A parameter that the statement names and the command does not carry ("Must declare the scalar variable" on SQL Server).
        private static bool IsMissingParameter(InvalidOperationException ex) => ex.Message.StartsWith("Must add values", StringComparison.Ordinal);

        // The SQLite command for the last statements of this one's text; null when nothing is left to run there. The
        // statements before it run here in turn, as SQL Server runs a batch: an IF asks its condition and goes on with
        // the branch it picks, USE makes its catalog the connection's database.
        private Microsoft.Data.Sqlite.SqliteCommand CreateInner()
        {
            if (_connection == null)
                throw new InvalidOperationException("ExecuteNonQuery: Connection property has not been initialized.");
            if (CommandType == CommandType.StoredProcedure)
                throw new SqlException("Could not find stored procedure '" + _commandText + "'.", 2812, null);
            string text = _commandText, plain = "";
            while (true)
            {
                string statement = TSql.FirstStatement(text, out text);
                if (statement.Length == 0) break;
                bool isIf = TSql.SplitIf(statement, out string condition, out string then, out string otherwise);
                string catalog = null;
                if (!isIf && !TSql.IsUse(statement, out catalog))
                {
                    if (statement != ";") plain += statement + Environment.NewLine;
                    continue;
                }
                if (plain.Length > 0) Run(TSql.Rewrite(plain), false);
                plain = "";
                if (isIf)
                    text = (Convert.ToInt64(Run("SELECT CASE WHEN " + TSql.Rewrite(condition) + " THEN 1 ELSE 0 END", true)) == 1 ? then : otherwise) + ";" + Environment.NewLine + text;
                else if (!string.Equals(catalog, _connection.Database, StringComparison.OrdinalIgnoreCase))
                    _connection.ChangeDatabase(catalog);
            }
            if (plain.Length == 0) return null;
            return CreateInnerFor(TSql.Rewrite(plain));
        }

        private object Run(string sqliteText, bool scalar)
        {
            using (var inner = CreateInnerFor(sqliteText))
            {
                try { return scalar ? inner.ExecuteScalar() : inner.ExecuteNonQuery(); }
                catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqlException.From(ex); }
            }
        }

        private Microsoft.Data.Sqlite.SqliteCommand CreateInnerFor(string sqliteText)
        {
            var inner = _connection.Inner.CreateCommand();
            inner.CommandText = sqliteText;
            inner.CommandTimeout = CommandTimeout;
            // The command's own Transaction property is not consulted, so the command always joins
            // whatever transaction is open on its connection. SqlClient throws
            // InvalidOperationException when a command on a connection with a pending local
            // transaction has not been given that transaction.
            inner.Transaction = _connection.ActiveTransaction?.Inner;
            foreach (var p in _parameters.Items)
            {
                string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                inner.Parameters.Add(new Microsoft.Data.Sqlite.SqliteParameter(name, p.StoredValue()));
            }
            return inner;
        }
    }
}
