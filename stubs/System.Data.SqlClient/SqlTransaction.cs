// Stand-in for System.Data.SqlClient.SqlTransaction: a transaction on the catalog's SQLite file.
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlTransaction : DbTransaction
    {
        private SqlConnection _connection;
        private readonly IsolationLevel _isolationLevel;
        internal Microsoft.Data.Sqlite.SqliteTransaction Inner;

        internal SqlTransaction(SqlConnection connection, Microsoft.Data.Sqlite.SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            _connection = connection;
            Inner = inner;
            _isolationLevel = isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel;
        }

        public new SqlConnection Connection => _connection;
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => _isolationLevel;

        public override void Commit()
        {
            Check();
            try { Inner.Commit(); }
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqlException.From(ex); }
            finally { End(); }
        }

        public override void Rollback()
        {
            Check();
            try { Inner.Rollback(); }
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqlException.From(ex); }
            finally { End(); }
        }

        /// <summary>
        /// In this stub the name is ignored and the whole transaction is rolled back, and Save
        /// creates no savepoint. In SqlClient, Save creates a savepoint that a named rollback
        /// returns to, leaving the transaction open.
        /// </summary>
        public void Rollback(string transactionName) => Rollback();
        public void Save(string savePointName) { }

        private void Check()
        {
            if (_connection == null || Inner == null)
                throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
        }

        private void End()
        {
            if (_connection != null && _connection.ActiveTransaction == this)
                _connection.ActiveTransaction = null;
            Inner?.Dispose();
            Inner = null;
            _connection = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
                End();
            base.Dispose(disposing);
        }
    }
}
