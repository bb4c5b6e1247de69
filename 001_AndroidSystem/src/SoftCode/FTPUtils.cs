/*
 * Every method returns an empty string or does nothing, so the ref arguments DownList and IsDef
 * keep whatever values the caller passed in.
 */
using System.Collections.Generic;
using XH_Login;

namespace AndroidSystem.SoftCode
{
    internal class FTPUtils
    {
        public static void FTP_Other_DownList(ref List<string[]> DownList)
        {

        }

        public static string FTP_Other()
        {
            return "";
        }

        public static string FTP_Other_ConnStr()
        {
            return "";
        }

        public static string FTP_Other_SelectSql()
        {
            return "";
        }

        public static void FTP_IsDef_AccountTable(ref bool IsDef)
        {
        }
    }
}
