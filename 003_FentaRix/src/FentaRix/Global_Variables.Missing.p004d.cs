using Mono.Data.Sqlite;

namespace FentaRix
{
    // Members of Global_Variables and CommonVariable that 004's check screen (Bill_Check_Activity.13.cs) uses and no
    // file declares (helper p004d).
    public partial class Global_Variables
    {
        /// <summary>How a bill screen was opened: to enter bills, or to preview one (BillPreview).</summary>
        public enum ApplicationType
        {
            Bill,
            BillPreview
        }

        public partial class CommonVariable
        {
            /// <summary>The one local (PDA) database the bill tables are kept in (DataBaseConnection.SqliteConn).</summary>
            public static SqliteConnection UnifiedDataBase_Sqlite => DataBaseConnection.SqliteConn;
        }
    }
}
