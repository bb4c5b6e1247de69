using System.Data;
using System.IO;
using Android.App;
using Android.OS;
using FentaRix;
using Mono.Data.Sqlite;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>Tests begin behind the licence check, which always refuses here: the app's own start runs up to its
    /// refusal (paths, hooks, edition flags), then this does what the start's licensed path does next
    /// (SystemStartActivity.StartCheck): the local databases' connections, the server settings, the message tables
    /// and the login settings, on the data that the tests made.</summary>
    public static class BehindTheCheck
    {
        static bool done;

        public static string AppFolder => Global_Variables.CommonVariable.CE_FileAddress_Path;

        public static void Ensure()
        {
            lock (typeof(BehindTheCheck))
            {
                if (done) return;
                var phone = TestPhone.Start();
                Assert.Contains("程式當機原因", TestPhone.WaitFor(phone, "程式當機原因"));
                phone.Do("tap 確定");
                System.IO.Directory.CreateDirectory(AppFolder);
                Looper.MainLooper.Invoke(LicensedPath);
                done = true;
            }
        }

        /// <summary>The steps of SystemStartActivity.StartCheck after the licence check, in its order.</summary>
        static void LicensedPath()
        {
            var context = Application.Context;
            Global_Variables.Struct_SelectData.FilerList = "";
            Global_Variables.Struct_SelectData.IsSqlStringWhere = false;
            Global_Variables.Struct_SelectData.ShowColumnList = null;
            Global_Variables.Struct_SelectData.SqlString = "";
            Global_Variables.CommonVariable.System_IsPDA = true;
            Global_Variables.DataBaseConnection.SqliteConnInfo = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.InfoDirectory, ""));
            Global_Variables.FunctionSet.ReadSqlMessage(context);
            Global_Variables.DataBaseConnection.SqliteConnXML = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.DataDirectory, ""));
            Global_Variables.DataBaseConnection.SqliteConn = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.ProductDirectory, ""));
            Global_Variables.DataBaseConnection.SqliteConnPrint = new SqliteConnection(Global_Variables.FunctionSet.ReturnSqliteConnect_String(XHSystemString.PrintDirectory, ""));
            Global_Variables.DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
            Global_Variables.CommonVariable.DataSet_XML_Message = new DataSet();
            Global_Variables.FunctionSet.ReadSysVersion(context);
            Global_Variables.FunctionSet.LoginSetValue(context);
        }

        /// <summary>The app's local store serves only listed handheld models (Global_Variables.AndroidPDA_Name), and the
        /// stand-in phone is none of them, so that check refuses on a run. A test that needs the local store begins
        /// behind it: within this scope the phone is a listed handheld. Login settings saved there (Account.xml) are
        /// the test's own: when the scope ends they are put back as they were and read again, as the next start does.</summary>
        public static System.IDisposable OnHandheld()
        {
            Build.Model = "PDA-6350";
            return new Scope(File.Exists(AccountXml) ? File.ReadAllBytes(AccountXml) : null);
        }

        static string AccountXml => System.IO.Path.Combine(AppFolder, "Account.xml");

        sealed class Scope : System.IDisposable
        {
            readonly byte[] account;
            public Scope(byte[] account) => this.account = account;

            public void Dispose()
            {
                Build.Model = "AndroidHost";
                if (account == null) File.Delete(AccountXml); else File.WriteAllBytes(AccountXml, account);
                Looper.MainLooper.Invoke(() =>
                {
                    Global_Variables.CommonVariable.Login_DSet = null;
                    Global_Variables.FunctionSet.LoginSetValue(Application.Context);
                });
            }
        }

        /// <summary>Puts a table of the app's XML settings (CommonVariable.DataSet_XML_Message) in place of any earlier one.</summary>
        public static void XmlTable(string name, string columns, params string[][] rows)
        {
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            var t = new DataTable(name);
            foreach (var c in columns.Split(',')) t.Columns.Add(c);
            foreach (var r in rows) t.Rows.Add(r);
            Looper.MainLooper.Invoke(() => { if (ds.Tables.Contains(name)) ds.Tables.Remove(name); ds.Tables.Add(t); });
        }

        /// <summary>Settings tables of CommonVariable.DataSet_XML_Message for the time of a test, as the login's settings
        /// load would give them: each replaces an earlier one of its name, which is put back when the test ends.</summary>
        public class SettingsTables : System.IDisposable
        {
            readonly System.Collections.Generic.List<(string, DataTable)> tables = new System.Collections.Generic.List<(string, DataTable)>();

            public void Table(string name, string columns, params object[][] rows)
            {
                var set = Global_Variables.CommonVariable.DataSet_XML_Message;
                var old = set.Tables.Contains(name) ? set.Tables[name] : null;
                if (old != null) set.Tables.Remove(old);
                tables.Add((name, old));
                var t = set.Tables.Add(name);
                foreach (var c in columns.Split(',')) t.Columns.Add(c);
                foreach (var r in rows) t.Rows.Add(r);
            }

            public virtual void Dispose()
            {
                var set = Global_Variables.CommonVariable.DataSet_XML_Message;
                foreach (var (name, old) in tables) { set.Tables.Remove(name); if (old != null) set.Tables.Add(old); }
            }
        }

        /// <summary>Runs SQL on one of the app's local SQLite files (a test's rows).</summary>
        public static void Local(string file, params string[] sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(AppFolder, file));
            conn.Open();
            foreach (var s in sql)
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = s;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
