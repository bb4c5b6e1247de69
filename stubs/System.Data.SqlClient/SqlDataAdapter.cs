// Stand-in for System.Data.SqlClient.SqlDataAdapter: System.Data's DbDataAdapter over the stand-in's commands.
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter() { }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand(selectCommandText, selectConnection);
        }

        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
        {
            SelectCommand = new SqlCommand(selectCommandText, new SqlConnection(selectConnectionString));
        }

        public new SqlCommand SelectCommand
        {
            get => (SqlCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }

        public new SqlCommand InsertCommand
        {
            get => (SqlCommand)base.InsertCommand;
            set => base.InsertCommand = value;
        }

        public new SqlCommand UpdateCommand
        {
            get => (SqlCommand)base.UpdateCommand;
            set => base.UpdateCommand = value;
        }

        public new SqlCommand DeleteCommand
        {
            get => (SqlCommand)base.DeleteCommand;
            set => base.DeleteCommand = value;
        }
    }
}
