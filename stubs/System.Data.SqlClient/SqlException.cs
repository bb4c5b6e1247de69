// Stand-in for System.Data.SqlClient.SqlException: every failure of a statement (SQLite's errors, statements
// that cannot run here such as stored procedures) is thrown as this. Number is SQLite's error code.
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        private readonly int _number;

        internal SqlException(string message, int number, Exception innerException) : base(message, innerException)
        {
            _number = number;
        }

        public int Number => _number;
        public byte Class => 16;
        public byte State => 1;
        public int LineNumber => 1;
        public string Procedure => "";
        public string Server => "";
        public override int ErrorCode => _number;

        internal static SqlException From(Microsoft.Data.Sqlite.SqliteException ex) => new SqlException(ex.Message, ex.SqliteErrorCode, ex);
    }
}
