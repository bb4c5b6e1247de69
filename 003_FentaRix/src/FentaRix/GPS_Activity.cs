/*
 * Records a located check-in: a photo, a remark and a chosen customer are saved first to a local
 * SQLite table and then, if the SQL Server opens, to the server's copy of that table. The other
 * tab edits the server connection and timing settings, and it is guarded by an admin password
 * dialog. OnCreate reads the settings file, creating it on first run, then fills the fields and
 * wires every handler. OnSaveClick checks the photo rule and the location sources, then starts
 * SelectGPS on a worker thread. SelectGPS polls the static GPS_X/GPS_Y fields, which only outside
 * code can fill, and shares the task1_IsRun cancel flag with the progress dialog.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using static FentaRix.Global_Variables;
using Java.IO;
using Microsoft;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Android.Content.PM;
using Android.Locations;
using Android.App.Admin;
using Android.Hardware;
using Microsoft.Win32;
using System.Collections.Generic;
using Android.Net;
using Java.Net;
using Android.Telephony;
using System.Data.SqlClient;
using Android.Speech.Tts;
using Android.Renderscripts;
using Android.Text;
using Android.Content.Res;
using Android.Provider;
using System.Net.Sockets;
using System.Security.Cryptography;


namespace FentaRix
{
    /// <summary>
    /// Portrait-only activity with no title bar. Its instance fields carry state from OnCreate to
    /// the click handlers and to the background check-in thread.
    /// </summary>
    [Activity(Label = "签到定位", Icon = "@drawable/GPS")]
    public class GPS_Activity : Activity
    {
        /// <summary>
        /// Longitude and latitude as strings. OnSaveClick clears them to "" before each check-in
        /// and SelectGPS polls until both are non-empty. Nothing in this class assigns a non-empty
        /// value, so code outside it must set them.
        /// </summary>
        public static string GPS_X = "";
        public static string GPS_Y = "";

        /// <summary>
        /// Connection values in plain, decoded form. OnCreate loads them and the Save button
        /// replaces them. SelectGPS builds the SQL Server connection string from them and stops
        /// early when the IP or the user is empty.
        /// </summary>
        private string Sql_IP = "";
        private string Sql_Port = "";
        private string Sql_User = "";
        private string Sql_PassWord = "";
        /// <summary>
        /// Admin password for the settings tab. It is read from a text file and passed through
        /// GetPassWord twice, with a built-in default when the result is null or empty. It is also
        /// handed to GPS_ChangePwd_Activity.
        /// </summary>
        private string PassWord = "";
        /// <summary>
        /// Cancel flag for the check-in worker. OnSaveClick sets it true before starting a run and
        /// the progress dialog's Cancel sets it false. SelectGPS checks it between steps and aborts
        /// silently by throwing "NotError".
        /// </summary>
        private bool task1_IsRun = true;
        private User_ProgressBarDialog Progress = null;
        private ImageView ImageView_View = null;
        /// <summary>
        /// JPEG bytes of the last photo taken, null until the camera returns successfully.
        /// SelectGPS stores it in both the local and the server record.
        /// </summary>
        private byte[] Buffer = null;
        private Bitmap myBitmap = null;
        /// <summary>
        /// Read by SelectGPS to tag the remark as high or low precision. It is never assigned in
        /// this class.
        /// </summary>
        public static bool Return_IsGPS = false;

        private EditText EditText_Remark = null;
        private EditText EditText_Start = null;
        private EditText EditText_End = null;
        private EditText EditText_Client = null;

        /// <summary>
        /// Background thread running SelectGPS. A new one is started only when none exists or the
        /// previous one is no longer Running.
        /// </summary>
        private Thread Task_1;
        #region "Activity事件"
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The window feature has to be requested before SetContentView, because Android
            // rejects feature requests once content has been added.
            RequestWindowFeature(WindowFeatures.NoTitle);
     
            SetContentView(Resource.Layout.GPS);
            RequestedOrientation = ScreenOrientation.Portrait;
            try
            {
                // Reads the saved admin password and decodes it with two keys in turn. Any
                // exception is swallowed, so PassWord keeps whatever value it had reached.
                PassWord = Global_Variables.FunctionSet.ReadFileTxt(this, "XH_GPS_PassWord", Global_Variables.CommonVariable.CE_FileAddress_Path + "/XH_GPS_PassWord.txt", "");
                if (PassWord != "")
                {
                    PassWord = Global_Variables.FunctionSet.GetPassWord(PassWord, 987);
                    PassWord = Global_Variables.FunctionSet.GetPassWord(PassWord, 167);
                }
            }
            catch { }
            try
            {
                // Both null and empty fall back to the same default password string, so the guard
                // dialog always has something to compare against.
                if (PassWord == null) { PassWord = "203.0.113.10,2272,Sa,PASSWORD_PLACEHOLDER"; }
                if (PassWord == "") { PassWord = "203.0.113.10,2272,Sa,PASSWORD_PLACEHOLDER"; }
            }
            catch { }

            // Defaults used when there is no settings row or reading fails: a whole-day window, a
            // 10-second wait and auto-start off.
            string StartTime_Msg = "00:00";
            string EndTime_Msg = "23:59";
            int GPS_Time = 10;
            int GPS_AutoStart = 0;
            try
            {
                // On first run the settings database is created with two tables and seeded with
                // one SQLMESSAGE row built from the Struct_SqlMessage defaults.
                if (System.IO.File.Exists(Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB") == false)
                {
                    System.IO.Directory.CreateDirectory(Global_Variables.CommonVariable.Sdcard_Path + "mydata");
                    SqliteConnection.CreateFile(Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB");

                    SqliteConnection SqlCon = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB;Password=123456");
                    // SQLMESSAGE is kept at a single row: four encoded connection strings, the
                    // AutoTime flag (1 = checked), GPSTime in seconds, and GPSStart/GPSEnd as
                    // "HH:mm" text.
                    SqliteCommand Cmd = new SqliteCommand("CREATE TABLE SQLMESSAGE (IP TEXT, Port TEXT, " + "UserName TEXT, PassWord TEXT, AutoTime  int, GPSTime  int, GPSStart TEXT, GPSEnd TEXT)", SqlCon);
                    SqlCon.Open();
                    Cmd.ExecuteNonQuery();
                    Cmd.CommandText = "CREATE TABLE 用户设置 (" + "用户编码 TEXT (50) NOT NULL, " + "签到备注 TEXT (50), " + "签到客户 TEXT (50))";
                    Cmd.ExecuteNonQuery();

                    // Each value is encoded twice with its own pair of keys. The read branch
                    // applies GetPassWord with the same keys in reverse order (IP here uses 1234
                    // then 111, and reading uses 111 then 1234). The Save button repeats these
                    // pairs, so all three places must change together.
                    string IP = Global_Variables.FunctionSet.SetPassWord(Global_Variables.Struct_SqlMessage.Sql_IP, 1234);
                    IP = Global_Variables.FunctionSet.SetPassWord(IP, 111);
                    string Port = Global_Variables.FunctionSet.SetPassWord(Global_Variables.Struct_SqlMessage.Sql_Port, 16);
                    Port = Global_Variables.FunctionSet.SetPassWord(Port, 222);
                    string UserName = Global_Variables.FunctionSet.SetPassWord(Global_Variables.Struct_SqlMessage.Sql_User, 17);
                    UserName = Global_Variables.FunctionSet.SetPassWord(UserName, 333);
                    // This local variable hides the PassWord field, so the admin password is not
                    // touched by this seeding.
                    string PassWord = Global_Variables.FunctionSet.SetPassWord(Global_Variables.Struct_SqlMessage.Sql_PassWord, 123);
                    PassWord = Global_Variables.FunctionSet.SetPassWord(PassWord, 444);
                    Cmd.CommandText = "INSERT INTO SQLMESSAGE (IP, Port, UserName,PassWord, AutoTime, GPSTime, GPSStart, GPSEnd)VALUES (@IP, @Port, @UserName, @PassWord, @AutoTime, @GPSTime, @GPSStart, @GPSEnd)";
                    Cmd.Parameters.Add("@IP", DbType.String).Value = IP;
                    Cmd.Parameters.Add("@Port", DbType.String).Value = Port;
                    Cmd.Parameters.Add("@UserName", DbType.String).Value = UserName;
                    Cmd.Parameters.Add("@PassWord", DbType.String).Value = PassWord;
                    Cmd.Parameters.Add("@AutoTime", DbType.Int32).Value = 0;
                    Cmd.Parameters.Add("@GPSTime", DbType.Int32).Value = 10;
                    Cmd.Parameters.Add("@GPSStart", DbType.String).Value = "00:00";
                    Cmd.Parameters.Add("@GPSEnd", DbType.String).Value = "23:59";

                    Cmd.ExecuteNonQuery();
                    SqlCon.Close();
                    Cmd.Dispose();
                    SqlCon.Dispose();
                    // The fields take the plain defaults directly instead of decoding the row that
                    // was just written.
                    Sql_IP = Global_Variables.Struct_SqlMessage.Sql_IP;
                    Sql_Port = Global_Variables.Struct_SqlMessage.Sql_Port;
                    Sql_User = Global_Variables.Struct_SqlMessage.Sql_User;
                    Sql_PassWord = Global_Variables.Struct_SqlMessage.Sql_PassWord;
                }
                else
                {
                    SqliteConnection SqlCon = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB;Password=123456");
                    SqliteDataAdapter APT = new SqliteDataAdapter("SELECT * FROM SQLMESSAGE", SqlCon);
                    DataTable dt = new DataTable();
                    SqlCon.Open();
                    APT.Fill(dt);
                    SqlCon.Close();
                    APT.Dispose();
                    SqlCon.Dispose();
                    // A settings file with no row gives the default connection values while the
                    // timing values keep their defaults from above.
                    if (dt.Rows.Count == 0)
                    {
                        Sql_IP = Global_Variables.Struct_SqlMessage.Sql_IP;
                        Sql_Port = Global_Variables.Struct_SqlMessage.Sql_Port;
                        Sql_User = Global_Variables.Struct_SqlMessage.Sql_User;
                        Sql_PassWord = Global_Variables.Struct_SqlMessage.Sql_PassWord;
                    }
                    else
                    {
                        // Decoding reverses the encoding order used when writing; for example,
                        // Port is decoded with 222 and then 16.
                        Sql_IP = Global_Variables.FunctionSet.GetPassWord(dt.Rows[0]["IP"].ToString(), 111);
                        Sql_IP = Global_Variables.FunctionSet.GetPassWord(Sql_IP, 1234);
                        Sql_Port = Global_Variables.FunctionSet.GetPassWord(dt.Rows[0]["Port"].ToString(), 222);
                        Sql_Port = Global_Variables.FunctionSet.GetPassWord(Sql_Port, 16);
                        Sql_User = Global_Variables.FunctionSet.GetPassWord(dt.Rows[0]["UserName"].ToString(), 333);
                        Sql_User = Global_Variables.FunctionSet.GetPassWord(Sql_User, 17);
                        Sql_PassWord = Global_Variables.FunctionSet.GetPassWord(dt.Rows[0]["PassWord"].ToString(), 444);
                        Sql_PassWord = Global_Variables.FunctionSet.GetPassWord(Sql_PassWord, 123);
                        // Convert.ToInt32 throws on a NULL column. The outer catch then leaves the
                        // connection fields already decoded while the timing values stay at their
                        // defaults.
                        GPS_AutoStart = System.Convert.ToInt32(dt.Rows[0]["AutoTime"]);
                        GPS_Time = System.Convert.ToInt32(dt.Rows[0]["GPSTime"]);
                        StartTime_Msg = dt.Rows[0]["GPSStart"].ToString();
                        EndTime_Msg = dt.Rows[0]["GPSEnd"].ToString();
                    }
                }
            }
            catch { }
      
            try
            {
                    //TabHost
                TabHost tabhost = FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must run before AddTab when the TabHost is found in a plain Activity
                // layout.
                tabhost.Setup();
                // Tab 0 is the check-in page and tab 1 the settings page. The styling below and
                // the password guard rely on these indexes.
                tabhost.AddTab(tabhost.NewTabSpec("Signin").SetIndicator("签到").SetContent(Resource.Id.GPS_Layout1));
                tabhost.AddTab(tabhost.NewTabSpec("Setting").SetIndicator("设置").SetContent(Resource.Id.GPS_Layout2));
          
                  
                // Both tab titles are looked up by child index and given a larger size and the
                // shared edit-text colour.
                TabWidget tabWidget = tabhost.TabWidget;

                ((TextView)tabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 20;
                ((TextView)tabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 20;
                ((TextView)tabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor (Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor (Global_Variables.CommonVariable.EditTextColor);

                    //签到客户
                EditText_Client = FindViewById<EditText>(Resource.Id.GPS_Edit_Client);

                // IsChangeTag becomes true once the password is accepted and stays true for this
                // activity instance, so the guard never prompts again. ChangeTag is false while
                // the dialog is open, which keeps it from opening twice.
                bool IsChangeTag = false;
                bool ChangeTag = true;

                      //TabHost点击事件
                tabhost.LayoutChange += (Cs, Ce) =>
                {
                    // LayoutChange fires on every layout pass, not only on tab clicks, so these
                    // flags are what keep the dialog from opening again on each relayout.
                    if (ChangeTag == false) { return; }
                    if (IsChangeTag) { return; }
                    // Leaving tab 0 means the settings page is showing, so the password is
                    // demanded before it can be used.
                    if (tabWidget.GetChildAt(0).Selected == false)
                    {
                        ChangeTag = false;                       
                        User_Dialog Module_Dialog = new User_Dialog(this,Resource.Style.MyDialog);
                        Module_Dialog.SetDialogType(1,true,InputTypes.Null);
                        Module_Dialog.IsPassWordType = true;
                        Module_Dialog.SetTitle("请输入签到管理员密码！");
                        Module_Dialog.SetButton1("取消", (b, c) =>
                        {
                            // Cancel sends the user back to the check-in tab and re-arms the
                            // guard.
                            tabhost.CurrentTab = 0;
                            ChangeTag = true;

                        });
                        // Opens the password change screen with the current password and request
                        // code 0. OnActivityResult only acts on code 1, so nothing here reloads
                        // PassWord when that screen returns.
                        Module_Dialog.SetButton2("修改密码", (b, c) =>
                        {
                            Intent Intent = new Intent(this, typeof(GPS_ChangePwd_Activity));
                            Bundle mBundle = new Bundle();
                            mBundle.PutString("PassWord", PassWord);
                            Intent.PutExtras(mBundle);
                            StartActivityForResult(Intent, 0);
                            tabhost.CurrentTab = 0;
                            ChangeTag = true;

                        });

                        Module_Dialog.SetButton3("确定", (b, c) =>
                        {
                            // The typed text is compared exactly with the decoded password. A
                            // mismatch shows a toast and forces the check-in tab back.
                            if (Module_Dialog.InputEdit.Text != PassWord)
                            {
                                Toast.MakeText(this, "签到管理员权限验证失败！", ToastLength.Short).Show();
                                ChangeTag = true;
                                tabhost.CurrentTab = 0;
                            }
                            else
                            {
                                // Success unlocks the settings tab for the rest of this activity's
                                // life.
                                IsChangeTag = true;
                                ChangeTag = true;
                            }
                        });
                        // The dialog can't be dismissed except by its buttons, and each button
                        // restores ChangeTag. Without this, dismissing it would leave the guard
                        // switched off.
                        Module_Dialog.SetCancelable(false);
                        Module_Dialog.Show();
                   
                    }
                };

                EditText GPS_ServerIP = FindViewById<EditText>(Resource.Id.GPS_Edit_ServerIP);
                EditText GPS_ServerPort = FindViewById<EditText>(Resource.Id.GPS_Edit_ServerPort);
                EditText GPS_ServerUser = FindViewById<EditText>(Resource.Id.GPS_Edit_ServerUser);
                EditText GPS_ServerPW = FindViewById<EditText>(Resource.Id.GPS_Edit_ServerPW);
                EditText Edit_Time = FindViewById<EditText>(Resource.Id.GPS_Edit_Time);
                CheckBox ChBox_Auto = FindViewById<CheckBox>(Resource.Id.GPS_ChBox_Auto);
                Button Btn_Save = FindViewById<Button>(Resource.Id.GPS_Btn_Save);

                ChBox_Auto.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                // An empty stored time falls back to the whole-day bounds.
                if (StartTime_Msg == "") { StartTime_Msg = "00:00"; }
                if (EndTime_Msg == "") { EndTime_Msg = "23:59"; }


                

                      //开始时间
                EditText_Start = FindViewById<EditText>(Resource.Id.GPS_Edit_GPS_StartTime);
                      //结束时间
                EditText_End = FindViewById<EditText>(Resource.Id.GPS_Edit_GPS_EndTime);

                      //返回
                FindViewById<Button>(Resource.Id.GPS_BtnLeft).Click += delegate
                {
                    // The back button only closes this activity; nothing is saved.
                    Finish();
                };

                      //删除
                FindViewById<Button>(Resource.Id.GPS_Edit_ServerIP_Del).Click += (S, E) => { GPS_ServerIP.Text = ""; };     
                FindViewById<Button>(Resource.Id.GPS_Edit_ServerPort_Del).Click += (S, E) => { GPS_ServerPort.Text = ""; };           
                FindViewById<Button>(Resource.Id.GPS_Edit_ServerUser_Del).Click += (S, E) => { GPS_ServerUser.Text = ""; };            
                FindViewById<Button>(Resource.Id.GPS_Edit_ServerPW_Del).Click += (S, E) => { GPS_ServerPW.Text = ""; };
                // Clearing the customer also clears Tag, which holds the customer code chosen in
                // the picker.
                FindViewById<Button>(Resource.Id.GPS_Edit_Client_Del).Click += delegate { EditText_Client.Text = ""; EditText_Client.Tag = ""; };
                // EditText_Remark is assigned further down in OnCreate. The lambda reads the field
                // at click time, so it is set by then.
                FindViewById<Button>(Resource.Id.GPS_Edit_Remark_Del).Click += delegate { EditText_Remark.Text = ""; };

                      //定位时间
                EditText_Start.Text = StartTime_Msg;
                EditText_End.Text = EndTime_Msg;
                // Both fields use EditStartTime_OnClick, which writes into whichever EditText
                // raised the click, so one handler serves start and end.
                EditText_Start.Click += EditStartTime_OnClick;
                EditText_End.Click += EditStartTime_OnClick;
                // InputTypes.Null stops the soft keyboard from editing these fields, so their text
                // comes only from the time picker.
                EditText_Start.InputType = InputTypes.Null ;
                EditText_End.InputType = InputTypes.Null;

                      //通讯设置
                Edit_Time.InputType = InputTypes.ClassNumber;
                // The decoded connection values, including the password, are shown as plain text
                // in the settings fields.
                GPS_ServerIP.Text = Sql_IP;
                GPS_ServerPort.Text = Sql_Port;
                GPS_ServerUser.Text = Sql_User;
                GPS_ServerPW.Text = Sql_PassWord;
                // Only a stored value of 1 ticks the box; any other value leaves the layout's
                // default state.
                if (GPS_AutoStart == 1) { ChBox_Auto.Checked = true; }                
                Edit_Time.Text = GPS_Time.ToString();
                Btn_Save.Click += delegate
                {
                    try
                    {
                        // Validation order is IP, then user, then wait time. Port and password may
                        // be empty.
                        if (GPS_ServerIP.Text.Trim() == "")
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "服务器IP地址不能为空!", "", "", true);
                        }
                        else if (GPS_ServerUser.Text.Trim() == "")
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "服务器登陆用户不能为空!", "", "", true);
                        }
                        else
                        {
                            // An empty wait time becomes "0" and fails the 5-second minimum. For
                            // example, "3" is rejected and "12" is saved. Non-numeric text throws
                            // FormatException, which the catch below reports as a failed save.
                            if (Edit_Time.Text.Trim() == "") { Edit_Time.Text = "0"; }
                            if(Convert.ToInt32 (Edit_Time.Text.Trim()) < 5)
                            {
                                 Global_Variables.FunctionSet.MessgeError(this, null, "签到后台等待时间设置不能低于5秒!", "", "", true);
                                         return;
                            }


                            SqliteConnection Con = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB;Password=123456");
                            // Deleting every row before inserting keeps SQLMESSAGE at exactly one
                            // row, which the first-row read in OnCreate depends on.
                            SqliteCommand Cmd = new SqliteCommand("Delete from SQLMESSAGE", Con);

                            Con.Open();
                            Cmd.ExecuteNonQuery();
                            Cmd.CommandText = "INSERT INTO SQLMESSAGE (IP, Port, UserName,PassWord, AutoTime, GPSTime, GPSStart, GPSEnd)VALUES (@IP, @Port, @UserName, @PassWord, @AutoTime, @GPSTime, @GPSStart, @GPSEnd)";
                            string IP = GPS_ServerIP.Text.Trim();
                            string Port = GPS_ServerPort.Text.Trim();
                            string UserName = GPS_ServerUser.Text.Trim();
                            string PassWord = GPS_ServerPW.Text.Trim();
                            // The same key pairs as the first-run seed, so OnCreate's reverse
                            // decoding recovers the typed text.
                            IP = Global_Variables.FunctionSet.SetPassWord(IP, 1234);
                            IP = Global_Variables.FunctionSet.SetPassWord(IP, 111);
                            Port = Global_Variables.FunctionSet.SetPassWord(Port, 16);
                            Port = Global_Variables.FunctionSet.SetPassWord(Port, 222);
                            UserName = Global_Variables.FunctionSet.SetPassWord(UserName, 17);
                            UserName = Global_Variables.FunctionSet.SetPassWord(UserName, 333);
                            PassWord = Global_Variables.FunctionSet.SetPassWord(PassWord, 123);
                            PassWord = Global_Variables.FunctionSet.SetPassWord(PassWord, 444);

                            Cmd.Parameters.Add("@IP", DbType.String).Value = IP;
                            Cmd.Parameters.Add("@Port", DbType.String).Value = Port;
                            Cmd.Parameters.Add("@UserName", DbType.String).Value = UserName;
                            Cmd.Parameters.Add("@PassWord", DbType.String).Value = PassWord;
                            Cmd.Parameters.Add("@AutoTime", DbType.Int32).Value = ChBox_Auto.Checked ? 1 : 0;
                            Cmd.Parameters.Add("@GPSTime", DbType.Int32).Value = System.Convert.ToInt32 (Edit_Time.Text.Trim ());                           
                            // The times are stored exactly as the picker formatted them ("HH:mm").
                            Cmd.Parameters.Add("@GPSStart", DbType.String).Value = EditText_Start.Text ;
                            Cmd.Parameters.Add("@GPSEnd", DbType.String).Value = EditText_End.Text ;
                            Cmd.ExecuteNonQuery();
                            Con.Close();
                            Cmd.Dispose();
                            Con.Dispose();

                            // The new values take effect at once for SelectGPS, without reopening
                            // the activity.
                            this.Sql_IP = GPS_ServerIP.Text;
                            this.Sql_Port = GPS_ServerPort.Text;
                            this.Sql_User = GPS_ServerUser.Text;
                            this.Sql_PassWord = GPS_ServerPW.Text;

                            Global_Variables.FunctionSet.MessgeError(this, null, "保存成功!", "", "", true);
                        }
                    }
                    catch (Exception ERR)
                    {
                        // Any failure, including a non-numeric wait time or a database error, ends
                        // here with a "save failed" message.
                        Global_Variables.FunctionSet.MessgeError(this, ERR, "", "保存失败！", "", true);
                    }

                };
                        //签到
               
                        //本机编码
                        TextView textViewA = FindViewById<TextView>(Resource.Id.GPS_Txt_AndroidNumber);
                        // Read-only labels for the device number and the time the screen opened.
                        // The time is set once here and is not refreshed; the stored check-in time
                        // is taken later in SelectGPS.
                        TextView textView7 = FindViewById<TextView>(Resource.Id.GPS_Txt_Time);
                        textViewA.Text = Global_Variables.CommonVariable.Android_Number;
                        textViewA.InputType = InputTypes.Null;
                        textViewA.SetCursorVisible(false);
                        textView7.InputType = InputTypes.Null;
                        textView7.SetCursorVisible(false);
                        textView7.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        //备注
                        EditText_Remark = FindViewById<EditText>(Resource.Id.GPS_Edit_Remark);
                        //照片
                        ImageView_View = FindViewById<ImageView>(Resource.Id.GPS_ImageView);
                        //签到
                        Button Btn_Save_GPS = FindViewById<Button>(Resource.Id.GPS_Btn_SaveGps);


                        // Wires the check-in page: tapping the photo opens the camera, tapping the
                        // customer field opens the picker, and the button starts a check-in.
                        EditText_Remark.InputType = InputTypes.ClassText;
                        ImageView_View.Click += OnImageViewClick;
                        EditText_Client.Click += EditText_OnClick;
                        Btn_Save_GPS.Click += OnSaveClick;


            }
            catch { }
         
        }

        /// <summary>
        /// Starts the camera, asking it to write the picture to poto.jpg under Sdcard_Path. Request
        /// code 1 is what OnActivityResult looks for before it reads that file back.
        /// </summary>
        private void OnImageViewClick(object Sender, EventArgs Args)
        {
            Intent Intent_Camera = new Intent("android.media.action.IMAGE_CAPTURE");
            Android.Net.Uri uri = Android.Net.Uri.FromFile(new Java.IO.File(Global_Variables.CommonVariable.Sdcard_Path + "poto.jpg"));
            Intent_Camera.PutExtra("output", uri);
            StartActivityForResult(Intent_Camera, 1);

        }
        /// <summary>
        /// Shows a customer search dialog. Its query button fills a list from the server, and
        /// picking an item puts the customer name in EditText_Client.Text and the customer code in
        /// its Tag.
        /// </summary>
        private void EditText_OnClick(object Sender, EventArgs Args)
        {
            try
            {              
                                   //关闭软键盘
                InputMethodManager MYIMM = (InputMethodManager)(GetSystemService(InputMethodService));
                // Hides the keyboard the tap may have opened, since the field is filled only from
                // the dialog.
                MYIMM.HideSoftInputFromWindow(EditText_Client.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                MYIMM.Dispose();
                LinearLayout Dialog_Layout = new LinearLayout(this);   //定义模板布局
                View Layout = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, Dialog_Layout, false);     //获取模板布局

                       //从布局文件中获取界面控件
                Button Dialog_Btn = Layout.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                EditText Dialog_Text = Layout.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);                  //输入框
                ListView Dialog_ListView = Layout.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);          //列表
                TextView Dialog_But_Text = Layout.FindViewById<TextView>(Resource.Id.textView4);


                //绑定样式
                ((View)Dialog_But_Text.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                ((View)Dialog_But_Text.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);
                Dialog_Layout.SetBackgroundColor(Color.White);
                Dialog_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Dialog_Btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                Dialog_Text.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                Dialog_But_Text.SetTextColor(Global_Variables.CommonVariable.LabTextColor);

                // The TextSize getter returns pixels, so it is converted back to the setter's unit
                // before the app-wide size offset is added.
                Dialog_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                Dialog_But_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_But_Text.TextSize) + Global_Variables.CommonVariable.System_TextSize;



                User_Dialog ShowList = new User_Dialog(this,Resource.Style.MyDialog);
                ShowList.SetTitle("请按查询数据筛选客户");
                
                ShowList.SetMessageView (Layout);
                // "Clear" empties both the customer name and its code.
                ShowList.SetButton1("清空", delegate
                {
                     EditText_Client.Text = "";
                     EditText_Client.Tag = "";
                });
                // Handlers attached after Show still work, because taps can only arrive later on
                // the UI thread.
                ShowList.Show();

                    //数据查询
                Dialog_Btn.Click += (ss, ee) =>
                {
                    try
                    {
                              //关闭软键盘
                        InputMethodManager Service = (InputMethodManager)(GetSystemService(InputMethodService));
                        Service.HideSoftInputFromWindow(Dialog_Text.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                        Service.Dispose();

                        DataTable dt = new DataTable();
                        // With an empty search box the whole client query is used. Otherwise it is
                        // wrapped as a subquery and filtered on code plus name with LIKE, with
                        // single quotes doubled. For example, A'1 becomes '%A''1%'.
                        string SQL = Global_Variables.CommonVariable.DefaultFrm_ClientSql  ;
                        if (Dialog_Text.Text.Trim() != "")
                        {
                            SQL = "select * from( " + Global_Variables.CommonVariable.DefaultFrm_ClientSql + " )AS T where 编码 + 名称 LIKE '%" + Dialog_Text.Text.Trim().Replace("'", "''") + "%'" ; 
                        }
                        // When ExecuteFill returns null, the list keeps its previous contents.
                        dt = Global_Variables.FunctionSet.ExecuteFill(this, SQL, null,true,false );
                        if (dt != null)
                        {
                            List<ComBoxItemData> ListDate = new List<ComBoxItemData>();
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                ComBoxItemData ItemData = new ComBoxItemData ();
                                // The query has to return columns named 名称 (name) and 编码 (code). A
                                // missing column throws, and the empty catch ignores it.
                                ItemData.ItemText = dt.Rows[i]["名称"].ToString();
                                ItemData.TagString = dt.Rows[i]["编码"].ToString();
                                ListDate.Add(ItemData);
                            }

                            ComboxItemAdapter adapter = new ComboxItemAdapter(this, ListDate);
                            adapter.Text_Size = adapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                            Dialog_ListView.Adapter = adapter;
                            // With zero rows the adapter is removed and a "no data" toast is
                            // shown.
                            if (dt.Rows.Count == 0)
                            {
                                Dialog_ListView.Adapter = null;
                                Toast.MakeText(this, "当前查询条件无数据！", ToastLength.Short).Show();
                            }
                        }
                    }
                    catch{ }
                };
                Dialog_ListView.ItemClick += (ss, ee) =>
                {
                    // The clicked position indexes the adapter's list, which was filled in row
                    // order.
                    ComBoxItemData Item = ((ComboxItemAdapter)Dialog_ListView.Adapter)[ee.Position];
                    EditText_Client.Text = Item.ItemText;
                    EditText_Client.Tag = Item.TagString;
                    ShowList.Dismiss();
                    
                 
                };

            }
            catch { }

        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Only the camera's request code 1 with an OK result is handled. Codes 0 (password
            // change) and 2 (location settings) are ignored.
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                try
                {
                    myBitmap = null;
                    // Decodes the saved file downsampled to keep memory use low.
                    myBitmap = GetimageAndCompress(Global_Variables.CommonVariable.Sdcard_Path + "poto.jpg");
                    if (myBitmap != null)
                    {
                        MemoryStream stream = new MemoryStream();
                        // Re-encodes the bitmap as JPEG at quality 100 into memory; these bytes
                        // are what gets stored.
                        myBitmap .Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                        // Buffer is replaced only when decoding succeeds; otherwise the previous
                        // photo and preview stay.
                        Buffer = null;
                        Buffer = stream.GetBuffer();
                        stream.Close();
                        ImageView_View.SetImageBitmap(myBitmap);

                    }
                }
                catch { }
            }
        }
       #endregion 

        #region "图片处理"
        /// <summary>
        /// Decodes the image in two passes. The first reads only the dimensions, the sample size is
        /// chosen from the longer side against 240 for width or 400 for height, and the second pass
        /// decodes at that size. A square image matches neither branch and is decoded at full size.
        /// For an unreadable file the bounds pass leaves both sizes at -1, the sample stays 1, and
        /// the final decode returns null.
        /// </summary>
        private static Bitmap GetimageAndCompress(string ImageUrl)
        {
            Android.Graphics.BitmapFactory.Options Options = new Android.Graphics.BitmapFactory.Options();
            Options.InJustDecodeBounds = true;
            Android.Graphics.BitmapFactory.DecodeFile(ImageUrl, Options);
            Options.InJustDecodeBounds = false; 
            //高
            int HeightRyatio =Options.OutHeight;
            //宽
            int WightRyatio = Options.OutWidth;
            float IPhone_Height = 400f;
            float IPhone_Width = 240f;

            float size_sample = 1;
            if (WightRyatio > HeightRyatio && WightRyatio > IPhone_Width)
            {
                // Landscape example: a width of 4000 gives 4000/240 = 16.67.
                size_sample = (float)(Options.OutWidth / IPhone_Width);

            }
            else if (WightRyatio < HeightRyatio && HeightRyatio > IPhone_Height)
            {
                // Portrait example: a height of 4000 gives 4000/400 = 10.
                size_sample = (float)(Options.OutHeight / IPhone_Height);
            }

            if (size_sample <= 0) { size_sample = 1; }
            // The cast truncates, so 16.67 becomes 16. BitmapFactory then rounds a sample size
            // down to a power of two, so 10 acts as 8 and a 3000x4000 photo decodes to about
            // 375x500.
            Options.InSampleSize = (int)size_sample;
            return Android.Graphics.BitmapFactory.DecodeFile(ImageUrl, Options);
        } 
        #endregion

        #region "签到"
        /// <summary>
        /// Starts a check-in. It enforces the photo rule, makes sure some location source is
        /// available, then shows a cancelable progress dialog and runs SelectGPS on a worker
        /// thread. With no source available it opens the system location settings instead.
        /// </summary>
        private void OnSaveClick(object Sender, EventArgs Args)
        {
            try
            {
                bool IScheck = true;
                // The app setting MV_Android_AppSet can turn the photo requirement off with the
                // value "0". A missing row keeps the photo required.
                DataRow TempDataRow = FunctionSet.Open_Bill("MV_Android_AppSet");
                if (TempDataRow != null)
                {
                    if (TempDataRow["值"].ToString() == "0")
                    {
                        IScheck = false;
                    }
                }
                if (IScheck & Buffer == null)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "签到必须拍照!", "", "", true);
                    return;
                }

                LocationManager locationManager = (LocationManager)GetSystemService(LocationService);
                // Check-in goes ahead when the GPS provider is on, Wi-Fi is in use, or a SIM
                // operator code is present.
                bool GPS = locationManager.IsProviderEnabled(Android.Locations.LocationManager.GpsProvider);

                bool Wifi = Global_Variables.FunctionSet.IsWifi(this);

                String Operator = ((TelephonyManager)GetSystemService(Context.TelephonyService)).SimOperator;

                if (GPS || Wifi || Operator != "")
                {
                    Toast.MakeText(this, "GPS/网络定位已开启，请稍等...", ToastLength.Short).Show();
                    // Clearing the coordinates makes the worker wait for fresh values instead of
                    // reusing the last check-in's position.
                    GPS_X = "";
                    GPS_Y = "";
                    Progress = new User_ProgressBarDialog(this,Resource.Style.MyDialog);
                    // The flag is re-armed before the dialog appears, so an earlier cancel doesn't
                    // abort this run.
                    task1_IsRun = true;                  
                    Progress.SetTitle("提示");
                    Progress.SetMessage("正在GPS定位，请等待...");
                    // Cancel only clears the flag. The worker notices within about a second,
                    // dismisses the dialog and exits without an error message.
                    Progress.SetButton("取消", delegate
                    {
                        try
                        {
                            task1_IsRun = false;
                        }
                        catch { }

                    });
                    Progress.SetCancelable(false);
                    Progress.Show();
                    // A click while the previous worker is still Running starts no new thread.
                    // Progress now refers to the new dialog, and the running worker will dismiss
                    // that one.
                    if (Task_1 != null)
                    {
                        if (Task_1.ThreadState != System.Threading.ThreadState.Running)
                        {
                            Task_1 = new Thread(new ThreadStart(SelectGPS));
                            Task_1.Start();
                        }
                    }
                    else
                    {
                        Task_1 = new Thread(new ThreadStart(SelectGPS));
                        Task_1.Start();
                    }
                }
                else
                {
                    Toast.MakeText(this, "GPS/网络定位已关闭，正在打开系统定位范围...", ToastLength.Short).Show();
                    Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                    // Request code 2 is not handled in OnActivityResult, so the user has to tap
                    // check-in again after enabling location.
                    StartActivityForResult (intent, 2);
                }
            }
            catch (System.Exception Err)
            {
                Global_Variables.FunctionSet.MessgeError(this, Err, "", "签到失败！", "", true);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so every UI action is posted through RunOnUiThread. Throwing
        /// "NotError" is the silent exit for cancels and already-reported problems. The catch
        /// dismisses the progress dialog and shows a message only for other exceptions.
        /// </summary>
        public void SelectGPS()
        {
            gps_broadcastreceiver Task1_broadcastreceiver = null;
            try
            {
                // Without a server IP or user there is nothing to upload to, so the run stops
                // before locating.
                if (Sql_IP == "" || Sql_User == "")
                {
                    this.RunOnUiThread(new Action(delegate {
                        Progress.Dismiss();
                        Global_Variables.FunctionSet.MessgeError(this, null, "请检查GPS定位设置的通讯连接参数设置是否正确！", "", "", true);
                    }));
                    throw new Exception("NotError");
                }
                if (task1_IsRun == false) { throw new Exception("NotError"); }

                // Sends the location request broadcast and registers a receiver for the result
                // action, both on the UI thread.
                this.RunOnUiThread(new Action(delegate {
                    try
                    {
                        //启动定位
                        Intent _Intent1 = new Intent();
                        _Intent1.SetAction("com.Android.WirelessPro.Gpslocation");
                        this.SendBroadcast(_Intent1);

                        //监听广播
                        IntentFilter _mIntentFilter1 = new IntentFilter("com.zennoren.android.gps_broadcastreceiver");
                        Task1_broadcastreceiver = new gps_broadcastreceiver();
                        this.RegisterReceiver(Task1_broadcastreceiver, _mIntentFilter1);
                    }
                    catch { }
                }));

                // Polls up to 90 times with one-second sleeps, about 90 seconds at most. It stops
                // as soon as both coordinates are set and checks the cancel flag after each sleep.
                int mi = 0;
                while (mi < 90)
                {
                    mi = mi + 1;
                    if (GPS_X != "" && GPS_Y != "") { break; }
                    Java.Lang.Thread.Sleep(1000);
                    if (task1_IsRun == false) { throw new Exception("NotError"); }
                }

                try
                {
                    if (Task1_broadcastreceiver != null)
                    {
                        // Unregistering is posted to the UI thread, and the inner catch swallows
                        // the error if the receiver was never registered.
                        this.RunOnUiThread(() => { try { this.UnregisterReceiver(Task1_broadcastreceiver); } catch { } });
                    }
                }
                catch { }

                // A timeout without both coordinates shows the "location failed" message and ends
                // the run.
                if (GPS_X == "" || GPS_Y == "")
                {
                    this.RunOnUiThread(new Action(delegate {
                        Progress.Dismiss();
                        Global_Variables.FunctionSet.MessgeError(this, null, "GPS定位失败，请重新定位！", "", "", true);
                    }));
                 
                    throw new Exception("NotError");
                }

                if (task1_IsRun == false) { throw new Exception("NotError"); }

                   string TempRemark = EditText_Remark.Text.Trim();
                   // The remark gets a suffix saying whether high-precision or low-precision
                   // location was used.
                   if (Return_IsGPS) { TempRemark = TempRemark + "(高精度定位)"; }
                   else { TempRemark = TempRemark + "(低精度定位)"; } 
                   // The time is formatted to whole seconds. It is stored as a DateTime in the
                   // insert and reused as text to find the same row in the update below.
                   string OpenTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                      //本地签到
                    SqliteConnection Con = new SqliteConnection("Data Source=" + Global_Variables.CommonVariable.Sdcard_Path + "Settings.DB;Password=123456");
                    // OnCreate's first-run setup does not create this table, so it has to exist
                    // already; otherwise the insert throws and the failure message appears.
                    SqliteCommand Cmd = new SqliteCommand("INSERT INTO 用户签到记录 (用户编码,签到时间,备注,照片, 是否上传 ,经度, 纬度, 签到客户)" +
                        "VALUES (@用户编码,@签到时间,@备注,@照片,@是否上传,@CE_X ,@CE_Y, @签到客户 )", Con);
                    Cmd.Parameters.Add("@用户编码", DbType.String).Value = Global_Variables.CommonVariable.Android_Number;
                    Cmd.Parameters.Add("@签到时间", DbType.DateTime).Value = System.Convert.ToDateTime(OpenTime);
                    Cmd.Parameters.Add("@备注", DbType.String).Value = TempRemark;
                    // Buffer may be null here when the photo rule is switched off.
                    Cmd.Parameters.Add("@照片", DbType.Object).Value = Buffer;
                    // Every record starts as not uploaded (0). Only the server path below changes
                    // it to 1.
                    Cmd.Parameters.Add("@是否上传", DbType.Int32).Value = 0;
                    Cmd.Parameters.Add("@CE_X", DbType.String).Value = GPS_X;
                    Cmd.Parameters.Add("@CE_Y", DbType.String).Value = GPS_Y;
                    Cmd.Parameters.Add("@签到客户", DbType.String).Value = EditText_Client.Text.Trim ();
                    Cmd.Parameters.Add("@签到客户Sql", DbType.String).Value = Global_Variables.CommonVariable.OpenName;
                    Con.Open();
                    Cmd.ExecuteNonQuery();
                    Con.Close();

                    // A cancel at this point keeps the local record with its flag still at 0.
                    if (task1_IsRun == false) { throw new Exception("NotError"); }

                   //是否能连服务器
                    SqlConnection Sql_Con = new SqlConnection(" Data Source=" + Sql_IP +  (Sql_Port != "" ? "," + Sql_Port : "") + ";Initial Catalog=MyMobileData20160101;User ID=" + Sql_User + ";Password=" + Sql_PassWord + "");
                   //连接服务器
                    try
                    {
                        // Data Source becomes "host,port" when a port is set and just the host
                        // otherwise. The database name is fixed in the connection string.
                        Sql_Con.Open();
                    }
                    catch
                    {
                        // If the server can't be reached, the check-in stays only in the local
                        // table with 是否上传 = 0, and the user is told it was saved locally.
                        Cmd.Dispose();
                        Con.Dispose();
                        this.RunOnUiThread(new Action (delegate {
                            Progress.Dismiss();                           
                            Global_Variables.FunctionSet.MessgeError(this, null, "已保存到本地数据库！请检查WIFI或者网络连接正常在进行签到！", "", "", true);
                        }));
                        throw new Exception("NotError");
                    }

                    if (task1_IsRun == false) { throw new Exception ("NotError"); }

                    // Reopens the local database to mark the row as uploaded, matching it by time,
                    // coordinates and device number. This update runs before the server insert
                    // below.
                    Con.Open();
                    Cmd.Parameters.Clear();
                    Cmd.CommandText = "update 用户签到记录  set 是否上传=1 where 签到时间=@签到时间 AND 经度=@CE_X AND 纬度=@CE_Y AND 用户编码=@用户编码";
                    Cmd.Parameters.Add("@签到时间", DbType.String).Value = OpenTime;
                    Cmd.Parameters.Add("@CE_X", DbType.String).Value = GPS_X;
                    Cmd.Parameters.Add("@CE_Y", DbType.String).Value = GPS_Y;
                    Cmd.Parameters.Add("@用户编码", DbType.String).Value = Global_Variables.CommonVariable.Android_Number;
                    Cmd.ExecuteNonQuery();
                    Con.Close();
                    Cmd.Dispose();
                    Con.Dispose();

                    // On the first upload the server table is created if sys.objects has no object
                    // with that name.
                    SqlCommand MsSQL = new SqlCommand("select count(*) from sys.objects where name='用户签到记录'", Sql_Con);
                    int Resus_Number = System.Convert.ToInt32(MsSQL.ExecuteScalar());
                    if (Resus_Number == 0)
                    {
                        // The server columns mirror the local record: device code, time, remark,
                        // image, upload flag, longitude, latitude and customer.
                        MsSQL.CommandText = "CREATE TABLE 用户签到记录 (" + "用户编码 nvarchar(50) NOT NULL, " + "签到时间 datetime, " + "备注 nvarchar(50), " + "照片 image, " + "是否上传 int, " + "经度 nvarchar(50), " + "纬度 nvarchar(50), " + "签到客户 nvarchar(50))";
                        MsSQL.ExecuteNonQuery();
                    }
                    MsSQL.CommandText = "INSERT INTO 用户签到记录 (用户编码,签到时间,备注,照片, 是否上传 ,经度, 纬度, 签到客户)" +
                        "VALUES (@用户编码,@签到时间,@备注,@照片,@是否上传,@CE_X ,@CE_Y, @签到客户 )";
                    MsSQL.Parameters.Add("@用户编码", SqlDbType.NVarChar).Value = Global_Variables.CommonVariable.Android_Number;
                    // The server record takes the current time, not OpenTime, so it can differ by
                    // a few seconds from the local record.
                    MsSQL.Parameters.Add("@签到时间", SqlDbType.DateTime).Value = System.DateTime.Now;
                    MsSQL.Parameters.Add("@备注", SqlDbType.NVarChar).Value =TempRemark;
                    // A null photo is sent as DBNull, since SqlParameter treats a null Value as a
                    // parameter that was never supplied.
                    MsSQL.Parameters.Add("@照片", SqlDbType.Image).Value = (object)Buffer ?? DBNull.Value;
                    MsSQL.Parameters.Add("@是否上传", SqlDbType.Int).Value = 1;
                    MsSQL.Parameters.Add("@CE_X", SqlDbType.NVarChar).Value = GPS_X;
                    MsSQL.Parameters.Add("@CE_Y", SqlDbType.NVarChar).Value = GPS_Y;
                    MsSQL.Parameters.Add("@签到客户", SqlDbType.NVarChar).Value = EditText_Client.Text.Trim ();
                    MsSQL.Parameters.Add("@签到客户Sql", SqlDbType.NVarChar).Value = Global_Variables.CommonVariable.OpenName;
                    // The connection is opened again only if it is no longer open.
                    if (Sql_Con.State != ConnectionState.Open) { Sql_Con.Open(); }
                    MsSQL.ExecuteNonQuery();
                    Sql_Con.Close();
                    MsSQL.Dispose();
                    Sql_Con.Dispose();
                    // A cancel here comes after both inserts, so the record is kept and only the
                    // success message is skipped.
                    if (task1_IsRun == false) { throw new Exception("NotError"); }

                    this.RunOnUiThread(new Action (delegate
                    {
                        Progress.Dismiss();                       
                        Global_Variables.FunctionSet.MessgeError(this, null, "签到成功", "", "", true);
                    }));
                }
                catch (Exception ERRR)
                {
                    // Every failure path ends here, including the silent "NotError" exits, so the
                    // dialog is always dismissed.
                    this.RunOnUiThread(new Action(delegate
                    {
                        Progress.Dismiss();
                        if (ERRR.Message != "NotError")
                        {
                            Global_Variables.FunctionSet.MessgeError(this, ERRR, "", "签到失败！", "错误信息:", true);
                        }
                    }));                   
                    try
                    {
                        // The receiver is also unregistered on the error path, in case the run
                        // stopped before the normal unregister above.
                        if (Task1_broadcastreceiver != null)
                        {
                            this.RunOnUiThread(() => { try { this.UnregisterReceiver(Task1_broadcastreceiver); } catch { } });
                        }
                    }
                    catch { }
                }
        }
        #endregion
        #region "选择完成时间"

        /// <summary>
        /// Opens a 24-hour time picker preset from the sender's "HH:mm" text, or from the current
        /// time when the text is empty. The chosen time is written back to the same EditText.
        /// </summary>
        public void EditStartTime_OnClick(object Sender, EventArgs Args)
        {
            EditText EditText1 = (EditText)Sender;
            DateTime dt = DateTime.Now;
            if (EditText1.Text != "")
            {
                // Convert.ToDateTime reads "HH:mm" as today's date at that time; only the hour and
                // minute are used.
                dt = System.Convert.ToDateTime(EditText1.Text);
            }
            
            TimePicker NewTimePicker = new TimePicker(this);           
            NewTimePicker.SetIs24HourView(true);
            NewTimePicker.CurrentHour = dt.Hour;
            NewTimePicker.CurrentMinute = dt.Minute;

            User_Dialog Dialog = new User_Dialog(this,Resource.Style.MyDialog );
            Dialog.SetTitle("选择签到时间");

            Dialog.SetMessageView(NewTimePicker);
            // Cancel leaves the field unchanged.
            Dialog.SetButton1("取消", (b, c) =>
            {

            });
            Dialog.SetButton2("确定", (b, c) =>
            {
                // Pads the hour and minute to two digits, so 9 and 5 become "09:05".
                EditText1.Text = (System.Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? "0" + NewTimePicker.CurrentHour : NewTimePicker.CurrentHour.ToString()) + ":" + (System.Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? "0" + NewTimePicker.CurrentMinute : NewTimePicker.CurrentMinute.ToString());


            });
            Dialog.Show();
        }
          /// <summary>
          /// TimePickerDialog callback that writes the chosen time, padded to "HH:mm", into the
          /// start field.
          /// </summary>
          public void StartTimeSetEvent(object sender, TimePickerDialog.TimeSetEventArgs TS)
          {
              EditText_Start.Text = (TS.HourOfDay < 10 ? "0" + TS.HourOfDay : TS.HourOfDay.ToString()) + ":" + (TS.Minute < 10 ? "0" + TS.Minute : TS.Minute.ToString());
          }
     

        /// <summary>
        /// Variant that uses the system TimePickerDialog. Its callback, EndTimeSetEvent, always
        /// writes to the end field, whichever EditText was tapped.
        /// </summary>
        public void EditEndTime_OnClick(object Sender, EventArgs Args)
        {
            EditText EditText1 = (EditText)Sender;
            DateTime dt = DateTime.Now;
            if (EditText1.Text != "")
            {
                dt = System.Convert.ToDateTime(EditText1.Text);
            }

            // Opens the dialog at the field's current time in 24-hour mode.
            TimePickerDialog TimeDialog = new TimePickerDialog(this, EndTimeSetEvent, dt.Hour, dt.Minute, true);
            TimeDialog.SetIcon(Resource.Drawable.Group1);
            TimeDialog.SetTitle("选择签到时间");
            TimeDialog.SetButton("确定", (b, c) => { });
            TimeDialog.SetButton2("取消", (b, c) => { });
            TimeDialog.Show();
        }
          /// <summary>
          /// Writes the chosen end time in the same padded "HH:mm" form as the other handlers, for
          /// example 18 and 0 become "18:00".
          /// </summary>
          public void EndTimeSetEvent(object sender, TimePickerDialog.TimeSetEventArgs TS)
          {
              EditText_End.Text = (TS.HourOfDay < 10 ? "0" + TS.HourOfDay : TS.HourOfDay.ToString ()) + ":" + (TS.Minute < 10 ? "0" + TS.Minute : TS.Minute.ToString());
          }
        #endregion
    }
}
