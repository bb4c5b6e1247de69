/*
 * Hands every caller one shared SourceData_Zaltalix object whose string properties each fetch
 * their text from HiddenStrings.HiddenStringTable by a string key. Nothing is stored on the
 * object. Every property read makes a fresh Get call, so the text returned is whatever the table
 * yields at that moment.
 */
namespace FentaRix
{
    /// <summary>
    /// SQL texts of the BCP data tables that Diff_Activity.DataBaseUpdateAndExit.cs reads through
    /// CommonStrVar.SourceData_Zaltalix.getInstance(). No file gives them; they are the app's hidden
    /// strings, so each reads the marker of its name from HiddenStrings.HiddenStringTable.
    /// </summary>
    public static partial class CommonStrVar
    {
        /// <summary>
        /// Holds no fields apart from the shared instance, so all reads go through the object that
        /// getInstance returns and differ only in the key each property passes.
        /// </summary>
        public sealed class SourceData_Zaltalix
        {
            /// <summary>
            /// Built once during type initialization, before getInstance can return, so every
            /// caller receives this same object and creating it needs no locking.
            /// </summary>
            private static readonly SourceData_Zaltalix instance = new SourceData_Zaltalix();

            /// <summary>
            /// Always returns the one static instance and never builds a new one.
            /// </summary>
            public static SourceData_Zaltalix getInstance() { return instance; }

            /// <summary>
            /// Each key is the literal prefix "CommonStrVar.SourceData_Zaltalix." followed by the
            /// property's own name. If a property is renamed, its table key must be renamed with
            /// it, or the lookup stops matching.
            /// </summary>
            public string str_sql_bcp_A_VendorMAT => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_A_VendorMAT");
            public string str_sql_bcp_B_KPBill => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_B_KPBill");
            public string str_sql_bcp_B_KPBillDetail => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_B_KPBillDetail");
            public string str_sql_bcp_B_KPBill_fled => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_B_KPBill_fled");
            public string str_sql_bcp_B_ProKind => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_B_ProKind");
            public string str_sql_bcp_C_Car => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_C_Car");
            public string str_sql_bcp_C_Driver => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_C_Driver");
            /// <summary>
            /// The key keeps the spelling Hosue exactly as the property name does, so the two must
            /// change together.
            /// </summary>
            public string str_sql_bcp_C_Hosue => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_C_Hosue");
            public string str_sql_bcp_C_Mttype => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_C_Mttype");
            public string str_sql_bcp_xh_ProCode => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_bcp_xh_ProCode");
            public string str_sql_v_Mobile_Barcode_System => HiddenStrings.HiddenStringTable.Get("CommonStrVar.SourceData_Zaltalix.str_sql_v_Mobile_Barcode_System");
        }
    }
}
