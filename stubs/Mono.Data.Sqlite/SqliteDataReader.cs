// Stand-in for Mono.Data.Sqlite.SqliteDataReader, reading through Microsoft.Data.Sqlite's reader and typing the
// values as Mono does: a column's type comes from its declared type (INT -> Int32, INTEGER/BIGINT -> Int64,
// SMALLINT -> Int16, TINYINT -> Byte, BIT/BOOL/BOOLEAN -> Boolean, REAL/FLOAT/DOUBLE -> Double,
// NUMERIC/DECIMAL/MONEY -> Decimal, DATE/TIME/DATETIME/TIMESTAMP -> DateTime, BLOB/IMAGE/BINARY -> byte[],
// GUID/UNIQUEIDENTIFIER -> Guid, TEXT/CHAR/VARCHAR/NVARCHAR/... -> String); a column without one (an expression)
// takes the type of its value in the first row (Int64, Double, String, byte[]). As in Mono, the first row is
// fetched when the reader opens, so DataAdapter.Fill sees these types before it reads the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteDataReader : DbDataReader
    {
        private Microsoft.Data.Sqlite.SqliteCommand _innerCommand;
        private Microsoft.Data.Sqlite.SqliteDataReader _inner;
        private readonly SqliteConnection _connection;
        private readonly CommandBehavior _behavior;
        private bool _firstRowPending;
        private bool _firstRowExists;
        private bool _closed;
        private Type[] _types;
        private bool[] _declared;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteCommand innerCommand, Microsoft.Data.Sqlite.SqliteDataReader inner, SqliteConnection connection, CommandBehavior behavior)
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
                bool isNull = !_firstRowExists || _inner.IsDBNull(i);
                try { name = _inner.GetDataTypeName(i); } catch (InvalidOperationException) { }
                Type t = MapDeclaredType(name);
                // Microsoft.Data.Sqlite names a NULL value of an expression "BLOB"; Mono leaves such a column untyped.
                if (t == typeof(byte[]) && isNull && string.Equals(name, "BLOB", StringComparison.OrdinalIgnoreCase))
                    t = null;
                _declared[i] = t != null && !IsStorageClassName(name);
                _types[i] = t ?? typeof(object);
            }
        }

        private static bool IsStorageClassName(string name) =>
            name == "INTEGER" || name == "REAL" || name == "TEXT" || name == "BLOB";

        internal static Type MapDeclaredType(string declared)
        {
            if (string.IsNullOrWhiteSpace(declared)) return null;
            string n = declared.Trim().ToUpperInvariant();
            int paren = n.IndexOf('(');
            if (paren >= 0) n = n.Substring(0, paren).Trim();
            switch (n)
            {
                case "INTEGER": case "BIGINT": case "INT64": case "LONG": case "COUNTER": case "AUTOINCREMENT": case "IDENTITY": case "UNSIGNED BIG INT":
                    return typeof(long);
                case "INT": case "INT32": case "MEDIUMINT":
                    return typeof(int);
                case "SMALLINT": case "INT16": case "INT2":
                    return typeof(short);
                case "TINYINT": case "INT8":
                    return typeof(byte);
                case "BIT": case "BOOL": case "BOOLEAN": case "YESNO": case "LOGICAL":
                    return typeof(bool);
                case "REAL": case "FLOAT": case "DOUBLE": case "DOUBLE PRECISION":
                    return typeof(double);
                case "NUMERIC": case "DECIMAL": case "MONEY": case "CURRENCY": case "SMALLMONEY":
                    return typeof(decimal);
                case "DATE": case "TIME": case "DATETIME": case "DATETIME2": case "SMALLDATE": case "SMALLDATETIME": case "TIMESTAMP":
                    return typeof(DateTime);
                case "BLOB": case "BINARY": case "VARBINARY": case "IMAGE": case "GENERAL": case "OLEOBJECT":
                    return typeof(byte[]);
                case "GUID": case "UNIQUEIDENTIFIER":
                    return typeof(Guid);
                case "TEXT": case "CHAR": case "NCHAR": case "VARCHAR": case "NVARCHAR": case "VARCHAR2": case "NVARCHAR2": case "NTEXT":
                case "STRING": case "MEMO": case "NOTE": case "LONGTEXT": case "LONGCHAR": case "LONGVARCHAR": case "CLOB": case "CHARACTER":
                case "VARYING CHARACTER": case "NATIVE CHARACTER":
                    return typeof(string);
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
            lock (_connection.Sync)
                return Wrap(() => _inner.Read());
        }

        public override bool NextResult()
        {
            lock (_connection.Sync)
            {
                bool more = Wrap(() => _inner.NextResult());
                if (more) StartResult();
                return more;
            }
        }

        public override int FieldCount => _inner.FieldCount;
        public override int VisibleFieldCount => _inner.FieldCount;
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
            if (_inner.IsDBNull(ordinal))
                return DBNull.Value;
            object raw = _inner.GetValue(ordinal);
            if (!_declared[ordinal])
                return raw;
            Type t = _types[ordinal];
            if (t == typeof(string)) return _inner.GetString(ordinal);
            if (t == typeof(long)) return _inner.GetInt64(ordinal);
            if (t == typeof(int)) return Convert.ToInt32(_inner.GetInt64(ordinal));
            if (t == typeof(short)) return Convert.ToInt16(_inner.GetInt64(ordinal));
            if (t == typeof(byte)) return Convert.ToByte(_inner.GetInt64(ordinal));
            if (t == typeof(double)) return _inner.GetDouble(ordinal);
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
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double n)) return n != 0;
            return false;
        }

        private static decimal ToDecimal(object raw)
        {
            if (raw is long l) return l;
            if (raw is double d) return Convert.ToDecimal(d);
            string s = Convert.ToString(raw, CultureInfo.InvariantCulture).Trim();
            if (decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal m)) return m;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double f)) return Convert.ToDecimal(f);
            return 0m;
        }

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
            "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd", "HH:mm:ss.FFFFFFF", "HH:mm:ss", "HH:mm",
        };

        // Text in one of the ISO 8601 forms, or any form that the invariant or current culture reads;
        // anything else fails as it does in Mono.
        private static DateTime ToDateTime(object raw)
        {
            string s = Convert.ToString(raw, CultureInfo.InvariantCulture).Trim();
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
            throw new FormatException("String '" + s + "' was not recognized as a valid DateTime.");
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override DateTime GetDateTime(int ordinal) => GetValue(ordinal) is DateTime d ? d : ToDateTime(_inner.GetValue(ordinal));
        public override decimal GetDecimal(int ordinal) => ToDecimal(_inner.GetValue(ordinal));
        /// <summary>
        /// GetDouble, GetFloat and the integer and string getters below pass the stored value
        /// straight to Microsoft.Data.Sqlite, which converts it. Mono first checks the column's
        /// type against the getter and throws InvalidCastException when the two do not fit.
        /// </summary>
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => (float)_inner.GetDouble(ordinal);
        public override Guid GetGuid(int ordinal) => GetValue(ordinal) is Guid g ? g : (_inner.GetValue(ordinal) is byte[] b ? new Guid(b) : new Guid(_inner.GetString(ordinal)));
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
            {
                for (int i = 0; i < schema.Rows.Count && i < _types.Length; i++)
                    schema.Rows[i]["DataType"] = _types[i];
            }
            return schema;
        }

        public override void Close()
        {
            if (_closed) return;
            _closed = true;
            lock (_connection.Sync)
            {
                _inner.Dispose();
                _innerCommand?.Dispose();
            }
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
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqliteException.From(ex); }
        }
    }
}
