// Stand-in for Mono.Data.Sqlite.SqliteTransaction, handing on to Microsoft.Data.Sqlite's transaction.
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteTransaction : DbTransaction
    {
        private SqliteConnection _connection;
        private readonly IsolationLevel _isolationLevel;
        internal Microsoft.Data.Sqlite.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Microsoft.Data.Sqlite.SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            _connection = connection;
            Inner = inner;
            _isolationLevel = isolationLevel;
        }

        public new SqliteConnection Connection => _connection;
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => _isolationLevel;

        public override void Commit()
        {
            Check();
            try { lock (_connection.Sync) Inner.Commit(); }
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqliteException.From(ex); }
            finally { End(); }
        }

        public override void Rollback()
        {
            Check();
            try { lock (_connection.Sync) Inner.Rollback(); }
            catch (Microsoft.Data.Sqlite.SqliteException ex) { throw SqliteException.From(ex); }
            finally { End(); }
        }

        private void Check()
        {
            if (_connection == null || Inner == null)
                throw new System.ArgumentException("No transaction is active on this connection");
        }

        private void End()
        {
            if (_connection != null && _connection.ActiveTransaction == this)
                _connection.ActiveTransaction = null;
            Inner?.Dispose();
            Inner = null;
            _connection = null;
        }

        // An open transaction that is disposed is rolled back.
        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
                End();
            base.Dispose(disposing);
        }
    }
}
