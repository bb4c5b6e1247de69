/*
 * Drives the app's message, report, goods and barcode screens against real rows. Each test calls
 * BehindTheCheck.Ensure first, seeds server tables through Server, writes settings rows with
 * BehindTheCheck.XmlTable and starts an activity with the Bundle its caller would put. It then
 * acts through Phone commands and asserts on the rendered screen text. Network switches the shared
 * Global_Variables flags to the network edition and puts them back on Dispose, so server tests
 * hold it in a using for their whole body. The walking helpers find views that have no usable id
 * on the main looper, and the seeding helpers clear or recreate the tables they fill.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>008 XH_Message, 001 ReportMessage / SelectMessage and the 002 badge: each screen started with the
    /// extras its caller puts, on rows made here.</summary>
    public class MessageTests
    {
        /// <summary>Runs SQL on the SQL Server stand-in's catalog that the app's settings name; answers the last scalar.</summary>
        internal static string Server(params string[] sql)
        {
            // The connection string is built by the app's own ReturnConnect_String from the
            // settings' Sql_DataBase, so seeded rows land in the catalog the screens query.
            using var conn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
            conn.Open();
            object last = null;
            // Statements run in order, one command each, on the one open connection. ExecuteScalar
            // answers null for statements with no result set, so only the final statement's value
            // survives, as in Server("DELETE ...", "SELECT cust_name ...").
            foreach (var s in sql) { using var cmd = new System.Data.SqlClient.SqlCommand(s, conn); last = cmd.ExecuteScalar(); }
            // Convert.ToString turns a null or DBNull result into an empty string, so a final
            // SELECT that finds no row answers "" rather than null.
            return Convert.ToString(last);
        }

        /// <summary>The network edition, as the login sets it (System_IsPDA false), with the server's address answering;
        /// in the PDA edition the local fills refuse on this phone's model (AndroidPDA_Name, a handheld-model check).</summary>
        internal sealed class Network : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so pda and reach hold the values
            /// from before the switch, and Dispose restores exactly those.
            /// </summary>
            readonly bool pda = Global_Variables.CommonVariable.System_IsPDA;
            readonly Func<string, int, bool> reach = Host.Reachable;
            public Network()
            {
                // The network edition plus a Reachable that answers true for every host and port,
                // so the app's connectivity checks pass.
                Global_Variables.CommonVariable.System_IsPDA = false; Host.Reachable = (h, p) => true;
                // the login's user rights: none restricted
                Global_Variables.CommonVariable.Price_Jurisdiction ??= new System.Collections.Generic.List<string>();
                // ??= keeps any lists already set and fills only null ones, so an earlier login's
                // rights are not overwritten.
                Global_Variables.CommonVariable.Store_Jurisdiction ??= new System.Collections.Generic.List<string>();
            }
            /// <summary>
            /// Only the edition flag and Reachable are restored; the jurisdiction lists set in the
            /// constructor stay in place for later tests.
            /// </summary>
            public void Dispose() { Global_Variables.CommonVariable.System_IsPDA = pda; Host.Reachable = reach; }
        }

        /// <summary>Clicks a row of the first list on screen (the data grids' rows carry no id).</summary>
        internal static void PickRow(Phone phone, int row)
        {
            // View access runs on the main looper through Invoke, which the caller waits on before
            // going on to WaitIdle.
            Looper.MainLooper.Invoke(() =>
            {
                AdapterView list = null;
                // Depth-first search that keeps the first visible AdapterView. A hidden one is
                // still a ViewGroup, so its children are searched, and after a match the walk goes
                // on without replacing it.
                void Walk(View v) { if (list == null && v is AdapterView a && a.Visibility == ViewStates.Visible) list = a; else if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Walk(g.GetChildAt(i)); }
                Walk(Host.Current.Window.DecorView);
                // With no visible list on screen, list stays null and the click throws inside
                // Invoke, which fails the test. row is the adapter position, 0 for the first row.
                list.PerformItemClick(row);
            });
            // Waits until the work the click queued has run, such as a started activity or a
            // query, so the caller's next Screen() sees its result.
            Host.WaitIdle();
        }

        /// <summary>Picks an item of the open pop-up menu by its title (the host lists only options menus).</summary>
        internal static void PickPopup(string title)
        {
            Looper.MainLooper.Invoke(() =>
            {
                PopupMenu menu;
                // PopupMenu.Open is shared with the UI thread, so it is read under its lock;
                // Last() is the most recently opened menu.
                lock (PopupMenu.Open) menu = PopupMenu.Open.Last();
                // First throws when no item has exactly this title, so a misspelt title fails the
                // test instead of clicking nothing.
                menu.PerformItemClick(((HostMenu)menu.Menu).Items.First(i => i.Title == title));
            });
            Host.WaitIdle();
        }

        /// <summary>Types into the first field of the open dialog (fields built in code carry no id).</summary>
        static void TypeInDialog(string text)
        {
            Looper.MainLooper.Invoke(() =>
            {
                EditText edit = null;
                void Walk(View v) { if (edit == null && v is EditText e) edit = e; else if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Walk(g.GetChildAt(i)); }
                // The topmost dialog is Host.Dialogs.Last(), read under the same lock; Walk keeps
                // the first EditText found depth-first in its window.
                lock (Host.Dialogs) Walk(Host.Dialogs.Last().Window.DecorView);
                edit.RequestFocus();
                edit.Text = text;
            });
        }

        /// <summary>Types into the n-th view with the id (forms built from settings repeat one row layout).</summary>
        static void TypeNth(string id, int n, string text)
        {
            Looper.MainLooper.Invoke(() =>
            {
                var act = Host.Current;
                var views = new System.Collections.Generic.List<View>();
                // Unlike the other walks this keeps every match, in depth-first order, and also
                // searches inside matches, so n counts repeated rows top to bottom.
                void Walk(View v) { if (Phone.IdName(v.Id) == id) views.Add(v); if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Walk(g.GetChildAt(i)); }
                Walk(act.Window.DecorView);
                // views[n] throws ArgumentOutOfRangeException when fewer than n+1 views carry the
                // id. In the add test, 0 receives the code and 1 the name, in the order of the two
                // Message_Column rows.
                views[n].RequestFocus();
                ((TextView)views[n]).Text = text;
            });
        }

        [Fact]
        public void Add_message_from_the_main_menu_checks_the_code_and_stores_the_record()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            // C001 is seeded so the first submit, typed with that code, meets the app's used-code
            // check.
            Server("IF OBJECT_ID('t_msg_cust') IS NULL CREATE TABLE t_msg_cust (cust_id nvarchar(20), cust_name nvarchar(40), py nvarchar(40))",
                "DELETE FROM t_msg_cust", "INSERT INTO t_msg_cust VALUES ('C001','Old','')");
            // Message_ID 907 ties this Message_Table row to the Message_Column rows whose
            // Column_Value is 907, and Message_Name matches the This_Obj1 extra put below.
            BehindTheCheck.XmlTable("Message_Table", "Message_Name,ID_ColumnName,Table_Name,Is_ID_AutoID,Message_ID,ID_Type,Py_ColumnName",
                new[] { "客户资料", "cust_id", "t_msg_cust", "false", "907", "String", "py" });
            BehindTheCheck.XmlTable("Message_Column", "Column_Info,Column_Value,CtrlName,ColumnName,ControlType,ColumnType,DataType,IsShow,DefaultValue,Ctrl_DefValue,CtrlName_Reads",
                new[] { "Message_ID", "907", "cust_id", "cust_id", "U_Text", "编码", "String", "true", "", "", "k1" },
                new[] { "Message_ID", "907", "cust_name", "cust_name", "U_Text", "名称", "String", "true", "", "", "k2" });
            var phone = new Phone();
            var b = new Bundle();   // as Main_Frm.Open_Function puts them for a 信息相关 tile
            // This_Obj1 names the Message_Table row the form is built from; the other two extras
            // are set as the menu tile sets them.
            b.PutString("This_Obj1", "客户资料"); b.PutBoolean("IsShowMenu_Obj1Choose", true); b.PutString("Ues_Obj1", "");
            phone.Start(typeof(XH_Message.Message_ADD_Activity), b);
            Assert.Contains("cust_name:", phone.Screen());

            TypeNth("Ctrl_Layout_Edit", 0, "C001"); TypeNth("Ctrl_Layout_Edit", 1, "Wang");
            // Trace: C001 already exists on the server, so the submit stops with the used-code
            // message and writes nothing.
            Assert.Contains("当前编码已使用", phone.Do("tap 提交"));
            phone.Do("tap 确定");
            // Only the code field changes; the name field keeps "Wang", so the second submit has
            // C002/Wang.
            TypeNth("Ctrl_Layout_Edit", 0, "C002");
            // An unused code brings a confirmation first, and the row is written only after its
            // 确定.
            Assert.Contains("确定增加人员", phone.Do("tap 提交"));
            phone.Do("tap 确定");
            // Reads the stored row back from the server to prove the insert happened with the
            // typed name.
            Assert.Equal("Wang", Server("SELECT cust_name FROM t_msg_cust WHERE cust_id='C002'"));
        }

        [Fact]
        public void Add_form_date_field_takes_the_date_picked()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            // ControlType Date on the only column makes its Ctrl_Layout_Edit open a date picker
            // when tapped instead of taking text.
            BehindTheCheck.XmlTable("Message_Table", "Message_Name,ID_ColumnName,Table_Name,Is_ID_AutoID,Message_ID,ID_Type,Py_ColumnName",
                new[] { "拜访信息", "cust_id", "t_msg_cust", "false", "909", "String", "py" });
            BehindTheCheck.XmlTable("Message_Column", "Column_Info,Column_Value,CtrlName,ColumnName,ControlType,ColumnType,DataType,IsShow,DefaultValue,Ctrl_DefValue,CtrlName_Reads",
                new[] { "Message_ID", "909", "visit_date", "visit_date", "Date", "", "String", "true", "", "", "k4" });
            var phone = new Phone();
            var b = new Bundle(); b.PutString("This_Obj1", "拜访信息"); b.PutBoolean("IsShowMenu_Obj1Choose", true); b.PutString("Ues_Obj1", "");
            phone.Start(typeof(XH_Message.Message_ADD_Activity), b);
            // Set after Start and before the tap that opens the picker.
            Global_Variables.CommonVariable.System_IsDialogState = false;   // no dialog open, as after the login
            phone.Do("tap Ctrl_Layout_Edit");
            Looper.MainLooper.Invoke(() =>
            {
                DatePicker picker = null;
                void Walk(View v) { if (picker == null && v is DatePicker d) picker = d; else if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Walk(g.GetChildAt(i)); }
                lock (Host.Dialogs) Walk(Host.Dialogs.Last().Window.DecorView);
                // The date is set on the picker inside the topmost dialog; the 确定 that follows
                // writes it into the field as yyyy-MM-dd, 2024-03-05.
                picker.DateTime = new DateTime(2024, 3, 5);
            });
            Assert.Contains("#Ctrl_Layout_Edit EditText \"2024-03-05\"", phone.Do("tap 确定"));
        }

        static void ReportRows()
        {
            // Today's date in yyyy-MM-dd, so B1 and B2 fall in the report's default date range
            // while B3, dated 2000-01-01, does not.
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Worked numbers: B1 12.5 + B2 7.5 = 20 for the amount sum. Detail rows give B1
            // quantities 3 + 4 = 7 and B2 5.
            Server("IF OBJECT_ID('t_rpt_bill') IS NULL CREATE TABLE t_rpt_bill (bill_no nvarchar(20), bill_date datetime, amt numeric(12,2))", "DELETE FROM t_rpt_bill",
                "INSERT INTO t_rpt_bill VALUES ('B1','" + today + " 10:00:00',12.5)", "INSERT INTO t_rpt_bill VALUES ('B2','" + today + " 11:00:00',7.5)",
                "INSERT INTO t_rpt_bill VALUES ('B3','2000-01-01 10:00:00',100)",
                "IF OBJECT_ID('t_rpt_billd') IS NULL CREATE TABLE t_rpt_billd (bill_no nvarchar(20), item nvarchar(20), qty numeric(12,2))", "DELETE FROM t_rpt_billd",
                "INSERT INTO t_rpt_billd VALUES ('B1','I1',3)", "INSERT INTO t_rpt_billd VALUES ('B1','I2',4)", "INSERT INTO t_rpt_billd VALUES ('B2','I3',5)");
            // Filter: the time filter first, then the filters; ShowColumn: title/column/width/type/decimals/show/sum(0)
            BehindTheCheck.XmlTable("Report", "ReportCaption,ReportID,DescriptionFields,Filter,PDAFilter,SQLString,SQLString_CE,ShowColumn,SumColumn1,SumColumn2,DetailSQLString,DetailShowColumn,UseIniFile,Select_ColumnName,Next_Sql,Next_Sql_CE,DetailActivityName,NextActivityFilter,DetailSQLString_CE",
                new[] { "销售报表", "R9", "", "日期/bill_date/Date,日期/bill_date/Date,单号/bill_no/String", "", "select bill_no, bill_date, amt from t_rpt_bill where 1=1", "",
                    "单号/bill_no/100/String/-1/1,金额/amt/100/Double/2/1/0", "金额/amt", "记录数",
                    "select bill_no, item, qty from t_rpt_billd", "商品/item/100/String/-1/1,数量/qty/100/Double/2/1/0", "bill_no/bill_no/String", "bill_no",
                    "select top 100 bill_no, sum(qty) qty from t_rpt_billd group by bill_no", "", "单号/bill_no/100/String/-1/1,数量/qty/100/Double/2/1/0", "", "" });
        }

        /// <summary>
        /// The extras carry the same caption and id as the Report row ReportRows writes, as a menu
        /// tile would put them.
        /// </summary>
        static Phone StartReport()
        {
            var phone = new Phone();
            var b = new Bundle();   // as Main_Frm.Open_Function puts them for a report tile
            b.PutString("MenuChar", "销售报表"); b.PutString("SetID", "R9");
            phone.Start(typeof(AndroidSystem.ReportMessage.ReportFrm_DataActivity), b);
            return phone;
        }

        [Fact]
        public void Report_runs_with_the_date_filter_and_sums_the_amount()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            ReportRows();
            var phone = StartReport();
            Assert.Contains("\"销售报表\"", phone.Screen());
            // Trace: two of the three bills are in today's range, so two rows show and the amount
            // column sums 12.5 + 7.5 = 20.
            var screen = phone.Do("tap 选择");   // the query button of the last filter row
            Assert.Contains("(2 rows)", screen);   // B3 is outside today's dates
            Assert.Contains("TextView \"20\"", screen);   // the amount's sum row
            // the report's own sums (SumColumn1 by SQL, SumColumn2 记录数), kept in its sum bar, which the screen leaves hidden
            string Sum(int id) { string t = null; Looper.MainLooper.Invoke(() => t = Host.Current.FindViewById<TextView>(id).Text); return t; }
            // The sum bar is hidden but its TextViews still hold text, so they are read directly
            // by id on the main looper.
            Assert.Equal("金额:20", Sum(Resource.Id.ReportFrm_SumOneTitle) + Sum(Resource.Id.ReportFrm_SumOneValue));
            Assert.Equal("记录数: 2", Sum(Resource.Id.ReportFrm_SumTwoTitle) + Sum(Resource.Id.ReportFrm_SumTwoValue));
            // Typing B2 into the bill-number filter narrows the query to B2's one row, with amount
            // 7.5.
            phone.Do("type Ctrl_Layout_Edit B2");
            screen = phone.Do("tap 选择");
            Assert.Contains("(1 rows)", screen);
            Assert.Contains("row 0: #20984 | 7.5", screen);   // string cells stop on the grid's hidden text #20984
        }

        [Fact]
        public void Report_with_the_time_filter_and_one_other_filter_offers_that_filter_and_runs()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            ReportRows();
            var report = Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Report"];
            // Edits the loaded settings DataSet in place after ReportRows wrote it, so the screen
            // started next reads the two-entry filter.
            report.Rows[0]["Filter"] = "日期/bill_date/Date,单号/bill_no/String";   // the time filter, then one filter without a date
            var phone = StartReport();
            // Only the time filter plus one filter, and the query still finds today's two bills
            // and then B2 alone.
            Assert.Contains("(2 rows)", phone.Do("tap 选择"));
            phone.Do("type Ctrl_Layout_Edit B2");
            Assert.Contains("(1 rows)", phone.Do("tap 选择"));
        }

        [Fact]
        public void Report_row_drills_down_to_the_bill_then_its_goods()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            ReportRows();
            var phone = StartReport();
            phone.Do("tap 选择");
            // Row 0 is B1. Its drill-down runs Next_Sql, which groups the detail rows by bill_no,
            // giving B1 3 + 4 = 7.
            PickRow(phone, 0);   // B1
            var screen = TestPhone.WaitFor(phone, "(1 rows)");
            Assert.Contains("Report_Detail_Activity \"销售报表 查询\"", screen);
            Assert.Contains("row 0: #20984 | 7", screen);   // B1's quantities summed by the bill-level SQL
            // Picking the bill row opens the goods screen over DetailSQLString: B1's two items,
            // row 1 being I2 with quantity 4.
            PickRow(phone, 0);
            screen = TestPhone.WaitFor(phone, "(2 rows)");
            Assert.Contains("Report_Goods_Detail_Activity", screen);
            Assert.Contains("row 1: #20984 | 4", screen);
        }

        static void GoodsRows()
        {
            // Dropped and recreated on every call, so each test starts with exactly these three
            // goods and two stock rows. G1 and G2 both match 苹果; G2 has two stock rows in S1.
            Server("DROP TABLE IF EXISTS t_msg_goods", "CREATE TABLE t_msg_goods (item_no nvarchar(20), item_name nvarchar(40), item_barcode nvarchar(20), price numeric(12,2), UnitID nvarchar(10), UnitName nvarchar(10), URate numeric(8,2))",
                "INSERT INTO t_msg_goods VALUES ('G1','苹果汁','6901',3.5,'U1','瓶',1)", "INSERT INTO t_msg_goods VALUES ('G2','苹果派','6902',8,'U1','个',1)", "INSERT INTO t_msg_goods VALUES ('G3','香蕉','6903',2,'U1','斤',1)",
                "DROP TABLE IF EXISTS t_msg_store", "CREATE TABLE t_msg_store (store_id nvarchar(10), store_name nvarchar(20), qty numeric(12,2))", "INSERT INTO t_msg_store VALUES ('S1','总仓',0)",
                "DROP TABLE IF EXISTS t_msg_stock", "CREATE TABLE t_msg_stock (item_no nvarchar(20), store_id nvarchar(10), qty numeric(12,2))",
                "INSERT INTO t_msg_stock VALUES ('G2','S1',4)", "INSERT INTO t_msg_stock VALUES ('G2','S1',1.5)");
            // the login's goods sources (DataRuse) and the goods-search settings (Wboss_Goats_CE)
            Global_Variables.CommonVariable.Select_GoodsStr = "t_msg_goods"; Global_Variables.CommonVariable.Select_BarCodeStr = "t_msg_goods";
            // StoreNumber's GoodsIDValue and StoreIDValue stand in the query for the picked ids.
            // For G2 in S1 it sums 4 + 1.5 = 5.5, the figure the detail test asserts.
            BehindTheCheck.XmlTable("Wboss_Goats_CE", "ShowGoodsFrmSQL,GoodsShowColumn,GoodsShowColumn2,GoodsShowColumnName,BarCodeColumnName,SGF_Lab_List,SelectStock,Stock_GoodsID,StoreShowColumn,StoreNumber,GoodsFindName",
                new[] { "t_msg_goods", "编码/item_no/100/String/-1,名称/item_name/100/String/-1&售价/price/100/NUM/2", "", "编码/item_no,名称/item_name", "item_barcode", "编码/item_no,名称/item_name<;>售价/price",
                    "select store_id StoreID, store_name Lab, qty Value from t_msg_store", "item_no", "", "select sum(qty) from t_msg_stock where item_no='GoodsIDValue' and store_id='StoreIDValue'", "" });
        }

        /// <summary>Main menu 商品资料 (GoTo_GoodsMessage, an empty bundle) → fuzzy search → a row → the detail.</summary>
        static Phone GoodsDetail()
        {
            GoodsRows();
            var phone = new Phone();
            // An empty Bundle, as the main menu's goods tile starts this screen.
            phone.Start(typeof(AndroidSystem.SelectMessage.Show_Goods_Frm), new Bundle());
            phone.Do("tap SGF_M_Text_SelectType");   // 精确查询 → 左模糊 (saving the choice refuses on this model: 当前机型功能不支持)
            phone.Do("tap 确定");
            phone.Do("type Ctrl_Layout_Edit 苹果");
            // Enter runs the search; left-fuzzy on 苹果 matches G1 and G2 only, so the count reads
            // 共2.
            phone.Do("key Enter");
            var screen = TestPhone.WaitFor(phone, "共2");
            Assert.Contains("row 1: 2 | 编码:G2 | 名称:苹果派 | 售价:8", screen);
            // Row 1 is G2, so the detail that opens shows G2 as the second of two results (2/2).
            PickRow(phone, 1);
            return phone;
        }

        [Fact]
        public void Goods_search_finds_by_fuzzy_name_and_opens_the_detail()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            var phone = GoodsDetail();
            var screen = TestPhone.WaitFor(phone, "苹果派");
            Assert.Contains("GoodsDetailActivity", screen);
            Assert.Contains("GoodsShow_Select_Count TextView \"2/2\"", screen);
            Assert.Contains("编码 | G2", screen);
            // The store list fills after the goods fields, so it is waited for on its own.
            Assert.Contains("总仓 | 5.5", TestPhone.WaitFor(phone, "总仓"));   // stock on hand per store
        }

        [Fact]
        public void Goods_detail_prints_the_price_tag_set_on_its_menu()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            var phone = GoodsDetail();
            TestPhone.WaitFor(phone, "苹果派");
            phone.Do("tap 确定");   // the 001 price hook's error (PriceFollow needs a bill's client)
            // the paired printer connected, as the app's printer setting leaves it
            var bin = System.IO.Path.Combine(Host.DataDir, "printer", System.Environment.GetEnvironmentVariable("ANDROID_BT_PRINTER") ?? "BT-Printer") + ".bin";
            if (System.IO.File.Exists(bin)) System.IO.File.Delete(bin);
            // ??= creates the Bluetooth chat only when none exists; the cleanup below nulls it so
            // the next test builds a new one.
            Looper.MainLooper.Invoke(() => Global_Variables.CommonVariable.Bluetooth_Print ??= new BluetoothChat(Application.Context));
            // Polls up to 100 × 100 ms, about 10 seconds, for the connection before asserting it.
            for (int i = 0; i < 100 && !Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState; i++) System.Threading.Thread.Sleep(100);
            Assert.True(Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState, "printer not connected: " + phone.Screen());
            phone.Do("tap 菜单"); PickPopup("打印价格标签");
            // Tapping a field of the template once fills its pick lists; back closes the list
            // without choosing.
            phone.Do("tap PriceTag_Edit_11"); phone.Do("back");   // fills the field lists: an empty entry, the detail's fields and stores
            // Row 4 of the bar-code-width list is the S1 store, after the empty entry and the
            // detail's fields.
            Assert.Contains("row 4: ●总仓", phone.Do("tap PriceTag_Edit_BarCode_width"));
            phone.Do("tap 取消");
            // The template: title line 价格标签, then a 品名 line bound to the 名称 field, which prints as
            // 品名:苹果派.
            phone.Do("type PriceTag_Edit_00 价格标签"); phone.Do("type PriceTag_Edit_10 品名"); phone.Do("type PriceTag_Edit_11 名称");
            phone.Do("tap 保存");
            phone.Do("tap 菜单"); PickPopup("竖向外部打印菜单");
            // The half-second pause gives a wrongly started print time to write the file before
            // the check below.
            phone.Do("tap 取消"); System.Threading.Thread.Sleep(500);   // the count dialog's 取消 prints nothing, 确定 prints
            Assert.False(System.IO.File.Exists(bin), "取消 printed");
            phone.Do("tap 菜单"); PickPopup("竖向外部打印菜单");
            phone.Do("tap 确定");
            // The same 10-second poll, this time for the output file after 确定.
            for (int i = 0; i < 100 && !System.IO.File.Exists(bin); i++) System.Threading.Thread.Sleep(100);
            Assert.True(System.IO.File.Exists(bin), "nothing printed; connected: " + Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState + "; " + phone.Screen());
            System.Threading.Thread.Sleep(300);
            // The printer bytes are decoded as GBK to compare the Chinese text of the label.
            var text = System.Text.Encoding.GetEncoding("GBK").GetString(System.IO.File.ReadAllBytes(bin));
            Looper.MainLooper.Invoke(() =>   // the printer disconnected again, for the tests that follow
            {
                Global_Variables.CommonVariable.BlueTooth_chatService.Stop();
                // Stopped and both references nulled so no connection carries over to later tests.
                Global_Variables.CommonVariable.BlueTooth_chatService = null; Global_Variables.CommonVariable.Bluetooth_Print = null;
            });
            Assert.Contains("价格标签\n品名:苹果派", text);
        }

        /// <summary>Main menu SetBarCodeRule: GoTo_SetBarCode answers false, so Main_Frm starts XH_Message.SetBarCodeActivity with an empty bundle.</summary>
        static Phone BarCodeScreen()
        {
            // t_msg_unit is recreated each call, while t_item_unit is only created when missing
            // and is not cleared.
            Server("DROP TABLE IF EXISTS t_msg_unit", "CREATE TABLE t_msg_unit (item_no nvarchar(20), item_name nvarchar(40), UnitID nvarchar(10), UnitName nvarchar(10), item_barcode nvarchar(20))",
                "INSERT INTO t_msg_unit VALUES ('G1','苹果汁','U1','瓶','6901')", "INSERT INTO t_msg_unit VALUES ('G2','苹果派','U1','个','6902')",
                "IF OBJECT_ID('t_item_unit') IS NULL CREATE TABLE t_item_unit (item_no nvarchar(20), unit_no nvarchar(10), item_barcode nvarchar(20))");
            // SetBarCodeActivity selects "select * " + the goods source, so here the source reads "from ..."
            Global_Variables.CommonVariable.Select_GoodsStr = "from t_msg_unit"; Global_Variables.CommonVariable.Select_BarCodeStr = "from t_msg_unit";
            // The barcode settings: the three listed columns make the row text asserted below, and
            // item_barcode is the column the entry changes.
            BehindTheCheck.XmlTable("Wboss_Goats_CE", "Select_BarCode_AllColumns,Select_BarCode_Columns,Select_BarCode_DataGet,Select_BarCode_DataType,Select_BarCode_DataWidth,Select_BarCode_ChangedColumns,Select_BarCode_FatherShowCol,Select_BarCode_SetValue,Select_BarCode_ShowName",
                new[] { "编码/item_no/100/String/-1,名称/item_name/100/String/-1,条码/item_barcode/100/String/-1", "", "item_no", "UnitName", "item_name", "item_barcode", "UnitID", "item_barcode", "t_msg_unit" });
            var phone = new Phone();
            phone.Start(typeof(XH_Message.SetBarCodeActivity), new Bundle());
            return phone;
        }

        [Fact]
        public void Barcode_entry_lists_the_goods_and_saves_a_new_barcode()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            var phone = BarCodeScreen();
            phone.Do("type Ctrl_Layout_Edit G2");
            phone.Do("key Enter");
            // A search on G2 lists one row with its current barcode 6902.
            Assert.Contains("row 0: 1 | 编码:G2 | 名称:苹果派 | 条码:6902", TestPhone.WaitFor(phone, "(1 rows)"));
            // Picking the row opens the dialog the new barcode is typed into.
            PickRow(phone, 0);
            // a barcode the server already holds (G1's) is refused and nothing is written
            TypeInDialog("6901");
            // 6901 already belongs to G1 on the server, so the entry is refused before any write.
            Assert.Contains("条码已录入", phone.Do("tap 确定"));
            // G2 still holds 6902, showing the refused entry wrote nothing.
            Assert.Equal("6902", Server("SELECT item_barcode FROM t_msg_unit WHERE item_no='G2'"));
            phone.Do("tap 确定");   // the refusal closes; the entry dialog stays open
            // The same entry dialog, still open, now gets a barcode no goods holds.
            TypeInDialog("6999");
            var screen = phone.Do("tap 确定");
            Assert.Contains("录入成功", screen);
            Assert.Contains("条码:6999", screen);
            // The server row now holds 6999, the value written by the accepted entry.
            Assert.Equal("6999", Server("SELECT item_barcode FROM t_msg_unit WHERE item_no='G2'"));
        }

        /// <summary>No menu key or hook starts the report menu (the main menu's report tiles open the report itself); started
        /// as `am start` does, a tile opens its report through the 001 IReportMenu hook.</summary>
        [Fact]
        public void Report_menu_tile_opens_its_report()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            ReportRows();
            // The Menu_Bill row's BillName and SetID match the Report row ReportRows writes, so
            // the tile finds that report.
            BehindTheCheck.XmlTable("Menu_Bill", "BillName,SetID,Show,IsLower", new[] { "销售报表", "R9", "true", "false" });
            var phone = new Phone();
            phone.Start(typeof(AndroidSystem.ReportMessage.ReportFrmMenuActivity), new Bundle());
            Assert.Contains("row 0: 销售报表", phone.Screen());
            var screen = phone.Do("tap Animals_Item_FrameLayout");
            Assert.Contains("ReportFrm_DataActivity \"销售报表\"", screen);
            // The filter label 单号: comes from the Report row's Filter, which shows the report was
            // found through the tile's name.
            Assert.Contains("TextView \"单号:\"", screen);   // the report's own filter, found by the tile's name
            Assert.Contains("(2 rows)", phone.Do("tap 选择"));
        }

        /// <summary>The main menu's shortcut grid (Main_Frm.Show_Shortcut_Menu): a 公共经费 tile names its table through the
        /// login's 功能菜单示例表 and 项目初始化表, and the grid's adapter puts a badge (002 BadgeView) with the count of that
        /// table's rows still to upload (StateID=1) beside the tile's image.</summary>
        [Fact]
        public void Main_menu_tile_shows_the_count_of_its_tables_waiting_rows()
        {
            BehindTheCheck.Ensure();
            // Two rows with StateID 1 and one with 2 in the local DB_INFO.db, so the badge should
            // count 2.
            BehindTheCheck.Local("DB_INFO.db", "CREATE TABLE IF NOT EXISTS menu_badge (id int, StateID int)", "DELETE FROM menu_badge",
                "INSERT INTO menu_badge VALUES (1,1)", "INSERT INTO menu_badge VALUES (2,1)", "INSERT INTO menu_badge VALUES (3,2)");
            using var settings = new BehindTheCheck.SettingsTables();
            settings.Table("功能菜单示例表", "单据类型,显示", new object[] { "盘点单", "盘点项目" });
            // The chain: the tile's bill 盘点单 maps to 盘点项目 in the first table, and 盘点项目 maps to the
            // menu_badge table in the second.
            settings.Table("项目初始化表", "项目,表", new object[] { "盘点项目", "menu_badge" });
            System.IO.Directory.CreateDirectory(Application.Context.FilesDir.AbsolutePath);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var menuJson = System.IO.Path.Combine(Application.Context.FilesDir.AbsolutePath, "MenuJson.json.txt");
            // One MenuJson entry, in the app's GB2312 text file, naming a 公共经费 tile for 盘点单.
            System.IO.File.WriteAllText(menuJson, "公共经费+盘点单/0/0", System.Text.Encoding.GetEncoding("GB2312"));
            try
            {
                // Started through TestPhone like the login tests, with the menu's own error dialog
                // dismissed before the grid is opened.
                var phone = TestPhone.Start("AndroidSystem.MainActivity");
                TestPhone.WaitFor(phone, "#15358");   // the menu's own lists are hidden values
                phone.Do("tap 确定");
                var screen = phone.Do("tap cycdpng");
                // Row 0 shows the badge count 2 ahead of the tile's bill name.
                Assert.Contains("row 0: 2 | 盘点单", screen);   // the badge beside the tile's image
                Assert.Contains("row 1: 常用功能", screen);
            }
            finally { System.IO.File.Delete(menuJson); }
        }

        [Fact]
        public void Rules_required_field_no_goods_found_and_empty_report_sql()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            // a "(*)" field left empty stops the add before any check
            BehindTheCheck.XmlTable("Message_Table", "Message_Name,ID_ColumnName,Table_Name,Is_ID_AutoID,Message_ID,ID_Type,Py_ColumnName", new[] { "必填信息", "cust_id", "t_msg_cust", "false", "908", "String", "py" });
            // The "(*)" suffix on CtrlName marks the field as required; it is left empty, so the
            // submit stops with the empty-field message.
            BehindTheCheck.XmlTable("Message_Column", "Column_Info,Column_Value,CtrlName,ColumnName,ControlType,ColumnType,DataType,IsShow,DefaultValue,Ctrl_DefValue,CtrlName_Reads",
                new[] { "Message_ID", "908", "cust_name(*)", "cust_name", "U_Text", "", "String", "true", "", "", "k3" });
            var phone = new Phone();
            // Another caller's extras (Add_Name, IsAdd, ID_Value) reach the same add form as the
            // menu tile's This_Obj1.
            var b = new Bundle(); b.PutString("Add_Name", "必填信息"); b.PutBoolean("IsAdd", true); b.PutString("ID_Value", "");   // as the 001 bill screen's menu puts them
            phone.Start(typeof(XH_Message.Message_ADD_Activity), b);
            Assert.Contains("不可为空 :cust_name 框.", phone.Do("tap 提交"));

            // a search that matches nothing clears the list and says so
            GoodsRows();
            phone = new Phone();
            phone.Start(typeof(AndroidSystem.SelectMessage.Show_Goods_Frm), new Bundle());
            // 没有 matches no goods name in the fresh GoodsRows tables.
            phone.Do("type Ctrl_Layout_Edit 没有");
            phone.Do("key Enter");
            // The result comes as a toast, so it is polled for up to 50 × 100 ms rather than read
            // from the screen.
            for (int i = 0; i < 50 && !Host.Toasts.Any(t => t.Contains("没有查找到资料")); i++) System.Threading.Thread.Sleep(100);
            Assert.Contains(Host.Toasts, t => t.Contains("没有查找到资料"));

            // a report without SQL for this edition says so instead of querying
            BehindTheCheck.XmlTable("Report", "ReportCaption,ReportID,DescriptionFields,Filter,PDAFilter,SQLString,SQLString_CE,ShowColumn,SumColumn1,SumColumn2,DetailSQLString,DetailShowColumn,UseIniFile,Select_ColumnName,Next_Sql,Next_Sql_CE,DetailActivityName,NextActivityFilter,DetailSQLString_CE",
                new[] { "空报表", "", "", "日期/bill_date/Date,日期/bill_date/Date,单号/bill_no/String", "", "", "", "单号/bill_no/100/String/-1/1", "", "", "", "", "", "", "", "", "", "", "" });
            phone = new Phone();
            b = new Bundle(); b.PutString("MenuChar", "空报表"); b.PutString("SetID", "");
            phone.Start(typeof(AndroidSystem.ReportMessage.ReportFrm_DataActivity), b);
            phone.Do("tap 选择");
            Assert.Contains("报表SQL语句为空", TestPhone.WaitFor(phone, "报表SQL语句为空"));
        }

        [Fact]
        public void Report_over_a_page_of_rows_loads_the_next_page()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            var sql = new System.Collections.Generic.List<string> { "DROP TABLE IF EXISTS t_rpt_page", "CREATE TABLE t_rpt_page (id int IDENTITY(1,1) PRIMARY KEY, bill_no nvarchar(20), amt numeric(12,2))" };
            // Sixty rows with amount 1 each: more than one 50-row page, and a known total of 60.
            for (int n = 1; n <= 60; n++) sql.Add("INSERT INTO t_rpt_page (bill_no, amt) VALUES ('P" + n + "', 1)");
            Server(sql.ToArray());
            BehindTheCheck.XmlTable("Report", "ReportCaption,ReportID,DescriptionFields,Filter,PDAFilter,SQLString,SQLString_CE,ShowColumn,SumColumn1,SumColumn2,DetailSQLString,DetailShowColumn,UseIniFile,Select_ColumnName,Next_Sql,Next_Sql_CE,DetailActivityName,NextActivityFilter,DetailSQLString_CE",
                new[] { "分页报表", "", "t_rpt_page", "单号/bill_no/String", "", "select id, bill_no, amt from t_rpt_page where 1=1", "", "单号/bill_no/100/String/-1/1,金额/amt/100/Double/2/1/0", "金额/amt", "记录数", "", "", "", "", "", "", "", "", "" });
            var phone = new Phone();
            var b = new Bundle(); b.PutString("MenuChar", "分页报表"); b.PutString("SetID", "");
            phone.Start(typeof(AndroidSystem.ReportMessage.ReportFrm_DataActivity), b);
            // 60 rows over the 50 of a page: the first page by the table's identity column, then the grid loads the next
            Assert.Contains("(50 rows)", phone.Do("tap 选择"));
            var screen = TestPhone.WaitFor(phone, "(60 rows)");
            // The sum row covers both pages: 60 × 1 = 60.
            Assert.Contains("TextView \"60\"", screen);   // the amount's sum row over both pages
        }

        [Fact]
        public void Goods_barcode_scan_with_one_hit_opens_its_detail()
        {
            BehindTheCheck.Ensure();
            using var net = new Network();
            GoodsRows();
            // Limits the search to the barcode field, so a scanned code matches by barcode only.
            Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Wboss_Goats_CE"].Rows[0]["GoodsShowColumnName"] = "条码/item_barcode";   // the barcode field only
            var phone = new Phone();
            phone.Start(typeof(AndroidSystem.SelectMessage.Show_Goods_Frm), new Bundle());
            // 6902 is G2's barcode alone. A single hit opens its detail directly, shown as 1/1.
            phone.Do("scan 6902");
            var screen = TestPhone.WaitFor(phone, "苹果派");
            Assert.Contains("GoodsDetailActivity", screen);
            Assert.Contains("GoodsShow_Select_Count TextView \"1/1\"", screen);
        }
    }
}
