// Stand-in for System.Data.SqlClient.SqlDataReader, reading the SQLite results with SQL Server's types: a column
// takes the type of its declared SQL Server type (int -> Int32, bigint -> Int64, smallint -> Int16, tinyint -> Byte,
// bit -> Boolean, float -> Double, real -> Single, decimal/numeric/money -> Decimal, datetime/date/smalldatetime ->
// DateTime, char/varchar/nchar/nvarchar/text/ntext -> String, uniqueidentifier -> Guid, image/varbinary -> byte[]);
// an expression takes the type of its value in the first row: an integer is Int32 as on SQL Server (count(*)),
// or Int64 when it does not fit, a real is Double, text is String. The first row is fetched when the reader opens,
// so DataAdapter.Fill sees these types before it reads the rows.
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace System.Data.SqlClient
{
    public sealed class SqlDataReader : DbDataReader
    {
        private Microsoft.Data.Sqlite.SqliteCommand _innerCommand;
        private Microsoft.Data.Sqlite.SqliteDataReader _inner;
        private readonly SqlConnection _connection;
        private readonly CommandBehavior _behavior;
        private bool _firstRowPending, _firstRowExists;
        private bool _closed;
        private Type[] _types;
        private bool[] _declared;

        internal SqlDataReader(Microsoft.Data.Sqlite.SqliteCommand innerCommand, Microsoft.Data.Sqlite.SqliteDataReader inner, SqlConnection connection, CommandBehavior behavior)
        {
            _innerCommand = innerCommand;
            _inner = inner;
            _connection = connection;
            _behavior = behavior;
            StartResult();
        }

        private void StartResult()
        {
            _firstRowExists = Wrap(() => _inner.FieldCount > 0 && _inner.Read());
            _firstRowPending = true;
            int n = _inner.FieldCount;
            _types = new Type[n];
            _declared = new bool[n];
            for (int i = 0; i < n; i++)
            {
                string name = null;
                try { name = _inner.GetDataTypeName(i); } catch (InvalidOperationException) { }
                bool storageClass = name == "INTEGER" || name == "REAL" || name == "TEXT" || name == "BLOB";
                Type t = storageClass ? null : MapDeclaredType(name);
                _declared[i] = t != null;
                if (t == null)
                {
                    object v = _firstRowExists && !_inner.IsDBNull(i) ? _inner.GetValue(i) : null;
                    if (v is long l) t = l >= int.MinValue && l <= int.MaxValue ? typeof(int) : typeof(long);
                    else if (v != null) t = v.GetType();
                    else t = name == "INTEGER" ? typeof(int) : name == "REAL" ? typeof(double) : name == "TEXT" ? typeof(string) : typeof(object);
                }
                _types[i] = t;
            }
        }

        internal static Type MapDeclaredType(string declared)
        {
            if (string.IsNullOrWhiteSpace(declared)) return null;
            string n = declared.Trim().ToUpperInvariant().Replace("[", "").Replace("]", "");
            int paren = n.IndexOf('(');
            if (paren >= 0) n = n.Substring(0, paren).Trim();
            switch (n)
            {
                case "INT": case "INTEGER": return typeof(int);
                case "BIGINT": return typeof(long);
                case "SMALLINT": return typeof(short);
                case "TINYINT": return typeof(byte);
                case "BIT": return typeof(bool);
                case "FLOAT": case "DOUBLE": return typeof(double);
                case "REAL": return typeof(float);
                case "DECIMAL": case "NUMERIC": case "MONEY": case "SMALLMONEY": return typeof(decimal);
                case "DATETIME": case "DATE": case "SMALLDATETIME": case "DATETIME2": return typeof(DateTime);
                // A time column comes back as String in this stub, where SqlClient gives TimeSpan.
                case "CHAR": case "VARCHAR": case "NCHAR": case "NVARCHAR": case "TEXT": case "NTEXT": case "XML": case "SYSNAME": case "TIME":
                    return typeof(string);
                case "UNIQUEIDENTIFIER": return typeof(Guid);
                case "IMAGE": case "VARBINARY": case "BINARY": case "TIMESTAMP": case "ROWVERSION": case "BLOB": return typeof(byte[]);
            }
            return null;
        }

        public override bool Read()
        {
            if (_firstRowPending)
            {
                _firstRowPending = false;
                return _firstRowExists;
            }
            return Wrap(() => _inner.Read());
        }

        public override bool NextResult()
        {
            bool more = Wrap(() => _inner.NextResult());
            if (more) StartResult();
            return more;
        }

        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _firstRowExists || _inner.HasRows;
        public override bool IsClosed => _closed || _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override int Depth => 0;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override Type GetFieldType(int ordinal) => _types[ordinal];
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal)) return DBNull.Value;
            object raw = _inner.GetValue(ordinal);
            Type t = _types[ordinal];
            if (!_declared[ordinal])
            {
                if (t == typeof(int) && raw is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
                return raw;
            }
            if (t == typeof(string)) return _inner.GetString(ordinal);
            if (t == typeof(int)) return Convert.ToInt32(_inner.GetInt64(ordinal));
            if (t == typeof(long)) return _inner.GetInt64(ordinal);
            if (t == typeof(short)) return Convert.ToInt16(_inner.GetInt64(ordinal));
            if (t == typeof(byte)) return Convert.ToByte(_inner.GetInt64(ordinal));
            if (t == typeof(double)) return _inner.GetDouble(ordinal);
            if (t == typeof(float)) return (float)_inner.GetDouble(ordinal);
            if (t == typeof(bool)) return ToBoolean(raw);
            if (t == typeof(decimal)) return ToDecimal(raw);
            if (t == typeof(DateTime)) return ToDateTime(raw);
            if (t == typeof(Guid)) return raw is byte[] b ? new Guid(b) : new Guid(Convert.ToString(raw, CultureInfo.InvariantCulture));
            if (t == typeof(byte[])) return raw as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(raw, CultureInfo.InvariantCulture));
            return raw;
        }

        private static bool ToBoolean(object raw)
        {
            if (raw is long l) return l != 0;
            if (raw is double d) return d != 0;
            string s = Convert.ToString(raw, CultureInfo.InvariantCulture).Trim();
            if (bool.TryParse(s, out bool b)) return b;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double n) && n != 0;
        }

        private static decimal ToDecimal(object raw)
        {
            if (raw is long l) return l;
            if (raw is double d) return Convert.ToDecimal(d);
            string s = Convert.ToString(raw, CultureInfo.InvariantCulture).Trim();
            if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal m)) return m;
            throw new FormatException("Error converting data type nvarchar to numeric: '" + s + "'.");
        }

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
        };

        private static DateTime ToDateTime(object raw)
        {
            string s = Convert.ToString(raw, CultureInfo.InvariantCulture).Trim();
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            throw new FormatException("Conversion failed when converting date and/or time from character string: '" + s + "'.");
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        /// <summary>
        /// GetChar converts the column's value to a char here, where SqlClient's SqlDataReader
        /// throws NotSupportedException.
        /// </summary>
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override DateTime GetDateTime(int ordinal) => GetValue(ordinal) is DateTime d ? d : ToDateTime(_inner.GetValue(ordinal));
        public override decimal GetDecimal(int ordinal) => ToDecimal(_inner.GetValue(ordinal));
        /// <summary>
        /// GetDouble, GetFloat, GetInt16, GetInt32, GetInt64, GetString and GetDecimal read the
        /// column through Microsoft.Data.Sqlite whatever its declared type. GetInt16 and GetInt32
        /// narrow an Int64 and throw OverflowException when it does not fit. SqlClient instead
        /// throws InvalidCastException when the column's SQL Server type is not the one the getter
        /// reads.
        /// </summary>
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => (float)_inner.GetDouble(ordinal);
        public override Guid GetGuid(int ordinal) => GetValue(ordinal) is Guid g ? g : new Guid(_inner.GetString(ordinal));
        public override short GetInt16(int ordinal) => Convert.ToInt16(_inner.GetInt64(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(_inner.GetInt64(ordinal));
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (_behavior & CommandBehavior.CloseConnection) != 0);

        public override DataTable GetSchemaTable()
        {
            DataTable schema = _inner.GetSchemaTable();
            if (schema != null && schema.Columns.Contains("DataType"))
                for (int i = 0; i < schema.Rows.Count && i < _types.Length; i++)
                    schema.Rows[i]["DataType"] = _types[i];
            return schema;
        }

        public override void Close()
        {
            if (_closed) return;
            _closed = true;
            _inner.Dispose();
            _innerCommand?.Dispose();
            _innerCommand = null;
            if ((_behavior & CommandBehavior.CloseConnection) != 0)
                _connection?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        private static T Wrap<T>(Func<T> f)
        {
            try { return f(); }
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqlException.From(ex); }
        }
    }
}
