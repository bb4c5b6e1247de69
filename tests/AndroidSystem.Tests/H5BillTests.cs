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
    /// <summary>Issue 5 (004 bill screens): each screen started with the extras its caller puts, on rows made here
    /// (names with "h5").</summary>
    public class H5BillTests
    {
        /// <summary>Puts a table of the app's XML settings (CommonVariable.DataSet_XML_Message) in place of any earlier one.</summary>
        static void XmlTable(string name, string columns, params string[][] rows)
        {
            var ds = Global_Variables.CommonVariable.DataSet_XML_Message;
            var t = new DataTable(name);
            foreach (var c in columns.Split(',')) t.Columns.Add(c);
            foreach (var r in rows) t.Rows.Add(r);
            Looper.MainLooper.Invoke(() => { if (ds.Tables.Contains(name)) ds.Tables.Remove(name); ds.Tables.Add(t); });
        }

        /// <summary>Runs SQL on the SQL Server stand-in's catalog that the app's settings name.</summary>
        static void Server(params string[] sql)
        {
            using var conn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
            conn.Open();
            foreach (var s in sql) { using var cmd = new System.Data.SqlClient.SqlCommand(s, conn); cmd.ExecuteNonQuery(); }
        }

        /// <summary>The network edition, as the login sets it (System_IsPDA false), with the server's address answering,
        /// for the time of a test.</summary>
        sealed class Online : IDisposable
        {
            readonly bool pda = Global_Variables.CommonVariable.System_IsPDA;
            readonly Func<string, int, bool> reach = Host.Reachable;
            public Online() { Global_Variables.CommonVariable.System_IsPDA = false; Host.Reachable = (h, p) => true; }
            public void Dispose() { Global_Variables.CommonVariable.System_IsPDA = pda; Host.Reachable = reach; }
        }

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
            Global_Variables.Is_DataGridView = true;
            // GoTo_Bill_New hands on the menu's bundle (BillName) to the bill screen.
            var phone = Start(typeof(AndroidSystem.Frm_Axml.Bill_Activity), ("BillName", "h5采购入库"));
            var screen = phone.Screen();
            Assert.Contains("\"#6142\"", screen);          // the title: no name (read under "#1310") and a hidden suffix
            Assert.Contains("#22166", screen);             // the header and detail tabs
            Assert.Contains("错误提示", screen);            // FillDataSet_Create: no "单据_XML" row for the name
            Assert.False(phone.Crashed);
        }
        [Fact]
        public void POS_bill_takes_the_users_one_open_shift_and_refuses_without_one()
        {
            BehindTheCheck.Ensure();
            using var online = new Online();
            Global_Variables.Is_ColorSize = false; Global_Variables.Is_OpenSN = false;
            Global_Variables.CommonVariable.OpenID = "h5u";
            Server("IF OBJECT_ID('t_pos_deal_master') IS NULL CREATE TABLE t_pos_deal_master (deal_no nvarchar(20), deal_class nvarchar(10), jh nvarchar(10), start_amt decimal(18,2), user_id nvarchar(20), deal_status int)",
                "IF OBJECT_ID('t_data_deal_class') IS NULL CREATE TABLE t_data_deal_class (deal_class nvarchar(10), deal_className nvarchar(20))",
                "DELETE FROM t_pos_deal_master WHERE user_id='h5u'", "DELETE FROM t_data_deal_class WHERE deal_class='h5'",
                "INSERT INTO t_data_deal_class VALUES ('h5','早班')",
                "INSERT INTO t_pos_deal_master VALUES ('h5D1','h5','01',100,'h5u',1)", "INSERT INTO t_pos_deal_master VALUES ('h5D0','h5','01',0,'h5u',0)");
            var phone = TestPhone.Start("AndroidSystem.MainActivity");
            var b = new Bundle(); b.PutString("BillName", "POS");
            Looper.MainLooper.Invoke(() => Global_Variables.IMain.GoTo_Bill_New(Host.Current, b));
            Assert.Contains("== AndroidSystem.Frm_Axml.Bill_Activity", TestPhone.WaitFor(phone, "Frm_Axml.Bill_Activity"));
            Assert.Equal("h5D1", AndroidSystem.Version_Diff_Class.DealNo);

            Server("UPDATE t_pos_deal_master SET deal_status=0 WHERE user_id='h5u'");
            phone = TestPhone.Start("AndroidSystem.MainActivity");
            Exception refused = null;
            Looper.MainLooper.Invoke(() => { try { Global_Variables.IMain.GoTo_Bill_New(Host.Current, b); } catch (Exception e) { refused = e; } });
            Assert.Contains("当前用户没有进行当班", refused?.Message);
            Assert.DoesNotContain("Frm_Axml.Bill_Activity", phone.Screen());
        }
    }
}
