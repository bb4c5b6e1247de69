/*
 * Reads the connection string from SqlConn on every access, returning an empty string while
 * SqlConn is null.
 */
namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class DataBaseConnection
        {
            /// <summary>
            /// 服务器资料库（SqlConn）的连接字串；未连接时为空
            /// </summary>
            public static string Str_Route
            {
                get { return SqlConn == null ? "" : SqlConn.ConnectionString; }
            }
        }
    }
}
