/*
 * Drives the 004 bill screens through their activities and hooks on rows each test writes first:
 * local SQLite files through BehindTheCheck.Local, the server catalog through Server, and the
 * settings DataSet through XmlTable or SettingsTables. Every test first gets behind the licence
 * check through BehindTheCheck.Ensure, either directly or inside WeighingScan, so the connections
 * and settings the screens read exist. Much of the state is static and shared between tests:
 * Is_DataGridView, BillMessage_Table, Struct_SelectData, DataSet_XML_Message, System_IsPDA and
 * Host.Reachable. Each test that changes one puts it back through Dispose, an Online or OnHandheld
 * scope, or a finally block. Calls into app code go through Looper.MainLooper.Invoke. The screen's
 * state is then read from Phone's screen text or from fields reached by reflection.
 */
using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.OS;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>The 004 bill screens: each screen started with the extras its caller puts, on rows made here.</summary>
    public class BillTests : IDisposable
    {
        /// <summary>The bill list style (Is_DataGridView) is shared state: back to its default, the list, for the other tests.</summary>
        public void Dispose() => Global_Variables.Is_DataGridView = false;

        /// <summary>Runs SQL on the SQL Server stand-in's catalog that the app's settings name.</summary>
        static void Server(params string[] sql)
        {
            // The connection string is built exactly as LicensedPath builds SqlConn, from
            // Struct_SqlMessage.Sql_DataBase, so the rows land in the catalog the screens query.
            // This only works after Ensure, which reads those settings.
            using var conn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
            conn.Open();
            // Each statement runs as its own command with no transaction. If one throws, the
            // statements before it have already run.
            foreach (var s in sql) { using var cmd = new System.Data.SqlClient.SqlCommand(s, conn); cmd.ExecuteNonQuery(); }
        }

        /// <summary>The network edition, as the login sets it (System_IsPDA false), with the server's address answering,
        /// for the time of a test.</summary>
        sealed class Online : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so the values from before the
            /// test are captured here before the constructor overwrites them. Dispose then restores
            /// exactly those values.
            /// </summary>
            readonly bool pda = Global_Variables.CommonVariable.System_IsPDA;
            readonly Func<string, int, bool> reach = Host.Reachable;
            /// <summary>
            /// Any host and port is reported reachable, so the app's reachability check always
            /// passes and the screens take their server path.
            /// </summary>
            public Online() { Global_Variables.CommonVariable.System_IsPDA = false; Host.Reachable = (h, p) => true; }
            public void Dispose() { Global_Variables.CommonVariable.System_IsPDA = pda; Host.Reachable = reach; }
        }

        /// <summary>
        /// Builds the bundle a caller would put. A bool value goes in with PutBoolean and every
        /// other value is cast to string, so an extra of any other type throws
        /// InvalidCastException. Passing no extras gives an empty bundle.
        /// </summary>
        static Phone Start(System.Type activity, params (string key, object value)[] extras)
        {
            var b = new Bundle();
            foreach (var (k, v) in extras) { if (v is bool f) b.PutBoolean(k, f); else b.PutString(k, (string)v); }
            var phone = new Phone();
            phone.Start(activity, b);
            return phone;
        }

        [Fact]
        public void New_bill_reads_its_name_under_a_hidden_key_and_stops_at_the_bill_settings()
        {
            BehindTheCheck.Ensure();
            // Selects the grid style of the bill list. The class's Dispose sets it back to false
            // after each test.
            Global_Variables.Is_DataGridView = true;
            // GoTo_Bill_New hands on the menu's bundle (BillName) to the bill screen.
            var phone = Start(typeof(AndroidSystem.Frm_Axml.Bill_Activity), ("BillName", "入库单"));
            var screen = phone.Screen();
            // The title is compared as the literal text the screen shows. The screen reads the
            // bill name under "#1310", so the BillName extra put here never reaches the title.
            Assert.Contains("\"#6142\"", screen);          // the title: no name (read under "#1310") and a hidden suffix
            Assert.Contains("#22166", screen);             // the header and detail tabs
            Assert.Contains("错误提示", screen);            // FillDataSet_Create: no "单据_XML" row for the name
            // The missing settings row ends in an error dialog, not a crash of the screen.
            Assert.False(phone.Crashed);
        }
        [Fact]
        public void POS_bill_in_the_PDA_edition_picks_one_of_the_users_open_shifts_and_refuses_without_one()
        {
            BehindTheCheck.Ensure();
            // Clears two shared flags that other tests may have set, so the POS path runs with
            // colour/size and serial numbers off.
            Global_Variables.Is_ColorSize = false; Global_Variables.Is_OpenSN = false;
            Global_Variables.CommonVariable.OpenID = "posuser";
            // The column list is written once and reused by the INSERT below.
            const string deal = "t_pos_deal_master (deal_no, deal_class, jh, start_amt, user_id, deal_status)";
            // The tables persist in DB_INFO.db between runs, so the DELETEs make the run
            // repeatable. The seed gives posuser two open shifts (status 1) and one closed shift,
            // POS-0 (status 0). DC-A and DC-B give the class names that the picker joins in.
            BehindTheCheck.Local("DB_INFO.db", "CREATE TABLE IF NOT EXISTS t_pos_deal_master (deal_no text, deal_class text, jh text, start_amt real, user_id text, deal_status int)",
                "CREATE TABLE IF NOT EXISTS t_data_deal_class (deal_class text, deal_className text)",
                "DELETE FROM t_pos_deal_master WHERE user_id='posuser'", "DELETE FROM t_data_deal_class WHERE deal_class LIKE 'DC-%'",
                "INSERT INTO t_data_deal_class (deal_class, deal_className) VALUES ('DC-A','早班'),('DC-B','晚班')",
                "INSERT INTO " + deal + " VALUES ('POS-1','DC-A','01',100,'posuser',1),('POS-2','DC-B','02',50,'posuser',1),('POS-0','DC-A','01',0,'posuser',0)");
            var b = new Bundle(); b.PutString("BillName", "POS");
            // The local store answers only on a listed handheld model. The scope also restores
            // Account.xml and the login settings when it ends.
            using (BehindTheCheck.OnHandheld())
            {
                // The PDA edition (System_IsPDA, as the start sets it) reads the shifts from the local store.
                var phone = TestPhone.Start("AndroidSystem.MainActivity");
                // The menu's entry point is called directly on the main looper, with the running
                // activity as its context.
                Looper.MainLooper.Invoke(() => Global_Variables.IMain.GoTo_Bill_New(Host.Current, b));
                var screen = TestPhone.WaitFor(phone, "请选择<操作的班次>");
                // The two open shifts are listed and the closed POS-0 is left out.
                Assert.Contains("(2 rows)", screen);                 // the two open ones, not the closed POS-0
                // One line of the picker: shift number, the class name joined through DC-B, the jh
                // value and the start amount.
                Assert.Contains("POS-2 | 晚班 | 02 | 50", screen);
                phone.Do("tap POS-2");
                Assert.Contains("== AndroidSystem.Frm_Axml.Bill_Activity", TestPhone.WaitFor(phone, "Frm_Axml.Bill_Activity"));
                // Picking the shift stores its number in the shared DealNo, which the bill screen
                // then uses.
                Assert.Equal("POS-2", AndroidSystem.Version_Diff_Class.DealNo);

                // With every shift of posuser closed, no open one is left for the second attempt.
                BehindTheCheck.Local("DB_INFO.db", "UPDATE t_pos_deal_master SET deal_status=0 WHERE user_id='posuser'");
                phone = TestPhone.Start("AndroidSystem.MainActivity");
                Exception refused = null;
                // The refusal is thrown out of GoTo_Bill_New, so it is caught inside the lambda
                // for the assertion to read. If nothing is thrown, refused stays null and the
                // Contains below fails.
                Looper.MainLooper.Invoke(() => { try { Global_Variables.IMain.GoTo_Bill_New(Host.Current, b); } catch (Exception e) { refused = e; } });
                Assert.Contains("当前用户没有进行当班", refused?.Message);
                // The refusal leaves the bill screen unstarted.
                Assert.DoesNotContain("Frm_Axml.Bill_Activity", phone.Screen());
            }
        }
        [Fact]
        public void Check_bill_builds_its_four_tabs_and_stops_at_the_hidden_settings_table()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_DataGridView = true;
            // GoTo_Bill_Check hands on the menu's bundle (BillName) to the check screen.
            var phone = Start(typeof(AndroidSystem.Frm_Axml.Bill_Check_Activity), ("BillName", "入库验单"));
            var screen = phone.Screen();
            // The title carries the edition text (PDA用户), which follows from System_IsPDA being
            // set to true in LicensedPath.
            Assert.Contains("I-Bill v8.9 验单 入库验单 (PDA用户)", screen);
            Assert.Contains("\"已验货物\"", screen);
            Assert.Contains("== dialog \"#20462\"", screen);   // Fill_Ctrl_Table: settings table named by hidden "#184"
            // Two confirmations close the error dialogs before the side menu is opened.
            phone.Do("tap 确定"); phone.Do("tap 确定");
            // The check screen's add picker reads two lists from the 传递变量 settings table.
            SideMenuPicker(phone, "添加相关单据", "传递变量", "验单回复的反审核单列表,验单回复的反审核已完成出单列表");
        }

        /// <summary>The side menu's add button of a bill screen: with empty lists in the settings table that holds them, its
        /// picker opens empty; without that table the picker's title carries the error.</summary>
        static void SideMenuPicker(Phone phone, string title, string table, string columns)
        {
            // The table set here is removed again when the scope ends, and whatever table of that
            // name existed before is put back. The second tap below therefore sees the set as it
            // was before. Its "Object reference" result relies on the set having held no table of
            // that name.
            using (var tables = new BehindTheCheck.SettingsTables())
            {
                // One row of empty strings, one value for each of the two comma-separated columns.
                // The lists are empty, so the picker shows 0 rows.
                tables.Table(table, columns, new object[] { "", "" });
                phone.Do("tap Bill_Left_Title_Add");
                Assert.Contains("#Menu_Add_ListView1 ListView (0 rows)", TestPhone.WaitFor(phone, title));
            }
            // Closes the first picker so the button can open a fresh one.
            phone.Do("tap 取消");
            phone.Do("tap Bill_Left_Title_Add");
            // With the table gone, the picker's title shows the null-reference message instead of
            // a list.
            Assert.Contains("Object reference", TestPhone.WaitFor(phone, title));
        }

        [Fact]
        public void Check_bill_finds_the_checked_and_the_source_line_of_a_goods_code_with_letters()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_DataGridView = true;
            var phone = Start(typeof(AndroidSystem.Frm_Axml.Bill_Check_Activity), ("BillName", "入库验单"));
            // The running screen is read through its XH_Bill type, which declares the fields and
            // lookup methods used below.
            var check = (XH_Bill.Bill_Check_Activity)Host.Current;
            // The detail fields that filter the line lookup (FindGoodsList / FindGoodsList_Old): a goods code and a colour number.
            var fields = new DataTable();
            foreach (var c in "IsFilter,DefaultValue,Field".Split(',')) fields.Columns.Add(c);
            // Each call adds a row to the fields table with IsFilter "True", an empty DefaultValue
            // and the column name. The control's ShowText is the value to match.
            Struct_Class.CtrlMessage Field(string column, string dataType, string value) =>
                new Struct_Class.CtrlMessage { Ctrl_DataRow = fields.Rows.Add("True", "", column), CtrlType = "EditText", DataType = dataType, ShowText = value, ReturnID = "" };
            // Returns a fresh table on each call, so the working lines and the source lines are
            // separate tables with equal rows. Goods code A1 alone matches two rows (colour 2 and
            // 3). Only the third row also matches colour 3, and its qty is 4.
            DataTable Lines()
            {
                var t = new DataTable();
                t.Columns.Add("goods_code", typeof(string)); t.Columns.Add("color_no", typeof(int)); t.Columns.Add("qty", typeof(decimal));
                t.Rows.Add("B7", 1, 1m); t.Rows.Add("A1", 2, 3m); t.Rows.Add("A1", 3, 4m);
                return t;
            }
            DataRow found = null, foundSource = null;
            Looper.MainLooper.Invoke(() =>
            {
                check.D_CtrlList = new System.Collections.Generic.List<Struct_Class.CtrlMessage> { Field("goods_code", "String", "A1"), Field("color_no", "Int", "3") };
                check.D_DataTable = Lines();
                check.D_DataTable_Source = Lines();
                // Both lookups run on the main looper, against the working table and the source
                // table respectively.
                found = check.FindGoodsList("");
                foundSource = check.FindGoodsList_Old();
            });
            Assert.NotNull(found);
            // A qty of 4 shows that both filters were applied. With the goods code alone, the
            // first A1 row (qty 3) could match.
            Assert.Equal(4m, found["qty"]);
            Assert.NotNull(foundSource);
            // Same checks object identity: the lookup returns the source table's own third row,
            // not an equal row from elsewhere.
            Assert.Same(check.D_DataTable_Source.Rows[2], foundSource);
            Assert.False(phone.Crashed);
        }

        /// <summary>A bill screen's line hook after a weighing barcode's scan (its Fill_Ctrl_Last, given as fill), with the
        /// user's right to scan them (the login's BillMessage_Table): goods G1 sold by weight (sale mode 2), the server's
        /// barcode layout (null: none set), the scanned code as SelectUtils keeps it and the price the line shows, on the
        /// line's goods (G1 unless given). Gives the line's quantity and price after the hook.</summary>
        static (double qty, double price) WeighingScan(object screen, System.Type fieldsOf, string layout, string code, string shownPrice,
            Action<System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage>, System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage>> fill, string goodsID = "G1")
        {
            // The rights, barcode and server state below all need the globals that Ensure sets up.
            BehindTheCheck.Ensure();
            var rights = Global_Variables.CommonVariable.BillMessage_Table;
            // The scanned code and sbra are saved so the finally block can put them back as the
            // scan leaves them.
            var (was, sbra) = (AndroidSystem.Version_Diff_Class.pos_fresh_Barocde, AndroidSystem.Version_Diff_Class.sbra);
            var table = new DataTable();
            table.Columns.Add("BillType"); table.Columns.Add("IsBill");
            // One rights row: the user may scan weighing barcodes (√).
            table.Rows.Add("可扫称重码", "√");
            Global_Variables.CommonVariable.BillMessage_Table = table;
            // The network edition makes the hook read the item's sale mode and the barcode layout
            // from the server. The using disposes it at method end, after the finally block.
            using var online = new Online();
            try
            {
                // G1 is recorded as sold by weight (sale mode '2'). The layout parameter row is
                // always deleted first, so when no layout is given the server holds no setting.
                Server("IF OBJECT_ID('t_item_info') IS NULL CREATE TABLE t_item_info (item_no nvarchar(20), item_subno nvarchar(20), item_barcode nvarchar(20), item_SaleMode nvarchar(4))",
                    "DELETE FROM t_item_info WHERE item_no='G1'", "INSERT INTO t_item_info VALUES ('G1','G1','6901','2')",
                    "IF OBJECT_ID('t_sys_param') IS NULL CREATE TABLE t_sys_param (param_id nvarchar(50), param_data nvarchar(200))",
                    "DELETE FROM t_sys_param WHERE param_id='scale_barcode_case'");
                // The layout goes into the parameter row as text, only when one is given.
                if (layout != null) Server("INSERT INTO t_sys_param VALUES ('scale_barcode_case','" + layout + "')");
                (AndroidSystem.Version_Diff_Class.pos_fresh_Barocde, AndroidSystem.Version_Diff_Class.sbra) = (code, true);
                // The goods control shows the goods ID and returns it as ReturnID. The price and
                // quantity controls start from the shown price and 1.
                var goods = new FentaRix.Struct_Class.CtrlMessage(goodsID) { ReturnID = goodsID };
                var price = new FentaRix.Struct_Class.CtrlMessage(shownPrice);
                var number = new FentaRix.Struct_Class.CtrlMessage("1");
                // GetField with NonPublic does not return private fields declared on a base type.
                // The fields are therefore looked up on fieldsOf, the type that declares them, not
                // on the screen's own type.
                foreach (var (field, value) in new[] { ("Ctrl_D_GoodsName", goods), ("Ctrl_D_Price", price), ("Ctrl_D_GoodsNumber", number) })
                    fieldsOf.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(screen, value);
                // The hook gets an empty header list and a detail list holding the three controls.
                // It changes their ShowText in place.
                Looper.MainLooper.Invoke(() => fill(new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage>(), new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> { goods, price, number }));
                return (Convert.ToDouble(number.ShowText), Convert.ToDouble(price.ShowText));
            }
            finally
            {
                // Runs even when the hook throws, so the next test sees the rights and barcode
                // values from before.
                Global_Variables.CommonVariable.BillMessage_Table = rights;
                (AndroidSystem.Version_Diff_Class.pos_fresh_Barocde, AndroidSystem.Version_Diff_Class.sbra) = (was, sbra);
            }
        }

        [Fact]
        public void Check_bill_weighing_barcode_with_quantity_and_amount_gives_the_line_amount_over_quantity_as_its_price()
        {
            // The check screen's hook after a line's controls are filled (Bill_Check_Activity: DCtrl_ShowImage.Fill_Ctrl_Last);
            // the barcode layout 3: quantity, then amount, each in hundredths. The code: 2.50 of the goods for 12.50.
            var check = new AndroidSystem.Frm_Axml.Bill_Check_Activity();
            // The hook takes its lists and row by ref, so the lambda passes locals. The row starts
            // as null.
            var (qty, price) = WeighingScan(check, typeof(XH_Bill.Bill_Check_Activity), "3", "21000010025001250", "9.90",
                (m, d) => { DataRow row = null; check.Fill_Ctrl_Last(Application.Context, ref m, ref d, ref row); });
            Assert.Equal(2.5, qty);
            // The amount over the quantity, 12.50 / 2.50 = 5.0, replaces the shown price of 9.90.
            Assert.Equal(5.0, price);
            // Goods that no item row holds are not sold by weight: the line keeps its quantity.
            Assert.Equal((1.0, 9.9), WeighingScan(check, typeof(XH_Bill.Bill_Check_Activity), "3", "21000010025001250", "9.90",
                (m, d) => { DataRow row = null; check.Fill_Ctrl_Last(Application.Context, ref m, ref d, ref row); }, "G9"));
        }

        [Fact]
        public void New_bill_weighing_barcode_with_quantity_and_amount_gives_the_line_amount_over_quantity_as_its_price()
        {
            // Layout 3 on the new bill: 2.50 of the goods for 12.50.
            var bill = new AndroidSystem.Frm_Axml.Bill_Activity();
            var (qty, price) = WeighingScan(bill, typeof(XH_Bill.Bill_Activity), "3", "21000010025001250", "9.90",
                (m, d) => { DataRow row = null; bill.Fill_Ctrl_Last(Application.Context, ref m, ref d, ref row); });
            // The new bill's hook gives the same result as the check screen's: quantity 2.5 and
            // price 12.50 / 2.50 = 5.0.
            Assert.Equal((2.5, 5.0), (qty, price));
        }

        [Fact]
        public void New_bill_weighing_barcode_without_a_layout_setting_reads_the_amount_and_derives_the_quantity()
        {
            // No layout: the default, the amount in hundredths (12.50), the quantity at the line's price (5).
            var bill = new AndroidSystem.Frm_Axml.Bill_Activity();
            // The line's price is 5, so an amount of 12.50 gives a quantity of 12.50 / 5 = 2.5.
            var (qty, _) = WeighingScan(bill, typeof(XH_Bill.Bill_Activity), null, "21000010125000000", "5",
                (m, d) => { DataRow row = null; bill.Fill_Ctrl_Last(Application.Context, ref m, ref d, ref row); });
            Assert.Equal(2.5, qty);
            // Goods that no item row holds are not sold by weight: the line keeps its quantity.
            (qty, _) = WeighingScan(bill, typeof(XH_Bill.Bill_Activity), null, "21000010125000000", "5",
                (m, d) => { DataRow row = null; bill.Fill_Ctrl_Last(Application.Context, ref m, ref d, ref row); }, "G9");
            // G9 is not sold by weight, so the quantity stays at the 1 it started with.
            Assert.Equal(1.0, qty);
        }

        [Fact]
        public void New_bill_payment_amount_gives_the_change_over_the_lines_and_zero_while_it_is_typed()
        {
            BehindTheCheck.Ensure();
            var bill = new AndroidSystem.Frm_Axml.Bill_Activity();
            // The column type 收付款金额 marks this control as the payment amount, with 100 paid.
            var pay = new FentaRix.Struct_Class.CtrlMessage("100") { ColumnType = "收付款金额" };
            var change = new FentaRix.Struct_Class.CtrlMessage("");
            // One line of 86.5, so the change due is 100 - 86.5 = 13.5.
            var lines = new DataTable(); lines.Columns.Add("sale_amt", typeof(double)); lines.Rows.Add(86.5);
            // Reflection reaches the bill's fields on the XH_Bill type that declares them, public
            // or not.
            void Set(string field, object value) => typeof(XH_Bill.Bill_Activity).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(bill, value);
            Set("Ctrl_Bill_GetPayMoney", pay); Set("Ctrl_Bill_Obj1", change); Set("D_DataTable", lines);
            var m = new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> { pay };
            var d = new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage>();
            // Passed by ref because the hook can read and set it.
            bool changing = true;
            // The bill screen's hook on a header text change (Bill_Activity.ComBox_TextChanged: User_Change.ComBoxText_Change).
            Looper.MainLooper.Invoke(() => bill.ComBoxText_Change(Application.Context, true, ref pay, ref m, ref d, ref changing));
            // The change is written into Ctrl_Bill_Obj1 as text.
            Assert.Equal("13.5", change.ShowText);
            // A lone minus sign, as while a negative amount is being typed, is not a number.
            pay.ShowText = "-";
            Looper.MainLooper.Invoke(() => bill.ComBoxText_Change(Application.Context, true, ref pay, ref m, ref d, ref changing));
            // An amount that does not parse gives a change of 0 rather than an error.
            Assert.Equal("0", change.ShowText);
        }

        [Fact]
        public void New_bill_unit_change_lists_the_goods_prices_and_keeps_the_default_unit_setting_on()
        {
            BehindTheCheck.Ensure();
            var rights = Global_Variables.CommonVariable.BillMessage_Table;
            // The user's rights (the login's BillMessage_Table): the default unit is on.
            var table = new DataTable();
            table.Columns.Add("BillType"); table.Columns.Add("IsBill");
            // The 默认单位 right is on (√). The assertions check that the unit change leaves it on.
            table.Rows.Add("默认单位", "√");
            Global_Variables.CommonVariable.BillMessage_Table = table;
            // ??= only fills the list when it is null, so a list another test set stays as it is.
            Global_Variables.CommonVariable.Price_Jurisdiction ??= new System.Collections.Generic.List<string>();   // as the login sets it: no price rights
            // The purchase price row below is keyed by this branch, so the lookup finds it.
            string branch = Global_Variables.CommonVariable.OpenID;
            // Goods G1 in unit 1 has a branch price row, so its purchase price comes from the branch's row.
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_item_price", "DROP TABLE IF EXISTS t_item_unit", "DROP TABLE IF EXISTS t_branch_stock", "DROP TABLE IF EXISTS t_sup_price",
                "CREATE TABLE t_item_price (branch_no text, item_no text, unit_type int, item_in_price real)",
                "CREATE TABLE t_item_unit (item_no text, unit_type int, item_in_price real, item_dist_price real, item_pf_price real, item_sale_price real)",
                "CREATE TABLE t_branch_stock (item_no text, branch_no text, cost_price real)",
                "CREATE TABLE t_sup_price (item_no text, sup_no text, unit_type int, sup_price real, last_price real, upper_price real, lower_price real)",
                "DROP TABLE IF EXISTS t_ls_branch_price", "CREATE TABLE t_ls_branch_price (branch_no text, item_no text, unit_type int, branch_price real)",
                "INSERT INTO t_item_price VALUES ('" + branch + "','G1',1,7.5)", "INSERT INTO t_item_unit VALUES ('G1',1,6,5,8,9)", "INSERT INTO t_ls_branch_price VALUES ('01','G1',1,4.5)");
            try
            {
                using (BehindTheCheck.OnHandheld())
                {
                    var bill = new AndroidSystem.Frm_Axml.Bill_Activity();
                    var unit = new FentaRix.Struct_Class.CtrlMessage("件") { ReturnID = "1", ColumnType = "单位" };
                    var price = new FentaRix.Struct_Class.CtrlMessage("0");
                    var goods = new DataTable(); goods.Columns.Add("item_no"); goods.Rows.Add("G1");
                    // Only NonPublic is given here, so these fields must be non-public instance
                    // fields on the XH_Bill type.
                    void Set(string field, object value) => typeof(XH_Bill.Bill_Activity).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bill, value);
                    // 采购订单 is a purchase order, so the 进价 price type is offered. SelectRow is the
                    // goods line the prices are looked up for.
                    Set("BillName", "采购订单"); Set("Ctrl_D_UnitName", unit); Set("Ctrl_D_Price", price); Set("D_GoodsID_ColumnName", "item_no"); Set("SelectRow", goods.Rows[0]);
                    var m = new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage>();
                    var d = new System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> { unit, price };
                    // The bill screen's hook on a list change (Bill_Activity.ComBox_ItemSelected: User_Change.ComBox_Change).
                    Looper.MainLooper.Invoke(() => bill.ComBox_Change(Application.Context, false, ref unit, ref m, ref d));
                    // The branch row's 7.5 is listed as 进价, not the unit table's 6.
                    Assert.Contains(price.ComBoxDataTable.Rows.Cast<DataRow>(), r => r["PriceType"].ToString() == "进价" && Convert.ToDouble(r["Price"]) == 7.5);
                    // The shared rights table still has the setting on after the change.
                    Assert.Equal("√", table.Rows[0]["IsBill"]);
                    // A unit change whose pricing fails (no goods line) leaves the setting on for the next change.
                    Set("SelectRow", null);
                    Looper.MainLooper.Invoke(() => bill.ComBox_Change(Application.Context, false, ref unit, ref m, ref d));
                    Assert.Equal("√", table.Rows[0]["IsBill"]);
                    // A distribution bill's line with no unit chosen takes the receiving branch's distribution price.
                    AndroidSystem.Version_Diff_Class.OutInStoreID = "0101";
                    DataTable prices = null;   // as the bill screens' goods scan calls it (Bill_Activity.Goods_SelectMessage)
                    // Called as the goods scan calls it: bill type 机构配出, no unit chosen, quantity
                    // 1 for goods G1.
                    Looper.MainLooper.Invoke(() => prices = XH_Bill.User_ChangeClass.PriceFollow(Application.Context, "机构配出", "", "", "", "", "", null, goods.Rows[0], "G1", "", "", 1, null, false));
                    // The distribution price 4.5 from the branch price table is listed as 配送价.
                    Assert.Contains(prices.Rows.Cast<DataRow>(), r => r["PriceType"].ToString() == "配送价" && Convert.ToDouble(r["Price"]) == 4.5);
                }
            }
            finally { Global_Variables.CommonVariable.BillMessage_Table = rights; AndroidSystem.Version_Diff_Class.OutInStoreID = ""; }
        }

        [Fact]
        public void Check_source_bill_picker_reads_its_extras_under_hidden_keys_and_stops()
        {
            BehindTheCheck.Ensure();
            // As Bill_Check_Activity.GoToSource_Click puts them; the 001 check screen's hook Goto_SourceBill starts its subclass.
            var phone = Start(typeof(AndroidSystem.Frm_Axml.Check_SelectFrm_Activity), ("BillName", "入库验单"), ("Bill_XMLID", "905"), ("M_ID_ColumnName", "id"));
            var screen = phone.Screen();
            Assert.Contains("\"引用上级单据\"", screen);
            // The date field shows the text read under "#1286".
            Assert.Contains("CheckSelect_EditText_Date1 EditText \"#1286\"", screen);
            Assert.Contains("== dialog \"#23774\"", screen);   // the bill types' table is named by hidden "#5836"
        }

        [Fact]
        public void Source_bill_detail_gets_no_readable_extras_and_shows_no_lines()
        {
            BehindTheCheck.Ensure();
            // Check_SelectFrm_Activity puts its extras under hidden keys ("#3678", "#4712", ...), so none is readable here.
            var phone = Start(typeof(XH_Bill.BillSelect_Check_Activity));
            var screen = phone.Screen();
            Assert.Contains("\"明细：\"", screen);
            // With nothing readable to look up, the line count is 0.
            Assert.Contains("\"共:0\"", screen);
        }

        [Fact]
        public void Bill_search_builds_its_filters_from_the_bill_style_and_its_local_search_stops_at_the_Access_date_filter()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_DataGridView = false;
            // XmlTable replaces any earlier table of the same name. This row gives bill style 905
            // its master table, totals field, maker column and one list column.
            BehindTheCheck.XmlTable("XH_BillStyle_Master", "系统编码,表体SQL语句,合计字段集,制单人,显示字段集", new[] { "905", "t_inbill", "amt", "maker", "单号/bill_no/100/String/-1/1" });
            // The detail table t_inbill_d, with its quantity and serial-number fields.
            BehindTheCheck.XmlTable("XH_BillStyle_Slave", "系统编码,表体SQL语句,数量字段,流水号", new[] { "905", "t_inbill_d", "qty", "sn" });
            // Two columns for style 905: a bill number filter (TextBox) and a header date (主表,
            // DateTime). The column names are kept exactly as the settings spell them.
            BehindTheCheck.XmlTable("XH_BillStyle_Column", "系统编码,控件类型,关联数据库字段名,所在列字段中文名,所在Table,关联数据库字段类型,是否发货]可以修改的字段",
                new[] { "905", "TextBox", "bill_no", "入库单号", "0", "String", "True" }, new[] { "905", "主表", "bill_date", "日期", "0", "DateTime", "False" });
            // A working table matching M_TableName_CE, with one local bill dated today.
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_inbill_CE", "CREATE TABLE t_inbill_CE (id int, bill_no text, bill_date datetime, IsPDA bool)",
                "INSERT INTO t_inbill_CE VALUES (1,'IN-001',date('now'),1)");
            // As Bill_Activity.Goto_BillDetail puts them.
            var phone = Start(typeof(XH_Bill.BillSelect_Activity), ("BillName", "入库单"), ("Bill_XMLID", "905"), ("M_TableName_CE", "t_inbill_CE"),
                ("M_ID_ColumnName", "id"), ("M_ID_ColumnType", "Int"), ("M_BillNo_ColumnName", "bill_no"), ("Bill_TypeColumnName", ""), ("Bill_TypeID", ""));
            var screen = phone.Screen();
            // The title shows the PDA edition, because System_IsPDA is true.
            Assert.Contains("单据:入库单查询(PDA)", screen);
            Assert.Contains("入库单号：", screen);
            using (BehindTheCheck.OnHandheld())
            {
                // The local search only runs on a listed model, so the tap happens inside the
                // handheld scope.
                phone.Do("tap BillSelect_Btn_Select");
                // The local search's date filter is Access SQL (CDate(..), #date#), which SQLite rejects: no bill comes back.
                for (int i = 0; i < 50 && !Android.App.Host.Toasts.Contains("数据获取失败:无数据"); i++) System.Threading.Thread.Sleep(100);
            }
            // Asserted after the scope ends, so a toast that appears later than the polling window
            // fails the test.
            Assert.Contains("数据获取失败:无数据", Android.App.Host.Toasts);
            Assert.Contains("(0 rows)", phone.Screen());
        }

        [Fact]
        public void Bill_goods_lines_of_a_server_bill_are_listed_with_the_searchs_extras()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            Global_Variables.Is_DataGridView = false;
            // Bill 7 has two lines and bill 8 has one. The screen should list only the lines of
            // the M_Main_ID it is given.
            Server("IF OBJECT_ID('t_inbill_d') IS NULL CREATE TABLE t_inbill_d (mid int, goods_id nvarchar(20), qty decimal(18,2))",
                "DELETE FROM t_inbill_d", "INSERT INTO t_inbill_d VALUES (7,'GD-1',3)", "INSERT INTO t_inbill_d VALUES (7,'GD-2',4)", "INSERT INTO t_inbill_d VALUES (8,'GD-3',1)");
            // As BillSelect_Activity's list click puts them (the Android radio: the server's bills).
            var phone = Start(typeof(XH_Bill.BillSelect_Goods_Activity), ("M_Main_ID", "7"), ("M_OrderNumber", "IN-007"), ("D_OnLine_SelectSql", "t_inbill_d"),
                ("D_M_ID_ColumnName", "mid"), ("M_ID_ColumnType", "Int"), ("Select_IsPDA", false), ("D_ShowColumnList", "商品/goods_id/100/String/-1/1|数量/qty/80/Double/2/1"),
                ("D_Qty_ColumnName", "qty"), ("BillName", "入库单"));
            var screen = phone.Screen();
            Assert.Contains("商品明细-单号:IN-007", screen);
            Assert.Contains("GD-2", screen);
            // GD-3 belongs to bill 8, so leaving it out shows the filter on D_M_ID_ColumnName.
            Assert.DoesNotContain("GD-3", screen);
        }
        [Fact]
        public void Upload_centre_lists_deletes_and_uploads_scan_records_up_to_the_hidden_insert_suffix()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            // The whole settings set is replaced for this test, and the finally block puts the
            // original back.
            var xml = Global_Variables.CommonVariable.DataSet_XML_Message;
            try
            {
                // Save_Bill_Class reads the columns' not-null flags from the settings' second table (Tables[1]).
                Global_Variables.CommonVariable.DataSet_XML_Message = new DataSet();
                BehindTheCheck.XmlTable("Bill_REG_SchemeType", "Scheme_Title,Bill_Cls_No", new[] { "扫描入库", "51" });
                // This must be the second XmlTable call: Save_Bill_Class reads Tables[1]. It marks
                // remark as nullable (NO) for scheme 51.
                BehindTheCheck.XmlTable("NotNullColumns", "BILL_XMLID,COLUMNSNAME,COLUMNSNOTNULL", new[] { "51", "remark", "NO" });
                // The scan record scheme: main table t_scan keyed by its barcode column, uploaded
                // to t_scanin, with barcode shown as 条码.
                BehindTheCheck.XmlTable("Bill_MD_Scheme_Central", "Bill_Cls_No,MD_Code,OpenID_Column,Def14,Barcode_Column,Date_Column,Table_Name,Show_Column,Is_Enable,Bill_Cls_Des,Tab_Forpick,Code_Column",
                    new[] { "51", "M51", "", "", "barcode", "", "t_scan", "条码/barcode/100/String/-1/1&", "False", "t_scanin", "barcode,remark", "" });
                // The detail scheme: t_scan_d, linked by barcode, uploaded to t_scanin_d.
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Bar_Struct", "Bill_Cls_No,BD_Code,Table_Name,Bill_Name,Key_Column,Is_Enable,Bill_Cls_Des,Tab_BillID,Tab_Forpick,Tab_TallyOut",
                    new[] { "51", "B51", "t_scan_d", "扫描入库", "barcode", "False", "t_scanin_d", "did", "barcode,goods,qty", "sn" });
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Table", "Bill_Cls_No,Table_Name,Bill_Cls_Des", new[] { "51", "", "scan" });
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Column", "Bill_Cls_No,Column_Name,Column_Type", new[] { "51", "barcode", "String" });
                // Three records: SC-1 with no state, SC-2 as 未识别 and SC-3 as 上传成功. Only SC-1 and
                // SC-2 have detail rows.
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_scan", "DROP TABLE IF EXISTS t_scan_d",
                    "CREATE TABLE t_scan (barcode text, remark text, BillState text, NullUpload text, Bill_UpLoad text, Bill_RowUpdateTime text)",
                    "CREATE TABLE t_scan_d (barcode text, goods text, qty real)",
                    "INSERT INTO t_scan (barcode, remark, BillState) VALUES ('SC-1','r1',null),('SC-2','r2','未识别'),('SC-3','r3','上传成功')",
                    "INSERT INTO t_scan_d VALUES ('SC-1','g1',1),('SC-2','g2',2)");
                Server("DROP TABLE IF EXISTS t_scanin", "CREATE TABLE t_scanin (barcode int, remark nvarchar(20))");
                // Main_Frm "UpLoad_Center" starts it with an empty bundle.
                var phone = Start(typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                // On the stand-in's own model the local store refuses (AndroidPDA_Name, a handheld-model check).
                phone.Do("tap Bill_Center_Btn_Select");
                // Off a listed model, the local store refuses with this message.
                Assert.Contains("不具備處理資料的能力", TestPhone.WaitFor(phone, "不具備處理資料的能力"));
                // Two confirmations clear the refusal before the handheld scope begins.
                phone.Do("tap 确定"); phone.Do("tap 确定");
                using (BehindTheCheck.OnHandheld())
                {
                    phone.Do("tap Bill_Center_Btn_Select");          // state "未识别": empty or 未识别, not 上传成功
                    var screen = phone.Screen();
                    // The default state lists SC-1 and SC-2 and leaves out the uploaded SC-3.
                    Assert.Contains("(2 rows)", screen);
                    Assert.Contains("条码:SC-2", screen);
                    // Selects every listed record for the upload and delete that follow.
                    phone.Do("tap Bill_Center_checkBox_ALL");
                    phone.Do("tap Bill_Center_Btn_UpData"); phone.Do("tap 确定");
                    // Save_Order_UpData reads the record, takes the server's next ID, and its main insert ends with the
                    // hidden CommonVariable.SqlDataPrefix: the transaction is rolled back.
                    Assert.Contains("#SqlDataPrefix", TestPhone.WaitFor(phone, "#SqlDataPrefix"));
                    phone.Do("tap 确定");
                    // Deletes the selected records once the failed upload's message is closed.
                    phone.Do("tap Bill_Center_Btn_Del"); phone.Do("tap 确定");
                    // Two bills are deleted: the two listed records.
                    Assert.Contains("共删除掉：2张单据", TestPhone.WaitFor(phone, "共删除掉"));
                    Assert.Contains("(0 rows)", phone.Screen());
                }
                using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(BehindTheCheck.AppFolder, "DB_INFO.db"));
                conn.Open();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT group_concat(barcode) FROM t_scan";
                // group_concat over the one remaining row gives just SC-3's barcode.
                Assert.Equal("SC-3", cmd.ExecuteScalar());
                cmd.CommandText = "SELECT count(*) FROM t_scan_d";
                // Both detail rows belonged to the deleted records, so none is left.
                // Microsoft.Data.Sqlite returns count(*) as a long, hence 0L.
                Assert.Equal(0L, cmd.ExecuteScalar());
            }
            finally { Global_Variables.CommonVariable.DataSet_XML_Message = xml; }
        }

        [Fact]
        public void Upload_centre_lists_only_the_uploaded_scan_records_under_the_uploaded_state()
        {
            BehindTheCheck.Ensure();
            var xml = Global_Variables.CommonVariable.DataSet_XML_Message;
            try
            {
                // A fresh set, so only scheme 52's tables are present.
                Global_Variables.CommonVariable.DataSet_XML_Message = new DataSet();
                BehindTheCheck.XmlTable("Bill_REG_SchemeType", "Scheme_Title,Bill_Cls_No", new[] { "扫描出库", "52" });
                BehindTheCheck.XmlTable("Bill_MD_Scheme_Central", "Bill_Cls_No,MD_Code,OpenID_Column,Def14,Barcode_Column,Date_Column,Table_Name,Show_Column",
                    new[] { "52", "M52", "", "", "barcode", "", "t_scan_out", "条码/barcode/100/String/-1/1&" });
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Bar_Struct", "Bill_Cls_No,BD_Code,Table_Name,Bill_Name,Key_Column", new[] { "52", "B52", "t_scan_out_d", "扫描出库", "barcode" });
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Table", "Bill_Cls_No,Table_Name,Bill_Cls_Des", new[] { "52", "", "scan" });
                BehindTheCheck.XmlTable("Bill_REG_Scheme_Column", "Bill_Cls_No,Column_Name,Column_Type", new[] { "52", "barcode", "String" });
                // One record for each state: none, 未上传 and 上传成功.
                BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_scan_out", "CREATE TABLE t_scan_out (barcode text, BillState text)",
                    "INSERT INTO t_scan_out VALUES ('SO-1',null),('SO-2','未上传'),('SO-3','上传成功')");
                var phone = Start(typeof(XH_Bill.Bill_UpLoad_Center_Activity));
                using (BehindTheCheck.OnHandheld())
                {
                    // Opens the state picker. The next step picks its third entry (index 2).
                    phone.Do("tap Bill_Center_EditText_State");
                    phone.Do("pick 2");                                // 上传成功
                    var screen = phone.Do("tap Bill_Center_Btn_Select");
                    // Only SO-3 is in the uploaded state.
                    Assert.Contains("(1 rows)", screen);
                    Assert.Contains("条码:SO-3", screen);
                }
            }
            finally { Global_Variables.CommonVariable.DataSet_XML_Message = xml; }
        }

        [Fact]
        public void Preset_goods_lists_the_servers_goods_classes_and_a_tap_opens_the_class_goods_list()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            // Two classes, saved under 管理员 and 别人. The goods table is only created, and left with
            // whatever rows it already holds.
            Server("IF OBJECT_ID('Product_ClassRVW') IS NULL CREATE TABLE Product_ClassRVW (Seid int, Pro_ID nvarchar(20), Pro_Name nvarchar(40), Pro_Code nvarchar(20), Pro_Save nvarchar(20))",
                "DELETE FROM Product_ClassRVW WHERE Pro_ID LIKE 'PC-%'", "INSERT INTO Product_ClassRVW VALUES (951,'PC-1','饮料','C1','管理员')",
                "INSERT INTO Product_ClassRVW VALUES (952,'PC-2','零食','C2','别人')",
                "IF OBJECT_ID('Office_Station_Goods') IS NULL CREATE TABLE Office_Station_Goods (ID int, ParID nvarchar(20), PayTypeID nvarchar(20), OperName nvarchar(20), GoodsID nvarchar(20), GoodsName nvarchar(40), GoodsCode nvarchar(20), Spec nvarchar(20), Unit nvarchar(10), Remark nvarchar(40), TotalCount decimal(18,2))");
            // As Bill_Activity.Goto_Preset_Goods_Activity puts them (the screen reads none of them).
            var phone = Start(typeof(XH_Bill.Preset_Goods.Preset_Goods_Activity), ("D_GoodsID_ColumnName", "goods_id"), ("BillName", "入库单"), ("IsArrd", true));
            // Waits until the class list has loaded its single row.
            var screen = TestPhone.WaitFor(phone, "(1 rows)");
            Assert.Contains("预设商品类别选择", screen);
            Assert.Contains("Preset_Goods_ListView ListView (1 rows)", screen);   // the 管理员 class, not another user's
            // A tap hands the class's Seid (read as 类别机型) to the goods list, which reads its own extras (ParID...) instead.
            phone.Do("pick Preset_Goods_ListView 0");
            screen = TestPhone.WaitFor(phone, "备用商品设置");
            Assert.Contains("== XH_Bill.Preset_Goods.Preset_GoodsList_Activity \"备用商品设置\"", screen);
            Assert.DoesNotContain("== dialog", screen);
            // The goods list screen gets the class's Seid under Par_Seid.
            Assert.Equal("951", Host.Current.Intent.GetStringExtra("Par_Seid"));
            // An administrator's long press offers to delete a class with its goods: 取消 keeps it, 确定 deletes it.
            phone = Start(typeof(XH_Bill.Preset_Goods.Preset_Goods_Activity), ("MyMainVariable", true));
            TestPhone.WaitFor(phone, "(1 rows)");
            var list = Host.Current.FindViewById<Android.Widget.ListView>(FentaRix.Resource.Id.Preset_Goods_ListView);
            // The long press runs on the main looper, as a touch would.
            Looper.MainLooper.Invoke(() => list.PerformItemLongClick(0));
            phone.Do("tap 取消");
            // Cancel leaves both PC- classes in place.
            Assert.Equal(2L, ServerData.ServerScalar("SELECT count(*) FROM Product_ClassRVW WHERE Pro_ID LIKE 'PC-%'"));
            Looper.MainLooper.Invoke(() => list.PerformItemLongClick(0));
            phone.Do("tap 确定");
            // Confirm deletes one class.
            Assert.Equal(1L, ServerData.ServerScalar("SELECT count(*) FROM Product_ClassRVW WHERE Pro_ID LIKE 'PC-%'"));
        }

        [Fact]
        public void Lookup_list_shows_the_callers_query_and_hands_back_the_picked_row()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            Global_Variables.Is_DataGridView = false;
            Server("IF OBJECT_ID('t_pickgoods') IS NULL CREATE TABLE t_pickgoods (goods_id nvarchar(20), goods_name nvarchar(40))",
                "DELETE FROM t_pickgoods", "INSERT INTO t_pickgoods VALUES ('GA','红苹果')", "INSERT INTO t_pickgoods VALUES ('GB','青香蕉')");
            // As a bill's pick button sets them (Bill_Activity.KeyUpEvents: Struct_SelectData, then Select_Activity).
            Global_Variables.Struct_SelectData.FilerList = "编码/goods_id,名称/goods_name";
            Global_Variables.Struct_SelectData.SqlString = "select goods_id, goods_name from t_pickgoods";
            Global_Variables.Struct_SelectData.ShowColumnList = Global_Variables.FunctionSet.Get_ShowColumnList(null, "编码/goods_id/100/String/-1/1|名称/goods_name/100/String/-1/1", false);
            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            // Cleared so the assertion below shows that the pick itself set it.
            Global_Variables.Struct_SelectData.IsSelect = false;
            // paramsql gives the title its bracketed name.
            var phone = Start(typeof(XH_Bill.Select_Activity), ("paramsql", "入库商品"));
            Assert.Contains("[入库商品]选择框", phone.Screen());
            phone.Do("tap Ctrl_Layout_Btn_Select");
            // Waits for the count line that reports the 2 rows of t_pickgoods.
            var screen = TestPhone.WaitFor(phone, "共查询到2");
            Assert.Contains("[编码:GB]", screen);
            // Picks the list's second row, GB.
            phone.Do("pick Select_ListView1 1");
            Assert.True(Global_Variables.Struct_SelectData.IsSelect);
            // The picked row goes back to the caller through the shared Select_DataRow.
            Assert.Equal("GB", Global_Variables.Struct_SelectData.Select_DataRow["goods_id"].ToString());
        }
        [Fact]
        public void Multi_select_lookup_over_a_star_query_lists_its_rows()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            Server("IF OBJECT_ID('t_pickgoods') IS NULL CREATE TABLE t_pickgoods (goods_id nvarchar(20), goods_name nvarchar(40))",
                "DELETE FROM t_pickgoods", "INSERT INTO t_pickgoods VALUES ('GA','红苹果')", "INSERT INTO t_pickgoods VALUES ('GB','青香蕉')");
            Global_Variables.Struct_SelectData.FilerList = "编码/goods_id,名称/goods_name";
            // The query is kept exactly as a caller may write it, with no space after the star.
            Global_Variables.Struct_SelectData.SqlString = "select *from t_pickgoods";
            Global_Variables.Struct_SelectData.ShowColumnList = Global_Variables.FunctionSet.Get_ShowColumnList(null, "编码/goods_id/100/String/-1/1|名称/goods_name/100/String/-1/1", false);
            Global_Variables.Struct_SelectData.ShowColumnList2 = "";
            // The check-box list is the multi-select mode. The finally block turns it back off for
            // the other tests.
            Global_Variables.Struct_SelectData.IsShowCheckBox = true;
            Global_Variables.Struct_SelectData.IsSelect = false;
            try
            {
                var phone = Start(typeof(XH_Bill.Select_Activity), ("paramsql", "入库商品"));
                phone.Do("tap Ctrl_Layout_Btn_Select");
                Assert.Contains("共查询到2", TestPhone.WaitFor(phone, "共查询到2"));
            }
            finally { Global_Variables.Struct_SelectData.IsShowCheckBox = false; }
        }

        [Fact]
        public void Image_goods_picker_runs_the_callers_query_and_stops_without_a_goods_ID_column()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            Server("IF OBJECT_ID('t_pickgoods') IS NULL CREATE TABLE t_pickgoods (goods_id nvarchar(20), goods_name nvarchar(40))",
                "DELETE FROM t_pickgoods", "INSERT INTO t_pickgoods VALUES ('GA','红苹果')", "INSERT INTO t_pickgoods VALUES ('GB','青香蕉')");
            // As Bill_Activity.SelectAndAddGoods sets them for the goods field, then starts Select_Image_Activity.
            Global_Variables.Struct_SelectData.FilerList = "名称/goods_name";
            Global_Variables.Struct_SelectData.SqlString = "select goods_id, goods_name from t_pickgoods";
            Global_Variables.Struct_SelectData.ShowColumnList = Global_Variables.FunctionSet.Get_ShowColumnList(null, "编码/goods_id/100/String/-1/1|名称/goods_name/100/String/-1/1", false);
            Global_Variables.Struct_SelectData.IsShowCheckBox = false;
            Global_Variables.Struct_SelectData.IsSelect = false;
            // The extras the goods field's caller puts, all of them empty.
            var phone = Start(typeof(XH_Bill.Select_Image_Activity), ("BillName", "入库单"), ("Btn_Click_NameList", ""), ("IfShow_String", ""), ("IsNotContainList", ""));
            // With one filter, the filter's own label is shown.
            Assert.Contains("Ctrl_Layout_Text TextView \"名称\"", phone.Screen());
            phone.Do("type Ctrl_Layout_Edit 香蕉");
            phone.Do("tap Ctrl_Layout_Btn_Select");
            // The count and the query run (their filter's brackets close); the picture rows then need the goods-ID
            // column, which comes only with the extras SelectBillNo/SelectBillType that no caller puts.
            var screen = TestPhone.WaitFor(phone, "生成查询语句发生异常");
            Assert.Contains("Column '' does not belong", screen);
            Assert.DoesNotContain("syntax error", screen);
            // With two filters the box put first searches both columns: a goods ID finds its row.
            Global_Variables.Struct_SelectData.FilerList = "名称/goods_name,编码/goods_id";
            phone = Start(typeof(XH_Bill.Select_Image_Activity), ("BillName", "入库单"), ("Btn_Click_NameList", ""), ("IfShow_String", ""), ("IsNotContainList", ""));
            // With two filters, the label changes to ●查询字段.
            Assert.Contains("Ctrl_Layout_Text TextView \"●查询字段\"", phone.Screen());
            phone.Do("type Ctrl_Layout_Edit GB");
            phone.Do("tap Ctrl_Layout_Btn_Select");
            Assert.Contains("Column '' does not belong", TestPhone.WaitFor(phone, "生成查询语句发生异常"));
        }
        [Fact]
        public void Assembly_bill_is_started_by_GoTo_Bill_New_for_its_bill_type_and_a_scanned_component_is_looked_up_in_the_local_store()
        {
            BehindTheCheck.Ensure();
            Global_Variables.Is_ColorSize = false; Global_Variables.Is_OpenSN = false;
            // Maps the 组装单 bill type to settings ID 975, which is how GoTo_Bill_New picks the
            // assembly screen.
            BehindTheCheck.XmlTable("ToolBar", "BillType,XML_ID", new[] { "组装单", "975" });
            // Master settings for 975. Bill_TypeID 75 names the detail working table t_asm_d_CE_75
            // created below.
            BehindTheCheck.XmlTable("SqlSet0", "XMLID,UId_Columns,M_Insert_ColumnList,M_Update_ColumnList,M_TableName,M_ID_ColumnName,Bill_TypeColumnName,M_Checker_ColumnName,M_BillNo_ColumnName,Bill_TypeID,M_TableName_CE,Guid_Columns,IgInsertOnly,TableName",
                new[] { "975", "", "bill_no", "bill_no", "t_asm", "id", "", "maker", "bill_no", "75", "t_asm_CE", "", "False", "t_asm" });
            // Detail settings: the goods, quantity, price and serial-number columns, and the two
            // grid columns 部件名 and 部件数量.
            BehindTheCheck.XmlTable("SqlSet1", "XMLID,M_Insert_ColumnList,M_TableName,D_Index_ColumnName,D_Qty_ColumnName,D_Price_ColumnName,D_GoodsID_ColumnName,M_ID_ColumnName,D_M_ID_ColumnName,ShowGoodsList,DisplayName,Guid_Columns,IgInsertOnly,TableName",
                new[] { "975", "goods_id,qty", "t_asm_d", "sn", "qty", "price", "goods_id", "did", "mid", "", "部件名/goods_id/100/String/-1/1|部件数量/qty/80/Double/2/1", "", "False", "t_asm_d" });
            BehindTheCheck.XmlTable("Ctrl_Message", "XMLID,Ctrl_ColumnName,Ctrl_DBType", new[] { "975", "id", "Int" });
            // One barcode control for 975, bound to the barcode column.
            BehindTheCheck.XmlTable("Ctrl_Attributes", "XMLID,Ctrl_Name,CtrlMin,CtrlRow,CtrlType,ColumnType,DataType,ShowText,CanShow,CtrlDMaxHint,_IsNoEmptyDefValue,ColumnName", new[] { "975", "BarCode", "1", "1", "BarCode", "Str_Digit", "String", "条码", "True", "", "False", "barcode" });
            // A hidden-controls table with its columns and no rows.
            BehindTheCheck.XmlTable("ConrolMessage", "BillTable_XMLID,HiddenCtrl");
            // The PDA edition's working tables (<table>_CE, detail _CE_<type>) and goods list are in the local store.
            BehindTheCheck.Local("DB_INFO.db", "DROP TABLE IF EXISTS t_asm_CE", "DROP TABLE IF EXISTS t_asm_d_CE_75", "DROP TABLE IF EXISTS t_asm_goods",
                "CREATE TABLE t_asm_CE (id int, bill_no text, maker text)", "CREATE TABLE t_asm_d_CE_75 (did int, mid int, sn int, goods_id text, qty real, price real)",
                "CREATE TABLE t_asm_goods (barcode text, goods_id text, goods_name text, price real)",
                "INSERT INTO t_asm_goods VALUES ('CP0','cg0','螺丝',1),('CP1','cg1','面板',5)");
            // The two lookup table names are shared globals, saved here so the finally block can
            // restore them.
            var (barcodes, goods) = (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE);
            // Both the barcode lookup and the goods lookup read t_asm_goods.
            Global_Variables.CommonVariable.Select_BarCodeStr_CE = Global_Variables.CommonVariable.Select_GoodsStr_CE = "t_asm_goods";
            try
            {
                using (BehindTheCheck.OnHandheld())
                {
                    var phone = TestPhone.Start("AndroidSystem.MainActivity");
                    // Confirms the dialog the main screen shows on start.
                    phone.Do("tap 确定");
                    var b = new Bundle(); b.PutString("BillName", "组装单");
                    Looper.MainLooper.Invoke(() => Global_Variables.IMain.GoTo_Bill_New(Host.Current, b));
                    var screen = TestPhone.WaitFor(phone, "XH_Bill.Bill_Assemble_Activity");
                    Assert.Contains("== XH_Bill.Bill_Assemble_Activity \"组装单  (PDA版)\"", screen);
                    Assert.DoesNotContain("== dialog", screen);     // its settings (Get_Colums) and local working tables were read
                    // Switches the tab host to its second tab, the component grid.
                    Looper.MainLooper.Invoke(() => ((Android.Widget.TabHost)Host.Current.FindViewById(AndroidSystem.Resource.Id.tabHost1)).CurrentTab = 1);
                    Assert.Contains("TextView \"部件名\"", phone.Screen());   // the component grid, with the columns of the settings
                    // A component's barcode: the look-up (001 hook Select_GoodsMessage) matches it exactly, the wait dialog
                    // closes and the goods go to the fill, which reads the detail controls' column under hidden "#2346".
                    phone.Do("scan CP1");
                    screen = TestPhone.WaitFor(phone, "#2346");
                    Assert.Contains("Column '#2346' does not belong", screen);
                    // The wait dialog has closed by the time the fill's error appears.
                    Assert.DoesNotContain("正在读取中", screen);
                    // The looked-up row is kept in the non-public SelectRow field, which is read
                    // back by reflection.
                    var row = (DataRow)typeof(XH_Bill.Bill_Assemble_Activity).GetField("SelectRow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.Current);
                    Assert.Equal("cg1", row["goods_id"]);
                    phone.Do("tap 确定");
                    // On this screen the add picker reads the 系统工作模块 table.
                    SideMenuPicker(phone, "添加工具菜单", "系统工作模块", "菜单_单据选择,菜单_插件选择");
                    phone.Do("tap 确定");
                    // A header date field (COMBOX) shows a row's date as yyyyMMdd, and nothing for a row without a date.
                    var asm = Host.Current;
                    var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                    var dateField = new Android.Widget.EditText(asm);
                    // DataName names the header column the control shows.
                    var fields = new DataTable(); fields.Columns.Add("DataName");
                    typeof(XH_Bill.Bill_Assemble_Activity).GetField("M_CtrlList", flags).SetValue(asm, new System.Collections.Generic.List<Struct_Class.CtrlMessage> {
                        new Struct_Class.CtrlMessage { CtrlType = "COMBOX", Ctrl_DataRow = fields.Rows.Add("bill_date"), CtrlName = dateField } });
                    // One header row with a date and one row with no date (DBNull).
                    var heads = new DataTable(); heads.Columns.Add("bill_date"); heads.Rows.Add("20240315"); heads.Rows.Add(DBNull.Value);
                    // A non-public instance method, called by reflection on the running screen.
                    var show = typeof(XH_Bill.Bill_Assemble_Activity).GetMethod("DefaultToEditText", flags);
                    Looper.MainLooper.Invoke(() => show.Invoke(asm, new object[] { heads.Rows[0] }));
                    // The date is shown as yyyyMMdd.
                    Assert.Equal("20240315", dateField.Text);
                    Looper.MainLooper.Invoke(() => show.Invoke(asm, new object[] { heads.Rows[1] }));
                    // A row without a date leaves the field empty.
                    Assert.Equal("", dateField.Text);
                }
            }
            finally { (Global_Variables.CommonVariable.Select_BarCodeStr_CE, Global_Variables.CommonVariable.Select_GoodsStr_CE) = (barcodes, goods); }
        }
    }
}
