// Stand-in for System.Data.SqlClient.SqlParameter and SqlParameterCollection. Values are stored in the SQLite
// file as SQL Server would hand them back: integers and bit as integers, float/real/decimal/money as reals,
// dates as "yyyy-MM-dd HH:mm:ss.FFFFFFF" text, uniqueidentifier as text, image/varbinary as blobs.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter : DbParameter, ICloneable
    {
        private SqlDbType? _sqlDbType;
        private string _parameterName = "";
        private string _sourceColumn = "";

        public SqlParameter() { }
        public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
        public SqlParameter(string parameterName, SqlDbType dbType) { ParameterName = parameterName; SqlDbType = dbType; }
        public SqlParameter(string parameterName, SqlDbType dbType, int size) { ParameterName = parameterName; SqlDbType = dbType; Size = size; }
        public SqlParameter(string parameterName, SqlDbType dbType, int size, string sourceColumn) { ParameterName = parameterName; SqlDbType = dbType; Size = size; SourceColumn = sourceColumn; }

        internal SqlDbType? ExplicitSqlDbType => _sqlDbType;

        public SqlDbType SqlDbType
        {
            // When no type has been set, this returns NVarChar whatever Value holds. SqlClient
            // instead infers the type from the value, so an int value gives Int there.
            get => _sqlDbType ?? SqlDbType.NVarChar;
            set => _sqlDbType = value;
        }

        public override DbType DbType
        {
            get
            {
                // In this stub DateTime2, Time and NChar give String and Char gives AnsiString.
                // SqlClient gives DbType.DateTime2, DbType.Time, StringFixedLength and
                // AnsiStringFixedLength for them.
                switch (SqlDbType)
                {
                    case SqlDbType.BigInt: return DbType.Int64;
                    case SqlDbType.Int: return DbType.Int32;
                    case SqlDbType.SmallInt: return DbType.Int16;
                    case SqlDbType.TinyInt: return DbType.Byte;
                    case SqlDbType.Bit: return DbType.Boolean;
                    case SqlDbType.Float: return DbType.Double;
                    case SqlDbType.Real: return DbType.Single;
                    case SqlDbType.Decimal: return DbType.Decimal;
                    case SqlDbType.Money: case SqlDbType.SmallMoney: return DbType.Currency;
                    case SqlDbType.DateTime: case SqlDbType.SmallDateTime: return DbType.DateTime;
                    case SqlDbType.Date: return DbType.Date;
                    case SqlDbType.UniqueIdentifier: return DbType.Guid;
                    case SqlDbType.Image: case SqlDbType.VarBinary: case SqlDbType.Binary: case SqlDbType.Timestamp: return DbType.Binary;
                    case SqlDbType.VarChar: case SqlDbType.Char: case SqlDbType.Text: return DbType.AnsiString;
                    default: return DbType.String;
                }
            }
            set
            {
                // In this stub DateTime2 becomes DateTime and AnsiStringFixedLength becomes
                // VarChar, while StringFixedLength, Time and Xml fall to NVarChar. SqlClient sets
                // DateTime2, Char, NChar, Time and Xml for them.
                switch (value)
                {
                    case DbType.Int64: _sqlDbType = SqlDbType.BigInt; break;
                    case DbType.Int32: _sqlDbType = SqlDbType.Int; break;
                    case DbType.Int16: _sqlDbType = SqlDbType.SmallInt; break;
                    case DbType.Byte: _sqlDbType = SqlDbType.TinyInt; break;
                    case DbType.Boolean: _sqlDbType = SqlDbType.Bit; break;
                    case DbType.Double: _sqlDbType = SqlDbType.Float; break;
                    case DbType.Single: _sqlDbType = SqlDbType.Real; break;
                    case DbType.Decimal: _sqlDbType = SqlDbType.Decimal; break;
                    case DbType.Currency: _sqlDbType = SqlDbType.Money; break;
                    case DbType.DateTime: case DbType.DateTime2: _sqlDbType = SqlDbType.DateTime; break;
                    case DbType.Date: _sqlDbType = SqlDbType.Date; break;
                    case DbType.Guid: _sqlDbType = SqlDbType.UniqueIdentifier; break;
                    case DbType.Binary: _sqlDbType = SqlDbType.VarBinary; break;
                    case DbType.AnsiString: case DbType.AnsiStringFixedLength: _sqlDbType = SqlDbType.VarChar; break;
                    default: _sqlDbType = SqlDbType.NVarChar; break;
                }
            }
        }

        public override void ResetDbType() => _sqlDbType = null;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get => _parameterName;
            set => _parameterName = value ?? "";
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get => _sourceColumn;
            set => _sourceColumn = value ?? "";
        }

        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public object Clone()
        {
            var copy = new SqlParameter(_parameterName, Value) { _sqlDbType = _sqlDbType, Direction = Direction, IsNullable = IsNullable, Size = Size };
            copy.SourceColumn = SourceColumn;
            copy.SourceColumnNullMapping = SourceColumnNullMapping;
            copy.SourceVersion = SourceVersion;
            return copy;
        }

        // The value as it is stored in the SQLite file.
        internal object StoredValue()
        {
            object value = Value;
            if (value == null || value is DBNull)
                return DBNull.Value;
            SqlDbType type = _sqlDbType ?? TypeOfValue(value);
            switch (type)
            {
                case SqlDbType.BigInt: case SqlDbType.Int: case SqlDbType.SmallInt: case SqlDbType.TinyInt: case SqlDbType.Bit:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case SqlDbType.Float: case SqlDbType.Real: case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case SqlDbType.DateTime: case SqlDbType.SmallDateTime: case SqlDbType.Date: case SqlDbType.DateTime2:
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                case SqlDbType.Image: case SqlDbType.VarBinary: case SqlDbType.Binary: case SqlDbType.Timestamp:
                    if (value is byte[]) return value;
                    break;
            }
            return value is byte[] ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static SqlDbType TypeOfValue(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return SqlDbType.Bit;
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return SqlDbType.BigInt;
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return SqlDbType.Float;
                case TypeCode.DateTime: return SqlDbType.DateTime;
            }
            if (value is byte[]) return SqlDbType.VarBinary;
            return SqlDbType.NVarChar;
        }
    }

    public sealed class SqlParameterCollection : DbParameterCollection
    {
        private readonly List<SqlParameter> _items = new List<SqlParameter>();

        internal SqlParameterCollection() { }

        internal IReadOnlyList<SqlParameter> Items => _items;

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new SqlParameter this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public new SqlParameter this[string parameterName]
        {
            get => _items[CheckedIndexOf(parameterName)];
            set => _items[CheckedIndexOf(parameterName)] = value;
        }

        public SqlParameter Add(SqlParameter value)
        {
            _items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            _items.Add((SqlParameter)value);
            return _items.Count - 1;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) => Add(new SqlParameter(parameterName, sqlDbType));
        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size) => Add(new SqlParameter(parameterName, sqlDbType, size));
        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size, string sourceColumn) => Add(new SqlParameter(parameterName, sqlDbType, size, sourceColumn));
        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));

        public void AddRange(SqlParameter[] values)
        {
            foreach (var p in values) Add(p);
        }

        public override void AddRange(Array values)
        {
            foreach (object p in values) Add(p);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqlParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as SqlParameter);

        // SQL Server's parameter names are case-insensitive; "@x" and "x" name the same parameter.
        public override int IndexOf(string parameterName)
        {
            string wanted = Strip(parameterName);
            for (int i = 0; i < _items.Count; i++)
                if (string.Equals(Strip(_items[i].ParameterName), wanted, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public override void Insert(int index, object value) => _items.Insert(index, (SqlParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqlParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(CheckedIndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[CheckedIndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[CheckedIndexOf(parameterName)] = (SqlParameter)value;

        private int CheckedIndexOf(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0) throw new IndexOutOfRangeException("An SqlParameter with ParameterName '" + parameterName + "' is not contained by this SqlParameterCollection.");
            return i;
        }

        internal static string Strip(string name) => !string.IsNullOrEmpty(name) && name[0] == '@' ? name.Substring(1) : name ?? "";
    }
}
