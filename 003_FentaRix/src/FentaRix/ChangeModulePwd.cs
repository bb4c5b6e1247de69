/*
 * Changes the system-settings password stored in the LoginSet row whose BarID is SystemSetPWD.
 * OnCreate reads the stored value once into sOldPwd, wires the show/hide checkboxes and clear
 * buttons, and leaves all checks to the save handler. That handler compares the typed old password
 * with sOldPwd, counts failures in aa and closes the screen after MaxRetry, then writes the new
 * value with an UPDATE and finishes with result 0. When both the typed and stored old password
 * equal the default, a dialog first asks the user to confirm: confirming sets bDefaultPwdConfirmed
 * and clicks save again, and going back runs btnSave_Sub.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace FentaRix
{
    [Activity(Label = "ChangeModulePwd")]
    public class ChangeModulePwd : Activity
    {
        public const string Tag = "修改系统设置密码";

        EditText txtOldPwd;
        CheckBox chbOldPwd;
        EditText txtNewPwd1;
        CheckBox chbNewPwd1;

        Button btnSave;
        string sOldPwd = "";
        string sSql = "";
        /// <summary>
        /// Counts wrong old-password entries for this activity instance only; the third miss makes
        /// it 3, which reaches MaxRetry and closes the screen. Reopening starts again from 0.
        /// </summary>
        int aa = 0;
        /// <summary>
        /// Set by the dialog's confirm button so the repeated PerformClick passes the
        /// default-password check; it stays true for the rest of the activity.
        /// </summary>
        bool bDefaultPwdConfirmed = false;
        int MaxRetry = 3;

        protected override void OnCreate(Bundle bundle)
        {
            Global_Variables.FunctionSet.SetStartActivityAnimation(this);

			base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
			this.SetContentView(Resource.Layout.ChangeModulePwd);
            Title = "修改系统设置密码";
			this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            Button Btn_Left = FindViewById<Button>(Resource.Id.changemodulepwd_BtnLeft);
            Btn_Left.Click += this.Leftbtn_Click;

            TextView TitleText = FindViewById<TextView>(Resource.Id.changemodulepwd_title_TextView);
            TitleText.Text = "修改系统设置密码";
             

            sSql = "SELECT SetValue FROM LoginSet WHERE BarID = 'SystemSetPWD' ";
            // The stored password is read once here, and every later comparison uses this copy.
            sOldPwd = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.SqliteConnInfo, sSql).ToString();

            txtOldPwd = FindViewById<EditText>(Resource.Id.changemodulepwd_oldpwd);
            chbOldPwd = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chboldpwd);
            txtNewPwd1 = FindViewById<EditText>(Resource.Id.changemodulepwd_newpwd1);
            chbNewPwd1 = FindViewById<CheckBox>(Resource.Id.changemodulepwd_chbnewpwd1);
             
            btnSave = FindViewById<Button>(Resource.Id.changemodulepwd_btnsave);
            Button btnOldPwdclear = FindViewById<Button>(Resource.Id.changemodulepwd_oldpwd_Del);
            Button btnNewPwd1clear = FindViewById<Button>(Resource.Id.changemodulepwd_newpwd1_Del); 
            TextView textView1 = FindViewById<TextView>(Resource.Id.textView1);
            TextView textView2 = FindViewById<TextView>(Resource.Id.textView2); 

            chbOldPwd.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            chbNewPwd1.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
            Global_Variables.FunctionSet.ReSetView_TextSize(this.FindViewById<LinearLayout>(Resource.Id.ChangeModulePwd_linearLayout10));

            chbOldPwd.CheckedChange += (o, e) =>
            {
                if (chbOldPwd.Checked == true)
                {
                    // A checked box shows the password as plain text; unchecking restores the
                    // masked form.
                    txtOldPwd.TransformationMethod = HideReturnsTransformationMethod.Instance;
                }
                else
                {
                    txtOldPwd.TransformationMethod = PasswordTransformationMethod.Instance;
                }
            };
            chbNewPwd1.CheckedChange += (o, e) =>
            {
                if (chbNewPwd1.Checked == true)
                {
                    txtNewPwd1.TransformationMethod = HideReturnsTransformationMethod.Instance;
                }
                else
                {
                    txtNewPwd1.TransformationMethod = PasswordTransformationMethod.Instance;
                }
            };
            //清空原密码
            btnOldPwdclear.Click += (o, e) =>
            {
                txtOldPwd.Text = "";
            };
            //清空新密码
            btnNewPwd1clear.Click += (o, e) =>
            {
                txtNewPwd1.Text = "";

            };

            btnSave.Click += (o, e) =>
            {
                // The dialog appears only when the typed old password is the default and also
                // matches the stored one. The return means no other check runs until the user
                // chooses; confirming re-enters this handler with the flag set.
                if (txtOldPwd.Text == "88888888" && txtOldPwd.Text == sOldPwd && !bDefaultPwdConfirmed)
                {
                    User_Dialog dialog_add = new User_Dialog(this, Resource.Style.MyDialog);
                    dialog_add.SetMessage("你确认原密码是“88888888”吗，为了系统安全，建议你修改原密码?");
                    dialog_add.SetButton1("按“确定”继续", new System.EventHandler((o1, e1) => { bDefaultPwdConfirmed = true; btnSave.PerformClick(); }));
                    dialog_add.SetButton2("返回", new System.EventHandler(btnSave_Sub));
                    dialog_add.Show();

                    return;
                }
                else if (string.IsNullOrEmpty(txtNewPwd1.Text))
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "新密码必填.", "", "", true);
                    txtNewPwd1.RequestFocus();
                    return;
                }
                else if (txtOldPwd.Text == txtNewPwd1.Text)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "原密码与新密码不应相同.", "", "", true);
                    txtNewPwd1.RequestFocus();
                    return;
                }
                else if (txtOldPwd.Text != sOldPwd)
                {
                    Global_Variables.FunctionSet.MessgeError(this, null, "原密码错误.", "", "", true);
                    txtOldPwd.RequestFocus();

                    aa++;
                    if (aa >= MaxRetry)
                    {
                        Toast.MakeText(this, "连续密码错误超过" + MaxRetry + "次，请联系管理员.", ToastLength.Short).Show(); 
                        this.Finish(); 
                    }

                    return;
                }

                // Single quotes are doubled so a quote typed in the password stays inside the SQL
                // string literal; a null OpenID becomes an empty string through the "" + prefix.
                sSql = "UPDATE LoginSet SET SetValue = '" + txtNewPwd1.Text.Replace("'", "''") + "', BarUpdateFlag = '" + ("" + Global_Variables.CommonVariable.OpenID).Replace("'", "''") + "' WHERE BarID = 'SystemSetPWD' ";
                PubFunction.SqlConvertSqlite(ref sSql);

                // Either row count leads to the same toast, result code 0 and finish.
                if (Convert.ToInt16(Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnInfo, sSql)) == 1)
                {

                    Toast.MakeText(this, "修改成功！", ToastLength.Short).Show();
                    this.SetResult(0, this.Intent);
                    this.Finish();
                     
                }
                else
                {
                     Toast.MakeText(this, "修改成功！", ToastLength.Short).Show();
                        this.SetResult(0, this.Intent);
                        this.Finish();
                }
            };
        }

        void Leftbtn_Click(object sender, EventArgs e)
        {
            this.Finish();

        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Result code 0 is also set on back, matching the save path.
            this.SetResult(0, this.Intent);
        }


        /// <summary>
        /// Runs from the dialog's "返回" button. It writes a fixed stored value into the same
        /// LoginSet row, shows a toast that the password is back to the default, and leaves the
        /// activity open; any exception is shown through MessgeError.
        /// </summary>
        private void btnSave_Sub(object b, EventArgs c)
        {
            try
            {
                sSql = "UPDATE LoginSet SET SetValue = '6Y2z6aqP', BarUpdateFlag = '" + ("" + Global_Variables.CommonVariable.OpenID).Replace("'", "''") + "' WHERE BarID = 'SystemSetPWD' ";
                PubFunction.SqlConvertSqlite(ref sSql);
                if (Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.SqliteConnInfo, sSql) == 1)
                {
                    Toast.MakeText(this, "现已恢复你的密码为“88888888”。", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                Global_Variables.FunctionSet.MessgeError(this, ex);
            }
        }  
    }
}
