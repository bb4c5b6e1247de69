using System;
using System.IO;
using System.Text.RegularExpressions;

namespace FentaRix
{
    /// <summary>
    /// 下载: the download half of UpdateManager2. The server is the "{IP}_{Port}" folder of DownLoadFilePath
    /// (VersionUp_Other names its folder so), over HTTP. First the version file (SaveFileName) comes down into
    /// SavePath; its first line names the package file in the same server folder. SetEvent1 is raised while the
    /// package comes down, and a zip package is unzipped (UpZipFile, which finds the APK in it) into a folder of its
    /// own name, which is also the folder to delete afterwards; then SetEvent2, and CloseEvent, where the caller
    /// installs the APK. A failure or a missing file raises ErrorEvent.
    /// </summary>
    public partial class UpdateManager2
    {
        private void downloadApk()
        {
            try
            {
                Match server = Regex.Match(DownLoadFilePath, @"/([^/_]+)_(\d+)/");
                string address = "http://" + server.Groups[1].Value + ":" + server.Groups[2].Value + DownLoadFilePath;
                Download(address + Path.GetFileName(DownLoadSavePath), DownLoadSavePath);
                string package = System.IO.File.ReadAllLines(DownLoadSavePath)[0].Trim();
                if (SetEvent1 != null)
                {
                    SetEvent1(downloadDialog, EventArgs.Empty);
                }
                string packagePath = Path.Combine(SavePath, package);
                Download(address + package, packagePath);
                if (package.ToUpper().EndsWith(".ZIP"))
                {
                    string folder = Path.Combine(SavePath, Path.GetFileNameWithoutExtension(package));
                    if (!UpZipFile(packagePath, folder))
                    {
                        throw new IOException("unzip " + package);
                    }
                    Setup_Del_FilePath = folder;
                }
                else if (package.ToUpper().EndsWith(".APK"))
                {
                    Setup_ApkFilePath = packagePath;
                }
                if (SetEvent2 != null)
                {
                    SetEvent2(downloadDialog, EventArgs.Empty);
                }
                if (CloseEvent != null)
                {
                    CloseEvent(this, EventArgs.Empty);
                }
            }
            catch
            {
                if (ErrorEvent != null)
                {
                    ErrorEvent(this, EventArgs.Empty);
                }
            }
        }

        private void Download(string address, string target)
        {
            FentaRix.Version_Update.UpdateManager.HttpDownload(address, target, () => interceptFlag, (done, length) =>
            {
                progress = length > 0 ? (int)(done * 100 / length) : 100;
                downloadDialog.Progress = progress;
            });
        }
    }
}
