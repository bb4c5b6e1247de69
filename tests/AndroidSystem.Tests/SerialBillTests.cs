using System;
using Android.App;
using Android.OS;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>The serial-number edition (006 XH_Bill_SN, 001 Type_SN). The start sets Global_Variables.Is_OpenSN from
    /// IStartActivity.OpenSN, which is true when LoginUtils.SoftControl answers SoftType.Serial, and Is_ColorSize from
    /// OpenColorSize (SoftType.Clothing). This build's SoftControl answers None, so the serial edition is a build whose
    /// SoftControl answers Serial: a test sets what the start sets for it (Is_OpenSN on, Is_ColorSize off) and puts the
    /// flags back when it ends.</summary>
    public sealed class SerialEdition : IDisposable
    {
        readonly bool sn = Global_Variables.Is_OpenSN, size = Global_Variables.Is_ColorSize;

        public SerialEdition()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_OpenSN = true;
            Global_Variables.Is_ColorSize = false;
        }

        readonly BehindTheCheck.SettingsTables tables = new BehindTheCheck.SettingsTables();

        /// <summary>Adds (or replaces) a settings table of CommonVariable.DataSet_XML_Message, as the login's settings load
        /// does; it is taken out again when the test ends.</summary>
        public void Settings(string name, string columns, params object[][] rows) => tables.Table(name, columns, rows);

        public void Dispose()
        {
            tables.Dispose();
            Global_Variables.Is_OpenSN = sn;
            Global_Variables.Is_ColorSize = size;
        }

        /// <summary>The main menu (AndroidSystem.MainActivity), its start-up error message dismissed.</summary>
        public static Phone Menu()
        {
            var phone = new Phone();
            phone.Start(typeof(MainActivity), null);
            // The menu's settings load stops on a hidden string with the app's error dialog.
            if (TestPhone.WaitFor(phone, "== dialog", 5000).Contains("== dialog")) phone.Do("tap 确定");
            Assert.Contains("== AndroidSystem.MainActivity", phone.Screen());
            return phone;
        }

        /// <summary>Runs a menu hook on the UI thread, as the menu's tile does, and waits for the screen it opens.</summary>
        public static string Open(Phone phone, Action<MainActivity> hook, string wait)
        {
            var menu = (MainActivity)Host.Current;
            Looper.MainLooper.Invoke(() => hook(menu));
            Host.WaitIdle();
            return TestPhone.WaitFor(phone, wait);
        }

        public static Bundle Extras(params string[] keyValues)
        {
            var b = new Bundle();
            for (int i = 0; i + 1 < keyValues.Length; i += 2) b.PutString(keyValues[i], keyValues[i + 1]);
            return b;
        }
    }

    public class SerialBillJobTests
    {
        [Fact]
        public void Serial_bill_opens_from_the_menu_with_its_name_and_stops_at_the_bill_settings()
        {
            using var edition = new SerialEdition();
            var phone = SerialEdition.Menu();
            // The menu's tile hands its bundle on (MainActivity.GoTo_Bill_New reads BillName from it).
            var screen = SerialEdition.Open(phone, m => ((IMainActivity)m).GoTo_Bill_New(m, SerialEdition.Extras("BillName", "SN销售单")), "Bill_SN_Activity");
            Assert.Contains("== AndroidSystem.Type_SN.Bill_SN_Activity", screen);
            Assert.Contains("#Bill_Content_Title_TextView TextView \"SN销售单 無界面\"", screen);
            // LoadBillData's first step names its settings table by a hidden string (#0): the app's error dialog.
            Assert.Contains("== dialog \"错误提示\"", TestPhone.WaitFor(phone, "错误提示"));
        }

        [Fact]
        public void Serial_check_opens_from_the_menu_and_stops_at_the_hidden_bill_settings_table()
        {
            using var edition = new SerialEdition();
            var phone = SerialEdition.Menu();
            var screen = SerialEdition.Open(phone, m => ((IMainActivity)m).GoTo_Bill_Check(m, SerialEdition.Extras("BillName", "SN销售单")), "Bill_SN_Check_Activity");
            Assert.Contains("== AndroidSystem.Type_SN.Bill_SN_Check_Activity", screen);
            Assert.Contains("\"业务验单[SN销售单]\"", screen);
            Assert.Contains("#android:Title TextView \"验单\"", screen);
            // LoadBillData (Bill_SN_Check_Activity.LoadBillData.cs:35) reads the bill settings table that the SN bill names by hidden #0: the app's error dialog.
            Assert.Contains("== dialog \"Splash_Message4\"", TestPhone.WaitFor(phone, "Splash_Message4"));
        }

        [Fact]
        public void Check_source_picker_gets_hidden_keys_and_the_source_lines_get_the_pickers_extras()
        {
            using var edition = new SerialEdition();
            // Bill_SN_Check_Activity.OnSourceBillClick puts its extras under hidden keys (ReadStoredString 1164, 650, ...),
            // and the picker (004 Check_SelectFrm_Activity) reads its own hidden keys: it stops at its hidden settings.
            var phone = new Phone();
            phone.Start(typeof(XH_Bill_SN.SN_Check_SelectFrm_Activity), SerialEdition.Extras(Licensing.Core.ResourceStrings.ReadStoredString(1164), "SN销售单"));
            var screen = TestPhone.WaitFor(phone, "== dialog");
            Assert.Contains("\"引用上级单据\"", screen);
            Assert.Contains("== dialog \"#23774\"", screen);
            // The source bill's lines (引用明细) with the extras SN_Check_SelectFrm_Activity.Goto_Goods_Deatil puts.
            phone = new Phone();
            phone.Start(typeof(XH_Bill_SN.BillSelect_SN_Check_Activity), SerialEdition.Extras("M_OrderNumber", "SN-005", "Bill_XMLID", "901", "Check_Name", "序列号入库",
                "ShowColumnList", "商品/MaterialID/200/String/-1/1", "DD_Check_SelectSql", ""));
            Assert.Contains("\"明细：SN-005\"", phone.Screen());
        }

        [Fact]
        public void Bill_search_gets_the_serial_bills_extras_and_its_query_on_the_phone_stops_at_the_access_style_dates()
        {
            using var edition = new SerialEdition();
            // The bill's search settings (004 BillSelect_Activity): header/line SQL rows and its search fields (date: billdate).
            edition.Settings("XH_BillStyle_Master", "系统编码,表体SQL语句,合计字段集,制单人,显示字段集", new object[] { "7", "SNB_M_S", "", "", "单号/BillNo/200/String/-1/1" });
            edition.Settings("XH_BillStyle_Slave", "系统编码,表体SQL语句,数量字段,流水号", new object[] { "7", "SNB_D_S", "Qty", "D_ID" });
            edition.Settings("XH_BillStyle_Column", "系统编码,控件类型,关联数据库字段名,是否发货]可以修改的字段,所在列字段中文名,所在Table,关联数据库字段类型", new object[] { "7", "主表", "billdate", "false", "日期", "0", "DateTime" });
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS SNB_M7", "CREATE TABLE SNB_M7 (M_ID int, BillNo nvarchar(20), billdate datetime)",
                "INSERT INTO SNB_M7 VALUES (7, 'SN-007', '" + System.DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00')");
            // The extras the SN bill's 查询 button puts (Bill_SN_Activity.OnSelectBillClick).
            var phone = new Phone();
            phone.Start(typeof(XH_Bill_SN.BillSelect_SN_Activity), SerialEdition.Extras("BillName", "SN销售单", "Bill_XMLID", "7", "Bill_TypeColumnName", "", "Bill_TypeID", "",
                "M_TableName_CE", "SNB_M7", "D_TableName_CE", "JY_SND", "M_ID_ColumnName", "M_ID", "D_M_ID_ColumnName", "M_ID", "M_BillNo_ColumnName", "BillNo", "D_GoodsID_ColumnName", "MaterialID"));
            Assert.Contains("#BillSelect_title_TextView TextView \"单据:SN销售单查询(PDA)\"", phone.Screen());
            Assert.Contains("RadioButton \"PDA\" [checked]", phone.Screen());
            using (BehindTheCheck.OnHandheld())
            {
                // 查询 (PDA): the phone's store gets "CDate(billdate)>=#yyyy/MM/dd#", Access date syntax that SQLite
                // rejects: no bills, and the app's "no data" toast.
                var screen = phone.Do("tap 查询");
                if (!screen.Contains("数据获取失败")) screen = TestPhone.WaitFor(phone, "数据获取失败");
                Assert.Contains("toast: \"数据获取失败:无数据\"", screen);
                Assert.DoesNotContain("SN-007", screen);
                Assert.DoesNotContain("不具備處理資料的能力", screen);
            }
        }

        [Fact]
        public void Bill_lines_list_the_bills_lines_and_a_line_tap_stops_at_the_hidden_serial_settings()
        {
            using var edition = new SerialEdition();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS SNB_D7", "CREATE TABLE SNB_D7 (D_ID int, M_ID int, MaterialID nvarchar(20), Qty int)",
                "INSERT INTO SNB_D7 VALUES (1, 5, 'G7', 3)", "INSERT INTO SNB_D7 VALUES (2, 6, 'G8', 1)");
            // The extras BillSelect_SN_Activity.Goto_Goods_Deatil puts for the picked bill (PDA search, the search's default).
            var extras = SerialEdition.Extras("BillName", "SN销售单", "M_Main_ID", "5", "M_OrderNumber", "SN-005", "D_TableName_CE", "SNB_D7", "D_M_ID_ColumnName", "M_ID",
                "M_ID_ColumnType", "int", "D_ShowColumnList", "商品/MaterialID/200/String/-1/1|数量/Qty/100/Int/0/1", "D_GoodsID_ColumnName", "MaterialID");
            extras.PutBoolean("Select_IsPDA", true);
            var phone = new Phone();
            string screen;
            using (BehindTheCheck.OnHandheld())
            {
                // The lines are read from the phone's store (Sqlite_ExecuteFill, behind the handheld-model check).
                phone.Start(typeof(XH_Bill_SN.BillSelect_Goods_SN_Activity), extras);
                screen = phone.Screen();
            }
            Assert.Contains("\"商品明细-单号:SN-005\"", screen);
            Assert.Contains("#BillGoods_ListView ListView (1 rows)", screen);
            Assert.Contains("G7", screen);
            // The tap hands the line's index to Show_SN, whose first step reads the bill's serial settings from the table
            // named by hidden #0. The settings have no such table: the read fails in ShowSnForRow and the app's empty catch
            // leaves no serial type, so no serial list opens.
            var stops = new System.Collections.Generic.List<Exception>();
            EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> seen = (s, e) =>
            {
                if (e.Exception.TargetSite?.DeclaringType == typeof(XH_Bill_SN.BillSelect_Goods_SN_Activity)) lock (stops) stops.Add(e.Exception);
            };
            AppDomain.CurrentDomain.FirstChanceException += seen;
            try { screen = phone.Do("pick BillGoods_ListView 0"); }
            finally { AppDomain.CurrentDomain.FirstChanceException -= seen; }
            var stop = Assert.Single(stops);
            Assert.IsType<NullReferenceException>(stop);
            Assert.Equal("ShowSnForRow", stop.TargetSite.Name);
            Assert.DoesNotContain("== dialog", screen);
        }

        [Fact]
        public void Fast_scan_takes_each_barcode_off_its_list_once_and_lists_its_error()
        {
            using var edition = new SerialEdition();
            var phone = SerialEdition.Menu();
            SerialEdition.Open(phone, m => ((IMainActivity)m).GoTo_Bill_New(m, SerialEdition.Extras("BillName", "SN销售单")), "Bill_SN_Activity");
            TestPhone.WaitFor(phone, "错误提示");
            var bill = (XH_Bill_SN.Bill_SN_Activity)Host.Current;
            FentaRix.ComboxItemAdapter codes = null, errors = null;
            Looper.MainLooper.Invoke(() =>
            {
                // The fast-scan dialog's two lists (Bill_SN_Activity.Fields.cs): the scanned codes and the rejected ones.
                codes = new FentaRix.ComboxItemAdapter(bill);
                codes.ListItem.Add(new ComBoxItemData { ItemText = "NO-SUCH-CODE" });
                errors = new FentaRix.ComboxItemAdapter(bill);
                bill.List_Barcode = new Android.Widget.ListView(bill) { Adapter = codes };
                bill.List_Error = new Android.Widget.ListView(bill) { Adapter = errors };
            });
            bill.Is_FastBarcode = true;
            var worker = System.Threading.Tasks.Task.Run(() => bill.FastBarcode_Add(bill));
            System.Threading.Thread.Sleep(1500);
            bill.Is_FastBarcode = false;
            Assert.True(worker.Wait(5000));
            Host.WaitIdle();
            // The code is looked up once: it leaves the list, and its one rejection is what the 确定 button reads.
            Assert.Empty(codes.ListItem);
            Assert.Single(errors.ListItem);
            Assert.NotEqual("", errors.ListItem[0].ItemText);
        }

        [Fact]
        public void Timed_upload_run_stops_at_its_hidden_settings_table()
        {
            using var edition = new SerialEdition();
            // The SN plug-in (SN_I_Auto_Bill) is set in the menu's settings load (Main_Frm.Load_Main_Message), which stops
            // earlier here on a hidden string; the run itself lists its bills from a hidden-named table first.
            var phone = SerialEdition.Menu();
            var reachable = Host.Reachable;
            var conn = Global_Variables.DataBaseConnection.SqlConn;
            try
            {
                Host.Reachable = (host, port) => true;
                XH_Bill.Auto_Bill_Class.Run_Auto_Bill_Thread(Host.Current);
                Assert.StartsWith("#", Global_Variables.CommonVariable.PC_WHBarCode_ConfigTable);
                Assert.Equal(0, XH_Bill.Auto_Bill_Class.AutoThread_IsRun);
                Assert.Contains("== dialog", TestPhone.WaitFor(phone, "== dialog"));
            }
            finally
            {
                Host.Reachable = reachable;
                Global_Variables.DataBaseConnection.SqlConn = conn;
            }
        }

        static object LocalScalar(string sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(BehindTheCheck.AppFolder, "DB_INFO.db"));
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }

        /// <summary>Runs SQL on the SQL Server stand-in's catalog of the app's connection.</summary>
        internal static object Server(params string[] sql)
        {
            var file = System.IO.Path.Combine(System.Data.SqlClient.SqlConnection.DatabaseFolder, Global_Variables.DataBaseConnection.SqlConn.Database + ".db");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file);
            conn.Open();
            object last = null;
            foreach (var s in sql)
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = s;
                last = cmd.ExecuteScalar();
            }
            return last;
        }

        [Fact]
        public void Upload_centre_from_the_menu_key_lists_the_phones_serial_bills_and_uploads_the_checked_one_with_its_serials()
        {
            using var edition = new SerialEdition();
            // The centre's bill scheme 901 (Bill_REG_* settings): phone tables SNB_M (key M_ID) / SNB_D, server tables
            // SNB_M_S / SNB_D_S (the scheme's Bill_Cls_Des); the server makes the keys (Is_Enable: identity).
            edition.Settings("Bill_REG_SchemeType", "Scheme_Title,Bill_Cls_No", new object[] { "序列号入库", "901" });
            edition.Settings("Bill_MD_Scheme_Central", "Bill_Cls_No,MD_Code,OpenID_Column,Def14,Barcode_Column,Date_Column,Table_Name,Show_Column,Is_Enable,Bill_Cls_Des,Tab_Forpick,Code_Column",
                new object[] { "901", "RK", "", "", "M_ID", "", "SNB_M", "单号/BillNo/200/String/-1/1,-/-/0/String/-1/0", "true", "SNB_M_S", "M_ID,SAVE_TIME/*", "" });
            edition.Settings("Bill_REG_Scheme_Bar_Struct", "Bill_Cls_No,BD_Code,Table_Name,Bill_Name,Key_Column,Is_Enable,Bill_Cls_Des,Tab_BillID,Tab_Forpick,Tab_TallyOut",
                new object[] { "901", "RKD", "SNB_D", "序列号入库", "M_ID", "true", "SNB_D_S", "D_ID", "D_ID/*", "" });
            edition.Settings("Bill_REG_Scheme_Table", "Bill_Cls_No,Table_Name,Bill_Cls_Des", new object[] { "901", "SNB_M", "SNB_M" });
            edition.Settings("Bill_REG_Scheme_Column", "Bill_Cls_No,Column_Name,Column_Type", new object[] { "901", "M_ID", "int" });
            // The bill's serial settings (UpLoad_SN): outbound flag and SN_Type (2: serials by line), and where its serials are kept.
            edition.Settings("BillMessage", "Bill_Name,Is_Out,SN_Type", new object[] { "序列号入库", "", "2" });
            edition.Settings("SN_Message", "Bill_XMLID,SN_TableName,SN_TableName_CE,Sn_SerialNumberColumn,SN_SelectSql,SN_SNColumn,MID_Column,QtyColumn,GoodIDColumn,KeyColumn");   // its row: after the first try below
            edition.Settings("Column_M_Table_Message", "XML_ID,Column_Name,IsIntoData");
            // The bill list and its single settings (004 User_Bill_Message names), read after the lines are saved.
            edition.Settings("S_Bill_List_DataTable", "Bill_Name_ColumnName,Setting_tableName_ColumnName", new object[] { "序列号入库", "901" });
            edition.Settings("Set_Single_DataTable", "Bytes_Code_ColumnName,Bytes_Choose_ColumnName,Setting_ShowMemo_ColumnName,Set_SingleID_ColumnName");
            // The bill on the phone: header, one line, two serials.
            BehindTheCheck.Local("DB_INFO.db",
                "DROP TABLE IF EXISTS SNB_M", "DROP TABLE IF EXISTS SNB_D", "DROP TABLE IF EXISTS SNB_S",
                "CREATE TABLE SNB_M (M_ID int, BillNo nvarchar(20), billdate datetime, SAVE_TIME nvarchar(20), BillState nvarchar(10), NullUpload nvarchar(10))",
                "CREATE TABLE SNB_D (M_ID int, D_ID int, MaterialID nvarchar(20), Qty int)",
                "CREATE TABLE SNB_S (billid int, billdate datetime, billflowid int, MaterialID nvarchar(20), storeid nvarchar(10), sncode nvarchar(30), ioflag int)",
                "INSERT INTO SNB_M VALUES (5, 'SN-005', '2026-12-01 00:00:00', '', '', '')",
                "INSERT INTO SNB_D VALUES (5, 1, 'G1', 2)",
                "INSERT INTO SNB_S VALUES (5, '2026-12-01 00:00:00', 0, 'G1', 'S1', 'SN-A1', 1)",
                "INSERT INTO SNB_S VALUES (5, '2026-12-01 00:00:00', 0, 'G1', 'S1', 'SN-A2', 1)");
            Server("DROP TABLE IF EXISTS SNB_M_S", "DROP TABLE IF EXISTS SNB_D_S", "DROP TABLE IF EXISTS SNB_billflow",
                "CREATE TABLE SNB_M_S (M_ID integer primary key autoincrement, BillNo nvarchar(20), billdate datetime, BillState nvarchar(10), NullUpload nvarchar(10))",
                "CREATE TABLE SNB_D_S (D_ID integer primary key autoincrement, M_ID int, MaterialID nvarchar(20), Qty int)",
                "CREATE TABLE SNB_billflow (billid int, billdate datetime, billflowid int, MaterialID nvarchar(20), storeid nvarchar(10), sncode nvarchar(30), ioflag int)",
                "CREATE TABLE IF NOT EXISTS t_sys_log (oper_date datetime, user_id nvarchar(20), computer_name nvarchar(50), module_name nvarchar(50), description nvarchar(200), memo nvarchar(20))");
            var reachable = Host.Reachable;
            try
            {
                Host.Reachable = (host, port) => true;
                var phone = SerialEdition.Menu();
                // Main_Frm.Open_Function("UpLoad_Center"): MainActivity.GoTo_Bill_UpLoad_Center answers false, so Is_OpenSN picks the SN centre.
                var screen = SerialEdition.Open(phone, m => m.Open_Function("UpLoad_Center", ""), "Bill_SN_UpLoad_Center_Activity");
                Assert.Contains("== XH_Bill_SN.Bill_SN_UpLoad_Center_Activity", screen);
                Assert.Contains("#Bill_Center_EditText_State EditText \"未识别\"", screen);
                using (BehindTheCheck.OnHandheld())
                {
                    // 查询 lists the phone's bills of each scheme type (FunctionSet.Sqlite_ExecuteFill, behind the handheld-model check).
                    screen = phone.Do("tap 查询");
                    Assert.Contains("row 0: 1 | [ ] w | [单号:SN-005]", screen);
                    // Tick the bill, 上传, confirm: the upload thread runs the SN centre's UpLoad_SN for it.
                    Assert.Contains("row 0: 1 | [x] w", phone.Do("tap w"));
                    // With no SN_Message row for the bill, its SN_Message[0] fails, and the failure is reported.
                    phone.Do("tap 上传"); phone.Do("tap 确定");
                    Assert.Contains("Index was outside the bounds of the array", TestPhone.WaitFor(phone, "错误提示"));
                    phone.Do("tap 确定");
                    Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SN_Message"].Rows.Add(new object[] { "901", "SNB_billflow", "SNB_S", "sncode", "SNB_billflow", "sncode", "billid", "Qty", "MaterialID", "billid" });
                    Assert.Contains("\"确认上传单据吗？\"", phone.Do("tap 上传"));
                    phone.Do("tap 确定");
                    Assert.Contains("成功重传单据：1张单据", TestPhone.WaitFor(phone, "成功重传单据"));
                }
                // Header, line and both serials on the server in one transaction; the server's id back in the phone's SAVE_TIME.
                var id = Server("SELECT M_ID FROM SNB_M_S WHERE BillNo = 'SN-005'");
                Assert.Equal(id, Server("SELECT M_ID FROM SNB_D_S WHERE MaterialID = 'G1' AND Qty = 2"));
                Assert.Equal(id.ToString(), LocalScalar("SELECT SAVE_TIME FROM SNB_M WHERE M_ID = 5"));
                Assert.Equal("SN-A1,SN-A2", Server("SELECT group_concat(sncode) FROM (SELECT sncode FROM SNB_billflow WHERE billid = " + id + " ORDER BY sncode)"));
            }
            finally { Host.Reachable = reachable; }
        }
    }

    /// <summary>The serial rules (SN_ChangeClass over 001 IUser_SN, which the start registers in SetAndroidVersion), in
    /// the PDA edition that the start sets (System_IsPDA): FunctionSet.ExecuteScalar/ExecuteFill read the phone's store.</summary>
    public class SerialRuleTests
    {
        [Fact]
        public void Serial_repeats_are_checked_against_the_serial_flow()
        {
            using var edition = new SerialEdition();
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS SN_billflow",
                "CREATE TABLE SN_billflow (MaterialID nvarchar(20), Storeid nvarchar(10), SNCode nvarchar(30), ioflag int)",
                "INSERT INTO SN_billflow VALUES ('G1', 'S1', 'SN-1', 1)");
            // Inbound: a serial the goods item already has is a repeat; outbound: the serial must be in that store.
            Assert.False(XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd(null, "验收单", false, "G1", "S1", "SN-1", null, null));
            Assert.True(XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd(null, "验收单", false, "G1", "S1", "SN-9", null, null));
            Assert.True(XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd(null, "销售出库", true, "G1", "S1", "SN-1", null, null));
            Assert.False(XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd(null, "销售出库", true, "G1", "S2", "SN-1", null, null));
            // A typed range is checked with ExecuteFill, whose local read serves only listed handheld models
            // (Global_Variables.AndroidPDA_Name): on the stand-in phone's own model it refuses, and there is no answer.
            Assert.Null(XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd_List(null, "验收单", false, "G1", "S1", "'SN-1','SN-9'", null, null));
            using (BehindTheCheck.OnHandheld())
            {
                // Inbound: the serials the goods item already has drop out; outbound: the serials in that store remain.
                Assert.Equal(new[] { "SN-9" }, XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd_List(null, "验收单", false, "G1", "S1", "'SN-1','SN-9'", null, null));
                Assert.Equal(new[] { "SN-1" }, XH_Bill_SN.SN_ChangeClass.Get_GoodsSN_IsAdd_List(null, "销售出库", true, "G1", "S1", "'SN-1','SN-9'", null, null));
            }
        }

        [Fact]
        public void Automatic_serials_and_the_lines_serial_rows_follow_the_bill()
        {
            using var edition = new SerialEdition();
            var goods = new System.Data.DataTable();
            goods.Columns.Add("Code"); goods.Columns.Add("MaterialID"); goods.Columns.Add("storeid");
            var row = goods.Rows.Add("A12", "G1", "S0");
            Assert.Equal("A120007", XH_Bill_SN.SN_ChangeClass.Get_Auto_Sn_Number(null, "验收单", ref row, "编号+序号", "7", 4));
            Assert.Equal(Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyyMM") + "07", XH_Bill_SN.SN_ChangeClass.Get_Auto_Sn_Number(null, "验收单", ref row, "年月+序号", "7", 2));
            var sn = new System.Data.DataTable();
            foreach (var c in new[] { "MaterialID", "storeid", "sncode", "ioflag", "billtype", "remark", "itemno" }) sn.Columns.Add(c);
            Assert.True(XH_Bill_SN.SN_ChangeClass.GoodsSN_AddRow(null, "销售出库", "", true, ref sn, ref row, "S1", "SN-5", "SNB_S", false));
            Assert.Equal(new object[] { "G1", "S1", "SN-5", "-1", "50" }, new[] { sn.Rows[0]["MaterialID"], sn.Rows[0]["storeid"], sn.Rows[0]["sncode"], sn.Rows[0]["ioflag"], sn.Rows[0]["billtype"] });
            Assert.Single(XH_Bill_SN.SN_ChangeClass.Get_Goods_SNList(null, "销售出库", ref sn, ref row));
            Assert.True(XH_Bill_SN.SN_ChangeClass.Del_Goods_SN(null, "销售出库", ref sn, ref row, "SNB_S", false));
            Assert.Empty(sn.Rows);
        }

        [Fact]
        public void Serial_list_deletes_a_serial_after_asking()
        {
            using var edition = new SerialEdition();
            var phone = SerialEdition.Menu();
            var screen = (Activity)Host.Current;
            XH_Bill_SN.SN_ItemAdapter adapter = null;
            int deleted = 0;
            Looper.MainLooper.Invoke(() =>
            {
                // The line's serial list as the SN bill's serial dialog builds it (Bill_SN_Activity.SaveAndGoodsList.cs).
                adapter = new XH_Bill_SN.SN_ItemAdapter(screen, new System.Collections.Generic.List<ComBoxItemData>());
                adapter.Add("SN-1");
                adapter.Add("SN-2");
                adapter.Add("SN-L");
                adapter.EventButton_Del += (s, e) => deleted++;
                screen.SetContentView(new Android.Widget.ListView(screen) { Adapter = adapter });
            });
            Assert.Contains("是否删除 [SN-1] 序列码信息？", phone.Do("tap SN_ItemList_ImageView"));
            var after = phone.Do("tap 继续");
            Assert.Equal(new[] { "SN-2", "SN-L" }, adapter.mItems.ConvertAll(i => i.ItemText));
            Assert.Equal(1, deleted);
            // The rows are numbered again from 1.
            Assert.Contains("row 0: 1 | [x] SN-2", after);
            Assert.Contains("row 1: 2 | [x] SN-L", after);
            // The rows are built again on the recycled views; a tap still opens one question.
            Assert.Contains("是否删除 [SN-2] 序列码信息？", phone.Do("tap SN_ItemList_ImageView"));
            Assert.DoesNotContain("== dialog", phone.Do("tap 继续"));
            Assert.Equal(new[] { "SN-L" }, adapter.mItems.ConvertAll(i => i.ItemText));
            Assert.Equal(2, deleted);
        }
    }
}
