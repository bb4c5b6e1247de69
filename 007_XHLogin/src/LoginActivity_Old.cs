/*
 * Drives the login screen: it lists account databases and their users, checks the typed password
 * and hands off to the next screen. Two sources feed the lists. In local mode
 * (CommonVariable.System_IsPDA true), Read_Android_Books reads them from SQLite. When the state
 * checkbox is ticked, Read_SqlServer_Books runs on a background thread, reads them from SQL Server
 * and mirrors the account table into SQLite. Both paths end in Books_Selected, which fills DT_User
 * and the parallel userNames/userShowNames arrays, and then in User_Selected, which restores a
 * remembered password. The login button validates the chosen row, then Func_login runs Enter_Login
 * on a task that stores session values in CommonVariable and opens the next activity; when the
 * activity itself implements IUserLoginActivity, its methods override titles, queries, password
 * checks and navigation at each step.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using FentaRix.Version_Update;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Collections.Generic;
using XH_Bill;

namespace XH_Login
{
    /// <summary>
    /// 移動登入頁面
    /// </summary>
    [Activity(Label = "New_Login_Activity")]
    public class LoginActivity_Old : Activity
    {
        /// <summary>
        /// 公用 Class
        /// </summary>
        private IUserLoginActivity userLoginActivity;
        /// <summary>
        /// 使用者帳號
        /// </summary>
        public string UserCode_ColumnName = "";
        /// <summary>
        /// 查詢使用者附加條件
        /// </summary>
        private string userSqlFilter = "";
        /// <summary>
        /// 取得user資料表名稱
        /// </summary>
        private string userTableName = "";
        /// <summary>
        /// 取得user使用者欄位
        /// </summary>
        private string userColumnName = "";
        /// <summary>
        /// 取得user密碼欄位
        /// </summary>
        private string pwColumnName = "";
        /// <summary>
        /// 取得user啟動欄位
        /// </summary>
        private string openColumnName = "";
        /// <summary>
        /// 取得user密碼儲存類型
        /// </summary>
        private string pwStoreType = "";
        /// <summary>
        /// 上次登入的使用者
        /// </summary>
        private string lastLoginUser = "";
        /// <summary>
        /// 使用者密碼輸入框
        /// </summary>
        public EditText ETxt_Pw;
        /// <summary>
        /// 使用者帳號輸入框
        /// </summary>
        public EditText Main_ETxt_User;
        /// <summary>
        /// 資料庫帳號輸入框
        /// </summary>
        public EditText Main_ETxt_Books;
        /// <summary>
        /// 資料庫帳號
        /// </summary>
        private string[] bookNames;
        /// <summary>
        /// 使用者帳號
        /// </summary>
        public int Select_User_Index = -1;
        /// <summary>
        /// 資料庫帳號
        /// </summary>
        public int Select_Books_Index = -1;
        /// <summary>
        /// 使用者帳號
        /// </summary>
        private string[] userNames;
        /// <summary>
        /// 使用者帳號
        /// </summary>
        private string[] userShowNames;
        /// <summary>
        /// 暫存使用者欄位
        /// </summary>
        public DataTable DT_Book = new DataTable();
        /// <summary>
        /// 暫存使用者欄位
        /// </summary>
        public DataTable DT_User = new DataTable();
        /// <summary>
        /// 判斷目前是PDA or 攜帶式裝置
        /// </summary>
        private string lastConnectMode = "";
        /// <summary>
        /// PDA 權限設定
        /// </summary>
        private DataTable pdaConfigTable = new DataTable();
        /// <summary>
        /// 要不要記住密碼
        /// </summary>
        private bool savePassword;
        /// <summary>
        /// 讀取資料夾圖片
        /// </summary>
        private bool useLogoAnimation = true;
        /// <summary>
        /// 是不是PDA模式
        /// </summary>
        public CheckBox Btn_State;
        /// <summary>
        /// 記住密碼模式
        /// </summary>
        public CheckBox Btn_SavePW;
        /// <summary>
        /// 主功能表Title
        /// </summary>
        private TextView titleTextView;
        /// <summary>
        /// 刪除帳號Btn
        /// </summary>
        private Button btnUserNameDel;
        /// <summary>
        /// 刪除密碼Btn
        /// </summary>
        private Button btnPwDel;
        /// <summary>
        /// 檢查是否連線的thread
        /// </summary>
        private System.Threading.Thread connectThread;
        /// <summary>
        /// 讀取中對話框
        /// </summary>
        private User_ProgressBarDialog progressDialog;
        /// <summary>
        /// 是否繼續
        /// </summary>
        private bool isContinue = true;
        /// <summary>
        /// 上方下拉選單
        /// </summary>
        private PopupMenu topPopupMenu;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The no-title request has to come before SetContentView, because Android rejects
            // window features requested after the content view is set.
            RequestWindowFeature(WindowFeatures.NoTitle);  //將bar拿掉
            SetContentView(Resource.Layout.Login);           // 將 Login layout 套用至這個 Activity
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

#region BULID 模板

            // The top-right button opens the version popup; a missing view is ignored so the rest
            // of the screen still builds.
            try
            {
                var MainContent_BtnRight = FindViewById<Button>(Resource.Id.MainContent_BtnRight);
                MainContent_BtnRight.SetBackgroundResource(Resource.Drawable.action_menu);
                MainContent_BtnRight.Click += (s, e) =>
                {
                    ShowTopMenu(MainContent_BtnRight);
                };
            }
            catch 
            {
            }


            //首先进行组件的初始化工作
            try
            {
                Main_ETxt_Books = FindViewById<EditText>(Resource.Id.Login_DB);
                Main_ETxt_User = FindViewById<EditText>(Resource.Id.Login_UserName);
                ETxt_Pw = FindViewById<EditText>(Resource.Id.Login_PW);
                titleTextView = FindViewById<TextView>(Resource.Id.MainContent_Title_TextView);
                // userLoginActivity is non-null only when the running activity type itself
                // implements IUserLoginActivity; every later hook checks it and falls back to the
                // built-in behaviour when it is null.
                if (this is IUserLoginActivity) //判断目前是啥东东
                {
                    userLoginActivity = (IUserLoginActivity)this;
                }
            }
            catch (Exception) { }


            //訂製化內容
            try
            {
                string Title1 = "";
                string Title2 = "";
                string Title3 = "";
                string Title4 = "";
                if (userLoginActivity != null)
                {
                    // The hook may fill UserCode_ColumnName by reference; a non-empty value makes
                    // Books_Selected show users as code-name pairs, which the user picker splits
                    // back apart.
                    try { if (userLoginActivity != null) { userLoginActivity.Set_UserCode_ColumnName(ref UserCode_ColumnName); } } catch { } //取得使用者代號欄位
                    // Any title returned empty keeps the layout's own text or hint.
                    userLoginActivity.Set_TitleValue(this, ref Title1, ref Title2, ref Title3, ref Title4);
                    if (Title1 != "") { titleTextView.Text = Title1; }
                    if (Title2 != "") { Main_ETxt_Books.Hint = Title2; }
                    if (Title3 != "") { Main_ETxt_User.Hint = Title3; }
                    if (Title4 != "") { ETxt_Pw.Hint = Title4; }
                }

                try //使用客戶Logo 和 開場圖片
                {
                    var Xling = FindViewById<ImageView>(Resource.Id.Login_ImageView1);
                    // Starts from the bundled drawable and swaps in StartPic.jpg from the device
                    // folder when that file exists; a decode failure keeps the bundled image.
                    Bitmap bmp = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.xling);

                    //使用圖片修正
                    try
                    {
                        string Image_FileAdd = (CommonVariable.CE_FileAddress_Path + "StartPic.jpg");
                        if (System.IO.File.Exists(Image_FileAdd))
                        {
                            bmp = BitmapFactory.DecodeFile(Image_FileAdd);
                        }
                    }
                    catch { }

                    //是否使用動畫
                    if (FunctionSet.ReadFileTxt(this, "Login_IsNotRote.txt", CommonVariable.CE_FileAddress_Path, "") == "1") { useLogoAnimation = false; }

                    // Animation is on unless Login_IsNotRote.txt holds exactly "1". With it on,
                    // the image is rounded and spun a full turn every 2000 ms around the centre of
                    // its layout size, repeating without end (RepeatCount -1). With it off, the
                    // plain image is shown and the width is set to -1, which is MatchParent.
                    if (useLogoAnimation)
                    {
                        //轉成圓形
                        Bitmap roundPic = FunctionSet.ImageToRoundCorner(bmp, 2f);
                        Xling.SetImageBitmap(roundPic);

                        //跑馬燈特效
                        Android.Views.Animations.RotateAnimation ra = new Android.Views.Animations.RotateAnimation(0f, +360f,
                            Xling.LayoutParameters.Width / 2,
                            Xling.LayoutParameters.Height / 2);
                        ra.Duration = 2000;          // 动画时间，单位为毫秒
                        ra.StartOffset = 0;         // 执行前的等待时间
                        ra.RepeatCount = -1;        // 动画的反复次数   
                        Xling.StartAnimation(ra);
                    }
                    else
                    {
                        Xling.SetImageBitmap(bmp);
                        Xling.LayoutParameters.Width = -1;  
                    }
                }
                catch { }

                try //重新調整元件大小
                {
                    // Rescales controls for the device; a failure here is ignored and the layout
                    // keeps its sizes.
                    User_ChangeClass.ReSetCtrl_Android_Coefficient();
                }
                catch { }

                Btn_State = FindViewById<CheckBox>(Resource.Id.Login_CheckBox_OnLing);  //連線狀態按鈕
                Btn_SavePW = FindViewById<CheckBox>(Resource.Id.Login_CheckBox_Save_PW);  //記住密碼
                var Btn_DBSet = FindViewById<Button>(Resource.Id.Login_ServerSet);  //DB設定按鈕
                var Btn_Enter = FindViewById<Button>(Resource.Id.Login_Enter);  //登入Btn
                btnPwDel = FindViewById<Button>(Resource.Id.Login_PW_Del);  //刪除密碼Btn
                btnUserNameDel = FindViewById<Button>(Resource.Id.Login_UserName_Del);  //刪除帳號Btn
                // Input type Null keeps the keyboard away from the database and user boxes, so
                // their values come from the picker dialogs opened by their click handlers or from
                // the preselection code.
                Main_ETxt_Books.InputType = Android.Text.InputTypes.Null;    //讓editext不可使用鍵盤輸入
                Main_ETxt_User.InputType = Android.Text.InputTypes.Null;
                // Both values come from the saved login settings that Enter_Login writes on each
                // successful login.
                lastLoginUser = FunctionSet.ReadLoginSetValue(this, "User_Login", "");
                lastConnectMode = FunctionSet.ReadLoginSetValue(this, "Btn_State", "");
                // The checkbox starts checked and is cleared when no mode was saved; the region at
                // the end of OnCreate sets its final state from lastConnectMode.
                Btn_State.Checked = true;   //預設客戶端有連線
                if (string.IsNullOrEmpty(lastConnectMode))
                {
                    lastConnectMode = "攜帶式模式";
                    Btn_State.Checked = false;  //預設客戶端沒連線
                }

                //手持機連線DB主功能的Table, 帳號Code, 密碼, 啟動欄位 , 
                userTableName = FunctionSet.Get_SystemValue("Get_Name_FormUser").ToString();
                // userColumnName holds the login name shown in the lists. pwColumnName holds the
                // value used as the user ID in later queries, and openColumnName the stored
                // password read for the check. OnActivityResult reloads the same values after a
                // server change.
                userColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_User").ToString();
                pwColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_Pw").ToString();
                openColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_Open").ToString();
                // pwStoreType selects the branch of the password switch in the login handler; an
                // empty value behaves like plain text.
                pwStoreType = FunctionSet.Get_SystemValue("Get_Pw_StoreType").ToString();

                // Both checkboxes share the same custom drawable so they look alike.
                Btn_State.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                Btn_SavePW.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                btnPwDel.Click += delegate(object sender, EventArgs e)
                {
                    ETxt_Pw.Text = "";
                };
                // Clearing the user text also clears its Tag, which User_Selected sets to the
                // chosen index.
                btnUserNameDel.Click += delegate(object sender, EventArgs e)    //UserName 刪除按鈕
                {
                    Main_ETxt_User.Text = "";
                    Main_ETxt_User.Tag = "";
                };
                // savePassword is toggled only here, from its own previous value, and the checkbox
                // state is forced to match it.
                Btn_SavePW.Click += delegate(object sender, EventArgs e)
                {
                    if (savePassword)
                    {
                        savePassword = false;
                        Btn_SavePW.Checked = false;
                    }
                    else
                    {
                        savePassword = true;
                        Btn_SavePW.Checked = true;
                    }
                };
                // Login handler. It validates the selections, resolves the user row, checks device
                // activation and the password, optionally remembers the credentials, then hands
                // over to Func_login. Any exception inside it is swallowed by the outer catch and
                // the click simply ends.
                Btn_Enter.Click += delegate(object sender, EventArgs e)    //登入按鈕
                {
                    try
                    {
                            // Only the visible texts are checked here; the user row itself is
                            // resolved just below.
                            if (Main_ETxt_Books.Text == "")
                            {
                                FunctionSet.MessgeError(this, null, "尚未選擇 [資料庫]", "", "", true);
                                return;
                            }

                            if (Main_ETxt_User.Text == "")
                            {
                                FunctionSet.MessgeError(this, null, "尚未輸入 [使用者帳號]", "", "", true);
                                return;
                            }

                            try
                            {
                                // When no row was picked from a list, the typed name is matched
                                // against userColumnName, trimmed and case-sensitive, and the
                                // first match wins; with no match the index stays -1.
                                if (Select_User_Index == -1)
                                {
                                    for (int t = 0; t < DT_User.Rows.Count; t++)
                                    {
                                        if (DT_User.Rows[t][userColumnName].ToString().Trim() == Main_ETxt_User.Text.Trim())
                                        {
                                            Select_User_Index = t;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { }

                            // The result of this call is discarded and any failure ignored, so
                            // login goes on either way.
                            try { FunctionSet.ExecuteScalar(this, "FormPT_Login2", null, false, false).ToString(); } catch { }

                            string userpw = "";
                            // userpw starts as the stored password from the selected row, and the
                            // default branch of the switch below keeps it when no hook exists.
                            // key0, the pwColumnName value, is the user ID for every later lookup
                            // and becomes CommonVariable.OpenID.
                            try { userpw = DT_User.Rows[Select_User_Index][openColumnName].ToString(); } catch { }
                            // These lookups need a valid Select_User_Index; with -1 or an
                            // out-of-range value the row access throws and the outer catch ends
                            // the click without a message.
                            string key0 = DT_User.Rows[Select_User_Index][pwColumnName].ToString();
                            string key = DT_User.Rows[Select_User_Index][userColumnName].ToString();

                            Boolean IsOpen = true;
                            try
                            {
                                // The accounts named Default and Default-PDA skip the activation
                                // check.
                                if (!(key == "Default" || key == "Default-PDA"))
                                {
                                    int OpenIDValue = 0;
                                    if (CommonVariable.System_IsPDA)
                                    {
                                        // In local mode the User_OpenType count comes from SQLite;
                                        // on the server the query returns 0 when that table is
                                        // absent. A count beyond the Int16 range, or any query
                                        // failure, is caught and leaves IsOpen true.
                                        OpenIDValue = Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Default, "SELECT count(*) FROM User_OpenType ", false, 60, false, true));
                                    }
                                    else
                                    {
                                        OpenIDValue = Convert.ToInt16(FunctionSet.SqlServer_ExecuteScalar(this, null, "IF EXISTS(SELECT * FROM sys.tables WHERE name = 'User_OpenType')  SELECT count(*) FROM User_OpenType ELSE SELECT 0;", false, 60, false));
                                    }



                                    // A user is blocked only when User_OpenType has rows for this
                                    // user ID and none equals the device's Android_Number.
                                    // Example: rows N1 and N2 on device N2 pass, a single row N1
                                    // blocks, and no rows at all pass.
                                    if (OpenIDValue > 0)
                                    {
                                        DataTable DTXX = FunctionSet.ExecuteFill(this, "SELECT CSS_Open_Status FROM User_OpenType where User_OpenType.id_User = '" + SqlText(key0) + "'", null, false, false);
                                        if (DTXX.Rows.Count > 0 && DTXX.Select("CSS_Open_Status = '" + CommonVariable.Android_Number + "'").Length == 0)
                                        {
                                            IsOpen = false;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            if (!IsOpen)
                            {
                                FunctionSet.MessgeError(this, null, "貴公司尚未開通登入權限！", "", "", true);
                                return;
                            }

                            // When remembering, User_OldPassWord is kept as one shared record. A
                            // placeholder row is inserted if the table is empty, and the updates
                            // have no WHERE clause, so every row is overwritten with the user ID
                            // and the typed password. User_Selected later reads it back by
                            // User_Code.
                            if (savePassword)
                            {
                                Android.Widget.Toast.MakeText(this, "重新記住帳號密碼", Android.Widget.ToastLength.Short).Show();

                                if (Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Default, "SELECT COUNT(*) FROM User_OldPassWord", false, 60, false, true)) == 0)
                                {
                                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, "INSERT INTO User_OldPassWord (User_Code, Old_PassWord, Des1, Des2, Des4) VALUES('1', '1', '', '', '') ", false, 60, false, true);
                                }

                                FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Default, "UPDATE User_OldPassWord SET Old_PassWord = '" + SqlText(key0) + "'", false, 60, false, true);

                                // The final values are bound as parameters, so the stored
                                // User_Code and password are exactly the key0 value and the text
                                // typed.
                                SqliteCommand Xommand = new SqliteCommand("UPDATE User_OldPassWord SET User_Code = @User_Code , Old_PassWord = @Old_PassWord ", DataBaseConnection.SqliteConn);
                                Xommand.Parameters.Add("@User_Code", DbType.String).Value = key0;
                                Xommand.Parameters.Add("@Old_PassWord", DbType.String).Value = ETxt_Pw.Text;
                                Xommand.ExecuteNonQuery();
                                Xommand.Dispose();
                            }

                            // key1 is the typed value that the stored password is compared with;
                            // some branches below replace it with a hash.
                            string key1 = "";
                            key1 = ETxt_Pw.Text;

                            string TypeValue = pwStoreType;

                            // Each branch sets userpw from the database for the user ID key0. In
                            // branches that call ToString on the scalar, a null result throws into
                            // the outer catch.
                            switch (TypeValue) //密碼存儲模式
                            {
                                // Plain mode: the stored password is re-read from the user table
                                // by ID rather than taken from the cached DT_User row.
                                case "":
                                case "文字":
                                    {
                                        userpw = (FunctionSet.ExecuteScalar(this, "SELECT " + openColumnName + " FROM " + userTableName + " WHERE 1=1 AND " + pwColumnName +
                                    "='" + SqlText(key0) + "'", null, true, false)).ToString();
                                    }
                                    break;
                                // Random mode reads User_PassWord from the PDA table keyed by
                                // User_ID; a missing row gives an empty stored password, which
                                // matches only an empty typed password.
                                case FunctionSet.mGlobeEnterToSqlitePwRandomStr:  //Random模式
                                    {
                                        object Vall = FunctionSet.ExecuteScalar(this, "select User_PassWord from " + CommonVariable.PDATable_Name + " Where User_ID = '" + SqlText(key0) + "'", null, false, false);
                                        if (Vall == null)
                                        {
                                            userpw = "";
                                        }
                                        else
                                        {
                                            userpw = Vall.ToString();
                                        }
                                    }
                                    break;
                                // The typed password is replaced with FunctionSet.MD5(key1, 32)
                                // before the comparison, so the stored column must hold that
                                // digest form.
                                case FunctionSet.mGlobeEnterToSqlitePwLenStr16:
                                    {
                                        userpw = (FunctionSet.ExecuteScalar(this, "SELECT " + openColumnName + " FROM " + userTableName + " WHERE 1=1 AND " + pwColumnName + "='" + SqlText(key0) + "'", null, true, false)).ToString();
                                        key1 = FunctionSet.MD5(key1, 32);
                                    }
                                    break;
                                // The typed password goes through FunctionSet.MD5(key1, 16) before
                                // the comparison.
                                case FunctionSet.mGlobeEnterToSqlitePwLenStr32:
                                    {
                                        userpw = (FunctionSet.ExecuteScalar(this, "SELECT " + openColumnName + " FROM " + userTableName + " WHERE 1=1 AND " + pwColumnName + "='" + SqlText(key0) + "'", null, true, false)).ToString();
                                        key1 = FunctionSet.MD5(key1, 16);
                                    }
                                    break;
                                // Byte mode: the stored value is a byte array. Zero bytes are
                                // dropped and every other byte becomes one char, so {65, 0, 66}
                                // yields "AB"; an empty array gives an empty password.
                                case FunctionSet.mGlobeEnterToSqlitePwRandomByteStr:
                                    {
                                        byte[] PWbyte = (byte[])(FunctionSet.ExecuteScalar(this, "SELECT " + openColumnName + " FROM " + userTableName + " WHERE 1=1 AND " + pwColumnName + "='" + SqlText(key0) + "'", null, true, false));
                                        if (PWbyte.Length == 0)
                                        {
                                            userpw = "";
                                        }
                                        else
                                        {
                                            string PW2 = "";
                                            for (int j = 0; j <= PWbyte.Length - 1; j++)
                                            {
                                                int t1 = Convert.ToInt32(PWbyte[j]);
                                                if (t1 != 0)
                                                {
                                                    string s1 = Convert.ToChar(t1).ToString();
                                                    PW2 += s1;
                                                }
                                            }
                                            userpw = PW2;
                                        }
                                    }
                                    break;
                                // Any other store type goes to the hook, which may rewrite both
                                // the stored and the typed value by reference. Without a hook the
                                // comparison uses the value read from the DT_User row.
                                default:  //其餘生產別
                                    {
                                        if (userLoginActivity != null)
                                        {
                                            userLoginActivity.Other_UserPw(this, key0, ref userpw, ref key1); //取得其他生產別查詢密碼
                                        }
                                        break;
                                    }
                            }

                            // The comparison ignores letter case, so a stored "abc" accepts "ABC";
                            // on a mismatch the password box is selected for retyping.
                            if (userpw.ToUpper() != key1.ToUpper()) //使用者檢查密碼
                            {
                                FunctionSet.MessgeError(this, null, "使用者輸入密碼錯誤！", "", "", true);
                                ETxt_Pw.Selected = true;
                                ETxt_Pw.SelectAll();
                                return;
                            }

                    // The text held in CommonVariable.PDAName_ProgramName is run as the query on
                    // the SQLite DataBase connection; a null result counts as empty.
                    object XX1 = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.DataBase, CommonVariable.PDAName_ProgramName, false, 60, false, true);    //抓出Table裡面的程式名稱
                    if (XX1 == null)
                    {
                        XX1 = "";
                    }

                    // A non-empty value that differs, ignoring case, from the current Sql_DataBase
                    // leads to the confirmation dialog. Cancel leaves the user on this screen;
                    // only the second button clears Curr_DB_Edition and logs in, so on a mismatch
                    // login never proceeds without that choice.
                    if (XX1.ToString().ToUpper() != Struct_SqlMessage.Sql_DataBase.ToUpper() && XX1.ToString() != "")
                    {
                        User_Dialog user_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        user_Dialog.SetMessage("注意：此次模組與前次模組不一致，\n請確認是否需要清除上次模板已訂單資料？");
                        user_Dialog.SetButton1("取消", new System.EventHandler((sender1, e1) => { }));
                        user_Dialog.SetButton2("否", new System.EventHandler((sender1, e1) =>
                        {
                            CommonVariable.Curr_DB_Edition = "";
                            this.Func_login(key0);
                        }));
                        user_Dialog.Show();
                    }
                    else
                    {
                        this.Func_login(key0);
                    }
                    }
                            catch { }
                };
                // Btn_State_Check switches the data source each time the checkbox is tapped.
                Btn_State.Click += Btn_State_Check;
                Main_ETxt_Books.Click += delegate(object sender, EventArgs e)     //dataBassName 開啟選單
                {
                    try
                    {
                        // The picker opens only when the box has focus and at least one book name
                        // is loaded; otherwise the tap does nothing here.
                        if (Main_ETxt_Books.IsFocused == true && bookNames != null && bookNames.Length > 0)
                        {
                            string ss = "資料庫";
                            try
                            {
                                // The dialog title defaults to 資料庫 and takes the box's hint when
                                // one is set, such as a hint supplied by Set_TitleValue.
                                if (Main_ETxt_Books.Hint != "")
                                {
                                    ss = Main_ETxt_Books.Hint.Trim();
                                }
                            }
                            catch { }


                            User_Dialog dlg = new User_Dialog(this, Resource.Style.MyDialog);
                            dlg.SetTitle(ss);
                            dlg.SetListView_CheckBox(bookNames, new EventHandler<AdapterView.ItemClickEventArgs>(Books_Selected_Click), false, false, true);
                            dlg.Show();
                        }
                    }
                    catch { }
                };
                var Login_No = this.FindViewById<Button>(Resource.Id.Login_No);
                // The label shows the Android number by default. A non-empty Login_Android_No.txt
                // replaces that whole text, and a non-empty Login_MainLogo_Value.txt replaces the
                // title, overriding any hook title set earlier.
                Login_No.Text = "No: [" + CommonVariable.Android_Number; //Android 號碼
                var ReViewContent = FunctionSet.ReadFileTxt(this, "Login_MainLogo_Value.txt", CommonVariable.CE_FileAddress_Path, "");  //取得版面文字
                var ReViewContent2 = FunctionSet.ReadFileTxt(this, "Login_Android_No.txt", CommonVariable.CE_FileAddress_Path, "");  //Android 號碼文字
                try
                {
                    if (ReViewContent != null && ReViewContent != "") { titleTextView.Text = ReViewContent; }  //修改篇面文字
                }
                catch { }
                try
                {
                    if (ReViewContent2 != null && ReViewContent2 != "") { Login_No.Text = ReViewContent2; }  //android代碼文字
                }
                catch { }

                Main_ETxt_User.Click += Main_ETxt_User_Click;
                Btn_DBSet.Click += delegate (object s, EventArgs e)    //設置伺服器畫面btn
                {
                    // The hook can clear IsFalses to suppress the default server settings screen;
                    // otherwise ServerSet_Activity opens with request code 0, which
                    // OnActivityResult handles.
                    if (userLoginActivity != null)
                    {
                        bool IsFalses = true;
                        userLoginActivity.GOTO_ServerSET(this, ref IsFalses);
                        if (IsFalses)
                        {
                            Intent myintent5 = new Intent(this, typeof(ServerSet_Activity));
                            StartActivityForResult(myintent5, 0); //此方式才能取得是否有修改DB值，RefleshView為bool
                        }
                    }
                    else
                    {
                        Intent myintent5 = new Intent(this, typeof(ServerSet_Activity));
                        StartActivityForResult(myintent5, 0); //此方式才能取得是否有修改DB值，RefleshView為bool
                    }
                };

                // Startup always begins in local mode (System_IsPDA true) and loads the SQLite
                // lists; the region below may then switch to the server.
                CommonVariable.System_IsPDA = true;
                Read_Android_Books();   //  進入畫面時，直接將Android端帳號設定讀出並放置edittext

                //全畫面文字放大縮小設定
                FunctionSet.ReSetView_TextSize(this.FindViewById<LinearLayout>(Resource.Id.remember_layout000), -100);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "發生錯誤！", "", true);
            }
            #endregion

#region "設定上次引動使用的PDA or 攜帶式裝置"
            try
            {   
                // If the last successful login used server mode ("PDA", saved by Enter_Login), the
                // checkbox is ticked and the same handler as a tap starts the server read; any
                // other value stays local.
                string kkk = lastConnectMode;
                if (kkk  == "PDA")
                {
                    Btn_State.Checked = true;
                    Btn_State_Check(Btn_State, null);
                }
                else
                {
                    Btn_State.Checked = false;
                }

            }
            catch (Exception) { }
            #endregion
        }

        /// <summary>
        /// SQL 字串值跳脫單引號
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal, so O'Neil
            // becomes O''Neil. Null passes through as null, and string concatenation turns that
            // into an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 切換資料庫連線 Btn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Btn_State_Check(object sender, EventArgs e)
        {
            // A ticked box means server mode and sets System_IsPDA false; an unticked box means
            // local mode with System_IsPDA true. Enter_Login saves the same mapping as "PDA" or
            // 攜帶式模式.
            try
            {
                if (Btn_State.Checked)      //PDA模式
                {
                    CommonVariable.System_IsPDA = false;
                    isContinue = true;
                    // The progress dialog cannot be dismissed with back. Its cancel button clears
                    // isContinue, which Read_SqlServer_Books polls between steps, and immediately
                    // reloads the local lists.
                    progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                    progressDialog.SetMessage("系統尋找中，單擊可以回到攜帶式模式...");
                    progressDialog.SetButton("取消", new System.EventHandler((sender1, e1) => { 
                        try {
                            isContinue = false;
                            CommonVariable.System_IsPDA = true;
                            Read_Android_Books();
                               
                        }catch {
                            }
                    }));
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                    // A new reader thread starts only when none exists or the previous one is not
                    // in the Running state, so repeated taps during a read do not start a second
                    // one.
                    if (connectThread != null)
                    {
                        if (connectThread.ThreadState != System.Threading.ThreadState.Running)
                        {
                            connectThread = new System.Threading.Thread(Read_SqlServer_Books); // 建立執行緒
                            connectThread.Start();
                        }
                    }
                    else
                    {
                        connectThread = new System.Threading.Thread(Read_SqlServer_Books); // 建立執行緒
                        connectThread.Start();
                    }
                }
                else    //攜帶式裝置模式
                {
                    CommonVariable.System_IsPDA = true;
                    Read_Android_Books();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 使用者登入
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IDValue"></param>
        public virtual void Enter_Login(Context context, string IDValue)
        {
            // Runs on the task started by Func_login, off the UI thread, so screen work is posted
            // with RunOnUiThread. IDValue is the key0 user ID from the login handler.
            try
            {
                CommonVariable.OpenID = IDValue;
                CommonVariable.OpenName = Main_ETxt_User.Text;

                //每一欄位存在App.Config是為了以後登入時保留此次資訊
                User_ChangeClass.Find_Shop(context, IDValue, "");
                // Saves values that the next OnCreate and the list loaders read back: the mode,
                // the user and database names used to preselect rows, and the server address. The
                // mode text is "PDA" when System_IsPDA is false.
                FunctionSet.SaveLoginSetValue(context, "Btn_State", (!CommonVariable.System_IsPDA) ? "PDA" : "攜帶式模式", false, "");
                FunctionSet.SaveLoginSetValue(context, "User_Login", Main_ETxt_User.Text, false, "");
                FunctionSet.SaveLoginSetValue(context, "User_Login_DataBase", Main_ETxt_Books.Text, false, "");
                FunctionSet.SaveLoginSetValue(context, "SQL_IP", Struct_SqlMessage.Sql_IP, false, "");
                FunctionSet.SaveLoginSetValue(context, "SQL_DataBase", Struct_SqlMessage.Sql_DataBase, true, "");

                // The bill start date is the device's date in local mode and the server's
                // getdate() otherwise. A failed conversion queries once more, and a second failure
                // reaches the outer catch.
                if (CommonVariable.System_IsPDA)
                {
                    CommonVariable.Bill_StartDate = DateTime.Today;
                }
                else
                {
                    object A = FunctionSet.SqlServer_ExecuteScalar(context, null, "select getdate()", false, 60, false);
                    try
                    {
                        CommonVariable.Bill_StartDate = Convert.ToDateTime(A);
                    }
                    catch
                    {
                        CommonVariable.Bill_StartDate = Convert.ToDateTime(FunctionSet.SqlServer_ExecuteScalar(context, null, "select getdate()", false, 60, false));
                    }
                }

                //加入該PDA模組可看價格的權限
                try
                {
                    // Each permission list is replaced with an empty list before its query, so a
                    // failed query leaves this user with no entries rather than entries from an
                    // earlier login.
                    CommonVariable.Price_Jurisdiction = new List<string>();
                    DataTable DT = FunctionSet.ExecuteFill(context, "SELECT * FROM " + CommonVariable.PDAPrice_Module_Name + " Where User_ID = '" + SqlText(CommonVariable.OpenID) + "'", null, false, false);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        CommonVariable.Price_Jurisdiction.Add(DT.Rows[i]["Price_Column"].ToString());
                    }
                }
                catch { }

                try
                {
                    CommonVariable.Price_Jurisdiction2 = new List<string>();
                    DataTable DT = FunctionSet.ExecuteFill(this, "SELECT * FROM " + CommonVariable.PDAPrice_Module2_Name + " Where User_ID = '" + SqlText(CommonVariable.OpenID) + "'", null, false, false);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        CommonVariable.Price_Jurisdiction2.Add(DT.Rows[i]["Price_Column"].ToString());
                    }
                }
                catch { }

                try
                {
                    CommonVariable.Store_Jurisdiction = new List<string>();
                    DataTable DT = FunctionSet.ExecuteFill(context, "SELECT * FROM " + CommonVariable.PDAStore_Module_Name + " Where User_ID = '" + SqlText(CommonVariable.OpenID) + "'", null, false, false);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        CommonVariable.Store_Jurisdiction.Add(DT.Rows[i]["Store_Column"].ToString());
                    }
                }
                catch { }

                User_ChangeClass.Select_Editio(context);

                //判斷一些特別的工廠需求，採用Transit 在SqlServer存的值來使用
                try
                {
                    // The three SQLite statements share one try, so a failure in any of them skips
                    // those after it. The last one rebuilds Format_Regulation from rows matching
                    // the current database name and Curr_DB_Edition.
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.DataBase, "IF NOT EXISTS(PRAGMA table_info(Format_Regulation)) SELECT * FROM Format_Regulation", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.DataBase, "DROP Table Format_Regulation", false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.DataBase, "CREATE TABLE Format_Regulation AS SELECT * FROM DataBase.dbo.Format_Regulation where id_User = '" + SqlText(Struct_SqlMessage.Sql_DataBase) + "' and DataBase_Verson = '" + SqlText(CommonVariable.Curr_DB_Edition) + "'", false, 60, false, true);
                }
                catch { }


                //先登入，再讀取需要的xml值
                FunctionSet.LoginSetValue(context);
                // LoginSetValue runs before the printer name is read from the same login settings.
                CommonVariable.Last_Printer_Name = FunctionSet.ReadLoginSetValue(null, "PrinterName", "");


                // Adds the XML_Message rows for this server address and database to
                // CommonVariable.DataSet_XML_Message.
                CommonVariable.DataSet_XML_Message.Tables.Add(FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Transit, "select  _id, [SQLIP], [Database], [X_Msg_Head_Value],X_Msg_SalesConfirmDate_Oder, X_Msg_Date_Oder, [X_Msg_Get_CSDTtxt] ,[X_Msg_X_Msg_Get_CSDTAuthtxt], X_Msg_Head_Oder from XML_Message where SQLIP = '" + SqlText(Struct_SqlMessage.Sql_IP) + "' and [Database] = '" + SqlText(Struct_SqlMessage.Sql_DataBase) + "'", false, "Table1", 60, false, true));
                //Transit 看是否有暫存
                string kll = FunctionSet.Get_DefValue("NewBill_Value").ToString().Trim();
                // Each backup flag follows its stored default. YES turns it on; an empty value
                // means no record yet, so one is inserted into Temporary_Check and the flag is
                // turned on. For NewBill_Value only NO turns it off and any other value leaves the
                // flag unchanged; for Change_Value and Check_Value any other value turns it off.
                if (kll == "YES")
                {
                    CommonVariable.Temporary_NewBill_BackUp = true;
                }
                else if (kll == "NO")
                {
                    CommonVariable.Temporary_NewBill_BackUp = false;
                }
                else if (kll == "")
                {
                    try
                    {
                        // The NewBill record carries YES in the Price column, while the Change and
                        // Check records put it in BillValue.
                        string SaveDBstr = "INSERT INTO Temporary_Check ( SQLIP, [Database], FormPTName, IDValue, BillValue, Price, Value5, Value6, Value7, Value8, Value9, Value10, Value11, Value12, Value13, Value14 ) " +
                                    "VALUES (\'" + SqlText(Struct_SqlMessage.Sql_IP) + "\',\'" + SqlText(Struct_SqlMessage.Sql_DataBase) + "\',\'" + SqlText(CommonVariable.OpenID) + "\',\'NewBill_Value\',\'\',\'YES\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\')";
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Transit, SaveDBstr, false, 60, false, true);
                    }
                    catch { }
                    CommonVariable.Temporary_NewBill_BackUp = true;
                }

                kll = "";
                kll = FunctionSet.Get_DefValue("Change_Value").ToString().Trim();
                if (kll == "YES")
                {
                    CommonVariable.Temporary_Change_BackUp = true;
                }
                else if (kll == "")
                {
                    try
                    {
                        string SaveDBstr = "INSERT INTO Temporary_Check (SQLIP, [Database], FormPTName, IDValue, BillValue, Price, Value5, Value6, Value7, Value8, Value9, Value10, Value11, Value12, Value13, Value14 ) " +
                                    "VALUES (\'" + SqlText(Struct_SqlMessage.Sql_IP) + "\',\'" + SqlText(Struct_SqlMessage.Sql_DataBase) + "\',\'" + SqlText(CommonVariable.OpenID) + "\',\'Change_Value\',\'YES\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\')";
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Transit, SaveDBstr, false, 60, false, true);
                    }
                    catch { }
                    CommonVariable.Temporary_Change_BackUp = true;
                }
                else
                {
                    CommonVariable.Temporary_Change_BackUp = false;
                }

                kll = "";
                kll = FunctionSet.Get_DefValue("Check_Value").ToString().Trim();
                if (kll == "YES")
                {
                    CommonVariable.Temporary_Check_BackUp = true;
                }
                else if (kll == "")
                {

                    try
                    {
                        string SaveDBstr = "INSERT INTO Temporary_Check (SQLIP, [Database], FormPTName, IDValue, BillValue, Price, Value5, Value6, Value7, Value8, Value9, Value10, Value11, Value12, Value13, Value14 ) " +
                                    "VALUES (\'" + SqlText(Struct_SqlMessage.Sql_IP) + "\',\'" + SqlText(Struct_SqlMessage.Sql_DataBase) + "\',\'" + SqlText(CommonVariable.OpenID) + "\',\'Check_Value\',\'YES\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\',\'\')";
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Transit, SaveDBstr, false, 60, false, true);
                    }
                    catch { }
                    CommonVariable.Temporary_Check_BackUp = true;
                }
                else
                {
                    CommonVariable.Temporary_Check_BackUp = false;
                }

                // Navigation is posted to the UI thread because this method runs on a worker task.
                this.RunOnUiThread(() =>
                {
                    Func_NextForm(context);
                });

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(context, ex, "", "", "", true);
            }

            // Runs whether or not login succeeded, so the progress dialog always closes; on
            // success the navigation was queued first, before this dismissal.
            this.RunOnUiThread(() =>
            {
                try
                {
                    if (progressDialog != null) { progressDialog.Dismiss(); }
                }
                catch { }
            });
        }
        /// <summary>
        /// 轉換頁面(子類別用)
        /// </summary>
        private void Func_NextForm(Context context)
        {
            // With a hook, the hook decides the next activity; otherwise Main_Frm_Old opens.
            // Either way this activity finishes, so it leaves the back stack.
            if (userLoginActivity != null) { userLoginActivity.GoTo_NextActivity(context); Finish(); }
            else { StartActivity(typeof(Main_Frm_Old)); Finish(); }
        }
        /// <summary>
        /// 顯示登入中畫面並開始登入
        /// </summary>
        /// <param name="key0"></param>
        private void Func_login(string key0)
        {
            // Shows a non-cancelable progress dialog and runs Enter_Login on a task so the
            // database work stays off the UI thread; Enter_Login dismisses the dialog when it
            // ends. The cancel button only clears isContinue.
            progressDialog = new User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog);
            isContinue = true;
            progressDialog.SetTitle("系統提示");
            progressDialog.SetMessage("系統登入中請稍候...");
            progressDialog.SetButton("取消", new System.EventHandler((sender12, e12) => { 
                try {
                    isContinue = false;
                }catch {
                }
            }));
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            Task.Factory.StartNew(() => {
                this.Enter_Login(this, key0);
            });
        }
        /// <summary>
        /// 回傳伺服器設置變更
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Request code 0 is the server settings screen. Only an IsView extra of true triggers
            // the reload, and a null data intent throws and is ignored.
            switch (requestCode)
            {
                case 0: //對應Main.cs裡的myintent5
                    try
                    {
                        if (data.GetBooleanExtra("IsView", false)) //Server_Activity是否有更動過伺服器設定值(IP or PORT)
                        {
                            // After reconnecting, the user-table names are re-read, and the screen
                            // returns to local mode and reloads its lists from SQLite.
                            User_ChangeClass.ReloadDB(this);   //重新扣押DB
                            //讀取User資料表
                            userTableName = FunctionSet.Get_SystemValue("Get_Name_FormUser").ToString();
                            userColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_User").ToString();
                            pwColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_Pw").ToString();
                            openColumnName = FunctionSet.Get_SystemValue("Get_Name_ColumnName_Open").ToString();
                            pwStoreType = FunctionSet.Get_SystemValue("Get_Pw_StoreType").ToString();
                            CommonVariable.System_IsPDA = false;
                            Btn_State.Checked = false;
                            Read_Android_Books();
                        }
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// 切換使用者登入
        /// </summary>
        /// <param name="e"></param>
        public virtual void User_Selected(object e)
        {
            // e is a list position or null; null keeps Select_User_Index, which Books_Selected and
            // the user picker set before calling. The password box is cleared and then refilled
            // from User_OldPassWord. It can run on a worker thread, so every view change is posted
            // to the UI thread.
            try
            {
                int index = -1;
                if (e != null)
                {
                    RunOnUiThread(() => {
                        Main_ETxt_User.Text = userNames[Convert.ToInt32(e)].ToString();
                        Main_ETxt_User.Tag = Convert.ToInt32(e);
                    });
                     
                    Select_User_Index = Convert.ToInt32(e);
                    index = Convert.ToInt32(e);
                }
                else
                {
                    index = Select_User_Index;
                }
                             
                this.RunOnUiThread(() => {
                    ETxt_Pw.Text = "";
                });

                // The remembered password is looked up by the user ID (the pwColumnName value),
                // matching the User_Code written by the login handler. A missing record gives an
                // empty string through Convert.ToString.
                if (index >= 0 && Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Default, "SELECT COUNT(*) FROM User_OldPassWord", false, 60, false, true)) > 0)
                {
                    string key = DT_User.Rows[index][pwColumnName].ToString();
                    string UserPw = Convert.ToString(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Default, "SELECT Old_PassWord FROM User_OldPassWord WHERE User_Code = '" + SqlText(key) + "'", false, 60, false, true));
                    RunOnUiThread(() => {
                        ETxt_Pw.Text = UserPw;
                        this.ETxt_Pw.Selected = true;
                        this.ETxt_Pw.RequestFocus();
                        try
                        {
                            // A non-empty remembered password ticks the save checkbox.
                            if (UserPw != "")
                            {
                                this.Btn_SavePW.Checked = true;
                            }
                        }
                        catch { }


                    });
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "載入使用者發生錯誤！", "", true);
            }
        }
        /// <summary>
        /// 切換使用者登入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void User_Selected_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Adapts the list dialog's item click to User_Selected with the clicked position.
            if (e != null) { User_Selected(e.Position); }
            else { User_Selected(null); }
        }

        /// <summary>
        /// 切換資料庫選單
        /// </summary>
        /// <param name="e"></param>
        public virtual void Books_Selected(object e)
        {
            // e is a book list position, or null to use the database name already in the box; an
            // empty name stops here. The method rebuilds DT_User for that book, filters it,
            // refreshes userNames and userShowNames, preselects a user and calls
            // User_Selected(null). It runs on the UI thread from Read_Android_Books and on the
            // reader thread from Read_SqlServer_Books, which is why view updates are posted.
            try
            {
                //切换資料庫选单时，把User的选单值归零
                Select_User_Index = -1;
                this.RunOnUiThread(() =>
                {
                    Main_ETxt_User.Text = "";
                });

                string DB1 = "";
                if (e != null)
                {
                    Select_Books_Index = Convert.ToInt32(e);
                    DB1 = bookNames[Select_Books_Index].ToString();
                    this.RunOnUiThread(() =>
                    {
                        Main_ETxt_Books.Text = bookNames[Convert.ToInt32(e)].ToString();
                    });
                }
                else
                {
                    DB1 = Main_ETxt_Books.Text;
                }

                if (DB1 == "")
                {
                    return;
                }

                if (DT_User != null) { DT_User.Dispose(); }
                DT_User = new DataTable();
                if (!CommonVariable.System_IsPDA)  //由於僅限server登入才可切換資料庫，因此在server切換資料庫時，先行更換IP:Port
                {
                    // With an account table, the real database name is looked up on the prefix
                    // connection in one of three ways: by the default account query; straight from
                    // the book row when the hook's query contains [DES1] in any case; or by
                    // querying the hook's table. A non-empty result replaces Sql_DataBase and the
                    // shared SqlConn.
                    if (User_ChangeClass.Books_IsAccountDB())    //切換到此DB的SQL IP/PORT
                    {   //客戶端資料庫訊息單出後，再去抓其他件DB的資料庫
                        SqlConnection connection = new SqlConnection(FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_Prefix, "", "", "", "", true));
                        string Des1 = "";
                        string DBValue = "";
                        if (userLoginActivity != null) { DBValue = userLoginActivity.Other_BooksSqlStr(this); }
                        if (DBValue == "")
                        {
                            Des1 = (FunctionSet.SqlServer_ExecuteScalar(null, connection, "SELECT " + CommonVariable.DataBase_ColumnName + " FROM " + CommonVariable.AccountTable + " WHERE  " + CommonVariable.DataBase_ColumnName + " = '" + SqlText(DT_Book.Rows[Select_Books_Index][CommonVariable.DataBase_ColumnName].ToString()) + "'", true, 60, false)).ToString();
                        }
                        else if (DBValue.ToUpper().Contains("[DES1]"))
                        {
                            Des1 = DT_Book.Rows[Select_Books_Index][CommonVariable.DataBase_ColumnName].ToString();
                        }
                        else
                        {
                            Des1 = (FunctionSet.SqlServer_ExecuteScalar(null, connection, "SELECT " + CommonVariable.DataBase_ColumnName + " FROM " + DBValue + " WHERE  " + CommonVariable.DataBase_ColumnName + " = '" + SqlText(DT_Book.Rows[Select_Books_Index][CommonVariable.DataBase_ColumnName].ToString()) + "'", true, 60, false)).ToString();
                        }

                        connection.Close();
                        connection.Dispose();
                        if (Des1 != "")
                        {
                            Struct_SqlMessage.Sql_DataBase = Des1;
                            DataBaseConnection.SqlConn = new SqlConnection(FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
                        }
                    }

                    //先判斷是否以ID為登入，再判斷是否為特別的dbname
                    string USerSqlStr = userTableName + "  " + userSqlFilter;
                    // The user query defaults to userTableName followed by userSqlFilter. The hook
                    // can replace it, with the flag true on this server path and false on the
                    // local one, and a blank replacement falls back to the default.
                    try
                    {
                        if (userLoginActivity != null) { USerSqlStr = userLoginActivity.Other_UserSqlStr(this, userTableName, true); }
                        if (string.IsNullOrWhiteSpace(USerSqlStr)) { USerSqlStr = userTableName + "  " + userSqlFilter; }
                    }
                    catch
                    {
                    }
                    DT_User = FunctionSet.SqlServer_ExecuteFill(null, null, USerSqlStr, false, "", 60, false);
                }
                else    //讀取Android端的帳號資訊
                {
                    string USerSqlStr = userTableName + "  " + userSqlFilter;
                    try
                    {
                        if (userLoginActivity != null) { USerSqlStr = userLoginActivity.Other_UserSqlStr(this, userTableName, false); }
                        if (string.IsNullOrWhiteSpace(USerSqlStr)) { USerSqlStr = userTableName + "  " + userSqlFilter; }
                    }
                    catch
                    {
                    }
                    DT_User = FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Default, USerSqlStr, false, "", 60, false, true);
                }
                // ACCSETID needs a valid Select_Books_Index; when none is set the lookup throws
                // and ACCSETID keeps its previous value.
                try
                {
                    CommonVariable.ACCSETName = Main_ETxt_Books.Text;
                    CommonVariable.ACCSETID = DT_Book.Rows[Select_Books_Index][CommonVariable.DataBase_IDName].ToString();
                }
                catch { }
                // A failed read keeps pdaConfigTable from the previous selection.
                try
                {
                    pdaConfigTable = FunctionSet.ExecuteFill(this, "SELECT * FROM " + CommonVariable.PDATable_Name + "  ", null, false, false);
                }
                catch { }

                try
                {
                    // Users are limited to the User_ID values of configuration rows whose
                    // Price_Column is blank. Rows A (blank), B (Cost) and C (blank) give 'A','C',
                    // which keeps only DT_User rows whose pwColumnName value is A or C; when no
                    // row is blank, no filter applies.
                    if (pdaConfigTable != null && pdaConfigTable.Rows.Count > 0)
                    {
                        string TypeString = "";
                        for (int i = 0; i < pdaConfigTable.Rows.Count; i++)
                        {
                            if (pdaConfigTable.Rows[i]["Price_Column"].ToString().Trim() == "")
                            {
                                if (TypeString == "")
                                {
                                    TypeString = "'" + pdaConfigTable.Rows[i]["User_ID"].ToString().Trim() + "'";
                                }
                                else
                                {
                                    TypeString = TypeString + ",'" + pdaConfigTable.Rows[i]["User_ID"].ToString().Trim() + "'";
                                }
                            }
                        }

                        if (TypeString != "")
                        {
                            DT_User.DefaultView.RowFilter = "  " + pwColumnName + " in (" + TypeString + ")";
                            DT_User = DT_User.DefaultView.ToTable();
                        }
                    }
                }
                catch { }

                // The name arrays default to one empty entry, so an empty user table still leaves
                // them with one blank item rather than none.
                userNames = new string[1];
                userNames[0] = "";
                userShowNames = new string[1];
                userShowNames[0] = "";

                if (DT_User == null)
                {
                    this.RunOnUiThread(() =>
                    {
                        FunctionSet.MessgeError(this, null, "讀取使用者資料錯誤！", "", "", true);
                    });
                    DT_User = new DataTable();
                }

                if (DT_User.Rows.Count > 0)
                {
                    userNames = new string[DT_User.Rows.Count];
                    userShowNames = new string[DT_User.Rows.Count];
                }

                // Preselection: the first row is chosen, and a row whose name equals the saved
                // User_Login replaces it. Each choice posts the text to the UI thread and then
                // pauses the calling thread for 100 ms.
                string Def_User = FunctionSet.ReadLoginSetValue(null, "User_Login", "");
                for (int i = 0; i < DT_User.Rows.Count; i++)
                {
                    userNames[i] = DT_User.Rows[i][userColumnName].ToString();
                    userShowNames[i] = DT_User.Rows[i][userColumnName].ToString();

                    // With a code column set and present, the shown name becomes code-name, such
                    // as A01-Tom, while userNames keeps Tom; Main_ETxt_User_Click splits it back.
                    try { if (UserCode_ColumnName != "" && DT_User.Columns.Contains(UserCode_ColumnName)) { userShowNames[i] = DT_User.Rows[i][UserCode_ColumnName].ToString() + "-" + DT_User.Rows[i][userColumnName].ToString(); } } catch { }

                    if (i == 0)
                    {
                        Select_User_Index = 0;
                        String UserStr = userNames[i].ToString();
                        this.RunOnUiThread(() =>
                        {
                            Main_ETxt_User.Text = UserStr;
                        });
                        Java.Lang.Thread.Sleep(100);
                    }
                    if (Def_User == userNames[i].ToString())
                    {
                        Select_User_Index = i;
                        this.RunOnUiThread(() =>
                        {
                            Main_ETxt_User.Text = Def_User;
                            Main_ETxt_User.Tag = i;
                        });
                        Java.Lang.Thread.Sleep(100);
                    }
                }

                // Loads the remembered password for whichever index was preselected.
                User_Selected(null);
            }
            catch (Exception ex)
            {
                this.RunOnUiThread(() =>
                {
                    FunctionSet.MessgeError(this, ex, "", "載入使用者發生錯誤！", "", true);
                });
            }
        }

        /// <summary>
        /// 切換資料庫選單
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Books_Selected_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Adapts the book list dialog's click; a null event reloads users for the name already
            // in the box.
            if (e == null)
            {
                Books_Selected(null);
                return;
            }
            Books_Selected(e.Position);
        }


        //被动式讀取使用者資料,用於本機文件DB
        public void Read_Android_Books()
        {
            try
            {
                // Called on the UI thread at startup, on a switch to local mode and after the
                // server settings change. Both indexes are reset so nothing from the previous
                // source stays selected.
                Select_Books_Index = -1;
                Select_User_Index = -1;

                //如果轉Server狀態後，帳號不需要切換，則直接塞帳號，與系統資料庫一樣
                if (!User_ChangeClass.Books_IsAccountDB())
                {
                    // Without an account table there is one book, the configured Sql_DataBase, and
                    // Books_Selected(null) loads its users from the text just set;
                    // Select_Books_Index stays -1.
                    Main_ETxt_Books.Text = Struct_SqlMessage.Sql_DataBase;
                    Select_User_Index = 0;
                    bookNames = new string[1];
                    bookNames[0] = Struct_SqlMessage.Sql_DataBase;
                    //讀取使用者代號
                    Books_Selected(null);
                    return;
                }

                //切換Android端資料庫
                if (DT_Book != null) { DT_Book.Dispose(); }
                DT_Book = new DataTable();
                // Reads the locally stored account table, filtered by CommonVariable.DataRuse.
                DT_Book = FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Default, "SELECT * FROM " + CommonVariable.AccountTable + "  " + CommonVariable.DataRuse, false, "", 60, false, true);

                //輸入帳號
                if (DT_Book != null && DT_Book.Rows.Count > 0)
                {
                    // The first book is the default, and the one matching the saved
                    // User_Login_DataBase replaces it. Only that saved match switches Sql_DataBase
                    // to its DataBase_ColumnName value and rebuilds SqlConn; the first-row default
                    // keeps the current database. With no rows, nothing is selected and users are
                    // not loaded.
                    bookNames = new string[DT_Book.Rows.Count];
                    string textValue = FunctionSet.ReadLoginSetValue(this, "User_Login_DataBase", "");
                    for (int i = 0; i < DT_Book.Rows.Count; i++)
                    {
                        bookNames[i] = DT_Book.Rows[i][CommonVariable.DataBase_ShowName].ToString();
                        if (i == 0)
                        {
                            Main_ETxt_Books.Text = bookNames[i].ToString();
                            Select_Books_Index = 0;
                        }

                        if (textValue == bookNames[i].ToString())
                        {
                            Main_ETxt_Books.Text = textValue;
                            Select_Books_Index = i;
                            string kks = FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.Default, "SELECT " + CommonVariable.DataBase_ColumnName + " FROM " + CommonVariable.AccountTable + " WHERE  " + CommonVariable.DataBase_ShowName + " = '" + SqlText(textValue) + "'", true, 60, false, true).ToString();
                            //讀取使用者代號
                            if (kks != "")
                            {
                                Struct_SqlMessage.Sql_DataBase = kks;    //因為SQL_DataBase是依使用者與Account table組合而成，在此讀取Account table, 以切換到要使用的DB
                                DataBaseConnection.SqlConn = new SqlConnection(FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "", "", "", "", false));
                            }
                        }
                    }
                    Books_Selected(null);   //讀取使用者代號
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "初始化發生錯誤！", "", true);
            }
        }

        /// <summary>
        /// 讀取SqlServer DBList - 線上讀取
        /// </summary>
        public void Read_SqlServer_Books()
        {
            // Runs on connectThread. Every early exit throws an Exception with the message 中斷. The
            // catch uses that text to end quietly and shows an error for anything else, and in
            // both cases closes the dialog and sets the mode flag back to local (System_IsPDA
            // true).
            try
            {
                Btn_State.Checked = true;   //預設客戶端有連線
                //1)檢查是否有連線
                if (!FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
                {
                    // An unreachable server shows its message on the UI thread and then stops
                    // through the 中斷 path, so no second error appears.
                    this.RunOnUiThread(() =>
                    {
                        MessageError_Login();
                    });
                    throw new Exception("中斷");
                }
                // isContinue is cleared by the dialog's cancel button and checked between steps,
                // so a cancel takes effect at the next check, not in the middle of a query.
                if (!isContinue)
                {
                    throw new Exception("中斷");
                }
                Select_Books_Index = -1;
                Select_User_Index = -1;
                //2)檢查是否為讀取客戶端版本(有帳號設定檔)
                if (!User_ChangeClass.Books_IsAccountDB())
                {
                    // A single-database setup selects the configured database and loads its users
                    // straight away.
                    Select_Books_Index = 0;
                    this.RunOnUiThread(() =>
                    {
                        Main_ETxt_Books.Text = Struct_SqlMessage.Sql_DataBase;
                    });
                    //讀取使用者代號
                    Books_Selected(null);
                }
                else
                {
                SqlConnection M_Connection = new SqlConnection(FunctionSet.ReturnConnect_String(Struct_SqlMessage.Sql_Prefix, "", "", "", "", true));

                //3)切換Server端的資料庫
                if (DT_Book != null) { DT_Book.Dispose(); }
                DT_Book = new DataTable();
                if (!isContinue)
                {
                    throw new Exception("中斷");
                }
                string dtV = "";
                // The hook's book query, when non-empty, replaces the default account table query.
                if (userLoginActivity != null) { dtV = userLoginActivity.Other_BooksSqlStr(null); }
                if (dtV != "")
                {
                    DT_Book = FunctionSet.SqlServer_ExecuteFill(null, M_Connection, dtV, true, "", 60, false);
                }
                else
                {
                    DT_Book = FunctionSet.SqlServer_ExecuteFill(null, M_Connection, "SELECT * FROM " + CommonVariable.AccountTable + "  " + CommonVariable.DataRuse, true, "", 60, false);
                }
                M_Connection.Close();
                M_Connection.Dispose();

                if (!isContinue)
                {
                    throw new Exception("中斷");
                }

                if (DT_Book != null && DT_Book.Rows.Count > 0)
                {
                    bookNames = new string[DT_Book.Rows.Count];
                    string Def_DB = FunctionSet.ReadLoginSetValue(null, "User_Login_DataBase", "");
                    if (!isContinue)
                    {
                        throw new Exception("中斷");
                    }
                    // Mirrors the server account list into SQLite. Existing rows are deleted, a
                    // CREATE statement built from DT_Book's columns is run, and every row is
                    // inserted with parameters. TableToCreateTableStr fills ColumnSet and
                    // ColumnType by reference, and ColumnSet gives the column order used below.
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.DataBase, "DELETE FROM " + CommonVariable.AccountTable, false, 60, false, true);
                    if (!isContinue)
                    {
                        throw new Exception("中斷");
                    }
                    //依客戶端規格，由Sever 端Table定義Sqlite的Table2
                    System.Collections.Generic.List<string> ColumnSet = new System.Collections.Generic.List<string>();
                    System.Collections.Generic.List<string> ColumnType = new System.Collections.Generic.List<string>();
                    string SQLDN = FunctionSet.TableToCreateTableStr(null, DT_Book, CommonVariable.AccountTable, "", ref ColumnSet, ref ColumnType, true, false);
                    FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.DataBase, SQLDN, true, 60, false, true);
                    //讀取Server端資料庫管理，Table1，並寫到Sqlite的Table2.
                    string Str1 = "";
                    string Str2 = "";
                    if (!isContinue)
                    {
                        throw new Exception("中斷");
                    }
                    // Builds the column list and the parameter list together; for columns A and B
                    // in table T the command becomes " INSERT INTO T( A , B ) VALUES  (@A ,@B )".
                    for (int i = 0; i < ColumnSet.Count; i++)
                    {
                        if (Str1 == "")
                        {
                            Str1 = " " + ColumnSet[i].ToString() + " ";
                        }
                        else
                        {
                            Str1 = Str1 + ", " + ColumnSet[i].ToString() + " ";
                        }

                        if (Str2 == "")
                        {
                            Str2 = " (@" + ColumnSet[i].ToString();
                        }
                        else
                        {
                            Str2 = Str2 + " ,@" + ColumnSet[i].ToString();
                        }
                    }

                    SqliteCommand sqliteCommand = new SqliteCommand("", DataBaseConnection.SqliteConn);
                    sqliteCommand.CommandText = " INSERT INTO " + CommonVariable.AccountTable + "(" + Str1 + ") VALUES " + Str2 + " )";

                    // Parameters are cleared for each row and bound using each column's .NET type
                    // name in upper case, such as STRING or INT32, as passed to
                    // FunctionSet.SetSqliteParameters.
                    for (int i = 0; i < DT_Book.Rows.Count; i++)
                    {
                        sqliteCommand.Parameters.Clear();
                        for (int j = 0; j < ColumnSet.Count; j++)
                        {
                            string Col = ColumnSet[j].ToString();
                            string ColType = DT_Book.Columns[Col].DataType.Name;
                            var Value = DT_Book.Rows[i][Col];
                            FunctionSet.SetSqliteParameters(sqliteCommand, Col, ColType.ToUpper(), Value, "", false);
                        }
                        sqliteCommand.ExecuteNonQuery();
                    }
                    sqliteCommand.Dispose();
                    ColumnSet.Clear();

                    if (!isContinue)
                    {
                        throw new Exception("中斷");
                    }

                    //讀取備定的第一筆當預設值
                    for (int i = 0; i < DT_Book.Rows.Count; i++)
                    {
                        // Same preselection as the local path: the first book, then the saved
                        // User_Login_DataBase. Sql_DataBase is not switched here, because
                        // Books_Selected looks up the real name on this path.
                        bookNames[i] = DT_Book.Rows[i][CommonVariable.DataBase_ShowName].ToString();
                        if (i == 0)
                        {
                            Select_Books_Index = 0;
                            string Book = bookNames[i].ToString();
                            this.RunOnUiThread(() =>
                            {
                                Main_ETxt_Books.Text = Book;
                            });
                            Java.Lang.Thread.Sleep(100);
                        }

                        if (Def_DB == bookNames[i].ToString())
                        {
                            Select_Books_Index = i;
                            this.RunOnUiThread(() =>
                            {
                                Main_ETxt_Books.Text = Def_DB;
                            });
                            Java.Lang.Thread.Sleep(100);
                        }
                    }
                    if (!isContinue)
                    {
                        throw new Exception("中斷");
                    }
                    Books_Selected(null);   //讀取使用者代號
                }
                }
                // On success the dialog is dismissed and the field set to null, so later null
                // checks skip it.
                this.RunOnUiThread(() =>
                {
                    if (progressDialog != null)
                    {
                        progressDialog.Dismiss(); progressDialog = null;
                    }

                });
            }
            catch (Exception ex)
            {
                // On failure or cancel the mode flag falls back to local; errors other than 中斷 are
                // shown.
                this.RunOnUiThread(() =>
                {
                    if (progressDialog != null)
                    {
                        progressDialog.Dismiss(); progressDialog = null;
                    }
                    CommonVariable.System_IsPDA = true;
                    Btn_State.Checked = true;  //預設客戶端有連線
                    if (ex.Message != "中斷")
                    {
                        FunctionSet.MessgeError(this, ex, "", "初始化發生錯誤！", "", true);
                    }
                });

            }
        }

        void Main_ETxt_User_Click(object sender, EventArgs e)
        {
            // Opens the searchable user picker; nothing opens while DT_User has no rows.
            if (DT_User.Rows.Count <= 0)
            {
                return;
            }

            //隱藏鍵盤
            InputMethodManager MyInputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            MyInputManager.HideSoftInputFromWindow(Main_ETxt_User.WindowToken, HideSoftInputFlags.None);
            MyInputManager.Dispose();

            //User View and event.
            LinearLayout linearlay = new LinearLayout(this);
            // Inflates the picker layout, then styles it and adds CommonVariable.System_TextSize
            // to each text size; the margins and widths are scaled through GetAndroid_Height and
            // GetAndroid_Width.
            View dialog_view = base.LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, linearlay, false);  //新增整個畫面樣式
            Button Dialog_Btn = dialog_view.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);            
            EditText Dialog_Text = dialog_view.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
            ListView Dialog_ListView = dialog_view.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
            TextView Lable_Text = dialog_view.FindViewById<TextView>(Resource.Id.textView4);

            ((View)(Lable_Text.Parent)).SetBackgroundResource(Resource.Drawable.Layout_ALL);
            ((View)(Lable_Text.Parent)).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);

            linearlay.SetBackgroundColor(Android.Graphics.Color.White);

            Dialog_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
            Dialog_Btn.SetTextColor(Color.White);

            //调整搜索Button距离
            ((ViewGroup.MarginLayoutParams)(Dialog_Btn.LayoutParameters)).SetMargins(2, 2, 2, 2);
            Dialog_Btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);

            Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
            Dialog_Text.SetTextColor(CommonVariable.EditTextColor);
            Lable_Text.SetTextColor(CommonVariable.LabTextColor);


            Dialog_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + CommonVariable.System_TextSize;
            Dialog_Btn.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_Btn.TextSize) + CommonVariable.System_TextSize;
            Lable_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Lable_Text.TextSize) + CommonVariable.System_TextSize;

            string lab1 = "使用者";


            User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
            ShowList.SetTitle("請選擇" + lab1 + "帳號");
            ShowList.SetMessageView(dialog_view);
            // The dialog's button clears the user text and its tag instead of keeping the earlier
            // choice.
            ShowList.SetButton1("取消清除", new System.EventHandler((sender1, e1) => { Main_ETxt_User.Text = ""; Main_ETxt_User.Tag = ""; }));
            ShowList.Show();

            // Search keeps the userShowNames entries that contain the trimmed text,
            // case-sensitive, or all entries when the box is empty. With no match the list is
            // emptied and a toast is shown.
            Dialog_Btn.Click += delegate (object ss, EventArgs ee)    //搜尋btn
            {
                try
                {
                    InputMethodManager MyInputManager1 = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    MyInputManager1.HideSoftInputFromWindow(Dialog_Text.WindowToken, HideSoftInputFlags.None);
                    MyInputManager1.Dispose();

                    //做篩選
                    List<string> ShowStr = new List<string>();
                    for (int i = 0; i < userShowNames.Length; i++)
                    {
                        if (Dialog_Text.Text.Trim() != "")
                        {
                            if (userShowNames[i].ToString().Contains(Dialog_Text.Text.Trim()))
                            {
                                ShowStr.Add(userShowNames[i].ToString());
                            }
                        }
                        else
                        {
                            ShowStr.Add(userShowNames[i].ToString());
                        }


                    }


                    //建立內容
                    List<ComBoxItemData> itemsI = new List<ComBoxItemData>();
                    for (int i = 0; i < ShowStr.Count; i++)
                    {
                        ComBoxItemData item = new ComBoxItemData();
                        item.ItemText = ShowStr[i].ToString();
                        item.TagString = ShowStr[i].ToString();
                        itemsI.Add(item);
                    }
                    ComboxItemAdapter CommboxAdapterI = new ComboxItemAdapter(this, itemsI);
                    CommboxAdapterI.Text_Size = CommboxAdapterI.Text_Size + CommonVariable.System_TextSize;
                    Dialog_ListView.Adapter = CommboxAdapterI;

                    if (ShowStr.Count == 0)
                    {
                        Dialog_ListView.Adapter = null;
                        Android.Widget.Toast.MakeText(this, "查無資料存在！", Android.Widget.ToastLength.Short).Show();
                    }
                }
                catch { }
            };

            // When a code column is set, a pick writes the second '-'-separated part as the user
            // name, so A01-Tom gives Tom. The matching row needs the code to equal the part before
            // '-' and the name to equal that user name, or the name to equal the whole item text,
            // which covers names containing '-'. Without a match Select_User_Index keeps its old
            // value.
            Dialog_ListView.ItemClick += delegate (object ss, AdapterView.ItemClickEventArgs ee)
            {
                //取出物件
                ComBoxItemData CB_Item = ((ComboxItemAdapter)Dialog_ListView.Adapter)[ee.Position];

                Main_ETxt_User.Text = CB_Item.ItemText;
                try
                {
                    if (UserCode_ColumnName != "" && CB_Item.ItemText.Contains("-")) { Main_ETxt_User.Text = CB_Item.ItemText.Split('-')[1].ToString(); }
                }
                catch
                {
                    Main_ETxt_User.Text = CB_Item.ItemText;
                }

                if (Main_ETxt_User.Text != "")  //撈取出使用者帳號
                {
                    for (int i = 0; i < DT_User.Rows.Count; i++)
                    {
                        Boolean b1 = true;  //檢查code
                        Boolean b2 = true;  //檢查名稱
                        if (UserCode_ColumnName != "" && DT_User.Columns.Contains(UserCode_ColumnName) && CB_Item.ItemText.Contains("-") && DT_User.Rows[i][UserCode_ColumnName].ToString().Trim() != CB_Item.ItemText.Split('-')[0].ToString().Trim())
                        {
                            b1 = false;
                        }

                        if (DT_User.Rows[i][userColumnName].ToString().Trim() != Main_ETxt_User.Text.Trim())
                        {
                            b2 = false;
                        }

                        if (DT_User.Rows[i][userColumnName].ToString().Trim() == CB_Item.ItemText.Trim())
                        {
                            b2 = true;
                        }

                        if (b2 && b1)
                        {
                            Select_User_Index = i;
                            break;
                        }
                    }
                    User_Selected(null);
                }
                ShowList.Dismiss();
            };

            // The list starts with every entry of userShowNames before any search.
            try
            {
                List<ComBoxItemData> itemsI = new List<ComBoxItemData>();
                for (int i = 0; i < userShowNames.Length; i++)
                {
                    ComBoxItemData item = new ComBoxItemData();
                    item.ItemText = userShowNames[i].ToString();
                    item.TagString = userShowNames[i].ToString();
                    itemsI.Add(item);
                }
                ComboxItemAdapter CommboxAdapterI = new ComboxItemAdapter(this, itemsI);
                CommboxAdapterI.Text_Size = CommboxAdapterI.Text_Size + CommonVariable.System_TextSize;
                Dialog_ListView.Adapter = CommboxAdapterI;
            }
            catch { }


        }

        /// <summary>
        /// Android出現錯誤訊息 - 重新讀取回Android端版本
        /// </summary>
        void MessageError_Login()
        {
            // Called on the UI thread when the server ping fails; it closes the search dialog
            // before showing the message.
            if (progressDialog != null)
            {
                progressDialog.Dismiss();
            }

            FunctionSet.MessgeError(this, null, "伺服器未開啟或未連線狀態！", "", "", true);
        }

        /// <summary>
        /// 顯示上方下拉選單
        /// </summary>
        /// <param name="e"></param>
        private void ShowTopMenu(Android.Views.View e)
        {
            try
            {
                // The popup is built once and reused. Its single item, id 1, shows the app version
                // and program name, and popupMenu_MenuItemClick handles it.
                if (topPopupMenu == null)
                {
                    topPopupMenu = new PopupMenu(this, e);

                    topPopupMenu.Menu.AddSubMenu(1, 1, 0, CommonVariable.Android_AP_Version + "/" + CommonVariable.PDAName_ProgramName);

                    topPopupMenu.MenuItemClick += popupMenu_MenuItemClick;
                }

                if (topPopupMenu != null)
                {
                    topPopupMenu.Show();
                }

            }
            catch
            { }

        }

        public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            // Item id 1 opens VersionUp_Activity with an empty bundle; other ids do nothing, and
            // because the method is virtual a subclass can handle more items.
            int i = e.Item.ItemId;
            switch (i)
            {
                case 1:
                    try
                    {
                        Bundle mainAct = new Bundle();
                        Intent Form1 = new Intent(this, typeof(VersionUp_Activity));
                        Form1.PutExtras(mainAct);
                        this.StartActivity(Form1);
                    }
                    catch
                    { }
                    break;
            }
        }
    }
}
