// Stand-in for Mono.Data.Sqlite.SqliteException: the error the provider throws, carrying SQLite's error code.
using System;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteException : DbException
    {
        private readonly int _errorCode;

        public SqliteException() { }

        public SqliteException(string message) : base(message) { }

        public SqliteException(string message, Exception innerException) : base(message, innerException) { }

        public SqliteException(int errorCode, string message) : base(message)
        {
            _errorCode = errorCode;
        }

        public override int ErrorCode => _errorCode;

        internal static SqliteException From(Microsoft.Data.Sqlite.SqliteException ex)
        {
            return new SqliteException(ex.SqliteErrorCode, ex.Message, ex);
        }

        private SqliteException(int errorCode, string message, Exception innerException) : base(message, innerException)
        {
            _errorCode = errorCode;
        }
    }
}
