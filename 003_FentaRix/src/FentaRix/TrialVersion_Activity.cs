/*
 * Shows and edits the trial-limit settings held in Global_Variables.Struct_TrialVersion: a current
 * count, a total count, an on/off flag and a remark. OnCreate reads the settings password from
 * parameter.ini, falling back to "Global". It then fills the fields from the shared struct and
 * wires two buttons. Save asks for the password in a User_Dialog, packs the fields into one
 * '?'-joined string, passes it through SetPassWord, writes it with the remark to three files and
 * then updates the struct. Update runs SelectData on a background thread, which queries the
 * BarCode table for this device and stores the returned limits the same way; the progress dialog's
 * cancel button clears boolHandle, which the worker checks between stages.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Java.Interop;

namespace FentaRix
{
    /// <summary>
    /// A portrait screen with no title bar; its values are read from and written back to the shared
    /// Global_Variables.Struct_TrialVersion rather than kept in this activity.
    /// </summary>
    [Activity(Label = "试用设置", Icon = "@drawable/Trial")]
    public class TrialVersion_Activity : Activity
    {
        /// <summary>
        /// The worker running SelectData, kept so that another Update tap can see whether it is
        /// still Running.
        /// </summary>
        Thread Thread_Start;
        /// <summary>
        /// The progress dialog for SelectData; the worker dismisses it and sets it to null through
        /// RunOnUiThread, so both the UI handlers and the worker touch this field.
        /// </summary>
        User_ProgressBarDialog Module_Dialog;
        EditText Edit_Current;
        EditText Edit_All;
        EditText Edit_Remark;
        CheckBox CheckBox_Open;
        /// <summary>
        /// The password the Save dialog compares against; it is "Global" when nothing is stored,
        /// and it is handed to the change-password screen.
        /// </summary>
        string PassWord = "";           //旧密码
        /// <summary>
        /// Set true when Update starts and false by the dialog's cancel button; SelectData reads it
        /// between stages and stops with the "x" sentinel when it is false.
        /// </summary>
        bool boolHandle = true;         //用户取消

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // RequestWindowFeature has to run before SetContentView, so this order must be kept.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.TrialVersion);
            this.RequestedOrientation = ScreenOrientation.Portrait;

            try
            {
                FindViewById<Button>(Resource.Id.TrialVersion_BtnLeft).Click += delegate
                {
                    //返回
                    this.Finish();
                };
                try
                {
                    //获取试用设置界面的密码
                    PassWord = Global_Variables.FunctionSet.ReadFileTxt(this, "TrialVersion", Global_Variables.CommonVariable.CE_FileAddress_Path + @"\\parameter.ini", "");
                    // The stored text is transformed only when it is non-empty, passing
                    // GetPassWord with 16 and then 8524 in that order; an exception leaves
                    // PassWord as far as it got.
                    if (PassWord != "")
                    {
                        PassWord = Global_Variables.FunctionSet.GetPassWord(PassWord, 16);
                        PassWord = Global_Variables.FunctionSet.GetPassWord(PassWord, 8524);
                    }
                }
                catch { }

                try
                {
                    // Null and empty both fall back to "Global", so a device with no stored entry
                    // accepts that password.
                    if (PassWord == null)
                    {
                        PassWord = "Global";
                    }
                    if (PassWord == "")
                    {
                        PassWord = "Global";
                    }
                }
                catch { }

                Button Button_Save = FindViewById<Button>(Resource.Id.TrialVersion_Btn_Save);              //保存按钮
                Button Btn_Update = FindViewById<Button>(Resource.Id.TrialVersion_Btn_Update);              //更新按钮
                Edit_Current = FindViewById<EditText>(Resource.Id.TrialVersion_Edit_Current);               //当前单据
                Edit_All = FindViewById<EditText>(Resource.Id.TrialVersion_Edit_ALL);                       //总计单据
                Edit_Remark = FindViewById<EditText>(Resource.Id.TrialVersion_Edit_Remark);                 //单据备注
                CheckBox_Open = FindViewById<CheckBox>(Resource.Id.TrialVersion_CheckBox_Open);             //试用开启
                CheckBox_Open.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);

                // The fields start from the shared struct, not from the files, so they show
                // whatever the struct holds at the moment the screen opens.
                Edit_Current.Text = Global_Variables.Struct_TrialVersion.CurrentNumber.ToString();
                Edit_All.Text = Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                Edit_Remark.Text = Global_Variables.Struct_TrialVersion.Trial_Remark;
                if (Global_Variables.Struct_TrialVersion.IsTrial == true)
                {
                    CheckBox_Open.Checked = true;
                }

                //保存
                Button_Save.Click += delegate
                {
                    try
                    {
                        User_Dialog PassWord_Dialog = new User_Dialog(this, Resource.Style.MyDialog);
                        PassWord_Dialog.SetDialogType(1, true, InputTypes.Null);
                        PassWord_Dialog.IsPassWordType = true;
                        PassWord_Dialog.SetTitle("请输入密码");
                        PassWord_Dialog.SetButton1("取消", delegate { });
                        // The middle button opens the change-password screen through
                        // ChangePassWord without checking the typed text.
                        PassWord_Dialog.SetButton2("修改密码", new EventHandler(this.ChangePassWord));
                        PassWord_Dialog.SetButton3("确定", delegate
                        {
                            // This is a plain case-sensitive string comparison; a wrong entry only
                            // shows a toast, and nothing is changed.
                            if (PassWord_Dialog.InputEdit.Text != PassWord)
                            {
                                Android.Widget.Toast.MakeText(this, "密码输入不正确,改动设置参数无法保存", ToastLength.Short).Show();
                                return;
                            }

                            try
                            {
                                // Empty count fields become "0" so that both the packed string and
                                // the ToInt32 calls below get a number.
                                if (Edit_Current.Text == "") Edit_Current.Text = "0";
                                if (Edit_All.Text == "") Edit_All.Text = "0";
                                // Packs the values as "current?flag?total"; for example current 5,
                                // checked, total 100 gives "5?1?100". SetPassWord is then applied
                                // with 963 and then 1357, the same layout SelectData writes.
                                string discern = Edit_Current.Text + "?" + (CheckBox_Open.Checked == true ? "1" : "0") + "?" + Edit_All.Text;       //单据扩展字段
                                discern = Global_Variables.FunctionSet.SetPassWord(discern, 963);
                                discern = Global_Variables.FunctionSet.SetPassWord(discern, 1357);

                                DataTable table = new DataTable();
                                table.Columns.Add("TrialVersion_Discern", typeof(string));
                                table.Columns.Add("TrialVersion_Remark", typeof(string));
                                table.Rows.Add(new object[] { discern, Edit_Remark.Text });
                                // The same one-row table goes under the "TrialVersion" section of
                                // three files in Sdcard_Path, so all three get identical content.
                                Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\parameter.ini");              //增加最大NET单据扩展字段
                                Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\parameterTwo.ini");           //增加最大NET单据扩展字段密文备份
                                Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\data.dbf");                  //增加最大NET单据扩展字段密文备份

                                // If a count is not a whole number, ToInt32 throws here after the
                                // files are already written, and the catch reports it with the
                                // struct left unchanged.
                                Global_Variables.Struct_TrialVersion.ALLNumber = System.Convert.ToInt32(Edit_All.Text);
                                Global_Variables.Struct_TrialVersion.CurrentNumber = System.Convert.ToInt32(Edit_Current.Text);
                                Global_Variables.Struct_TrialVersion.IsTrial = CheckBox_Open.Checked;
                                Global_Variables.Struct_TrialVersion.Trial_Remark = Edit_Remark.Text;

                                table.Dispose();

                                // The saved values are only announced as taking effect after the
                                // program restarts.
                                Android.Widget.Toast.MakeText(this, "保存成功,重启程序起作用", ToastLength.Short).Show();
                            }
                            catch (Exception ex)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, ex, "", "尝试磁盘保存有效期出错.", "", true);
                            }
                        });
                        // With cancel disabled, the dialog closes only through one of its three
                        // buttons.
                        PassWord_Dialog.SetCancelable(false);
                        PassWord_Dialog.Show();
                    }
                    catch { }
                };

                Btn_Update.Click += delegate
                {
                    try
                    {
                        //强制收缩安卓键盘
                        InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        inputMethodManager.HideSoftInputFromWindow(Btn_Update.WindowToken, 0);
                        inputMethodManager.Dispose();
                    }
                    catch { }

                    try
                    {
                        // On a device flagged System_IsPDA only a message is shown, and no server
                        // request is made.
                        if (Global_Variables.CommonVariable.System_IsPDA == true)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "已禁止Contoso技术服务器在线更新物流数据,单据数量已恢复为初始设置.", "", "", true);
                        }
                        else
                        {
                            // Reset so that a cancel from an earlier run does not stop this one at
                            // once.
                            boolHandle = true;
                            Module_Dialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                            Module_Dialog.SetTitle("请选择...");
                            Module_Dialog.SetMessage("网络请求中请等候...");
                            // Cancel only clears boolHandle through SelectExit; the dialog stays
                            // open until the worker reaches its next check and dismisses it.
                            Module_Dialog.SetButton("取消", new EventHandler(this.SelectExit));
                            Module_Dialog.SetCancelable(false);
                            Module_Dialog.Show();

                            //执行修改任务
                            if (Thread_Start != null)
                            {
                                // A new thread starts only when none exists or the previous one is
                                // not Running, so a tap during a running request starts no second
                                // worker.
                                if (Thread_Start.ThreadState != ThreadState.Running)
                                {
                                    Thread_Start = new Thread(new ThreadStart(SelectData));
                                    Thread_Start.Start();
                                }
                            }
                            else
                            {
                                Thread_Start = new Thread(new ThreadStart(SelectData));
                                Thread_Start.Start();
                            }
                        }
                    }
                    catch { }
                };
            }
            catch { }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        private void ChangePassWord(object sender, EventArgs args)
        {
            // Passes the current password in the bundle under "PassWord" and starts
            // TrialChangePW_Activity with request code 0.
            Intent intent = new Intent(this, typeof(TrialChangePW_Activity));
            Bundle bundle = new Bundle();
            bundle.PutString("PassWord", PassWord);
            intent.PutExtras(bundle);
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        private void SelectExit(object sender, EventArgs args)
        {
            try
            {
                // Only flips the flag; the running request is not interrupted and stops at its
                // next boolHandle check.
                boolHandle = false;
            }
            catch { }
        }

        /// <summary>
        /// 点击用户请求修改试用设置数量
        /// </summary>
        public void SelectData()
        {
            try
            {
                // Server details come from the "Param" entry of parameter.ini and, when non-empty,
                // pass through GetPassWord with 2149, 14 and 6 in that order.
                string Remote_IP = Global_Variables.FunctionSet.ReadFileTxt(this, "Param", Global_Variables.CommonVariable.CE_FileAddress_Path + @"\\parameter.ini", "");
                if (Remote_IP != "")
                {
                    Remote_IP = Global_Variables.FunctionSet.GetPassWord(Remote_IP, 2149);
                    Remote_IP = Global_Variables.FunctionSet.GetPassWord(Remote_IP, 14);
                    Remote_IP = Global_Variables.FunctionSet.GetPassWord(Remote_IP, 6);
                }

                char[] Parch = { '?' };
                // The text splits on '?' into address, port, database, account and an optional
                // password. For example "srv?1433?db?user" gives four parts: reading index 4
                // throws, is caught, and leaves the password empty. Fewer than four parts throws
                // out to the outer catch, which reports the error.
                String[] StringNull = Remote_IP.Split(Parch);
                string Server_Address = System.Convert.ToString(StringNull[0]);
                string Server_Port = System.Convert.ToString(StringNull[1]);
                // The database part gets one more GetPassWord pass, with 3.
                string Server_DB = Global_Variables.FunctionSet.GetPassWord(System.Convert.ToString(StringNull[2]), 3);
                string Server_AccName = System.Convert.ToString(StringNull[3]);
                string Server_PassWord = "";
                try
                {
                    Server_PassWord = System.Convert.ToString(StringNull[4]);
                }
                catch { }

                if (boolHandle == false)
                {
                    // "x" is a sentinel message: the outer catch closes the dialog but shows no
                    // error for it, so cancellation and failures already reported end quietly.
                    throw (new Exception("x"));
                }
                //服务器连接
                if (Global_Variables.FunctionSet.Ping_IP(Server_Address, Server_Port, false) == false)
                {
                    // The failure message is shown here, and the following "x" throw keeps the
                    // outer catch from adding a generic error.
                    RunOnUiThread(() =>
                    {
                        Module_Dialog.Dismiss();
                        Global_Variables.FunctionSet.MessgeError(this, null, "连接服务器失败,请判断服务器地址与服务端口是否正确或者IP地址与服务器网络是否通畅.", "", "", true);
                    });
                    throw (new Exception("x"));
                }
                if (boolHandle == false)
                {
                    throw (new Exception("x"));
                }

                string CE_BDBName = "";
                if (Server_Address == "127.0.0.1")        //默认SQL服务端口为1433
                {
                    Server_Port = "";
                }
                else
                {
                    if (Server_Port != "")
                    {
                        CE_BDBName = @"," + Server_Port;
                    }
                }

                //连接数据库
                SqlConnection MyConnection =
                    new System.Data.SqlClient.SqlConnection("server=" + Server_Address + CE_BDBName + ";" +
                        " uid=" + Server_AccName + "; pwd=" + Server_PassWord + "; Database=" + Server_DB + ";");
                // The connection opens, runs one query and closes before the next cancel check, so
                // a cancel pressed during the query waits for it to finish.
                MyConnection.Open();

                SqlCommand command = new SqlCommand("select * from BarCode where Barcode=@Barcode", MyConnection);
                // The device's Android_Number is bound as a parameter, and only the first matching
                // row is used below.
                command.Parameters.AddWithValue("@Barcode", Global_Variables.CommonVariable.Android_Number);
                SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter(command);
                DataTable ReadDataTable = new DataTable();
                adapter.Fill(ReadDataTable);
                adapter.Dispose();
                command.Dispose();
                MyConnection.Close();
                MyConnection.Dispose();

                if (boolHandle == false)
                {
                    throw (new Exception("x"));
                }

                // When no row matches this device, the message is shown on the UI thread and then
                // the sentinel ends the run.
                if (ReadDataTable.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        Module_Dialog.Dismiss();
                        Global_Variables.FunctionSet.MessgeError(this, null, "服务器没找到机器编号为" + Global_Variables.CommonVariable.Android_Number + "的设备信息,请通知管理员录入设备信息.", "", "", true);
                    });
                    throw (new Exception("x"));
                }

                //得到试用版设置参数
                Global_Variables.Struct_TrialVersion.ALLNumber = System.Convert.ToInt32(ReadDataTable.Rows[0]["Specs"]);
                Global_Variables.Struct_TrialVersion.Trial_Remark = ReadDataTable.Rows[0]["Remark"].ToString();
                if (System.Convert.ToInt32(ReadDataTable.Rows[0]["Frequency"]) == 1)
                {
                    Global_Variables.Struct_TrialVersion.IsTrial = true;
                }
                else
                {
                    Global_Variables.Struct_TrialVersion.IsTrial = false;
                }
                // The struct has already changed at this point; a cancel caught at the next check
                // leaves the fields and struct showing the server values with no file written.
                RunOnUiThread(() =>
                {
                    //更新界面
                    Edit_Current.Text = Global_Variables.Struct_TrialVersion.CurrentNumber.ToString();
                    Edit_All.Text = Global_Variables.Struct_TrialVersion.ALLNumber.ToString();
                    Edit_Remark.Text = Global_Variables.Struct_TrialVersion.Trial_Remark;
                    CheckBox_Open.Checked = Global_Variables.Struct_TrialVersion.IsTrial;
                });
                ReadDataTable.Dispose();

                if (boolHandle == false)
                {
                    throw (new Exception("x"));
                }

                //进行试用修改数量执行
                RunOnUiThread(() =>
                {
                    // The null check is needed because both this lambda and the catch's lambda
                    // dismiss and clear the shared dialog field.
                    if (Module_Dialog != null)
                    {
                        Module_Dialog.Dismiss();
                        Module_Dialog = null;
                    }
                    // Uses the same "current?flag?total" layout and the SetPassWord passes 963
                    // then 1357 as Save; for example current 5, flag off, total 50 gives "5?0?50".
                    // This path asks for no password.
                    string discern = Global_Variables.Struct_TrialVersion.CurrentNumber.ToString() + "?" +
                        (Global_Variables.Struct_TrialVersion.IsTrial == true ? "1" : "0") + "?" + Global_Variables.Struct_TrialVersion.ALLNumber.ToString();   //单据扩展字段
                    discern = Global_Variables.FunctionSet.SetPassWord(discern, 963);
                    discern = Global_Variables.FunctionSet.SetPassWord(discern, 1357);

                    DataTable table = new DataTable();
                    table.Columns.Add("TrialVersion_Discern", typeof(string));               //单据扩展字段(当前需要处理的单据编号,总共单据编号)
                    table.Columns.Add("TrialVersion_Remark", typeof(string));                //单据备注
                    table.Rows.Add(new object[] { discern, Global_Variables.Struct_TrialVersion.Trial_Remark });

                    // Writes the same three files as Save, with identical content in each.
                    Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\parameter.ini");                 //增加最大NET单据扩展字段
                    Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\parameterTwo.ini");              //增加最大NET单据扩展字段密文备份
                    Global_Variables.FunctionSet.SaveXML(table, "TrialVersion", Global_Variables.CommonVariable.Sdcard_Path + @"\\data.dbf");                     //增加最大NET单据扩展字段密文备份

                    Global_Variables.FunctionSet.MessgeError(this, null, "试用设置降级成功,重启程序才能起作用.", "", "", true);
                });
            }
            catch (Exception x)
            {
                RunOnUiThread(() =>
                {
                    if (Module_Dialog != null)
                    {
                        Module_Dialog.Dismiss();
                        Module_Dialog = null;
                    }
                    // Only exceptions other than the "x" sentinel are reported, such as
                    // connection, query or conversion errors.
                    if (x.Message != "x")
                    {
                        Global_Variables.FunctionSet.MessgeError(this, x, "", "请求修改试用设置参数出错.", "", true);
                    }
                });
            }
        }
    }
}
