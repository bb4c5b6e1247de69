// Stand-in for Mono.Data.Sqlite.SqliteParameter and SqliteParameterCollection. Parameters are named "@x", ":x",
// "$x" or "x" in the statement, or positional ("?") when they have no name. Values are stored as Mono stores them:
// by the parameter's DbType when one is set, otherwise by the value's type (see SqliteCommand.BindValue).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteParameter : DbParameter, ICloneable
    {
        private DbType? _dbType;
        private string _parameterName = "";
        private string _sourceColumn = "";
        private object _value;

        public SqliteParameter() { }
        public SqliteParameter(string parameterName) { ParameterName = parameterName; }
        public SqliteParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
        public SqliteParameter(DbType dbType) { DbType = dbType; }
        public SqliteParameter(DbType dbType, object value) { DbType = dbType; Value = value; }
        public SqliteParameter(DbType dbType, string sourceColumn) { DbType = dbType; SourceColumn = sourceColumn; }
        public SqliteParameter(string parameterName, DbType dbType) { ParameterName = parameterName; DbType = dbType; }
        public SqliteParameter(string parameterName, DbType dbType, int size) { ParameterName = parameterName; DbType = dbType; Size = size; }
        public SqliteParameter(string parameterName, DbType dbType, string sourceColumn) { ParameterName = parameterName; DbType = dbType; SourceColumn = sourceColumn; }
        public SqliteParameter(string parameterName, DbType dbType, int size, string sourceColumn) { ParameterName = parameterName; DbType = dbType; Size = size; SourceColumn = sourceColumn; }

        // The DbType set by the caller, or null when the value's own type decides.
        internal DbType? ExplicitDbType => _dbType;

        public override DbType DbType
        {
            // With no DbType set and a null or DBNull value, this stub gives DbType.Object, where
            // Mono's SqliteParameter gives DbType.String.
            get => _dbType ?? InferDbType(_value);
            set => _dbType = value;
        }

        public override void ResetDbType() => _dbType = null;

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

        public override object Value
        {
            get => _value;
            set => _value = value;
        }

        public object Clone()
        {
            var copy = new SqliteParameter(_parameterName, _value);
            copy._dbType = _dbType;
            copy.Direction = Direction;
            copy.IsNullable = IsNullable;
            copy.Size = Size;
            copy.SourceColumn = SourceColumn;
            copy.SourceColumnNullMapping = SourceColumnNullMapping;
            copy.SourceVersion = SourceVersion;
            return copy;
        }

        internal static DbType InferDbType(object value)
        {
            if (value == null || value is DBNull) return DbType.Object;
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.SByte: return DbType.SByte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.UInt16: return DbType.UInt16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.UInt32: return DbType.UInt32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.UInt64: return DbType.UInt64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String:
                case TypeCode.Char: return DbType.String;
            }
            if (value is byte[]) return DbType.Binary;
            if (value is Guid) return DbType.Guid;
            if (value is TimeSpan) return DbType.Time;
            return DbType.Object;
        }
    }

    public sealed class SqliteParameterCollection : DbParameterCollection
    {
        private readonly List<SqliteParameter> _items = new List<SqliteParameter>();

        internal SqliteParameterCollection() { }

        internal IReadOnlyList<SqliteParameter> Items => _items;

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new SqliteParameter this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public new SqliteParameter this[string parameterName]
        {
            get => _items[CheckedIndexOf(parameterName)];
            set => _items[CheckedIndexOf(parameterName)] = value;
        }

        /// <summary>
        /// A parameter is always appended here, even when one of the same name is already in the
        /// collection; Mono's collection instead puts a named parameter in the place of the
        /// existing entry with that name.
        /// </summary>
        public SqliteParameter Add(SqliteParameter parameter)
        {
            _items.Add(parameter);
            return parameter;
        }

        public override int Add(object value)
        {
            // Like Add(SqliteParameter), this appends and never replaces an entry of the same
            // name.
            _items.Add((SqliteParameter)value);
            return _items.Count - 1;
        }

        public SqliteParameter Add(string parameterName, DbType dbType) => Add(new SqliteParameter(parameterName, dbType));

        public SqliteParameter Add(string parameterName, DbType dbType, int size) => Add(new SqliteParameter(parameterName, dbType, size));

        public SqliteParameter Add(string parameterName, DbType dbType, int size, string sourceColumn) => Add(new SqliteParameter(parameterName, dbType, size, sourceColumn));

        public SqliteParameter AddWithValue(string parameterName, object value) => Add(new SqliteParameter(parameterName, value));

        public void AddRange(SqliteParameter[] values)
        {
            foreach (var p in values) Add(p);
        }

        public override void AddRange(Array values)
        {
            foreach (object p in values) Add(p);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqliteParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as SqliteParameter);

        // Names match case-insensitively, with or without their prefix character.
        public override int IndexOf(string parameterName)
        {
            string wanted = StripPrefix(parameterName);
            for (int i = 0; i < _items.Count; i++)
                if (string.Equals(StripPrefix(_items[i].ParameterName), wanted, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public override void Insert(int index, object value) => _items.Insert(index, (SqliteParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqliteParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(CheckedIndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[CheckedIndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqliteParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[CheckedIndexOf(parameterName)] = (SqliteParameter)value;

        private int CheckedIndexOf(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0) throw new IndexOutOfRangeException("No parameter named " + parameterName);
            return i;
        }

        internal static string StripPrefix(string name)
        {
            if (!string.IsNullOrEmpty(name) && (name[0] == '@' || name[0] == ':' || name[0] == '$'))
                return name.Substring(1);
            return name ?? "";
        }
    }
}
