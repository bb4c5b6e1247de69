/*
 * Runs an app update flow. The constructor fixes the download source, the save folder and the full
 * save path. showDownloadDialog shows a horizontal 0–100 progress dialog and starts downloadApk on
 * a background task, and installApk later dismisses that same dialog and hands the saved file to
 * the package installer. UpZipFile extracts an archive, checks every entry with IsInsideFolder,
 * and records the path and package name of any APK it writes in the Setup_ properties. The
 * optional cancel button goes through UpdateButtonClick to cancelB2, which raises CloseEvent.
 * showDownloadDialog must run before installApk, because installApk dismisses downloadDialog.
 */
using System;
using System.Threading.Tasks;
using System.IO;

using Android.Content;
using Android.Content.PM;
using Android.App;
using Android.OS;
using Android.Net;
using Java.IO;
using System.Runtime.InteropServices;
using FentaRix;

namespace FentaRix
{
    public partial class UpdateManager2
    {
        #region 宣告

        public event EventHandler SetEvent1;

        public event EventHandler SetEvent2;

        public event EventHandler CloseEvent;

        public event EventHandler ErrorEvent;

        Context _context;

        public ProgressDialog downloadDialog;

        private Int32 progress;

        public String DialogMessage { get; set; }

        public String DialogTitle { get; set; }

        string DownLoadFilePath = "";

        string SavePath = "";

        string DownLoadSavePath = "";
        
        public string Check_Suffix = "";
        
        public string Check_Random = "";

        private Boolean interceptFlag = false;

        public String Setup_AppName { get; set; }

        public String Setup_ApkPath { get; set; }

        public String Setup_ApkFilePath { get; set; }

        public String Setup_Del_FilePath { get; set; }

        #endregion

        /// <summary>
        /// The save path is joined with "/", so SavePath "/sdcard/app" and SaveFileName "a.apk"
        /// give "/sdcard/app/a.apk". The Setup_ properties start as "" and stay that way until
        /// UpZipFile extracts an APK.
        /// </summary>
        public UpdateManager2(Context context, String DownLoadFilePath, String SavePath, String SaveFileName,String _Title = "", String _Message = "")
        {
            this._context = context;
            this.DownLoadFilePath = DownLoadFilePath;
            this.SavePath = SavePath;
            this.DownLoadSavePath = SavePath + "/" + SaveFileName;
            DialogTitle = _Title;
            DialogMessage = _Message;
            Setup_AppName = "";
            Setup_ApkPath = "";
            Setup_ApkFilePath = "";
            Setup_Del_FilePath = "";
        }
        /**
        * 显示软件下载对话框
        */
        public void showDownloadDialog(bool IsShowBtn)
        {
            // Each call builds a new dialog and replaces the field, so installApk dismisses only
            // the most recent one.
            downloadDialog = new ProgressDialog(_context);
            downloadDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            // Only the empty string selects the built-in title or message; a null value is passed
            // on as it is.
            if (DialogTitle != "")
            {
                downloadDialog.SetTitle(DialogTitle);
            }
            else {
                downloadDialog.SetTitle("更新版本");
            }
            if (DialogMessage != "")
            {
                downloadDialog.SetMessage(DialogMessage);
            }
            else {
                downloadDialog.SetMessage("正在下载更新");
            }
            
            // Because the dialog cannot be cancelled, the back key cannot close it and the
            // optional button is the only way out. With Max at 100, progress is a percentage.
            downloadDialog.SetCancelable(false);
            downloadDialog.Max = 100;

            // The listener is always wired to cancelB2, but when IsShowBtn is false no button
            // carries it and CloseEvent can never fire from this dialog.
            UpdateButtonClick b2 = new UpdateButtonClick();
            b2.setCancel(new EventHandler(cancelB2));

            if (IsShowBtn)
                downloadDialog.SetButton("取消", b2);

            downloadDialog.Show();

            // The dialog is shown first, and the download then runs off the UI thread.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                downloadApk();
            });
        }
        
        //复制檔案
        public void Copy_File(string SourePath, string CopyPath) {
            // SourePath must be an existing directory, since Java's listFiles returns null for
            // anything else. CopyPath must also already exist, because only nested subdirectories
            // are created here.
            global::Java.IO.File file = new global::Java.IO.File(SourePath);
            global::Java.IO.File[] CopyFiles = file.ListFiles();

            for (int i = 0; i <CopyFiles.Length; i++)
            {
                if (CopyFiles[i].IsFile)
                {
                    // A file already at the target is deleted first, because File.Copy without the
                    // overwrite flag throws when the target exists.
                    if (System.IO.File.Exists(CopyPath + "/" + CopyFiles[i].Name))
                    {
                        System.IO.File.Delete(CopyPath + "/" + CopyFiles[i].Name);
                    }
                    System.IO.File.Copy(CopyFiles[i].Path, CopyPath + "/" + CopyFiles[i].Name);
                }
                if (CopyFiles[i].IsDirectory) 
                {
                    string NewCopyPath = CopyPath + "/" + CopyFiles[i].Name;
                    System.IO.Directory.CreateDirectory(NewCopyPath);
                    Copy_File(CopyFiles[i].Path, NewCopyPath);
                }
            }
        }
        /**
         * 安装APK文件
         */
        void installApk()
        {
            // The dialog closes even when no file was saved; in that case the method returns
            // without trying to install.
            downloadDialog.Dismiss();

            //下載到本地后执行安装
            Java.IO.File apkfile = new Java.IO.File(DownLoadSavePath);
            if (!apkfile.Exists())
            {
                return;
            }
            // A file Uri with the package-archive MIME type makes ActionView open the system
            // installer.
            Android.Net.Uri urit = Android.Net.Uri.FromFile(apkfile);
            Intent i = new Intent(Intent.ActionView);
            i.SetDataAndType(urit, "application/vnd.android.package-archive");
            _context.StartActivity(i);
        }

        //檔案解壓縮
        public bool UpZipFile(string ZipFilePath, string FolderPath)
        {
            // Returns false if the archive is missing or any exception is thrown, which can leave
            // some entries already extracted. Returns true once every entry has been handled.
            try
            {
                if (!new Java.IO.File(ZipFilePath).Exists())
                {
                    return false;
                }
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                }

                Java.Util.Zip.ZipFile objZipFile = new Java.Util.Zip.ZipFile(ZipFilePath);
                Java.Util.IEnumeration enmZip = objZipFile.Entries();

                while (enmZip.HasMoreElements)
                {

                    Java.Util.Zip.ZipEntry obZipEntry = (Java.Util.Zip.ZipEntry)enmZip.NextElement();
                    Stream myReader = objZipFile.GetInputStream(obZipEntry);
                    // 取一個檔案的複本
                    String objZipFileName = FolderPath + Java.IO.File.Separator + obZipEntry.Name;
                    // An entry that resolves outside FolderPath, such as "../b.txt", is skipped
                    // without error after its stream is closed.
                    if (!IsInsideFolder(FolderPath, objZipFileName))
                    {
                        myReader.Close();
                        continue;
                    }
                    // Entry names ending in "/" are directory entries.
                    if (objZipFileName.EndsWith("/"))
                    { Directory.CreateDirectory(objZipFileName); }
                    else
                    {

                        Java.IO.File objZipFileEntry = new Java.IO.File(objZipFileName);
                        // Parent folders are created here because a file entry can come before its
                        // folder entry. An existing file is overwritten, since FileOutputStream
                        // truncates it.
                        if (!objZipFileEntry.Exists())
                        {
                            Java.IO.File objParInrDir = objZipFileEntry.ParentFile;
                            if (!objParInrDir.Exists())
                            {
                                objParInrDir.Mkdirs();
                            }
                            objZipFileEntry.CreateNewFile();
                        }
                        int buffer = 1024; //建立快取
                        Java.IO.OutputStream os = new Java.IO.FileOutputStream(objZipFileEntry);
                        byte[] buff = new byte[buffer];
                        int readLength;
                        // Copies in 1024-byte chunks until Read returns 0.
                        while ((readLength = myReader.Read(buff, 0, buffer)) > 0)
                        {
                            os.Write(buff, 0, readLength);
                        }
                        myReader.Close();
                        os.Close();

                        #region 是APK時抓包名
                        
                        // The check ignores case. Each APK overwrites both Setup_ fields, so the
                        // last APK extracted wins. If the archive info is null, reading
                        // PackageName throws inside the inner try, and Setup_AppName keeps its
                        // previous value.
                        if (objZipFileName.ToUpper().EndsWith(".APK")) {
                            this.Setup_ApkFilePath =  objZipFileName;
                            
                            PackageInfo pak = _context.PackageManager.GetPackageArchiveInfo(objZipFileName, PackageInfoFlags.Activities);
                            try {
                            if (pak.PackageName != null) {
                                this.Setup_AppName = pak.PackageName;
                            }
                            } catch {
                                
                            }
                            
                            if (pak != null)
                                pak.Dispose();
                        }
                        
                        #endregion
                    }
                }
                return true;
            }
            catch (Exception ex)
            {

                return false;
            }

        }

        /// <summary>
        /// Canonical paths resolve ".." and links before the two paths are compared. The trailing
        /// separator stops "/data/x2" from matching base "/data/x".
        /// </summary>
        private static bool IsInsideFolder(string folderPath, string filePath)
        {
            string basePath = new Java.IO.File(folderPath).CanonicalPath;
            string targetPath = new Java.IO.File(filePath).CanonicalPath;
            string basePrefix = basePath.EndsWith(Java.IO.File.Separator) ? basePath : basePath + Java.IO.File.Separator;
            return targetPath == basePath || targetPath.StartsWith(basePrefix, StringComparison.Ordinal);
        }

        #region
        [System.Runtime.InteropServices.DllImport("symhualib", EntryPoint = "RunEncryptForSelect")]
        static extern IntPtr Encrypt_symhua(char[] Code, char[] Pass);

        #endregion


        /// <summary>
        /// Runs after UpdateButtonClick has dismissed the dialog and set its flag, then passes the
        /// click on as CloseEvent with null arguments.
        /// </summary>
        void cancelB2(Object sender, EventArgs e)
        {
            if (CloseEvent != null)
                CloseEvent(null, null);
        }
    }
}
