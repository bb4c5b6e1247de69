/*
 * Loads and applies application updates from a SQL Server version table. OnCreate shows a loading
 * dialog and runs SelectData on a worker thread. SelectData reads the connection settings, current
 * code version, date and update ID from Text_PublicId.txt and shows the matching row. It stores
 * that row's V_ID in Text_Only_Change. The update button runs DownFile on another thread, reusing
 * those fields to build a file list that it passes to UpdateManager. On success the new date and
 * ID are written back to the same file and the process is killed so the update takes effect.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using static FentaRix.Global_Variables;

//版本升级画面

namespace FentaRix.Version_Update
{
    [Activity(Label = "版本更新")]
    public class VersionUp_Activity : Activity
    {
        /// <summary>
        /// SelectData throws an Exception with this message to stop early; its catch dismisses the
        /// dialog but shows an error only for other messages.
        /// </summary>
        private const string NoMistake = "NoMistake";

        private TextView V_TextUpdata;
        private TextView V_Text_SystemName;
        private TextView V_Text_Time;
        private TextView V_Text_SystemTime;
        private TextView V_Text_Only_Now;
        private EditText V_Text_Only_Change;
        private Thread SqlThread;
        private User_ProgressBarDialog MyDialog_loadfile;

        /// <summary>
        /// Cancel flag for SelectData, cleared by the loading dialog's button. The thread is never
        /// aborted; SelectData checks the flag between steps and stops at the next check. DownFile
        /// does not read it.
        /// </summary>
        private bool ShowsetData = true;

        /// <summary>
        /// Connection settings filled by SelectData from the decoded settings line; DownFile reuses
        /// them, so a download depends on SelectData having run first.
        /// </summary>
        private string XH_Server_Uri = "";
        private string XH_Server_Uri_Port = "";
        private string XH_SQLID = "";
        private string XH_SQLUser = "";
        private string XH_SQLPwd = "";
        private string StrV_Code_Version = "";
        private string StrV_Renewal_Date = "";
        /// <summary>
        /// Starts as the OnlyID read from the file, then SelectData replaces it with the shown
        /// row's V_ID, which DownFile uses unless the user typed an ID.
        /// </summary>
        private string Text_Only_Change = "";

        protected override void OnCreate(Bundle bundle)
        {
            MyApplication.RegisterActivity(this);
            base.OnCreate(bundle);
            // Window features must be requested before SetContentView, or Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.VersionUp);
            RequestedOrientation = ScreenOrientation.Portrait;
	

            try
            {
                Button BtnLeft = FindViewById<Button>(Resource.Id.VersionUp_BtnLeft);
                BtnLeft.Click += BtnLeft_Click;
                Button BtnUpData = FindViewById<Button>(Resource.Id.VersionUp_Btn_UpData);
                V_TextUpdata = FindViewById<TextView>(Resource.Id.VersionUp_TextUpData);
                V_Text_SystemName = FindViewById<TextView>(Resource.Id.VersionUp_Text_SystemName);
                V_Text_Time = FindViewById<TextView>(Resource.Id.VersionUp_Text_Time);
                V_Text_SystemTime = FindViewById<TextView>(Resource.Id.VersionUp_Text_SystemTime);
                V_Text_Only_Now = FindViewById<TextView>(Resource.Id.VersionUp_Text_Only_Now);
                V_Text_Only_Change = FindViewById<EditText>(Resource.Id.VersionUp_Text_Only_Change);
                LinearLayout M_Layout = FindViewById<LinearLayout>(Resource.Id.VersionUp_M_Layout);
                


                ShowsetData = true;
                MyDialog_loadfile = new User_ProgressBarDialog(this, Resource.Style.MyDialog);

                MyDialog_loadfile.SetMessage("数据加载中....");
                // The dialog is not cancelable, so this button is the only way out; it only sets
                // the flag, and the dialog itself is dismissed by SelectData.
                MyDialog_loadfile.SetButton("取消", (s, e) => { ShowsetData = false; });
                MyDialog_loadfile.SetCancelable(false);
                MyDialog_loadfile.Show();
                // On a new instance the field is still null, so the else branch starts the thread.
                if (SqlThread != null)
                {
                    if (SqlThread.ThreadState != ThreadState.Running)
                    {
                        SqlThread = new Thread(new ThreadStart(SelectData));
                        SqlThread.Start();
                    }
                }
                else
                {
                    SqlThread = new Thread(new ThreadStart(SelectData));
                    SqlThread.Start();
                }

                BtnUpData.Click += BtnUpData_Click;

            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "加载页面发生出错！", "", true);
            }


        }


        private void BtnLeft_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Off WiFi, the download waits for the user's answer: "继续" runs DownPlan_Btn2, and "取消"
        /// does nothing.
        /// </summary>
        private void BtnUpData_Click(object sender, EventArgs e)
        {
            try
            {

            
            if (FunctionSet.IsWifi(this) == false)
            {
                User_Dialog ymg_Dialog5 = new User_Dialog(this, Resource.Style.MyDialog);
                    ymg_Dialog5.SetTitle(Android.Resource.String.DialogAlertTitle);
                    ymg_Dialog5.SetMessage("现在没有WiFi连接，请问继续升级？");

                 ymg_Dialog5.SetButton2("继续", DownPlan_Btn2);
                    ymg_Dialog5.SetButton1("取消", (s, e3) => {   });


                    ymg_Dialog5.Show();
                return;
            }

            // The progress dialog has no button, so the download cannot be stopped from here;
            // DownFile dismisses it on the UI thread.
            MyDialog_loadfile = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "取消", "文件下载中，请稍后....");
            MyDialog_loadfile.IsShowBtn = false;
            MyDialog_loadfile.Show();

            // SQL and network work run off the UI thread; Android rejects network calls on the
            // main thread.
            Thread Sql_thread = new Thread(new ThreadStart(DownFile));
            Sql_thread.Start();
              
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "运行过程中，发生异常！", "", true);
            }
        }

        /// <summary>
        /// "Continue" handler of the no-WiFi prompt; it repeats the WiFi path of BtnUpData_Click.
        /// </summary>
        private void DownPlan_Btn2(object s, EventArgs e)
        {
            MyDialog_loadfile = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "取消", "文件下载中，请稍后....");
            MyDialog_loadfile.IsShowBtn = false;
            MyDialog_loadfile.Show();

            Thread Sql_thread = new Thread(new ThreadStart(DownFile));
            Sql_thread.Start();
        }

        #region 下载文件
        public void DownFile()
        {
            try
            {


                // A non-blank typed ID overrides the stored one after trimming, e.g. " 12 "
                // becomes "12"; a blank field keeps Text_Only_Change.
                string OnlyID = Text_Only_Change;
                if (V_Text_Only_Change.Text.Trim() != "")
                {
                    OnlyID = V_Text_Only_Change.Text.Trim();
                }


                string strConnection;
                string XH_Server_UriPort = "";
                // A server value of "1433" clears the port and adds none. Otherwise a non-empty
                // port is added after a comma, e.g. server "srv" and port "1500" give "Data
                // Source=srv,1500".
                if (XH_Server_Uri == "1433")
                {
                    XH_Server_Uri_Port = "";
                }
                else
                {
                    if (XH_Server_Uri_Port != "")
                    {
                        XH_Server_UriPort = "," + XH_Server_Uri_Port;
                    }
                }

                strConnection = "Data Source=" + XH_Server_Uri + XH_Server_UriPort + ";User ID=" + XH_SQLUser
                                  + ";Password=" + XH_SQLPwd
                                  + ";Initial Catalog=" + XH_SQLID
                                  + ";Connection Timeout=5";  //连接超时

                SqlConnection dbConnection = new SqlConnection(strConnection);
                // With the 5-second timeout, an unreachable server makes Open throw, and the catch
                // below shows the error.
                dbConnection.Open();
                // Matches on V_ID, the update ID that SelectData took from the row it showed
                // (found by V_Only_Now), or the ID the user typed.
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT *"
                 + "  from V_XHSoft_Cur_Version "
                 + "  where V_Code_Version = @Code_Version "
                 + "  and V_ID = @OnlyID "
                 + "  and V_Isable = '是' "
                 , dbConnection);
                // A null value is replaced by "" so each parameter always has a value.
                adapter.SelectCommand.Parameters.AddWithValue("@Code_Version", StrV_Code_Version ?? "");
                adapter.SelectCommand.Parameters.AddWithValue("@OnlyID", OnlyID ?? "");
                DataTable Mtables = new DataTable();
                adapter.Fill(Mtables);
                adapter.Dispose();
                dbConnection.Close();
                dbConnection.Dispose();


                // No matching row means nothing to download; the progress dialog is dismissed on
                // the UI thread.
                if (Mtables.Rows.Count == 0)
                {
                    RunOnUiThread(ShowFileNotFound);
                    return;
                }

                // Each entry holds packet address, partial model, update address and local folder.
                // Rows with a blank V_PacketAddress are skipped. Only one APK slot exists, so a
                // later APK row overwrites an earlier one.
                string[] DownFileArray;
                DownFileArray = new string[4] { "", "", "", "" };


                List<string[]> DownFileList = new List<string[]>();

                for (int i = 0; i < Mtables.Rows.Count; i++)
                {
                    if (Mtables.Rows[i]["V_PacketAddress"].ToString().Trim() != "")
                    {

                        // The case-insensitive check also matches values like "app.apk".
                        if (Mtables.Rows[i]["V_Partial_Model"].ToString().Trim().ToUpper().Contains("APK"))
                        {
                            DownFileArray[0] = Mtables.Rows[i]["V_PacketAddress"].ToString().Trim();
                            DownFileArray[1] = Mtables.Rows[i]["V_Partial_Model"].ToString().Trim();
                            DownFileArray[2] = Mtables.Rows[i]["V_Address_Updata"].ToString().Trim();
                            DownFileArray[3] = CommonVariable.CE_FileAddress_Path;
                        }
                        else
                        {

                            string[] DownFile;
                            DownFile = new string[4] { "", "", "", "" };
                            DownFile[0] = Mtables.Rows[i]["V_PacketAddress"].ToString().Trim();
                            DownFile[1] = Mtables.Rows[i]["V_Partial_Model"].ToString().Trim();
                            DownFile[2] = Mtables.Rows[i]["V_Address_Updata"].ToString().Trim();
                            DownFile[3] = CommonVariable.CE_FileAddress_Path;

                            DownFileList.Add(DownFile);

                        }


                    }

                }

                // The APK entry is added after the loop, so it is always last. For example, rows
                // A(dll), B(APK), C(xml) give the list [A, C, B].
                if (DownFileArray[0] != "")
                {
                    DownFileList.Add(DownFileArray);
                }
                #region  Sqllie 关闭

                // Closes all four SQLite connections and clears Mono's pool before the download.
                // The success path never reopens them because it ends by killing the process.
                DataBaseConnection.SqliteConnInfo.Close();
                DataBaseConnection.SqliteConnPrint.Close();
                DataBaseConnection.SqliteConnXML.Close();
                DataBaseConnection.SqliteConn.Close();
                SqliteConnection.ClearAllPools();
                GC.Collect();
                #endregion


                Thread.Sleep(1000);

                RunOnUiThread(() =>
                {
                    this.MyDialog_loadfile.Dismiss();
                    // The constructor gets only empty values; the real inputs are the shown server
                    // date, the file list and the ID, set as properties below.
                    UpdateManager mUpdateManager = new UpdateManager(this,
                                  "",
                                  "",
                                  "",
                                  "",
                                  "", false);
                    mUpdateManager.NewDataTime = V_Text_SystemTime.Text;
                    mUpdateManager.DownFileList = DownFileList;
                    mUpdateManager.OnlyID = OnlyID;


                    mUpdateManager.CloseEvent += (ss, ee) =>
                    {
                        // Saves the date and ID under the same keys SelectData reads. On the next
                        // visit it looks up the row whose V_Only_Now equals this ID.
                        FunctionSet.CreateTxt(this, "Datatime", V_Text_SystemTime.Text, CommonVariable.CE_FileAddress_Path + "Text_PublicId" + ".txt", "");
                        FunctionSet.CreateTxt(this, "OnlyID", OnlyID, CommonVariable.CE_FileAddress_Path + "Text_PublicId" + ".txt", "");


                        // The sender is the download's ProgressDialog when non-null and is
                        // dismissed before the restart prompt.
                        if (ss != null)
                        {
                            ((ProgressDialog)ss).Dismiss();
                        }
                        RunOnUiThread(() => { ShowRestartDialog(); });
                    };
                    mUpdateManager.ErrorEvent += DownloadError;
                    mUpdateManager.showDownloadDialog();

                });

            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    // Any exception from Dismiss is swallowed, so the error message still appears.
                    try { MyDialog_loadfile.Dismiss(); } catch { };
                    FunctionSet.MessgeError(this, ex, "", "文件升级发生异常！", "确定", true);
                });
            }

        }

        private void ShowFileNotFound()
        {
            this.MyDialog_loadfile.Dismiss();
            FunctionSet.MessgeError(this, null, "找不到下载的文件，请联系技术支持人员！", "", "确定", true);
        }


        /// <summary>
        /// The dialog cannot be cancelled, and its only button kills the process, so the user must
        /// reopen the app.
        /// </summary>
        private void ShowRestartDialog()
        {
            User_Dialog ymg_Dialog5 = new User_Dialog(this, Resource.Style.MyDialog);
            ymg_Dialog5.SetMessage("应用文件 都已经升级到最新 ，需要重新打开，才可以生效。");
            ymg_Dialog5.SetButton1("确定", (s, e) => { KillApp(); });
            ymg_Dialog5.SetCancelable(false);
            ymg_Dialog5.Show();

        }


        /// <summary>
        /// Killing the app's own PID ends the process at once; no activity lifecycle callbacks
        /// follow.
        /// </summary>
        private void KillApp()
        {
            RunOnUiThread(() => {
                int pid = Android.OS.Process.MyPid();
                Android.OS.Process.KillProcess(pid);
            });

        }
        #endregion

        /// <summary>
        /// Unlike CloseEvent, nothing is written to the file, so the stored date and ID stay the
        /// same and the same update is offered again.
        /// </summary>
        private void DownloadError(object d, EventArgs e)
        {
            if (d != null)
            {
                ((ProgressDialog)d).Dismiss();
            }
            RunOnUiThread(() => { ShowDownloadIncomplete(); });
        }

        private void ShowDownloadIncomplete()
        {
            User_Dialog ymg_Dialog5 = new User_Dialog(this, Resource.Style.MyDialog);
            ymg_Dialog5.SetMessage("文件下载不完全，可以继续升级程序。");
            ymg_Dialog5.SetButton1("取消", (s, e) => { });
            ymg_Dialog5.SetCancelable(false);
            ymg_Dialog5.Show();

        }

        //=============================================================================== 第五步 查询数据库
        #region 第五步 查询数据库
        public void SelectData()
        {
            // Runs on SqlThread and stops at any point by throwing NoMistake. It also stops with a
            // plain return when the version row is missing.
            try
            {


                // The failure message is shown here, and the NoMistake throw keeps the catch from
                // showing a second one.
                if (FunctionSet.Ping_IP(Struct_XHSQL.XH_Server_Uri, Struct_XHSQL.XH_Server_Uri_Port, false) == false)
                {
                    RunOnUiThread(() =>
                    {
                        this.MyDialog_loadfile.Dismiss();
                        FunctionSet.MessgeError(this, null, "网络故障，无法连接相应设备，请联系技术人员！", "", "确定", true);
                    });

                    throw new Exception(NoMistake);
                }
                if (ShowsetData == false)
                {
                    throw new Exception(NoMistake);
                }
                //ID UserName Pwd 
                string line = FunctionSet.ReadFileTxt(this, "XH_SQLServer", CommonVariable.CE_FileAddress_Path + "Text_PublicId.txt", "");

                // A non-empty stored line goes through GetPassWord three times in this order
                // before it is split; an empty line is split unchanged.
                if (line != "")
                {
                    line = FunctionSet.GetPassWord(line, 2149);
                    line = FunctionSet.GetPassWord(line, 14);
                    line = FunctionSet.GetPassWord(line, 6);
                }

                //1=XH_Server_Uri?2=XH_Server_Uri_Port?3=XH_SQLID?4=XH_SQLUser?5=XH_SQLPwd
                line.ToCharArray();
                string[] TextArry;
                // Fields 0–3 are required. An empty line yields one element, so reading
                // TextArry[1] throws and the catch reports a connection error.
                TextArry = line.Split('?');  //读出所有的字符内容

                XH_Server_Uri = TextArry[0];
                XH_Server_Uri_Port = TextArry[1];
                // The database name goes through GetPassWord once more; the other fields are used
                // as split.
                XH_SQLID = FunctionSet.GetPassWord(TextArry[2], 3);
                XH_SQLUser = TextArry[3];
                XH_SQLPwd = "";
                // The password is optional: with only four fields, index 4 throws, and the
                // password stays "".
                try { XH_SQLPwd = TextArry[4]; } catch { }

                // Datatime and OnlyID are the keys DownFile's CloseEvent writes after a successful
                // update.
                StrV_Code_Version = FunctionSet.ReadFileTxt(this, "Code_Version", CommonVariable.CE_FileAddress_Path + "Text_PublicId.txt", "");
                StrV_Renewal_Date = FunctionSet.ReadFileTxt(this, "Datatime", CommonVariable.CE_FileAddress_Path + "Text_PublicId.txt", "");
                Text_Only_Change = FunctionSet.ReadFileTxt(this, "OnlyID", CommonVariable.CE_FileAddress_Path + "Text_PublicId.txt", "");


                // Shows the locally stored version, date and ID before the server is queried.
                RunOnUiThread(() =>
                {
                    V_Text_Time.Text = StrV_Renewal_Date;
                    V_Text_SystemName.Text = StrV_Code_Version;
                    V_Text_Only_Now.Text = Text_Only_Change;
                });


                if (ShowsetData == false)
                {
                    throw new Exception(NoMistake);
                }
                string strConnection;
                string XH_Server_UriPort = "";
                if (XH_Server_Uri == "1433")
                {
                    XH_Server_Uri_Port = "";
                }
                else
                {
                    if (XH_Server_Uri_Port != "")
                    {
                        XH_Server_UriPort = "," + XH_Server_Uri_Port;
                    }
                }
                strConnection = "Data Source=" + XH_Server_Uri + XH_Server_UriPort + ";User ID=" + XH_SQLUser
                                  + ";Password=" + XH_SQLPwd
                                  + ";Initial Catalog=" + XH_SQLID
                                  + ";Connection Timeout=5";  //连接超时

                SqlConnection dbConnection = new SqlConnection(strConnection);
                dbConnection.Open();
                // Finds the update row whose V_Only_Now matches the installed update ID, so the
                // stored ID chooses the next update.
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT *"
                 + "  from V_XHSoft_Cur_Version "
                 + "  where V_Code_Version = @Code_Version "
                 + "  and V_Only_Now = @Only_Now "
                 + "  and V_Isable = '是' "
                 , dbConnection);
                adapter.SelectCommand.Parameters.AddWithValue("@Code_Version", StrV_Code_Version ?? "");
                adapter.SelectCommand.Parameters.AddWithValue("@Only_Now", Text_Only_Change ?? "");
                DataTable MTable = new DataTable();
                adapter.Fill(MTable);
                adapter.Dispose();
                dbConnection.Close();
                dbConnection.Dispose();

                if (ShowsetData == false)
                {
                    throw new Exception(NoMistake);
                }

                // A missing row ends the load with a message but is not thrown, so no second error
                // appears.
                if (MTable.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        this.MyDialog_loadfile.Dismiss();
                        FunctionSet.MessgeError(this, null, "找不到版本升级资料，请联系技术支持人员！", "", "", true);

                    });
                    return;
                }

                if (ShowsetData == false)
                {
                    throw new Exception(NoMistake);
                }
                RunOnUiThread(() =>
                {
                    V_TextUpdata.Text = MTable.Rows[0]["V_More_Update"].ToString();
                    // The server date is shown as yyyy-MM-dd HH:mm:ss. DownFile later passes this
                    // text to UpdateManager and saves it as Datatime.
                    V_Text_SystemTime.Text = Convert.ToDateTime(MTable.Rows[0]["V_Renewal_Date"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                });
                // Only the first row is used. Its V_ID becomes DownFile's default ID for its V_ID
                // lookup.
                Text_Only_Change = MTable.Rows[0]["V_ID"].ToString().Trim();
                MTable.Dispose();

                if (ShowsetData == false)
                {
                    throw new Exception(NoMistake);
                }
                RunOnUiThread(() => { MyDialog_loadfile.Dismiss(); });


            }
            catch (Exception ex)
            {
                // Every failure or early stop ends here. The loading dialog is always dismissed,
                // and the error is shown only when the message is not NoMistake.
                RunOnUiThread(() =>
                {
                    MyDialog_loadfile.Dismiss();
                    if (ex.Message != NoMistake)
                    {
                        FunctionSet.MessgeError(this, ex, "", "连接版本信息资料发生出错！", "确定", true);
                    }
                });


            }

        }

        # endregion

    }
}
