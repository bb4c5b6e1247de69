/*
 * Lets the user view, pick and save the SQL Server connection settings: IP, port, user, password
 * and database, plus a service code and up to three extra text fields. OnCreate first builds nine
 * input rows with C_CreateControl, which assigns every field and button this class uses, so that
 * call has to come before any handler is attached. It then restores the extra fields from text
 * files, loads the saved-server history into ds_DataBase_Types, builds the service-code choices in
 * IPList from folder names, and fills the boxes from the shared Struct_SqlMessage. The
 * service-code, history and database pickers all open a User_Dialog list and write the chosen item
 * back into the boxes. Button_Save_Click checks and tests the values and writes them to
 * Struct_SqlMessage, a new SqlConn, the Sqlite InterFaceInfoList row, the text files and the
 * history XML. If opening the connection or a later step throws, it restores Struct_SqlMessage to
 * the values it held before.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using static FentaRix.Global_Variables;
using System.Data.SqlClient;
using System.Data;
using Android.Text.Method;
using Java.IO;
using Mono.Data.Sqlite;
using FentaRix;
using Android.Views.InputMethods;

namespace XH_Bill
{
    /// <summary>
    /// Each setting is a row built in code, not a control declared in the layout, so these boxes
    /// stay null until C_CreateControl has run.
    /// </summary>
    [Activity(Label = "数据库参数")]
    public class ServerSet_Activity : Activity
    {
        /// <summary>
        /// Row 0 (server IP); Enter in this box moves focus to the port box and drops the last
        /// character of its text.
        /// </summary>
        EditText SqlServer_IP;
        /// <summary>
        /// Row 1, limited to numeric input; the save path passes this box itself to
        /// Save_SqlServerSet.
        /// </summary>
        EditText SqlServer_Port;
        EditText SqlServer_Prefix;
        /// <summary>
        /// Row 2; the database picker and the save both refuse to go on while it is empty.
        /// </summary>
        EditText SqlServer_User;
        /// <summary>
        /// Row 3, shown masked; it is the only box that may be empty for both the database picker
        /// and the save.
        /// </summary>
        EditText SqlServer_Pass;

        /// <summary>
        /// Filled from master's SysDatabases each time the database picker runs; it is replaced
        /// with a new table at the start of every run.
        /// </summary>
        DataTable dtServer = new DataTable();
        /// <summary>
        /// Display names for the service-code picker, one per matching sub-folder. It stays null if
        /// setup fails before it is assigned; BillType_OnClick then throws on its Length and its
        /// catch swallows that.
        /// </summary>
        string[] IPList;
        /// <summary>
        /// Saved-server history read from Server_Dicticonary.xml; table 0 holds Server_IP,
        /// Server_Port, Server_User, Server_Pass, Server_Prefix and Admin_Remark, in the column
        /// order Button_Save_Click relies on when it adds a row.
        /// </summary>
        DataSet ds_DataBase_Types = new DataSet();
        /// <summary>
        /// Row 5, made unable to take typed input; its text is set only in code or by the
        /// service-code picker.
        /// </summary>
        EditText SoftType;

        /// <summary>
        /// The select button of row 4, which lists the databases on the server; OnCreate hides it
        /// when SetSqlDataBase_IsSelect clears the flag.
        /// </summary>
        Button SqlServer_Select;
        /// <summary>
        /// The select button of row 0, which opens the saved-server history rather than accepting
        /// input.
        /// </summary>
        Button SqlServer_Enter;
        /// <summary>
        /// Its left and right margins are subtracted from the screen width to size every edit box.
        /// </summary>
        LinearLayout ServerSet_layout1;
        /// <summary>
        /// The container that receives the nine inflated rows.
        /// </summary>
        LinearLayout layout_Set;

        /// <summary>
        /// 控件文字大小
        /// </summary>
        public int Ctrl_TextSize = 16;
        /// <summary>
        /// 控件高度
        /// </summary>
        public int Ctrl_Height = 70;
        /// <summary>
        /// 控件左标签长度
        /// </summary>
        public int SetLabel_Width = 150;

        /// <summary>
        /// 编辑框颜色
        /// </summary>
        public Android.Graphics.Color Edit_Color = new Android.Graphics.Color(0, 5, 255);
        /// <summary>
        /// 提示字符颜色
        /// </summary>

        public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);
        /// <summary>
        /// Boxes of rows 6, 7 and 8. Rows 6 and 7 are hidden but their text is still restored from
        /// and saved to text files; row 8 is also the remark used as part of the history key.
        /// </summary>
        protected EditText ETxt_Obj1;
        protected EditText ETxt_Obj2;
        protected EditText ETxt_Obj3;
        /// <summary>
        /// Labels of rows 6 to 8.
        /// </summary>
        protected TextView TextView_Obj1;
        protected TextView TextView_Obj2;
        protected TextView TextView_Obj3;

        /// <summary>
        /// Whole inflated rows 6 to 8; rows 6 and 7 are set to Gone when they are built.
        /// </summary>
        protected View View_Obj1;
        protected View View_Obj2;
        protected View View_Obj3;

        /// <summary>
        /// Builds the screen and fills it from saved state. Almost every step has its own try so
        /// that one missing file or table leaves only its own box blank, but an exception outside
        /// those inner blocks is caught by the outer catch and skips all later steps, including
        /// attaching the select and save handlers.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            FentaRix.CrashApplication.AttachBaseContext(this);
            base.OnCreate(bundle);

            // A window feature must be requested before content is set, so this call has to stay
            // ahead of SetContentView.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetContentView(Resource.Layout.SqlServerSet);

            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                // Runs before the DtSoftType lookups below, which map service names to codes.
                User_ChangeClass.IniDicSoftType();//转换服务编码

                ServerSet_layout1 = FindViewById<LinearLayout>(Resource.Id.ServerSet_layout1);
                layout_Set = FindViewById<LinearLayout>(Resource.Id.ServerSet_layout_Set);

                Button Button_Left = FindViewById<Button>(Resource.Id.ServerSet_BtnLeft);
                Button Button_Save = FindViewById<Button>(Resource.Id.ServerSet_Save);

                // Creates and assigns all row fields; SoftType is null until this returns, so the
                // handlers on the next lines depend on it.
                C_CreateControl();
                SoftType.FocusChange += DateTime_FocusChange;
                SoftType.Click += BillType_OnClick;
                Button_Left.Click += new EventHandler(Button_Left_Click);
                try
                {
                    // The three extra fields are restored from text files keyed by the box name;
                    // Button_Save_Click writes the same keys, and each read sits in its own try so
                    // one failure leaves the others loaded.
                    if (ETxt_Obj1 != null)
                    {
                        ETxt_Obj1.Text = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, "ETxt_Obj1", "", "");
                    }
                }
                catch { }
                try
                {
                    if (ETxt_Obj2 != null)
                    {
                        ETxt_Obj2.Text = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, "ETxt_Obj2", "", "");
                    }
                }
                catch { }
                try
                {
                    if (ETxt_Obj3 != null)
                    {
                        ETxt_Obj3.Text = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, "ETxt_Obj3", "", "");
                    }
                }
                catch { }

                try
                {
                    // A missing or unreadable history file leaves the previous empty DataSet, or
                    // null if ReadXML returns null; both cases are handled next.
                    ds_DataBase_Types = FentaRix.Global_Variables.FunctionSet.ReadXML("Server_Dicticonary.xml", FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/");
                }
                catch { }
                if (ds_DataBase_Types == null)
                {
                    ds_DataBase_Types = new System.Data.DataSet();
                }
                // With no history yet, build an empty table whose five columns are in the same
                // order as the values Button_Save_Click passes to Rows.Add.
                if (ds_DataBase_Types.Tables.Count == 0)
                {
                    try
                    {
                        System.Data.DataTable mytable = new DataTable();
                        mytable.Columns.Add("Server_IP", typeof(String));
                        mytable.Columns.Add("Server_Port", typeof(String));
                        mytable.Columns.Add("Server_User", typeof(String));
                        mytable.Columns.Add("Server_Pass", typeof(String));
                        mytable.Columns.Add("Server_Prefix", typeof(String));
                        ds_DataBase_Types.Tables.Add(mytable);
                    }
                    catch { }
                }
                try
                {
                    // Files without an Admin_Remark column get one here. The history list, the
                    // item lookup and the save all filter or fill on it, and the save adds six
                    // values per row, so the column has to exist.
                    if (!ds_DataBase_Types.Tables[0].Columns.Contains("Admin_Remark"))
                    {
                        ds_DataBase_Types.Tables[0].Columns.Add("Admin_Remark", typeof(String));
                    }
                }
                catch { }
                // The select button of the IP row opens the history list.
                SqlServer_Enter.Click += new EventHandler(SqlServer_History_Click);
                //SoftType

                try
                {
                    // Reads the last chosen service name from the package folder, the same file
                    // BillType_OnClick writes. The ".net.xml" and ".xml" endings are stripped
                    // before the lookup, so a stored "A1.net.xml" is searched as S_Name 'A1', and
                    // the matching S_Type is what the box shows.
                    string IsSoftType = FentaRix.Global_Variables.FunctionSet.ReadFileTxt(this, "SqlSoftType", FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/" + this.PackageName + "/", "");
                    if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Name='" + IsSoftType.Replace(".net.xml", "").Replace(".xml", "") + "'").Length > 0)
                    {
                        IsSoftType = FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Name='" + IsSoftType.Replace(".net.xml", "").Replace(".xml", "") + "'")[0]["S_Type"].ToString();

                        this.SoftType.Text = IsSoftType;
                    }
                    else
                    {
                        // A name with no match in DtSoftType is shown wrapped as ".net.xml" + name
                        // + ".xml"; an empty stored value leaves the box empty.
                        if (IsSoftType != "")
                        {
                            this.SoftType.Text = ".net.xml" + IsSoftType + ".xml";
                        }
                        else
                        {
                            this.SoftType.Text = "";
                        }
                    }
                    //补充文件夹包含软件服务编码
                    List<string> tempDic = new List<string>();
                    // Each sub-folder of the app data folder whose name contains the package name,
                    // ignoring case, becomes a choice: the package name is removed and the rest
                    // kept. A package "pkg" with a folder "pkgA1" gives "A1".
                    Java.IO.File[] SubFolders = new File(FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/").ListFiles();
                    for (int i = 0; i < SubFolders.Length; i++)
                    {
                        if (SubFolders[i].IsDirectory == true && SubFolders[i].Name.ToUpper().Contains(this.PackageName.ToUpper()) && SubFolders[i].Name != this.PackageName + "/")
                        {
                            tempDic.Add(SubFolders[i].Name.Replace(this.PackageName, ""));
                        }
                    }
                    // Each choice is shown as its S_Type code when DtSoftType knows the name and
                    // as the raw folder suffix otherwise, so IPList has the same length and order
                    // as tempDic.
                    IPList = new string[tempDic.Count];
                    for (int j = 0; j < tempDic.Count; j++)
                    {
                        if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Name='" + tempDic[j].Replace(".net.xml", "").Replace(".xml", "") + "'").Length > 0)
                        {
                            IPList[j] = FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Name='" + tempDic[j].Replace(".net.xml", "").Replace(".xml", "") + "'")[0]["S_Type"].ToString();
                        }
                        else
                        {
                            IPList[j] = tempDic[j].ToString();
                        }
                    }
                }
                catch { }
                // The boxes start from the shared Struct_SqlMessage, the settings currently in
                // use.
                SqlServer_IP.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP;
                SqlServer_Port.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port;
                SqlServer_Pass.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_PassWord;

                SqlServer_Prefix.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Prefix;

                SqlServer_User.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_User;
                try
                {
                    // If no database name is set, the first Base_Server_IP row of
                    // DataSet_XML_Message supplies Server_DataBase; a missing table or row throws
                    // inside the try and leaves the box empty.
                    if (SqlServer_Prefix.Text.Trim() == "")
                    {
                        SqlServer_Prefix.Text = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Base_Server_IP"].Rows[0]["Server_DataBase"].ToString();
                    }
                }
                catch { }

                try
                {
                    // A second fallback to the same row's Admin_Remark, used only when
                    // Server_DataBase was also empty or missing.
                    if (SqlServer_Prefix.Text.Trim() == "")
                    {
                        SqlServer_Prefix.Text = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Base_Server_IP"].Rows[0]["Admin_Remark"].ToString();
                    }
                }
                catch { }

                // Starts true; SetSqlDataBase_IsSelect can clear it through the ref argument, and
                // false hides the database picker button.
                bool BoolSelect = true;
                User_ChangeClass.SetSqlDataBase_IsSelect(ref BoolSelect);
                if (BoolSelect == false)
                {
                    SqlServer_Select.Visibility = ViewStates.Gone;
                }

                // Attached last, so these two buttons only respond if all the setup above finished
                // without an uncaught exception.
                SqlServer_Select.Click += new EventHandler(SqlServer_Select_Click);
                Button_Save.Click += new EventHandler(Button_Save_Click);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 创建控件
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void C_CreateControl()
        {
            // Builds nine identical rows from New_Ctrl_Layout, and the index i gives each row its
            // role: 0 IP, 1 port, 2 user, 3 password, 4 database, 5 service code, 6 and 7 extra
            // fields, 8 remark. All three row buttons start hidden and are shown only by the focus
            // handler.
            for (int i = 0; i < 9; i++)
            {
                // Inflated without a parent; the row is added to layout_Set further down in the
                // same pass.
                View view_tt = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
                TableRow tableRow1 = (TableRow)view_tt.FindViewById(Resource.Id.Ctrl_Layout_tableRow1);
                TextView N_Label = (TextView)view_tt.FindViewById(Resource.Id.Ctrl_Layout_Text);
                EditText N_Edit = (EditText)view_tt.FindViewById(Resource.Id.Ctrl_Layout_Edit);
                Button N_btn_del = (Button)view_tt.FindViewById(Resource.Id.Ctrl_Layout_Del);
                Button N_btn_Enter = (Button)view_tt.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
                Button N_btn_Select = (Button)view_tt.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);

                N_btn_Enter.Visibility = ViewStates.Gone;
                N_btn_Select.Visibility = ViewStates.Gone;
                N_btn_del.Visibility = ViewStates.Gone;


                // The hint text is set to empty just below, so the hint color has no visible
                // effect unless a hint is set later.
                N_Edit.SetHintTextColor(HintTextColor);
                //设置编辑框文字大小
                N_Edit.TextSize = Ctrl_TextSize;
                //设置编辑框内边距文本左侧，此处为编辑框长度设置
                N_Edit.SetPadding(SetLabel_Width + 5, 0, 43, 0);
                // Rows default to multi-line; the cases below make rows 1 to 5 single-line, and
                // rows 0, 6, 7 and 8 stay multi-line.
                N_Edit.SetSingleLine(false);
                N_Edit.Hint = "";
                // The boxed index lets the shared focus handler tell rows apart by casting Tag
                // back to int.
                N_Edit.Tag = i;
                switch (i)
                {
                    // Row 0's select button is stored as SqlServer_Enter and opens the history
                    // list, while row 4's is stored as SqlServer_Select and lists databases. The
                    // other rows' select buttons are never shown.
                    case 0:
                        N_Label.Text = "服务器IP:";
                        SqlServer_IP = N_Edit;
                        SqlServer_Enter = N_btn_Select;
                        break;
                    case 1:
                        N_Label.Text = "服务器端口:";
                        N_Edit.SetSingleLine(true);
                        SqlServer_Port = N_Edit;
                        N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
                        break;
                    case 2:
                        N_Label.Text = "服务器用户:";
                        N_Edit.SetSingleLine(true);
                        SqlServer_User = N_Edit;
                        break;
                    case 3:
                        N_Label.Text = "服务器密码:";
                        N_Edit.SetSingleLine(true);
                        SqlServer_Pass = N_Edit;
                        SqlServer_Pass.TransformationMethod = PasswordTransformationMethod.Instance;
                        break;
                    case 4:
                        N_Label.Text = "服务器数据库:";
                        N_Edit.SetSingleLine(true);
                        SqlServer_Prefix = N_Edit;
                        SqlServer_Select = N_btn_Select;
                        break;
                    // InputTypes.Null plus a hidden cursor stops typing in this box; its value
                    // comes only from the service-code picker or from OnCreate.
                    case 5:
                        N_Label.Text = "软件服务编码:";
                        N_Edit.SetSingleLine(true);
                        N_Edit.InputType = Android.Text.InputTypes.Null;
                        N_Edit.SetCursorVisible(false);
                        SoftType = N_Edit;
                        break;
                    case 6:
                        N_Label.Text = "扩展参数1:";
                        ETxt_Obj1 = N_Edit;
                        TextView_Obj1 = N_Label;
                        View_Obj1 = view_tt;
                        break;
                    case 7:
                        N_Label.Text = "扩展参数2:";
                        ETxt_Obj2 = N_Edit;
                        TextView_Obj2 = N_Label;
                        View_Obj2 = view_tt;
                        break;
                    case 8:
                        N_Label.Text = "备注:";
                        ETxt_Obj3 = N_Edit;
                        TextView_Obj3 = N_Label;
                        View_Obj3 = view_tt;
                        break;
                }
                N_Edit.SetMinHeight(Ctrl_Height);
                // Sets the label to the same 150 used for the edit box's left padding above, so
                // with the defaults the text begins 155 px in, 5 px past the label.
                N_Label.LayoutParameters.Width = SetLabel_Width;



                N_Label.TextSize = Ctrl_TextSize;
                N_btn_Enter.TextSize = Ctrl_TextSize;
                N_btn_Select.TextSize = Ctrl_TextSize;
                layout_Set.AddView(view_tt);

                // Rows 6 and 7 are hidden after being added, so they still take part in restore
                // and save but take no space.
                if (i == 6 || i == 7)
                {
                    view_tt.Visibility = ViewStates.Gone;
                }
                // w1 is the horizontal margin of the outer layout, and every box's resting width
                // is screen width minus w1. With a 720 px screen and 10 px margins on each side,
                // w1 is 20 and the box is 700 px wide.
                int w1 = ((ViewGroup.MarginLayoutParams)ServerSet_layout1.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)ServerSet_layout1.LayoutParameters).RightMargin;
                int N_btn_Enter_Width = ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Enter.LayoutParameters).RightMargin + N_btn_Enter.LayoutParameters.Width;
                // Space taken by the select button including its margins; rows that show it shrink
                // the box by this amount plus 5. A 100 px button on the 700 px example leaves a
                // 595 px box.
                int N_btn_Select_Width = ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).LeftMargin + ((ViewGroup.MarginLayoutParams)N_btn_Select.LayoutParameters).RightMargin + N_btn_Select.LayoutParameters.Width;
                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;
                //删除按钮单击赋值空
                N_btn_del.Click += (e, s) =>
                {
                    try
                    {
                        N_Edit.Text = "";
                    }
                    catch { }
                };
                //编辑框获取焦点时设置特殊格式，失去焦点时全部取消
                N_Edit.FocusChange += (tabsender, e) =>
                {
                    try
                    {
                        if (N_Edit.IsFocused)
                        {
                            //编辑框背景色
                            tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

                            if ((int)((EditText)tabsender).Tag == 0)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                // Leaves room for the select button; without the subtraction the
                                // button would be pushed past the screen edge.
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - N_btn_Select_Width - 5;
                            }
                            else if ((int)((EditText)tabsender).Tag == 1)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Gone;
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - 5;
                            }
                            else if ((int)((EditText)tabsender).Tag == 2)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Gone;
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - 5;
                            }
                            else if ((int)((EditText)tabsender).Tag == 3)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Gone;
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - 5;
                            }
                            else if ((int)((EditText)tabsender).Tag == 4)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - N_btn_Select_Width - 5;
                            }
                            else if ((int)((EditText)tabsender).Tag == 5)
                            {
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Gone;
                                N_btn_Select.Visibility = ViewStates.Gone;
                                // Keeps the full width and closes the soft keyboard, because this
                                // row is filled only from a picker.
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;
                                //关闭键盘
                                try
                                {
                                    InputMethodManager IMM = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                                    IMM.HideSoftInputFromWindow(N_Edit.WindowToken, HideSoftInputFlags.None);
                                    IMM.Dispose();
                                }
                                catch { }
                            }
                            else
                            {
                                // Rows 6 to 8 keep their width and their select button's current
                                // visibility; only delete is shown.
                                N_btn_Enter.Visibility = ViewStates.Gone;
                                N_btn_del.Visibility = ViewStates.Visible;
                            }

                        }
                        else
                        {
                            // Every button is hidden on losing focus, so a button tapped in one
                            // row cannot stay visible once focus moves to another.
                            tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                            N_btn_Enter.Visibility = ViewStates.Gone;
                            N_btn_Select.Visibility = ViewStates.Gone;
                            N_btn_del.Visibility = ViewStates.Gone;

                            N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;
                        }
                    }
                    catch { }
                };

                //回车通用编辑处理
                FentaRix.EditTextKeyListener EditListen_2205C = new FentaRix.EditTextKeyListener();
                // Each row gets its own listener, all routed to EditText_KeyUpEvent, which tells
                // rows apart by comparing the view with the stored fields.
                EditListen_2205C.KeyUpEvent += new FentaRix.KeyEventHander(EditText_KeyUpEvent);
                N_Edit.SetOnKeyListener(EditListen_2205C);
                N_Edit.Click += (e, s) => { return; };
            }
        }

        /// <summary>
        /// 控件事件
        /// </summary>
        /// <param name="v">控件句柄</param>
        /// <param name="e">按键信息</param>
        /// <returns>返回事件判断</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EditText_KeyUpEvent(View v, KeyEvent e)
        {
            // On Enter, focus moves down the chain IP, port, user, password, database, and the
            // whole text of the next box is selected so typing replaces it. Other rows and other
            // keys do nothing, and returning false leaves the key event unconsumed.
            try
            {
                //输入框回车作用
                if (e.KeyCode == Keycode.Enter)
                {
                    {
                        //服务器IP
                        if (v.Equals(SqlServer_IP))
                        {
                            // Focusable and FocusableInTouchMode are set before RequestFocus,
                            // which does not move focus to a view that cannot take it.
                            this.SqlServer_Port.Focusable = true;
                            this.SqlServer_Port.FocusableInTouchMode = true;
                            this.SqlServer_Port.RequestFocus();
                            this.SqlServer_Port.SelectAll();
                            try
                            {
                                // The IP box is not single-line, so Enter can leave a line break
                                // in it; removing the last character drops it. On empty text
                                // Remove gets -1 and throws, which the catch absorbs.
                                this.SqlServer_IP.Text = this.SqlServer_IP.Text.Remove(this.SqlServer_IP.Text.Length - 1);
                            }
                            catch { }
                        }
                        //服务器端口
                        else if (v.Equals(SqlServer_Port))
                        {
                            this.SqlServer_User.Focusable = true;
                            this.SqlServer_User.FocusableInTouchMode = true;
                            this.SqlServer_User.RequestFocus();
                            this.SqlServer_User.SelectAll();
                        }
                        //服务器用户
                        else if (v.Equals(SqlServer_User))
                        {
                            this.SqlServer_Pass.Focusable = true;
                            this.SqlServer_Pass.FocusableInTouchMode = true;
                            this.SqlServer_Pass.RequestFocus();
                            this.SqlServer_Pass.SelectAll();
                        }
                        //服务器密码
                        else if (v.Equals(SqlServer_Pass))
                        {
                            this.SqlServer_Prefix.Focusable = true;
                            this.SqlServer_Prefix.FocusableInTouchMode = true;
                            this.SqlServer_Prefix.RequestFocus();
                            this.SqlServer_Prefix.SelectAll();
                        }

                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Opens the service-code picker when the box gains focus, so a first tap that only focuses
        /// the box still shows the list. Losing focus does nothing.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (e.HasFocus == true)
            {
                BillType_OnClick(sender, e);
            }
        }

        /// <summary>
        /// Shows IPList in a dialog and, on a pick, switches to that service: it sets the file
        /// path, rebuilds the four Sqlite connections, stores the choice, reloads Struct_SqlMessage
        /// and refills the boxes from it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BillType_OnClick(object sender, EventArgs e)
        {
            try
            {
                // With zero or one choice there is nothing to pick, so no dialog opens and the box
                // keeps the value set in OnCreate.
                if (IPList.Length < 2)
                {
                    return;
                }
                EditText N_Edit = (EditText)sender;
                InputMethodManager IMM = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                IMM.HideSoftInputFromWindow(N_Edit.WindowToken, HideSoftInputFlags.None);
                IMM.Dispose();
                User_Dialog Puser_D1;
                Puser_D1 = new User_Dialog(this, Resource.Style.MyDialog);
                Puser_D1.SetTitle("请选择...");
                Puser_D1.SetListView_CheckBox(IPList, (o, i) =>
                {
                    SoftType.Text = IPList[i.Position];
                    try
                    {
                        {
                            // When the code is known, CE_FileAddress_Path becomes the package
                            // folder plus the matching S_Name; an unknown code leaves the previous
                            // path.
                            if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Type='" + SoftType.Text + "'").Length > 0)
                            {
                                FentaRix.Global_Variables.CommonVariable.CE_FileAddress_Path = FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/" + this.PackageName + "/" + FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Type='" + SoftType.Text + "'")[0]["S_Name"].ToString() + "/";
                            }
                        }

                        //链接基础数据库
                        FentaRix.Global_Variables.DataBaseConnection.SqliteConnInfo = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.ReturnSqliteConnect_String(SystemVariable.Sqlite_Basic, ""));
                        //连接配置数据库
                        FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.ReturnSqliteConnect_String(SystemVariable.Sqlite_Config, ""));
                        //连接账套设置数据库
                        FentaRix.Global_Variables.DataBaseConnection.SqliteConn = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.ReturnSqliteConnect_String(SystemVariable.Sqlite_Set, ""));
                        //连接打印数据库
                        FentaRix.Global_Variables.DataBaseConnection.SqliteConnPrint = new SqliteConnection(FentaRix.Global_Variables.FunctionSet.ReturnSqliteConnect_String(SystemVariable.Sqlite_Print, ""));

                        //读取服务器数据
                        string DBSetName = SoftType.Text;

                        // With an empty DtSoftType the shown text is a wrapped name, so its first
                        // and last characters are removed, "[A1]" becoming "A1". Otherwise the
                        // S_Name for the code is used, and a code with no match makes the [0]
                        // index throw, which shows the error below.
                        if (FentaRix.Global_Variables.CommonVariable.DtSoftType.Rows.Count == 0)
                        {
                            if (DBSetName != "")
                            {
                                DBSetName = DBSetName.Remove(0, 1);
                                DBSetName = DBSetName.Remove(DBSetName.Length - 1, 1);
                            }
                        }
                        else
                        {
                            DBSetName = FentaRix.Global_Variables.CommonVariable.DtSoftType.Select("S_Type='" + SoftType.Text + "'")[0]["S_Name"].ToString();
                        }

                        FentaRix.Global_Variables.CommonVariable.CE_CurrentPackage = DBSetName;

                        // Writes the same SqlSoftType file OnCreate reads, so the choice is shown
                        // again next time.
                        FentaRix.Global_Variables.FunctionSet.CreateTxt(this, "SqlSoftType", DBSetName, FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/" + this.PackageName + "/", "");

                        // Reloads Struct_SqlMessage for the new service; the boxes are then
                        // refilled from it, replacing anything typed.
                        FentaRix.Global_Variables.FunctionSet.ReadSqlMessage(this);
                        //读取已保存的数据库IP信息
                        SqlServer_IP.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP;
                        SqlServer_Port.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port;
                        SqlServer_Pass.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_PassWord;

                        SqlServer_Prefix.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Prefix;

                        SqlServer_User.Text = FentaRix.Global_Variables.Struct_SqlMessage.Sql_User;
                    }
                    catch (Exception s)
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, s, "", "MessageSet_Activity.cs:Run:", "", true);
                    }
                }, false, false, true);
                Puser_D1.Show();
            }
            catch { }
        }

        /// <summary>
        /// Closing without saving returns Canceled and does not add the BoolReturn extra; the save
        /// path also returns Canceled, so the caller can only tell the two apart by that extra.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Left_Click(object e, EventArgs i)
        {
            this.SetResult(Result.Canceled, this.Intent);
            this.Finish();
        }

        /// <summary>
        /// 显示已保存的服务器列表
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SqlServer_History_Click(object e, EventArgs i)
        {
            // Shows one entry per history row, as "备注:" + remark + "(" + IP + ")", so remark A
            // with IP B appears as "备注:A(B)". A null or DBNull remark is replaced with "" in the
            // table itself first, which also helps the item lookup match on it later.
            try
            {
                string[] ServerList = new String[ds_DataBase_Types.Tables[0].Rows.Count];
                for (int j = 0; j < ds_DataBase_Types.Tables[0].Rows.Count; j++)
                {
                    try
                    {
                        if (ds_DataBase_Types.Tables[0].Rows[j]["Admin_Remark"] == null)
                        {
                            ds_DataBase_Types.Tables[0].Rows[j]["Admin_Remark"] = "";
                        }
                        if (ds_DataBase_Types.Tables[0].Rows[j]["Admin_Remark"] == System.DBNull.Value)
                        {
                            ds_DataBase_Types.Tables[0].Rows[j]["Admin_Remark"] = "";
                        }
                    }
                    catch { }
                    ServerList[j] = "备注:" + ds_DataBase_Types.Tables[0].Rows[j]["Admin_Remark"].ToString() + "(" + ds_DataBase_Types.Tables[0].Rows[j]["Server_IP"].ToString() + ")";
                }
                User_Dialog Puser_D1 = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                Puser_D1.SetTitle("请选择服务器");
                Puser_D1.SetTitleSize(20);
                Puser_D1.SetListView_CheckBox(ServerList, ServerList_ItemClick, false, false, false);
                Puser_D1.Show();
            }
            catch (Exception s)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, s, "", "", "", true);
            }
        }

        /// <summary>
        /// Reloads the chosen history row into the boxes. It looks the row up again by remark and
        /// IP and uses the first match, so two rows with the same remark and IP always load the
        /// first one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ServerList_ItemClick(object e, AdapterView.ItemClickEventArgs i)
        {
            try
            {
                DataRow[] ARR = ds_DataBase_Types.Tables[0].Select("Admin_Remark='" + ds_DataBase_Types.Tables[0].Rows[i.Position]["Admin_Remark"].ToString() + "' And Server_IP='" + ds_DataBase_Types.Tables[0].Rows[i.Position]["Server_IP"].ToString() + "'");
                if (ARR.Length > 0)
                {
                    SqlServer_IP.Text = ARR[0]["Server_IP"].ToString();
                    SqlServer_Port.Text = ARR[0]["Server_Port"].ToString();
                    SqlServer_User.Text = ARR[0]["Server_User"].ToString();
                    // The stored password goes through GetPassWord with the same second argument
                    // the save path passes to SetPassWord before storing it.
                    SqlServer_Pass.Text = FentaRix.Global_Variables.FunctionSet.GetPassWord(ARR[0]["Server_Pass"].ToString(), 571);
                    SqlServer_Prefix.Text = ARR[0]["Server_Prefix"].ToString();
                    try
                    {
                        // The remark goes into the row 8 box, which is also the remark used as the
                        // history key when saving.
                        ETxt_Obj3.Text = ARR[0]["Admin_Remark"].ToString();
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Lists the databases on the server typed into the boxes, not the saved one, by connecting
        /// to master and reading SysDatabases sorted by name. Picking an entry fills the database
        /// box; a failed connection or query shows the exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SqlServer_Select_Click(object e, EventArgs i)
        {
            dtServer = new DataTable();
            // IP, port and user must be set; the password may be empty.
            if (SqlServer_IP.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器IP不能为空！", "", "", true);
                return;
            }
            if (SqlServer_Port.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器端口不能为空！", "", "", true);
                return;
            }
            if (SqlServer_User.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器用户名不能为空！", "", "", true);
                return;
            }
            SqlConnection cn = new SqlConnection(FentaRix.Global_Variables.FunctionSet.ReturnConnect_String("master", SqlServer_IP.Text, SqlServer_Port.Text, SqlServer_User.Text, SqlServer_Pass.Text, true));
            try
            {
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter("", cn);
                da.SelectCommand.CommandText = "Select Name From SysDatabases Order By Name";
                da.Fill(dtServer);
                cn.Close();
                da.Dispose();

                // DBList keeps the query's order, so the dialog position maps directly to a row of
                // dtServer.
                string[] DBList = new String[dtServer.Rows.Count];
                for (int j = 0; j < dtServer.Rows.Count; j++)
                {
                    DBList[j] = dtServer.Rows[j][0].ToString();
                }
                User_Dialog Puser_D1;
                Puser_D1 = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                Puser_D1.SetTitle("请选择服务账套");
                Puser_D1.SetTitleSize(25);
                Puser_D1.SetListView_CheckBox(DBList, (o, e22) =>
                {
                    try
                    {
                        SqlServer_Prefix.Text = DBList[e22.Position].ToString();
                    }
                    catch { }
                }, false, false, true);
                Puser_D1.Show();
            }
            catch (Exception s)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, s, "", "", "", true);
            }
        }

        /// <summary>
        /// Saves the form. It checks fields, runs the optional test and Save_SqlServerSet, pings if
        /// testing, writes Struct_SqlMessage and a new SqlConn, opens it if testing, writes the
        /// encrypted Sqlite row, saves the extra fields and the history, and returns with
        /// BoolReturn. Any exception from opening the connection onward restores Struct_SqlMessage
        /// and shows a mapped message.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Save_Click(object e, EventArgs i)
        {
            // Checks run in this order: database, IP, user. The port is not checked here.
            if (SqlServer_Prefix.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器帐套前缀不能为空！", "", "", true);
                return;
            }
            if (SqlServer_IP.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器IP不能为空！", "", "", true);
                return;
            }
            if (SqlServer_User.Text == "")
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器用户名不能为空！", "", "", true);
                return;
            }

            // Starts true; Login_SetSqlServer_IsTest can clear it, and false skips both the ping
            // and opening the SQL connection.
            bool Tf = true;

            try
            {
                User_ChangeClass.Login_SetSqlServer_IsTest(this, ref Tf);
            }
            catch
            {
            }
            bool b_True = true;
            // Save_SqlServerSet receives the IP and port boxes and the two hidden extra fields; if
            // it sets b_True to false the save stops there and nothing has been changed by this
            // method yet.
            User_ChangeClass.Save_SqlServerSet(this, ref b_True, SqlServer_IP, SqlServer_Port, ETxt_Obj1, ETxt_Obj2);
            //这里验证IP是否连接
            if (b_True == false)
            {
                return;
            }
            // Snapshot of the current shared settings, restored in the catch if opening or writing
            // fails.
            string ip_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP;
            string port_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port;
            string user_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_User;
            string pass_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_PassWord;

            string prefix_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_Prefix;
            string database_t = FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase;
            string SqlitePWSave;
            try
            {
                // When SetNet.isUpdatePwdType is "X", the newer encryption mode is turned on
                // before the values are encrypted below. Any other value, or a failed read, leaves
                // the flag as it was.
                SqlitePWSave = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Sqlite_Default, "Select isUpdatePwdType From SetNet", false, 60, false, true).ToString();
                if (SqlitePWSave == "X")
                {
                    FentaRix.FDataEncrypt.IsNewSqlite_PWType = true;
                }
            }
            catch
            {

            }
            //判断服务器IP有效性 当前读取无效，点击保存后再进行判断
            if (Tf == true)
            {
                // Only with testing on, an IP and port that do not answer stop the save with a
                // message, before any shared state is changed.
                if (FentaRix.Global_Variables.FunctionSet.Ping_IP(SqlServer_IP.Text, SqlServer_Port.Text, false) == false)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "请输入正确的IP和端口！", "", "", true);
                    return;
                }
            }

            FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP = SqlServer_IP.Text;
            FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port = SqlServer_Port.Text;
            FentaRix.Global_Variables.Struct_SqlMessage.Sql_User = SqlServer_User.Text;
            FentaRix.Global_Variables.Struct_SqlMessage.Sql_PassWord = SqlServer_Pass.Text;

            FentaRix.Global_Variables.Struct_SqlMessage.Sql_Prefix = SqlServer_Prefix.Text;
            // Both Sql_Prefix and Sql_DataBase take the database box, so the new SqlConn is built
            // for that database.
            FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase = SqlServer_Prefix.Text;

            // Only the database name is passed; the other arguments are null.
            FentaRix.Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(FentaRix.Global_Variables.FunctionSet.ReturnConnect_String(FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase, null, null, null, null, true));
            try
            {
                if (Tf == true)
                {
                    FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                }
                // Clears the DataBase column of row 1, then writes IP, port, user, password and
                // database into the same row, each value encrypted with the current mode.
                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Sqlite_Default, "Update InterFaceInfoList Set DataBase='' Where ID='1'", true, 60, false, true);
                #region ------【修改密码】------
                SqliteCommand InsertSqlParam = new SqliteCommand("", FentaRix.Global_Variables.DataBaseConnection.SqliteConnInfo);
                InsertSqlParam.CommandText = "Update InterFaceInfoList Set Ip=@Net_IP,Port=@Net_Port,UserId=@Net_User,PassWord=@Net_Pass,Prefix=@Net_DataBase_Prefix Where ID='1'";
                InsertSqlParam.Parameters.Add("@Net_IP", DbType.String).Value = FentaRix.FDataEncrypt.Encrypt(SqlServer_IP.Text, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                InsertSqlParam.Parameters.Add("@Net_Port", DbType.String).Value = FentaRix.FDataEncrypt.Encrypt(SqlServer_Port.Text, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                InsertSqlParam.Parameters.Add("@Net_User", DbType.String).Value = FentaRix.FDataEncrypt.Encrypt(SqlServer_User.Text, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                InsertSqlParam.Parameters.Add("@Net_Pass", DbType.String).Value = FentaRix.FDataEncrypt.Encrypt(SqlServer_Pass.Text, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                InsertSqlParam.Parameters.Add("@Net_DataBase_Prefix", DbType.String).Value = FentaRix.FDataEncrypt.Encrypt(SqlServer_Prefix.Text, FentaRix.FDataEncrypt.IsNewSqlite_PWType);
                InsertSqlParam.ExecuteNonQuery();
                InsertSqlParam.Dispose();
                #endregion

                // The success message is shown before the extra fields and history are written;
                // failures in those later steps are swallowed and do not change it.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "保存成功！", "", "", true);
                try
                {
                    if (ETxt_Obj1 != null)
                    {
                        FentaRix.Global_Variables.FunctionSet.CreateTxt(this, "ETxt_Obj1", ETxt_Obj1.Text, "", "");
                    }
                }
                catch { }
                try
                {
                    if (ETxt_Obj2 != null)
                    {
                        FentaRix.Global_Variables.FunctionSet.CreateTxt(this, "ETxt_Obj2", ETxt_Obj2.Text, "", "");
                    }
                }
                catch { }
                try
                {
                    if (ETxt_Obj3 != null)
                    {
                        FentaRix.Global_Variables.FunctionSet.CreateTxt(this, "ETxt_Obj3", ETxt_Obj3.Text, "", "");
                    }
                }
                catch { }

                #region 软件名称处理保存设置
                try
                {
                    // The history row is keyed on remark plus IP. With no match a new row is added
                    // with six values in column order; otherwise the first match is overwritten.
                    // The password is stored through SetPassWord, which ServerList_ItemClick
                    // reverses with GetPassWord.
                    string pass_temp = FentaRix.Global_Variables.FunctionSet.SetPassWord(SqlServer_Pass.Text, 571);
                    //修复版本升级后Server_Dicticonary.xml缺失Admin_Remark列的问题
                    DataRow[] arr1 = ds_DataBase_Types.Tables[0].Select("Admin_Remark='" + ETxt_Obj3.Text + "' And Server_IP='" + FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP + "'");

                    if (arr1.Length == 0)
                    {
                        ds_DataBase_Types.Tables[0].Rows.Add(SqlServer_IP.Text, SqlServer_Port.Text, SqlServer_User.Text, pass_temp, SqlServer_Prefix.Text, ETxt_Obj3.Text);
                        FentaRix.Global_Variables.FunctionSet.SaveXML(ds_DataBase_Types, "Server_Dicticonary.xml", FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/");
                    }
                    else
                    {
                        arr1[0]["Server_IP"] = SqlServer_IP.Text;
                        arr1[0]["Server_Port"] = SqlServer_Port.Text;
                        arr1[0]["Server_User"] = SqlServer_User.Text;
                        arr1[0]["Server_Pass"] = pass_temp;
                        arr1[0]["Server_Prefix"] = SqlServer_Prefix.Text;
                        arr1[0]["Admin_Remark"] = ETxt_Obj3.Text;
                        FentaRix.Global_Variables.FunctionSet.SaveXML(ds_DataBase_Types, "Server_Dicticonary.xml", FentaRix.Global_Variables.CommonVariable.Sdcard_Path + "/LandeRio/");
                    }
                }
                catch { }
                #endregion
                //登录界面编辑框自动赋值
                Intent.PutExtra("BoolReturn", true);
                this.SetResult(Result.Canceled, this.Intent);
                this.Finish();
            }
            catch (Exception ex)
            {
                // Puts back every Struct_SqlMessage value captured before the save, so a failed
                // connection leaves the previous settings in place.
                FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP = ip_t;
                FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port = port_t;
                FentaRix.Global_Variables.Struct_SqlMessage.Sql_User = user_t;
                FentaRix.Global_Variables.Struct_SqlMessage.Sql_PassWord = pass_t;

                FentaRix.Global_Variables.Struct_SqlMessage.Sql_Prefix = prefix_t;
                FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase = database_t;
                string strErrorMessage = "";
                // Known SqlClient messages are matched without regard to case and turned into
                // readable hints; any other exception is shown as it is.
                if (ex.Message.ToUpper().Contains("A network-related or instance-specific error occurred while establishing a connection".ToUpper()))
                {
                    strErrorMessage += "数据库连接失败" + "\n\n";
                    strErrorMessage += "1." + "请检查服务器IP设置是否正确" + "\n";
                    strErrorMessage += "2." + "请检查网络是否已经连接" + "\n\n";
                }
                else if (ex.Message.ToUpper().Contains("en error occurred while attempt to log in".ToUpper()))
                {
                    strErrorMessage += "无法获取账套信息" + "\n\n";
                    strErrorMessage += "请检查账套名是否设置正确" + "\n\n";
                }
                else if (ex.Message.ToUpper().Contains("Login failed for user".ToUpper()))
                {
                    strErrorMessage += "数据库链接失败" + "\n\n";
                    strErrorMessage += "1." + "请检查数据库：" + FentaRix.Global_Variables.Struct_SqlMessage.Sql_DataBase + "是否存在" + "\n";
                    strErrorMessage += "2." + "请检查访问用户:" + FentaRix.Global_Variables.Struct_SqlMessage.Sql_User + "是否设置正确" + "\n";
                    strErrorMessage += "3." + "请检查密码是否设置正确" + "\n\n";
                }

                if (strErrorMessage != "")
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, strErrorMessage, "", "", true);
                }
                else
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "", true);
                }

            }


        }

    }
}
