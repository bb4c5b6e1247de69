/*
 * Runs a cleanup pass over the app's local SQLite store for each manager entry flagged in an
 * in-memory message DataSet. For each selected row, the manager key finds matching rows in two
 * lookup tables, one for the local side and one for the server side. Each side's table name comes
 * from a column, or else is built from short names. Four SQLite commands are then run against
 * those table names, and every error is swallowed.
 */
using System.Linq;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.Net;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Provider;
using System.Timers;

using Android.Graphics.Drawables;
using System.Diagnostics;
using Android.Support.V4.App;

using Android.Database.Sqlite;

using Android.Content.PM;

using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace XH_Login
{
    public partial class Main_Frm : Android.App.Activity
    {
        /// <summary>
        /// The context is passed through to each SQLite call, which uses it to reach the local
        /// database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Dell_BackUp(Android.Content.Context context)
        {
            try
            {
                // The filter string picks the entries to process, and each one supplies the key
                // used for both lookups below.
                foreach (DataRow dr in CommonVariable.DataSet_XML_Message.Tables[SecureResources.ResourceStrings.DecodeString(8110)].Select(SecureResources.ResourceStrings.DecodeString(11172)))
                {
                    string strmanager = dr[SecureResources.ResourceStrings.DecodeString(6308)].ToString();

                    // Indexing the first match throws when no row matches, and the outer catch
                    // then ends the whole pass, not just this entry.
                    DataRow dr_1 = CommonVariable.DataSet_XML_Message.Tables[SecureResources.ResourceStrings.DecodeString(8174)].Select(SecureResources.ResourceStrings.DecodeString(8196) + strmanager)[0];
                    DataRow dr_2 = CommonVariable.DataSet_XML_Message.Tables[SecureResources.ResourceStrings.DecodeString(11194)].Select(SecureResources.ResourceStrings.DecodeString(8196)+ strmanager)[0];

                    string strsourcetable_server = "";
                    string strsourcetable = "";

                    // A missing or unreadable column leaves the name empty, so the fallback below
                    // builds it instead.
                    try
                    {
                        strsourcetable = dr_1[SecureResources.ResourceStrings.DecodeString(8214)].ToString();
                    }
                    catch { }

                    string strshortname = dr_1[SecureResources.ResourceStrings.DecodeString(8284)].ToString();
                    string strshortname_local = dr_1[SecureResources.ResourceStrings.DecodeString(8248)].ToString();
                    string strshortname_server = dr_2[SecureResources.ResourceStrings.DecodeString(8248)].ToString();



                    // The fallback joins the local short name, a fixed separator and the shared
                    // short name.
                    if (strsourcetable == "")
                    {
                        strsourcetable = strshortname_local + SecureResources.ResourceStrings.DecodeString(8278) + strshortname;
                    }

                    try
                    {
                        strsourcetable_server = dr_2[SecureResources.ResourceStrings.DecodeString(8214)].ToString();
                    }
                    catch { }

                    // The server name is built the same way, but from the server-side short name.
                    if (strsourcetable_server == "")
                    {
                        strsourcetable_server = strshortname_server + SecureResources.ResourceStrings.DecodeString(8278) + strshortname;
                    }

                    // Each command wraps a table name in fixed text, with the server table used
                    // first, then the local table, then the server table twice more.
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.XMLLocalDB, SecureResources.ResourceStrings.DecodeString(11214) + strsourcetable_server + SecureResources.ResourceStrings.DecodeString(11244), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.XMLLocalDB, SecureResources.ResourceStrings.DecodeString(11214) + strsourcetable + SecureResources.ResourceStrings.DecodeString(11264), false, 60, false, true);


                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.XMLLocalDB, SecureResources.ResourceStrings.DecodeString(11214) + strsourcetable_server + SecureResources.ResourceStrings.DecodeString(11300), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.XMLLocalDB, SecureResources.ResourceStrings.DecodeString(11214) + strsourcetable_server + SecureResources.ResourceStrings.DecodeString(11340), false, 60, false, true);
                }
            }
            catch { }
        }
    }
}
