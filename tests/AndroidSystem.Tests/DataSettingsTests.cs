using System.Data;
using System.IO;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>The SQL Server stand-in's catalog and the app's local stores, as the tests fill and read them.</summary>
    static class ServerData
    {
        /// <summary>The SQL Server stand-in's file of the catalog that the app's connection names.</summary>
        static string ServerFile => Path.Combine(System.Data.SqlClient.SqlConnection.DatabaseFolder, new System.Data.SqlClient.SqlConnection(Global_Variables.DataBaseConnection.SqlConn.ConnectionString).Database + ".db");

        /// <summary>Runs SQL on that catalog (a test's rows).</summary>
        public static void Server(params string[] sql)
        {
            Directory.CreateDirectory(System.Data.SqlClient.SqlConnection.DatabaseFolder);
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + ServerFile);
            conn.Open();
            foreach (var s in sql)
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = s;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A value read from that catalog.</summary>
        public static object ServerScalar(string sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + ServerFile);
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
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

    public class DataDownTests
    {
        [Fact]
        public void Data_download_copies_the_configured_server_table_into_the_local_store()
        {
            BehindTheCheck.Ensure();
            ServerData.Server("DROP TABLE IF EXISTS t_down_goods", "CREATE TABLE t_down_goods (goods_id nvarchar(20), goods_name nvarchar(50), price decimal(18,2))",
                "INSERT INTO t_down_goods VALUES ('G-1','Pen',1.5),('G-2','Ink',2.25)");
            // The login's configuration lists the tables to download (Table_List).
            var list = new DataTable("Table_List");
            foreach (var c in new[] { "TableName", "TableListID", "SelectContent", "ColumnNameList", "CreateIndexList" }) list.Columns.Add(c);
            list.Rows.Add("商品表", "t_down_goods", "", "", "");
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            if (ds.Tables.Contains("Table_List")) ds.Tables.Remove("Table_List");
            ds.Tables.Add(list);
            try
            {
                // Main_Frm.Open_Function "Form_Data_Down": DataDown with an empty bundle.
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.DataDown), new Android.OS.Bundle());
                Assert.Contains("[x]   商品表", phone.Screen());
                var screen = phone.Do("tap Down_Btn");
                if (!screen.Contains("操作完成")) screen = TestPhone.WaitFor(phone, "操作完成");
                Assert.Contains("toast: \"操作完成\"", screen);
                Assert.Equal(2L, ServerData.LocalScalar("LocalData.db", "SELECT COUNT(*) FROM t_down_goods"));
                Assert.Equal(3.75, ServerData.LocalScalar("LocalData.db", "SELECT SUM(price) FROM t_down_goods"));
                // text columns arrive with the server rows' values
                Assert.Equal("Ink", ServerData.LocalScalar("LocalData.db", "SELECT goods_name FROM t_down_goods WHERE goods_id='G-2'"));
                // With a time-stamp column and local rows (read from the phone's store), 取消 downloads only the newer
                // rows and adds them to the rows the phone has.
                list.Columns.Add("TimeStamp"); list.Columns.Add("TimeStampDeleteColumn");
                list.Rows[0]["TimeStamp"] = "stamp"; list.Rows[0]["TimeStampDeleteColumn"] = "goods_id";
                ServerData.Server("DROP TABLE IF EXISTS t_down_goods", "CREATE TABLE t_down_goods (goods_id nvarchar(20), goods_name nvarchar(50), stamp nvarchar(20))",
                    "INSERT INTO t_down_goods VALUES ('G-1','Pen','2024-01-01'),('G-3','Cap','2024-03-01')");
                foreach (var db in new[] { "DB_INFO.db", "LocalData.db" })
                    BehindTheCheck.Local(db, "DROP TABLE IF EXISTS t_down_goods", "CREATE TABLE t_down_goods (goods_id text, goods_name text, stamp text)",
                        "INSERT INTO t_down_goods VALUES ('G-0','Old','2023-12-01'),('G-1','Pen','2024-01-01')");
                phone = new Phone();
                phone.Start(typeof(XH_Bill.DataDown), new Android.OS.Bundle());
                Assert.Contains("本地已有数据", phone.Do("tap Down_Btn"));
                screen = phone.Do("tap 取消");
                if (!screen.Contains("操作完成")) screen = TestPhone.WaitFor(phone, "操作完成");
                Assert.Equal("G-0,G-1,G-3", ServerData.LocalScalar("LocalData.db", "SELECT group_concat(goods_id) FROM (SELECT goods_id FROM t_down_goods ORDER BY goods_id)"));
            }
            finally { ds.Tables.Remove(list); BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_down_goods"); }
        }
    
        [Fact]
        public void Data_download_creates_the_configured_view_after_a_table_and_copies_its_rows()
        {
            BehindTheCheck.Ensure();
            ServerData.Server("DROP VIEW IF EXISTS v_down_price", "DROP TABLE IF EXISTS t_down_price", "CREATE TABLE t_down_price (goods_id nvarchar(20), price decimal(18,2))",
                "INSERT INTO t_down_price VALUES ('P-1',3.5),('P-2',4.5)");
            // The login's configuration: a table to download, then a view that the download creates on the server (CreateView_List).
            var list = new DataTable("Table_List");
            foreach (var c in new[] { "TableName", "TableListID", "SelectContent", "ColumnNameList", "CreateIndexList" }) list.Columns.Add(c);
            list.Rows.Add("价格表", "t_down_price", "", "", "");
            var views = new DataTable("CreateView_List");
            views.Columns.Add("ViewName"); views.Columns.Add("CreateViewStr");
            views.Rows.Add("v_down_price", "Create View v_down_price As Select goods_id, price From t_down_price Where price > 4");
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            foreach (var t in new[] { list, views }) { if (ds.Tables.Contains(t.TableName)) ds.Tables.Remove(t.TableName); ds.Tables.Add(t); }
            var createView = Global_Variables.CommonVariable.IsCreateView_Value;
            Global_Variables.CommonVariable.IsCreateView_Value = true;
            try
            {
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.DataDown), new Android.OS.Bundle());
                Assert.Contains("[x]   视图数据", phone.Screen());
                var screen = phone.Do("tap Down_Btn");
                if (!screen.Contains("操作完成")) screen = TestPhone.WaitFor(phone, "操作完成");
                Assert.Contains("toast: \"操作完成\"", screen);
                Assert.Equal(2L, ServerData.LocalScalar("LocalData.db", "SELECT COUNT(*) FROM t_down_price"));
                Assert.Equal("P-2", ServerData.LocalScalar("LocalData.db", "SELECT group_concat(goods_id) FROM v_down_price"));
            }
            finally { ds.Tables.Remove(list); ds.Tables.Remove(views); Global_Variables.CommonVariable.IsCreateView_Value = createView; }
        }
    }

    public class SettingsTests
    {
        [Fact]
        public void Defaults_are_saved_per_user_in_default_data_and_shown_again()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS default_data (ip TEXT, database TEXT, opid TEXT, key TEXT, value TEXT, text TEXT)",
                "DELETE FROM default_data");
            // The login keeps the user's defaults in the configuration DataSet; saving replaces that copy.
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            if (!ds.Tables.Contains("default_data")) ds.Tables.Add(new DataTable("default_data"));
            using (BehindTheCheck.OnHandheld())
            {
                // Main_Frm.Open_Function "成数比例设置": DefaultFrm with an empty bundle.
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.DefaultFrm), new Android.OS.Bundle());
                phone.Do("type default_supplier 默认供应商");
                phone.Do("type default_Edit_AutoBIll 9");
                Assert.Contains("MessageEror_SettingSave", phone.Do("tap default_btnSave"));
                Assert.Equal("默认供应商", ServerData.LocalScalar("XH_MESSAGE.db", "SELECT value FROM default_data WHERE key='CBox_Supplier'"));
                Assert.Equal("9", ServerData.LocalScalar("XH_MESSAGE.db", "SELECT value FROM default_data WHERE key='Edit_AutoBIll'"));
                Assert.Equal(1, ds.Tables["default_data"].Select("key='CBox_Supplier'").Length);

                phone = new Phone();
                phone.Start(typeof(XH_Bill.DefaultFrm), new Android.OS.Bundle());
                Assert.Contains("#default_Edit_AutoBIll EditText \"9\"", phone.Screen());
            }
        }

        [Fact]
        public void Version_info_shows_the_downloaded_version_file()
        {
            BehindTheCheck.Ensure();
            File.WriteAllText(Path.Combine(BehindTheCheck.AppFolder, "XdsUpdate.xml"),
                "<NewDataSet><Table1><VersionID>1.0.1</VersionID><Version>1.0.9</Version><VersionDate>2026-12-01</VersionDate><FileName>app.apk</FileName><Remark>remark</Remark></Table1></NewDataSet>");
            try
            {
                // Main_Frm.Open_Function "VersionUp_Scan": IMain.GoTo_VersionMessage answers false, so VersionMessageActivity starts.
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.VersionMessageActivity), new Android.OS.Bundle());
                var screen = phone.Screen();
                Assert.Contains("当前版本：1.0.1,  最新版本：1.0.9,  更新日期：2026-12-01", screen);
                Assert.Contains("安装包名：app.apk", screen);
            }
            finally { File.Delete(Path.Combine(BehindTheCheck.AppFolder, "XdsUpdate.xml")); }
        }

        [Fact]
        public void Change_login_password_finishes_after_three_wrong_old_passwords()
        {
            BehindTheCheck.Ensure();
            // Main_Frm.Open_Function "ChargeSEdit": ChangeLoginPw without extras. Its title and the old password's SQL are hidden (#23102, #23118).
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.ChangeLoginPw), null);
            Assert.Contains("#23102", phone.Screen());
            phone.Do("type changemodulepwd_oldpwd wrong-pw");
            phone.Do("type changemodulepwd_newpwd1 new-pw");
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains("#23276", phone.Do("tap changemodulepwd_btnsave"));
                phone.Do("tap 确定");
            }
            var last = phone.Do("tap changemodulepwd_btnsave");
            Assert.Contains("toast: \"#233043#23328\"", last);
            Assert.True(phone.Ended);
        }

        [Fact]
        public void Version_differences_stop_at_the_hidden_configuration_table_name()
        {
            BehindTheCheck.Ensure();
            // Main_Frm.Open_Function "SET_CHECK_DIFF": Diff_Activity with an empty bundle; the bill structure table's name is hidden (#184).
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.Diff_Activity), new Android.OS.Bundle());
            var screen = TestPhone.WaitFor(phone, "#32896");
            Assert.Contains("== dialog \"#32896\"", screen);
            Assert.Contains("DiffFrm_gv_Main", screen);
        }
    }

    public class PermissionTests
    {
        [Fact]
        public void Module_settings_ask_the_module_password_and_stop_at_the_hidden_user_table()
        {
            BehindTheCheck.Ensure();
            // Main_Frm.Open_Function "ModuleSetup": ModuleSeting with an empty bundle.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.ModuleSeting), new Android.OS.Bundle());
            var screen = phone.Screen();
            Assert.Contains("确定进入<权限设置>模块?", screen);
            // The PDA user table's name is hidden (#80624): the query fails, and the list gets no table to show.
            Assert.Contains("#80624", screen);
            Assert.Contains("CRASH: System.NullReferenceException", screen);
        }

        [Fact]
        public void User_rights_screens_stop_at_the_hidden_rights_table()
        {
            BehindTheCheck.Ensure();
            // ModuleSeting's list click: UserModule with uid and username.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.UserModule), Extras("uid", "E001", "username", "张三"));
            var screen = phone.Screen();
            Assert.Contains("设置 - 张三", screen);
            Assert.Contains("#80756", screen);
            // UserModule's rights list click: UserModuleBillDetail with the module's ID and the user as OpenID.
            phone = new Phone();
            phone.Start(typeof(XH_Bill.UserModuleBillDetail), Extras("ID", "M001", "OpenID", "E001"));
            screen = phone.Screen();
            Assert.Contains("管理[E001]权限", screen);
            Assert.Contains("#80756", screen);
        }

        [Fact]
        public void Device_registration_lists_the_user_tag_and_adds_a_typed_device()
        {
            BehindTheCheck.Ensure();
            ServerData.Server("DROP TABLE IF EXISTS sys_login_purview", "CREATE TABLE sys_login_purview (Tag nvarchar(50), Value nvarchar(50))",
                "INSERT INTO sys_login_purview VALUES ('E001','PAD-OLD'),('E002','PAD-OTHER')");
            // ModuleSeting's long click: ModuleSeting_PDALogin with the user's code as Tag and name as username.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.ModuleSeting_PDALogin), Extras("Tag", "E001", "username", "张三"));
            var screen = phone.Screen();
            Assert.Contains("用户登录权限 -> 张三设置", screen);
            Assert.Contains("(1 rows)", screen);
            Assert.Contains("PAD-OLD", screen);
            phone.Do("tap 注册页面权限");
            phone.Do("type CSS_Dialog_EditText_Value PAD-NEW");
            screen = phone.Do("tap CSS_Dialog_Button2");
            Assert.Contains("PAD-NEW", screen);
            Assert.Contains("(2 rows)", screen);
            Assert.Equal(1L, ServerData.ServerScalar("SELECT COUNT(*) FROM sys_login_purview WHERE Tag='E001' AND Value='PAD-NEW'"));
        }

        static Android.OS.Bundle Extras(params string[] kv)
        {
            var b = new Android.OS.Bundle();
            for (int i = 0; i < kv.Length; i += 2) b.PutString(kv[i], kv[i + 1]);
            return b;
        }
    }

    public class StocktakeTests
    {
        [Fact]
        public void Online_stocktake_stops_at_its_hidden_SQL()
        {
            BehindTheCheck.Ensure();
            // MainActivity.GoTo_OnLine_Inventory starts 001's subclass with the menu's empty bundle.
            var phone = new Phone();
            phone.Start(typeof(AndroidSystem.Inventory.OnLine_Inventory_Activity), new Android.OS.Bundle());
            var screen = phone.Screen();
            Assert.Contains("== AndroidSystem.Inventory.OnLine_Inventory_Activity \"在线盘点\"", screen);
            // StrControl.Decrypt(BrushCount_Code.*) is the hidden string table: its SQL is a marker.
            Assert.Contains("near \"#29158", screen);
            for (int i = 0; i < 3; i++) phone.Do("tap 确定");
            // The new stocktake dialog's captions and buttons are hidden too.
            screen = phone.Do("tap OnLine_Btn_Create");
            Assert.Contains("#57934", screen);
            Assert.Contains("#59860", screen);
        }

        [Fact]
        public void Offline_stocktake_stops_at_its_hidden_SQL_and_offers_no_bill_type()
        {
            BehindTheCheck.Ensure();
            using (BehindTheCheck.OnHandheld())
            {
                // MainActivity.GoTo_OffLine_Inventory starts 001's subclass with the menu's empty bundle.
                var phone = new Phone();
                phone.Start(typeof(AndroidSystem.Inventory.OffLine_Inventory_Activity), new Android.OS.Bundle());
                var screen = phone.Screen();
                Assert.Contains("== AndroidSystem.Inventory.OffLine_Inventory_Activity \"离线盘点\"", screen);
                Assert.Contains("near \"#GlobalString", screen);
                phone.Do("tap 确定");
                // A new count offers the bill types of the configuration's type query, which is not there: an empty choice.
                screen = phone.Do("tap OffLine_Btn_Create");
                Assert.Contains("ListView (0 rows)", screen);
                Assert.Contains("#CSS_Dialog_Button1 Button \"取消\"", screen);
            }
        }
    }

    public class PriceTagTests
    {
        static FentaRix.User_ListView Lines(Android.Views.View v)
        {
            if (v is FentaRix.User_ListView list) return list;
            if (v is Android.Views.ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if (Lines(g.GetChildAt(i)) is FentaRix.User_ListView found) return found;
            return null;
        }

        [Fact]
        public void Price_tags_are_collected_locally_and_uploaded_to_the_server_kept_or_anew()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS QRCollectPriceTag_Data");
            ServerData.Server("DROP TABLE IF EXISTS QRCollectPriceTag_Barcode_Server", "DROP TABLE IF EXISTS QRCollectPriceTag_Time_Server");
            bool wasPda = Global_Variables.CommonVariable.System_IsPDA;
            var wasReachable = Android.App.Host.Reachable;
            using (BehindTheCheck.OnHandheld())
            try
            {
                // Main_Frm.Open_Function "FinanceBounsDistribution": CollectPriceTag with an empty bundle.
                var phone = new Phone();
                phone.Start(typeof(XH_Bill.CollectPriceTag), new Android.OS.Bundle());
                phone.Do("type collectpricetag_number 2");
                phone.Do("type collectpricetag_barcode 6901234567890");
                phone.Do("tap collectpricetag_add");
                phone.Do("type collectpricetag_number 1");
                phone.Do("type collectpricetag_barcode 6901234567891");
                Assert.Contains("(2 rows)", phone.Do("tap collectpricetag_add"));
                Assert.Equal(3.0, ServerData.LocalScalar("DB_INFO.db", "SELECT SUM(QRCollectPriceTag_Number) FROM QRCollectPriceTag_Data"));
                // A tap on a line (the grid has no id: its list is the screen's User_ListView) and 修改 store the new
                // quantity in that line's row; a later scan of that barcode adds to it (a second on, so the edit's time
                // differs from the add's).
                System.Threading.Thread.Sleep(1100);
                var grid = Lines(Android.App.Host.Current.Window.DecorView);
                Android.OS.Looper.MainLooper.Invoke(() => grid.PerformItemClick(0));
                phone.Do("type CSS_Dialog_EditText_Value 5");
                phone.Do("tap 修改");
                Assert.Equal(5.0, ServerData.LocalScalar("DB_INFO.db", "SELECT QRCollectPriceTag_Number FROM QRCollectPriceTag_Data WHERE QRCollectPriceTag_Barcode='6901234567891'"));
                phone.Do("type collectpricetag_number 1");
                phone.Do("type collectpricetag_barcode 6901234567891");
                phone.Do("tap collectpricetag_add");
                Assert.Equal(6.0, ServerData.LocalScalar("DB_INFO.db", "SELECT QRCollectPriceTag_Number FROM QRCollectPriceTag_Data WHERE QRCollectPriceTag_Barcode='6901234567891'"));
                // On a PDA the upload is refused (the PC fetches the data); the login's network mode is not a PDA.
                Assert.Contains("请到PC端上操作", phone.Do("tap collectpricetag_update"));
                phone.Do("tap 确定");
                Global_Variables.CommonVariable.System_IsPDA = false;
                Android.App.Host.Reachable = (host, port) => true;
                phone.Do("tap collectpricetag_update");
                var up = phone.Do("tap 保留");
                if (!up.Contains("已全部上传到服务器中")) up = TestPhone.WaitFor(phone, "已全部上传到服务器中", 5000);
                Assert.Contains("已全部上传到服务器中", up);
                Assert.Equal(2L, ServerData.ServerScalar("SELECT COUNT(*) FROM QRCollectPriceTag_Data_Server WHERE Android_Number='" + Global_Variables.CommonVariable.Android_Number + "'"));
                phone.Do("tap 确定");
                // 重新 makes its two server tables, then writes the time rows and a row per label.
                phone.Do("tap collectpricetag_update");
                string catalog = Global_Variables.DataBaseConnection.SqlConn.Database;
                phone.Do("tap 重新");
                Assert.Contains("以下BarCode在服务器端不存在", TestPhone.WaitFor(phone, "以下BarCode在服务器端不存在", 5000));
                for (int i = 0; i < 50 && phone.Screen().Contains("上传中"); i++) System.Threading.Thread.Sleep(100);
                Assert.Equal(2, Android.App.Host.OpenDialogs.Count);
                Assert.Equal(2L, ServerData.ServerScalar("SELECT COUNT(*) FROM QRCollectPriceTag_Time_Server"));
                Assert.Equal(2L, ServerData.ServerScalar("SELECT COUNT(*) FROM QRCollectPriceTag_Barcode_Server WHERE QRCollectPriceTag_Barcode='6901234567890' AND QRCollectPriceTag_Number=1"));
                Assert.Equal(8L, ServerData.ServerScalar("SELECT COUNT(*) FROM QRCollectPriceTag_Barcode_Server"));
                // The closing USE names the settings' catalog, which is not there: the app shows the refusal, and the
                // shared connection stays on its catalog.
                Assert.Contains("Database '' does not exist", phone.Screen());
                Assert.Equal(catalog, Global_Variables.DataBaseConnection.SqlConn.Database);
                // With no rows on the phone, 重新 shows that instead of its completion message.
                for (int i = 0; i < 5 && Android.App.Host.OpenDialogs.Count > 0; i++) phone.Do("tap 确定");
                BehindTheCheck.Local("DB_INFO.db", "DELETE FROM QRCollectPriceTag_Data");
                phone.Do("tap collectpricetag_update");
                phone.Do("tap 重新");
                var empty = TestPhone.WaitFor(phone, "采集价签重新上传失败", 5000);
                Assert.Contains("没有采集到需要上传的数据", empty);
                Assert.DoesNotContain("以下BarCode在服务器端不存在", empty);
            }
            finally
            {
                Global_Variables.CommonVariable.System_IsPDA = wasPda;
                Android.App.Host.Reachable = wasReachable;
            }
        }
    }

    public class FtpDownTests
    {
        [Fact]
        public void FTP_download_edits_its_code_and_stops_at_the_hidden_message_table()
        {
            BehindTheCheck.Ensure();
            // Main_Frm.Open_Function "Form_FTP_Down": IMain.GoTo_FTP_Down answers false, so FTP_Down_Activity starts.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.FTP_Down_Activity), new Android.OS.Bundle());
            var screen = phone.Screen();
            // Address from the phone's Wi-Fi, port, user and password from the login settings or their defaults; only the code is editable.
            Assert.Contains("#FTP_Down_Edit_Port EditText \"21\" [disabled]", screen);
            Assert.Contains("#FTP_Down_Edit_User EditText \"android\" [disabled]", screen);
            using (BehindTheCheck.OnHandheld())
            {
                phone.Do("type FTP_Down_Edit_FTP_Code FTPCODE");
                phone.Do("key Back");
                // The second button keeps the settings (SaveLoginSetValue) and closes the screen.
                phone.Do("tap CSS_Dialog_Button2");
                Assert.True(phone.Ended);
                phone = new Phone();
                phone.Start(typeof(XH_Bill.FTP_Down_Activity), new Android.OS.Bundle());
                Assert.Contains("#FTP_Down_Edit_FTP_Code EditText \"FTPCODE\"", phone.Screen());
            }

            phone = new Phone();
            phone.Start(typeof(XH_Bill.FTP_Down_Activity), new Android.OS.Bundle());
            phone.Do("tap FTP_Down_Btn");
            phone.Do("tap 下载数据");
            // The request goes to the server's FTP message table, whose name is hidden: the transfer is never reached.
            Assert.Contains("#AccountFTP_MessageTable_Name", TestPhone.WaitFor(phone, "#AccountFTP_MessageTable_Name"));
        }
    }

    public class TimedUploadTests
    {
        /// <summary>The main menu's load would schedule the timed upload after its settings, but it stops first at the
        /// hidden menu lists (#15358); its 成数比例设置 tile opens the defaults, whose save schedules it
        /// (Auto_Bill_Class.Auto_UpdateBill). The timer's task counts 10-second ticks and runs a pass at the interval;
        /// the pass reads the bill types from the configuration table named by the hidden PC_WHBarCode_ConfigTable.</summary>
        [Fact]
        public void Timed_upload_saved_in_the_menus_defaults_runs_a_pass_after_its_interval_that_stops_at_the_hidden_bill_configuration_table()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS default_data (ip TEXT, database TEXT, opid TEXT, key TEXT, value TEXT, text TEXT)",
                "DELETE FROM default_data");
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            if (!ds.Tables.Contains("default_data")) ds.Tables.Add(new DataTable("default_data"));
            Directory.CreateDirectory(Android.App.Application.Context.FilesDir.AbsolutePath);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var menuJson = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "MenuJson.json.txt");
            File.WriteAllText(menuJson, "快捷列表+成数比例设置/0/0", System.Text.Encoding.GetEncoding("GB2312"));
            bool wasAuto = Global_Variables.CommonVariable.IsAuto_UpdateBill; int wasTime = Global_Variables.CommonVariable.IsAuto_UpdateBill_Time;
            var wasReachable = Android.App.Host.Reachable;
            var before = XH_Bill.Auto_Bill_Class.Auto_Task;
            try
            {
                var phone = TestPhone.Start("AndroidSystem.MainActivity");
                Assert.Contains("#15358", TestPhone.WaitFor(phone, "#15358"));
                Assert.Same(before, XH_Bill.Auto_Bill_Class.Auto_Task);
                phone.Do("tap 确定");
                phone.Do("tap cycdpng");
                using (BehindTheCheck.OnHandheld())
                {
                    phone.Do("pick Main_centerGView 0");
                    phone.Do("tap default_ChBox_AutoBIll");
                    phone.Do("type default_Edit_AutoBIll 5");
                    Assert.Contains("MessageEror_SettingSave", phone.Do("tap default_btnSave"));
                    phone.Do("tap 确定");
                }
                var task = XH_Bill.Auto_Bill_Class.Auto_Task;
                Assert.NotNull(task);
                Assert.NotSame(before, task);
                // The timer's ticks, with the server reachable: 5 minutes are 30 ticks.
                Android.App.Host.Reachable = (host, port) => true;
                for (int tick = 1; tick < 30; tick++) task.Run();
                Assert.DoesNotContain("Object reference not set", phone.Screen());
                task.Run();
                Assert.Contains("Object reference not set", phone.Screen());
            }
            finally
            {
                Android.App.Host.Reachable = wasReachable;
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(null, false);
                Global_Variables.CommonVariable.IsAuto_UpdateBill = wasAuto; Global_Variables.CommonVariable.IsAuto_UpdateBill_Time = wasTime;
                File.Delete(menuJson);
            }
        }
    }

    public class CustomerHookTests
    {
        [Fact]
        public void Customer_hooks_pass_on_to_the_apps_IUser_Change_set_at_the_start()
        {
            BehindTheCheck.Ensure();
            // SystemStart_Activity.OnCreate: User_ChangeClass.Set_I_User_Change(new IUser_Change()), which also makes the ISystem wrapper.
            Assert.IsType<XH_Bill.XH_ISystemClass>(Global_Variables.ISystemClass);
            string was = Global_Variables.CommonVariable.CE_CurrentPackage;
            try
            {
                // 001's answer depends on the edition: the PRO package has its own logo, an unknown one the default.
                Global_Variables.CommonVariable.CE_CurrentPackage = "A5PRO";
                Assert.Equal(AndroidSystem.Resource.Drawable.icon_pro, XH_Bill.User_ChangeClass.VerionLogoImageID());
                Global_Variables.CommonVariable.CE_CurrentPackage = "NONE";
                Assert.Equal(AndroidSystem.Resource.Drawable.xhlogo_zero, XH_Bill.User_ChangeClass.VerionLogoImageID());
            }
            finally { Global_Variables.CommonVariable.CE_CurrentPackage = was; }
        }
    }

    public class SettingsRuleTests
    {
        [Fact]
        public void Entry_checks_refuse_bad_values_before_anything_is_stored()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS default_data (ip TEXT, database TEXT, opid TEXT, key TEXT, value TEXT, text TEXT)");
            // Defaults: with auto-upload on, an interval under 5 minutes is refused and nothing is written.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill.DefaultFrm), new Android.OS.Bundle());
            phone.Do("tap 确定");
            phone.Do("tap default_ChBox_AutoBIll");
            phone.Do("type default_Edit_AutoBIll 3");
            Assert.Contains("MessageEror_AutoBIllSave", phone.Do("tap default_btnSave"));
            Assert.Equal(0L, ServerData.LocalScalar("XH_MESSAGE.db", "SELECT COUNT(*) FROM default_data WHERE key='Edit_AutoBIll' AND value='3'"));

            // Price tags: the quantity is at most 1000.
            phone = new Phone();
            phone.Start(typeof(XH_Bill.CollectPriceTag), new Android.OS.Bundle());
            for (int i = 0; i < 3; i++) phone.Do("tap 确定");
            phone.Do("type collectpricetag_barcode 6901234567890");
            phone.Do("type collectpricetag_number 1001");
            Assert.Contains("采集的数量不能大张", phone.Do("tap collectpricetag_add"));

            // Login password: the new one must differ from the old one.
            phone = new Phone();
            phone.Start(typeof(XH_Bill.ChangeLoginPw), null);
            phone.Do("type changemodulepwd_oldpwd same-pw");
            phone.Do("type changemodulepwd_newpwd1 same-pw");
            Assert.Contains("#23248", phone.Do("tap changemodulepwd_btnsave"));
        }
    }
}
