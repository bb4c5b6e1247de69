/*
 * Shows a horizontal progress dialog, starts a download on a background task, and can open the
 * saved APK with the system installer. The constructor sets the URL, save path and dialog texts;
 * showDownloadDialog must then run, because installApk dismisses the dialog it creates. The
 * dialog's cancel button is routed through MyOnClickListener to CloseEvent subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Java.Lang;
using Java.IO;
using Newtonsoft.Json;

namespace FentaRix.Version_Update
{
    public partial class UpdateManager
    {
        public string NewDataTime = "";
        private Context mContext;

        //检测url
        private string apkUrl = "";

        //下载文件目录
        private string apkUrl_SaveFileDir = Global_Variables.CommonVariable.CE_FileAddress_Path;

        private EventHandler myCancelHandler;
        private EventHandler myErrorHandler;
        private ProgressDialog pd;     //进度条对话框

        private int progress;

        private bool cancelUpdate = false;

        public string DialogMessage { get; set; }
        public string DialogTitle { get; set; }
        public bool File_IsApk { get; set; }
        public string OnlyID { get; set; }
        public List<string[]> DownFileList { get; set; }
        #region 接口相关

        /// <summary>
        /// Joins SavePath and SaveFileName with the platform separator, so "/data/x" and "a.apk"
        /// give "/data/x/a.apk", replacing the field's default path.
        /// </summary>
        public UpdateManager(Context context,string DownLoadFilePath, string SavePath,string SaveFileName, string _Title="", string _Message="",bool IsApk=false)
        {
            this.mContext = context;
            this.apkUrl = DownLoadFilePath;
            this.apkUrl_SaveFileDir = SavePath;
            this.apkUrl_SaveFileName = SavePath + System.IO.Path.DirectorySeparatorChar + SaveFileName;
            this.DialogTitle = _Title;
            this.DialogMessage = _Message;
            this.File_IsApk= IsApk;
            this.DownFileList = new List<string[]>();
            this.OnlyID = "";
        }

        //显示下载进度
        public void showDownloadDialog()
        {
            pd = new ProgressDialog(mContext);
            pd.SetProgressStyle(ProgressDialogStyle.Horizontal);
            //设置进度条的形式为水平  
            if (DialogTitle != "")
            {
                pd.SetTitle(DialogTitle);
            }
            else
            {
                // An empty DialogTitle falls back to a fixed default title; DialogMessage is
                // handled the same way below.
                pd.SetTitle("软件更新");
            }
            //设置ProgressDialog 标题  
            if (DialogMessage != "")
            {
                pd.SetMessage(DialogMessage);
            }
            else
            {
                pd.SetMessage("正在下载升级文件，请稍候...");
            }
            //设置ProgressDialog 提示信息  
            pd.SetCancelable(false);
            // Progress is on a 0–100 scale, so values given to the dialog are percentages.
            pd.Max = 100;
            MyOnClickListener monClickListener = new MyOnClickListener();
            // A cancel click reaches CloseEvent subscribers with a null sender and null args.
            monClickListener.CEvent += ((b, c) =>
            {
                if (myCancelHandler != null)
                {
                    myCancelHandler(null, null);
                }

            });
            pd.SetButton("取消", monClickListener);
            pd.Show();
            // A non-empty DownFileList runs DownloadFile instead of downloadApk; either one runs
            // on a thread-pool task, not the UI thread.
            if(DownFileList.Count>0)
            { 
                Task.Factory.StartNew(() => { DownloadFile();  });
            }
            else
            { 
                Task.Factory.StartNew(() => { downloadApk(); });
            }
            
        }

        /// <summary>
        /// Subscribers are held in myErrorHandler.
        /// </summary>
        public event EventHandler ErrorEvent
        {
            add { myErrorHandler += value; }
            remove { myErrorHandler -= value; }
        }
        public event EventHandler CloseEvent
        {
            add { myCancelHandler += value; }
            remove { myCancelHandler -= value; }
        }

        #endregion

        //点击返回
        public class MyOnClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            /// <summary>
            /// Static, so one flag is shared by every listener instance; it is set on any click and
            /// nothing here resets it.
            /// </summary>
            public static bool SendFailure = false;
            private EventHandler myEvent;
            public event EventHandler CEvent
            {
                add { myEvent += value; }
                remove { myEvent -= value; }
            }

            public void OnClick(IDialogInterface dialog, int which)
            {
                // The dialog is dismissed before subscribers run.
                dialog.Dismiss();
                SendFailure = true;
                if (myEvent != null)
                {
                    myEvent(null, null);
                }
            }
        }


        /// <summary>
        /// 安装APK文件
        /// </summary>
        private void installApk()
        {
            // Precondition: pd must already exist from showDownloadDialog, because it is dismissed
            // before anything is checked.
            pd.Dismiss();
            Java.IO.File apkReg = new Java.IO.File(apkUrl_SaveFileName);
            // If the saved file is missing, this returns without telling the caller.
            if (!apkReg.Exists())
            {
                return;
            }

            Intent i = new Intent(Intent.ActionView);
            Android.Net.Uri uri;
            uri = Android.Net.Uri.FromFile(apkReg);//转换为URI格式  

            //执行动作  
            i.SetDataAndType(uri, "application/vnd.android.package-archive");
            // Hands the archive to whichever activity handles the APK MIME type.
            mContext.StartActivity(i);
        }

        //保存在本地的文件名
        public string apkUrl_SaveFileName = Global_Variables.CommonVariable.CE_FileAddress_Path + Path.DirectorySeparatorChar + "FentaRix.apk";
    }
}
