/*
 * Runs an Android login screen: the user picks an account set (a "book") and an operator, the
 * password is checked, and then per-user permission lists and defaults are loaded into shared
 * global state before control passes to the next activity. There are two modes, and both use the
 * same fields. Local mode reads the book and user lists from SQLite. Server mode runs
 * Read_SqlServer_Books on a background thread, copies the server's book table into SQLite and
 * updates the screen through RunOnUiThread. Both book readers fill BookNames, DT_Book and
 * BookIndex and then call Books_Selected, which fills DT_User and UserNames and ends in
 * User_Selected to prefill a stored password. An optional IUserLoginActivity implemented by a
 * subclass can replace titles, SQL text, password checks and the next screen.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Text;
using FentaRix;
using XH_Bill;
using SecureResources;
using static FentaRix.Global_Variables;

namespace XH_Login
{
    /// <summary>
    /// Base activity meant to be extended; when the concrete subclass also implements
    /// IUserLoginActivity, its hook methods are called at the points marked below, otherwise
    /// built-in defaults are used.
    /// </summary>
    public class LoginActivity : Activity
    {
        /// <summary>
        /// Holds this activity cast to IUserLoginActivity, or null when the subclass does not
        /// implement it; every hook call in the class is placed behind a null check of this field.
        /// </summary>
        private IUserLoginActivity _UserLoginActivit;
        private EditText Main_ETxt_Pw;
        private EditText Main_ETxt_User;
        private EditText Main_ETxt_Books;
        /// <summary>
        /// Parallel to the rows of DT_Book: BookNames[i] is the DataBase_ShowName of row i, and
        /// BookIndex points into both.
        /// </summary>
        private String[] BookNames;
        /// <summary>
        /// UserNames[i] holds the Account_Operator column of DT_User row i and is what the user
        /// field shows and what the default-operator check compares against.
        /// </summary>
        private String[] UserNames;
        /// <summary>
        /// Same index as UserNames, but shown in the picker; when UserCode_ColumnName names an
        /// existing column each entry becomes "code - name", which ed_UserName_Click later splits
        /// apart again.
        /// </summary>
        private String[] UserDisplayNames;
        private ImageView btn_pda;
        private CheckBox Main_SavePW_Btn;
        /// <summary>
        /// Loaded only while it is null inside Books_Selected, so the first table read is reused
        /// for every later book change in this activity.
        /// </summary>
        private DataTable ModuleTable;
        private TextView Title_TextView;
        private TextView Label_Books;
        private TextView Label_User;
        private TextView Label_Pw;
        /// <summary>
        /// Background thread that runs Read_SqlServer_Books; btn_pda_Click starts a new one only
        /// when none exists or the previous one is not in the Running state.
        /// </summary>
        private System.Threading.Thread ReadBooks_Thread;
        /// <summary>
        /// Created and shown in btn_pda_Click before the server read starts; the worker thread
        /// dismisses it through RunOnUiThread and sets it back to null when it finishes or fails.
        /// </summary>
        private User_ProgressBarDialog progressBarDialog1;
        /// <summary>
        /// Lazily filled from the "Dataset_ESQ_Module" XML in Enter_Login, Books_Selected and
        /// btn_Login_Click, whichever needs it first, and kept for the rest of the activity.
        /// </summary>
        private DataSet Esq_XH_HJM_init;

        /// <summary>
        /// Sets up the window, binds the optional hook, wires the controls and loads local books,
        /// then picks local or server mode from the value saved at the last successful login.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // The window feature must be requested before SetContentView, because Android does not
            // allow window features to be changed once content has been added.
            base.OnCreate(bundle);

            //无标题
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(FentaRix.Resource.Layout.Login_Layout2018);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            #region  判断系统设置参数，如果系统已设置用户设置*/
            try
            {
                // The type test keeps the cast from throwing when the subclass does not implement
                // the interface, so _UserLoginActivit stays null and the built-in defaults apply.
                if (this is IUserLoginActivity)
                {
                    _UserLoginActivit = (IUserLoginActivity)this;
                }
            }
            catch
            {
            }
            #endregion
            //只有指定系统才开放授权功能*/
            try
            {
                // The authorization-reset button is wired only when IsSISS_System returns true; on
                // other systems tapping it does nothing.
                if (User_ChangeClass.IsSISS_System())
                {
                    FindViewById<Button>(Resource.Id.MainContent_BtnRight).Click += btn_shouquan_Click;
                }
            }
            catch
            {
            }
            // Must run before the mode check below: it reads IsAllowPda from saved settings,
            // assigns btn_pda and attaches btn_pda_Click, and the CallOnClick call depends on all
            // three.
            MainContent_Cpntrol_Init_And_LoginSet();
            //调整登陆格式，只不过时既能单机，又能网络*/
            try
            {
                // The assignment is the inverse of the mode wanted, because the click that follows
                // flips it. A saved single space, written by Enter_Login after a server-mode
                // login, sets true; the click then turns it to false and starts the server read.
                // Any other value sets false; the click flips it to true and reloads the local
                // books.
                if (IsAllowPda == " ")
                {
                    Global_Variables.CommonVariable.System_IsPDA = true;
                }
                else
                {
                    Global_Variables.CommonVariable.System_IsPDA = false;
                }
                // CallOnClick runs the attached btn_pda_Click exactly as a tap would. By this
                // point the init method has already forced local mode and loaded the local lists,
                // so the screen is filled even if the server read later fails.
                btn_pda.CallOnClick();
            }
            catch (Exception)
            {
            }
        }

        #region 授权
        /// <summary>
        /// In local mode a message is shown first, but the reset dialog opens in both modes.
        /// </summary>
        private void btn_shouquan_Click(object sender, EventArgs e)
        {
            try
            {
                if (CommonVariable.System_IsPDA)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(3660), "", "", true);
                }
                ShowAuthorizeReset_Dialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the reset password from the PDA_Message SQLite store. If the query fails or
        /// returns an empty value it falls back to DecodeString(0), so the dialog always has a
        /// value to compare against.
        /// </summary>
        private void ShowAuthorizeReset_Dialog()
        {
            String modulePwd = "";
            try
            {
                modulePwd = ResourceStrings.DecodeString(0);
                // A zero count leads to adding the column_list column before the following queries
                // use the table.
                String str = "SELECT COUNT(column_list) FROM " + CommonVariable.PDATable_Name + " WHERE column_code ='a035'";
                if (Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.PDA_Message, str, false, 60, false, true)) == 0)
                {
                    str = "ALTER TABLE " + CommonVariable.PDATable_Name + "  ADD column_list ntext";
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.PDA_Message, str, false, 60, false, true);
                }
                //检查是否只存在一条初始数据，如果没有就要创建一条*/
                str = "SELECT COUNT(ID) FROM " + CommonVariable.PDATable_Name + @"";
                // When the table has no rows, one seed row is inserted, built from decoded text
                // around the current OpenID; SqlConvertSqlite rewrites the statement in place
                // through ref before it runs.
                if (Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.PDA_Message, str, false, 60, false, true)) == 0)
                {
                    str = ResourceStrings.DecodeString(534) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(724);
                    PubFunction.SqlConvertSqlite(ref str);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.PDA_Message, str, false, 60, false, true);
                }
                //取授权密码*/
                str = ResourceStrings.DecodeString(752);
                // ToString is called on the scalar result, and an empty string then falls through
                // to the default below.
                modulePwd = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.PDA_Message, str, false, 60, false, true).ToString();
                if (string.IsNullOrEmpty(modulePwd))
                {
                    modulePwd = ResourceStrings.DecodeString(0);
                }
            }
            catch (Exception)
            {
                modulePwd = ResourceStrings.DecodeString(0);
            }
            // Button1 has an empty handler and only closes the dialog; Button2 compares the
            // entered text with modulePwd using a plain, case-sensitive string comparison.
            User_Dialog Module_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
            Module_Dialog.SetDialogType(1, true, Android.Text.InputTypes.Null);
            Module_Dialog.IsPassWordType = true;
            Module_Dialog.SetTitle(ResourceStrings.DecodeString(874));
            Module_Dialog.SetButton1(ResourceStrings.DecodeString(912), delegate
            {

            });
            Module_Dialog.SetButton2(ResourceStrings.DecodeString(920), delegate
            {
                // A mismatch only shows a toast; the files and tables below are touched only after
                // an exact match.
                if (Module_Dialog.InputEdit.Text != modulePwd)
                {
                    Toast.MakeText(this, "密码错误!", ToastLength.Short).Show();
                }
                else
                {
                    try
                    {
                        // Removes the two saved files under CE_FileAddress_Path; failures are
                        // ignored, so the table clearing below still runs when a file is missing.
                        System.IO.File.Delete(CommonVariable.CE_FileAddress_Path + @"\savedata.dll");
                        System.IO.File.Delete(CommonVariable.CE_FileAddress_Path + @"\ServerIP.ini");
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The same decoded prefix is applied to five table names and then the
                        // trigger table is emptied. All of this shares one try block, so a failing
                        // statement skips the statements after it and the success toast.
                        FunctionSet.ExecuteNonQuery(this, ResourceStrings.DecodeString(16892) + CommonVariable.PDATable_Name, false, false, false);
                        FunctionSet.ExecuteNonQuery(this, ResourceStrings.DecodeString(16892) + CommonVariable.PDAModule_Android_Name, false, false, false);
                        FunctionSet.ExecuteNonQuery(this, ResourceStrings.DecodeString(16892) + CommonVariable.PDAPrice_Module_Name, false, false, false);
                        FunctionSet.ExecuteNonQuery(this, ResourceStrings.DecodeString(16892) + CommonVariable.PDAPrice_Module2_Name, false, false, false);
                        FunctionSet.ExecuteNonQuery(this, ResourceStrings.DecodeString(16892) + CommonVariable.PDAStore_Module_Name, false, false, false);
                        FunctionSet.ExecuteNonQuery(this, "delete from XH_trigger", false, false, false);
                        Toast.MakeText(this, "授权重置成功!", ToastLength.Short).Show();
                    }
                    catch
                    {
                    }

                }
            });
            // Not cancelable, so the back key does not close the dialog and only its two buttons
            // do.
            Module_Dialog.SetCancelable(false);
            Module_Dialog.Show();
        }
        #endregion

        //初始化登陆设置
        void MainContent_Cpntrol_Init_And_LoginSet()
        {
            #region 获取标题 */
            // Initializes the login page. It binds the caption labels, lets the hook choose the
            // selection mode, the user code column and the captions, loads saved settings and the
            // system values that name tables and columns, wires the handlers, forces local mode,
            // loads the local books, and finally adds footer text and the logo. Any exception
            // shows one error built from decoded captions.
            try
            {
                Title_TextView = FindViewById<TextView>(Resource.Id.MainContent_Title_TextView);
                Label_Books = FindViewById<TextView>(Resource.Id.textView41);
                Label_User = FindViewById<TextView>(Resource.Id.textView42);
                Label_Pw = FindViewById<TextView>(Resource.Id.textView43);

                String str = "";
                String TitleStr1 = "";
                String TitleStr2 = "";
                String TitleStr3 = "";
                if ((_UserLoginActivit != null && _UserLoginActivit != null))
                {
                    try
                    {
                        // IsSelect starts as true, meaning the user is picked from a list; the
                        // hook can turn it off so the user name is typed in and checked through
                        // SelectUser_ReturnData at login.
                        _UserLoginActivit.IsSelectUser(ref IsSelect);
                    }
                    catch
                    {
                    }
                }

                if ((_UserLoginActivit != null && _UserLoginActivit != null))
                {
                    try
                    {
                        // A non-empty UserCode_ColumnName makes the user list show "code - name"
                        // entries, provided DT_User contains that column.
                        _UserLoginActivit.Set_UserCode_ColumnName(ref UserCode_ColumnName);
                    }
                    catch
                    {
                    }

                    // Each output string left empty keeps the caption from the layout, so the hook
                    // may override only some of the four texts.
                    _UserLoginActivit.Set_TitleValue(this, ref str, ref TitleStr1, ref TitleStr2, ref TitleStr3);
                    if (str != "")
                    {
                        Title_TextView.Text = str;
                    }
                    if (TitleStr1 != "")
                    {
                        Label_Books.Text = TitleStr1;
                    }
                    if (TitleStr2 != "")
                    {
                        Label_User.Text = TitleStr2;
                    }
                    if (TitleStr3 != "")
                    {
                        Label_Pw.Text = TitleStr3;
                    }
                }
                #endregion
                #region 控件大小*
                try
                {
                    // Rescales controls for the device; a failure here is ignored so the rest of
                    // the setup still runs.
                    User_ChangeClass.ReSetCtrl_Android_Coefficient();
                }
                catch
                {
                }
                #endregion

                #region 账套和授权

                Main_ETxt_Books = FindViewById<EditText>(Resource.Id.Main_ETxt_Books);
                // InputTypes.Null stops the soft keyboard, so the book field acts only as a tap
                // target that opens the book list.
                Main_ETxt_Books.InputType = Android.Text.InputTypes.Null;
                Saved_Operator = FunctionSet.ReadLoginSetValue(this, "operator", ResourceStrings.DecodeString(940));
                // An empty saved value is replaced by DecodeString(976). Enter_Login writes either
                // a single space or that same decoded value, so OnCreate sees a space only after a
                // server-mode login.
                IsAllowPda = FunctionSet.ReadLoginSetValue(this, "isallowpda", ResourceStrings.DecodeString(940));
                if (string.IsNullOrEmpty(IsAllowPda))
                {
                    IsAllowPda = ResourceStrings.DecodeString(976);
                }
                // These system values drive the SQL used later: EmUser_Pda is the base user query,
                // Account_Operator the name column, Operator_Id the id column, and Pow_Table_Name
                // and Pw_Table_Mode the password lookup. OnActivityResult reads them again after
                // the server settings change.
                EmUser_Pda = FunctionSet.Get_SystemValue("HJREmUser_pda").ToString();
                Account_Operator = FunctionSet.Get_SystemValue("account_operator").ToString();
                Operator_Id = FunctionSet.Get_SystemValue("operator_id").ToString();
                Pow_Table_Name = FunctionSet.Get_SystemValue("POW_Table_Name").ToString();
                Pw_Table_Mode = FunctionSet.Get_SystemValue("Pw_Table_Mode").ToString();

                btn_pda = FindViewById<ImageView>(Resource.Id.Main_RBtn_LineOrUn);
                Main_ETxt_User = FindViewById<EditText>(Resource.Id.Main_ETxt_User);
                // In list mode the user field blocks the keyboard and opens ed_UserName_Click
                // instead; in typed mode it accepts plain text and has no click handler.
                if (IsSelect)
                {
                    Main_ETxt_User.InputType = Android.Text.InputTypes.Null;
                }
                else
                {
                    Main_ETxt_User.InputType = Android.Text.InputTypes.ClassText;
                }

                Android.Widget.TextView btn_set = FindViewById<Android.Widget.TextView>(Resource.Id.Main_Btn_SetIng);
                Main_ETxt_Pw = FindViewById<EditText>(Resource.Id.ETxt_Pw_Main);
                Main_SavePW_Btn = FindViewById<CheckBox>(Resource.Id.Main_SavePW_Btn);
                // Login, mode toggle and book picker handlers are attached here, once per activity
                // instance, so calling this method twice would attach them twice.
                FindViewById<Button>(Resource.Id.Main_Btn_Login).Click += btn_Login_Click;
                btn_pda.Click += btn_pda_Click;
                Main_ETxt_Books.Click += ed_LoginBooks_AddBooks_Click;

                FindViewById<TextView>(Resource.Id.Main_Text_AndroidNumber).Text = "版本：" + CommonVariable.Android_Number;
                if (IsSelect)
                {
                    Main_ETxt_User.Click += ed_UserName_Click;
                }

                btn_set.Click += btn_set_Click;
                FindViewById<Android.Widget.TextView>(Resource.Id.Main_Btn_Update).Click += btn_update_Click;
                #endregion

                // Forces local mode so Read_Android_Books reads from SQLite; OnCreate then decides
                // whether to switch to the server.
                CommonVariable.System_IsPDA = true;

                // Fills BookNames, DT_Book, DT_User and the two fields from local data before the
                // mode switch in OnCreate.
                Read_Android_Books();
                #region 底部没有显示内容，设置linearLayout MainM_linearLayout1_Layout
                {
                    Android.Widget.LinearLayout LinearLayout1 = FindViewById<Android.Widget.LinearLayout>(Resource.Id.MainM_linearLayout1);//没有底板的，显示公司名称
                    #region 显示页面下面的两行文字*/
                    try
                    {
                        // Each footer line comes from its own file; an empty result adds no view,
                        // and a read failure is ignored so the second line is still tried.
                        String HeadTxt = FunctionSet.ReadFileTxt(this, "MainErrTxt.Ini", CommonVariable.CE_FileAddress_Path, "");
                        if (HeadTxt != "")
                        {
                            TextView txt = new TextView(this);
                            LinearLayout1.AddView(txt);
                            txt.Text = ResourceStrings.DecodeString(1182) + HeadTxt;
                            txt.SetTextColor(CommonVariable.LabTextColor);
                            txt.TextSize = 15;
                            txt.SetBackgroundDrawable(null);
                        }
                    }
                    catch
                    {
                    }
                    #endregion


                    try
                    {
                        String Foot1 = FunctionSet.ReadFileTxt(this, "MainErrTxt1.Ini", CommonVariable.CE_FileAddress_Path, "");
                        if (Foot1 != "")
                        {
                            TextView txt = new TextView(this);
                            LinearLayout1.AddView(txt);
                            txt.Text = ResourceStrings.DecodeString(1182) + Foot1;
                            txt.SetTextColor(CommonVariable.LabTextColor);
                            txt.TextSize = 15;
                            txt.SetBackgroundDrawable(null);
                        }
                    }
                    catch
                    {
                    }
                }
                #endregion
                #region 登录页面图片设置
                // Starts from the built-in drawable and replaces it with CoverPath.png when that
                // file exists; a decode failure leaves the built-in image.
                Bitmap bmp = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.xling);
                try
                {
                    String CoverPath = CommonVariable.CE_FileAddress_Path + @"\CoverPath.png";
                    if (System.IO.File.Exists(CoverPath))
                    {
                        bmp = BitmapFactory.DecodeFile(CoverPath);
                    }
                }
                catch
                {
                }
                Boolean isLocation = true;
                // Rotation is on by default and is turned off only when the file text equals the
                // decoded value.
                if (FunctionSet.ReadFileTxt(this, "isRotation.Ini", CommonVariable.CE_FileAddress_Path, "") == ResourceStrings.DecodeString(1294)) isLocation = false;
                ImageView iv = FindViewById<ImageView>(Resource.Id.Login_ImageView1);
                iv.Background = null;
                if (isLocation)
                {
                    // Rounds the corners with radius 2 and spins the image without end.
                    Bitmap icon = FunctionSet.ImageToRoundCorner(bmp, 2F);
                    iv.SetImageBitmap(icon);
                    // The pivot is given in pixels from the layout size, so a 200 by 200 view
                    // turns around (100, 100). Each full turn takes 2000 ms, and RepeatCount -1 is
                    // Animation.INFINITE.
                    RotateAnimation ra = new RotateAnimation(0.0f, 360.0f, iv.LayoutParameters.Width / 2, iv.LayoutParameters.Height / 2);
                    //设置动画执行的时间
                    ra.Duration = 2000;
                    //设置动画播放次数
                    ra.StartOffset = 0;
                    ra.RepeatCount = -1;
                    //开始动画，图片会随之动起来
                    iv.StartAnimation(ra);
                }
                else
                {
                    iv.SetImageBitmap(bmp);
                }

                #endregion

            }
            catch (System.Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.DecodeString(1300), ResourceStrings.DecodeString(1312), true);
            }
        }

        //登陆成功
        public virtual void Enter_Login(String IDValue)
        {
            // Completes a successful login for the given user id. It clears the trigger table,
            // sets OpenID and OpenName, saves the login settings, sets the bill start date, builds
            // the three permission lists, writes SQLite records, reads the backup defaults, and
            // then passes control to the hook's next activity. Every failure lands in the silent
            // outer catch, so an exception before the hook leaves the user on this screen with no
            // message.
            try
            {
                //清除事件
                FunctionSet.Delete_XH_trigger(this);//登录成功时删除事件
                // OpenID must be set before Find_Shop and the permission queries below, all of
                // which read it from the global.
                Global_Variables.CommonVariable.OpenID = IDValue;
                Global_Variables.CommonVariable.OpenName = Main_ETxt_User.Text;

                User_ChangeClass.Find_Shop(this, IDValue, "");//查询门店

                //记录用户,注册帐号,账套，数据库，服务器
                FunctionSet.SaveLoginSetValue(this, "isallowpda", ((!CommonVariable.System_IsPDA) ? " " : ResourceStrings.DecodeString(976)), false, ResourceStrings.DecodeString(940));
                // The isallowpda value saved just above is a single space in server mode and the
                // decoded default in local mode; OnCreate reads it on the next start to choose the
                // initial mode.
                FunctionSet.SaveLoginSetValue(this, "operator", Main_ETxt_User.Text, false, ResourceStrings.DecodeString(940));
                FunctionSet.SaveLoginSetValue(this, "account", Main_ETxt_Books.Text, false, ResourceStrings.DecodeString(940));
                FunctionSet.SaveLoginSetValue(this, "serverip", Global_Variables.Struct_SqlMessage.Sql_IP, false, ResourceStrings.DecodeString(940));
                FunctionSet.SaveLoginSetValue(this, "sqlname", Global_Variables.Struct_SqlMessage.Sql_DataBase, true, ResourceStrings.DecodeString(940));


                // Local mode takes today's device date. Server mode asks the server for getdate()
                // so bills share the server's clock.
                if ((Global_Variables.CommonVariable.System_IsPDA))
                {
                    //取系统
                    Global_Variables.CommonVariable.Bill_StartDate = System.DateTime.Today;
                }
                else
                {
                    // A null result becomes an empty string, and an empty result is retried once.
                    // If conversion still fails, a third query is made, and a failure there
                    // escapes to the outer catch.
                    Object obj = Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "select getdate()", false, 60, false);
                    if (obj == null) obj = "";
                    if (obj.ToString() == "")
                    {
                        obj = Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "select getdate()", false, 60, false); //可能死锁重新获取
                    }
                    //取系统
                    try
                    {
                        Global_Variables.CommonVariable.Bill_StartDate = Convert.ToDateTime(obj);
                    }
                    catch
                    {
                        obj = Global_Variables.FunctionSet.SqlServer_ExecuteScalar(this, null, "select getdate()", false, 60, false); //可能死锁重新获取
                        Global_Variables.CommonVariable.Bill_StartDate = Convert.ToDateTime(obj);
                    }

                }
                //取系统配置表(有时会出行数据集未找到，只有同时登录时如此)

                System.Data.DataSet PDA_Module = new DataSet();
                // On this system the module DataSet comes from saved XML. The PDATable from
                // Esq_XH_HJM_init is added as a copy, because a DataTable that already belongs to
                // one DataSet cannot be added to another.
                if (User_ChangeClass.IsSISS_System())
                {
                    PDA_Module = Global_Variables.FunctionSet.ReadXML("DataSet_XML_Module", "");
                    if (Esq_XH_HJM_init == null)
                    {
                        Esq_XH_HJM_init = Global_Variables.FunctionSet.ReadXML("Dataset_ESQ_Module", "");
                    }

                    try
                    {//目的是加入系统自带的android模块定义
                        // ReadXML may give null, so a fresh DataSet is created before the copy is
                        // added; any failure leaves PDA_Module as it was.
                        if (PDA_Module == null)
                        {
                            PDA_Module = new DataSet();
                        }
                        PDA_Module.Tables.Add(Esq_XH_HJM_init.Tables[(CommonVariable.PDATable_Name ?? "")].Copy());
                    }
                    catch
                    {

                    }
                }

                #region 消息消息
                try
                {
                    CommonVariable.Price_Jurisdiction = new System.Collections.Generic.List<string>();

                    if (User_ChangeClass.IsSISS_System())
                    {
                        // When the table is in memory, a RowFilter of decoded text plus the
                        // trimmed OpenID selects this user's rows, and ToTable makes a separate
                        // table from only those rows. Otherwise the server is queried with the
                        // group pattern: OpenID A01 matches a HJRSystemGroup value such as
                        // ";A01;B02;".
                        if ((PDA_Module.Tables.Count > 0 && PDA_Module.Tables.Contains((CommonVariable.PDAModule_Android_Name ?? ""))))
                        {
                            CommonVariable.BillMessage_Table = PDA_Module.Tables[(CommonVariable.PDAModule_Android_Name ?? "")];
                            CommonVariable.BillMessage_Table.DefaultView.RowFilter = ResourceStrings.DecodeString(1528) + SqlText(CommonVariable.OpenID.Trim()) + "'";
                            CommonVariable.BillMessage_Table = CommonVariable.BillMessage_Table.DefaultView.ToTable();
                        }
                        else
                        {
                            CommonVariable.BillMessage_Table = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAModule_Android_Name + " where  HJRSystemGroup like '%;" + SqlText(CommonVariable.OpenID.Trim()) + ";%'", null, false, false);
                        }
                    }
                    else
                    {
                        CommonVariable.BillMessage_Table = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAModule_Android_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ";%'", null, false, false);
                    }
                }
                catch
                {
                }
                #endregion
                #region 业务员权限模块.
                try
                {
                    // The list is recreated empty before filling, so a failed query leaves an
                    // empty list rather than the previous user's entries.
                    CommonVariable.Price_Jurisdiction = new System.Collections.Generic.List<string>();

                    System.Data.DataTable dtPu_Module = new DataTable();
                    if (User_ChangeClass.IsSISS_System())
                    {
                        if ((PDA_Module.Tables.Count > 0 && PDA_Module.Tables.Contains((CommonVariable.PDAPrice_Module_Name ?? ""))))
                        {
                            dtPu_Module = PDA_Module.Tables[(CommonVariable.PDAPrice_Module_Name ?? "")];
                            dtPu_Module.DefaultView.RowFilter = ResourceStrings.DecodeString(1528) + SqlText(CommonVariable.OpenID.Trim()) + "'";
                            dtPu_Module = dtPu_Module.DefaultView.ToTable();
                        }
                        else
                        {
                            dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAPrice_Module_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                        }
                    }
                    else
                    {
                        dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAPrice_Module_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                    }

                    // Only rows whose HJRSystemGroup is non-empty add their column_list value. Two
                    // matching rows add two entries, and duplicates are kept.
                    for (int i_PUI = 0; i_PUI < dtPu_Module.Rows.Count; i_PUI++)
                    {
                        if (dtPu_Module.Rows[i_PUI]["HJRSystemGroup"].ToString() != "")
                        {
                            CommonVariable.Price_Jurisdiction.Add(dtPu_Module.Rows[i_PUI]["column_list"].ToString());
                        }
                    }

                }
                catch
                {
                }
                #endregion
                #region 库管权限模块
                try
                {
                    // Same pattern as the list above, but for the second price module table,
                    // filling Price_Jurisdiction2.
                    CommonVariable.Price_Jurisdiction2 = new System.Collections.Generic.List<string>();

                    System.Data.DataTable dtPu_Module = new DataTable();
                    if (User_ChangeClass.IsSISS_System())
                    {
                        if ((PDA_Module.Tables.Count > 0 && PDA_Module.Tables.Contains((CommonVariable.PDAPrice_Module2_Name ?? ""))))
                        {
                            dtPu_Module = PDA_Module.Tables[(CommonVariable.PDAPrice_Module2_Name ?? "")];
                            dtPu_Module.DefaultView.RowFilter = ResourceStrings.DecodeString(1528) + SqlText(CommonVariable.OpenID.Trim()) + "'";
                            dtPu_Module = dtPu_Module.DefaultView.ToTable();
                        }
                        else
                        {
                            dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAPrice_Module2_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                        }
                    }
                    else
                    {
                        dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAPrice_Module2_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                    }
                    for (int i_PUI2 = 0; i_PUI2 < dtPu_Module.Rows.Count; i_PUI2++)
                    {
                        if (dtPu_Module.Rows[i_PUI2]["HJRSystemGroup"].ToString() != "")
                        {
                            CommonVariable.Price_Jurisdiction2.Add(dtPu_Module.Rows[i_PUI2]["column_list"].ToString());
                        }
                    }
                }
                catch
                {
                }
                #endregion
                #region 店长权限模块
                try
                {
                    // Same pattern again for the store module table, but entries come from
                    // column_list2 instead of column_list.
                    CommonVariable.Store_Jurisdiction = new System.Collections.Generic.List<string>();
                    System.Data.DataTable dtPu_Module = new DataTable();
                    if (User_ChangeClass.IsSISS_System())
                    {
                        if ((PDA_Module.Tables.Count > 0 && PDA_Module.Tables.Contains((CommonVariable.PDAStore_Module_Name ?? ""))))
                        {
                            dtPu_Module = PDA_Module.Tables[(CommonVariable.PDAStore_Module_Name ?? "")];
                            dtPu_Module.DefaultView.RowFilter = ResourceStrings.DecodeString(1528) + SqlText(CommonVariable.OpenID.Trim()) + "'";
                            dtPu_Module = dtPu_Module.DefaultView.ToTable();
                        }
                        else
                        {
                            dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAStore_Module_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                        }
                    }
                    else
                    {
                        dtPu_Module = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDAStore_Module_Name + ResourceStrings.DecodeString(1686) + SqlText(CommonVariable.OpenID) + ResourceStrings.DecodeString(1720), null, false, false);
                    }

                    for (int i_PUI3 = 0; i_PUI3 < dtPu_Module.Rows.Count; i_PUI3++)
                    {
                        if (dtPu_Module.Rows[i_PUI3]["HJRSystemGroup"].ToString() != "")
                        {
                            CommonVariable.Store_Jurisdiction.Add(dtPu_Module.Rows[i_PUI3]["column_list2"].ToString());
                        }
                    }

                }
                catch
                {
                }
                #endregion

                #region 根据本地和服务器系统 初始化 局部变量的数据
                // Sets version-dependent global values for the selected database before the SQLite
                // records below use Curr_DB_Edition.
                User_ChangeClass.Select_Editio(this);
                #endregion

                try
                {
                    // Three SQLite statements; the third records the current database name and
                    // Curr_DB_Edition, with both values quote-escaped. Failures are ignored.
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, ResourceStrings.DecodeString(1816), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, ResourceStrings.DecodeString(1876), false, 60, false, true);
                    FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite, ResourceStrings.DecodeString(2046) + SqlText(Global_Variables.Struct_SqlMessage.Sql_DataBase) + "','" + SqlText(CommonVariable.Curr_DB_Edition) + ResourceStrings.DecodeString(2194), false, 60, false, true);
                }
                catch
                {
                }

                ///用户信息保存到手机的文件中
                FunctionSet.LoginSetValue(this);

                ///系统本地化信息
                //登录名平台信息转入，只有sqlite中的最后打印机才有用其他数据库中的已经不使用
                Global_Variables.CommonVariable.Last_Printer_Name = FunctionSet.ReadLoginSetValue(null, "printer_name", "");

                #region 读取系统设置数据集
                // Reads the settings row for the current server IP and database from PDA_Message
                // and adds it to the shared DataSet_XML_Message, which later code reads by table
                // name.
                DataTable dtTemp = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.PDA_Message, ResourceStrings.DecodeString(2220) + SqlText(Global_Variables.Struct_SqlMessage.Sql_IP) + ResourceStrings.DecodeString(2296) + SqlText(Global_Variables.Struct_SqlMessage.Sql_DataBase) + ResourceStrings.DecodeString(2328), false, "Mine_Message_Table", 60, false, true);
                CommonVariable.DataSet_XML_Message.Tables.Add(dtTemp);
                #endregion

                #region (新建备份)

                //'（新建备份）
                String str = ((FunctionSet.Get_DefValue(ResourceStrings.DecodeString(2362))).ToString().Trim());
                // Three outcomes: "1" selects the backup option, the decoded value clears it, and
                // an empty value writes a default row and selects it. Any other value leaves
                // Temporary_NewBill_BackUp as it was.
                if (str == "1")
                {
                    //'默认选中
                    CommonVariable.Temporary_NewBill_BackUp = true;
                }
                else if (str == ResourceStrings.DecodeString(1294))
                {
                    //'默认不选中
                    CommonVariable.Temporary_NewBill_BackUp = false;
                }
                else if (str == "")
                {
                    //'从服务器读数据或者写默认配置
                    try
                    {
                        // Inserts a default row keyed by server IP, database, user id and
                        // 'createbill'. The three option blocks differ only in the literal after
                        // the empty strings (76, 111, 203); a failed insert still sets the flag to
                        // true below.
                        String sql = ResourceStrings.DecodeString(2382) + SqlText(Global_Variables.Struct_SqlMessage.Sql_IP) + "','" + SqlText(Global_Variables.Struct_SqlMessage.Sql_DataBase) + "','" + SqlText(Global_Variables.CommonVariable.OpenID) + @"','createbill',0,'','',0,76,1,1,0,0,0)";
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.PDA_Message, sql, false, 60, false, true);
                    }
                    catch
                    {
                    }
                    CommonVariable.Temporary_NewBill_BackUp = true;
                }

                #endregion

                #region （保留转仓）
                str = "";
                //保留转仓
                str = ((FunctionSet.Get_DefValue(ResourceStrings.DecodeString(2604))).ToString().Trim());
                // Unlike the new-bill block, any value other than "1" or empty clears this option.
                if (str == "1")
                {
                    //'默认选中
                    CommonVariable.Temporary_Change_BackUp = true;
                }
                else if (str == "")
                {
                    //'从服务器读数据或者写默认配置
                    try
                    {
                        String sql = ResourceStrings.DecodeString(2382) + SqlText(Global_Variables.Struct_SqlMessage.Sql_IP) + "','" + SqlText(Global_Variables.Struct_SqlMessage.Sql_DataBase) + "','" + SqlText(Global_Variables.CommonVariable.OpenID) + @"','createbill',0,'','',0,111,1,1,0,0,0)";
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.PDA_Message, sql, false, 60, false, true);
                    }
                    catch
                    {
                    }
                    CommonVariable.Temporary_Change_BackUp = true;
                }
                else
                {
                    CommonVariable.Temporary_Change_BackUp = false;
                }
                // '（保留支票）
                str = "";
                #endregion
                #region （保留支票）
                //保留支票
                str = ((FunctionSet.Get_DefValue(ResourceStrings.DecodeString(2658))).ToString().Trim());
                // Same three-way rule as the previous option: "1" selects it, empty writes a
                // default row and selects it, and anything else clears it.
                if (str == "1")
                {
                    //'默认选中
                    CommonVariable.Temporary_Check_BackUp = true;
                }
                else if (str == "")
                {
                    //'从服务器读数据或者写默认配置

                    try
                    {
                        String sql = ResourceStrings.DecodeString(2382) + SqlText(Global_Variables.Struct_SqlMessage.Sql_IP) + "','" + SqlText(Global_Variables.Struct_SqlMessage.Sql_DataBase) + "','" + SqlText(Global_Variables.CommonVariable.OpenID) + @"','createbill',0,'','',0,203,1,1,0,0,0)";
                        FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.PDA_Message, sql, false, 60, false, true);
                    }
                    catch
                    {
                    }
                    CommonVariable.Temporary_Check_BackUp = true;
                }
                else
                {
                    CommonVariable.Temporary_Check_BackUp = false;
                }
                #endregion
                // With a hook, the next screen opens and this activity finishes. Without a hook,
                // the globals are set but the login screen stays open.
                if ((_UserLoginActivit != null && _UserLoginActivit != null))
                {
                    _UserLoginActivit.GoTo_NextActivity(this);

                    //关闭当前activity
                    this.Finish();
                }
            }
            catch
            {
            }
        }

        #region 返回结果集
        /// <summary>
        /// Request code 0 is used only by btn_set_Click, and resultCode is not checked, so any
        /// return from the server settings screen reloads everything. The database is reloaded, the
        /// system values are read again, and the screen is forced back to local mode with the local
        /// books.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            //取值回传递,requestCode=0 服务器设置返回
            if (requestCode == 0)
            {
                try
                {
                    //刷新账套
                    User_ChangeClass.ReloadDB(this);

                    EmUser_Pda = FunctionSet.Get_SystemValue("HJREmUser_pda").ToString();
                    Account_Operator = FunctionSet.Get_SystemValue("account_operator").ToString();
                    Operator_Id = FunctionSet.Get_SystemValue("operator_id").ToString();
                    Pow_Table_Name = FunctionSet.Get_SystemValue("POW_Table_Name").ToString();
                    Pw_Table_Mode = FunctionSet.Get_SystemValue("Pw_Table_Mode").ToString();

                    CommonVariable.System_IsPDA = true;
                    try
                    {
                        btn_pda.SetImageResource(Resource.Drawable.loginstateoff);
                    }
                    catch
                    {
                    }

                    // Reloads the local lists so books and users match the new server settings.
                    Read_Android_Books();
                }
                catch
                {
                }
            }

        }
        #endregion
        //登陆用户选择事件
        private bool IsSelect = true;
        /// <summary>
        /// Column in DT_User whose value prefixes each display name; empty means names are shown
        /// alone.
        /// </summary>
        public string UserCode_ColumnName = "";
        /// <summary>
        /// Appended after EmUser_Pda, separated by a space, wherever the default user SQL is built.
        /// </summary>
        private string User_Filter = "";
        private string EmUser_Pda = "";
        private string Account_Operator = "";
        private string Operator_Id = "";
        private string Pow_Table_Name = "";
        private string Pw_Table_Mode = "";
        private string Saved_Operator = "";
        /// <summary>
        /// Row index into DT_User for the chosen user, or -1 when none is chosen. btn_Login_Click
        /// searches by name when it is still -1.
        /// </summary>
        private int UserIndex = -1;
        /// <summary>
        /// Row index into DT_Book and BookNames, or -1 while no book list has been read.
        /// </summary>
        private int BookIndex = -1;
        /// <summary>
        /// DT_Book holds the book rows from SQLite or the server; DT_User holds the user rows for
        /// the selected book. Both are replaced, not cleared, when reloaded.
        /// </summary>
        protected System.Data.DataTable DT_Book = new System.Data.DataTable();
        protected System.Data.DataTable DT_User = new System.Data.DataTable();
        /// <summary>
        /// Saved login mode read in the init method; OnCreate treats a single space as server mode.
        /// </summary>
        private string IsAllowPda = "";

        #region 初始化变量

        //读取服务器账套时是否继续
        private bool IsContinue = true;

        private static List<String> Color_List = new List<String>();
        #endregion

        #region 开始登录
        /// <summary>
        /// Selects a user by list position, or with null keeps the current UserIndex. It updates
        /// the field on the UI thread and clears the password. If login_message has rows, it loads
        /// the password stored for that row's Operator_Id. It is also called from the worker thread
        /// by way of Books_Selected, which is why every UI write is queued.
        /// </summary>
        public virtual void User_Selected(Object e)
        {
            try
            {
                int login_id = -1;
                if (e != null)
                {
                    RunOnUiThread(() =>
                    {
                        // Position 2 puts UserNames[2] in the field and 2 in its Tag, and sets
                        // UserIndex to 2 for the lookup below.
                        Main_ETxt_User.Text = UserNames[Convert.ToInt32(e)].ToString();
                        Main_ETxt_User.Tag = Convert.ToInt32(e);
                    });

                    UserIndex = Convert.ToInt32(e);
                    login_id = Convert.ToInt32(e);
                }
                else
                {
                    login_id = UserIndex;
                }


                // Cleared first, so a user with no stored password ends with an empty field
                // instead of the previous user's password.
                RunOnUiThread(() => Main_ETxt_Pw.Text = "");//清空用户密码
                // login_id must be at least 0, so Rows[-1] is never read. The lookup matches
                // login_id, which btn_Login_Click writes when the save-password box is checked.
                if (login_id >= 0 && Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Not_Need, "select count(login_id) from login_message", false, 60, false, true)) > 0)
                {
                    String userId = DT_User.Rows[login_id][Operator_Id].ToString();
                    String UserPw = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Not_Need, "select login_pw from login_message where login_id = '" + SqlText(userId) + "'", false, 60, false, true).ToString();
                    RunOnUiThread(() =>
                    {
                        Main_ETxt_Pw.Text = UserPw;
                        Main_ETxt_Pw.Selected = true;
                        Main_ETxt_Pw.RequestFocus();
                    });
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", ResourceStrings.DecodeString(2994), "", true);
            }
        }
        /// <summary>
        /// Adapter callback from the user list; passes the clicked position on, or null to reuse
        /// the current selection.
        /// </summary>
        public virtual void User_Selected_Click(Object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (e != null)
            {
                User_Selected(e.Position);
            }
            else
            {
                User_Selected(null);
            }
        }

        #endregion
        //账套点击事件
        public virtual void Books_Selected(Object e)
        {
            // Loads users for a book, given by list position or with null for the current book.
            // The user selection is cleared. In server mode the book's database name is resolved
            // through the Sql_Prefix connection, and Sql_DataBase and SqlConn are switched to it.
            // The user list is then read from the server or from SQLite, narrowed by the module
            // table, and copied into UserNames with a default chosen, ending in
            // User_Selected(null).
            try
            {
                UserIndex = -1;
                RunOnUiThread(() => Main_ETxt_User.Text = "");//清空用户

                String book_Str = "";
                if (e != null)
                {
                    BookIndex = Convert.ToInt32(e);
                    // BookIndex is set before the UI update, because the SQL lookups below read
                    // DT_Book.Rows[BookIndex] on this thread.
                    book_Str = BookNames[BookIndex].ToString();

                    RunOnUiThread(() => Main_ETxt_Books.Text = BookNames[Convert.ToInt32(e)].ToString());
                }
                else
                {
                    book_Str = Main_ETxt_Books.Text;
                }
                // An empty book name returns at once, leaving DT_User unchanged and the user field
                // already cleared.
                if (book_Str == "") return;//防止读取没有的账套

                if (DT_User != null) DT_User.Dispose();
                DT_User = new DataTable();
                if ((Global_Variables.CommonVariable.System_IsPDA) == false)
                {
                    FunctionSet.UpdateDB(this);

                    //更新账套
                    if ((User_ChangeClass.Books_IsAccountDB() && (Global_Variables.CommonVariable.AccountTable != "")))
                    {
                        SqlConnection connmes = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_Prefix, ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), true));
                        //再根据账套读取数据库信息
                        String newSql = "";
                        String booksSql = "";
                        // Three ways to find the database name. With no hook SQL it is looked up
                        // in AccountTable. With hook SQL containing "SELECT " (the check
                        // upper-cases first, so "select db from v" counts) it is read straight
                        // from the DT_Book row. With any other hook text, that text is placed
                        // between decoded SQL fragments.
                        if ((_UserLoginActivit != null))
                        {
                            booksSql = _UserLoginActivit.Other_BooksSqlStr(this);
                        }
                        if (booksSql == "")
                        {
                            newSql = FunctionSet.SqlServer_ExecuteScalar(null, connmes, "select " + CommonVariable.DataBase_ColumnName + " from " + Global_Variables.CommonVariable.AccountTable + " where " + CommonVariable.DataBase_ColumnName + "  = '" + SqlText(DT_Book.Rows[BookIndex][CommonVariable.DataBase_ColumnName].ToString()) + "'", true, 60, false).ToString();
                        }
                        else if (booksSql.ToUpper().Contains("SELECT "))
                        {
                            newSql = DT_Book.Rows[BookIndex][CommonVariable.DataBase_ColumnName].ToString();
                        }
                        else
                        {
                            newSql = FunctionSet.SqlServer_ExecuteScalar(null, connmes, "select " + CommonVariable.DataBase_ColumnName + ResourceStrings.DecodeString(3092) + booksSql + ResourceStrings.DecodeString(3110) + CommonVariable.DataBase_ColumnName + "  = '" + SqlText(DT_Book.Rows[BookIndex][CommonVariable.DataBase_ColumnName].ToString()) + "'", true, 60, false).ToString();
                        }
                        connmes.Close();
                        connmes.Dispose();
                        // An empty result keeps the current database and connection, so users are
                        // read from the previous database.
                        if (newSql != "")
                        {
                            Global_Variables.Struct_SqlMessage.Sql_DataBase = newSql;
                            Global_Variables.DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), false));
                        }
                    }

                    // Default user SQL, which the hook may replace; a blank hook result falls back
                    // to the default. The third hook argument is true on this server path and
                    // false on the local path below.
                    String userSql = EmUser_Pda + " " + User_Filter;
                    try
                    {
                        if (((_UserLoginActivit != null)))
                        {
                            userSql = _UserLoginActivit.Other_UserSqlStr(this, EmUser_Pda, true);
                        }
                        if (string.IsNullOrWhiteSpace(userSql))
                        {
                            userSql = EmUser_Pda + " " + User_Filter;
                        }
                    }
                    catch
                    {
                    }

                    if ((IsSelect))
                    {
                        // The decoded wrapper query combines the user SQL with Operator_Id and
                        // PDATable_Name. If it returns no rows, the bare user SQL is run instead,
                        // so the list is not left empty only because the wrapper matches nothing.
                        String sql = ResourceStrings.DecodeString(3146) + userSql + ResourceStrings.DecodeString(3180) + Operator_Id + ResourceStrings.DecodeString(3214) + CommonVariable.PDATable_Name + ResourceStrings.DecodeString(3278);
                        DT_User = (Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, null, sql, false, "", 60, false));
                        if ((DT_User.Rows.Count == 0))
                        {
                            DT_User = (Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, null, userSql, false, "", 60, false));
                        }
                    }
                }
                else
                {
                    String userSql = EmUser_Pda + " " + User_Filter;
                    try
                    {
                        if (((_UserLoginActivit != null)))
                        {
                            userSql = _UserLoginActivit.Other_UserSqlStr(this, EmUser_Pda, false);
                        }
                        if (string.IsNullOrWhiteSpace(userSql))
                        {
                            userSql = EmUser_Pda + " " + User_Filter;
                        }
                    }
                    catch
                    {
                    }
                    // Local counterpart of the server block, running the same two-step query
                    // against SQLite.
                    if ((IsSelect))
                    {
                        String sql = ResourceStrings.DecodeString(3146) + userSql + ResourceStrings.DecodeString(3180) + Operator_Id + ResourceStrings.DecodeString(3214) + CommonVariable.PDATable_Name + ResourceStrings.DecodeString(3278);
                        DT_User = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Not_Need, sql, false, "", 60, false, true);
                        if ((DT_User.Rows.Count == 0))
                        {
                            DT_User = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Not_Need, userSql, false, "", 60, false, true);
                        }
                    }
                }

                try
                {
                    // Publishes the chosen book; a failure here, such as BookIndex -1 or a null
                    // DT_Book, is ignored so the user list is still built.
                    CommonVariable.ACCSETName = Main_ETxt_Books.Text;
                    CommonVariable.ACCSETID = DT_Book.Rows[BookIndex][CommonVariable.DataBase_IDName].ToString();
                }
                catch
                {
                }

                #region 读取操作人单据权限模块的数据集Price_Jurisdiction
                try
                {
                    // The module table is read once per activity. An empty XML DataSet falls back
                    // to a database query of PDATable_Name.
                    if (ModuleTable == null)
                    {
                        if (User_ChangeClass.IsSISS_System())
                        {
                            if (Esq_XH_HJM_init == null)
                            {
                                Esq_XH_HJM_init = Global_Variables.FunctionSet.ReadXML("Dataset_ESQ_Module", "");
                            }
                            if (Esq_XH_HJM_init.Tables.Count == 0)
                            {
                                ModuleTable = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDATable_Name + " ", null, false, false);
                            }
                            else
                            {
                                ModuleTable = Esq_XH_HJM_init.Tables[(CommonVariable.PDATable_Name ?? "")];
                            }
                        }
                        else
                        {
                            ModuleTable = FunctionSet.ExecuteFill(this, "select * from " + CommonVariable.PDATable_Name + " ", null, false, false);
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // Rows with a blank HJRFieldString are default modules. Their column_list
                    // values are joined as a quoted list, so values A and B give "'A','B'", which
                    // is closed with ")" in the query below.
                    if ((ModuleTable != null) && (ModuleTable.Rows.Count > 0))
                    {

                        String Price_Module_View = "";//别名的视图
                        for (int i = 0; i < ModuleTable.Rows.Count; i++)
                        {
                            if (ModuleTable.Rows[i]["HJRFieldString"].ToString().Trim() == "")
                            {//默认模块
                                if (Price_Module_View == "")
                                {
                                    Price_Module_View = "'" + ModuleTable.Rows[i]["column_list"].ToString().Trim() + "'";
                                }
                                else
                                {
                                    Price_Module_View = Price_Module_View + "," + "'" + ModuleTable.Rows[i]["column_list"].ToString().Trim() + "'";
                                }
                            }
                        }
                        if (Price_Module_View != "")
                        {
                            String Messge_Module_View = "";//别名的视图

                            Messge_Module_View = EmUser_Pda + " " + User_Filter;
                            try
                            {
                                if (((_UserLoginActivit != null)))
                                {
                                    Messge_Module_View = _UserLoginActivit.Other_UserSqlStr(this, EmUser_Pda, true);
                                }
                                if (string.IsNullOrWhiteSpace(Messge_Module_View))
                                {
                                    Messge_Module_View = EmUser_Pda + " " + User_Filter;
                                }
                            }
                            catch
                            {
                            }

                            // Runs the user SQL again, limited to users whose Operator_Id is in
                            // the default module list, against SQLite or the server depending on
                            // the mode.
                            Messge_Module_View = ResourceStrings.DecodeString(3354) + Messge_Module_View + ResourceStrings.DecodeString(3110) + Operator_Id + ResourceStrings.DecodeString(3390) + Price_Module_View + ")";
                            DataTable TempUserMs = new DataTable();
                            if (((Global_Variables.CommonVariable.System_IsPDA)))
                            {
                                TempUserMs = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Not_Need, Messge_Module_View, false, "", 60, false, true);

                            }
                            else
                            {
                                TempUserMs = Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, null, Messge_Module_View, false, "", 60, false);
                            }
                            // With no match, DT_User is cut down to its first row. The ItemArray
                            // is copied into a new row before Rows.Clear, because clearing removes
                            // the original. With matches, DT_User becomes the filtered table.
                            if ((TempUserMs.Rows.Count == 0))
                            {
                                try
                                {
                                    DT_User.DefaultView.RowFilter = "";
                                    if (DT_User.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_User.NewRow();
                                        dr.ItemArray = DT_User.Rows[0].ItemArray;
                                        DT_User.Rows.Clear();
                                        DT_User.Rows.Add(dr);
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                DT_User = TempUserMs;
                            }
                        }
                    }
                }
                catch
                {
                }
                #endregion
                #region 填充用户列表
                // Placeholder arrays of one empty entry, which stay in place when DT_User has no
                // rows or when users are typed in.
                UserNames = new string[1];
                UserNames[0] = "";
                UserDisplayNames = new string[1];
                UserDisplayNames[0] = "";

                int i_01;
                if ((IsSelect))
                {
                    if ((DT_User == null))
                    {
                        // A null DT_User shows a message on the UI thread and is replaced by an
                        // empty table, so the loop below runs zero times.
                        RunOnUiThread(() => FunctionSet.MessgeError(this, null, "没有找到相应的账套，请重新选择", "", "", true));
                        DT_User = new DataTable();
                    }
                    if ((DT_User.Rows.Count > 0))
                    {
                        UserNames = new String[DT_User.Rows.Count];
                        UserDisplayNames = new String[DT_User.Rows.Count];
                    }

                    #region 默认用户
                    // The operator saved at the last login; a row with the same name becomes the
                    // default instead of row 0.
                    String Def_User = FunctionSet.ReadLoginSetValue(null, "operator", ResourceStrings.DecodeString(940));
                    #endregion

                    for (i_01 = 0; i_01 <= DT_User.Rows.Count - 1; i_01++)
                    {
                        UserNames[i_01] = DT_User.Rows[i_01][Account_Operator].ToString();
                        UserDisplayNames[i_01] = DT_User.Rows[i_01][Account_Operator].ToString();
                        try
                        {
                            // The code prefix is added only when the column exists. A row with
                            // code A01 and name Lee shows as "A01 - Lee".
                            if (UserCode_ColumnName != "" && DT_User.Columns.Contains(UserCode_ColumnName))
                            {
                                UserDisplayNames[i_01] = DT_User.Rows[i_01][UserCode_ColumnName].ToString() + " - " + DT_User.Rows[i_01][Account_Operator].ToString();
                            }
                        }
                        catch { }
                        #region 显示默认用户
                        // Row 0 is selected first and a later match with Def_User replaces it.
                        // Each queued field update is followed by a 100 ms pause of the calling
                        // thread.
                        if ((i_01 == 0))
                        {
                            {
                                UserIndex = 0;
                                String UserStr = UserNames[i_01].ToString();
                                RunOnUiThread(() => Main_ETxt_User.Text = UserStr);//设置第一个
                                Java.Lang.Thread.Sleep(100);//0.1秒后执行

                            }
                        }
                        if (((Def_User == UserNames[i_01].ToString())))
                        {
                            //如果账套有记录默认用户，就显示在账套里面
                            UserIndex = i_01;
                            RunOnUiThread(() =>
                            {
                                Main_ETxt_User.Text = Def_User;
                                Main_ETxt_User.Tag = i_01;
                            });
                            Java.Lang.Thread.Sleep(100);//0.1秒后执行
                        }
                        #endregion
                    }
                    //显示登录员
                    User_Selected(null);


                }


                #endregion
            }
            catch (System.Exception ex)
            {
                // Errors are shown through RunOnUiThread because this method may be running on
                // ReadBooks_Thread.
                RunOnUiThread(() => FunctionSet.MessgeError(this, ex, "", ResourceStrings.DecodeString(17054), "", true));
            }
        }

        //账套点击事件 
        public void Books_Selected_Click(Object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Adapter callback from the book list; passes the clicked position on, or null to
            // reuse the current book.
            if ((e == null))
            {
                Books_Selected(null);
            }
            else
            {
                Books_Selected(e.Position);
            }
        }

        #region 读取账套

        /// <summary>
        /// Loads the local book list. Without account books, the single book is the current
        /// Sql_DataBase. Otherwise the book rows are read from the SQLite copy of AccountTable.
        /// BookNames is filled, the first or the saved book is chosen, and for the saved book the
        /// database connection is switched. A table with zero rows leaves the lists and users as
        /// they were.
        /// </summary>
        public void Read_Android_Books()
        {
            try
            {
                BookIndex = -1;
                UserIndex = -1;
                // Without account books, the main database is the only book, and
                // Books_Selected(null) reads users from the field text set here.
                if ((User_ChangeClass.Books_IsAccountDB() == false))
                {
                    Main_ETxt_Books.Text = Global_Variables.Struct_SqlMessage.Sql_DataBase;
                    UserIndex = 0;
                    BookNames = new String[1];
                    BookNames[0] = Global_Variables.Struct_SqlMessage.Sql_DataBase;

                    Books_Selected(null);
                }
                else
                {
                    if (DT_Book != null) DT_Book.Dispose();
                    // AccountTable comes from row 0 of a settings table held in
                    // DataSet_XML_Message; an empty value means no account table, and a single
                    // book is used below.
                    CommonVariable.AccountTable = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(3424)].Rows[0][ResourceStrings.DecodeString(3448)].ToString();
                    DT_Book = new DataTable();
                    if (CommonVariable.AccountTable == "")
                    {
                        DT_Book = null;
                    }
                    else
                    {
                        // Reads the local copy written by Read_SqlServer_Books, with DataRuse
                        // appended as the rest of the query.
                        DT_Book = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.Not_Need, ResourceStrings.DecodeString(3476) + CommonVariable.AccountTable + " " + CommonVariable.DataRuse, false, "", 60, false, true);
                    }
                    if (DT_Book != null)
                    {

                        if ((DT_Book.Rows.Count > 0))
                        {
                            BookNames = new String[DT_Book.Rows.Count];
                            String Def_DB = FunctionSet.ReadLoginSetValue(this, "account", ResourceStrings.DecodeString(940));
                            for (int i = 0; i < DT_Book.Rows.Count; i++)
                            {
                                BookNames[i] = DT_Book.Rows[i][CommonVariable.DataBase_ShowName].ToString();
                                if ((i == 0))
                                {
                                    Main_ETxt_Books.Text = BookNames[i].ToString();
                                    BookIndex = 0;
                                }
                                // The saved book overrides row 0. Its database name is looked up
                                // in SQLite, and a non-empty result replaces Sql_DataBase and
                                // SqlConn before the users are read.
                                if ((Def_DB == BookNames[i].ToString()))
                                {
                                    Main_ETxt_Books.Text = Def_DB;
                                    BookIndex = i;

                                    String newSql = FunctionSet.Sqlite_ExecuteScalar(null, ConnectionType.Not_Need, "select " + CommonVariable.DataBase_ColumnName + " from " + CommonVariable.AccountTable + " where " + CommonVariable.DataBase_ShowName + "  = '" + SqlText(Def_DB) + "'", true, 60, false, true).ToString();
                                    if (newSql != "")
                                    {
                                        Global_Variables.Struct_SqlMessage.Sql_DataBase = newSql;
                                        Global_Variables.DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_DataBase, ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), false));
                                    }
                                }
                            }
                            //根据默认建设计账套，读取默认用户列表，读取4各默认设置模块配置

                            Books_Selected(null);

                        }
                    }
                    else
                    {
                        // No account table: the book is reset to the main database, and users are
                        // read for it.
                        CommonVariable.AccountTable = "";
                        //设置为主库和默认操作员
                        Main_ETxt_Books.Text = Global_Variables.Struct_SqlMessage.Sql_DataBase;
                        //清空帐套

                        UserIndex = 0;
                        BookNames = new String[1];
                        BookNames[0] = Global_Variables.Struct_SqlMessage.Sql_DataBase;

                        Books_Selected(null);
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.DecodeString(3508), "", true);

            }
        }
        #endregion
        #region 读书服务器的账套
        /// <summary>
        /// Loads the server book list on ReadBooks_Thread. It checks that the server answers,
        /// copies the server book table into the local SQLite table (so Read_Android_Books can read
        /// it later), chooses the default book and loads its users. Cancellation works through
        /// IsContinue: at each checkpoint a sentinel exception carrying the decoded 3526 message is
        /// thrown, and the catch recognizes it by that message.
        /// </summary>
        public void Read_SqlServer_Books()
        {
            try
            {
                // When the server does not answer, the progress dialog is closed and a message is
                // shown, then the sentinel exception sends control to the catch.
                if (Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port, false) == false)
                {
                    RunOnUiThread(() =>
                    {
                        progressBarDialog1.Dismiss();
                        FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(5460), "", "", true);//网络连接连接超时
                    }
                    );


                    throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作
                }
                //判断该窗口是否显示，否则停止所有动作
                if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作
                BookIndex = -1;
                UserIndex = -1;
                #region 读取账套

                // Without account books, only the main database is shown, and users are loaded for
                // it from the server.
                if ((User_ChangeClass.Books_IsAccountDB() == false))
                {
                    BookIndex = 0;
                    RunOnUiThread(() => Main_ETxt_Books.Text = Global_Variables.Struct_SqlMessage.Sql_DataBase);

                    Books_Selected(null);
                }
                else
                {

                    //读远程数据库账套列表
                    System.Data.SqlClient.SqlConnection connmes = new System.Data.SqlClient.SqlConnection(Global_Variables.FunctionSet.ReturnConnect_String(Global_Variables.Struct_SqlMessage.Sql_Prefix, ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), ResourceStrings.DecodeString(3012), true));//帐套管理的r报表服务器或者总控台

                    // The previous table is disposed and replaced; the connection built above uses
                    // Sql_Prefix rather than the current database.
                    if (DT_Book != null) DT_Book.Dispose();
                    DT_Book = new DataTable();

                    if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                    String booksSql = "";
                    if (((_UserLoginActivit != null)))
                    {
                        // The hook receives null here but the activity in Books_Selected; a
                        // non-empty result is run as the full book query.
                        booksSql = _UserLoginActivit.Other_BooksSqlStr(null);
                    }
                    if ((booksSql != ""))
                    {
                        DT_Book = Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, connmes, booksSql, true, "", 60, false);

                    }
                    else
                    {
                        //取默认账套表
                        Global_Variables.CommonVariable.AccountTable = Global_Variables.CommonVariable.DataSet_XML_Message.Tables[ResourceStrings.DecodeString(3424)].Rows[0][ResourceStrings.DecodeString(3448)].ToString();
                        if ((Global_Variables.CommonVariable.AccountTable != ""))
                        {
                            DT_Book = Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, connmes, ResourceStrings.DecodeString(3476) + Global_Variables.CommonVariable.AccountTable + " " + CommonVariable.DataRuse, true, "", 60, false);
                        }
                        else
                        {
                            DT_Book = null;
                        }
                    }


                    // The connection is closed before the local copy is written, so a cancel after
                    // this point does not hold it open.
                    connmes.Close();
                    connmes.Dispose();

                    if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                    if ((DT_Book != null))
                    {
                        if ((DT_Book.Rows.Count > 0))
                        {
                            // BookNames is sized to the server rows here and filled after the
                            // local copy succeeds.
                            BookNames = new String[DT_Book.Rows.Count];
                            String Def_DB = FunctionSet.ReadLoginSetValue(null, "account", ResourceStrings.DecodeString(940));
                            if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                            //替换临时表数据数据
                            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Sqlite, " delete from " + Global_Variables.CommonVariable.AccountTable, false, 60, false, true);
                            // Existing local rows are removed first, so the copy below replaces
                            // them instead of adding to them.
                            if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                            //取表结构先
                            List<String> ColumnCode_List = new List<string>();
                            List<String> ColumnList_List = new List<string>();

                            // Builds SQL from DT_Book's structure and fills ColumnCode_List by
                            // ref; those codes become both the column list and the parameter names
                            // of the insert.
                            String sqlcode = FunctionSet.TableToCreateTableStr(null, DT_Book, Global_Variables.CommonVariable.AccountTable, "", ref ColumnCode_List, ref ColumnList_List, true, false);
                            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Sqlite, sqlcode, true, 60, false, true);

                            String Column_Str = "";
                            String Value_Str = "";
                            if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                            // The first column gets a different decoded prefix than later ones, so
                            // the joined lists have no leading separator; columns a and b give one
                            // entry for a and one separated entry for b.
                            for (Int32 i = 0; i < ColumnCode_List.Count; i++)
                            {
                                if ((Column_Str == ""))
                                {
                                    Column_Str = ResourceStrings.DecodeString(3564) + ColumnCode_List[i].ToString() + ResourceStrings.DecodeString(3570);
                                }
                                else
                                {
                                    Column_Str = Column_Str + ResourceStrings.DecodeString(3576) + ColumnCode_List[i].ToString() + ResourceStrings.DecodeString(3570);
                                }

                                if ((Value_Str == ""))
                                {
                                    Value_Str = ResourceStrings.DecodeString(3584) + ColumnCode_List[i].ToString();
                                }
                                else
                                {
                                    Value_Str = Value_Str + ResourceStrings.DecodeString(3590) + ColumnCode_List[i].ToString();
                                }
                            }
                            // One command is reused for every row; Parameters.Clear at each row
                            // stops the previous row's values from piling up.
                            Mono.Data.Sqlite.SqliteCommand comm = new Mono.Data.Sqlite.SqliteCommand("", Global_Variables.DataBaseConnection.SqliteConn);
                            comm.CommandText = "insert into " + Global_Variables.CommonVariable.AccountTable + " (" + Column_Str + ") values(" + Value_Str + ")";
                            for (Int32 i = 0; i < DT_Book.Rows.Count; i++)
                            {
                                comm.Parameters.Clear();
                                for (int i_Column = 0; i_Column < ColumnCode_List.Count; i_Column++)
                                {
                                    String coluname = ColumnCode_List[i_Column].ToString();
                                    // DataType.Name gives values such as String or Int32, which
                                    // are upper-cased before SetSqliteParameters picks the
                                    // parameter type.
                                    String coutype = DT_Book.Columns[coluname].DataType.Name;
                                    Object couvalue = DT_Book.Rows[i][coluname];

                                    Global_Variables.FunctionSet.SetSqliteParameters(comm, coluname, coutype.ToUpper(), couvalue, "", false);
                                }
                                comm.ExecuteNonQuery();
                            }
                            comm.Dispose();
                            ColumnCode_List.Clear();
                            if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                            //'重新读取账套SQLite，保留账套
                            for (Int32 i = 0; i < DT_Book.Rows.Count; i++)
                            {
                                // Names come from the server rows just copied; row 0 is the
                                // default, and the saved book name overrides it.
                                BookNames[i] = DT_Book.Rows[i][CommonVariable.DataBase_ShowName].ToString();
                                if ((i == 0))
                                {

                                    BookIndex = 0;
                                    String Book = BookNames[i].ToString();
                                    RunOnUiThread(() => Main_ETxt_Books.Text = Book);

                                    Java.Lang.Thread.Sleep(100);
                                }
                                if (((Def_DB == BookNames[i].ToString())))
                                {
                                    BookIndex = i;


                                    RunOnUiThread(() => Main_ETxt_Books.Text = Def_DB);
                                    Java.Lang.Thread.Sleep(100);
                                }

                            }
                            if (IsContinue == false) throw new Exception(ResourceStrings.DecodeString(3526));//连到恢复状态取消所有动作

                            //替换选中的用户数据
                            Books_Selected(null);
                        }
                    }
                    else
                    {
                        // No server book table: the main database becomes the only book.
                        CommonVariable.AccountTable = "";
                        //清空帐套
                        BookIndex = 0;

                        BookNames = new String[1];
                        BookNames[0] = Global_Variables.Struct_SqlMessage.Sql_DataBase;
                        RunOnUiThread(() => Main_ETxt_Books.Text = Global_Variables.Struct_SqlMessage.Sql_DataBase);

                        Books_Selected(null);
                    }
                }
                #endregion
                // On success the progress dialog is closed and cleared on the UI thread.
                RunOnUiThread(() =>
                {
                    if (progressBarDialog1 != null)
                    {
                        progressBarDialog1.Dismiss();
                        progressBarDialog1 = null;
                    }
                }
                );

            }
            catch (Exception ex)
            {
                // On any failure, including cancel, the progress dialog closes and the screen
                // returns to local mode with the off icon. The sentinel exception shows no
                // message. This block does not reload the local lists; CancelLogin does that for a
                // cancel.
                RunOnUiThread(() =>
                {
                    if (progressBarDialog1 != null)
                    {
                        progressBarDialog1.Dismiss();
                        progressBarDialog1 = null;
                    }
                    CommonVariable.System_IsPDA = true;
                    btn_pda.SetImageResource(Resource.Drawable.loginstateoff);

                    if ((ex.Message != ResourceStrings.DecodeString(3526)))
                    {
                        FunctionSet.MessgeError(this, ex, "", ResourceStrings.DecodeString(17072), "", true);
                    }
                }
                );


            }
        }
        #endregion

        //账号选择框单击事件
        void ed_UserName_Click(object sender, EventArgs e)
        {
            // Opens the user picker only when DT_User has rows. The search button keeps entries of
            // UserDisplayNames that contain the typed text (case-sensitive) and an empty search
            // lists all of them. Tapping an entry resolves it back to a DT_User row.
            if ((DT_User.Rows.Count > 0))
            {
                //居中显示选择账套
                InputMethodManager _inputMethodManager = (InputMethodManager)this.GetSystemService(Android.Content.Context.InputMethodService);
                // Hides the soft keyboard before the dialog covers the field.
                _inputMethodManager.HideSoftInputFromWindow(Main_ETxt_User.WindowToken, HideSoftInputFlags.None);
                _inputMethodManager.Dispose();

                LinearLayout templl = new LinearLayout(this);
                Android.Views.View Module1_d = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, templl, false);
                Button Dialog_btn = Module1_d.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                EditText Dialog_Text = Module1_d.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                ListView Dialog_ListView = Module1_d.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                TextView Dialog_TextView = Module1_d.FindViewById<TextView>(Resource.Id.textView4);

                ((View)Dialog_TextView.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                ((View)Dialog_TextView.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);


                templl.SetBackgroundColor(Android.Graphics.Color.White);
                Dialog_btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Dialog_btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                Dialog_Text.SetTextColor(CommonVariable.EditTextColor);
                Dialog_TextView.SetTextColor(CommonVariable.LabTextColor);
                // TextSize returns pixels, so it is converted back before System_TextSize is
                // added; adding to the raw value would grow the text on every open.
                Dialog_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + CommonVariable.System_TextSize;
                Dialog_TextView.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_TextView.TextSize) + CommonVariable.System_TextSize;


                String titlestr = ResourceStrings.DecodeString(5388);
                try
                {
                    if ((Label_User != null))
                    {
                        titlestr = Label_User.Text.Trim();
                    }
                }
                catch
                {
                }


                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                ShowList.SetTitle(ResourceStrings.DecodeString(5398) + titlestr + " :");
                ShowList.SetMessageView(Module1_d);
                // Button1 clears the field and its Tag; UserIndex is left unchanged, so
                // btn_Login_Click rejects the empty field instead.
                ShowList.SetButton1(ResourceStrings.DecodeString(5416), delegate
                {
                    Main_ETxt_User.Text = "";
                    Main_ETxt_User.Tag = "";
                });
                ShowList.Show();
                Dialog_btn.Click += (ss, ee) =>
                {
                    try
                    {
                        InputMethodManager _inputMethodManager1 = (InputMethodManager)this.GetSystemService(Android.Content.Context.InputMethodService);
                        _inputMethodManager1.HideSoftInputFromWindow(Dialog_Text.WindowToken, HideSoftInputFlags.None);
                        _inputMethodManager1.Dispose();

                        List<String> matchList = new List<string>();
                        for (Int32 i_01 = 0; i_01 < UserDisplayNames.Length; i_01++)
                        {
                            if (Dialog_Text.Text.Trim() != "")
                            {
                                if (UserDisplayNames[i_01].ToString().Contains(Dialog_Text.Text.Trim()))
                                {
                                    matchList.Add(UserDisplayNames[i_01].ToString());
                                }
                            }
                            else
                            {
                                matchList.Add(UserDisplayNames[i_01].ToString());
                            }
                        }
                        List<ComBoxItemData> itemList = new List<ComBoxItemData>();
                        for (int i = 0; i < matchList.Count; i++)
                        {
                            ComBoxItemData item = new ComBoxItemData();
                            item.ItemText = matchList[i].ToString();
                            item.TagString = matchList[i].ToString();
                            itemList.Add(item);
                        }
                        ComboxItemAdapter adapter = new ComboxItemAdapter(this, itemList);
                        adapter.Text_Size = adapter.Text_Size + CommonVariable.System_TextSize;
                        Dialog_ListView.Adapter = adapter;
                        // No match clears the adapter and shows a toast rather than leaving the
                        // previous list visible.
                        if (matchList.Count == 0)
                        {

                            Dialog_ListView.Adapter = null;
                            Toast.MakeText(this, ResourceStrings.DecodeString(17034), ToastLength.Short).Show();
                        }
                    }
                    catch
                    {
                    }
                };

                //默认显示全部用户
                try
                {
                    // Fills the list with every display name as soon as the dialog opens, before
                    // any search.
                    List<String> allList = new List<string>();
                    for (int i_01 = 0; i_01 < UserDisplayNames.Length; i_01++)
                    {
                        allList.Add(UserDisplayNames[i_01].ToString());
                    }
                    List<ComBoxItemData> allItems = new List<ComBoxItemData>();
                    for (int i = 0; i < allList.Count; i++)
                    {
                        ComBoxItemData item = new ComBoxItemData();
                        item.ItemText = allList[i].ToString();
                        item.TagString = allList[i].ToString();
                        allItems.Add(item);
                    }
                    ComboxItemAdapter allAdapter = new ComboxItemAdapter(this, allItems);
                    allAdapter.Text_Size = allAdapter.Text_Size + CommonVariable.System_TextSize;
                    Dialog_ListView.Adapter = allAdapter;
                }
                catch
                {
                }

                Dialog_ListView.ItemClick += (ss, ee) =>
                {
                    // The item comes from the adapter in use when it is tapped, so after a search
                    // positions refer to the filtered list.
                    ComBoxItemData item = ((ComboxItemAdapter)Dialog_ListView.Adapter)[ee.Position];
                    Main_ETxt_User.Text = item.ItemText;
                    try
                    {
                        if (UserCode_ColumnName != "" && item.ItemText.Contains(" - "))
                        {
                            // In code mode "A01 - Lee" gives " Lee" after the split; the later
                            // comparisons trim, so the leading space does not matter.
                            Main_ETxt_User.Text = item.ItemText.Split('-')[1].ToString();
                        }
                    }
                    catch
                    {
                        Main_ETxt_User.Text = item.ItemText;
                    }

                    if (Main_ETxt_User.Text != "")
                    {
                        // A row matches when its name equals the field, or equals the whole item
                        // text, and, in code mode, its code equals the part before the dash. The
                        // first such row becomes UserIndex.
                        for (int i = 0; i < DT_User.Rows.Count; i++)
                        {
                            bool isComBol = true;
                            bool isMain_ETxt_User = true;
                            if (UserCode_ColumnName != "" && DT_User.Columns.Contains(UserCode_ColumnName) && item.ItemText.Contains(" - ") && DT_User.Rows[i][UserCode_ColumnName].ToString().Trim() != item.ItemText.Split('-')[0].ToString().Trim())
                            {
                                isComBol = false;
                            }
                            if (DT_User.Rows[i][Account_Operator].ToString().Trim() != Main_ETxt_User.Text.Trim())
                            {
                                isMain_ETxt_User = false;
                            }
                            if (DT_User.Rows[i][Account_Operator].ToString().Trim() == item.ItemText.Trim())
                            {
                                isMain_ETxt_User = true;
                            }

                            if (isMain_ETxt_User && isComBol)
                            {
                                UserIndex = i;
                                break;
                            }
                        }
                        User_Selected(null);
                    }
                    ShowList.Dismiss();

                };

            }
        }

        //选择账套
        void ed_LoginBooks_AddBooks_Click(object sender, EventArgs e)
        {
            // Opens the book list only when BookNames has entries; a tap runs Books_Selected_Click
            // on the UI thread.
            if ((BookNames != null))
            {
                if ((BookNames.Length != 0))
                {
                    String titlestr = ResourceStrings.DecodeString(5344);
                    try
                    {
                        if ((Label_Books != null))
                        {
                            titlestr = Label_Books.Text.Trim();
                        }
                    }
                    catch
                    {
                    }
                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowList.SetTitle(ResourceStrings.DecodeString(5352) + titlestr);
                    ShowList.SetListView_CheckBox(BookNames, Books_Selected_Click, false, false, true);
                    ShowList.Show();
                }
            }
        }
        //Pda切换 
        private void btn_pda_Click(Object sender, EventArgs e)
        {
            // Switches between modes. Going to the server shows a progress dialog whose cancel
            // button calls CancelLogin, then starts Read_SqlServer_Books on a new thread when none
            // is running. IsContinue is reset to true so an earlier cancel does not stop the new
            // read.
            if ((Global_Variables.CommonVariable.System_IsPDA))
            {
                Global_Variables.CommonVariable.System_IsPDA = false;
                btn_pda.SetImageResource(Resource.Drawable.loginstateon);
                IsContinue = true;
                progressBarDialog1 = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                progressBarDialog1.SetMessage(ResourceStrings.DecodeString(5326));
                progressBarDialog1.SetButton(ResourceStrings.DecodeString(912), CancelLogin);//'消息登录服务器中,请稍等.....
                progressBarDialog1.SetCancelable(false);
                progressBarDialog1.Show(); //提示
                if ((ReadBooks_Thread != null))
                {
                    // A read still in the Running state is left alone and no second thread starts.
                    if (ReadBooks_Thread.ThreadState != System.Threading.ThreadState.Running)
                    {
                        ReadBooks_Thread = new System.Threading.Thread(Read_SqlServer_Books);
                        ReadBooks_Thread.Start();
                    }
                }
                else
                {
                    ReadBooks_Thread = new System.Threading.Thread(Read_SqlServer_Books);
                    ReadBooks_Thread.Start();
                }
            }
            else
            {
                // Going back to local mode switches the icon and reloads the SQLite lists on the
                // UI thread.
                Global_Variables.CommonVariable.System_IsPDA = true;
                try
                {
                    btn_pda.SetImageResource(Resource.Drawable.loginstateoff);
                }
                catch
                {
                }


                Read_Android_Books();
            }
        }

        //点击了取消按钮
        private void CancelLogin(object sender, EventArgs e)
        {
            // Sets IsContinue to false, which the worker thread checks between steps and turns
            // into the silent sentinel exception. The screen switches to local mode and the lists
            // are reloaded at once, without waiting for the worker to stop.
            try
            {
                IsContinue = false;//根据该参数判断是否中断所有操作

                CommonVariable.System_IsPDA = true;
                try
                {
                    btn_pda.SetImageResource(Resource.Drawable.loginstateoff);
                }
                catch
                {
                }

                Read_Android_Books();
            }
            catch
            {
            }
        }


        #region 控件button事件
        //点击服务器设置按钮
        private void btn_set_Click(object sender, EventArgs e)
        {
            // The hook can block the settings screen by clearing goServerSet; request code 0 is
            // what OnActivityResult checks for.
            if ((_UserLoginActivit != null))
            {
                bool goServerSet = true;
                _UserLoginActivit.GOTO_ServerSET(this, ref goServerSet);
                if ((goServerSet))
                {
                    Android.Content.Intent myIntent = new Android.Content.Intent(this, typeof(ServerSet_Activity));
                    this.StartActivityForResult(myIntent, 0);
                }
            }
            else
            {
                Android.Content.Intent myIntent = new Android.Content.Intent(this, typeof(ServerSet_Activity));
                this.StartActivityForResult(myIntent, 0);
            }
        }

        //点击页面更新字样转向这个页面
        private void btn_update_Click(object sender, EventArgs e)
        {
            // Opens the version update screen with an empty bundle and expects no result.
            Android.OS.Bundle bundle = new Android.OS.Bundle();
            Android.Content.Intent it = new Android.Content.Intent(this, typeof(FentaRix.Version_Update.VersionUp_Activity));
            it.PutExtras(bundle);
            this.StartActivity(it);
        }

        #endregion

        #region 登录保存到缓存文件,还有d导航布局

        /// <summary>
        /// Handles the login button. It checks that a book and a user are set, finds the user id
        /// and name, and applies a device check that administrator and admin skip. It stores the
        /// password when asked, gets the expected password in the configured mode and compares it
        /// ignoring case. Before Enter_Login, it asks for confirmation when the saved database
        /// differs.
        /// </summary>
        void btn_Login_Click(Object sender, EventArgs e)
        {
            try
            {
                if ((Main_ETxt_Books.Text == ""))
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(3680), "", "", true);
                    return;
                }

                if ((Main_ETxt_User.Text == ""))
                {
                    if ((IsSelect))
                    {
                        FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(3694), "", "", true);
                    }
                    else
                    {
                        FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(3708), "", "", true);
                    }
                    return;
                }
                String pw = "";

                String UserIDStr = "";
                String Messge_Model_Value = "";

                if ((IsSelect))
                {
                    try
                    {
                        // With no index yet, the row is found by matching the trimmed name. If
                        // none matches, UserIndex stays -1, and Rows[-1] below throws into the
                        // outer catch.
                        if (UserIndex == -1)
                        {
                            for (int iii = 0; iii < DT_User.Rows.Count; iii++)
                            {
                                if (DT_User.Rows[iii][Account_Operator].ToString().Trim() == Main_ETxt_User.Text.Trim())
                                {
                                    UserIndex = iii;
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                    UserIDStr = DT_User.Rows[UserIndex][Operator_Id].ToString();
                    Messge_Model_Value = DT_User.Rows[UserIndex][Account_Operator].ToString();
                }
                else
                {
                    //开始检查用户输入 
                    String UserInput_Messge = "";
                    String UserId_Input = "";
                    if ((_UserLoginActivit != null && _UserLoginActivit != null))
                    {
                        try
                        {
                            // Typed mode: the hook returns the display value and id for the
                            // entered name and password; either one empty rejects the login.
                            _UserLoginActivit.SelectUser_ReturnData(Main_ETxt_User.Text, Main_ETxt_Pw.Text, ref UserInput_Messge, ref UserId_Input);
                        }
                        catch
                        {
                        }
                    }
                    if (UserInput_Messge == "" || UserId_Input == "")
                    {
                        FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(3722), "", "", true);

                        return;
                    }
                    UserIDStr = UserId_Input;
                    Messge_Model_Value = UserInput_Messge;
                }


                bool user_ok = true;
                //判断用户是否为管理员用户，管理员用户直接通过
                try
                {
                    // Accounts named exactly administrator or admin skip this check. Otherwise,
                    // when the decoded count is above zero, the user's rows are read. Rows that do
                    // not match the current Android_Number reject the login. A user with no rows
                    // is rejected only when the second decoded query returns rows.
                    if (!(Messge_Model_Value == "administrator" || Messge_Model_Value == "admin"))
                    {
                        int userCount = 0;
                        if ((Global_Variables.CommonVariable.System_IsPDA))
                        {
                            userCount = Convert.ToInt16(FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Not_Need, ResourceStrings.DecodeString(3770), false, 60, false, true));
                        }
                        else
                        {
                            userCount = Convert.ToInt16(FunctionSet.SqlServer_ExecuteScalar(this, null, ResourceStrings.DecodeString(3946), false, 60, false));
                        }
                        if ((userCount > 0))
                        {
                            DataTable tenpDT = FunctionSet.ExecuteFill(this, ResourceStrings.DecodeString(4132) + SqlText(UserIDStr) + "'", null, false, false);
                            if (tenpDT.Rows.Count > 0)
                            {
                                if ((tenpDT.Select(ResourceStrings.DecodeString(4236) + CommonVariable.Android_Number + "'").Length == 0))
                                {
                                    user_ok = false;
                                }
                            }
                            else if (((FunctionSet.ExecuteFill(this, ResourceStrings.DecodeString(4272), null, false, false).Rows.Count > 0)))
                            {
                                user_ok = false;
                            }
                        }
                    }
                }
                catch { }
                // The check above swallows its own errors, so a failed query leaves user_ok true
                // and the login goes on.
                if (user_ok == false)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(4346), "", "", true);
                    return;
                }

                #region 记录登录帐号


                // Saving: a row is created in login_message if none exists, login_id is set on
                // every row, and a decoded parameterized statement writes the id and the entered
                // password.
                if ((Main_SavePW_Btn.Checked))
                {
                    Android.Widget.Toast.MakeText(this, ResourceStrings.DecodeString(4382), Android.Widget.ToastLength.Short).Show();
                    if ((Convert.ToInt16(Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Not_Need, "select count(login_id) from login_message", false, 60, false, true)) == 0))
                    {
                        Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Not_Need, ResourceStrings.DecodeString(4396), false, 60, false, true);
                    }

                    Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Not_Need, "update login_message set login_id = '" + SqlText(UserIDStr) + "'", false, 60, false, true);

                    Mono.Data.Sqlite.SqliteCommand comm = new Mono.Data.Sqlite.SqliteCommand(ResourceStrings.DecodeString(4602), Global_Variables.DataBaseConnection.SqliteConn);
                    comm.Parameters.Add(ResourceStrings.DecodeString(4730), System.Data.DbType.String).Value = UserIDStr;
                    comm.Parameters.Add(ResourceStrings.DecodeString(4746), System.Data.DbType.String).Value = Main_ETxt_Pw.Text;
                    comm.ExecuteNonQuery();
                    comm.Dispose();
                }
                #endregion

                //检查密码是否正确
                String loginpw = Main_ETxt_Pw.Text;

                //该处的工号是实体值比如：A000，1001等本身的工号不是Code值
                String Pw_Mode = Pw_Table_Mode;
                // Lookup SQL for the stored password, built from decoded parts plus the password
                // table, the user query, the id column and the escaped user id.
                String pwSql = ResourceStrings.DecodeString(4834) + Pow_Table_Name + ResourceStrings.DecodeString(4876) + EmUser_Pda + ResourceStrings.DecodeString(4922) + Operator_Id + ResourceStrings.DecodeString(4954) + SqlText(UserIDStr) + "'";
                // Modes: empty or the first decoded value compares the stored value as it is. The
                // second reads it from the module table. The third and fourth hash the entered
                // text with MD5 at length 32 or 16. "XH_ZFT_SEC_UserPws" builds the text from
                // bytes, and any other mode is handled by the hook.
                if (Pw_Mode == "" || Pw_Mode == ResourceStrings.DecodeString(4768))
                {
                    //原密码
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                }
                else if (Pw_Mode == ResourceStrings.DecodeString(4778))
                {
                    //从人员模块中取密码
                    Object pwValue = null;
                    if (User_ChangeClass.IsSISS_System())
                    {
                        if (Esq_XH_HJM_init == null)
                        {
                            Esq_XH_HJM_init = Global_Variables.FunctionSet.ReadXML("Dataset_ESQ_Module", "");
                        }
                        // The in-memory table is preferred when present; otherwise the column is
                        // read from PDATable_Name with a query.
                        if (Esq_XH_HJM_init.Tables.Contains((CommonVariable.PDATable_Name ?? "")))
                        {
                            DataRow[] pwRows = Esq_XH_HJM_init.Tables[(CommonVariable.PDATable_Name ?? "")].Select(ResourceStrings.DecodeString(1528) + SqlText(UserIDStr) + "'");
                            if (pwRows.Length != 0)
                            {
                                pwValue = pwRows[0][ResourceStrings.DecodeString(4964)].ToString();
                            }
                        }
                        else
                        {
                            pwValue = FunctionSet.ExecuteScalar(this, ResourceStrings.DecodeString(4982) + CommonVariable.PDATable_Name + ResourceStrings.DecodeString(1686) + SqlText(UserIDStr) + "'", null, false, false);
                        }
                    }
                    else
                    {
                        pwValue = FunctionSet.ExecuteScalar(this, ResourceStrings.DecodeString(4982) + CommonVariable.PDATable_Name + ResourceStrings.DecodeString(1686) + SqlText(UserIDStr) + "'", null, false, false);
                    }
                    // A missing password is treated as empty, so an empty entry matches it.
                    if (pwValue == null)
                    {
                        pw = "";
                    }
                    else
                    {
                        pw = pwValue.ToString();
                    }
                }
                else if (Pw_Mode == ResourceStrings.DecodeString(4792))
                {
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                    // Only the entered text is hashed, so the stored value must already hold the
                    // hash; the ToUpper comparison below makes hex letter case irrelevant.
                    loginpw = FunctionSet.MD5(loginpw, 32);
                }
                else if (Pw_Mode == ResourceStrings.DecodeString(4808))
                {
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                    pw = FunctionSet.ExecuteScalar(this, pwSql, null, true, false).ToString();
                    loginpw = FunctionSet.MD5(loginpw, 16);
                }
                else if (Pw_Mode == "XH_ZFT_SEC_UserPws")
                {
                    String bytePwSql = ResourceStrings.DecodeString(5074) + Pow_Table_Name + ResourceStrings.DecodeString(5094) + EmUser_Pda + ResourceStrings.DecodeString(4922) + Operator_Id + ResourceStrings.DecodeString(4954) + SqlText(UserIDStr) + "'";
                    FunctionSet.ExecuteScalar(this, bytePwSql, null, true, false);
                    // The column holds bytes. Each non-zero byte becomes the character with that
                    // code and zero bytes are skipped, so bytes 65, 0, 66 give "AB".
                    byte[] qp = (byte[])FunctionSet.ExecuteScalar(this, bytePwSql, null, true, false);

                    if (qp.Length == 0)
                    {
                        pw = "";
                    }
                    else
                    {
                        String decodedPw = "";
                        for (Int32 i_1 = 0; i_1 <= qp.Length - 1; i_1++)
                        {
                            Int32 iaddss = Convert.ToInt32(qp[i_1]);
                            if (iaddss != 0)
                            {
                                String astr = Convert.ToChar(iaddss).ToString();
                                decodedPw = decodedPw + astr;
                            }
                        }
                        pw = decodedPw;
                    }
                }
                else
                {
                    if ((_UserLoginActivit != null && _UserLoginActivit != null))
                    {
                        // Other modes hand both strings to the hook by ref, so it may change
                        // either one before the comparison.
                        _UserLoginActivit.Other_UserPw(this, UserIDStr, ref pw, ref loginpw);
                    }
                }


                // Case-insensitive comparison; a mismatch shows a message and selects the password
                // text for re-entry.
                if (pw.ToUpper() != loginpw.ToUpper())
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.DecodeString(5130), "", "", true);
                    Main_ETxt_Pw.Selected = true;
                    Main_ETxt_Pw.SelectAll();
                    return;
                }

                //'密码正确的情况下,要做迁移，为进入BILL界面做准备
                #region 进入登入系统。

                Object savedatasql = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Sqlite, ResourceStrings.DecodeString(5144), false, 60, false, true);
                // The saved database name is read from SQLite; a null result counts as empty,
                // which skips the confirmation.
                if (savedatasql == null) savedatasql = "";
                // A different, non-empty saved name (compared ignoring case) needs confirmation.
                // Confirming sets Curr_DB_Edition and IsDell_BackUp before Enter_Login; cancelling
                // does nothing.
                if (savedatasql.ToString().ToUpper() != Global_Variables.Struct_SqlMessage.Sql_DataBase.ToUpper() && savedatasql.ToString() != "")
                {
                    User_Dialog _User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                    _User_Dialog.SetMessage(ResourceStrings.DecodeString(5234));
                    _User_Dialog.SetButton1(ResourceStrings.DecodeString(912), delegate
                    {

                    });
                    _User_Dialog.SetButton2(ResourceStrings.DecodeString(920), delegate
                            {
                                CommonVariable.Curr_DB_Edition = ResourceStrings.DecodeString(17008);
                                Global_Variables.IsDell_BackUp = true;
                                Enter_Login(UserIDStr);
                            });
                    _User_Dialog.Show();
                }
                else
                {
                    Enter_Login(UserIDStr);
                }

                #endregion
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", "", true);
            }
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal, so it's
        /// becomes it''s; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
