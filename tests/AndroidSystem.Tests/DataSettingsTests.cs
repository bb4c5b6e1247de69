using System.Data;
using System.IO;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>Helpers of the h6 tests (data download, settings, permissions, stocktakes, price tags).</summary>
    static class H6
    {
        /// <summary>Runs SQL on the SQL Server stand-in's catalog that the app's connection names (a test's rows).</summary>
        public static void Server(params string[] sql)
        {
            Directory.CreateDirectory(System.Data.SqlClient.SqlConnection.DatabaseFolder);
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(System.Data.SqlClient.SqlConnection.DatabaseFolder, new System.Data.SqlClient.SqlConnection(Global_Variables.DataBaseConnection.SqlConn.ConnectionString).Database + ".db"));
            conn.Open();
            foreach (var s in sql)
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = s;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A value read from one of the app's local SQLite files.</summary>
        public static object LocalScalar(string file, string sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(BehindTheCheck.AppFolder, file));
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }
    }

    public class H6DataDownTests
    {
        [Fact]
        public void Data_download_copies_the_configured_server_table_into_the_local_store()
        {
            BehindTheCheck.Ensure();
            H6.Server("DROP TABLE IF EXISTS t_h6_goods", "CREATE TABLE t_h6_goods (goods_id nvarchar(20), goods_name nvarchar(50), price decimal(18,2))",
                "INSERT INTO t_h6_goods VALUES ('H6-1','Pen',1.5),('H6-2','Ink',2.25)");
            // The login's configuration lists the tables to download (Table_List).
            var list = new DataTable("Table_List");
            foreach (var c in new[] { "TableName", "TableListID", "SelectContent", "ColumnNameList", "CreateIndexList" }) list.Columns.Add(c);
            list.Rows.Add("H6商品", "t_h6_goods", "", "", "");
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            if (ds.Tables.Contains("Table_List")) ds.Tables.Remove("Table_List");
            ds.Tables.Add(list);
            try
            {
                // Main_Frm.Open_Function "Form_Data_Down": DataDown with an empty bundle.
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.DataDown), new Android.OS.Bundle());
                Assert.Contains("[x]   H6商品", phone.Screen());
                var screen = phone.Do("tap Down_Btn");
                if (!screen.Contains("操作完成")) screen = TestPhone.WaitFor(phone, "操作完成");
                Assert.Contains("toast: \"操作完成\"", screen);
                Assert.Equal(2L, H6.LocalScalar("LocalData.db", "SELECT COUNT(*) FROM t_h6_goods"));
                // DateReader_SaveSqlite inserts the columns that TableToCreateTableStr lists, which leaves out text columns.
                Assert.Equal(3.75, H6.LocalScalar("LocalData.db", "SELECT SUM(price) FROM t_h6_goods"));
            }
            finally { ds.Tables.Remove(list); }
        }
    
    }

    public class H6SettingsTests
    {
        [Fact]
        public void Defaults_are_saved_per_user_in_default_data_and_the_reread_stops_at_the_model_check()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS default_data (ip TEXT, database TEXT, opid TEXT, key TEXT, value TEXT, text TEXT)");
            // Main_Frm.Open_Function "成数比例设置": DefaultFrm with an empty bundle.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.DefaultFrm), new Android.OS.Bundle());
            // Reading default_data goes through Sqlite_ExecuteFill, which refuses on a model that is not a listed handheld.
            Assert.Contains("不具備處理資料的能力", phone.Screen());
            phone.Do("tap 确定");
            phone.Do("type default_supplier H6供应商");
            phone.Do("type default_Edit_AutoBIll 9");
            phone.Do("tap default_btnSave");
            Assert.Equal("H6供应商", H6.LocalScalar("XH_MESSAGE.db", "SELECT value FROM default_data WHERE key='CBox_Supplier'"));
            Assert.Equal("9", H6.LocalScalar("XH_MESSAGE.db", "SELECT value FROM default_data WHERE key='Edit_AutoBIll'"));
        }
    }
}
