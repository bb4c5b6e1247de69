/*
 * Shared static helpers nested in Global_Variables for network reachability checks, parsing a
 * column display spec, and running SQL against local SQLite databases and a SQL Server connection.
 * Each public SQLite entry point calls a private worker that picks a connection from
 * Global_Variables.DataBaseConnection by ConnectionType, opens it if closed, optionally rewrites
 * the SQL with Difference.Transformation, runs it, and passes results back through ref parameters.
 * The SQL Server helpers first rebuild empty or placeholder connection strings. On a failure they
 * check the network, and when Error_RetSetSql recognises the message they reset the connection and
 * retry once. Failures are reported through MessgeError instead of thrown, so callers see null, -1
 * or an empty table rather than exceptions.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Mono.Data.Sqlite;
using System.Data.SqlClient;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Media;
using Android.Net;
using Android.Telephony;
using Android.Graphics;
using Android.Util;
using Android.Bluetooth;

using Java.Lang;
using Java.Net;
using Java.IO;
using Java.Util;
using Java.Text;


using Newtonsoft.Json;

using ZXing;


namespace FentaRix
{
    public partial class Global_Variables
    {
        //共用函數集
        public partial class FunctionSet
        {
            /// <summary>
            /// 以Socket連線測試IP與Port
            /// </summary>
            /// <param name="IP">IP Address</param>
            /// <param name="Port">Port</param>
            /// <param name="IsPing_State">連線結果</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Ping_Socket(string IP, string Port, ref bool IsPing_State)
            {
                // The socket is created before the try so the catch block can still close and
                // dispose it when address parsing or the connect step throws.
                Java.Net.Socket sock = new Java.Net.Socket();

                try
                {
                    InetSocketAddress isa = new InetSocketAddress(IP, System.Convert.ToInt32(Port));

                    // Connect waits at most 4000 ms. A refusal, a timeout, an unresolvable host or
                    // a non-numeric Port (Convert.ToInt32 throws) all land in the catch and leave
                    // IsPing_State false.
                    sock.Connect(new InetSocketAddress(IP, System.Convert.ToInt32(Port)), 4000);

                    // On success the socket is closed and released before the flag is set, so the
                    // poller in Ping_IP only sees true once cleanup has run.
                    sock.Close();
                    sock.Dispose();
                    sock = null;
                    IsPing_State = true;
                }
                catch
                {
                    // Close and Dispose are guarded separately so a failure in one still lets the
                    // other run, and no exception ever leaves this method.
                    try
                    {
                        sock.Close();
                    }
                    catch { }

                    try
                    {
                        sock.Dispose();
                        sock = null;
                    }
                    catch { }

                    // The worker reports through the ref flag because Ping_IP polls that flag
                    // instead of waiting for the task.
                    IsPing_State = false;
                }
            }

            /// <summary>
            /// PING IP Address
            /// </summary>
            /// <param name="IP">IP Address</param>
            /// <param name="Port">Port:有Port 執行Ping Port 沒有Port 執行Ping IP</param>
            /// <returns></returns>
            public static bool Ping_IP(string IP, string Port, bool IsOnLing = false)
            {
                string PingIP_Address = IP;

                try
                {
                    // When IsOnLing is false on a device flagged as PDA, reachability is assumed
                    // and no traffic is sent. Pass IsOnLing true to force a real check there.
                    if ((IsOnLing == false) && (CommonVariable.System_IsPDA))
                    {
                        return true;
                    }

                    #region  非同步處理PING位置

                    bool IsPing_State = false;

                    // A non-empty Port selects a TCP connect test to IP:Port. An empty Port runs
                    // the system ping command against the address alone.
                    if (Port != "")
                    {
                        IsPing_State = false;

                        // The connect runs on a task so this thread can poll with its own
                        // deadline. The lambda captures the local IsPing_State and passes it by
                        // ref, so the worker's write lands in this method's variable.
                        Task.Factory.StartNew(() =>
                        {
                            Ping_Socket(IP, Port, ref IsPing_State);
                        });


                        // The loop makes 40 checks 100 ms apart, about 4 seconds, matching the
                        // socket's 4000 ms connect timeout. Example: a connect that completes
                        // after 1.25 s is seen at the 13th check and breaks the loop early.
                        for (int i = 0; i < 40; i++)
                        {
                            if (IsPing_State)
                            {
                                break;
                            }
                            else
                            {
                                Thread.Sleep(100);
                            }
                        }

                        // The task is never awaited. If it is still connecting when polling ends,
                        // false is returned and the task finishes on its own, and its later write
                        // no longer affects the result.
                        return IsPing_State;
                    }
                    else
                    {
                        //調用終端的Ping命令
                        Java.Lang.Process p = Runtime.GetRuntime().Exec(new string[] { "ping", "-c", "1", PingIP_Address });
                        // The process output is read line by line until the stream ends, so ping
                        // has finished writing before WaitFor is called.
                        Java.IO.BufferedReader buf = new BufferedReader(new InputStreamReader(p.InputStream));
                        Java.Lang.StringBuffer returnStringBuffer = new Java.Lang.StringBuffer();
                        string input = "";

                        while ((input = buf.ReadLine()) != null)
                        {
                            returnStringBuffer.Append(input);
                        }

                        // An exit code of 0 from ping counts as reachable. Any other code falls
                        // through to the final return false.
                        if (p.WaitFor() == 0)
                        {
                            return true;
                        }
                    }

                    #endregion
                }
                catch (System.Exception Err)
                {
                    // Exceptions are logged with a null context and display off, and the method
                    // then returns false.
                    MessgeError(null, Err, "", "Ping_IP", IP, false);
                }

                return false;
            }




            /// <summary>
            /// 確認是否連線中, false:無連線
            /// </summary>
            /// <param name="mContext"></param>
            /// <returns></returns>
            /// <description>更新記錄 2021.07.25 上線</description>
            public static bool IsWifi(Context mContext)
            {
                // Returns true only when there is an active network whose type name is exactly
                // "WIFI". Mobile data, no active network, or any exception such as a null context
                // all give false.
                try
                {
                    ConnectivityManager connectivityManager = (ConnectivityManager)mContext.GetSystemService((Context.ConnectivityService));
                    NetworkInfo activeNetInfo = connectivityManager.ActiveNetworkInfo;
                    if (activeNetInfo != null && activeNetInfo.TypeName == "WIFI")
                    {
                        return true;
                    }
                }
                catch { }
                return false;
            }

            /// <summary>
            /// 取可重覆展示的欄位
            /// <para>主要利用來解析SQL共用 顯示 顯示順序 型態 預設值</para>
            /// <para>co_Code/1/0/string/0/1&co_Name/1/0/string/0/0</para>
            /// <para>0:可否顯示 年=0 月=0 日=0 公曆=0</para>
            /// <para>1:資料驗証 年=0 月=0 日=0  公曆=0 </para>
            /// <para>2:農曆 年=0 月=0 日=0  公曆=0 </para>
            /// <para>3:Trigger 記錄</para>
            /// <para>4:記錄最後一次結果 正常出現 請在程式碼確認</para>
            /// </summary>
            /// <param name="_Value"></param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static List<string> Get_ShowColumnList(Context context, string _Value,bool IsALLShow=false)
            {
                // Each group in _Value is separated by '&' and holds items separated by ','.
                // Example: "a/1/0/string/0/1,b/1/0/string/0/0&c" gives ["a/1/0/string/0/1", "c"].
                // Item a has six '/' parts with a sixth part of "1" and is kept. Item b has a
                // sixth part of "0" and is dropped unless IsALLShow is true. Item c is not six
                // parts and always passes.
                List<string> ShowColumnList = new List<string>();

                try
                {
                    // A null _Value makes Split throw. The catch then logs with display on and
                    // returns whatever list was built so far, here an empty one.
                    foreach (string ShowColumnCRow in _Value.Split('&'))
                    {
                        string[] ShowColumnC = (ShowColumnCRow).ToString().Split(',');
                        string ShowColumnData = "";

                        for (int i = 0; i < ShowColumnC.Length; i++)
                        {
                            string[] ShowColumnO = (ShowColumnC[i]).ToString().Split('/');

                            // Only items with exactly six '/'-separated parts are filtered by
                            // their last field. Items of any other shape are copied through
                            // unfiltered.
                            if (ShowColumnO.Length == 6)
                            {
                                if (((ShowColumnO[5]).ToString() == "1") || (IsALLShow == true))
                                {
                                    if (ShowColumnData == "")
                                    {
                                        ShowColumnData = (ShowColumnC[i]).ToString();
                                    }
                                    else
                                    {
                                        ShowColumnData += "," + ((ShowColumnC[i]).ToString());
                                    }
                                }
                            }
                            else
                            {
                                if (ShowColumnData == "")
                                {
                                    ShowColumnData = (ShowColumnC[i]).ToString();
                                }
                                else
                                {
                                    ShowColumnData += "," + ((ShowColumnC[i]).ToString());
                                }
                            }
                        }

                        // A group whose items were all filtered out contributes nothing, so the
                        // list can be shorter than the number of '&' groups.
                        if (ShowColumnData != "")
                        {
                            ShowColumnList.Add(ShowColumnData);
                        }
                    }
                }
                catch (System.Exception Err)
                {
                    //2021/01/02 修改 錯誤選訊
                    MessgeError(context, Err, "", "", "Get_ShowColumnList", true);
                }

                return ShowColumnList;
            }

            /// <summary>
            /// 更新DataRow
            /// </summary>
            /// <param name="_SqliteConn"></param>
            /// <param name="SaveRow"></param>
            /// <param name="_TableName"></param>
            /// <param name="Filer"></param>
            /// <returns></returns>
            /// <description>更新記錄 2021.06.08 上線</description>
            public static bool Sqlite_UpdateDataRow(Context context, SqliteConnection _SqliteConn, DataRow SaveRow, string _TableName, string Filer)
            {
                // A null connection falls back to the shared main SQLite connection. It is opened
                // if closed and left open afterwards.
                if (_SqliteConn == null)
                {
                    _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                }

                if (_SqliteConn.State == ConnectionState.Closed)
                {
                    _SqliteConn.Open();
                }

                SqliteCommand sqlCommand = new SqliteCommand("", _SqliteConn);
                // The transaction begins outside the try, so a failure to open or begin propagates
                // to the caller instead of being logged.
                sqlCommand.Transaction = _SqliteConn.BeginTransaction();

                string SqlInject_SetData = "";

                try
                {
                    sqlCommand.Parameters.Clear();

                    // For each column this appends Right_Surround + name + "'=@" + name and adds a
                    // matching parameter through SetSqliteParameters. Example: columns id and name
                    // give Right_Surround+"id'=@id,"+Right_Surround+"name'=@name". Columns whose
                    // type name equals image[] ignoring case are skipped.
                    for (int i = 0; i < SaveRow.Table.Columns.Count; i++)
                    {
                        if ((SaveRow.Table.Columns[i].DataType.Name.ToUpper() != "image[]".ToUpper()) && (SaveRow.Table.Columns[i].DataType.Name.ToUpper() != "image[]".ToUpper()))
                        {
                            //2021/01/11 修改
                            if (SqlInject_SetData == "")
                            {
                                SqlInject_SetData = Right_Surround + SaveRow.Table.Columns[i].ColumnName + "'=@" + SaveRow.Table.Columns[i].ColumnName;
                            }
                            else
                            {
                                SqlInject_SetData += "," + Right_Surround + SaveRow.Table.Columns[i].ColumnName + "'=@" + SaveRow.Table.Columns[i].ColumnName;
                            }
                            SetSqliteParameters(sqlCommand, SaveRow.Table.Columns[i].ColumnName, SaveRow.Table.Columns[i].DataType.Name, SaveRow[i], "", false);
                        }
                    }


                    // Filer is appended directly after "where" with no space, so it must start
                    // with one, and it is inserted as raw SQL. Every non-skipped column of the row
                    // is written to every row Filer matches.
                    sqlCommand.CommandText = "update " + _TableName + " set " + SqlInject_SetData + " where" + Filer;
                    sqlCommand.ExecuteNonQuery();

                    // Commit then dispose. True is returned even when no row matched the filter,
                    // because the affected-row count is not checked.
                    sqlCommand.Transaction.Commit();
                    sqlCommand.Dispose();

                    return true;
                }
                catch (System.Exception Err)
                {
                    // The rollback undoes the statement. The error is logged without display and
                    // false is returned.
                    sqlCommand.Transaction.Rollback();
                    sqlCommand.Dispose();

                    MessgeError(context, Err, "", "Sqlite_UpdateDataRow", _TableName, false);
                    return false;
                }
            }


            /// <summary>
            /// 取代SQL 特殊字元 [Character: Full-width] 20200819 modify 
            /// </summary>
            /// <description>更新記錄 2021.07.20 上線</description>
            private static string Re_SqlCharacter(string _SqlData)
            {
                try
                {
                    // The first step swaps Verification_CharacterD for Verification_Character.
                    // Quotes then become concatenations with char(39) and char(34), for example
                    // O'Neil turns into O'+char(39)+'Neil, and each "]" becomes "];".
                    _SqlData = _SqlData.Replace(CommonVariable.SET_DATA.Verification_CharacterD, CommonVariable.SET_DATA.Verification_Character);

                    _SqlData = _SqlData.Replace("\'", "\'+char(39)+\'");
                    _SqlData = _SqlData.Replace("\"", "\"+char(34)+\"");
                    _SqlData = _SqlData.Replace("]", "];");
                    _SqlData = _SqlData.Replace("]]", "];];");
                }
                catch { }

                // When any Replace throws, as with a null input, the value reached so far is
                // returned.
                return _SqlData;
            }

            /// <summary>
            /// Hands a SQL Server statement on as written: its brackets and other characters stay unchanged.
            /// </summary>
            /// <description>更新記錄 2021.07.20 上線</description>
            private static string Re_SqlCharacter_PDA(string _SqlData)
            {
                // Both SQL Server fill helpers pass every statement through here before building
                // the adapter, so a change here alters every query they send.
                return _SqlData;
            }


            /// <summary>
            /// 等待讀取資料時間
            /// </summary>
            /// <param name="context"></param>
            /// <param name="WaitTime">等待秒數</param>
            /// <param name="IsProgress">啟動等待元件</param>
            /// <param name="IsFinish">是否已讀取完成</param>
            /// <description>更新記錄 2021.04.09 上線</description>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Wait_ExecuteState(Context context, int WaitTime, bool IsProgress, ref bool IsFinish)
            {
                // WaitTime is in seconds and is converted to 10 ms ticks. Example: 60 becomes 6000
                // ticks, about 60 seconds. IsFinish is passed by ref and must be set by another
                // thread, because it is only read here.
                int k = 0;
                WaitTime = WaitTime * 100;

                //判斷目前讀取狀態是否已讀取完成
                //如果沒有讀取完成 延遲10毫秒
                while (k < WaitTime)
                {
                    if (IsFinish == true)
                    {
                        break;
                    }
                    else
                    {
                        k++;
                        Java.Lang.Thread.Sleep(10);

                        // The wait dialog appears only once, at the 200th tick (about 2 s), and
                        // only when IsProgress is set and no dialog exists yet. Operations that
                        // finish sooner never show it.
                        if (k == 200)
                        {
                            //啟動等待元件
                            if (IsProgress == true)
                            {
                                try
                                {
                                    // context is cast to Activity so the dialog can be posted to
                                    // the UI thread. A non-Activity context throws and the catch
                                    // swallows it.
                                    if (Global_Variables.CommonVariable.Show_WaitDialog == null)
                                    {
                                        ((Activity)context).RunOnUiThread(() =>
                                        {
                                            Show_WaitDialogMsg(context, "處理中!!");
                                        });
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                //判斷是否啟用始讀取等待元件
                if (IsProgress == true)
                {
                    // After the loop, whether it ended by finishing or by timeout, any existing
                    // wait dialog is hidden on the UI thread.
                    try
                    {
                        if (Global_Variables.CommonVariable.Show_WaitDialog != null)
                        {
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                Hide_WaitDialogMsg();
                            });
                        }
                    }
                    catch
                    {
                    }
                }
            }


            /// <summary>
            /// 取得本機SQLLite資料
            /// </summary>
            /// <param name="context"></param>
            /// <param name="ConsType">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <description>更新記錄 2021.04.09 上線</description>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Sqlite_ExecuteFillData(Context context, ConnectionType ConsType, string SelectSqlStr, bool IsShowError, string _TableName, ref DataTable myDataTable, ref bool sqlite_State, bool IsDiff = true)
            {
                // The ConnectionType values map to shared connections, and NULL and SqliteConn
                // both select the main one. Any other value leaves the connection null, so the
                // State check throws and the catch logs the error.
                try
                {
                    Mono.Data.Sqlite.SqliteConnection _SqliteConn_ = null;

                    if (ConsType == ConnectionType.NULL)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteConn;
                    }

                    if (ConsType == ConnectionType.SqliteConn)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteConn;
                    }
                    if (ConsType == ConnectionType.Error_Log)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteCon_Error_Log;
                    }
                    if (ConsType == ConnectionType.SqliteConnInfo)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteConnInfo;
                    }
                    if (ConsType == ConnectionType.SqliteConnPrint)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteConnPrint;
                    }
                    if (ConsType == ConnectionType.SqliteConnXML)
                    {
                        _SqliteConn_ = Global_Variables.DataBaseConnection.SqliteConnXML;
                    }

                    // The connection is opened only when closed and is never closed here, so the
                    // shared connection stays open for later calls.
                    if (_SqliteConn_.State == ConnectionState.Closed)
                    {
                        _SqliteConn_.Open();
                    }


                    //新增日期格式處理
                    if (IsDiff == true)
                    {
                        // Transformation rewrites the SQL before it runs, described in the code as
                        // date-format handling. Pass IsDiff false to send the text unchanged.
                        SelectSqlStr = AndroidSystem.SoftCode.Difference.Transformation(SelectSqlStr);
                    }


                    Mono.Data.Sqlite.SqliteDataAdapter adapter = new Mono.Data.Sqlite.SqliteDataAdapter(SelectSqlStr, _SqliteConn_);
                    // Fill adds rows to the table the caller passed in. Sqlite_ExecuteFill always
                    // supplies a new DataTable, so each query starts empty.
                    adapter.Fill(myDataTable); //取得實際計數

                    if (_TableName != "")
                    {
                        myDataTable.TableName = _TableName;
                    }

                    adapter.Dispose(); //釋放記憶體


                    // sqlite_State is set true on both the success and the failure path. It marks
                    // that the worker has finished, not that it succeeded.
                    sqlite_State = true;
                }
                catch (System.Exception Err)
                {
                    try
                    {
                        MessgeError(context, Err, "", "Sqlite_ExecuteFill", SelectSqlStr, IsShowError);
                    }
                    catch
                    {
                    }

                    // After a logged failure the caller's table keeps whatever Fill had loaded
                    // before the exception, usually nothing.
                    sqlite_State = true;
                }
            }

            /// <summary>
            /// 取得本機SQLLite資料
            /// </summary>
            /// <param name="context"></param>
            /// <param name="ConnType">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <param name="IsShowError">是否要顯示錯誤訊息</param>
            /// <param name="_TableName"></param>
            /// <param name="WaitTime"></param>
            /// <param name="IsProgress">進度條</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static DataTable Sqlite_ExecuteFill(Context context, ConnectionType ConnType, string SelectSqlStr, bool IsShowError = true, string _TableName = "", int WaitTime = 60, bool IsProgress = false, bool IsDiff = true)
            {
                // Returns null when AndroidPDA_Name reports false, after showing an error.
                // Otherwise it returns a table that is empty when the query failed, so callers
                // must handle both null and empty results.
                DataTable myDataTable = new DataTable();

                bool ExecuteFill = false;

                try
                {
                    if (Global_Variables.AndroidPDA_Name() == false)
                    {
                        Global_Variables.FunctionSet.MessgeError(context, null, "不具備處理資料的能力.", "", "", true);
                        return null;
                    }

                    // The worker runs synchronously on the calling thread and handles SQL errors
                    // itself, so a failure normally shows up as an empty table rather than
                    // reaching this catch.
                    Sqlite_ExecuteFillData(context, ConnType, SelectSqlStr, IsShowError, _TableName, ref myDataTable, ref ExecuteFill, IsDiff);

                    return myDataTable;
                }
                catch (System.Exception Err)
                {
                    MessgeError(context, Err, "", "Sqlite_ExecuteFill", SelectSqlStr, IsShowError);

                    return myDataTable;
                }
            }


            /// <summary>
            /// 用來執行Sqlite_ExecuteScalar 執行SQL命令，返回第一個欄位值
            /// </summary>
            /// <param name="b"></param>
            /// <param name="ConType"></param>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsShowError"></param>
            /// <param name="_value"></param>
            /// <param name="sqlite_State"></param>
            /// <param name="IsDiff"></param>
            /// <description>更新記錄 2021.04.09 上線</description>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Sqlite_ExecuteScalarData(Context b, ConnectionType ConType, string SelectSqlStr, bool IsShowError, ref object _value, ref bool sqlite_State, bool IsDiff = true)
            {
                // Connection selection, open-if-closed and the optional Transformation step follow
                // the same rules as the fill worker.
                try
                {
                    Mono.Data.Sqlite.SqliteConnection _SqliteConn = null;

                    if (ConType == ConnectionType.NULL)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                    }

                    if (ConType == ConnectionType.SqliteConn)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                    }
                    if (ConType == ConnectionType.Error_Log)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteCon_Error_Log;
                    }
                    if (ConType == ConnectionType.SqliteConnInfo)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnInfo;
                    }
                    if (ConType == ConnectionType.SqliteConnPrint)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnPrint;
                    }
                    if (ConType == ConnectionType.SqliteConnXML)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnXML;
                    }

                    if (_SqliteConn.State == ConnectionState.Closed)
                    {
                        _SqliteConn.Open();
                    }

                    if (IsDiff == true)
                    {
                        SelectSqlStr = AndroidSystem.SoftCode.Difference.Transformation(SelectSqlStr);
                    }


                    SqliteCommand sqlCommand = new SqliteCommand(SelectSqlStr, _SqliteConn);

                    // ExecuteScalar yields the first column of the first row. Under ADO.NET that
                    // is null when there are no rows and DBNull when the value is SQL NULL.
                    _value = sqlCommand.ExecuteScalar();


                    sqlCommand.Dispose();
                    sqlCommand = null;

                    sqlite_State = true;
                }
                catch (System.Exception Err)
                {
                    try
                    {
                        MessgeError(b, Err, "", "Sqlite_ExecuteScalar", SelectSqlStr, IsShowError);
                    }
                    catch
                    {
                    }

                    // Completion is flagged even on failure, and _value keeps whatever it held
                    // before, which is null as passed by Sqlite_ExecuteScalar.
                    sqlite_State = true;
                }
            }

            /// <summary>
            /// 執行SQL命令，返回第一個欄位值
            /// </summary>
            /// <param name="context"></param>
            /// <param name="ConnType">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <param name="IsShowError">是否要顯示錯誤訊息</param>
            /// <param name="WaitTime"></param>
            /// <param name="IsProgress">啟動進度條</param>
            /// <param name="IsDiff">調整日期格式</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static object Sqlite_ExecuteScalar(Context context, ConnectionType ConnType, string SelectSqlStr, bool IsShowError = true, int WaitTime = 60, bool IsProgress = false, bool IsDiff = true)
            {
                // Returns null both on error and when the query returns no rows, so the two cases
                // cannot be told apart from the result alone.
                object _value = null;

                bool ExecuteScalar = false;

                try
                {
                    Sqlite_ExecuteScalarData(context, ConnType, SelectSqlStr, IsShowError, ref _value, ref ExecuteScalar, IsDiff);

                    return _value;
                }
                catch (System.Exception Err)
                {
                    MessgeError(context, Err, "", "Sqlite_ExecuteScalar", SelectSqlStr, IsShowError);

                    return _value;
                }
            }

            /// <summary>
            /// 執行SQL命令，返回影響的行數
            /// </summary>
            /// <param name="b"></param>
            /// <param name="ConnType"></param>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsShowError"></param>
            /// <param name="_value"></param>
            /// <param name="sqlite_State"></param>
            /// <param name="IsDiff"></param>
            /// <description>更新記錄 2021.04.09 上線</description>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static void Sqlite_ExecuteNonQueryData(Context b, ConnectionType ConnType, string SelectSqlStr, bool IsShowError, ref int _value, ref bool sqlite_State, bool IsDiff = true)
            {
                try
                {
                    Mono.Data.Sqlite.SqliteConnection _SqliteConn = null;

                    if (ConnType == ConnectionType.NULL)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                    }

                    if (ConnType == ConnectionType.SqliteConn)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConn;
                    }
                    if (ConnType == ConnectionType.Error_Log)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteCon_Error_Log;
                    }
                    if (ConnType == ConnectionType.SqliteConnInfo)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnInfo;
                    }
                    if (ConnType == ConnectionType.SqliteConnPrint)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnPrint;
                    }
                    if (ConnType == ConnectionType.SqliteConnXML)
                    {
                        _SqliteConn = Global_Variables.DataBaseConnection.SqliteConnXML;
                    }

                    if (_SqliteConn.State == ConnectionState.Closed)
                    {
                        _SqliteConn.Open();
                    }

                    if (IsDiff == true)
                    {
                        SelectSqlStr = AndroidSystem.SoftCode.Difference.Transformation(SelectSqlStr);
                    }


                    SqliteCommand sqlCommand = new SqliteCommand(SelectSqlStr, _SqliteConn);

                    // ExecuteNonQuery returns the number of rows changed by the statement.
                    _value = sqlCommand.ExecuteNonQuery();

                    sqlCommand.Dispose();
                    sqlCommand = null;

                    sqlite_State = true;
                }
                catch (System.Exception Err)
                {
                    try
                    {
                        MessgeError(b, Err, "", "Sqlite_ExecuteNonQuery", SelectSqlStr, IsShowError);
                    }
                    catch
                    {
                    }

                    // A failure stores -1, so callers can tell an error apart from a successful
                    // statement that changed 0 rows.
                    _value = -1;
                    sqlite_State = true;
                }
            }


            /// <summary>
            /// 執行SQL命令，返回影響的行數
            /// </summary>
            /// <param name="context"></param>
            /// <param name="ConnType">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <param name="IsShowError">是否要顯示錯誤訊息</param>
            /// <param name="WaitTime"></param>
            /// <param name="IsProgress">啟動進度條</param>
            /// <param name="IsDiff">調整日期格式</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static int Sqlite_ExecuteNonQuery(Context context, ConnectionType ConnType, string SelectSqlStr, bool IsShowError = true, int WaitTime = 60, bool IsProgress = false, bool IsDiff = true)
            {
                // The result is the worker's row count, or -1 when either the worker or this
                // method catches an error.
                int _value = 0;

                bool ExecuteNonQuery = false;

                try
                {
                    Sqlite_ExecuteNonQueryData(context, ConnType, SelectSqlStr, IsShowError, ref _value, ref ExecuteNonQuery, IsDiff);

                    return _value;
                }
                catch (System.Exception Err)
                {
                    MessgeError(context, Err, "", "Sqlite_ExecuteNonQuery", SelectSqlStr, IsShowError);

                    return -1;
                }
            }



            /// <summary>
            /// 取得Server DataTable
            /// </summary>
            /// <param name="context"></param>
            /// <param name="SqlServer_Conn">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <param name="IsShowError">是否要顯示錯誤訊息</param>
            /// <param name="_TableName"></param>
            /// <param name="IsProgress">進度條</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static DataTable SqlServer_ExecuteFill(Context context, SqlConnection SqlServer_Conn, string SelectSqlStr, bool IsShowError = true, string _TableName = "", int WaitTime = 60, bool IsProgress = false)
            {
                // The flow is: resolve the connection, repair an empty or placeholder connection
                // string, open, fill, and name the table. On failure it checks the network, and
                // for recognised connection errors it resets the connection and tries once more.
                DataTable myDataTable = new DataTable();

                try
                {
                    // A null argument means the shared SqlConn. The shared object itself is then
                    // checked and reset when needed.
                    if (SqlServer_Conn == null)
                    {
                        SqlServer_Conn = Global_Variables.DataBaseConnection.SqlConn;
                    }

                    //判斷SqlServer_Conn是否一致
                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlServer_Conn) == true)
                    {
                        //20200925 判斷主要資料庫
                        if (Global_Variables.DataBaseConnection.SqlConn.ConnectionString == "" || Global_Variables.DataBaseConnection.SqlConn.ConnectionString.ToUpper() == "DataSource=:".ToUpper())
                        {
                            // The shared connection is rebuilt when its string is empty or matches
                            // the "DataSource=:" text, ignoring case.
                            ReSet_SqlServer_Connection();
                        }
                    }

                    //儲存新的連線字串
                    if (SqlServer_Conn.ConnectionString == "" || SqlServer_Conn.ConnectionString.ToUpper() == "DataSource=:".ToUpper())
                    {
                        // The ref overload can replace the connection object held in
                        // SqlServer_Conn, so the rest of the method uses the reset connection.
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);
                    }


                    //2021/01/11 修改 SQL注入
                    SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);



                    if (SqlServer_Conn.State == ConnectionState.Closed)
                    {
                        SqlServer_Conn.Open();
                    }

                    SqlDataAdapter _sqlAdapter = new SqlDataAdapter(SelectSqlStr, SqlServer_Conn);


                    // CommandTimeout is in seconds and is set only when WaitTime differs from 60,
                    // which otherwise leaves the adapter's default. Example: WaitTime 120 allows
                    // the query 120 seconds.
                    if (WaitTime != 60)
                    {
                        _sqlAdapter.SelectCommand.CommandTimeout = WaitTime;
                    }

                    _sqlAdapter.Fill(myDataTable);


                    if (_TableName != "")
                    {
                        myDataTable.TableName = _TableName;
                    }

                    _sqlAdapter.Dispose(); //釋放記憶體
                    _sqlAdapter = null;

                    // The connection is left open after a successful fill. It was opened
                    // explicitly above.
                    return myDataTable;
                }
                catch (System.Exception Err)
                {
                    // When the device has no network, the NotNetwork message is reported instead
                    // of the exception, null is returned, and no retry is attempted.
                    if (isNetworkConnected(context) == false)
                    {
                        MessgeError(context, null, Global_Variables.ISys_Message.NotNetwork, "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);
                        return null;
                    }

                    myDataTable = null;

                    //20200925 錯誤取得重新連線資訊
                    if (Error_RetSetSql(Err.Message))
                    {
                        //儲存新的連線字串
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);

                        // The retry happens only once and does not open the connection itself.
                        // SqlDataAdapter.Fill opens a closed connection and closes it again. The
                        // retry also uses the default command timeout, not WaitTime.
                        try
                        {
                            SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);


                            SqlDataAdapter _sqlAdapter = new SqlDataAdapter(SelectSqlStr, SqlServer_Conn);

                            myDataTable = null;
                            myDataTable = new DataTable();
                            _sqlAdapter.Fill(myDataTable);

                            if (_TableName != "")
                            {
                                myDataTable.TableName = _TableName;
                            }

                            _sqlAdapter.Dispose(); //釋放記憶體

                            return myDataTable;
                        }
                        catch (System.Exception Err_S)
                        {
                            myDataTable = null;

                            //2021/01/02 修改 錯誤選訊
                            bool _Send_Error_Message = true;

                            // ISystemClass may set _Send_Error_Message to false through
                            // SQLExecForConnectionError to suppress the error message after a
                            // failed retry.
                            if (Global_Variables.ISystemClass != null)
                            {
                                Global_Variables.ISystemClass.SQLExecForConnectionError(context, ref _Send_Error_Message);
                            }

                            if (_Send_Error_Message)
                            {
                                MessgeError(context, Err_S, "", "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);
                            }

                            return null;
                        }
                    }

                    //2021/01/02 修改 錯誤選訊
                    MessgeError(context, Err, "", "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);

                    // Errors that are not recognised as connection errors are reported once, and
                    // null is returned with no retry.
                    return null;
                }
            }


            /// <summary>
            /// 取得Server DataSet
            /// </summary>
            /// <param name="context"></param>
            /// <param name="SqlServer_Conn">SqlConnection連線</param>
            /// <param name="SelectSqlStr">查詢、更新SQL字串</param>
            /// <param name="IsShowError">是否要顯示錯誤訊息</param>
            /// <param name="IsProgress">進度條</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static DataSet SqlServer_ExecuteFillDataSet(Context context, SqlConnection SqlServer_Conn, string SelectSqlStr, bool IsShowError = true, int WaitTime = 60, bool IsProgress = false)
            {
                // This follows the same reset, open, fill and retry-once flow as
                // SqlServer_ExecuteFill. It fills a DataSet with one table per result set, does
                // not name tables, and ignores WaitTime. Errors are logged under the
                // SqlServer_ExecuteFill label.
                DataSet myDataTable = new DataSet();

                try
                {
                    if (SqlServer_Conn == null)
                    {
                        SqlServer_Conn = Global_Variables.DataBaseConnection.SqlConn;
                    }

                    //判斷SqlServer_Conn是否一致
                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlServer_Conn) == true)
                    {
                        //20200925 判斷主要資料庫
                        if (Global_Variables.DataBaseConnection.SqlConn.ConnectionString == "" || Global_Variables.DataBaseConnection.SqlConn.ConnectionString.ToUpper() == "DataSource=:".ToUpper())
                        {
                            ReSet_SqlServer_Connection();
                        }
                    }

                    //儲存新的連線字串
                    if (SqlServer_Conn.ConnectionString == "" || SqlServer_Conn.ConnectionString.ToUpper() == "DataSource=:".ToUpper())
                    {
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);
                    }


                    if (SqlServer_Conn.State == ConnectionState.Closed)
                    {
                        SqlServer_Conn.Open();
                    }


                    //2021/01/11 修改 SQL注入
                    SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);


                    SqlDataAdapter _sqlAdapter = new SqlDataAdapter(SelectSqlStr, SqlServer_Conn);
                    // Every result set returned by a multi-statement query becomes its own table
                    // in the DataSet.
                    _sqlAdapter.Fill(myDataTable);
                    _sqlAdapter.Dispose(); //釋放記憶體

                    return myDataTable;
                }
                catch (System.Exception Err)
                {
                    if (isNetworkConnected(context) == false)
                    {
                        MessgeError(context, null, Global_Variables.ISys_Message.NotNetwork, "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);
                        return null;
                    }

                    myDataTable = null;

                    //20200925 錯誤取得重新連線資訊
                    if (Error_RetSetSql(Err.Message))
                    {
                        //儲存新的連線字串
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);

                        try
                        {
                            SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);


                            SqlDataAdapter _sqlAdapter = new SqlDataAdapter(SelectSqlStr, SqlServer_Conn);

                            myDataTable = null;
                            myDataTable = new DataSet();
                            _sqlAdapter.Fill(myDataTable);
                            _sqlAdapter.Dispose(); //釋放記憶體

                            return myDataTable;
                        }
                        catch (System.Exception Err_S)
                        {
                            myDataTable = null;

                            //2021/01/02 修改 錯誤選訊
                            bool _Send_Error_Message = true;

                            if (Global_Variables.ISystemClass != null)
                            {
                                Global_Variables.ISystemClass.SQLExecForConnectionError(context, ref _Send_Error_Message);
                            }

                            if (_Send_Error_Message)
                            {
                                MessgeError(context, Err_S, "", "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);
                            }

                            return null;
                        }
                    }

                    //2021/01/02 修改 錯誤選訊
                    MessgeError(context, Err, "", "SqlServer_ExecuteFill", SelectSqlStr, IsShowError);

                    // Every failure path ends in null, so callers must check for null before
                    // reading the Tables collection.
                    return null;
                }
            }




            /// <summary>
            /// 判斷有錯誤訊息時，重新讀取原連線設定 
            /// </summary>
            /// <param name="ErrorMessage">錯誤訊息</param>
            /// <returns></returns>
            /// <description>更新記錄 2021.04.09 上線</description>
            public static bool Error_RetSetSql(string ErrorMessage)
            {
                //判斷有錯誤訊息時，重新讀取原連線設定 
                if (ErrorMessage.ToUpper().Contains("無法連接「localhost」".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("遠端主機已關閉連接。".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("警告：連接不是作用中。 ".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("The session has been terminated.".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("已中止會話。".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("(本機)網路回應時間過長".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("無法產生 SSPI 內容的問題。".ToUpper()) ||
                    ErrorMessage.ToUpper().Contains("Open Failed Preference".ToUpper())
                    )
                {
                    // The message matches when it contains any listed fragment, compared
                    // case-insensitively by upper-casing both sides. Adding a fragment here makes
                    // that error trigger a connection reset and one retry in both SQL Server fill
                    // helpers. A null message throws.
                    return true;
                }

                return false;
            }
        }

    }
}
