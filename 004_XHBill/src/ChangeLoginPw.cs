/*
 * Lets the signed-in user replace their login password. OnCreate reads the current password once
 * into oldpwd with a scalar query keyed by the global table name and OpenID, then wires up the
 * screen's fields, clear buttons and show-password checkboxes. The save handler checks the entries
 * against oldpwd and counts wrong old-password tries in JudgeCounts, closing the screen once
 * EncodeIncludeNumLen is reached. Otherwise it builds one SQL text in UPsql that writes the new
 * password, and runs it. The back key and the left title button both finish the activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Provider;
using Xamarin;
using Java;
using Android.Views;
using Android.Views.InputMethods;
using Com.Umeng.Analytics;
using Android.Text.Method;

using static FentaRix.Global_Variables;
namespace XH_Bill
{
    // 修改登录密码
    [Activity(Label = "修改登录密码")]
    public class ChangeLoginPw : Activity
    {
        public const string Tag = "修改登录密码";
        /// <summary>
        /// Holds the stored password read in OnCreate. It stays empty when the lookup returns null
        /// or throws, and then only an empty old-password entry matches it.
        /// </summary>
        string oldpwd = "";
        private EditText OldPWD;
        private CheckBox SeeOldPWD;
        private EditText NewPWD1;
        private CheckBox SeeNewPWD1;
        private Button BtnSave;
        // 旧密码允许输错的最大次数
        int EncodeIncludeNumLen = 3;
        /// <summary>
        /// Counts wrong old-password tries on this activity instance. It is never reset, so only a
        /// new instance starts again at zero.
        /// </summary>
        int JudgeCounts = 0;
        string UPsql = "";
        protected override void OnCreate(Bundle bundle)
        {
            MobclickAgent.onResume(this);

            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ChangeModulePwd);
            this.Title = EncryptedStrings.Decrypt(23102);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            Button ButtonLeft = FindViewById<Button>(Resource.Id.changemodulepwd_BtnLeft);
            ButtonLeft.Click += ButtonLeft_Click;

            TextView Title = FindViewById<TextView>(Resource.Id.changemodulepwd_title_TextView);
            // NoTitle removes the window title bar, so this TextView shows the heading the user
            // actually sees, using the same decrypted text as the window title.
            Title.Text = EncryptedStrings.Decrypt(23102);

            try
            {
                //旧登录密码
                object OldModulePwd = FentaRix.Global_Variables.FunctionSet.ExecuteScalar(this,
                    EncryptedStrings.Decrypt(23118)
                    + FentaRix.Global_Variables.CommonVariable.PDATable_Name
                    + EncryptedStrings.Decrypt(23214)
                    + FentaRix.Global_Variables.CommonVariable.OpenID
                    + EncryptedStrings.Decrypt(262), null, false, false);
                if (OldModulePwd != null)
                {
                    oldpwd = OldModulePwd.ToString();
                }
            }
            catch { }
            OldPWD = FindViewById<EditText>(Resource.Id.changemodulepwd_oldpwd);
            SeeOldPWD = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chboldpwd);
            NewPWD1 = FindViewById<EditText>(Resource.Id.changemodulepwd_newpwd1);
            SeeNewPWD1 = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chbnewpwd1);
            BtnSave = FindViewById<Button>(Resource.Id.changemodulepwd_btnsave);

            Button OldTextClear = FindViewById<Button>(Resource.Id.changemodulepwd_oldpwd_Del);
            OldTextClear.Click += delegate { OldPWD.Text = ""; };

            Button NewTextClear1 = FindViewById<Button>(Resource.Id.changemodulepwd_newpwd1_Del);
            NewTextClear1.Click += delegate { NewPWD1.Text = ""; };

            TextView TextView1 = FindViewById<TextView>(Resource.Id.textView1);
            TextView TextView2 = FindViewById<TextView>(Resource.Id.textView2);

            SeeOldPWD.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            SeeNewPWD1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            FunctionSet.ReSetView_TextSize(FindViewById<LinearLayout>(Resource.Id.ChangeModulePwd_linearLayout10), -100);

            //密码勾选框事件
            SeeOldPWD.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
        {
            // When checked, the typed characters are shown; when unchecked, they are masked again.
            // The same toggle is wired for the new-password field below.
            if (SeeOldPWD.Checked)
            {
                OldPWD.TransformationMethod = Android.Text.Method.HideReturnsTransformationMethod.Instance;
            }
            else
            {
                OldPWD.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
            }
        };
            //密码勾选框事件
            SeeNewPWD1.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
            {
                if (SeeNewPWD1.Checked)
                {
                    //显示密码
                    NewPWD1.TransformationMethod = Android.Text.Method.HideReturnsTransformationMethod.Instance;
                }
                else
                {
                    //隐藏密码
                    NewPWD1.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                }
            };
            // 保存                
            BtnSave.Click += delegate
            {
                // The outer try swallows any exception not handled inside, which leaves the screen
                // and its entries as they were.
                try
                {
                    // This equality check runs before the old password is verified. Entering the
                    // same text in both fields shows this error and does not count as a wrong
                    // attempt.
                    if (NewPWD1.Text == OldPWD.Text)
                    {
                        //新旧密码一致,错误提示
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, EncryptedStrings.Decrypt(23248), "", "", true);
                        NewPWD1.RequestFocus();
                        return;
                    }
                    if (OldPWD.Text != oldpwd)
                    {
                        //旧密码输入错误
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, EncryptedStrings.Decrypt(23276), "", "", true);

                        OldPWD.RequestFocus();
                        // With EncodeIncludeNumLen at 3, the first and second wrong entries only
                        // show the error. The third makes JudgeCounts 3, shows a toast built
                        // around the limit and closes the screen.
                        JudgeCounts += 1;
                        if (JudgeCounts >= EncodeIncludeNumLen)
                        {
                            Toast.MakeText(this, EncryptedStrings.Decrypt(23304) + EncodeIncludeNumLen + EncryptedStrings.Decrypt(23328), ToastLength.Short).Show();
                            this.Finish();
                        }
                        return;
                    }
                    else
                    {
                        // Doubling single quotes turns a value like ab'c into ab''c, so it stays
                        // inside one quoted SQL literal. A null Text becomes an empty string.
                        string newPwd = (NewPWD1.Text ?? "").Replace("'", "''");
                        // One statement text is assembled from decrypted fragments, the table
                        // name, OpenID, OpenName and the new password, which appears in two
                        // places.
                        UPsql = EncryptedStrings.Decrypt(23336)
                                + FentaRix.Global_Variables.CommonVariable.PDATable_Name
                                + EncryptedStrings.Decrypt(23214)
                                + FentaRix.Global_Variables.CommonVariable.OpenID
                                + EncryptedStrings.Decrypt(23392)
                                + FentaRix.Global_Variables.CommonVariable.PDATable_Name
                                + EncryptedStrings.Decrypt(23434)
                                + newPwd
                                + EncryptedStrings.Decrypt(23470)
                                + FentaRix.Global_Variables.CommonVariable.OpenID
                                + EncryptedStrings.Decrypt(23510)
                                + FentaRix.Global_Variables.CommonVariable.PDATable_Name
                                + EncryptedStrings.Decrypt(23574)
                                + FentaRix.Global_Variables.CommonVariable.OpenID
                                + EncryptedStrings.Decrypt(23688)
                                + FentaRix.Global_Variables.CommonVariable.OpenID
                                + EncryptedStrings.Decrypt(23688)
                                + FentaRix.Global_Variables.CommonVariable.OpenName
                                + EncryptedStrings.Decrypt(23700)
                                + newPwd
                                + EncryptedStrings.Decrypt(23722);
                        try
                        {
                            // On success a toast is shown and the activity finishes. On failure
                            // the screen stays open and the exception is reported through
                            // MessgeError, so the user can try again.
                            FentaRix.Global_Variables.FunctionSet.ExecuteNonQuery(this, UPsql, false, true, false);
                            Toast.MakeText(this, EncryptedStrings.Decrypt(23740), ToastLength.Short).Show();
                            this.Finish();
                        }
                        catch (Exception ex)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "", EncryptedStrings.Decrypt(23758), true);
                        }
                    }
                }
                catch
                {
                }
            };
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Marks the result as canceled for a caller that started this activity for a result. A
            // successful save finishes without setting any result.
            SetResult(Result.Canceled, Intent);
        }
        void ButtonLeft_Click(object sender, EventArgs e)
        {
            // The left title button closes the screen without setting a result, unlike the back
            // key.
            Finish();
        }
    }
}
