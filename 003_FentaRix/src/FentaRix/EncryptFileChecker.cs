/*
 * Checks whether any encrypted data file in the data folder also turns up under another database,
 * then logs the match and warns with a dialog. The method reads encryption info and the data path
 * from the shared GlobalData instance and asks BlueTooth2 for duplicate rows for each file name.
 * It keeps the result in a static flag, which it resets at the start of each call.
 */
using System;
using System.Data;
using System.IO;
using Android.Content;

namespace FentaRix
{
    internal class EncryptFileChecker
    {
        internal static void CheckDuplicateEncryptFiles(Context context)
        {
            bool flag = GlobalData.GetInstance().EncryptInfo != null;
            if (flag)
            {
                DependencyService.Get<IMainActivity>().DataEncryptClosed(context);
            }
            // Reset first, so a hit from an earlier call cannot raise the dialog again.
            EncryptFileChecker.hasDuplicateFile = false;
            string[] value = new string[]
            {
                "=  = "
            };
            // The name list is rebuilt only when there is no encryption info or its status is 0;
            // otherwise only the single default entry is checked.
            bool flag2 = GlobalData.GetInstance().EncryptInfo == null || GlobalData.GetInstance().EncryptInfo.EncryptStatus == 0;
            if (flag2)
            {
                StaticFunction.GetEncryptNameList(context, GlobalData.GetInstance().EncryptInfo, ref value);
            }
            foreach (string value2 in value)
            {
                // The query runs only for names whose file exists under DataPath.
                bool flag3 = !File.Exists(GlobalData.GetInstance().DataPath + "/" + value2); if (!flag3)
                {
                    string RefStr = "";
                    DataTable duplicateData = BlueTooth2.GetDuplicateData(value2, out RefStr);
                    bool flag4 = duplicateData != null && duplicateData.Rows.Count > 0;
                    if (flag4)
                    {
                        string text = "";
                        foreach (DataRow dataRow in duplicateData.Rows)
                        {
                            text += "\r";
                            text += dataRow["DB_Name"].ToString();
                        }
                        // Each database name gets a leading carriage return, so rows A and B give
                        // "\rA\rB"; the loop then stops at this first duplicate file.
                        FTP_IO.WriteLog(string.Format("该机台存在同名加密文件：文件\"{0}\"存在于数据库：{1}", value2, text), 3);
                        EncryptFileChecker.hasDuplicateFile = true;
                        break;
                    }
                }
            }
            bool flag5 = EncryptFileChecker.hasDuplicateFile;
            if (flag5)
            {
                string labString = "存在重名加密文件！";
                GlobalData.GetInstance().MessageDialog.Show(context, "RCP6C48DD3106D776DE5199B16D1C9623C05BC702EB0C795D85F89CDB594A6127A", labString, EncryptFileChecker.dialogClickHandler, null, null);
            }
        }

        private static bool hasDuplicateFile;

        private static EventHandler<DialogClickEventArgs> dialogClickHandler;
    }
}
