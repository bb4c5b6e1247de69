using System;
using System.IO;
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
    /// <summary>The login (AndroidSystem.Login_Activity over XH_Login.LoginActivity), its server settings
    /// (XH_Bill.ServerSet_Activity) and the main menu (AndroidSystem.MainActivity over XH_Login.Main_Frm).</summary>
    public class LoginMenuTests
    {
        static Phone Login()
        {
            BehindTheCheck.Ensure();
            var phone = TestPhone.Start("AndroidSystem.Login_Activity");
            // The account list comes from a table whose name is hidden (#3424): the app shows its own error.
            Assert.Contains("#3508", TestPhone.WaitFor(phone, "#3508"));
            while (phone.Screen().Contains("#3508")) phone.Do("tap 确定");
            return phone;
        }

        static Phone Menu()
        {
            BehindTheCheck.Ensure();
            var phone = TestPhone.Start("AndroidSystem.MainActivity");
            // The menu lists are hidden system values (#15304, #15332): the settings task stops with #15358.
            Assert.Contains("#15358", TestPhone.WaitFor(phone, "#15358"));
            phone.Do("tap 确定");
            return phone;
        }

        /// <summary>Types into the setting row whose label is given (the rows share their view ids).</summary>
        static void TypeRow(string label, string text) => Looper.MainLooper.Invoke(() =>
        {
            foreach (var row in All(Host.Current.Window.DecorView).OfType<TableRow>())
                if (All(row).Any(v => v is TextView t && !(v is EditText) && t.Text == label))
                    All(row).OfType<EditText>().First().Text = text;
        });

        static System.Collections.Generic.IEnumerable<View> All(View v)
        {
            yield return v;
            if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) foreach (var c in All(g.GetChildAt(i))) yield return c;
        }

        [Fact]
        public void Login_offline_has_no_account_list_so_login_is_refused()
        {
            var phone = Login();
            Assert.Equal("AndroidSystem.Login_Activity", Host.Current.GetType().FullName);
            phone.Do("type Main_ETxt_User user1");
            phone.Do("type ETxt_Pw_Main pw1");
            phone.Do("tap Main_Btn_Login");
            // No account was read, so the account field is empty and the first check refuses (#3680).
            Assert.Contains("#3680", TestPhone.WaitFor(phone, "#3680"));
            Assert.Equal("AndroidSystem.Login_Activity", Host.Current.GetType().FullName);
            Assert.Null(Global_Variables.CommonVariable.OpenName == "user1" ? "logged in" : null);
        }

        [Fact]
        public void Login_online_pings_the_server_before_reading_accounts()
        {
            var phone = Login();
            var reachable = Host.Reachable;
            try
            {
                Host.Reachable = (host, port) => false;
                phone.Do("tap Main_RBtn_LineOrUn");
                // The phone is offline: the app's ping fails and it says so (#5460), then goes back offline.
                Assert.Contains("#5460", TestPhone.WaitFor(phone, "#5460"));
                phone.Do("tap 确定");
                Assert.True(Global_Variables.CommonVariable.System_IsPDA);
                // The server answers: the account list's table name is hidden (#3424), the app shows #17072.
                Host.Reachable = (host, port) => true;
                phone.Do("tap Main_RBtn_LineOrUn");
                Assert.Contains("#17072", TestPhone.WaitFor(phone, "#17072"));
            }
            finally { Host.Reachable = reachable; }
        }

        [Fact]
        public void Login_update_opens_the_version_update_and_back_asks_before_quitting()
        {
            var phone = Login();
            phone.Do("tap Main_Btn_Update");
            Assert.Equal("FentaRix.Version_Update.VersionUp_Activity", Host.Stack.Last().GetType().FullName);
            Looper.MainLooper.Invoke(() => Host.Stack.Last().Finish());
            phone.Do("back");
            Assert.Contains("是否退出程序?", phone.Screen());
            phone.Do("tap 否");
            Assert.False(Host.Killed);
            phone.Do("back");
            phone.Do("tap 是");
            Assert.True(Host.Killed);
        }

        [Fact]
        public void ServerSet_from_login_stops_at_the_hidden_encryption_key_and_keeps_the_old_settings()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db",
                "CREATE TABLE IF NOT EXISTS InterFaceInfoList (ID text, Ip text, Port text, UserId text, PassWord text, DataBase text, Prefix text, New_SqlPWType text)",
                "DELETE FROM InterFaceInfoList", "INSERT INTO InterFaceInfoList (ID) VALUES ('1')");
            var phone = Login();
            var ip = Global_Variables.Struct_SqlMessage.Sql_IP;
            var conn = Global_Variables.DataBaseConnection.SqlConn;
            var messages = Global_Variables.CommonVariable.DataSet_XML_Message;
            try
            {
                phone.Do("tap Main_Btn_SetIng");
                Assert.Contains("服务器数据库:", TestPhone.WaitFor(phone, "服务器数据库:"));
                Assert.Equal("XH_Bill.ServerSet_Activity", Host.Current.GetType().FullName);
                TypeRow("服务器IP:", "sql-server");
                TypeRow("服务器端口:", "1433");
                TypeRow("服务器用户:", "sa");
                TypeRow("服务器密码:", "serverpw");
                TypeRow("服务器数据库:", "Srv");
                phone.Do("tap ServerSet_Save");
                // The settings are stored encrypted; the DES key of the stored scheme is hidden (#10196), so the
                // encryption fails and the app restores the settings it had.
                Assert.Contains("not a valid size", TestPhone.WaitFor(phone, "not a valid size"));
                Assert.Equal("XH_Bill.ServerSet_Activity", Host.Current.GetType().FullName);
                Assert.Equal(ip, Global_Variables.Struct_SqlMessage.Sql_IP);
                // 返回: the login reloads the databases and the settings, and reads its accounts again.
                phone.Do("tap 确定");
                phone.Do("tap ServerSet_BtnLeft");
                Assert.Contains("#3508", TestPhone.WaitFor(phone, "#3508"));
                Assert.Equal("AndroidSystem.Login_Activity", Host.Current.GetType().FullName);
            }
            finally
            {
                Global_Variables.DataBaseConnection.SqlConn = conn;
                Global_Variables.CommonVariable.DataSet_XML_Message = messages;
            }
        }

        [Fact]
        public void Menu_tabs_show_their_titles_and_the_core_grid_reads_MenuJson()
        {
            BehindTheCheck.Ensure();
            Directory.CreateDirectory(Application.Context.FilesDir.AbsolutePath);
            // The app's ReadFileTxt adds ".txt" and reads GB2312.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var menuJson = Path.Combine(Application.Context.FilesDir.AbsolutePath, "MenuJson.json.txt");
            File.WriteAllText(menuJson, "快捷列表+Form_Bluetooth/0/0", System.Text.Encoding.GetEncoding("GB2312"));
            try
            {
                var phone = Menu();
                phone.Do("tap Main_djgltxt");
                Assert.Contains("#Main_RightTitle TextView \"单位经费\"", phone.Screen());
                phone.Do("tap Main_bbcytxt");
                Assert.Contains("#Main_LeftTitle TextView \"核算查询\"", phone.Screen());
                phone.Do("tap Main_xtsztxt");
                Assert.Contains("#Main_centerLView ListView", phone.Screen());
                phone.Do("tap cycdpng");
                var screen = phone.Screen();
                Assert.Contains("row 0: Form_Bluetooth", screen);
                Assert.Contains("row 1: 常用功能", screen);
                // A shortcut tile opens its function through Open_Function.
                phone.Do("pick Main_centerGView 0");
                Assert.Equal("FentaRix.BlueToothActivity", Host.Current.GetType().FullName);
            }
            finally { File.Delete(menuJson); }
        }

        [Fact]
        public void Menu_core_grid_shows_a_claim_request_tile_from_MenuJson()
        {
            BehindTheCheck.Ensure();
            Directory.CreateDirectory(Application.Context.FilesDir.AbsolutePath);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var menuJson = Path.Combine(Application.Context.FilesDir.AbsolutePath, "MenuJson.json.txt");
            // A 报账申请 tile has its flag field blanked before the grid reads it.
            File.WriteAllText(menuJson, "报账申请+报账单/0/0", System.Text.Encoding.GetEncoding("GB2312"));
            try
            {
                var phone = Menu();
                phone.Do("tap cycdpng");
                var screen = phone.Screen();
                Assert.Contains("row 0: 报账单", screen);
                Assert.Contains("row 1: 常用功能", screen);
            }
            finally { File.Delete(menuJson); }
        }

        [Fact]
        public void Menu_back_warns_once_then_quits()
        {
            var phone = Menu();
            phone.Do("back");
            Assert.Contains("再按一次退出程序", Host.Toasts);
            Assert.False(phone.Ended);
            phone.Do("back");
            Assert.True(Host.Killed);
        }

        /// <summary>The menu keys go through the app's own Open_Function on the running main menu: the system list
        /// that would show them is built from a hidden value (#15332), so it can't be shown here.</summary>
        [Theory]
        [InlineData("ChargeSEdit", "XH_Bill.ChangeLoginPw")]
        [InlineData("VersionUp_Scan", "XH_Bill.VersionMessageActivity")]
        [InlineData("OrderEditCount", "FentaRix.OrderEdit_ListActivity")]
        [InlineData("SET_PDA_INFOR", "AndroidSystem.SelectMessage.Show_Goods_Frm")]
        [InlineData("SET_PDA_PrintTIp", "FentaRix.PrintFrm")]
        [InlineData("PrintFormat", "FentaRix.PrintFormat")]
        [InlineData("成数比例设置", "XH_Bill.DefaultFrm")]
        [InlineData("Form_Data_Down", "XH_Bill.DataDown")]
        [InlineData("VIPDown_SEdit", "XH_Bill.DataDown")]
        [InlineData("Form_FTP_Down", "XH_Bill.FTP_Down_Activity")]
        [InlineData("Form_Stock_Down", "XH_Bill.DataDown")]
        [InlineData("Stock_Query_Down", "XH_Bill.DataDown")]
        [InlineData("Form_ButtonTest", "FentaRix.TrialVersion_Activity")]
        [InlineData("Bill_Image", "FentaRix.OpenImage_Activity")]
        [InlineData("ModuleSetup", "XH_Bill.ModuleSeting")]
        [InlineData("UpLoad_Center", "XH_Bill.Bill_UpLoad_Center_Activity")]
        [InlineData("Form_Bluetooth", "FentaRix.BlueToothActivity")]
        [InlineData("SetBarCodeRule", "XH_Message.SetBarCodeActivity")]
        [InlineData("SET_CHECK_DIFF", "XH_Bill.Diff_Activity")]
        [InlineData("FinanceBounsDistribution", "XH_Bill.CollectPriceTag")]
        [InlineData("StockCheck", "AndroidSystem.Inventory.OnLine_Inventory_Activity")]
        [InlineData("UnlineStockCheck", "AndroidSystem.Inventory.OffLine_Inventory_Activity")]
        [InlineData("SET_VERSION_UP", "FentaRix.Version_Update.VersionUp_Activity")]
        [InlineData("LocationActivity", "FentaRix.GPS_Activity")]
        [InlineData("SetCodeRule", "FentaRix.BarCodeRuleActivity")]
        public void Menu_key_opens_its_screen(string key, string screen)
        {
            var phone = Menu();
            Looper.MainLooper.Invoke(() => ((XH_Login.Main_Frm)Host.Current).Open_Function(key, "快捷列表"));
            Host.WaitIdle();
            // The screen is started (its own layout and data are tested with its part).
            Assert.Equal(screen, Host.Stack.Last().GetType().FullName);
        }

        [Fact]
        public void Menu_keys_that_ask_first_show_their_dialog()
        {
            var phone = Menu();
            void Key(string key) => Looper.MainLooper.Invoke(() => ((XH_Login.Main_Frm)Host.Current).Open_Function(key, "快捷列表"));
            Key("CheckDataBase");
            Assert.Contains("确定要检测本机数据库吗？", phone.Screen());
            phone.Do("tap 取消");
            Key("ModulePassword");
            Assert.Contains("请输入模块密码", phone.Screen());
            phone.Do("tap 取消");
            Key("PayActivity");
            // No WeChat Pay account is set: the app says where to set it and opens no payment.
            Assert.Contains("请在设置-支付设置菜单中设置:微信公众账号及微信支付密钥", Host.Toasts);
            Assert.Equal("AndroidSystem.MainActivity", Host.Current.GetType().FullName);
        }

        /// <summary>A bill tile of the main menu's shortcut grid (MenuJson "销售开单+bill/setid/flag") puts the bill name
        /// under BillName, and the new-bill hook hands it on to the bill screen.</summary>
        [Fact]
        public void Bill_tile_hands_its_bill_name_to_the_bill_screen()
        {
            BehindTheCheck.Ensure();
            Directory.CreateDirectory(Application.Context.FilesDir.AbsolutePath);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var menuJson = Path.Combine(Application.Context.FilesDir.AbsolutePath, "MenuJson.json.txt");
            File.WriteAllText(menuJson, "销售开单+销售单/0/0", System.Text.Encoding.GetEncoding("GB2312"));
            try
            {
                var phone = Menu();
                Assert.Contains("row 0: 销售单", phone.Do("tap cycdpng"));
                phone.Do("pick Main_centerGView 0");
                var bill = Host.Stack.Last();
                Assert.Equal("AndroidSystem.Frm_Axml.Bill_Activity", bill.GetType().FullName);
                Assert.Equal("销售单", bill.Intent.GetStringExtra("BillName"));
            }
            finally { File.Delete(menuJson); }
        }

        /// <summary>The start registers the app's hooks (IUser_Change over the SoftCode utilities): the bill part's
        /// callers get the app's answers, here the list queries of the default-values screen (LoginUtils).</summary>
        [Fact]
        public void Start_registers_the_app_hooks_that_the_bill_part_asks()
        {
            BehindTheCheck.Ensure();
            Global_Variables.CommonVariable.DefaultFrm_SupplierSql = "";
            Looper.MainLooper.Invoke(() => XH_Bill.User_ChangeClass.Set_DefaultFrm_Message());
            Assert.StartsWith("select sup_no FID,sup_name FName from t_sup_info", Global_Variables.CommonVariable.DefaultFrm_SupplierSql);
            Assert.Equal("t_branch_stock", Global_Variables.CommonVariable.DownFrm_StoreTableList);
            Assert.Equal("YT", Global_Variables.CommonVariable.Android_Version_Suffix);
        }
}
}
