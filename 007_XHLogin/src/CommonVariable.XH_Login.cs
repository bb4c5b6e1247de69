/*
 * Shared static state for the login module: the home-page DataSet parsed from MainFun_User.xml, a
 * program-name value, and the installed package's version name, which the package manager is asked
 * for on every read.
 */
using System.Data;
using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class CommonVariable
        {
            /// <summary>
            /// 自定义首页文件 MainFun_User.xml 的内容（XH_Login.XmlDocumentSet.Set_MainFun 读入，勾选结果写在其中）
            /// </summary>
            public static DataSet DataSet_XML_MainFun;

            /// <summary>
            /// 读取上次登录所用程序(模组)名称的语句（LoginActivity_Old 登录时与本次数据库比较）。
            /// 没有代码设定它，为空时该比较不进行
            /// </summary>
            public static string PDAName_ProgramName;

            /// <summary>
            /// 本程序的版本名称（安装包的 VersionName）
            /// </summary>
            public static string Android_AP_Version
            {
                get
                {
                    // Any exception while getting the package info is swallowed, so callers get an
                    // empty string instead of an error when the version cannot be read.
                    try
                    {
                        Context context = Android.App.Application.Context;
                        return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
                    }
                    catch
                    {
                        return "";
                    }
                }
            }
        }
    }
}
