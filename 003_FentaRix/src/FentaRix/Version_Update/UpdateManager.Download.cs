using System;
using System.IO;
using System.Net.Http;

namespace FentaRix.Version_Update
{
    /// <summary>
    /// 下载: the download half of UpdateManager. The files go over HTTP into their folders while the
    /// progress dialog counts; an APK is installed once it is down. A failed or cancelled download
    /// raises ErrorEvent with the progress dialog, a finished one CloseEvent.
    /// </summary>
    public partial class UpdateManager
    {
        /// <summary>
        /// Each DownFileList entry is { address, kind (APK for the app package), place of the file
        /// under the folder (its own name when blank), folder }.
        /// </summary>
        private void DownloadFile()
        {
            try
            {
                string apk = "";
                for (int i = 0; i < DownFileList.Count && !cancelUpdate; i++)
                {
                    string[] file = DownFileList[i];
                    string name = file[2] != "" ? file[2].TrimStart('/', '\\') : Path.GetFileName(new Uri(file[0]).LocalPath);
                    string target = Path.Combine(file[3], name);
                    Download(file[0], target, i, DownFileList.Count);
                    if (file[1].ToUpper().Contains("APK"))
                    {
                        apk = target;
                    }
                }
                if (apk != "")
                {
                    apkUrl_SaveFileName = apk;
                    installApk();
                }
                if (myCancelHandler != null)
                {
                    myCancelHandler(pd, EventArgs.Empty);
                }
            }
            catch
            {
                if (myErrorHandler != null)
                {
                    myErrorHandler(pd, EventArgs.Empty);
                }
            }
        }

        private void downloadApk()
        {
            try
            {
                Download(apkUrl, apkUrl_SaveFileName, 0, 1);
                installApk();
            }
            catch
            {
                if (myErrorHandler != null)
                {
                    myErrorHandler(pd, EventArgs.Empty);
                }
            }
        }

        /// <summary>File index of count: the progress runs over all the files.</summary>
        private void Download(string address, string target, int index, int count)
        {
            HttpDownload(address, target, () => cancelUpdate || UpdateManager.MyOnClickListener.SendFailure, (done, length) =>
            {
                progress = (int)((index + (length > 0 ? (double)done / length : 1)) * 100 / count);
                pd.Progress = progress;
            });
        }

        /// <summary>Copies the answer of an HTTP GET into the target file, reporting the bytes done and the length (0 if
        /// unknown) after each block; stops with OperationCanceledException when cancelled says so. UpdateManager2 uses it
        /// too.</summary>
        internal static void HttpDownload(string address, string target, Func<bool> cancelled, Action<long, long> onProgress)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead).Result)
            {
                response.EnsureSuccessStatusCode();
                long length = response.Content.Headers.ContentLength ?? 0;
                using (Stream input = response.Content.ReadAsStreamAsync().Result)
                using (FileStream output = File.Create(target))
                {
                    byte[] buffer = new byte[8192];
                    long done = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (cancelled())
                        {
                            throw new OperationCanceledException();
                        }
                        output.Write(buffer, 0, read);
                        done += read;
                        onProgress(done, length);
                    }
                }
            }
        }
    }
}
