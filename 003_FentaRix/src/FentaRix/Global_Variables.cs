/*
 * Holds app-wide static state (shared database connections, flags, image caches and settings
 * objects), with helpers in the nested FunctionSet class. The two PDA table methods form a round
 * trip: PDA_Table_Save_XML reads five tables through ExecuteFill and writes them to two XML
 * stores, and PDA_Table_XML_Save_SqlServer reads those stores back and replaces the same five SQL
 * Server tables in one transaction on the shared SqlConn. Both methods take table names from
 * CommonVariable, and rows are matched to tables by those names. The network helpers query
 * Android's ConnectivityManager, and AndroidPDA_Name matches the device model against a fixed
 * list.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
#pragma warning disable 0219,0414
namespace FentaRix
{
    public partial class Global_Variables
    {
        public static bool IsDell_BackUp = false;
        public partial class DataBaseConnection
        {
            public static global::Mono.Data.Sqlite.SqliteConnection SqliteConn;
            public static global::Mono.Data.Sqlite.SqliteConnection SqliteConnXML;
            public static global::Mono.Data.Sqlite.SqliteConnection SqliteConnPrint;
            public static global::Mono.Data.Sqlite.SqliteConnection SqliteConnInfo;
            public static global::Mono.Data.Sqlite.SqliteConnection SqliteCon_Error_Log;
            public static SqlConnection SqlConn;
        }
        public static string TestObj1 = "";
        public static string TestObj2 = "";
        public static string TestObj3 = "";
        public static string TestObj4 = "";
        public static string TestObj5 = "";
        public static string TestObj6 = "";
        public static string NewWeigh = "";
        public static bool IsWebServiceAPP = false;
        public static bool ServerDiff_IsTrue = false;
        public static bool Blue_DefAdapter_IsOpen = false;
        public partial class FunctionSet
        {
            /// <summary>
            /// Wipes the five PDA tables on SQL Server and reloads them from the XML stores written
            /// by PDA_Table_Save_XML, committing only if every delete and insert succeeds.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void PDA_Table_XML_Save_SqlServer(Android.Content.Context context)
            {
                // PDAEditTable holds the four module tables, and XHSQLPDADATA holds the main PDA
                // table, which is copied across so that every table sits in one DataSet.
                DataSet ds = ReadXML("PDAEditTable", "");
                DataSet ds1 = ReadXML("XHSQLPDADATA", "");
                try
                {
                    if (ds == null)
                        ds = new DataSet();
                    // The table is copied because a DataTable can belong to only one DataSet. If
                    // the copy fails (for example, the main table is absent), the empty catch lets
                    // execution continue, and ds keeps whatever it already had.
                    ds.Tables.Add(ds1.Tables[Global_Variables.CommonVariable.PDATable_Name].Copy());
                }
                catch { }
                // This check stops the method before any DELETE runs when neither XML store
                // produced a table.
                if (ds.Tables.Count == 0)
                    throw new System.Exception("此文件中没有数据表！");
                SqlCommand dataComm = new System.Data.SqlClient.SqlCommand("", Global_Variables.DataBaseConnection.SqlConn);
                try
                {
                    // SqlConnection.BeginTransaction needs an open connection. Every later command
                    // shares this transaction, so the deletes are undone if any insert fails.
                    dataComm.Transaction = Global_Variables.DataBaseConnection.SqlConn.BeginTransaction();
                    dataComm.CommandText = "DELETE FROM " + Global_Variables.CommonVariable.PDATable_Name;
                    dataComm.ExecuteNonQuery();
                    dataComm.CommandText = "DELETE FROM " + Global_Variables.CommonVariable.PDAPrice_Module_Name ?? "";
                    dataComm.ExecuteNonQuery();
                    dataComm.CommandText = "DELETE FROM " + Global_Variables.CommonVariable.PDAModule_Android_Name ?? "";
                    dataComm.ExecuteNonQuery();
                    dataComm.CommandText = "DELETE FROM " + Global_Variables.CommonVariable.PDAPrice_Module2_Name ?? "";
                    dataComm.ExecuteNonQuery();
                    dataComm.CommandText = "DELETE FROM " + Global_Variables.CommonVariable.PDAStore_Module_Name ?? "";
                    dataComm.ExecuteNonQuery();
                    // The order here matches the DELETE order above. Names that resolve to null
                    // become "", and ds.Tables.Contains("") is false, so those entries are
                    // skipped.
                    string[] TableArray = { Global_Variables.CommonVariable.PDATable_Name, Global_Variables.CommonVariable.PDAPrice_Module_Name ?? "",
                                                  Global_Variables.CommonVariable.PDAModule_Android_Name ?? "", Global_Variables.CommonVariable.PDAPrice_Module2_Name ?? "",
                                                  Global_Variables.CommonVariable.PDAStore_Module_Name ?? "" };
                    for (int i = 0; i < TableArray.Length; i++)
                    {
                        if (ds.Tables.Contains(TableArray[i]))
                        {
                            DataTable DName = ds.Tables[TableArray[i]];
                            string table_name = DName.TableName;
                            string condition1 = "", condition2 = "";
                            // Builds the column list and parameter list in column order. For
                            // example, columns Code and Unit.Price give "[Code],[Unit.Price]" and
                            // "@Code,@UnitPrice", because dots and opening brackets are removed
                            // from parameter names.
                            for (int j = 0; j < DName.Columns.Count; j++)
                            {
                                if (j == 0)
                                {
                                    condition1 = "[" + DName.Columns[j].ColumnName + "]";
                                    condition2 = "@" + DName.Columns[j].ColumnName.Replace(".", "").Replace("[", "");
                                }
                                else
                                {
                                    condition1 = condition1 + "," + "[" + DName.Columns[j].ColumnName + "]";
                                    condition2 = condition2 + "," + "@" + DName.Columns[j].ColumnName.Replace(".", "").Replace("[", "");
                                }
                            }
                            // The statement is built once per table and reused for every row; only
                            // the parameter values change.
                            string sql = "INSERT INTO [" + table_name + "](" + condition1 + ") VALUES(" + condition2 + ")";
                            dataComm.CommandText = sql;
                            for (int j = 0; j < DName.Rows.Count; j++)
                            {
                                // Parameters are cleared for each row. Otherwise AddWithValue
                                // would add a second set with the same names to the command.
                                dataComm.Parameters.Clear();
                                for (int k = 0; k < DName.Columns.Count; k++)
                                {
                                    // The parameter names here must be built exactly as in
                                    // condition2 above; otherwise the placeholders in the SQL
                                    // would have no matching values.
                                    dataComm.Parameters.AddWithValue("@" + DName.Columns[k].ColumnName.Replace(".", "").Replace("[", ""), DName.Rows[j][k]);
                                }
                                dataComm.ExecuteNonQuery();
                            }
                        }
                    }
                    // The transaction is committed only after all five tables have been deleted
                    // and every present table has been reinserted.
                    dataComm.Transaction.Commit();
                }
                catch (System.Exception oEx)
                {
                    // Any failure rolls back the whole batch, and a new exception is thrown that
                    // carries only the original message.
                    if (dataComm.Transaction != null)
                        dataComm.Transaction.Rollback();
                    throw new System.Exception(oEx.Message);
                }
            }
            /// <summary>
            /// Does the reverse of PDA_Table_XML_Save_SqlServer: it snapshots the five tables into
            /// XML. On a PDA (System_IsPDA true) it does nothing.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void PDA_Table_Save_XML(Android.Content.Context context)
            {
                if (!Global_Variables.CommonVariable.System_IsPDA)
                {
                    DataTable dt1 = ExecuteFill(context, "select * from " + Global_Variables.CommonVariable.PDATable_Name ?? "", null, true);
                    // TableName is set from the same CommonVariable names that the reload method
                    // looks up with ds.Tables.Contains, so the saved tables can be found again by
                    // name.
                    dt1.TableName = Global_Variables.CommonVariable.PDATable_Name;
                    DataTable dt2 = ExecuteFill(context, "select * from " + Global_Variables.CommonVariable.PDAPrice_Module_Name ?? "", null, true); dt2.TableName = Global_Variables.CommonVariable.PDAPrice_Module_Name ?? "";
                    DataTable dt3 = ExecuteFill(context, "select * from " + Global_Variables.CommonVariable.PDAModule_Android_Name + "", null, true); dt3.TableName = Global_Variables.CommonVariable.PDAModule_Android_Name ?? "";
                    DataTable dt4 = ExecuteFill(context, "select * from " + Global_Variables.CommonVariable.PDAPrice_Module2_Name ?? "", null, true); dt4.TableName = Global_Variables.CommonVariable.PDAPrice_Module2_Name ?? "";
                    DataTable dt5 = ExecuteFill(context, "select * from " + Global_Variables.CommonVariable.PDAStore_Module_Name ?? "", null, true); dt5.TableName = Global_Variables.CommonVariable.PDAStore_Module_Name ?? "";
                    // The four module tables go to the PDAEditTable store, which is the store the
                    // reload method reads first.
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt2);
                    ds.Tables.Add(dt3);
                    ds.Tables.Add(dt4);
                    ds.Tables.Add(dt5);
                    SaveXML(ds, "PDAEditTable", "");
                    // The main table is saved separately under XHSQLPDADATA, matching the reload
                    // method's second ReadXML call.
                    DataSet ds1 = new DataSet();
                    ds1.Tables.Add(dt1);
                    SaveXML(ds1, "XHSQLPDADATA", "");
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void Delete_XH_trigger(Android.Content.Context context)
            {
                try
                {
                }
                catch
                {

                }

            }
            /// <summary>
            /// Returns false when the context is null or there is no active network; otherwise it
            /// returns IsAvailable of the active network.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static bool isNetworkConnected(Context context)
            {
                if (context != null)
                {
                    Android.Net.ConnectivityManager manager = (Android.Net.ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                    Android.Net.NetworkInfo mNetworkInfo = manager.ActiveNetworkInfo;
                    if (mNetworkInfo != null)
                    {
                        return mNetworkInfo.IsAvailable;
                    }
                }
                return false;
            }
            /// <summary>
            /// Checks the Wi-Fi network info specifically rather than the active network, so it can
            /// be true while another network is the active one. A null context or missing Wi-Fi
            /// info gives false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static bool isWifiConnected(Context context)
            {
                if (context != null)
                {
                    Android.Net.ConnectivityManager mConnectivityManager = (Android.Net.ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                    Android.Net.NetworkInfo mWiFiNetworkInfo = mConnectivityManager.GetNetworkInfo(Android.Net.ConnectivityType.Wifi);
                    if (mWiFiNetworkInfo != null)
                    {
                        return mWiFiNetworkInfo.IsAvailable;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Both dictionaries are keyed by string and created once at startup, so entries added
        /// anywhere stay for the life of the process until they are removed.
        /// </summary>
        public static Dictionary<string, Bitmap> System_GoodsImage_List = new Dictionary<string, Bitmap>();
        public static Dictionary<string, string> System_GoodsImage_List_Path = new Dictionary<string, string>();
        public static IMainActivity IMain = null;
        public static string Android_Machine_Type = "Android";
        public static string APP_State = "";
        public static string SystemNewLine = System.Environment.NewLine; // set nowhere else: the line break that list dialogs replace (String.Replace refuses "")
        public static bool IsDebugState = false;
        public static ISystem ISystemClass = null;
        public static double IsWidth_Set = 1.5;
        public static string StrDevName = "";
        public static string CheckStr = "";
        public static int Select_Max_WatTime = 120;
        public static bool Is_DataGridView = false;
        public static bool Is_BillCheck = false;
        public static bool Is_OpenSN = false;
        [Description("是否开启服装版功能")]
        public static bool Is_ColorSize = false;
        public static Struct_Class.Server_FTP_Message Struct_ServerFTP = new Struct_Class.Server_FTP_Message("");
        public static Struct_Class.Server_XH_Message Struct_XHSQL = new Struct_Class.Server_XH_Message("");
        public static Struct_Class.Sql_Message Struct_SqlMessage = new Struct_Class.Sql_Message("");
        public static Struct_Class.Print_Data Struct_Print_Data = new Struct_Class.Print_Data("");
        public static Struct_Class.Select_Data_Struct Struct_SelectData = new Struct_Class.Select_Data_Struct("");
        public static Struct_Class.TrialVersionMessage Struct_TrialVersion  = new Struct_Class.TrialVersionMessage("");
        public static Struct_Class.BarCodeRuleMessage Struct_BarCodeRule = new Struct_Class.BarCodeRuleMessage("");
        public static Struct_Class.BarCodeMessage Struct_BarCodeMessage = new Struct_Class.BarCodeMessage();
        /// <summary>
        /// Reports whether Android.OS.Build.Model exactly matches one of the listed model strings;
        /// the match is ordinal and case-sensitive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static bool AndroidPDA_Name()
        {
            try
            {
                string Android_Machine_Type_Temp = Android.OS.Build.Model;
                // Every listed model falls through to the same return true. For example,
                // "PDA-6350" matches, but "pda-6350" does not.
                switch (Android_Machine_Type_Temp)
                {
                    // 手持机型
                    case "P3270_T324_S888":
                    case "M-eightee1q_r2":
                    case "MT6581_msds69_wet_jb9":
                    case "V8432_l17_A3GDB":
                    case "XYD5580L":
                    case "k50q_t618_s7_v7_6s":
                    case "H10-B20":
                    case "PDA_SGA_XLA_T16S_V7.05":
                    case "D378B":
                    case "K60_2880_V7":
                    case "6938社区版":
                    case "PDA_S965":
                    case "PDA_TOPBAND":
                    case "CX007":
                    case "PDA-6350":
                    case "phone":
                    case "EJ07新6350":
                    case "k50qm_t618_s7_v7_62_alps":
                    case "ut7-2.03-sl":
                    case "CN6268A":
                    case "PDA_S_VEICHI_4.4.2":
                    case "PDA_SGA_XLA_x99_V7.05":
                    case "H423-A60":
                    case "k10qm_tee_s8_v7":
                        return true;
                }
            }
            catch {  }
            // Both an unlisted model and any exception caught above end here, so callers cannot
            // tell the two cases apart.
            return false;
        }
    }
}
