namespace FentaRix
{
    public partial class Struct_Class
    {
        public partial struct Sql_Message
        {
            /// <summary>
            /// 列印資料庫: the database the PC-print check connects to (Andriod_To_PC_Print); the
            /// app's ISystem hook may set it. Empty uses the connection's default database.
            /// </summary>
            public string Sql_ConnectString;
        }
    }
}
