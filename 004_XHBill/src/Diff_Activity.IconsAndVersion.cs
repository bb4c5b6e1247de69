/*
 * Drives the comparison screen's button, progress dialog and prompts around a comparison run on a
 * background thread. Diff_Icon_Ready sets the run flags and starts RunDoWork on a new thread. The
 * other helpers restore Btn_Diff's label and enabled state, or show and dismiss the progress
 * dialog kept in UDialog. DiffCompleted saves the current database edition both in the in-memory
 * settings table and in the SQLite XML_Message table. The icon click and ResetUI each choose
 * between two prompt variants according to IsAutoDiff.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using static FentaRix.Global_Variables;
using Mono.Data.Sqlite;
using FentaRix;
using System.Threading;
using System.Data.SqlClient;

namespace XH_Bill
{
    public partial class Diff_Activity : Activity
    {
        /// <summary>
        /// Groups fixed string constants; none of them is read by the code in this file.
        /// </summary>
        public class DiffTypeSQLName
        {
            public const string BarCodeMessageSQL = "条码查询";
            public const string GoodsSelectSQL = "商品查询";
            public const string GoodsMessageSQL = "商品信息查询";
            public const string Bill_MasterSQL = "主表";
            public const string Bill_SlaveSQL = "从表";
            public const string Bill_FZSQL = "服装";
            public const string Bill_SNSQL = "序列号";
        }

        /// <summary>
        /// The flags are set before Start, so they already hold when the new thread begins
        /// RunDoWork. The button stays disabled until Diff_Icon_Finish, Diff_Icon_Complete,
        /// EnableDiffButton or ResetUI enables it again.
        /// </summary>
        private void Diff_Icon_Ready()
        {
            Btn_Diff.Text = "开始比对";
            Btn_Diff.Enabled = false;
            IsDiffRun = true;
            IsDiffStop = false;
            DiffThread = new Thread(new ThreadStart(RunDoWork));
            DiffThread.Start();
        }

        private void OnDiffIconClick_Type2(object sender, System.EventArgs e)
        {
            // With IsAutoDiff set, the button does not close the screen; it shows the quit prompt
            // instead.
            if (this.IsAutoDiff)
            {
                RunOnUiThread(() => ShowNewEditionMessage_Type2());
                return;
            }
            else
            {
                this.Finish();
            }
        }

        /// <summary>
        /// Two-button prompt made non-cancelable: the first button's handler is empty, and the
        /// second kills the app's own process at once.
        /// </summary>
        private void ShowNewEditionMessage_Type1()
        {
            User_Dialog customBuilder = new User_Dialog(this, Resource.Style.MyDialog);
            customBuilder.SetTitle(MultiLanguages.LanguageDatas.GetLangTitle(29306));
            customBuilder.SetMessage(MultiLanguages.LanguageDatas.GetLangTitle(32960));
            customBuilder.SetButton1(MultiLanguages.LanguageDatas.GetLangTitle(29194), (s, ev) =>
            {

            });
            customBuilder.SetButton2(MultiLanguages.LanguageDatas.GetLangTitle(1930), (s, ev) =>
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
            );
            customBuilder.SetCancelable(false);
            customBuilder.Show();
        }

        /// <summary>
        /// Same title, message and buttons as ShowNewEditionMessage_Type1; this is the variant the
        /// icon click shows when IsAutoDiff is set.
        /// </summary>
        private void ShowNewEditionMessage_Type2()
        {
            User_Dialog customBuilder = new User_Dialog(this, Resource.Style.MyDialog);
            customBuilder.SetTitle(MultiLanguages.LanguageDatas.GetLangTitle(29306));
            customBuilder.SetMessage(MultiLanguages.LanguageDatas.GetLangTitle(32960));
            customBuilder.SetButton1(MultiLanguages.LanguageDatas.GetLangTitle(29194), (s, ev) =>
            {

            });
            customBuilder.SetButton2(MultiLanguages.LanguageDatas.GetLangTitle(1930), (s, ev) =>
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
            );
            customBuilder.SetCancelable(false);
            customBuilder.Show();
        }

        private void Diff_Icon_Finish()
        {
            Btn_Diff.Text = "开始比对";
            Btn_Diff.Enabled = true;
        }

        private void ShowProgressBar()
        {
            Btn_Diff.Text = "比对中，请稍等...";
            // A new dialog is created on every call and UDialog keeps only the latest one, which
            // is the one HideProgressBar and Diff_Icon_Stop dismiss.
            this.UDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
            this.UDialog.IsShowBtn = false;
            UDialog.SetMessage(MultiLanguages.LanguageDatas.GetLangTitle(32944));
            UDialog.SetCancelable(false);
            UDialog.Show();

        }

        private void HideProgressBar()
        {
            // Setting UDialog back to null after Dismiss makes a repeated call, or a later
            // Diff_Icon_Stop, skip the dismissal.
            if (this.UDialog != null)
            {
                this.UDialog.Dismiss();
                this.UDialog = null;
            }
        }

        /// <summary>
        /// Only the label is restored; Enabled is left as it was, so a button disabled by
        /// Diff_Icon_Ready stays disabled here.
        /// </summary>
        private void ShowConnBad()
        {
            Btn_Diff.Text = "开始比对";
        }

        private void DiffCompleted()
        {
            User_ChangeClass.Diff_Completed(this);


            // Trim is called on Curr_DB_Edition, so it must not be null. An empty or
            // whitespace-only edition skips both writes, and only the toast is shown.
            if (CommonVariable.Curr_DB_Edition.Trim() != "")
            {
                CommonVariable.DataSet_XML_Message.Tables[MultiLanguages.LanguageDatas.GetLangTitle(2620)].Rows[0]["Curr_DB_Edition"] = CommonVariable.Curr_DB_Edition;
                // The database value bound below is read from this copy after FDataEncrypt.Encrypt
                // has run on it, not from the shared DataSet row set just above.
                System.Data.DataTable targetTab = CommonVariable.DataSet_XML_Message.Tables[MultiLanguages.LanguageDatas.GetLangTitle(2620)].Copy();
                FDataEncrypt.Encrypt(targetTab, FDataEncrypt.IsNewSqlite_PWType, "");
                // Only the row whose type is SysParameter is updated. The edition goes in as the
                // named parameter :Curr_DB_Edition and is not spliced into the SQL text.
                using (SqliteCommand sc = new SqliteCommand("update XML_Message set Curr_DB_Edition = :Curr_DB_Edition where type = 'SysParameter'", DataBaseConnection.SqliteConnXML))
                {
                    sc.Parameters.Add("Curr_DB_Edition", System.Data.DbType.String).Value =
                        (targetTab.Rows[0]["Curr_DB_Edition"]).ToString();
                    sc.ExecuteNonQuery();
                }
                Toast.MakeText(this, MultiLanguages.LanguageDatas.GetLangTitle(32566), ToastLength.Short).Show();
                // When IsAutoDiff is set, the screen closes itself only after the version is
                // saved; otherwise it stays open for the user.
                if (this.IsAutoDiff)
                {
                    this.Finish();
                }
            }
            else
            {
                Toast.MakeText(this, MultiLanguages.LanguageDatas.GetLangTitle(32566), ToastLength.Short).Show();
            }


        }

        private void Diff_Icon_Complete()
        {
            Btn_Diff.Text = "重新比对";
            Btn_Diff.Enabled = true;
        }

        /// <summary>
        /// Sets the label and dismisses any progress dialog like HideProgressBar does, but leaves
        /// the button's Enabled state unchanged.
        /// </summary>
        private void Diff_Icon_Stop()
        {
            Btn_Diff.Text = "重新比对";
            if (this.UDialog != null)
            {
                this.UDialog.Dismiss();
                this.UDialog = null;
            }
        }

        private void EnableDiffButton()
        {
            Btn_Diff.Enabled = true;
        }


        /// <summary>
        /// Forwards each message to Callback when one is set; with no callback it falls back to
        /// Handler's own HandleMessage.
        /// </summary>
        private class UIHandler : Handler
        {
            public IMessageCallback Callback
            {
                get;
                set;
            }

            public override void HandleMessage(Message paramMessage)
            {
                if (this.Callback == null)
                {
                    base.HandleMessage(paramMessage);
                    return;
                }
                this.Callback.OnHandleMessage(paramMessage);


            }
        }

        private interface IMessageCallback
        {
            void OnHandleMessage(Message p0);
        }


        /// <summary>
        /// The button is re-enabled first, so it is enabled even when DiffStatus is Exit and the
        /// method returns before any prompt is shown.
        /// </summary>
        private void ResetUI()
        {
            this.Btn_Diff.Enabled = true;
            if (this.DiffStatus == DiffStat.Exit)
            { return; }

            // With IsAutoDiff set, the prompt offers only quitting the process; otherwise its
            // button does nothing.
            if (this.IsAutoDiff)
            {
                RunOnUiThread(() => CheckNewVersion_Type1());
            }
            else
            {
                RunOnUiThread(() => CheckNewVersion_Type2());
            }

        }

        /// <summary>
        /// The dialog is set non-cancelable, and its only button kills the process through a call
        /// posted to the UI thread.
        /// </summary>
        private void CheckNewVersion_Type1()
        {
            User_Dialog customBuilder = new User_Dialog(this, Resource.Style.MyDialog);
            customBuilder.SetTitle(MultiLanguages.LanguageDatas.GetLangTitle(32962));
            customBuilder.SetMessage(MultiLanguages.LanguageDatas.GetLangTitle(32978));
            customBuilder.SetButton1(MultiLanguages.LanguageDatas.GetLangTitle(1930), (c, d) =>
            {
                RunOnUiThread(() => Android.OS.Process.KillProcess(Android.OS.Process.MyPid()));
            }
            );
            customBuilder.SetCancelable(false);
            customBuilder.Show();
        }

        /// <summary>
        /// Same title and message as CheckNewVersion_Type1, but its one button has an empty
        /// handler, so the process keeps running.
        /// </summary>
        private void CheckNewVersion_Type2()
        {
            User_Dialog customBuilder = new User_Dialog(this, Resource.Style.MyDialog);
            customBuilder.SetTitle(MultiLanguages.LanguageDatas.GetLangTitle(32962));
            customBuilder.SetMessage(MultiLanguages.LanguageDatas.GetLangTitle(32978));
            customBuilder.SetButton1(MultiLanguages.LanguageDatas.GetLangTitle(1930), (s, ev) =>
            {

            }
            );
            customBuilder.SetCancelable(false);
            customBuilder.Show();
        }
    }
}
