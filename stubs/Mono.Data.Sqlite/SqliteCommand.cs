// Stand-in for Mono.Data.Sqlite.SqliteCommand, handing on to Microsoft.Data.Sqlite. Where Mono and
// Microsoft.Data.Sqlite differ, Mono's behaviour is kept:
// - a command runs in the transaction open on its connection whether or not it names it;
// - positional "?" parameters are bound in order from the parameters without a name;
// - a parameter named in the statement and not supplied is bound as NULL;
// - values are stored as Mono stores them (integers, reals, text; DateTime as "yyyy-MM-dd HH:mm:ss.FFFFFFF";
//   Guid as 16 bytes unless DbType says String);
// - results are typed by the columns' declared types as Mono types them (see SqliteDataReader);
// - SQLite's errors are thrown as Mono.Data.Sqlite.SqliteException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteCommand : DbCommand, ICloneable
    {
        private string _commandText = "";
        private SqliteConnection _connection;
        private SqliteTransaction _transaction;
        private readonly SqliteParameterCollection _parameters = new SqliteParameterCollection();

        public SqliteCommand() { }
        public SqliteCommand(string commandText) { CommandText = commandText; }
        public SqliteCommand(SqliteConnection connection) { _connection = connection; }
        public SqliteCommand(string commandText, SqliteConnection connection) { CommandText = commandText; _connection = connection; }
        public SqliteCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction)
        {
            CommandText = commandText;
            _connection = connection;
            _transaction = transaction;
        }

        public override string CommandText
        {
            get => _commandText;
            set => _commandText = value ?? "";
        }

        public override int CommandTimeout { get; set; } = 30;
        /// <summary>
        /// Any CommandType is stored here and the statement always runs as text, whereas Mono
        /// accepts only CommandType.Text and throws NotSupportedException for any other value.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;

        public new SqliteConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (SqliteConnection)value;
        }

        public new SqliteParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;

        public new SqliteTransaction Transaction
        {
            get => _transaction;
            set => _transaction = value;
        }

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set => _transaction = (SqliteTransaction)value;
        }

        /// <summary>
        /// Cancel has an empty body in this stub, so a statement that is running is not
        /// interrupted, whereas Mono's Cancel interrupts the statement running on the connection.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        public new SqliteParameter CreateParameter() => new SqliteParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        public object Clone()
        {
            var copy = new SqliteCommand(_commandText, _connection, _transaction) { CommandTimeout = CommandTimeout, CommandType = CommandType };
            foreach (var p in _parameters.Items) copy._parameters.Add((SqliteParameter)p.Clone());
            return copy;
        }

        public override int ExecuteNonQuery()
        {
            if (_connection == null)
                throw new InvalidOperationException("No connection associated with this command");
            lock (_connection.Sync)
            {
                using (var inner = CreateInner())
                {
                    try { return inner.ExecuteNonQuery(); }
                    catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqliteException.From(ex); }
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                if (reader.Read() && reader.FieldCount > 0)
                    return reader.GetValue(0);
                return null;
            }
        }

        public new SqliteDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (_connection == null)
                throw new InvalidOperationException("No connection associated with this command");
            lock (_connection.Sync)
                return ExecuteReaderLocked(behavior);
        }

        private SqliteDataReader ExecuteReaderLocked(CommandBehavior behavior)
        {
            var inner = CreateInner();
            try
            {
                // Microsoft.Data.Sqlite takes neither KeyInfo nor SchemaOnly: the statement runs and the schema comes from its result.
                var innerBehavior = behavior & ~(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly);
                return new SqliteDataReader(inner, inner.ExecuteReader(innerBehavior), _connection, behavior);
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                inner.Dispose();
                throw SqliteException.From(ex);
            }
            catch
            {
                inner.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        // The Microsoft.Data.Sqlite command that runs this one.
        private Microsoft.Data.Sqlite.SqliteCommand CreateInner()
        {
            if (_connection == null)
                throw new InvalidOperationException("No connection associated with this command");
            var innerConnection = _connection.Inner;
            var names = new List<string>();
            int positional;
            string text = ScanParameters(_commandText, names, out positional);
            var inner = innerConnection.CreateCommand();
            inner.CommandText = text;
            inner.CommandTimeout = CommandTimeout;
            inner.Transaction = _connection.ActiveTransaction?.Inner;
            int nextPositional = 1;
            foreach (var p in _parameters.Items)
            {
                string name = p.ParameterName;
                if (name.Length == 0)
                {
                    if (nextPositional > positional) continue;
                    name = "?" + nextPositional++;
                }
                inner.Parameters.Add(new Microsoft.Data.Sqlite.SqliteParameter(name, BindValue(p)));
            }
            // Parameters named in the statement and not supplied are NULL, as in Mono.
            foreach (string name in names)
            {
                bool found = false;
                foreach (Microsoft.Data.Sqlite.SqliteParameter ip in inner.Parameters)
                    if (string.Equals(SqliteParameterCollection.StripPrefix(ip.ParameterName), name.Substring(1), StringComparison.OrdinalIgnoreCase)) { found = true; break; }
                if (!found)
                    inner.Parameters.Add(new Microsoft.Data.Sqlite.SqliteParameter(name, DBNull.Value));
            }
            for (; nextPositional <= positional; nextPositional++)
                inner.Parameters.Add(new Microsoft.Data.Sqlite.SqliteParameter("?" + nextPositional, DBNull.Value));
            return inner;
        }

        // Numbers the statement's "?" placeholders (?1, ?2 ...) and collects its named parameters,
        // skipping quoted text, [bracketed] names and comments.
        private static string ScanParameters(string sql, List<string> names, out int positional)
        {
            positional = 0;
            var sb = new StringBuilder(sql.Length + 8);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '`' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int j = sql.IndexOf(close, i + 1);
                    while (j >= 0 && close != ']' && j + 1 < sql.Length && sql[j + 1] == close)
                        j = sql.IndexOf(close, j + 2);
                    if (j < 0) j = sql.Length - 1;
                    sb.Append(sql, i, j - i + 1);
                    i = j + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int j = sql.IndexOf('\n', i);
                    if (j < 0) j = sql.Length - 1;
                    sb.Append(sql, i, j - i + 1);
                    i = j + 1;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int j = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    j = j < 0 ? sql.Length - 1 : j + 1;
                    sb.Append(sql, i, j - i + 1);
                    i = j + 1;
                }
                else if (c == '?')
                {
                    int j = i + 1;
                    while (j < sql.Length && char.IsDigit(sql[j])) j++;
                    if (j == i + 1)
                    {
                        positional++;
                        sb.Append('?').Append(positional.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        positional = Math.Max(positional, int.Parse(sql.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture));
                        sb.Append(sql, i, j - i);
                    }
                    i = j;
                }
                else if ((c == '@' || c == ':' || c == '$') && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_')
                         && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == ':')))
                {
                    int j = i + 1;
                    while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_')) j++;
                    string name = sql.Substring(i, j - i);
                    if (!names.Contains(name)) names.Add(name);
                    sb.Append(name);
                    i = j;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        // The value as Mono stores it for the parameter's DbType.
        internal static object BindValue(SqliteParameter p)
        {
            object value = p.Value;
            if (value == null || value is DBNull)
                return DBNull.Value;
            DbType dbType = p.ExplicitDbType ?? SqliteParameter.InferDbType(value);
            switch (dbType)
            {
                case DbType.Boolean:
                case DbType.Byte:
                case DbType.SByte:
                case DbType.Int16:
                case DbType.UInt16:
                case DbType.Int32:
                case DbType.UInt32:
                case DbType.Int64:
                case DbType.UInt64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case DbType.Single:
                case DbType.Double:
                case DbType.Decimal:
                case DbType.Currency:
                case DbType.VarNumeric:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Time:
                    if (value is TimeSpan ts) return ts.ToString();
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                case DbType.Binary:
                    if (value is byte[]) return value;
                    break;
                case DbType.Guid:
                    if (value is Guid g) return g.ToByteArray();
                    if (value is string s) return new Guid(s).ToByteArray();
                    break;
            }
            return value is byte[] ? value : value.ToString();
        }
    }
}
