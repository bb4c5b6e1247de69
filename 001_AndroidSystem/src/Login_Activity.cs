/*
 * Login screen built on the LoginActivity base, which runs the login and calls this class through
 * IUserLoginActivity. Book and user queries and the password step are passed on to LoginUtils.
 * Once the base calls GoTo_NextActivity, MainActivity starts and this screen is finished. The Back
 * key asks for confirmation before it kills the process. The remaining callbacks leave their ref
 * arguments as the caller passed them.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using Bill_FZ = MelriVia;
using Bill_SN = XH_Bill_SN;
using XH_Login;
using Bill = XH_Bill;
using AndroidSystem.SoftCode;


namespace AndroidSystem
{
    #region 登录界面
    [Activity(Label = "登录", Icon = "@drawable/Software")]
    public class Login_Activity : LoginActivity ,IUserLoginActivity
    {
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            // The title comes from LoginUtils.CurrSoftName, both on creation and again each time
            // another activity returns a result here.
            base.Title = LoginUtils.CurrSoftName;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.Title = LoginUtils.CurrSoftName;
            base.OnActivityResult(requestCode, resultCode, data);
        }




        #region IUserLoginActivity 成员
        public string Other_BooksSqlStr(Context context)
        {
            return LoginUtils.Other_BooksSqlStr(context);
        }

        public string Other_UserSqlStr(Context context, string sql,bool IsOnLine)
        {
            return LoginUtils.Other_UserSqlStr(context, sql, IsOnLine);
        }

        /// <summary>
        /// UserPw and PW are passed by ref, so whatever LoginUtils.LoginPassWord writes into them
        /// goes straight back to the base login flow.
        /// </summary>
        void IUserLoginActivity.Other_UserPw(Context context, string UserID, ref string UserPw, ref string PW)
        {       
            LoginUtils.LoginPassWord(context, UserID, ref UserPw, ref PW);
        }

        void IUserLoginActivity.GoTo_NextActivity(Context context)
        {
            base.StartActivity(typeof(MainActivity));
            // Finishing the login screen keeps it off the back stack, so Back in MainActivity does
            // not return here.
            this.Finish();
        }
        //退出
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {

            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                try
                {
                    User_Dialog Normal_Dialog = new User_Dialog(this, Resource.Style.CustomDialog);
                    Normal_Dialog.SetTitle("提示");//设置标题
                    Normal_Dialog.SetMessage("是否退出程序?");//设置信息
                    Normal_Dialog.SetButton1("否", (s, args) =>//设置Button1
                    {
                        return;
                    });
                    Normal_Dialog.SetButton2("是", (s, args) =>//设置Button2
                    {
                        // Only the 是 button exits, by killing this app's own process.
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());  //杀掉进程
                    });
                    Normal_Dialog.Show();//最后在显示对话框
                }
                catch
                {
                }
                // Back is consumed whether or not the dialog could be built; any exception while
                // building it is ignored.
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        /// <summary>
        /// The body is empty, so IsDef keeps the value the caller passed in and no server settings
        /// screen is opened.
        /// </summary>
        public void GOTO_ServerSET(Context context, ref bool IsDef)
        {
            //不进入服务器
        }

        /// <summary>
        /// The body is empty, so all four ref strings come back unchanged. The ref arguments of the
        /// callbacks below behave the same way.
        /// </summary>
        public void Set_TitleValue(Context context, ref string Lab_Title_Value, ref string Lab_Book_Value, ref string Lab_User_Value, ref string Lab_Pw_Value)
        {

        }

        public void Set_UserCode_ColumnName(ref string Code_ColumnName)
        {
        }

        public void IsSelectUser(ref bool IsSelect)
        {
        }

        public void SelectUser_ReturnData(string _Name, string Pwd, ref string UserName, ref string UserID)
        {
        }
        #endregion
    }
    #endregion
        }
