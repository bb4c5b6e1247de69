/*
 * Lets the user change the password of a trial account set, or delete that set's stored file
 * instead. OnCreate builds the screen and wires the show/hide checkboxes and the clear buttons.
 * The save handler checks that a new password was entered, then compares the typed old password
 * with the one passed in through the intent extra "PassWord". If they match, it transforms the new
 * password twice with SetPassWord and writes the result with CreateTxt under the
 * temporary-documents folder. A dialog branch deletes the trial .mde file instead, and both paths
 * return the caller's intent with Result.Canceled and finish.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text.Method;

namespace FentaRix
{
    [Activity(Label = "修改试用设置密码")]
    public class TrialChangePW_Activity : Activity
    {
        /// <summary>
        /// Starts as an empty string and is replaced in OnCreate by the intent extra.
        /// </summary>
        String oldPwd = "";
        protected override void OnCreate(Bundle bundle)
        {

            // Create your application here
            JiamiManager.Instance.Jiami(this);
            base.OnCreate(bundle);

            // Android requires window features to be requested before SetContentView adds content,
            // so swapping these two calls throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ChangeModulePwd);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {

                Button btnLeft = FindViewById<Button>(Resource.Id.changemodulepwd_BtnLeft);

                btnLeft.Click += delegate
                {
                    this.Finish();

                };
                TextView title = FindViewById<TextView>(Resource.Id.changemodulepwd_title_TextView);
                title.Text = "修改密码";
                // If the extra is absent this becomes null, so no typed text can match it and
                // every save stops at the old-password check.
                this.oldPwd = Intent.GetStringExtra("PassWord");
                EditText Edit_oldPwd = FindViewById<EditText>(Resource.Id.changemodulepwd_oldpwd);
                CheckBox CBox_oldPwd = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chboldpwd);
                EditText Edit_NewPwd = FindViewById<EditText>(Resource.Id.changemodulepwd_newpwd1);
                CheckBox CBox_NewPwd = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chbnewpwd1);
                Button Btn_save = FindViewById<Button>(Resource.Id.changemodulepwd_btnsave);

                CBox_oldPwd.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                CBox_NewPwd.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                FindViewById<Button>(Resource.Id.changemodulepwd_oldpwd_Del).Click += delegate { Edit_oldPwd.Text = ""; };
                FindViewById<Button>(Resource.Id.changemodulepwd_newpwd1_Del).Click += delegate { Edit_NewPwd.Text = ""; };
                TextView textview1 = FindViewById<TextView>(Resource.Id.textView1);
                TextView textview2 = FindViewById<TextView>(Resource.Id.textView2);
                // Adjusts text sizes of the views under the given layout, using -100 as the
                // argument.
                Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.ChangeModulePwd_linearLayout10), -100);
                // When checked, the old password shows as plain text; when unchecked, it is masked
                // again.
                CBox_oldPwd.CheckedChange +=
                    (s, e) =>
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
                CBox_NewPwd.CheckedChange +=
                    (s, e) =>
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

                // The checks run in order: the new password is present, then the special
                // old-password literal, then the old-password match. A failing check returns
                // before anything is written.
                Btn_save.Click += delegate
                {
                    if (string.IsNullOrEmpty(Edit_NewPwd.Text))
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "新口令不能为空！", "", "", true);
                        Edit_NewPwd.RequestFocus();
                        return;
                    }

                    // When the field holds exactly this literal, a confirm dialog opens instead of
                    // the normal check, and only the second button deletes the file.
                    if (Edit_oldPwd.Text == "______")
                    {
                        User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        dialog.SetMessage("原口令不能为空！是否要初始化试用账套");
                        dialog.SetButton1("取消", (b, c) => { });
                        dialog.SetButton2("初始化", (b, c) =>
                        {
                            // The delete and the success steps share one try, so a failed delete
                            // shows the error and leaves the activity open.
                            try
                            {
                                File.Delete(Global_Variables.CommonVariable.CE_FileAddress_Path + "\\临时文档\\试用账套.mde");
                                Toast.MakeText(this, "初始化成功", ToastLength.Short).Show();
                                this.SetResult(Result.Canceled, Intent);
                                this.Finish();

                            }
                            catch (Exception ex)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, ex, "", "", "", true);
                            }
                        });
                        dialog.Show();
                        return;
                    }
                    if (Edit_oldPwd.Text !=
                        this.oldPwd)
                    {
                        Global_Variables.FunctionSet.MessgeError(this, null, "原口令错误！", "", "", true);
                        Edit_oldPwd.RequestFocus();
                        return;
                    }
                    // The first call's output feeds the second, so the order of these
                    // transformations matters, and the stored text is the result of both.
                    string pwdStr = Global_Variables.FunctionSet.SetPassWord(Edit_NewPwd.Text, 8524);

                    pwdStr = Global_Variables.FunctionSet.SetPassWord(pwdStr, 16);
                    // Writes to the same folder that the initialize branch deletes from.
                    Global_Variables.FunctionSet.CreateTxt(this, "试用账套", pwdStr, Global_Variables.CommonVariable.CE_FileAddress_Path + "\\临时文档", "");
                    Toast.MakeText(this, "修改密码成功，下次登录时，请使用新密码。", ToastLength.Short).Show();

                    // Uses the same result code as the initialize branch and hands back the
                    // incoming intent unchanged.
                    this.SetResult(Result.Canceled, Intent);
                    this.Finish();
                };


            }
            catch
            {
            }
        }
    }

}
