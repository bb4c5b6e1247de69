/*
 * Drives the app's screens end to end through a scripted phone. Each test starts an activity by
 * name, feeds it taps, typed text and list picks through Phone.Do, and checks the text dump of the
 * screen. It also checks what the screens left behind: files, SQLite stores, a SQL Server
 * catalogue or the shared Global_Variables state. Two helper servers, an FTP process and an
 * HttpListener on a free loopback port, give the upload and update screens a real peer. The print
 * tests read back the bytes the paired printer received from a file under the host data folder.
 * Several tests put shared globals back afterwards, because later tests read the same static
 * state.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using AndroidHost;
using FentaRix;
using Xunit;

namespace AndroidSystem.Tests
{
    /// <summary>The base library's own screens (003), each started as the main menu starts it (an empty
    /// bundle, since AndroidSystem.MainActivity's GoTo_* hooks answer false), behind the licence check.</summary>
    public class BaseScreenTests
    {
        static Phone Open(string activity)
        {
            // Ensure runs before the start, so whatever it sets up is in place when the activity's
            // creation code runs; TestPhone.Start then returns the phone the test drives.
            BehindTheCheck.Ensure();
            return TestPhone.Start(activity);
        }

        /// <summary>
        /// The app's private files folder under the host data directory. PrintFrm and PaySet leave
        /// their saved settings here, and the tests read them back.
        /// </summary>
        static string FilesDir => Path.Combine(Host.DataDir, "files");

        /// <summary>The start reads Account.xml again (SystemStartActivity.StartCheck → LoginSetValue), as the next start does.</summary>
        static void NextStart() => Android.OS.Looper.MainLooper.Invoke(() =>
        {
            // Swapping in an empty DataSet before LoginSetValue means any later ReadLoginSetValue
            // can only see what this reload put there, not what the save left in memory. The
            // reload runs on the main looper, the thread the start itself uses.
            Global_Variables.CommonVariable.Login_DSet = new System.Data.DataSet();
            Global_Variables.FunctionSet.LoginSetValue(Application.Context);
        });

        /// <summary>
        /// Reads the file afresh on every use, so each assertion sees what the last save wrote to
        /// disk. File.ReadAllText throws when the file is absent, which is why the model-check test
        /// tests File.Exists first.
        /// </summary>
        static string AccountXml => File.ReadAllText(Path.Combine(BehindTheCheck.AppFolder, "Account.xml"));

        [Fact]
        public void BlueTooth_pairs_the_printer_and_remembers_it_as_the_last_one()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var phone = Open("FentaRix.BlueToothActivity");
                // The paired list shows each device as its name, a line break and its address; the
                // dump writes that break as a literal backslash-n, hence the escaped backslash in
                // the expected text.
                Assert.Contains("BT-Printer\\n00:11:22:33:44:55", phone.Screen());
                Assert.Contains("你确定选择\\nBT-Printer?", phone.Do("pick Bluetooth_Paired_devices 0"));
                // Confirming the dialog connects to the printer. The asserts that follow show
                // three results: the screen has finished, the connection object sits in the global
                // state, and the printer name was written to Account.xml.
                var screen = phone.Do("tap 仍要继续重连");
                Assert.Contains("Connected to BT-Printer", screen);
                Assert.Equal("BT-Printer", Global_Variables.CommonVariable.Last_Printer_Name);
                Assert.NotNull(Global_Variables.CommonVariable.Bluetooth_Print);
                // Host.Current is null once the activity has finished and no other screen is on
                // top.
                Assert.Null(Host.Current);
                Assert.Contains("<Value>BT-Printer</Value>", AccountXml);
                // The login takes the last printer from the login settings (XH_Login.LoginActivity).
                NextStart();
                // With a null context and an empty default, ReadLoginSetValue returns whatever the
                // reload found under printer_name.
                Assert.Equal("BT-Printer", Global_Variables.FunctionSet.ReadLoginSetValue(null, "printer_name", ""));
            }
        }

        [Fact]
        public void PrintFrm_saves_the_label_printer_socket_then_stops_at_its_absent_sql()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var phone = Open("FentaRix.PrintFrm");
                // The printer tables' SQL is given as names of .txt files that the project doesn't hold.
                Assert.Contains("near \"打印匹配表查询\": syntax error", phone.Screen());
                // Dismisses the error dialog shown on opening, so that the type selector behind it
                // can be tapped.
                phone.Do("tap 确定");
                Assert.Contains("热敏标签机", phone.Do("tap New_PrintFrm_TypeSelect"));
                // Entry 1 is the second item of the label printer list; the saved type file below
                // shows it as 平推标签机.
                phone.Do("pick 1");
                phone.Do("type New_PrintFrm_SocketIP 127.0.0.9");
                phone.Do("type New_PrintFrm_SocketPort 9100");
                var screen = phone.Do("tap New_PrintFrm_btnSave");
                // Each setting lands in its own file under FilesDir, with names ending in
                // .txt.txt. IP and port are compared as plain text.
                Assert.Equal("127.0.0.9", File.ReadAllText(Path.Combine(FilesDir, "Printer_LabelSocketIp.txt.txt")));
                Assert.Equal("9100", File.ReadAllText(Path.Combine(FilesDir, "Printer_LabelSocketPort.txt.txt")));
                // The printer type name is written in GB2312, so it reads back correctly only with
                // that encoding.
                Assert.Equal("平推标签机", File.ReadAllText(Path.Combine(FilesDir, "Printer_LabelSet.txt.txt"), System.Text.Encoding.GetEncoding("GB2312")));
                // The settings files are written before the save reports its error, so the test
                // checks both the files and the error text from the same tap.
                Assert.Contains("保存数据错误", screen);
                Assert.Contains("near \"打印匹配表行数查询\": syntax error", screen);
            }
        }

        [Fact]
        public void BarCodeRule_saves_the_three_tabs_to_Account_xml_and_reads_them_back()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var phone = Open("FentaRix.BarCodeRuleActivity");
                // Fields on all three tabs are filled before a single save: the sign code and its
                // position, a state toggle, two cut positions and a K position.
                phone.Do("type BarCodeRule_Sign_Code LBL");
                phone.Do("type BarCodeRule_Sign_BarCode1 2");
                phone.Do("tap BarCodeRule_SignIsState");
                phone.Do("type BarCodeRule_Cut_BarCode1 3");
                phone.Do("type BarCodeRule_Cut_BarCode2 9");
                phone.Do("type BarCodeRule_K_BarCode31 4");
                // One tap on the first tab's save button stores the fields of every tab.
                Assert.Contains("条码规则保存成功！", phone.Do("tap BarCodeRule_Sign_BtnSave"));
                // Besides writing Account.xml, the save puts the rule in force at once: RuleType
                // becomes Label, and the typed 2 is parsed into the int BarCode1.
                Assert.Equal("Label", Global_Variables.Struct_BarCodeRule.RuleType);
                Assert.Equal("LBL", Global_Variables.Struct_BarCodeRule.Sign_Code);
                Assert.Equal(2, Global_Variables.Struct_BarCodeRule.BarCode1);
                Assert.Contains("<Value>LBL</Value>", AccountXml);
                NextStart();
                // A fresh screen opened after the reload must show the stored values in its
                // fields, so they came back from Account.xml and not from the earlier screen.
                var screen = Open("FentaRix.BarCodeRuleActivity").Screen();
                Assert.Contains("#BarCodeRule_Sign_Code EditText \"LBL\"", screen);
                Assert.Contains("#BarCodeRule_Cut_BarCode2 EditText \"9\"", screen);
                Assert.Contains("#BarCodeRule_K_BarCode31 EditText \"4\"", screen);
            }
            // The rule in force is shared state: back to none for the other tests.
            Global_Variables.Struct_BarCodeRule = new Struct_Class.BarCodeRuleMessage("");
        }

        /// <summary>The one test of the handheld-model check itself: on the stand-in phone's own model ("AndroidHost")
        /// the login settings' save is refused.</summary>
        [Fact]
        public void BarCodeRule_save_on_the_stand_in_phone_model_is_refused_by_the_model_check()
        {
            // This test runs outside OnHandheld, so the save meets the model check and must be
            // refused.
            var phone = Open("FentaRix.BarCodeRuleActivity");
            phone.Do("type BarCodeRule_Sign_Code XYZ");
            Assert.Contains("当前机型功能不支持！", phone.Do("tap BarCodeRule_Sign_BtnSave"));
            // Account.xml may not exist if no earlier test saved to it. An absent file counts as
            // empty text, so XYZ must be missing in either case.
            Assert.DoesNotContain("XYZ", File.Exists(Path.Combine(BehindTheCheck.AppFolder, "Account.xml")) ? AccountXml : "");
        }

        [Fact]
        public void BarCodeRule_refuses_a_start_position_after_the_end_and_stores_nothing()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var phone = Open("FentaRix.BarCodeRuleActivity");
                // A start of 8 and an end of 5 break the rule that the start may not exceed the
                // end.
                phone.Do("type BarCodeRule_Cut_Number1 8");
                phone.Do("type BarCodeRule_Cut_Number2 5");
                // A value in another field is typed with the bad range. Since nothing is stored,
                // the refusal comes before any of the tab values are written.
                phone.Do("type BarCodeRule_K_BarCode32 77");
                Assert.Contains("流水号起 不能大于 流水号止！", phone.Do("tap BarCodeRule_Sign_BtnSave"));
                // Called without a default, ReadLoginSetValue gives an empty string here, because
                // the refused save wrote no entry under this key.
                Assert.Equal("", Global_Variables.FunctionSet.ReadLoginSetValue(null, "BarCodeRule_K_BarCode32"));
            }
        }

        [Fact]
        public void OpenImage_saves_address_phone_and_rotation()
        {
            var phone = Open("FentaRix.OpenImage_Activity");
            phone.Do("type OpenSystem_TextAddress Road 1");
            phone.Do("type OpenSystem_TextPhone 555-1");
            Assert.Contains("开启系统保存成功", phone.Do("tap OpenSystem_Btn_Save"));
            // The address goes to Image_Address.txt and the phone number to the file named by
            // CE_FileAddress_Name3. Both files sit in the app folder and hold the typed text as it
            // was typed.
            Assert.Equal("Road 1", File.ReadAllText(BehindTheCheck.AppFolder + "/Image_Address.txt"));
            Assert.Equal("555-1", File.ReadAllText(BehindTheCheck.AppFolder + "/" + Global_Variables.CommonVariable.CE_FileAddress_Name3 + ".txt"));
        }

        [Fact]
        public void PaySet_saves_the_WeChat_ids_encoded_and_in_force()
        {
            var phone = Open("FentaRix.SystemSetting.PaySet_Activity");
            phone.Do("type Pay_WX_AppID wxapp");
            phone.Do("type Pay_WX_MCHID m1");
            Assert.Contains("设置已保存！", phone.Do("tap Pay_btnSave"));
            // The save puts the AppID into WxPayConfig at once, not only on disk.
            Assert.Equal("wxapp", WxPayConfig.APPID);
            var stored = File.ReadAllText(Path.Combine(FilesDir, "WX_AppID.txt"));
            // The file holds the ids joined with commas and then encoded. Decoding with the same
            // key gives wxapp,m1, back, with the last field empty after its comma.
            Assert.Equal("wxapp,m1,", Global_Variables.FunctionSet.GetPassWord(stored, 7456));
        }

        [Fact]
        public void WeChat_pay_task_as_the_bill_screens_run_it_is_answered_unpaid()
        {
            var phone = Open("FentaRix.SystemSetting.PaySet_Activity");
            // Host.Current is the screen just opened; the wait dialog and the pay task both take
            // it as their context.
            var activity = Host.Current;
            string result = null;
            // The dialog and the task are built, shown and started on the main looper, since
            // Android views may only be touched from that thread.
            Android.OS.Looper.MainLooper.Invoke(() =>
            {
                var wait = new User_ProgressBarDialog(activity, AndroidSystem.Resource.Style.MyDialog);
                wait.IsShowBtn = false;
                wait.Show();
                // The barcode and total are set as the bill screens would pass them. The dialog is
                // handed to the task so the task can close it when the call ends.
                var task = new WX_Pay_Task { Wat_Dialog = wait, context = activity, Pay_BarCode = "134567890123456789", Pay_total = "12.5" };
                // Pay_CloseEvent passes the outcome text as its sender; the handler keeps it for
                // the last assertion.
                task.Pay_CloseEvent += (r, e) => result = (string)r;
                task.Execute(new string[] { });
            });
            // The payment call runs in the background. The test polls the screen for up to five
            // seconds until the failure text appears.
            Assert.Contains("调用微信支付API失败!", TestPhone.WaitFor(phone, "调用微信支付API失败!", 5000));
            // The same failure text also reaches the close event, so a screen listening to it
            // learns the outcome too.
            Assert.Equal("调用微信支付API失败!", result);
        }

        [Fact]
        public void TrialVersion_save_asks_its_password_and_a_wrong_one_stores_nothing()
        {
            var phone = Open("FentaRix.TrialVersion_Activity");
            // Saving asks for a password first; nothing is written before the password dialog is
            // answered.
            Assert.Contains("请输入密码", phone.Do("tap TrialVersion_Btn_Save"));
            phone.Do("type CSS_Dialog_EditText_Value wrong");
            Assert.Contains("密码输入不正确", phone.Do("tap 确定"));
            // The settings file under Sdcard_Path must still be absent after the wrong password.
            Assert.False(File.Exists(Global_Variables.CommonVariable.Sdcard_Path + @"\\parameterTwo.ini"));
        }

        [Fact]
        public void TrialChangePW_from_the_password_dialog_checks_the_old_password_it_was_handed()
        {
            var phone = Open("FentaRix.TrialVersion_Activity");
            phone.Do("tap TrialVersion_Btn_Save");
            // The 修改密码 button in the password dialog opens TrialChangePW_Activity, whose name
            // shows in the dump.
            Assert.Contains("TrialChangePW_Activity", phone.Do("tap 修改密码"));
            phone.Do("type changemodulepwd_oldpwd nope");
            phone.Do("type changemodulepwd_newpwd1 trialpw");
            // A wrong old password is refused, and the error dialog must be dismissed before the
            // next try.
            Assert.Contains("原口令错误！", phone.Do("tap changemodulepwd_btnsave"));
            phone.Do("tap 确定");
            // Global is the old password the test expects the change screen to have been handed,
            // so this second try passes the check.
            phone.Do("type changemodulepwd_oldpwd Global");
            Assert.Contains("修改密码成功", phone.Do("tap changemodulepwd_btnsave"));
            var stored = File.ReadAllText(Global_Variables.CommonVariable.CE_FileAddress_Path + "\\临时文档/试用账套.txt");
            // The stored text needs two GetPassWord passes, key 16 first and then 8524, before it
            // reads trialpw.
            Assert.Equal("trialpw", Global_Variables.FunctionSet.GetPassWord(Global_Variables.FunctionSet.GetPassWord(stored, 16), 8524));
        }

        [Fact]
        public void MaxImage_shows_the_picture_it_is_handed_and_closes_on_a_tap()
        {
            BehindTheCheck.Ensure();
            var png = new MemoryStream();
            // A 30 by 20 ARGB bitmap is PNG-encoded into memory at quality 100; the screen gets
            // these bytes through its start extras.
            Android.Graphics.Bitmap.CreateBitmap(30, 20, Android.Graphics.Bitmap.Config.Argb8888).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, png);
            var extras = new Android.OS.Bundle();
            extras.PutByteArray(MSG.Max_Img_Bytes_Key, png.ToArray());
            var phone = new Phone();
            // The activity is started by type with a bundle, not by name through TestPhone.Start,
            // because the image bytes must arrive in its extras.
            phone.Start(typeof(MaxImage_Activity), extras);
            var image = (Android.Widget.ImageView)Host.Current.FindViewById(AndroidSystem.Resource.Id.Max_ImageView);
            // A width of 30 shows the bytes were decoded into the view's bitmap at their own size.
            Assert.Equal(30, image.ImageBitmap.Width);
            // A tap anywhere on the image closes the screen, so Host.Current becomes null.
            phone.Do("tap Max_ImageView");
            Assert.Null(Host.Current);
        }

        [Fact]
        public void ChangeModulePwd_checks_the_old_password_and_stores_the_new_one()
        {
            BehindTheCheck.Ensure();
            // Seeds LoginSet in XH_MESSAGE.db with one SystemSetPWD row holding oldpw. The DELETE
            // runs first so that reruns do not pile up a second row.
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS LoginSet (BarID TEXT, SetValue TEXT, BarUpdateFlag TEXT)",
                "DELETE FROM LoginSet WHERE BarID='SystemSetPWD'", "INSERT INTO LoginSet (BarID, SetValue) VALUES ('SystemSetPWD','oldpw')");
            var phone = TestPhone.Start("FentaRix.ChangeModulePwd");
            phone.Do("type changemodulepwd_oldpwd nope");
            phone.Do("type changemodulepwd_newpwd1 newpw");
            // The wrong old password is refused. The new password field already holds newpw, so
            // the refusal comes from the old-password check alone.
            Assert.Contains("原密码错误.", phone.Do("tap changemodulepwd_btnsave"));
            phone.Do("tap 确定");
            phone.Do("type changemodulepwd_oldpwd oldpw");
            Assert.Contains("修改成功！", phone.Do("tap changemodulepwd_btnsave"));
            // The new value is read straight from SQLite through the app's own scalar helper. The
            // ?. turns a null result into a null string, so the assertion fails instead of
            // throwing.
            Assert.Equal("newpw", Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.SqliteConnInfo,
                "SELECT SetValue FROM LoginSet WHERE BarID = 'SystemSetPWD'", false)?.ToString());
        }

        [Fact]
        public void ChangeModulePwd_closes_after_three_wrong_old_passwords()
        {
            BehindTheCheck.Ensure();
            BehindTheCheck.Local("XH_MESSAGE.db", "CREATE TABLE IF NOT EXISTS LoginSet (BarID TEXT, SetValue TEXT, BarUpdateFlag TEXT)",
                "DELETE FROM LoginSet WHERE BarID='SystemSetPWD'", "INSERT INTO LoginSet (BarID, SetValue) VALUES ('SystemSetPWD','oldpw')");
            var phone = TestPhone.Start("FentaRix.ChangeModulePwd");
            phone.Do("type changemodulepwd_newpwd1 newpw");
            string screen = "";
            // Three wrong tries. After the first two the screen is still open and its error dialog
            // is dismissed; the third closes the screen, so its dialog is not tapped.
            for (int i = 1; i <= 3; i++)
            {
                phone.Do("type changemodulepwd_oldpwd wrong" + i);
                screen = phone.Do("tap changemodulepwd_btnsave");
                // The save button still listed in the dump proves the screen stayed open after
                // that wrong try.
                if (i < 3) { Assert.Contains("changemodulepwd_btnsave", screen); phone.Do("tap 确定"); }
            }
            Assert.Contains("连续密码错误超过3次", screen);
            Assert.Null(Host.Current);
        }

        [Fact]
        public void Number_keypad_as_the_bill_screens_open_it_hands_back_the_number()
        {
            var phone = Open("FentaRix.OpenImage_Activity");
            var activity = Host.Current;
            string entered = null;
            Android.OS.Looper.MainLooper.Invoke(() =>
            {
                // Set up as the bill screens set it: decimal input allowed, starting empty, and an
                // enter handler that reads EditNumber back.
                var pad = new User_Number_Keyboard_Dialog(activity, AndroidSystem.Resource.Style.MyDialog);
                pad.IsDouble = true;
                pad.EditNumber = "";
                pad.SetEnterEvent((s, e) => entered = pad.EditNumber);
                pad.Show();
            });
            // The keys 1, point and 5 followed by enter build the text 1.5.
            phone.Do("tap Number_Keyboard_Btn_1");
            phone.Do("tap Number_Keyboard_Btn_Float");
            phone.Do("tap Number_Keyboard_Btn_5");
            phone.Do("tap Number_Keyboard_Btn_Enter");
            Assert.Equal("1.5", entered);
            // Enter also closes the pad, so no dialog is left open.
            Assert.Empty(Host.OpenDialogs);
        }

        [Fact]
        public void Pick_list_as_the_bill_screens_open_it_hands_back_the_row_of_the_whole_list_after_a_filter()
        {
            var phone = Open("FentaRix.OpenImage_Activity");
            var activity = Host.Current;
            int picked = -1;
            User_Dialog list = null;
            Android.OS.Looper.MainLooper.Invoke(() =>
            {
                // As Bill_Activity.Bind_SelectClick: the single-choice list with its filter box.
                list = new User_Dialog(activity, AndroidSystem.Resource.Style.MyDialog);
                // The handler keeps e.Position, the row the list reports for a pick. The three
                // trailing flags are passed as the bill screen passes them.
                list.SetListView_CheckBox(new[] { "箱", "盒", "瓶" }, (s, e) => picked = e.Position, true, true, false);
                list.Show();
            });
            // Typing 瓶 into the filter box leaves one visible row. Picking row 0 of that filtered
            // list must report 2, its place in the full list (箱 0, 盒 1, 瓶 2).
            Android.OS.Looper.MainLooper.Invoke(() => list.SelectText.Text = "瓶");
            phone.Do("pick 0");
            Assert.Equal(2, picked);
        }

        [Fact]
        public void Number_keypad_for_a_whole_unsigned_quantity_takes_no_point_or_minus()
        {
            var phone = Open("FentaRix.OpenImage_Activity");
            var activity = Host.Current;
            string entered = null;
            Android.OS.Looper.MainLooper.Invoke(() =>
            {
                var pad = new User_Number_Keyboard_Dialog(activity, AndroidSystem.Resource.Style.MyDialog);
                // Both flags are off, so the minus and point keys must have no effect on the
                // number.
                pad.IsNeg = false;
                pad.IsDouble = false;
                pad.EditNumber = "";
                pad.SetEnterEvent((s, e) => entered = pad.EditNumber);
                pad.Show();
            });
            // The sequence minus, 1, point, 5, enter ends as 15: the minus and the point were
            // dropped, and the digits kept their order.
            phone.Do("tap Number_Keyboard_Btn_Neg");
            phone.Do("tap Number_Keyboard_Btn_1");
            phone.Do("tap Number_Keyboard_Btn_Float");
            phone.Do("tap Number_Keyboard_Btn_5");
            phone.Do("tap Number_Keyboard_Btn_Enter");
            Assert.Equal("15", entered);
        }

        [Fact]
        public void GPS_check_in_takes_the_photo_then_needs_its_server_settings()
        {
            var phone = Open("FentaRix.GPS_Activity");
            // Saving without a photo is refused before anything else is checked.
            Assert.Contains("签到必须拍照!", phone.Do("tap GPS_Btn_SaveGps"));
            phone.Do("tap 确定");
            // Tapping the image takes the photo, which is written as poto.jpg directly under
            // Sdcard_Path.
            phone.Do("tap GPS_ImageView");
            Assert.True(File.Exists(Global_Variables.CommonVariable.Sdcard_Path + "poto.jpg"));
            // The photo may start the save by itself. If the server-settings message has not shown
            // within five seconds, the test taps save again and then waits up to five seconds
            // more.
            var screen = TestPhone.WaitFor(phone, "通讯连接参数", 5000);
            if (!screen.Contains("通讯连接参数")) screen = phone.Do("tap GPS_Btn_SaveGps");
            screen = TestPhone.WaitFor(phone, "通讯连接参数", 5000);
            // Without server connection settings the save stops at this message.
            Assert.Contains("请检查GPS定位设置的通讯连接参数设置是否正确！", screen);
        }

        /// <summary>The GPS screen's tabs.</summary>
        static Android.Widget.TabHost GpsTabs() => (Android.Widget.TabHost)Host.Current.FindViewById(AndroidSystem.Resource.Id.tabHost1);

        [Fact]
        public void GPS_settings_tab_asks_the_administrator_password_and_a_wrong_one_goes_back()
        {
            var phone = Open("FentaRix.GPS_Activity");
            // The administrator password is asked only when the settings tab is chosen, not when
            // the screen opens.
            Assert.DoesNotContain("请输入签到管理员密码！", phone.Screen());
            Assert.Contains("请输入签到管理员密码！", phone.Do("tap 设置"));
            phone.Do("type CSS_Dialog_EditText_Value nope");
            Assert.Contains("签到管理员权限验证失败！", phone.Do("tap 确定"));
            // A failed check sends the tab host back to tab 0, the check-in tab.
            Assert.Equal(0, GpsTabs().CurrentTab);
        }

        /// <summary>The settings tab's 修改密码 hands its password on to GPS_ChangePwd_Activity; the new one is the
        /// password the tab asks for on the next start; the fixed text "loginPwd" as old password is refused like any
        /// other wrong one and resets nothing.</summary>
        [Fact]
        public void GPS_ChangePwd_checks_the_password_the_settings_tab_hands_on()
        {
            string folder = Global_Variables.CommonVariable.CE_FileAddress_Path + "/XH_GPS_PassWord.txt";
            try
            {
                var phone = Open("FentaRix.GPS_Activity");
                phone.Do("tap 设置");
                Assert.Contains("GPS_ChangePwd_Activity", phone.Do("tap 修改密码"));
                // The settings tab hands its current password to the change screen as the PassWord
                // extra. Reading it from the intent lets the test use it as the right old password
                // without knowing its value.
                string defaultPassword = Host.Current.Intent.GetStringExtra("PassWord");
                phone.Do("type changemodulepwd_oldpwd nope");
                phone.Do("type changemodulepwd_newpwd1 gpspwd");
                Assert.Contains("旧密码错误", phone.Do("tap changemodulepwd_btnsave"));
                phone.Do("tap 确定");
                phone.Do("type changemodulepwd_oldpwd " + defaultPassword);
                Assert.Contains("保存成功！", phone.Do("tap changemodulepwd_btnsave"));
                // A fresh GPS_Activity must accept the new password on its settings tab; tab 1
                // being current shows the tab opened.
                phone = Open("FentaRix.GPS_Activity");
                phone.Do("tap 设置");
                phone.Do("type CSS_Dialog_EditText_Value gpspwd");
                Assert.DoesNotContain("签到管理员权限验证失败！", phone.Do("tap 确定"));
                Assert.Equal(1, GpsTabs().CurrentTab);
                // The fixed text "loginPwd" as old password: refused, and the password stays.
                phone = Open("FentaRix.GPS_Activity");
                phone.Do("tap 设置");
                phone.Do("tap 修改密码");
                // The text loginPwd is typed as the old password and must get the same refusal as
                // any wrong one.
                phone.Do("type changemodulepwd_oldpwd loginPwd");
                phone.Do("type changemodulepwd_newpwd1 other");
                Assert.Contains("旧密码错误", phone.Do("tap changemodulepwd_btnsave"));
                phone.Do("tap 确定");
                // A fresh start checks that gpspwd still opens the settings tab after the refused
                // change.
                phone = Open("FentaRix.GPS_Activity");
                phone.Do("tap 设置");
                phone.Do("type CSS_Dialog_EditText_Value gpspwd");
                Assert.DoesNotContain("签到管理员权限验证失败！", phone.Do("tap 确定"));
                Assert.Equal(1, GpsTabs().CurrentTab);
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>The receipt formats of one printer and bill type (XML_PrintBillDetail in the Print store); the
        /// system bill types come from the message set's XML_PrintBill (FIsSys='Y'). Opens PrintFormat on them.</summary>
        static (Phone, DataGridView_MultiLine) OpenPrintFormat()
        {
            BehindTheCheck.Ensure();
            // Builds the system bill type table in memory: one type with FName 7, FIsSys Y and
            // bill name 销售单. It replaces any table of that name an earlier test left in the shared
            // message set.
            var types = new System.Data.DataTable("XML_PrintBill");
            types.Columns.Add("FName"); types.Columns.Add("FIsSys"); types.Columns.Add("BILLTYPE");
            types.Rows.Add("7", "Y", "销售单");
            var messages = Global_Variables.CommonVariable.DataSet_XML_Message;
            if (messages.Tables.Contains("XML_PrintBill")) messages.Tables.Remove("XML_PrintBill");
            messages.Tables.Add(types);
            // The three print-format tables share one column list. They are dropped and recreated
            // so that each call starts from exactly three lines for printer Python3 and print ID
            // 7.
            const string cols = "(FID INTEGER, FAutoID INTEGER, FPrintID INTEGER, FPrinterName TEXT, FPrintType TEXT, FIndex INT, FRow INT, MPRINTID TEXT, MPRINTNAME TEXT)";
            BehindTheCheck.Local("PRINT.db", "DROP TABLE IF EXISTS XML_PrintBillDetail", "DROP TABLE IF EXISTS XML_PrintBill", "DROP TABLE IF EXISTS XML_PrintBillZPLDetail",
                "CREATE TABLE XML_PrintBillDetail " + cols, "CREATE TABLE XML_PrintBill " + cols, "CREATE TABLE XML_PrintBillZPLDetail " + cols,
                "INSERT INTO XML_PrintBillDetail VALUES (1,1,7,'Python3','',1,1,'BillNo','单号'),(2,2,7,'Python3','',2,2,'Goods','商品'),(3,3,7,'Python3','',3,3,'Qty','数量')");
            var phone = Open("FentaRix.PrintFormat");
            // The bill type field showing 销售单 means the screen matched the lines' FPrintID 7 to
            // the type whose FName is 7.
            Assert.Contains("#New_PrintFormat_Bill_Type EditText \"销售单\"", phone.Screen());
            var tab1 = (Android.Views.ViewGroup)Host.Current.FindViewById(AndroidSystem.Resource.Id.New_PrintFormat_linearLayout_Tab1);
            // The grid is the first child of the layout in the screen's first tab.
            return (phone, (DataGridView_MultiLine)tab1.GetChildAt(0));
        }

        [Fact]
        public void PrintFormat_deletes_a_line_and_copies_the_format_to_another_printer()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var (phone, grid) = OpenPrintFormat();
                // All three seeded lines are loaded into the grid's source table.
                Assert.Equal(3, grid.SourceData.Rows.Count);
                // A long press on a line deletes it.
                Android.OS.Looper.MainLooper.Invoke(() => grid.DataGrid_ListView.PerformItemLongClick(2));
                Assert.Contains("确认操作吗?", phone.Screen());
                Assert.Contains("操作成功", phone.Do("tap 确定"));
                Assert.Equal(new[] { "BillNo", "Goods" }, grid.SourceData.Rows.Cast<System.Data.DataRow>().Select(r => r["MPRINTID"].ToString()));
                // Copy the format, pick another printer, paste: its lines are the copied ones, numbered on.
                Assert.Contains("格式复制成功!", phone.Do("menu 复制格式"));
                phone.Do("tap New_PrintFormat_Printer");
                // Entry 1 of the printer list is another printer; its rows are stored under the
                // name 打印机名称.
                phone.Do("pick 1");
                Assert.Contains("确定复制到当前打印机吗?", phone.Do("menu 粘贴格式"));
                Assert.Contains("复制到当前格式成功!", phone.Do("tap 确定"));
                Assert.Equal(2, grid.SourceData.Rows.Count);
                // The pasted rows follow on from the two lines left, as FIDs 3 and 4. They carry
                // the picked printer's name and the copied MPRINTIDs in their original order.
                Assert.Equal("3,打印机名称,BillNo|4,打印机名称,Goods", Rows("PRINT.db", "SELECT FID, FPrinterName, MPRINTID FROM XML_PrintBillDetail WHERE FPrinterName <> 'Python3' ORDER BY FID"));
                // Taking the formats from the server (刷新) is not done on a handheld.
                Assert.Contains("PDA 移动端,不存在保存到数据库操作!", phone.Do("menu 刷新"));
            }
        }

        /// <summary>A line opens PrintFormatChange1 with AutoID/PrintID/PrintType/Text_Printer, but the editor reads
        /// other extras (afchMenu, OldLabText, table, yfType, tableType) that no caller puts: its SQL stays empty.</summary>
        [Fact]
        public void PrintFormatChange1_from_a_line_gets_none_of_the_extras_it_reads_and_stores_nothing()
        {
            using (BehindTheCheck.OnHandheld())
            {
                var (phone, grid) = OpenPrintFormat();
                // A plain click on position 1, the Goods line, opens the line editor.
                Android.OS.Looper.MainLooper.Invoke(() => grid.DataGrid_ListView.PerformItemClick(1));
                var screen = phone.Screen();
                Assert.Contains("FentaRix.PrintFormatChange1", screen);
                // The editor opens with an SQLite incomplete-input message, which is dismissed
                // before typing.
                Assert.Contains("SQLite Error 1: 'incomplete input'", screen);
                phone.Do("tap 确定");
                phone.Do("type New_printformatchange1_labtext 品名");
                Assert.Contains("数据修改成功 。", phone.Do("tap New_printformatchange1_save"));
                // The save reports success, but FID 2 still reads 商品, so the typed 品名 never
                // reached the store.
                Assert.Equal("商品", Rows("PRINT.db", "SELECT MPRINTNAME FROM XML_PrintBillDetail WHERE FID = 2"));
            }
        }

        /// <summary>The multi-line grid's column settings (表格栏位配置, a long press on its header) on the goods search in
        /// the grid style: confirmed as shown, each field keeps its change flag, sum flag and alignment, and a column of
        /// ten fields keeps its order.</summary>
        [Fact]
        public void Grid_column_settings_confirmed_as_shown_keep_each_fields_flags()
        {
            BehindTheCheck.Ensure();
            // Is_DataGridView is a global login setting. Its value is kept here and put back in
            // the finally block so that later tests see the style they expect.
            bool style = Global_Variables.Is_DataGridView;
            // title/column/width/type/decimals/change flag (2: a changeable column)/sum flag/alignment (1 left, 2 right)
            string columns = "编码/item_no/100/String/-1/1/0/2" + string.Concat(Enumerable.Range(1, 9).Select(i => ",字段" + i + "/x" + i + "/50/String/-1/1/0/1")) + "|售价/price/100/NUM/2/2/1/1";
            // SettingsTables fills the named settings tables for this test and is disposed when
            // the method ends.
            using var tables = new BehindTheCheck.SettingsTables();
            // Wboss_Goats_CE gives the goods search its SQL source and the grid column string.
            tables.Table("Wboss_Goats_CE", "ShowGoodsFrmSQL,GoodsShowColumn,GoodsShowColumn2,GoodsShowColumnName", new object[] { "t_goods", "", columns, "编码/item_no" });
            // UserSetList's GoodsShowColumn2 starts empty, so the value checked after confirming
            // can only have come from the confirm.
            tables.Table("UserSetList", "GoodsShowColumn2", new object[] { "" });
            try
            {
                Global_Variables.Is_DataGridView = true;   // the lists' grid style, a login setting
                var phone = Open("AndroidSystem.SelectMessage.Show_Goods_Frm");
                DataGridView_MultiLine grid = null;
                Android.OS.Looper.MainLooper.Invoke(() =>
                {
                    // Walks the window's views depth first and keeps the first
                    // DataGridView_MultiLine it meets.
                    void Walk(Android.Views.View v) { if (grid == null && v is DataGridView_MultiLine g) grid = g; else if (v is Android.Views.ViewGroup p) for (int i = 0; i < p.ChildCount; i++) Walk(p.GetChildAt(i)); }
                    Walk(Host.Current.Window.DecorView);
                    // A long press on the first header title opens the column settings dialog; it
                    // runs on the main looper like any view action.
                    grid.Title_TextView_List[0].PerformLongClick();
                });
                Assert.Contains("表格栏位配置", phone.Screen());
                phone.Do("tap 确定");
                // Confirming without changes writes the same string back into UserSetList, so all
                // ten fields of the first group kept their order and their values.
                Assert.Equal(columns, Global_Variables.CommonVariable.DataSet_XML_Message.Tables["UserSetList"].Rows[0]["GoodsShowColumn2"]);
                // Flattens every column group, its rows and their fields into one list, so fields
                // can be found by their bound column.
                var fields = grid.DataGroidColumnList.SelectMany(c => c.DataGridColumns.SelectMany(r => r)).ToList();
                var price = fields.Single(f => f.SingleRow_BindColumn == "price");
                // The price's change flag 2 comes out as Column_IsChange 1, and its sum flag 1 as
                // SingleRow_IsSumData true.
                Assert.Equal(1, price.Column_IsChange);
                Assert.True(price.SingleRow_IsSumData);
                // The item_no field's alignment 2 gives Right combined with CenterVertical.
                Assert.Equal(Android.Views.GravityFlags.Right | Android.Views.GravityFlags.CenterVertical, fields.Single(f => f.SingleRow_BindColumn == "item_no").SingleRow_GravityFlags);
                // With the picture column on (as the bill screens set it), redraws such as a width change keep one picture column.
                Android.OS.Looper.MainLooper.Invoke(() => { grid.SetImageColumn_Format(true, "item_no", 60); grid.ReShowDataGroid(); grid.ReShowDataGroid(); });
                Assert.Single(grid.DataGroidColumnList, c => c.DataGridColumns.Any(r => r.Any(f => f.SingleRow_BindColumn == "Image_Button")));
            }
            finally { Global_Variables.Is_DataGridView = style; }
        }

        /// <summary>
        /// Reads a SQLite file in the app folder directly, bypassing the app's helpers. Columns are
        /// joined with commas and rows with bars, for example 3,打印机名称,BillNo|4,打印机名称,Goods; an
        /// empty result gives an empty string.
        /// </summary>
        static string Rows(string file, string sql)
        {
            using var conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(BehindTheCheck.AppFolder, file));
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            using var r = cmd.ExecuteReader();
            var rows = new System.Collections.Generic.List<string>();
            while (r.Read()) rows.Add(string.Join(",", Enumerable.Range(0, r.FieldCount).Select(i => r.GetValue(i).ToString())));
            return string.Join("|", rows);
        }

        [Fact]
        public void OrderEdit_list_stops_at_the_hidden_table_name_25020()
        {
            var phone = Open("FentaRix.OrderEdit_ListActivity");
            var screen = phone.Screen();
            Assert.Contains("单据格式编辑", screen);
            Assert.Contains("Object reference not set", screen);
            // The dump lists a ListView with its row count, so the list is checked to hold no
            // rows.
            Assert.Contains("New_OrderEdit_listView1 ListView (0 rows)", screen);
        }
    }
}

namespace AndroidSystem.Tests
{
    /// <summary>A real FTP server on this machine for one test (Debian's python3-pyftpdlib), in a temporary folder,
    /// on a free loopback port; it is ended when the test ends.</summary>
    sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// A new folder per server, named from a fresh GUID, so repeated or parallel tests do not
        /// share uploaded files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp." + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        readonly System.Diagnostics.Process process;

        public FtpServer(string user, string password)
        {
            Directory.CreateDirectory(Root);
            // Binding a listener to port 0 lets the system choose a free loopback port, which is
            // read back and released for the FTP server to take.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start(); Port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            var psi = new System.Diagnostics.ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -w -d {Root} -u {user} -P {password}")
            { RedirectStandardError = true, RedirectStandardOutput = true };
            process = System.Diagnostics.Process.Start(psi);
            // Both output streams are drained in the background, so a full pipe cannot stall the
            // server process.
            process.ErrorDataReceived += (s, e) => { }; process.BeginErrorReadLine(); process.BeginOutputReadLine();
            // Tries to connect up to 100 times, 100 ms apart, about ten seconds in all. The first
            // connect that succeeds ends the constructor, and an exited process stops the waiting
            // at once.
            for (int i = 0; i < 100; i++)
            {
                try { using var c = new System.Net.Sockets.TcpClient("127.0.0.1", Port); return; }
                catch (System.Net.Sockets.SocketException) { if (process.HasExited) break; System.Threading.Thread.Sleep(100); }
            }
            // Reached when the server never answered; the message carries its exit code, or a dash
            // if it is still running.
            throw new InvalidOperationException("no FTP server: `apt-get install -y python3-pyftpdlib` is needed (exit " + (process.HasExited ? process.ExitCode.ToString() : "-") + ")");
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already ended. That case,
            // and a root folder that cannot be deleted, are ignored so that disposal itself does
            // not fail the test.
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    public class FtpUploadTests
    {
        /// <summary>The main menu with the FTP server settings pointing at the test's server (as the start reads
        /// them from its settings file), and a menu key opened as Main_Frm.Open_Function opens it.</summary>
        static Phone MainMenu(FtpServer ftp, string key)
        {
            // The FTP settings are taken out, changed and assigned back, so the global holds the
            // test server's address, port and credentials before the menu starts.
            var s = Global_Variables.Struct_ServerFTP;
            s.FTP_Uri = "127.0.0.1"; s.FTP_Uri_Port = ftp.Port.ToString(); s.FTP_Uri_User = "ftpuser"; s.FTP_Uri_PW = "ftppw";
            Global_Variables.Struct_ServerFTP = s;
            var phone = TestPhone.Start("XH_Login.Main_Frm");
            // Open_Function gets the menu key on the main looper, and the key selects which
            // confirmation and upload follow.
            Android.OS.Looper.MainLooper.Invoke(() => ((XH_Login.Main_Frm)Host.Current).Open_Function(key, ""));
            return phone;
        }

        [Fact]
        public void Main_menu_database_upload_sends_both_local_databases_to_the_FTP_server()
        {
            BehindTheCheck.Ensure();
            using var ftp = new FtpServer("ftpuser", "ftppw");
            // The uploads land in the 上传照片 folder of the FTP root, which the test creates
            // beforehand.
            Directory.CreateDirectory(Path.Combine(ftp.Root, "上传照片"));
            // The two database files get known text so the uploaded copies can be compared byte
            // for byte.
            File.WriteAllText(BehindTheCheck.AppFolder + "CE_Data.db", "data bytes");
            File.WriteAllText(BehindTheCheck.AppFolder + "CE_db_sqlite.db", "sqlite bytes");
            var phone = MainMenu(ftp, "CheckVersionDown");
            Assert.Contains("确定要从升级最新服务器下载系统版本吗？", phone.Screen());
            phone.Do("tap 是");
            // Waits up to ten seconds for the upload to report success.
            Assert.Contains("手机数据库CE_Data_Interface_JY上传成功", TestPhone.WaitFor(phone, "上传成功", 10000));
            // File names on the server are not checked; the contents are sorted so that the upload
            // order does not matter.
            var sent = Directory.GetFiles(Path.Combine(ftp.Root, "上传照片")).Select(f => File.ReadAllText(f)).OrderBy(t => t).ToArray();
            Assert.Equal(new[] { "data bytes", "sqlite bytes" }, sent);
        }

        [Fact]
        public void Main_menu_error_log_upload_sends_CE_Log_to_the_FTP_server()
        {
            BehindTheCheck.Ensure();
            using var ftp = new FtpServer("ftpuser", "ftppw");
            // The log upload goes one level deeper, into Error_Log under 上传照片, created here
            // beforehand.
            Directory.CreateDirectory(Path.Combine(ftp.Root, "上传照片", "Error_Log"));
            File.WriteAllText(BehindTheCheck.AppFolder + "CE_Log.db", "log bytes");
            var phone = MainMenu(ftp, "CheckVersion");
            Assert.Contains("确定要将系统上传至升级最新服务器吗？", phone.Screen());
            phone.Do("tap 是");
            Assert.Contains("手机错误日志上传成功", TestPhone.WaitFor(phone, "上传成功", 10000));
            // The log is stored as Android_ followed by the device's Android_Number, with no
            // extension.
            var sent = Path.Combine(ftp.Root, "上传照片", "Error_Log", "Android_" + Global_Variables.CommonVariable.Android_Number);
            Assert.Equal("log bytes", File.ReadAllText(sent));
        }
    }
}

namespace AndroidSystem.Tests
{
    /// <summary>A local HTTP server for one test (the update server of a try): it serves the given files by path
    /// on a free loopback port and answers 404 for others.</summary>
    sealed class HttpServer : IDisposable
    {
        readonly System.Net.HttpListener listener = new System.Net.HttpListener();
        public readonly int Port;
        /// <summary>
        /// Keys are absolute request paths starting with a slash. The test fills the dictionary
        /// after the server has started, and the serving thread reads it for each request.
        /// </summary>
        public readonly System.Collections.Generic.Dictionary<string, byte[]> Files = new System.Collections.Generic.Dictionary<string, byte[]>();

        public HttpServer()
        {
            // Port 0 lets the system choose a free loopback port, which is released again for
            // HttpListener to bind.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start(); Port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            // A background thread does not keep the test process alive once the test ends.
            new System.Threading.Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                System.Net.HttpListenerContext c;
                // GetContext throws once the listener is stopped, and that return ends the thread.
                try { c = listener.GetContext(); } catch (Exception) { return; }
                // The request path is unescaped before lookup, so dictionary keys are written with
                // their plain characters, not percent escapes.
                if (Files.TryGetValue(Uri.UnescapeDataString(c.Request.Url.AbsolutePath), out var body))
                {
                    c.Response.ContentLength64 = body.Length;
                    c.Response.OutputStream.Write(body, 0, body.Length);
                }
                else c.Response.StatusCode = 404;
                // Closing the response sends it and frees the connection for the next request.
                c.Response.Close();
            }
        }

        public void Dispose() { listener.Stop(); listener.Close(); }
    }

    public class VersionUpTests
    {
        /// <summary>
        /// Builds a zip in memory with one text entry. leaveOpen true keeps the stream usable after
        /// the archive is disposed, and the archive must be disposed before ToArray so that its
        /// central directory is written.
        /// </summary>
        static byte[] Zip(string name, string content)
        {
            var ms = new MemoryStream();
            using (var z = new System.IO.Compression.ZipArchive(ms, System.IO.Compression.ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(z.CreateEntry(name).Open())) w.Write(content);
            return ms.ToArray();
        }

        [Fact]
        public void VersionUp_Other_downloads_over_http_unzips_and_asks_to_install_the_apk()
        {
            BehindTheCheck.Ensure();
            using var http = new HttpServer();
            // The update screen looks in a folder built from the typed address and port plus the
            // first segment of the package name; the files are served at exactly that path.
            string folder = "/fentarix/common/Temp/127.0.0.1_" + http.Port + "/" + Application.Context.PackageName.Split('.')[0] + "/";
            // VersionInfo.txt names the zip to fetch on its first line.
            http.Files[folder + "VersionInfo.txt"] = System.Text.Encoding.UTF8.GetBytes("newversion.zip\n");
            http.Files[folder + "newversion.zip"] = Zip("app.apk", "apk bytes");
            var phone = TestPhone.Start("FentaRix.Version_Update.VersionUp_Other");
            phone.Do("type FTP_Down_Edit_IP 127.0.0.1");
            phone.Do("type FTP_Down_Edit_Port " + http.Port);
            Assert.Contains("是否确定更新应用", phone.Do("tap FTP_Down_Btn"));
            phone.Do("tap 更新");
            // Waits up to ten seconds for the download, the unzip and the install request to
            // finish.
            var screen = TestPhone.WaitFor(phone, "新程序未安装完成", 10000);
            Assert.Contains("新程序未安装完成", screen);
            string apk = Global_Variables.CommonVariable.Sdcard_Path + "/FentaRix/newversion/app.apk";
            // The zip's app.apk is unpacked under FentaRix/newversion in the Sdcard_Path folder.
            Assert.Equal("apk bytes", File.ReadAllText(apk));
            // The host records install requests; full paths are compared so that separators and
            // relative parts do not matter.
            Assert.Contains(Host.InstallRequests, p => p != null && Path.GetFullPath(p) == Path.GetFullPath(apk));
        }
            [Fact]
        public void VersionUp_reads_the_package_rows_and_downloads_them_through_UpdateManager()
        {
            BehindTheCheck.Ensure();
            using var http = new HttpServer();
            string url = "http://127.0.0.1:" + http.Port + "/pkg/";
            http.Files["/pkg/client.apk"] = System.Text.Encoding.UTF8.GetBytes("new apk");
            http.Files["/pkg/client.txt"] = System.Text.Encoding.UTF8.GetBytes("new data");
            string ids = BehindTheCheck.AppFolder + "Text_PublicId.txt";
            Directory.CreateDirectory(ids);
            // f is the app's own encoder. The connection text joins its fields with ?, with the
            // catalogue name encoded once with key 3, and the whole text is then encoded three
            // times with keys 6, 14 and 2149.
            Func<string, int, string> f = Global_Variables.FunctionSet.SetPassWord;
            File.WriteAllText(ids + "/XH_SQLServer.txt", f(f(f("server?1433?" + f("Update", 3) + "?sa?pw", 6), 14), 2149));
            File.WriteAllText(ids + "/Code_Version.txt", "APP");
            // OnlyID 7 is the update the phone holds; the rows below are offered to phones on 7.
            File.WriteAllText(ids + "/OnlyID.txt", "7");
            // Connects to the Update catalogue. The table is dropped and recreated so that only
            // the rows inserted here exist.
            using (var c = new System.Data.SqlClient.SqlConnection("Initial Catalog=Update"))
            {
                c.Open();
                new System.Data.SqlClient.SqlCommand("DROP TABLE IF EXISTS V_XHSoft_Cur_Version", c).ExecuteNonQuery();
                new System.Data.SqlClient.SqlCommand("CREATE TABLE V_XHSoft_Cur_Version (V_ID nvarchar(20), V_Code_Version nvarchar(50), V_Only_Now nvarchar(20), V_Isable nvarchar(2), " +
                    "V_More_Update nvarchar(200), V_Renewal_Date datetime, V_PacketAddress nvarchar(200), V_Partial_Model nvarchar(20), V_Address_Updata nvarchar(100))", c).ExecuteNonQuery();
                // Two rows for update 7: an APK row whose V_Address_Updata gives the install name
                // newclient.apk, and a DATA row with none.
                new System.Data.SqlClient.SqlCommand("INSERT INTO V_XHSoft_Cur_Version VALUES ('7','APP','7','是','update news','2026-01-02 03:04:05','" + url + "client.apk','APK','newclient.apk')," +
                    "('7','APP','7','是','update news','2026-01-02 03:04:05','" + url + "client.txt','DATA','')", c).ExecuteNonQuery();
            }
            var phone = TestPhone.Start("FentaRix.Version_Update.VersionUp_Activity");
            // The update notes from V_More_Update appear once the rows have been read, within five
            // seconds.
            Assert.Contains("update news", TestPhone.WaitFor(phone, "update news", 5000));
            var screen = phone.Do("tap VersionUp_Btn_UpData");
            // The 继续 confirmation may or may not appear, so it is tapped only when it shows.
            if (screen.Contains("继续")) phone.Do("tap 继续");
            screen = TestPhone.WaitFor(phone, "需要重新打开", 10000);
            Assert.Contains("应用文件 都已经升级到最新", screen);
            // The DATA file is stored in the app folder under its own name, client.txt. The APK
            // goes to the installer under the name newclient.apk.
            Assert.Equal("new data", File.ReadAllText(Path.Combine(BehindTheCheck.AppFolder, "client.txt")));
            Assert.Contains(Host.InstallRequests, p => p != null && Path.GetFileName(p) == "newclient.apk");
            // The row's V_Renewal_Date is written to Datatime.txt in year-month-day
            // hour:minute:second form.
            Assert.Equal("2026-01-02 03:04:05", File.ReadAllText(ids + "/Datatime.txt"));
        }

        [Fact]
        public void VersionUp_downloads_the_update_it_offers_and_stores_that_updates_id()
        {
            BehindTheCheck.Ensure();
            using var http = new HttpServer();
            string url = "http://127.0.0.1:" + http.Port + "/pkg/";
            http.Files["/pkg/next.txt"] = System.Text.Encoding.UTF8.GetBytes("next data");
            string ids = BehindTheCheck.AppFolder + "Text_PublicId.txt";
            Directory.CreateDirectory(ids);
            Func<string, int, string> f = Global_Variables.FunctionSet.SetPassWord;
            File.WriteAllText(ids + "/XH_SQLServer.txt", f(f(f("server?1433?" + f("Update", 3) + "?sa?pw", 6), 14), 2149));
            File.WriteAllText(ids + "/Code_Version.txt", "APP");
            File.WriteAllText(ids + "/OnlyID.txt", "7");
            // Removes any earlier next.txt so that the assertion can only see this download;
            // File.Delete does not throw when the file is absent.
            File.Delete(Path.Combine(BehindTheCheck.AppFolder, "next.txt"));
            using (var c = new System.Data.SqlClient.SqlConnection("Initial Catalog=Update"))
            {
                c.Open();
                new System.Data.SqlClient.SqlCommand("DROP TABLE IF EXISTS V_XHSoft_Cur_Version", c).ExecuteNonQuery();
                new System.Data.SqlClient.SqlCommand("CREATE TABLE V_XHSoft_Cur_Version (V_ID nvarchar(20), V_Code_Version nvarchar(50), V_Only_Now nvarchar(20), V_Isable nvarchar(2), " +
                    "V_More_Update nvarchar(200), V_Renewal_Date datetime, V_PacketAddress nvarchar(200), V_Partial_Model nvarchar(20), V_Address_Updata nvarchar(100))", c).ExecuteNonQuery();
                // The phone holds update 7; the server offers update 8 to phones on 7.
                new System.Data.SqlClient.SqlCommand("INSERT INTO V_XHSoft_Cur_Version VALUES ('8','APP','7','是','update eight','2026-02-03 04:05:06','" + url + "next.txt','DATA','')", c).ExecuteNonQuery();
            }
            var phone = TestPhone.Start("FentaRix.Version_Update.VersionUp_Activity");
            Assert.Contains("update eight", TestPhone.WaitFor(phone, "update eight", 5000));
            var screen = phone.Do("tap VersionUp_Btn_UpData");
            if (screen.Contains("继续")) phone.Do("tap 继续");
            screen = TestPhone.WaitFor(phone, "需要重新打开", 10000);
            Assert.Contains("应用文件 都已经升级到最新", screen);
            Assert.Equal("next data", File.ReadAllText(Path.Combine(BehindTheCheck.AppFolder, "next.txt")));
            // OnlyID moves from 7 to 8, the V_ID of the update just applied.
            Assert.Equal("8", File.ReadAllText(ids + "/OnlyID.txt"));
        }
    }
}

namespace AndroidSystem.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// The host writes everything the paired printer receives to this file. Each test measures
        /// its length before and after a print.
        /// </summary>
        static string PrinterFile => Path.Combine(Host.DataDir, "printer", "BT-Printer.bin");

        /// <summary>
        /// Length in bytes, or 0 before anything has ever been sent.
        /// </summary>
        static long Sent => File.Exists(PrinterFile) ? new FileInfo(PrinterFile).Length : 0;

        /// <summary>Connects the paired printer, prints bill 测试单 (XML id 1: head BillNo = billNo, one goods line G1 苹果)
        /// on the given driver as the bill screens print it, and returns the bytes the printer got.</summary>
        static byte[] PrintBill(string printType, string billNo)
        {
            var phone = TestPhone.Start("FentaRix.BlueToothActivity");
            phone.Do("pick Bluetooth_Paired_devices 0");
            Assert.Contains("Connected to BT-Printer", phone.Do("tap 仍要继续重连"));
            // PrintType picks the driver for the next print and is reset to empty afterwards,
            // since the value is shared.
            Global_Variables.Struct_Print_Data.PrintType = printType;
            var m = new System.Data.DataTable(); m.Columns.Add("BillNo"); m.Rows.Add(billNo);
            var d = new System.Data.DataTable(); d.Columns.Add("GoodsID"); d.Columns.Add("GoodsName"); d.Rows.Add("G1", "苹果");
            // A plain screen is opened to act as the activity the print call needs.
            TestPhone.Start("FentaRix.OpenImage_Activity");
            var activity = Host.Current;
            long before = Sent;
            Android.OS.Looper.MainLooper.Invoke(() => Global_Variables.FunctionSet.Bluetooth_Bill_Print(activity, "测试单", "1", m, d, "GoodsID", ""));
            // Waits up to five seconds for the first bytes, then half a second more for the rest
            // of the job.
            for (int i = 0; i < 50 && Sent == before; i++) System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(500);
            Global_Variables.Struct_Print_Data.PrintType = "";
            // Skipping the bytes the file held before returns only this job's output.
            return File.ReadAllBytes(PrinterFile).Skip((int)before).ToArray();
        }

        /// <summary>A bill printed as the bill screens print it (FunctionSet.Bluetooth_Bill_Print) on the ESC driver
        /// of the print settings (ESC_Other), with its layout rows in the Print store (Print_Set).</summary>
        [Fact]
        public void Bill_print_sends_the_ESC_layout_of_Print_Set_to_the_printer()
        {
            BehindTheCheck.Ensure();
            // Two layout rows for bill 测试单: a head column BillNo captioned 单号: at position 0, and
            // a goods column GoodsName captioned 商品 at position 1.
            BehindTheCheck.Local("PRINT.db", "DROP TABLE IF EXISTS Print_Set",
                "CREATE TABLE Print_Set (PrintClassName TEXT, ColumnPosition INT, IsPrint INT, PrintIndex INT, Column_ID TEXT, Column_Name TEXT, " +
                "Column_Attribute TEXT, Column_Flag TEXT, Column_IsDecimal TEXT, Column_IsCount TEXT, Printer_Char_Count TEXT)",
                "INSERT INTO Print_Set VALUES ('测试单','0','1','1','BillNo','单号:','BillNo','BillNo','','','0')," +
                "('测试单','1','1','2','Goods','商品','Goods','GoodsName','','','0')");
            using (BehindTheCheck.OnHandheld())
            {
                var bytes = PrintBill("ESC_Other", "NO-0001");
                // GB18030 decodes the Chinese text while leaving the ESC control bytes as single
                // characters.
                var text = System.Text.Encoding.GetEncoding("GB18030").GetString(bytes);
                // ESC @ (reset), the bill name centred (ESC a 1), the head column, the goods column and its row,
                // then the paper fed out (ESC J 100).
                Assert.Equal(new byte[] { 0x1B, 0x40 }, bytes.Take(2).ToArray());
                Assert.Contains("\u001Ba\u0001测试单\r\n", text);
                // The head line is left aligned (ESC a 0) at normal size (GS ! 0), then the
                // caption 单号: and the bill's BillNo, NO-0003's sibling NO-0001.
                Assert.Contains("\u001Ba\u0000\u001D!\u0000单号:NO-0001\r\n", text);
                Assert.Contains("商品\r\n苹果\r\n", text);
                Assert.Equal(new byte[] { 0x1B, 0x4A, 100 }, bytes.TakeLast(3).ToArray());
            }
        }

        /// <summary>The same bill on the label driver (Other_Print): its fields are the Print_Set rows of the bill's name
        /// (Printer_BleTooth_Name set: head, empty: goods), their value columns looked up in List_Table / List_Bill_Detail.</summary>
        [Fact]
        public void Bill_print_on_the_label_driver_sends_the_fields_of_Print_Set()
        {
            BehindTheCheck.Ensure();
            const string set = "(ID, IsPrint, PrinterName, ISSYNC, Printer_Width, T1, Title1, SetTitle1_Position, T2, Title2, SetTitle2_Position, DataSize, IsPrint_BillName, PrintType, " +
                "Printer_BleTooth_Name, Print_Number, Printer_XY, Printer_GoRowNum, TitleSize, Name, Row_Index, Data_Columns, Decimal_Num, Space_Num, Print_Title, Print_Kind, IsSum)";
            // List_Table maps caption 单号 to the head column BillNo, and List_Bill_Detail maps 商品
            // to GoodsName. The label should therefore read 单号:NO-0003, then 商品 over 苹果.
            BehindTheCheck.Local("PRINT.db", "DROP TABLE IF EXISTS Print_Set", "DROP TABLE IF EXISTS List_Table", "DROP TABLE IF EXISTS List_Bill_Detail",
                "CREATE TABLE Print_Set " + set, "CREATE TABLE List_Table (Table_Index, Columns_Name, Search_ColumnsName)", "CREATE TABLE List_Bill_Detail (Bill_Index, Columns_Name, Search_ColumnsName)",
                "INSERT INTO Print_Set " + set + " VALUES (1,'TRUE','','TRUE',58,'','','','','','',0,'FALSE','','BT-Printer',1,'',0,0,'测试单','1','单号','','0','单号:','','FALSE')," +
                "(2,'TRUE','','TRUE',58,'','','','','','',0,'FALSE','','',1,'',0,0,'测试单','1','商品','','0','商品','','FALSE')",
                "INSERT INTO List_Table VALUES ('测试单','单号','BillNo')", "INSERT INTO List_Bill_Detail VALUES ('测试单','商品','GoodsName')");
            using (BehindTheCheck.OnHandheld())
            {
                var bytes = PrintBill("Other", "NO-0003");
                Assert.NotEmpty(bytes);
                var text = System.Text.Encoding.GetEncoding("GB18030").GetString(bytes);
                // This driver ends its lines with a bare \n, unlike the \r\n of the ESC driver.
                Assert.Contains("单号:NO-0003\n", text);
                Assert.Contains("商品\n苹果", text);
            }
        }

        /// <summary>The same bill on the SP540 driver (SP300_Print): its layout is zw_smallbill_d of the bill's XML id
        /// (UpID; PrintFlag 1 = goods columns), a goods column's value column looked up by its colName_o.</summary>
        [Fact]
        public void Bill_print_on_the_SP540_driver_sends_the_zw_smallbill_layout()
        {
            BehindTheCheck.Ensure();
            // Both rows belong to UpID 5, the XML id passed to the print call. Row 1 (PrintFlag 0)
            // is a head line and row 2 (PrintFlag 1) is a goods column.
            BehindTheCheck.Local("PRINT.db", "DROP TABLE IF EXISTS zw_smallbill_d",
                "CREATE TABLE zw_smallbill_d (UpID INT, smallBillID INT, OrderID INT, PrintFlag TEXT, PrintFlag_2 TEXT, colname_i TEXT, ColName_o TEXT, ColumnNum TEXT, Dec TEXT, maxLength TEXT, Sum TEXT)",
                "INSERT INTO zw_smallbill_d VALUES (5,5,1,'0','0','BillNo','单号:','0','','0','')," +
                "(5,5,2,'1','0','GoodsName','GoodsName','1','','0','')");
            using (BehindTheCheck.OnHandheld())
            {
                var phone = TestPhone.Start("FentaRix.BlueToothActivity");
                phone.Do("pick Bluetooth_Paired_devices 0");
                Assert.Contains("Connected to BT-Printer", phone.Do("tap 仍要继续重连"));
                Global_Variables.Struct_Print_Data.PrintType = "SP540";
                var m = new System.Data.DataTable(); m.Columns.Add("BillNo"); m.Rows.Add("NO-0002");
                var d = new System.Data.DataTable(); d.Columns.Add("GoodsID"); d.Columns.Add("GoodsName"); d.Rows.Add("G1", "香蕉");
                phone = TestPhone.Start("FentaRix.OpenImage_Activity");
                var activity = Host.Current;
                long before = Sent;
                Android.OS.Looper.MainLooper.Invoke(() => Global_Variables.FunctionSet.Bluetooth_Bill_Print(activity, "测试单", "5", m, d, "GoodsID", ""));
                // The head lines and goods captions go first, then the goods blocks 600 ms apart, then the closing lines.
                for (int i = 0; i < 40 && Sent == before; i++) System.Threading.Thread.Sleep(100);
                // 900 ms after the first bytes covers the 600 ms gap before the goods block and
                // the closing lines.
                System.Threading.Thread.Sleep(900);
                var text = System.Text.Encoding.GetEncoding("GB18030").GetString(File.ReadAllBytes(PrinterFile).Skip((int)before).ToArray());
                // The expected start: the head caption alone, the goods caption twice around a
                // blank line, then 香蕉 padded with two spaces, followed by blank feed lines.
                Assert.StartsWith("单号:\r\nGoodsName\r\n\r\nGoodsName\r\n香蕉  \r\n\r\n\r\n\r\n", text);
                Global_Variables.Struct_Print_Data.PrintType = "";
            }
        }

        /// <summary>A price tag printed as the goods screen prints it (FunctionSet.Bluetooth_PriceTag_Print, 008
        /// GoodsDetailActivity): the layout comes from the PriceTag_Config file that the goods screen saves, the values from the
        /// goods table; ESC text and barcode commands reach the printer.</summary>
        [Fact]
        public void Price_tag_print_sends_text_and_barcode_to_the_paired_printer()
        {
            BehindTheCheck.Ensure();
            // Each T row gives a caption in A and a bound column in B. 价签 has no column and prints
            // alone, while 品名 prints with a colon and the GoodsName value, giving 价签, a line
            // break, then 品名:苹果.
            File.WriteAllText(Global_Variables.CommonVariable.CE_FileAddress_Path + "/PriceTag_Config",
                "<NewDataSet><T><A>价签</A><B /><C /><D /></T><T><A>品名</A><B>GoodsName</B><C /><D /></T></NewDataSet>");
            var phone = TestPhone.Start("FentaRix.BlueToothActivity");
            phone.Do("pick Bluetooth_Paired_devices 0");
            Assert.Contains("Connected to BT-Printer", phone.Do("tap 仍要继续重连"));
            Global_Variables.Struct_Print_Data.PrintType = "";
            // Goods values come as Lab/Value pairs. The price and stock tables have the same
            // columns but no rows.
            var goods = new System.Data.DataTable(); goods.Columns.Add("Lab"); goods.Columns.Add("Value"); goods.Rows.Add("GoodsName", "苹果");
            var price = new System.Data.DataTable(); price.Columns.Add("Lab"); price.Columns.Add("Value");
            var stock = price.Clone();
            phone = TestPhone.Start("FentaRix.OpenImage_Activity");
            var activity = Host.Current;
            var link = Global_Variables.CommonVariable.BlueTooth_chatService;
            // Waits up to five seconds for the chat service to report connected before sending, so
            // the tag is not sent on a link still starting.
            for (int i = 0; i < 50 && !(link.IsConnectState && link.GetState() == Loli_bTMgr.STATE_CONNECTED); i++) System.Threading.Thread.Sleep(100);
            long before = Sent;
            Android.OS.Looper.MainLooper.Invoke(() => Global_Variables.FunctionSet.Bluetooth_PriceTag_Print(activity, goods.Rows[0], "6901234567892", "G1",
                goods, price, stock, "Lab", "Value", "Lab", "Value", "Lab", "Value", 1));
            for (int i = 0; i < 50 && Sent == before; i++) System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(300);
            var bytes = File.ReadAllBytes(PrinterFile).Skip((int)before).ToArray();
            var text = System.Text.Encoding.GetEncoding("GB18030").GetString(bytes);
            // The job starts with ESC @, a printer reset, and the barcode digits appear in the
            // text as sent.
            Assert.Equal(new byte[] { 0x1B, 0x40 }, bytes.Take(2).ToArray());
            Assert.Contains("6901234567892", text);
            Assert.Contains("价签\n品名:苹果", text);
        }
    }
}
