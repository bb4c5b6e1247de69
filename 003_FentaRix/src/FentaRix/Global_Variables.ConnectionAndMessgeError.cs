/*
 * Builds SQL Server connection strings from stored or passed-in server settings, loads those
 * settings from the local SQLite configuration table, and reports errors by showing an Android
 * alert and appending a row to a local SQLite error log. It also holds a comma-separated
 * character-shift encoding pair, an MD5 hex helper, text-size scaling for view trees, and lookups
 * against in-memory tables for per-job permissions and per-machine default parameters.
 * ReadSqlMessage fills Global_Variables.Struct_SqlMessage, which ReturnConnect_String reads for
 * every argument left at "-1", so settings must be loaded before connection strings are built.
 * Many methods catch their own exceptions and pass them to MessgeError, which swallows every
 * failure of its own, so callers get empty strings, null or a default value instead of an
 * exception.
 */
using System.Data;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.Net;
using System.IO;
using Mono.Data.Sqlite;
using System;
using System.Runtime.CompilerServices;


namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            #region  返回连接字符串
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReturnConnect_String(string _DBName, string IP = "-1", string Port = "-1", string User = "-1", string Pw = "-1", bool IsBook = false)
            {
                // Stays empty and is returned as "" if any step below throws, because the catch
                // block is empty.
                string SqlStr = "";
                try
                {
                    if (Global_Variables.ISystemClass != null)
                    {
                        // When no platform object is set, the database name is used exactly as
                        // passed.
                        _DBName = Global_Variables.ISystemClass.SqlServer_DB_NameChange(_DBName, IsBook);//根据不同的平台进行数据库名称转换
                    }

                    // Only the exact text "-1" triggers the fallback; an empty string passed by
                    // the caller is kept as empty.
                    if (IP == "-1")
                    {
                        IP = Global_Variables.Struct_SqlMessage.Sql_IP;
                    }

                    if (Port == "-1")
                    {
                        Port = Global_Variables.Struct_SqlMessage.Sql_Port;
                    }

                    if (User == "-1")
                    {
                        User = Global_Variables.Struct_SqlMessage.Sql_User;
                    }

                    if (Pw == "-1")
                    {
                        Pw = Global_Variables.Struct_SqlMessage.Sql_PassWord;
                    }

                    String sPort = "";
                    // Loopback and an empty port both omit the suffix; otherwise the port follows
                    // a comma, which is the SQL Server "host,port" form.
                    if (IP == "127.0.0.1")//localhost
                    {
                        sPort = "";
                    }
                    else if (Port == "")
                    {
                        sPort = "";
                    }
                    else
                    {
                        sPort = "," + Port;
                    }

                    // A new application name is generated on every call, so two calls with the
                    // same settings return different strings.
                    String AppName = GetRandomString(10, true, true, true, false, "");
                    // If the first call yields an empty string, a second call is made whose last
                    // argument is non-empty.
                    if (AppName == "")
                    {
                        AppName = GetRandomString(10, true, true, true, false, "TmhTgsY");
                    }

                    // Persist Security Info=true lets SqlClient keep the password in the
                    // connection's ConnectionString after it is opened.
                    SqlStr = "Data Source=" + IP + sPort + ";Persist Security Info=true;User ID=" + User + ";Initial Catalog=" + _DBName + ";Password=" + Pw + ";App = " + AppName;
                }
                catch
                {
                }

                return SqlStr;
            }


            #endregion

            #region 读取服务器地址
            /// <summary>
            /// Two steps, in this order: first probe the encryption-format flag, then read and
            /// decrypt the server settings with that flag. Reversing them would decrypt with a
            /// stale flag.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReadSqlMessage(Context context)
            {
                try
                {
                    try
                    {
                        // If the query fails, returns null, or returns anything other than "1",
                        // the flag keeps its current value; it is never reset to false here.
                        if (Sqlite_ExecuteScalar(context, ConnectionType.SqliteConnInfo, "Select Top 1 New_SqlPWType From InterFaceInfoList", false, 60, false, true).ToString() == "1")
                        {
                            FDataEncrypt.IsNewSqlite_PWType = true;
                        }
                    }
                    catch { }


                    // Only row 0 is used. With no rows, Struct_SqlMessage keeps whatever values it
                    // already held.
                    DataTable dt = Sqlite_ExecuteFill(context, ConnectionType.SqliteConnInfo, "select Ip,Port,UserId,PassWord,DataBase,Prefix from InterFaceInfoList", true, "", 60, false, true);
                    if (dt.Rows.Count > 0)
                    {
                        Global_Variables.Struct_SqlMessage.Sql_IP = FDataEncrypt.Decrypt(dt.Rows[0]["Ip"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.Struct_SqlMessage.Sql_Port = FDataEncrypt.Decrypt(dt.Rows[0]["Port"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.Struct_SqlMessage.Sql_User = FDataEncrypt.Decrypt(dt.Rows[0]["UserId"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.Struct_SqlMessage.Sql_PassWord = FDataEncrypt.Decrypt(dt.Rows[0]["PassWord"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.Struct_SqlMessage.Sql_Prefix = FDataEncrypt.Decrypt(dt.Rows[0]["Prefix"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                        Global_Variables.Struct_SqlMessage.Sql_DataBase = FDataEncrypt.Decrypt(dt.Rows[0]["Prefix"].ToString(), FDataEncrypt.IsNewSqlite_PWType);
                    }
                    dt.Dispose();
                }
                catch (Exception ex)
                {
                    // Passing BillName makes MessgeError write the failure to the error log as
                    // well as showing it.
                    MessgeError(context, ex, "", "", "读取服务器地址失败", true); //错误
                }
            }

            #endregion

            #region 错误信息回传
            /// <summary>
            /// Builds one message from the exception and ErrorStr, shows it on the UI thread when
            /// context is non-null and IsShow is true, and then, when _Title or BillName is
            /// non-empty, appends it to the GX_ErrorLog table in YSY005Log.db. Every failure inside
            /// is swallowed, so it never throws back to the caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void MessgeError(Context context, Exception ex1, string ErrorStr = "", string _Title = "", string BillName = "", bool IsShow = true)
            {
                try
                {
                    string S_MessgeString = "";
                    if (ex1 != null)
                    {
                        // Debug mode adds BillName and the stack trace, separated by CRLF, to the
                        // exception text.
                        if (Global_Variables.IsDebugState == true)
                        {
                            S_MessgeString = BillName + "\r\n" + ex1.Message + "\r\n" + ex1.StackTrace;
                        }
                        else
                        {
                            S_MessgeString = ex1.Message;
                        }
                    }
                    // A non-empty ErrorStr replaces the exception text completely, including any
                    // stack trace added above.
                    if (ErrorStr != "")
                    {
                        S_MessgeString = ErrorStr;
                    }

                    // A null context skips only the dialog; logging below still runs. GetPassWord
                    // and Get_DefValue rely on this by passing null with IsShow false to log
                    // without a dialog.
                    if (context != null)
                    {
                        if (IsShow == true)
                        {
                            try
                            {
                                String N_MessgeString = S_MessgeString; //复制，防止为空
                                // Timeout messages never produce a dialog, but they still reach
                                // the logging block.
                                if (N_MessgeString.Contains("Timeout expired") == false)
                                {
                                    // The cast to Activity occurs outside the lambda, so a
                                    // non-Activity context throws here and lands in the catch
                                    // block below, and no dialog appears. The open-DataReader case
                                    // uses two shared flags: if SqliteExe_IsTask is set, it is
                                    // cleared silently; otherwise the first occurrence sets
                                    // Activity_Request_Show, and later ones show a "data loading,
                                    // please wait" dialog.
                                    if (N_MessgeString.Contains("there is already an open DataReader associated with this Command"))
                                    {
                                        ((Activity)(context)).RunOnUiThread(() =>
                                        {
                                            if (Global_Variables.CommonVariable.SqliteExe_IsTask == true)
                                            {
                                                Global_Variables.CommonVariable.SqliteExe_IsTask = false;
                                            }
                                            else
                                            {
                                                if (Global_Variables.CommonVariable.Activity_Request_Show == true)
                                                {
                                                    new AlertDialog.Builder(context)
                                                        .SetTitle("错误提示")
                                                        .SetMessage("数据加载中，请稍后！")
                                                        .SetPositiveButton("确定", (ss, ee) => { })
                                                        .Show();
                                                }
                                                else
                                                {
                                                    Global_Variables.CommonVariable.Activity_Request_Show = true;
                                                }
                                            }
                                        });
                                        // Returning here skips the logging block, so
                                        // open-DataReader errors are never written to the log.
                                        return;
                                    }
                                    // Broken connections are reworded as "network communication
                                    // error" before the general dialog is shown.
                                    if (N_MessgeString.Contains("Connection broken"))
                                    {
                                        N_MessgeString = "网络通讯异常";
                                    }
                                    ((Activity)(context)).RunOnUiThread(() =>
                                    {


                                        // Only this exact server-stopped text triggers the
                                        // cleanup, which runs on the UI thread before the dialog
                                        // is built.
                                        if (N_MessgeString == "服务器错误，可能服务已经停止，请联系系统管理，谢谢！")
                                        {
                                            String[] DelSql = { "Delete From SystemMessageList ", //删除临时表 M_ID 为自编号 TableData 数据集编号(ws) UserId 用户名 machinecode 机器码 DateTime 时间 ErrNum 错误序号 ErrMessage 错误信息
                                                "Delete From SystemMessageTableList",
                                                "Delete From BillListchecklock",
                                                "Delete From BillDetailListchecklock",
                                                "DELETE FROM [OmniDeviceMsgList]",
                                                 "DROP TABLE ##Temporary_Base_Table"};

                                            // The statements run as one batch through the write
                                            // connection; its errors are handled by that call and
                                            // this catch, not shown here.
                                            Sqlite_ExecuteNonQuery(context, ConnectionType.SqliteConnWrite, DelSql, false, true, false, "");
                                        }

                                        // The title defaults to "error prompt". The exact
                                        // no-response text has its full stop changed to an
                                        // exclamation mark; any other text gets a list of likely
                                        // causes (network delay, network interruption) appended.
                                        if (Global_Variables.IsDebugState == false)
                                        {
                                            new AlertDialog.Builder(context)
                                                .SetTitle((_Title == "" ? "错误提示" : _Title))
                                                .SetMessage((N_MessgeString == "服务器没有响应。" ? "服务器没有响应！" : N_MessgeString + "\r\n可能原因：\r\n1、网络延迟\r\n2、网络中断"))
                                                .SetPositiveButton("确定", (EventHandler<Android.Content.DialogClickEventArgs>)null)
                                                .Show();
                                        }
                                        else
                                        {
                                            new AlertDialog.Builder(context)
                                                .SetTitle((_Title == "" ? "错误提示" : _Title))
                                                .SetMessage((N_MessgeString == "服务器没有响应。" ? "服务器没有响应！" : N_MessgeString + "\r\n可能原因：\r\n1、网络延迟\r\n2、网络中断"))
                                                .SetPositiveButton("确定", (EventHandler<Android.Content.DialogClickEventArgs>)null)
                                                .Show();
                                        }
                                    });
                                }
                            }
                            catch { }
                        }
                    }

                    // Logging needs a title or bill name and a non-empty message, so a call with
                    // neither is display-only.
                    if (_Title != "" || BillName != "")
                    {
                        if (S_MessgeString != "")
                        {
                            try
                            {
                                // The first time, this creates the log file and its table and
                                // leaves the new connection open in the shared static field for
                                // later calls.
                                if (!File.Exists(Global_Variables.CommonVariable.CE_FileAddress_Path + "YSY005Log.db"))
                                {

                                    SqliteConnection.CreateFile(Global_Variables.CommonVariable.CE_FileAddress_Path + "YSY005Log.db");
                                    Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(ReturnSqliteConnect_String("YSY005Log", "")); //错误日志影响程序速度，暂时客户端存储
                                    Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();
                                    SqliteCommand sqlite_Log = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                                    // M_ID is the key; the other columns are stored as text,
                                    // except IsPDA, which defaults to 0.
                                    sqlite_Log.CommandText = "Create table GX_ErrorLog([M_ID] AUTOINCREMENT primary key,[Android_Number] TEXT, [DateTime] TEXT, [BillName] TEXT, [TitleName] TEXT, [ErrorLog] Text,[SqlFileAdress] TEXT, [IsPDA] INT DEFAULT 0)";
                                    sqlite_Log.ExecuteNonQuery();
                                    sqlite_Log.Dispose();
                                }

                                // Covers a log file left from an earlier run when no connection
                                // exists yet in this process.
                                if (Global_Variables.DataBaseConnection.SqliteCon_Error_Log == null)
                                {
                                    Global_Variables.DataBaseConnection.SqliteCon_Error_Log = new SqliteConnection(ReturnSqliteConnect_String("YSY005Log", ""));
                                }

                                // The close comes first so that a broken connection is reset
                                // before reopening. Both failures are ignored; if the open still
                                // fails, the insert throws and the catch below drops the entry.
                                if (Global_Variables.DataBaseConnection.SqliteCon_Error_Log.State != ConnectionState.Open)
                                {
                                    try
                                    {
                                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Close();
                                    }
                                    catch { }
                                    try
                                    {
                                        Global_Variables.DataBaseConnection.SqliteCon_Error_Log.Open();
                                    }
                                    catch { }
                                }

                                SqliteCommand Sqlite_Log = new SqliteCommand("", Global_Variables.DataBaseConnection.SqliteCon_Error_Log);
                                Sqlite_Log.CommandText = "Insert Into GX_ErrorLog([Android_Number],[DateTime],[BillName],[TitleName],[ErrorLog],[SqlFileAdress],[IsPDA])Values(@Android_Number,@DateTime,@BillName,@TitleName,@ErrorLog,@SqlFileAdress,@IsPDA)";
                                Sqlite_Log.Parameters.Add("@Android_Number", System.Data.DbType.String).Value = Global_Variables.CommonVariable.Android_Number;
                                // Local time in a sortable text form, for example "2024-01-31
                                // 08:05:09"-style values.
                                Sqlite_Log.Parameters.Add("@DateTime", System.Data.DbType.String).Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                Sqlite_Log.Parameters.Add("@BillName", System.Data.DbType.String).Value = BillName;
                                Sqlite_Log.Parameters.Add("@TitleName", System.Data.DbType.String).Value = _Title;
                                Sqlite_Log.Parameters.Add("@ErrorLog", System.Data.DbType.String).Value = S_MessgeString;
                                Sqlite_Log.Parameters.Add("@SqlFileAdress", System.Data.DbType.String).Value = Global_Variables.CommonVariable.CE_FileAddress_Path;
                                // Stores 0 when System_IsPDA is true and 1 otherwise.
                                Sqlite_Log.Parameters.Add("@IsPDA", System.Data.DbType.String).Value = Global_Variables.CommonVariable.System_IsPDA == true ? 0 : 1;
                                Sqlite_Log.ExecuteNonQuery();
                                Sqlite_Log.Dispose();
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
            #endregion

            #region 返回账套的登录账号和密码
            /// <summary>
            /// Reverses SetPassWord. Each comma-separated integer has S subtracted and becomes one
            /// ASCII character. For example, "104,106" with S = 3 gives 101 and 103, which decode
            /// to "eg". Empty entries are skipped, so a trailing comma is harmless.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string GetPassWord(string _str, Int32 S)
            {
                string s = "";
                try
                {
                    string[] s1 = _str.Split(',');
                    for (int i = 0; i < s1.Length; i++)
                    {
                        if (s1[i].ToString() != "")
                        {
                            // A non-numeric entry throws here; the characters decoded so far are
                            // returned and the error is logged without a dialog.
                            string l1 = Chr(Convert.ToInt32(s1[i]) - S);
                            s = s + System.Convert.ToString(l1);
                        }
                    }
                }
                catch (Exception e)
                {
                    MessgeError(null, e, "", "转换失败！", _str, false);
                }
                return s;
            }

            #endregion

            #region 设置账套信息
            /// <summary>
            /// Shifts each character's ASCII code up by S and joins the codes with commas. For
            /// example, "eg" with S = 3 gives "104,106". Empty input returns "".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string SetPassWord(string _Str, Int32 S)
            {
                string s = "";
                try
                {
                    for (int i = 0; i < _Str.Length; i++)
                    {
                        // ASCIIEncoding turns any non-ASCII character into '?' (63), so such
                        // characters do not survive a round trip through GetPassWord.
                        int k = Asc(_Str[i].ToString()) + S;
                        if (s == "")
                        {
                            s = k.ToString();
                        }
                        else
                        {
                            s = s + "," + k.ToString();
                        }
                    }

                }
                catch (Exception e)
                {
                    MessgeError(null, e, "", "转换失败！", _Str, false);
                }

                return s;

            }

            /// <summary>
            /// 将ASCII码转换为字符
            /// </summary>
            /// <param name="asciiCode">ASCII码值(0-255)</param>
            /// <returns>字符</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Chr(int asciiCode)
            {
                // The byte cast wraps values to 0–255, and ASCIIEncoding decodes anything above
                // 127 as '?'.
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                return asciiEncoding.GetString(byteArray);
            }
            /// <summary>
            /// 将字符转换为ASCII码
            /// </summary>
            /// <param name="character">需要转换的字符</param>
            /// <returns>编码</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int Asc(string character)
            {
                // Exactly one character is required; anything else throws, which SetPassWord
                // catches and logs.
                if (character.Length == 1)
                {
                    System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                    int intAsciiCode = asciiEncoding.GetBytes(character)[0];
                    return (intAsciiCode);
                }
                else
                {
                    throw new Exception("Character is not valid.");
                }

            }

            #endregion

            #region MD5加密算法
            /// <summary>
            /// Hashes the ASCII bytes of strSource. Code 16 returns the 16 hex characters for
            /// digest bytes 4–11, which are characters 8–23 of the full form; any other Code
            /// returns all 32. On failure the input is returned unchanged, so callers cannot tell a
            /// hash from an error.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string MD5(string strSource, Int16 Code)
            {
                try
                {
                    System.Text.ASCIIEncoding asciiEnc = new System.Text.ASCIIEncoding();
                    byte[] byteSource = asciiEnc.GetBytes(strSource);
                    //创建MD5加密服务提供程序
                    System.Security.Cryptography.HashAlgorithm HashMD5 = System.Security.Cryptography.CryptoConfig.CreateFromName("MD5") as System.Security.Cryptography.HashAlgorithm;
                    byte[] pwdToHash = HashMD5.ComputeHash(byteSource);
                    string strXof;
                    strXof = "";
                    if (Code == 16)
                    {
                        //取字节数组中第5到12个元素，转换为16进制表示格式
                        for (int i = 4; i <= 11; i++)
                        {
                            // Base-16 conversion drops leading zeros, so padding turns, for
                            // example, "a" into "0a" and keeps every byte at two characters.
                            strXof += System.Convert.ToString(pwdToHash[i], 16).PadLeft(2, '0').ToLower();
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= 15; i++)
                        {
                            strXof += System.Convert.ToString(pwdToHash[i], 16).PadLeft(2, '0').ToLower();
                        }
                    }
                    return strXof;
                }
                catch
                {
                    // Covers failures such as a null input or MD5 being unavailable.
                    return strSource;
                }
            }
            #endregion

            #region 把窗口的按钮转到 DB X为-100时，使用系统设置的字体大小，其它自定义的字体大小
            /// <summary>
            /// A positive size is scaled by two thirds, divided by the density coefficient, and
            /// increased by 1 when the coefficient exceeds 1. For example, 30 with coefficient 2
            /// gives 20, then 10, then 11. Zero or negative sizes come back unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static float TextSize_PX_TO_DB(float Size)
            {
                if (Size > 0)
                {
                    float F_Size = (Size * 2 / 3) / (float)Global_Variables.CommonVariable.Android_ScreenDensity_Coefficient;

                    if (Global_Variables.CommonVariable.Android_ScreenDensity_Coefficient > 1)
                    {
                        F_Size = F_Size + 1;
                    }

                    return F_Size;
                }
                else
                {
                    return Size;
                }
            }
            /// <summary>
            /// 把窗口的按钮、字体全部转为大小
            /// </summary>
            /// <param name="M_View"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReSetView_TextSize(Android.Views.ViewGroup M_View, int AddSize = -100)
            {
                // The Android TextSize getter reports pixels while the setter takes scaled units,
                // which is why each size passes through TextSize_PX_TO_DB. Running this twice on
                // the same tree applies the offset and scaling again. An AddSize of -100 means
                // "use System_TextSize".
                try
                {
                    if (M_View == null) return;

                    int FormTextSize = Global_Variables.CommonVariable.System_TextSize;

                    if (AddSize != -100)
                    {
                        FormTextSize = AddSize;
                    }

                    for (int i = 0; i < M_View.ChildCount; i++)
                    {
                        var aChild = M_View.GetChildAt(i);
                        // The type name must match exactly, so subclasses and other container
                        // types fall to the default branch and are left unchanged.
                        string _type = aChild.GetType().ToString();
                        switch (_type)
                        {
                            case "Android.Widget.Button":
                                {
                                    ((Button)aChild).TextSize = TextSize_PX_TO_DB(((Button)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.EditText":
                                {
                                    ((EditText)aChild).TextSize = TextSize_PX_TO_DB(((EditText)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.TextView":
                                {
                                    ((TextView)aChild).TextSize = TextSize_PX_TO_DB(((TextView)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.CheckBox":
                                {
                                    ((CheckBox)aChild).TextSize = TextSize_PX_TO_DB(((CheckBox)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.RadioButton":
                                {
                                    ((RadioButton)aChild).TextSize = TextSize_PX_TO_DB(((RadioButton)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.ToggleButton":
                                {
                                    ((ToggleButton)aChild).TextSize = TextSize_PX_TO_DB(((ToggleButton)aChild).TextSize + FormTextSize);
                                    break;
                                }
                            case "Android.Widget.LinearLayout":
                                {
                                    // The offset is passed down. With the sentinel, the child call
                                    // rereads System_TextSize and gets the same value.
                                    if (AddSize != -100)
                                    {
                                        ReSetView_TextSize((Android.Views.ViewGroup)aChild, AddSize);
                                    }
                                    else
                                    {
                                        ReSetView_TextSize((Android.Views.ViewGroup)aChild);
                                    }
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
                catch
                {
                }
            }


            #endregion

            #region 判断WIFI和3G是否已经打开了RFID
            /// <summary>
            /// Returns false only when the bypass parameter is not "1", the device is not a PDA,
            /// WiFi is off, and the configured count query returns less than 1. Every other
            /// outcome, including any exception, returns true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            //判断WIFI和3G是否已经打开
            public static bool IsWifi_3G_OpenBill(Context context)
            {
                try
                {
                    if (Get_DefValue("RFID_Is_In_WIFI").ToString().Trim() == "1")//不判断是否在wifi环境中
                    {
                        return true;
                    }


                    if (Global_Variables.CommonVariable.System_IsPDA == false)
                    {
                        if (IsWifi(context) == false)//如果没有打开WIFI时，先检测3G是否已经打开
                        {
                            // DefaultFrm_storeSql is placed directly after "From", so it must hold
                            // a table name or a bracketed subquery.
                            if (Convert.ToInt32(Sqlite_ExecuteScalar(context, ConnectionType.NULL, @"Select Count(*)as Num From " + Global_Variables.CommonVariable.DefaultFrm_storeSql + @"	", false, 60, false, true)) < 1)
                            {
                                return false;
                            }
                        }
                    }
                }
                catch { }
                return true;
            }

            #endregion

            #region 根据作业名称获取权限

            /// <summary>
            /// Returns the first row of BillMessage_Table whose BillType equals FunName, or null. A
            /// null name is treated as empty. Errors such as a missing table are logged without a
            /// dialog and also give null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static DataRow Open_Bill(string FunName)
            {
                try
                {
                    // Single quotes are doubled for the DataTable.Select expression, so "A'B"
                    // becomes 'A''B' and cannot break the filter.
                    DataRow[] Dr = Global_Variables.CommonVariable.BillMessage_Table.Select("BillType = '" + (FunName ?? "").Replace("'", "''") + "'");

                    if (Dr.Length > 0)
                    {
                        return Dr[0];
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "权限查询出错！", FunName, false);
                    return null;
                }
            }
            #endregion

            #region 查询作业的权限
            /// <summary>
            /// Unknown jobs and any exception return def; a found job is allowed only when
            /// IsDisplay reads as "True".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool FunctionRoot(string FunName, bool def = false)
            {
                try
                {
                    DataRow _BillMessageRow = Open_Bill(FunName); //查询作业

                    if (_BillMessageRow == null)
                    {
                        return def;
                    }
                    else
                    {
                        // A boolean column gives "True" or "False"; DBNull gives "" and therefore
                        // denies access.
                        if (_BillMessageRow["IsDisplay"].ToString() != "True")
                        {
                            return false;
                        }
                        return true;
                    }
                }
                catch
                {
                    return def;
                }
            }
            #endregion

            #region 获取默认参数
            /// <summary>
            /// 读取基础参数配置（读取XML中基础参数配置，传入参数如：Get_DefValue("RFID_Machinecode ")）
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Get_DefValue(String _Name)
            {
                // 返回XML中的参数值
                try
                {
                    // A linear scan over the preset-parameter table returns ParamDefaultValue from
                    // the first row that matches both this machine's OpenID and the name. A
                    // missing name returns "". A missing table throws, which is logged without a
                    // dialog and also returns "". Callers such as IsWifi_3G_OpenBill trim the
                    // result before comparing it.
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows.Count > 0)
                    {
                        for (int i = 0; i < Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows.Count; i++)
                        {
                            if (Global_Variables.CommonVariable.OpenID == Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["Machinecode"].ToString())
                            {
                                if (_Name == Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["ParameterName"].ToString())
                                {
                                    return Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["ParamDefaultValue"].ToString();
                                }
                            }
                        }
                    }
                    return "";
                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "预定值读取失败！", _Name, false);
                    return "";
                }
            }
            /// <summary>
            /// Uses the same scan as Get_DefValue, but returns the row's M_ID instead of its value,
            /// so a caller can identify which preset row matched.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Get_DefValue_ID(String _Name)
            {
                // 返回XML中的参数值
                try
                {
                    if (Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows.Count > 0)
                    {
                        for (int i = 0; i < Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows.Count; i++)
                        {
                            if (Global_Variables.CommonVariable.OpenID == Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["Machinecode"].ToString())
                            {
                                if (_Name == Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["ParameterName"].ToString())
                                {
                                    return Global_Variables.CommonVariable.DataSet_XML_Message.Tables["工作站预设参数列表"].Rows[i]["M_ID"].ToString();
                                }
                            }
                        }
                    }
                    return "";
                }
                catch (Exception ex)
                {
                    MessgeError(null, ex, "", "预定值读取失败！", _Name, false);
                    return "";
                }
            }
            #endregion
        }
    }
}
