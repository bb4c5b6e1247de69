/*
 * Lets the user replace the GPS settings password that the caller passes in the "PassWord" intent
 * extra. OnCreate wires up the screen. Each clear button empties its field, and each checkbox
 * switches its field between plain and masked text. Save runs its checks in a fixed order: a new
 * password must be present; an old password of "loginPwd" that matches the stored one opens a
 * confirmation dialog whose confirm button runs Change_GPS_PassWord; any other mismatch is
 * refused. Otherwise the new password passes through SetPassWord twice, is written to
 * XH_GPS_PassWord.txt under CE_FileAddress_Path, and the activity closes.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Environment = Android.OS.Environment;
using Android.Content.PM;
using Android.Text.Method;

namespace FentaRix
{
    [Activity(Label = "修改GPS设置密码")]
    public class GPS_ChangePwd_Activity : Activity
    {
        string PassWord = "";

        protected override void OnCreate(Bundle bundle)
        {
            AppCenterHelper.OnCreate(this);//友盟统计 

            base.OnCreate(bundle);
            // The window feature has to be requested before SetContentView, because Android throws
            // if a feature is requested after content has been added.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ChangeModulePwd);
            RequestedOrientation = ScreenOrientation.Portrait;//设置成竖屏

            try
            {
                Button Btn_Return = FindViewById<Button>(Resource.Id.changemodulepwd_BtnLeft);//返回
                Btn_Return.Click += Btn_Return_OnCheckedChange;//绑定监听事件

                TextView Lbl_Title = FindViewById<TextView>(Resource.Id.changemodulepwd_title_TextView);
                Lbl_Title.Text = "修改GPS设置密码";

                // If the caller sends no "PassWord" extra this is null, so no typed old password
                // can equal it and every save is refused as a wrong old password.
                PassWord = Intent.GetStringExtra("PassWord");

                EditText Edit_oldPwd = FindViewById<EditText>(Resource.Id.changemodulepwd_oldpwd);
                CheckBox CBox_oldPwd = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chboldpwd);
                EditText Edit_NewPwd = FindViewById<EditText>(Resource.Id.changemodulepwd_newpwd1);
                CheckBox CBox_NewPwd = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chbnewpwd1);
                Button Btn_Save = FindViewById<Button>(Resource.Id.changemodulepwd_btnsave);

                Button Btn_Del1 = FindViewById<Button>(Resource.Id.changemodulepwd_oldpwd_Del);
                Btn_Del1.Click += delegate { Edit_oldPwd.Text = ""; };

                Button Btn_Del2 = FindViewById<Button>(Resource.Id.changemodulepwd_newpwd1_Del);
                Btn_Del2.Click += delegate { Edit_NewPwd.Text = ""; };

                CBox_oldPwd.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_NewPwd.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                TextView TextView1 = FindViewById<TextView>(Resource.Id.textView1);
                TextView TextView2 = FindViewById<TextView>(Resource.Id.textView2);
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.ChangeModulePwd_linearLayout10), -100);

                // Checked shows the old password as plain text, and unchecked masks it again; the
                // new-password checkbox below works the same way on its own field.
                CBox_oldPwd.CheckedChange += (s, e) =>
                {
                    if (CBox_oldPwd.Checked)
                    {
                        Edit_oldPwd.TransformationMethod = HideReturnsTransformationMethod.Instance;
                    }
                    else
                    {
                        Edit_oldPwd.TransformationMethod = PasswordTransformationMethod.Instance;
                    }
                };

                CBox_NewPwd.CheckedChange += (s, e) =>
                {
                    if (CBox_NewPwd.Checked)
                    {
                        Edit_NewPwd.TransformationMethod = HideReturnsTransformationMethod.Instance;
                    }
                    else
                    {
                        Edit_NewPwd.TransformationMethod = PasswordTransformationMethod.Instance;
                    }
                };

                Btn_Save.Click += (s, e) =>
                {
                    // The empty new-password check runs first, so it is reported even when the old
                    // password is also wrong.
                    if (string.IsNullOrEmpty(Edit_NewPwd.Text))
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "请输入新密码", "", "", true);
                        Edit_NewPwd.RequestFocus();
                        return;
                    }

                    // Only the exact text "loginPwd" reaches this warning branch, and only when it
                    // is also the stored password. Returning here means this path writes nothing
                    // to the password file, and the confirm button hands off to
                    // Change_GPS_PassWord instead.
                    if(Edit_oldPwd.Text == "loginPwd" && Edit_oldPwd.Text == PassWord)
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);

                        // 设置窗体
                        dialog.SetMessage("警告：修改登陆密码（GPS是密码，不是登陆密码！）！");
                        // Cancel has an empty handler, so choosing it leaves the fields unchanged.
                        dialog.SetButton1("取消", (c, ev) =>
                        {
                        });

                        dialog.SetButton2("确定", Change_GPS_PassWord);
                        dialog.Show();
                        return;
                    }

                    // The comparison is exact and case-sensitive, and a mismatch keeps the user on
                    // the screen with focus on the old-password field.
                    if (Edit_oldPwd.Text != PassWord)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "旧密码错误，请重新输入！", "", "", true);
                        Edit_oldPwd.RequestFocus();
                        return;
                    }

                    // The stored value is SetPassWord applied twice: first to the plain text with
                    // 167, then to that result with 987. The file receives the second result.
                    string PWD = Global_Variables.FunctionSet.SetPassWord(Edit_NewPwd.Text, 167);
                    PWD = Global_Variables.FunctionSet.SetPassWord(PWD, 987);
                    Global_Variables.FunctionSet.CreateTxt(this, "XH_GPS_PassWord", PWD, Global_Variables.CommonVariable.CE_FileAddress_Path + "/XH_GPS_PassWord.txt", "");
                    Toast.MakeText(this, "保存成功！", ToastLength.Short).Show();

                    // The caller gets Result.Canceled with its own intent even after a successful
                    // save, the same code Change_GPS_PassWord returns.
                    SetResult(Result.Canceled, this.Intent);
                    Finish();
                };
            }
            catch
            {

            }
        }

        /// <summary>
        /// 退出当前界面
        /// </summary>
        private void Btn_Return_OnCheckedChange(object sender, System.EventArgs e)
        {
            Finish();//退出当前界面
        }

        /// <summary>
        /// 修改GPS密码
        /// </summary>
        private void Change_GPS_PassWord(object sender, EventArgs e)
        {
            try
            {
                // This removes the password file instead of writing one. If Delete throws, the
                // catch shows the failure message and the activity stays open because Finish is
                // skipped.
                System.IO.File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "/XH_GPS_PassWord.txt/XH_GPS_PassWord.txt");
                Toast.MakeText(this, "修改登陆密码成功！（GPS是密码，不是登陆密码！）！", ToastLength.Short).Show();
                SetResult(Result.Canceled, this.Intent);
                Finish();
            }
            catch(Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "修改登陆密码失败！", true);
            }
        }
    }
}
