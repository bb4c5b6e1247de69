// Stand-in for Mono.Data.Sqlite.SqliteDataAdapter: System.Data's DbDataAdapter over the stand-in's commands,
// so Fill of a DataSet or DataTable reads through SqliteDataReader and gets Mono's column types.
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteDataAdapter : DbDataAdapter
    {
        public SqliteDataAdapter() { }

        public SqliteDataAdapter(SqliteCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqliteDataAdapter(string selectCommandText, SqliteConnection connection)
        {
            SelectCommand = new SqliteCommand(selectCommandText, connection);
        }

        // The adapter owns a connection of its own, opened and closed around each Fill.
        public SqliteDataAdapter(string selectCommandText, string connectionString)
        {
            SelectCommand = new SqliteCommand(selectCommandText, new SqliteConnection(connectionString));
        }

        public new SqliteCommand SelectCommand
        {
            get => (SqliteCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }

        public new SqliteCommand InsertCommand
        {
            get => (SqliteCommand)base.InsertCommand;
            set => base.InsertCommand = value;
        }

        public new SqliteCommand UpdateCommand
        {
            get => (SqliteCommand)base.UpdateCommand;
            set => base.UpdateCommand = value;
        }

        public new SqliteCommand DeleteCommand
        {
            get => (SqliteCommand)base.DeleteCommand;
            set => base.DeleteCommand = value;
        }
    }
}
