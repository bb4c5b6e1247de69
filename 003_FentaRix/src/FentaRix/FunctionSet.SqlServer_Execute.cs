/*
 * Runs SQL against SQL Server or a local SQLite store for an Android app, and formats quantities
 * and values for display or for SQL text. The SqlServer_ methods share one pattern. They fall back
 * to the shared DataBaseConnection.SqlConn when no connection is given, rebuild a connection whose
 * string is blank or NoConnect, open it if it is closed, and execute. On failure they check the
 * network, then reconnect and retry once when Error_RetSetSql accepts the error message. The
 * ExecuteFill, ExecuteNonQuery and ExecuteScalar wrappers choose the SQLite or SQL Server path
 * from an optional IsPDA flag or the global System_IsPDA setting. Bill_Multi_Unit_Show splits a
 * quantity across two or three units using ConvertToInt, and SetSqliteValue turns a value into a
 * SQL literal chosen by a type name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Thread = System.Threading.Thread;
using System.Runtime.CompilerServices;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>
        /// 函數集
        /// </summary>
        public partial class FunctionSet
        {

            /// <summary>
            /// SqlServr執行Select後，只有一個值
            /// </summary>
            /// <param name="SqlServer_Conn"></param>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsShowError"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static object SqlServer_ExecuteScalar(Context context,SqlConnection SqlServer_Conn, string SelectSqlStr, bool IsShowError = true, int WaitTime = 60, bool IsProgress = false)
            {
                // Stays null on every failure path, so a null result can mean a failed call as
                // well as no rows or a NULL scalar.
                object rtValue = null;
                try
                {
                    // A null connection argument means the shared connection is used; if that is
                    // null too, the Equals call below throws and the catch block takes over.
                    if (SqlServer_Conn == null)
                    {
                        SqlServer_Conn = DataBaseConnection.SqlConn;
                    }


                    // SqlConnection does not override Equals, so this is reference equality and
                    // fires only when the caller passed the shared object itself.
                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlServer_Conn))
                    {
                        // The parameterless overload replaces DataBaseConnection.SqlConn with a
                        // new object, while the local SqlServer_Conn still points at the object it
                        // held before; the next check inspects that local reference.
                        if (Global_Variables.DataBaseConnection.SqlConn.ConnectionString == "" || Global_Variables.DataBaseConnection.SqlConn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                        {
                            ReSet_SqlServer_Connection();
                        }
                    }


                    // Matches a blank string or NoConnect in any letter case, for example
                    // noconnect; the ref overload then replaces only this local variable's
                    // connection.
                    if (SqlServer_Conn.ConnectionString == "" || SqlServer_Conn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                    {
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);
                    }



                    // 整理SQL語法
                    SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);

                    // Opens only from the Closed state; a connection in any other state is used as
                    // it is.
                    if (SqlServer_Conn.State == ConnectionState.Closed)
                        SqlServer_Conn.Open();
                    SqlCommand command = new SqlCommand(SelectSqlStr, SqlServer_Conn);
                    // When WaitTime is exactly 60, the command keeps SqlCommand's own default
                    // timeout of 30 seconds; any other value, for example 120, replaces it.
                    if (WaitTime != 60)
                    {
                        command.CommandTimeout = WaitTime;
                    }

                    // Returns the first column of the first row, null when there are no rows, and
                    // DBNull.Value when that cell is NULL.
                    rtValue = command.ExecuteScalar();
                    command.Dispose();
                    return rtValue;
                }
                catch (Exception ex)
                {
                    // With no network the retry is skipped: a no-network message goes to
                    // MessgeError along with IsShowError, and null is returned at once.
                    if(isNetworkConnected(context) == false )
                    {
                        MessgeError(context, null, "(本機)無網路", "無網路", SelectSqlStr, IsShowError);
                        return null;
                    }

                    rtValue = null;

                    // Only errors whose message Error_RetSetSql accepts get one reconnect and
                    // retry; any other error is reported with the original exception.
                    if (Error_RetSetSql(ex.Message))
                    {
                        // Reassigns only this method's parameter, so the caller's variable and the
                        // shared field keep their old references, and the retry below uses the new
                        // object.
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);



                        try
                        {
                            // 整理SQL語法
                            SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);


                            // The retry builds a fresh command without setting CommandTimeout, so
                            // it runs under the SqlCommand default. If the reconnect left the
                            // connection unusable, the exception from here lands in the inner
                            // catch.
                            SqlCommand command = new SqlCommand(SelectSqlStr, SqlServer_Conn);
                            rtValue = command.ExecuteScalar();
                            command.Dispose();
                            return rtValue;
                        }
                        catch (Exception ex1)
                        {
                            rtValue = null;


                            bool isMessge = true;

                            if (Global_Variables.ISystemClass != null)
                            {
                                // The system hook receives isMessge by reference and can set it to
                                // false, which suppresses the reconnect-failure message below.
                                Global_Variables.ISystemClass.SQLExecForConnectionError(context, ref isMessge);
                            }

                            if (isMessge)
                            {
                                MessgeError(context, ex1, "", "SqlServer_ExecuteScalar重新連線失敗", SelectSqlStr, IsShowError);
                            }
                        }
                    }
                    else
                    {
                        MessgeError(context, ex, "", "SqlServer_ExecuteScalar", SelectSqlStr, IsShowError);
                    }

                    // Reached after every reported failure, so every failure path of this method
                    // returns null.
                    return null;
                }
            }



            /// <summary>
            /// Sqlserver執行Insert或Update或Delete
            /// </summary>
            /// <param name="SqlServer_Conn"></param>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsShowError"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int SqlServer_ExecuteNonQuery(Context context, SqlConnection SqlServer_Conn, string SelectSqlStr, bool IsShowError = true, int WaitTime = 60, bool IsProgress = false)
            {

                // -1 marks failure here, but SqlCommand.ExecuteNonQuery also returns -1 for
                // statements other than INSERT, UPDATE or DELETE, so -1 alone does not prove an
                // error.
                int rtValue = -1;

                try
                {
                    // Uses the same connection selection and repair steps as
                    // SqlServer_ExecuteScalar, including the throw on a null shared connection.
                    if (SqlServer_Conn == null)
                    {
                        SqlServer_Conn = DataBaseConnection.SqlConn;
                    }

                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlServer_Conn))
                    {
                        if (Global_Variables.DataBaseConnection.SqlConn.ConnectionString == "" || Global_Variables.DataBaseConnection.SqlConn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                        {
                            ReSet_SqlServer_Connection();
                        }
                    }

                    if (SqlServer_Conn.ConnectionString == "" || SqlServer_Conn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                    {
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);
                    }

                    // 整理SQL語法
                    SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);

                    if (SqlServer_Conn.State == ConnectionState.Closed)
                        SqlServer_Conn.Open();

                    SqlCommand command = new SqlCommand(SelectSqlStr, SqlServer_Conn);
                    // Returns the number of rows affected by INSERT, UPDATE or DELETE, for example
                    // 3 when three rows are updated.
                    rtValue = command.ExecuteNonQuery();
                    command.Dispose();
                    return rtValue;
                }
                catch (Exception ex)
                {
                    // Follows the same failure sequence as the scalar version: no network returns
                    // -1, an accepted connection error triggers one reconnect and retry, and
                    // anything else is reported.
                    if (isNetworkConnected(context) == false)
                    {
                        MessgeError(context, null, "(本機)無網路", "無網路", SelectSqlStr, IsShowError);
                        return -1;
                    }

                    rtValue = -1;

                    if (Error_RetSetSql(ex.Message))
                    {
                        // The new connection lives only in this method's parameter; the next call
                        // with a null argument again starts from DataBaseConnection.SqlConn.
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);

                        try
                        {
                            // 整理SQL語法
                            SelectSqlStr = Re_SqlCharacter_PDA(SelectSqlStr);


                            // The retry runs on the reconnected object without reopening it, so it
                            // depends on ReSet_SqlServer_Connection having opened it.
                            SqlCommand command = new SqlCommand(SelectSqlStr, SqlServer_Conn);
                            rtValue = command.ExecuteNonQuery();
                            command.Dispose();

                            return rtValue;

                        }
                        catch (Exception ex1)
                        {
                            rtValue = -1;


                            bool isMessge = true;

                            if (Global_Variables.ISystemClass != null)
                            {
                                Global_Variables.ISystemClass.SQLExecForConnectionError(context, ref isMessge);
                            }

                            if (isMessge)
                            {
                                MessgeError(context, ex1, "", "SqlServer_ExecuteNonQuery重新連線失敗", SelectSqlStr, IsShowError);
                            }
                        }
                    }
                    else
                    {
                        MessgeError(context, ex, "", "SqlServer_ExecuteNonQuery", SelectSqlStr, IsShowError);
                    }
                    return -1;
                }
            }

            /// <summary>
            /// Sqlserver執行EXEC指令
            /// </summary>
            /// <param name="SqlServer_Conn"></param>
            /// <param name="ExecName"></param>
            /// <param name="IsShowError"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static object SqlServer_EXEC(Context context,SqlConnection SqlServer_Conn, string ExecName,List<SqlParameter> Parameters, bool IsShowError, int WaitTime = 60, bool IsProgress = false)
            {
                // Holds the boxed row count from ExecuteNonQuery on success. Failures return -1
                // before a reconnect is tried and null afterwards, so callers must handle both
                // values.
                object rtValue = null;
                try
                {
                    if (SqlServer_Conn == null)
                    {
                        SqlServer_Conn = DataBaseConnection.SqlConn;
                    }

                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlServer_Conn))
                    {
                        if (Global_Variables.DataBaseConnection.SqlConn.ConnectionString == "" || Global_Variables.DataBaseConnection.SqlConn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                        {
                            ReSet_SqlServer_Connection();
                        }
                    }

                    if (SqlServer_Conn.ConnectionString == "" || SqlServer_Conn.ConnectionString.ToUpper() == "NoConnect".ToUpper())
                    {
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);
                    }

                    if (SqlServer_Conn.State == ConnectionState.Closed)
                        SqlServer_Conn.Open();

                    // CommandType stays at its Text default, so ExecName is sent as command text,
                    // and the parameters are bound to it by name.
                    SqlCommand command = new SqlCommand(ExecName, SqlServer_Conn);
                    // Parameters must be non-null; a null list throws here and is handled by the
                    // catch block like any other error.
                    for (int i = 0; i < Parameters.Count; i++)
                    {
                        command.Parameters.Add(Parameters[i]);
                    }

                    try
                    {
                        // ExecuteNonQuery is used even for EXEC, so any result set is discarded
                        // and only the affected-row count comes back.
                        rtValue = command.ExecuteNonQuery();
                    }
                    finally
                    {
                        // Clearing in finally detaches the caller's SqlParameter objects even when
                        // execution throws, because a SqlParameter can belong to only one
                        // parameter collection at a time.
                        command.Parameters.Clear();
                    }
                    command.Dispose();
                    return rtValue;
                }
                catch (Exception ex)
                {

                    // Unlike the other failures of this method, the no-network case returns -1
                    // rather than null.
                    if (isNetworkConnected(context) == false)
                    {
                        MessgeError(context, null, "(本機)無網路", "無網路", "", IsShowError);
                        return -1;
                    }

                    rtValue = -1;

                    if (Error_RetSetSql(ex.Message))
                    {
                        ReSet_SqlServer_Connection(ref SqlServer_Conn);

                        try
                        {
                            SqlCommand command = new SqlCommand(ExecName, SqlServer_Conn);
                            for (int i = 0; i < Parameters.Count; i++)
                            {
                                // The same SqlParameter objects are added to a second command. The
                                // first command released them when its execution ended, so they
                                // can be added again here.
                                command.Parameters.Add(Parameters[i]);
                            }

                            rtValue = command.ExecuteNonQuery();
                            command.Dispose();
                            return rtValue;
                        }
                        catch (Exception ex1)
                        {
                            rtValue = -1;


                            bool isMessge = true;

                            if (Global_Variables.ISystemClass != null)
                            {
                                Global_Variables.ISystemClass.SQLExecForConnectionError(context, ref isMessge);
                            }

                            if (isMessge)
                            {
                                // Reports ExecName as the failing text; parameter values are not
                                // passed to MessgeError.
                                MessgeError(context, ex1, "", "SqlServer_EXEC重新連線失敗", ExecName, IsShowError);
                            }
                        }
                    }
                    else
                    {
                        MessgeError(context, ex, "", "SqlServer_EXEC", ExecName, IsShowError);
                    }

                    return null;
                }


            }

            /// <summary>
            /// Runs the parameterless reconnect in the background handler of a Generic_Int_Task
            /// shown with a reconnecting message. It blocks the calling thread until the reconnect
            /// finishes or about 20 seconds pass, then rethrows any error text as a plain
            /// Exception.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReSet_SqlServer_Connection_Task(Context context)
            {
                // _IsClose and Errorstr are captured by the background lambda and read by the
                // polling loop below; they are the only link between the two threads.
                bool _IsClose = false;
                int _IsClose_FreshCount = 0;
                string Errorstr = "";
                Generic_Int_Task _Task = new Generic_Int_Task(context, true, true, "重新連線中，請稍候....");
                _Task.Event_RunInBackground += (s, e) =>
                {

                    // The inner Task is started and then waited on, so the background handler
                    // returns only after the reconnect attempt ends.
                    Task task1 = new Task(() =>
                    {
                        try
                        {
                            ReSet_SqlServer_Connection();
                        }
                        catch (Exception ex)
                        {
                            Errorstr = ex.Message;
                        }
                        finally
                        {
                            // Set in finally so that the polling loop stops on failure as well as
                            // on success.
                            _IsClose = true;
                        }


                    });

                    task1.Start();
                    task1.Wait();
                };

                _Task.Event_PostExecute_Event += (s, e) =>
                {


                };

                _Task.Execute();




                // Polls up to 100 times at 200 ms each, about 20 seconds. Thread.Sleep blocks the
                // calling thread, so a call from the UI thread freezes it for that time.
                while (_IsClose_FreshCount < 100)
                {
                    if (_IsClose == true)
                    {
                        break;
                    }
                    _IsClose_FreshCount++;
                    Thread.Sleep(200);
                }

                // Only the message text is kept, so the rethrown Exception has neither the
                // original type nor its stack trace. If the wait runs out while the reconnect is
                // still pending, Errorstr is normally still empty and the method returns without
                // error.
                if (Errorstr != "")
                {
                    throw new Exception(Errorstr);
                }
            }


            /// <summary>
            /// 重新連線SQL
            /// </summary>
            /// <param name="SqlConn"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReSet_SqlServer_Connection(ref SqlConnection SqlConn)
            {
                // conntr carries the old connection string into the new connection, so a
                // connection other than the shared one is rebuilt with its own settings.
                string conntr = "";
                if (SqlConn != null)
                {
                    conntr = SqlConn.ConnectionString;

                    // For the shared connection with a blank string, the string is rebuilt through
                    // ReturnConnect_String. Any other connection with a blank string reaches the
                    // same fallback at the second check below.
                    if (Global_Variables.DataBaseConnection.SqlConn.Equals(SqlConn))
                    {
                        if (conntr == "")
                        {
                            conntr = ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "<sql-setting>", "<sql-setting>", "<sql-setting>", "<sql-setting>", false);
                        }
                    }

                    // Close and Dispose each swallow their own errors, so a broken connection can
                    // still be replaced.
                    try
                    {
                        SqlConn.Close();
                    }
                    catch { }


                    try
                    {
                        SqlConn.Dispose();
                        // After this, the caller's variable stays null if creating the new
                        // connection below throws.
                        SqlConn = null;
                    }
                    catch { }
                }

                try
                {
                    if (conntr == "")
                    {
                        conntr = ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "<sql-setting>", "<sql-setting>", "<sql-setting>", "<sql-setting>", false);
                    }

                    // Only the ref variable receives the new connection. When the argument was the
                    // shared object, DataBaseConnection.SqlConn still refers to the disposed one.
                    SqlConn = new SqlConnection(conntr);
                    // Any failure to build or open the connection is swallowed, so callers learn
                    // of it only when their next command fails.
                    SqlConn.Open();

                }
                catch
                { }
            }


            /// <summary>
            /// Replaces the shared DataBaseConnection.SqlConn with a new, opened connection. Its
            /// string always comes from ReturnConnect_String, and the old connection's string is
            /// ignored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void ReSet_SqlServer_Connection()
            {
                if (Global_Variables.DataBaseConnection.SqlConn != null)
                {
                    try
                    {
                        Global_Variables.DataBaseConnection.SqlConn.Close();
                    }
                    catch { }

                    try
                    {
                        Global_Variables.DataBaseConnection.SqlConn.Dispose();
                        // If the constructor below throws, the shared field stays null; if only
                        // Open fails, the field holds a closed connection.
                        Global_Variables.DataBaseConnection.SqlConn = null;
                    }
                    catch { }
                }

                try
                {
                    string conntr = ReturnConnect_String(Struct_SqlMessage.Sql_DataBase, "<sql-setting>", "<sql-setting>", "<sql-setting>", "<sql-setting>", false);

                    Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(conntr);
                    Global_Variables.DataBaseConnection.SqlConn.Open();
                }
                catch
                { }
            }


            /// <summary>
            /// Routes a SELECT to Sqlite_ExecuteFill or SqlServer_ExecuteFill and returns its
            /// DataTable. Blank SQL or an exception gives an empty table instead.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static DataTable ExecuteFill(Context context, string SelectSqlStr, object IsPDA = null, bool IsShowError = true, bool IsProgress = false)
            {

                DataTable dt = new DataTable();

                // Null is folded into the empty-string case, so both return an empty DataTable
                // without touching any database.
                if (SelectSqlStr == null)
                {
                    SelectSqlStr = "";
                }
                if (SelectSqlStr == "")
                {
                    return dt;
                }

                try
                {


                    // A non-null IsPDA overrides the global System_IsPDA. Convert.ToBoolean
                    // accepts a bool, a number (non-zero is true) or the text True or False;
                    // anything else throws into the catch.
                    bool _IsPDA = Global_Variables.CommonVariable.System_IsPDA;
                    if (IsPDA != null)
                    {
                        _IsPDA = Convert.ToBoolean(IsPDA);
                    }


                    if (_IsPDA)
                    {
                        dt = Sqlite_ExecuteFill(context, ConnectionType.SqliteConn, SelectSqlStr, IsShowError, "", Select_Max_WatTime, IsProgress, true);
                    }
                    else
                    {
                        // Passes null for the connection and Select_Max_WatTime for the wait time.
                        dt = SqlServer_ExecuteFill(context, null, SelectSqlStr, IsShowError, "", Select_Max_WatTime, IsProgress);
                    }

                    return dt;
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "ExecuteFill", SelectSqlStr, IsShowError);
                    return dt;
                }
            }

            /// <summary>
            /// 執行Insert或Update或Delete
            /// </summary>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsPDA"></param>
            /// <param name="IsShowError"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int ExecuteNonQuery(Context context, string SelectSqlStr, object IsPDA = null, bool IsShowError = true, bool IsProgress = false)
            {
                // Returns whatever the chosen path returns; this method gives -1 itself only when
                // the routing throws, for example on an IsPDA value that Convert.ToBoolean
                // rejects.
                int rtValue = 0;
                try
                {

                    bool _IsPDA = Global_Variables.CommonVariable.System_IsPDA;
                    if (IsPDA != null)
                    {
                        _IsPDA = Convert.ToBoolean(IsPDA);
                    }

                    if (_IsPDA)
                    {

                        rtValue = Sqlite_ExecuteNonQuery(context, ConnectionType.SqliteConn, SelectSqlStr, IsShowError, Select_Max_WatTime, IsProgress, true);

                    }
                    else
                    {

                        // A null connection makes SqlServer_ExecuteNonQuery use
                        // DataBaseConnection.SqlConn, and that method catches its own errors and
                        // returns -1.
                        rtValue = SqlServer_ExecuteNonQuery(context, null, SelectSqlStr, IsShowError, Select_Max_WatTime, IsProgress);

                    }
                    return rtValue;
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "ExecuteNonQuery", SelectSqlStr, IsShowError);
                    return -1;
                }
            }

            /// <summary>
            /// 執行Select後，只會有一個值（若是多個，取第一個值）
            /// </summary>
            /// <param name="SelectSqlStr"></param>
            /// <param name="IsPDA"></param>
            /// <param name="IsShowError"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static object ExecuteScalar(Context context, string SelectSqlStr, object IsPDA = null, bool IsShowError = true, bool IsProgress = false)
            {
                object rtValue = null;
                try
                {


                    bool _IsPDA = Global_Variables.CommonVariable.System_IsPDA;
                    if (IsPDA != null)
                    {
                        _IsPDA = Convert.ToBoolean(IsPDA);
                    }


                    if (_IsPDA)
                    {
                        rtValue = Sqlite_ExecuteScalar(context, ConnectionType.SqliteConn, SelectSqlStr, IsShowError, Select_Max_WatTime, IsProgress, true);
                    }
                    else
                    {
                        // A null connection selects the shared connection in
                        // SqlServer_ExecuteScalar, which returns null on its own failures.
                        rtValue = SqlServer_ExecuteScalar(context, null, SelectSqlStr, IsShowError, Select_Max_WatTime, IsProgress);
                    }

                    return rtValue;
                }
                catch (Exception ex)
                {
                    MessgeError(context, ex, "", "ExecuteScalar", SelectSqlStr, IsShowError);
                    // Returns a boxed -1, not null, when routing fails, so null is not the only
                    // failure value a caller can see.
                    return -1;
                }
            }


            /// <summary>
            /// Returns the integer part of a double, truncating toward zero. For 3.7,
            /// Convert.ToInt32 first gives 4, then the text 3.7 is cut at the dot to give 3; -2.5
            /// gives -2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int ConvertToInt(double _value)
            {
                // This first conversion rounds half to even and sits outside the try, so NaN,
                // infinity or a value beyond the Int32 range throws OverflowException to the
                // caller.
                int rtValue = Convert.ToInt32(_value);
                try
                {
                    // The text uses the current culture. Where the decimal separator is not a dot,
                    // no dot is found and the rounded value from above is returned, so 3.7 would
                    // give 4.
                    string str = _value.ToString();
                    if (str.Contains("."))
                    {
                        str = str.Split('.')[0].ToString();
                        rtValue = Convert.ToInt32(str);
                    }
                }
                catch { }
                return rtValue;
            }

            /// <summary>
            /// 多單位顯示
            /// </summary>
            /// <param name="Qty">數量</param>
            /// <param name="Unit1">單位1</param>
            /// <param name="URate1">換算率1</param>
            /// <param name="Unit2">單位2</param>
            /// <param name="URate2">換算率2</param>
            /// <param name="Unit3">單位3</param>
            /// <param name="URate3">換算率3</param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string Bill_Multi_Unit_Show(Context context, double Qty, string Unit1, double URate1, string Unit2, double URate2, string Unit3, double URate3)
            {
                // Built by appending a number directly followed by a unit name for each unit
                // shown, with no separators, for example 2 then Unit2 then 1 then Unit1.
                string rtValue = "";
                try
                {
                    // A zero URate3 means only Unit1 and Unit2 are used; the branch then depends
                    // on which of URate1 and URate2 is larger.
                    if (URate3 == 0)
                    {
                        // Qty is divided down into whole Unit2 and a Unit1 remainder. With Qty 25,
                        // URate1 12 and URate2 1, rQty is 25 / 12 ≈ 2.083, giving 2 and Unit2;
                        // then 0.083 × 12 ≈ 1, rounded to 2 places, gives 1 and Unit1.
                        if (URate1 > URate2)//大換算小
                        {
                            double rQty = Qty * URate2 / URate1;
                            int int_rQty = ConvertToInt(rQty);
                            if (int_rQty > 0)
                            {
                                rtValue += int_rQty + Unit2;

                            }

                            // The remainder is shown only when rQty has a fractional part; a Qty
                            // of 24 in the example above gives just 2 and Unit2.
                            if (rQty > int_rQty)
                            {
                                double UnitNum = (rQty - int_rQty);
                                UnitNum = UnitNum * URate1 / URate2;
                                rtValue += Math_Round(UnitNum, 2) + Unit1;
                            }
                        }
                        else//小換算大
                        {
                            // Here the whole part of Qty stays in Unit1 and the fraction is scaled
                            // into Unit2. With Qty 2.5, URate1 1 and URate2 12, the result is 2
                            // and Unit1, then 0.5 × 12 = 6 and Unit2.
                            int dfQty = ConvertToInt(Qty);
                            if (Convert.ToDouble(Qty) == ConvertToInt(Qty))
                            {


                                rtValue += ConvertToInt(Qty) + Unit1;
                            }
                            else
                            {
                                // A Qty below 1, such as 0.5, shows only the Unit2 part, here 6
                                // and Unit2.
                                if (dfQty > 0)
                                {
                                    rtValue += dfQty + Unit1;
                                }
                                double UnitNum = (Convert.ToDouble(Qty) - dfQty);
                                UnitNum = UnitNum * URate2 / URate1;
                                rtValue += Math_Round(UnitNum, 2) + Unit2;
                            }
                        }
                    }
                    else
                    {
                        // With three units, URate2 and URate3 and their unit names are swapped
                        // when needed so that URate2 is not below URate3. Qty is then split into
                        // whole Unit3, whole Unit2, and a rounded Unit1 remainder.
                        if (URate1 > URate2)
                        {
                            if (URate3 != 0)
                            {
                                if (URate2 < URate3)
                                {
                                    double t1 = URate2;
                                    URate2 = URate3;
                                    URate3 = t1;

                                    string s1 = Unit2;
                                    Unit2 = Unit3;
                                    Unit3 = s1;
                                }
                            }



                            // With Qty 150, URate1 100, URate2 10 and URate3 1, rQty is 1.5,
                            // giving 1 and Unit3. The 0.5 left becomes 0.5 × 10 / 1 = 5, giving 5
                            // and Unit2, with nothing left for Unit1.
                            double rQty = Qty * URate3 / URate1;
                            int int_rQty = ConvertToInt(rQty);
                            if (int_rQty > 0)
                            {
                                rtValue += int_rQty + Unit3;
                            }

                            if (rQty > int_rQty)
                            {
                                double UnitNum = (rQty - int_rQty);
                                UnitNum = UnitNum * URate2 / URate3;
                                int int_UnitNum = ConvertToInt(UnitNum);
                                if (int_UnitNum > 0)
                                {
                                    rtValue += int_UnitNum + Unit2;
                                }

                                if (UnitNum > int_UnitNum)
                                {
                                    double rUnitNum = (UnitNum - int_UnitNum);
                                    rUnitNum = rUnitNum * URate1 / URate2;
                                    // Skips a zero remainder so the string does not end with 0 and
                                    // Unit1.
                                    if (rUnitNum != 0)
                                    {
                                        rtValue += Math_Round(rUnitNum, 2) + Unit1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In this branch the swap goes the other way, so URate2 is not above
                            // URate3 before Qty's whole part is written in Unit1.
                            if (URate3 != 0)
                            {
                                if (URate2 > URate3)
                                {
                                    double t1 = URate2;
                                    URate2 = URate3;
                                    URate3 = t1;

                                    string s1 = Unit2;
                                    Unit2 = Unit3;
                                    Unit3 = s1;
                                }
                            }


                            // Once Qty has a fraction, the whole Unit1 count is always written,
                            // even 0. With Qty 1.3, URate1 1, URate2 2 and URate3 10, the result
                            // starts with 1 and Unit1. Then 0.3 × 2 = 0.6 has no whole Unit2, and
                            // 0.6 × 10 / 2 = 3, rounded, gives 3 and Unit3.
                            int dfQty = ConvertToInt(Qty);
                            if (Qty == ConvertToInt(Qty))
                            {
                                rtValue += ConvertToInt(Qty) + Unit1;
                            }
                            else
                            {
                                rtValue += dfQty + Unit1;
                                double UnitNum = (Qty - dfQty);
                                UnitNum = UnitNum * URate2 / URate1;
                                int int_UnitNum = ConvertToInt(UnitNum);
                                if (int_UnitNum > 0)
                                {
                                    rtValue += int_UnitNum + Unit2;
                                }

                                if (UnitNum > int_UnitNum)
                                {
                                    double rUnitNum = (UnitNum - int_UnitNum);
                                    rUnitNum = rUnitNum * URate3 / URate2;
                                    rtValue += Math_Round(rUnitNum, 2) + Unit3;
                                }
                            }
                        }
                    }



                    return rtValue;
                }
                catch { }
                // Any exception ends with an empty string, for example ConvertToInt overflowing on
                // an infinite ratio caused by a zero rate.
                return "";
            }

            /// <summary>
            /// 根據指定的格式，轉換成指定格式的值
            /// </summary>
            /// <param name="_Value"></param>
            /// <param name="_DataType"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string SetSqliteValue(object _Value, string _DataType)
            {
                // Stays empty when anything throws, such as a null _DataType at ToUpper or a value
                // Convert.ToDecimal cannot read, so an empty result marks a failed conversion.
                string Settext = "";
                try
                {
                    _DataType = _DataType.ToUpper();

                    // Both null and DBNull.Value become the bare SQL keyword null, without quotes.
                    if (_Value == null)
                    {
                        Settext = "null";
                    }
                    else if (_Value == DBNull.Value)
                    {
                        Settext = "null";
                    }
                    else
                    {
                        switch (_DataType)
                        {
                            case "STRING":
                                // Single quotes are removed rather than doubled, so it's becomes
                                // 'its'.
                                Settext = "'" + _Value.ToString().Replace("'", "") + "'";
                                break;
                            case "INT":
                            case "INT16":
                            case "INT32":
                            case "INT64":
                            case "BYTE":
                            case "FLOAT":
                            case "DECIMAL":
                            case "DOUBLE":
                            case "SINGLE":
                                // Numeric CLR values keep their own ToString text; anything else,
                                // such as the string 12.5, goes through Convert.ToDecimal first.
                                Settext = IsNumericValue(_Value) ? _Value.ToString() : Convert.ToDecimal(_Value).ToString();
                                break;
                            case "DATETIME":
                                try
                                {
                                    // Dates are written as quoted text in year-month-day
                                    // hour:minute:second.millisecond order; a value that does not
                                    // convert is quoted as plain text with its quotes removed.
                                    Settext = "'" + Convert.ToDateTime(_Value).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                                }
                                catch
                                {
                                    Settext = "'" + _Value.ToString().Replace("'", "") + "'";
                                }
                                break;
                            case "BOOLEAN":
                                // Booleans become 1 or 0; Convert.ToBoolean accepts the text True
                                // or False, and other text throws into the outer catch.
                                Settext = (Convert.ToBoolean(_Value) ? 1 : 0).ToString();
                                break;
                            default:
                                // Any type name not listed above is handled the same way as
                                // STRING.
                                Settext = "'" + _Value.ToString().Replace("'", "") + "'";
                                break;
                        }


                    }
                }
                catch { }
                return Settext;
            }

            /// <summary>
            /// True only for the eleven built-in numeric type codes, from SByte to Decimal;
            /// strings, booleans, chars and all other types return false. The value must be
            /// non-null, which SetSqliteValue checks before calling.
            /// </summary>
            private static bool IsNumericValue(object value)
            {
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Single:
                    case TypeCode.Double:
                    case TypeCode.Decimal:
                        return true;
                    default:
                        return false;
                }
            }

        }
    }
}
