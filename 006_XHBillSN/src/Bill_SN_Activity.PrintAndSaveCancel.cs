/*
 * Prints a saved bill and reports the end of a cancelled save for the bill activity. Print_Bill_PC
 * and Print_Bill_PDA both depend on the user's print privilege and on two per-bill login settings.
 * "_不提示打印成功" prints the bill as it is held in M_DataTable/D_DataTable, while "_远程打印" first reloads
 * the master and detail rows from the database. The reload uses SQLite or SQL Server depending on
 * the device flags, and a null SQL Server result falls back to the SQLite work store keyed by
 * M_Main_ID. SaveCancel hides the progress dialog and passes either completion or the given
 * exception to billHandler on the UI thread, and the goods-number click forwards to billHandler as
 * well.
 */
using System;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using FentaRix ; 
using static FentaRix.Global_Variables; 

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        #region PC端打印使用

        /// <summary>
        /// 将单据传输到PC端打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print_Bill_PC(Context context, bool IsShowMessage, string SeedID, string NewOrder)
        {
            // Any exception that gets past the inner handler, such as one thrown while the
            // privilege is read, is discarded here without a message.
            try
            {

                if (User_Privilege.IsPrint)
                {
                    // Printing from this method only happens on a non-PDA device; on a PDA the
                    // call does nothing.
                    if (!CommonVariable.System_IsPDA)//只有pc端需要打印
                    {
                        try
                        {

                            // The setting key is BillName plus the suffix, so a bill named "X"
                            // reads "X_不提示打印成功". Only the exact string "1" turns this path on. If
                            // it is "1", the "_远程打印" setting is never read.
                            if (FunctionSet.ReadLoginSetValue(context, BillName + "_不提示打印成功", "").ToString() == "1")
                            {
                                IsShowMessage = false;

                                // IsPC_BillPrint chooses between sending the bill to the PC by its
                                // ID columns and printing the in-memory tables over Bluetooth.
                                if (IsPC_BillPrint)
                                {
                                    // Both print calls are passed to RunOnUiThread. When this
                                    // method runs off the UI thread, they are posted and run after
                                    // it returns, and their exceptions no longer reach the catch
                                    // below.
                                    RunOnUiThread(() =>
                                    {
                                        // SeedID is passed twice: once as the master ID value and
                                        // once as the value of the detail's link column.
                                        FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder);
                                    });
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        // This prints M_DataTable and D_DataTable as they are now,
                                        // without reloading, and passes PC_Print_BtnText as the
                                        // final argument.
                                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_DataTable, D_DataTable, D_GoodsID_ColumnName, PC_Print_BtnText);
                                    });
                                }
                            }
                            else if (FunctionSet.ReadLoginSetValue(context, BillName + "_远程打印", "").ToString() == "1")
                            {
                                // Unlike the path above, this branch runs on the calling thread,
                                // including its database reads.
                                if (IsPC_BillPrint)
                                {
                                    DataTable M_Table, D_Table;

                                    // The file read is Bill\KUBilltoTableQuery.ini under
                                    // System_RootPath. A result of "-1" selects the
                                    // query-and-socket path; any other result hands the work to
                                    // User_ChangeClass.
                                    if (FunctionSet.ReadFileTxt(this, CommonVariable.System_RootPath + "\\Bill\\KUBilltoTableQuery.ini") == "-1")
                                    {
                                        try
                                        {
                                            M_Table = new DataTable();
                                            D_Table = new DataTable();

                                            // System_IsPDA is already false inside this branch, so
                                            // IsCheck_IsPDA alone decides whether the SQLite work
                                            // store is read.
                                            if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                                            {
                                                // The table names come from the "单据ID" column of
                                                // M_SqlRow and D_SqlRow. Both queries format SeedID
                                                // with M_ID_ColumnType, including the detail query,
                                                // because the detail link column holds the master
                                                // ID.
                                                string getSql_M = "select * from " + M_SqlRow["单据ID"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);

                                                string getSql_D = "select * from " + D_SqlRow["单据ID"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);

                                                M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_M, false, "", 60, false, true);

                                                D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_D, false, "", 60, false, true);
                                            }
                                            else
                                            {
                                                string getSql_M = "select * from " + M_SqlRow["单据ID"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);

                                                string getSql_D = "select * from " + D_SqlRow["单据ID"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);


                                                // The fourth argument is true here, while the SQL
                                                // Server reads further down pass false.
                                                M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_M, true, "", 60, false);

                                                D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_D, true, "", 60, false);
                                            }

                                            // Socket_Print is called even when a fill returned
                                            // null or an empty table.
                                            FunctionSet.Socket_Print(context, BillName, M_Table, D_Table, "1");


                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures while reloading or sending are reported
                                            // under the title BillName + "_远程打印通讯异常" and handled
                                            // here, so they do not reach the outer catch.
                                            FunctionSet.MessgeError(context, ex, "", "", BillName + "_远程打印通讯异常", true);
                                        }
                                    }
                                    else
                                    {
                                        // This starts as true and is passed by ref.
                                        // Andriod_To_PC_Print_IsDef can clear it, and the standard
                                        // PC print below runs only if it is still true.
                                        bool PCPrint_IsDefault_PrinterName = true;
                                        XH_Bill.User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref PCPrint_IsDefault_PrinterName);

                                        if (PCPrint_IsDefault_PrinterName)
                                        {
                                            FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false);
                                        }
                                    }
                                }
                                else
                                {

                                    // Both tables start empty. If no branch below fills them,
                                    // empty tables are sent to the Bluetooth print.
                                    DataTable M_Table = new DataTable();
                                    DataTable D_Table = new DataTable();

                                    if (CommonVariable.System_IsPDA)
                                    {
                                        // An empty or whitespace "单据ID" falls back to "单据管理_" plus
                                        // the CE table name. For example, an M_TableName_CE of
                                        // "Order" gives "单据管理_Order".
                                        string tablename_M = M_SqlRow["单据ID"].ToString();
                                        string tablename_D = D_SqlRow["单据ID"].ToString();

                                        #region 兼容处理

                                        /*获取打印表名时兼容处理*/

                                        if (string.IsNullOrWhiteSpace(tablename_M))
                                        {
                                            tablename_M = "单据管理_" + M_TableName_CE;
                                        }

                                        if (string.IsNullOrWhiteSpace(tablename_D))
                                        {
                                            tablename_D = "单据管理_" + D_TableName_CE;
                                        }
                                        #endregion

                                        // The SQLite queries use M_Main_ID, the bill currently
                                        // loaded, not SeedID.
                                        string getSql_M = "select * from " + tablename_M + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                        string getSql_D = "select * from " + tablename_D + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);


                                        M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_M, false, "", 60, false, true);

                                        D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_D, false, "", 60, false, true);
                                    }
                                    else if (SeedID != "")
                                    {
                                        // The SQL Server reload runs only when SeedID is
                                        // non-empty. An empty SeedID on a non-PDA device leaves
                                        // both tables empty.
                                        string getSql_M = "select * from " + M_SqlRow["单据ID"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);

                                        string getSql_D = "select * from " + D_SqlRow["单据ID"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);

                                        M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_M, false, "", 60, false);

                                        D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_D, false, "", 60, false);

       
                                        // If either fill returns null, both tables are read again
                                        // from the SQLite work store, using the fallback table
                                        // names and M_Main_ID.
                                        if (M_Table == null || D_Table == null)
                                        {
                                            string tablename_M = M_SqlRow["单据ID"].ToString();
                                            string tablename_D = D_SqlRow["单据ID"].ToString();

                                            #region 兼容处理

                                            /*获取打印表名时兼容处理*/

                                            if (string.IsNullOrWhiteSpace(tablename_M))
                                            {
                                                tablename_M = "单据管理_" + M_TableName_CE;
                                            }

                                            if (string.IsNullOrWhiteSpace(tablename_D))
                                            {
                                                tablename_D = "单据管理_" + D_TableName_CE;
                                            }
                                            #endregion

                                            getSql_M = "select * from " + tablename_M + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                            getSql_D = "select * from " + tablename_D + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_M, false, "", 60, false, true);

                                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_D, false, "", 60, false, true);
                                        }
                                    }

                                    // This runs on the calling thread and prints whichever tables
                                    // the branches above produced.
                                    FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Table, D_Table, D_GoodsID_ColumnName, PC_Print_BtnText);

                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // Any failure in the two setting-driven paths, apart from the socket
                            // path that reports its own errors, is reported here with BillName as
                            // the title.
                            FunctionSet.MessgeError(context, e, "", "_远程打印异常", BillName, true);
                        }

                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 将单据传输到PDA端打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print_Bill_PDA(Context context, bool IsShowMessage, string PrintID, string NewOrder)
        {
            #region 打印
            // Unlike Print_Bill_PC, this method does not check System_IsPDA, so it prints on any
            // device where the user has the print privilege.
            if (User_Privilege.IsPrint)
            {
                // Nothing outside this try catches exceptions, so a failure while the privilege is
                // read propagates to the caller.
                try
                {

                    // This matches the PC method's quiet-print setting, but it always prints the
                    // in-memory tables over Bluetooth and passes PrintID where the PC method
                    // passes PC_Print_BtnText.
                    if (FunctionSet.ReadLoginSetValue(context, BillName + "_不提示打印成功", "").ToString() == "1")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() =>
                        {
                            FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_DataTable, D_DataTable, D_GoodsID_ColumnName, PrintID);
                        });

                    }
                    else if (FunctionSet.ReadLoginSetValue(context, BillName + "_远程打印", "").ToString() == "1")
                    {

                        DataTable M_Table = new DataTable();
                        DataTable D_Table = new DataTable();

                        // On a PDA the bill is read from the SQLite work store using M_Main_ID.
                        // Table names fall back to "单据管理_" plus the CE name when "单据ID" is blank.
                        if (CommonVariable.System_IsPDA)
                        {
                            string tablename_M = M_SqlRow["单据ID"].ToString();
                            string tablename_D = D_SqlRow["单据ID"].ToString();

                            #region 兼容处理

                            /*获取打印表名时兼容处理*/

                            if (string.IsNullOrWhiteSpace(tablename_M))
                            {
                                tablename_M = "单据管理_" + M_TableName_CE;
                            }

                            if (string.IsNullOrWhiteSpace(tablename_D))
                            {
                                tablename_D = "单据管理_" + D_TableName_CE;
                            }
                            #endregion

                            string getSql_M = "select * from " + tablename_M + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                            string getSql_D = "select * from " + tablename_D + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_M, false, "", 60, false, true);

                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_D, false, "", 60, false, true);

                        }
                        else
                        {

                            // Off a PDA, PrintID selects the bill in SQL Server. It is formatted
                            // with the master ID column type for both tables.
                            string getSql_M = "select * from " + M_SqlRow["单据ID"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            string getSql_D = "select * from " + D_SqlRow["单据ID"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_M, false, "", 60, false);

                            D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, getSql_D, false, "", 60, false);

                            // If either SQL Server fill is null, both tables are read again from
                            // SQLite using M_Main_ID and the fallback table names.
                            if (M_Table == null || D_Table == null)
                            {
                                string tablename_M = M_SqlRow["单据ID"].ToString();
                                string tablename_D = D_SqlRow["单据ID"].ToString();

                                #region 兼容处理

                                /*获取打印表名时兼容处理*/

                                if (string.IsNullOrWhiteSpace(tablename_M))
                                {
                                    tablename_M = "单据管理_" + M_TableName_CE;
                                }

                                if (string.IsNullOrWhiteSpace(tablename_D))
                                {
                                    tablename_D = "单据管理_" + D_TableName_CE;
                                }
                                #endregion

                                getSql_M = "select * from " + tablename_M + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                getSql_D = "select * from " + tablename_D + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);

                                M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_M, false, "", 60, false, true);

                                D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Work, getSql_D, false, "", 60, false, true);
                            }

                        }

                        // The final argument here is an empty string, while the quiet-print path
                        // above passes PrintID.
                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Table, D_Table, D_GoodsID_ColumnName, "");

                    }
                }
                catch (Exception e)
                {
                    // Errors are reported with the same arguments as in Print_Bill_PC.
                    FunctionSet.MessgeError(context, e, "", "_远程打印异常", BillName, true);
                }
            }
            #endregion
        }

        #endregion

        #region 单据保存取消管理


        /// <summary>
        /// 保存取消方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SaveCancel(params object[] sender)
        {
            // This is declared outside the try so the catch can use it. It stays null if no
            // arguments are given, and that null is then passed to the handlers and to
            // MessgeError.
            Context Mycontext = null;

            try
            {
                // The arguments are positional: [0] Context, [1] string, [2] string, [3]
                // Exception. A value of the wrong type throws InvalidCastException, which the
                // catch below handles.
                if (sender.Length > 0)
                {
                    Mycontext = (Context)sender[0];
                }
                if (sender.Length > 1)
                {
                    string SeedID = (string)sender[1];
                }
                if (sender.Length > 2)
                {
                    string MessageString = (string)sender[2];
                }

                Exception e = null;

                if (sender.Length > 3)
                {
                    // A null in position 3 means success. A non-null exception means the save
                    // failed.
                    e = (Exception)sender[3];
                }


                // The progress dialog is hidden before either outcome is handled, so it is closed
                // on both the success path and the failure path.
                RunOnUiThread(HideProgressDialog);

                // The exception is wrapped and thrown so that failures take the same catch path as
                // errors in this method. The original stays available as InnerException and keeps
                // its message.
                if (e != null)//抛出异常
                {
                    Exception s = new Exception(e.Message, e);
                    throw s;
                }
                // On success, the message is shown before billHandler's after-run event fires, and
                // both happen in one UI-thread post.
                RunOnUiThread(() =>
                    {
                        FunctionSet.MessgeError(Mycontext, null, "", "", "单据保存取消", true);

                        if (billHandler != null)
                        {
                            billHandler.SaveCancel_AfterRunEvnet(Mycontext);
                        }
                    });

            }
            catch (Exception ex)
            {
                // These are two separate posts. billHandler's exception event is queued before the
                // error message, so the handler runs first.
                RunOnUiThread(() =>
                    {
                        if (billHandler != null)
                        {
                            billHandler.SaveCancel_ExceptionRunEvnet(Mycontext, ex);
                        }
                    });

                RunOnUiThread(() =>
                {
                    FunctionSet.MessgeError(Mycontext, ex, "", "", "单据保存取消", true);
                });
            }
        }


        #endregion


        #region 商品编号按钮

        /// <summary>
        /// 商品编号下单条或多条按钮的OnClick事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GoodsNumber_LableOnClick(object sender, EventArgs e)
        {
            // Exceptions from the handler are discarded without a message.
            try
            {
                // With no billHandler set, a click on the goods-number label does nothing.
                if (billHandler != null)
                {
                    billHandler.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch
            {
            }
        }

        #endregion



    }
}
