/*
 * Prints a saved bill's receipt by one of several routes, and closes the bill screen after a save.
 * Print_Bill_PC and Print_Bill_PDA act only when User_Privilege.IsPrint is set. They read per-bill
 * login settings keyed by BillName to decide whether and how to print. They then load the bill's
 * master and detail rows from the local SQLite tables or from SQL Server, falling back to SQLite
 * when a SQL Server read returns null, and pass both tables to a socket, PC-forwarding or
 * Bluetooth print routine. They share class state held outside these methods: the
 * M_SqlRow/D_SqlRow table names, the ID column names and types, M_Main_ID, Bill_XMLID and the
 * IsPC_BillPrint/IsCheck_IsPDA flags. SaveCancel runs its body only while IsSaveCancelRun is
 * unset, closing the progress indicator and finishing the activity unless a save exception was
 * passed in.
 */
using System;
using System.Data;
using Android.App;
using Android.Content;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    /// <summary>
    /// 单据管理父类。
    /// </summary>
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 电脑端打印，传入用户级别，根据单据具体判断是否打印此单据
        /// </summary>
        public void Print_Bill_PC(Android.Content.Context context, System.Boolean IsShowMessage, System.String SeedID, System.String NewOrder)
        {
            // The outer catch swallows every exception, including any thrown while reading
            // User_Privilege, so nothing thrown in this method reaches the caller.
            try
            {
                // Without the print privilege the method returns with no message and prints
                // nothing.
                if (User_Privilege.IsPrint)
                {
                    //PC端小票前，判断是否禁用了PC端小票打印，如果绿盾没用禁用，则打印
                    if (CommonVariable.System_IsPDA == false || IsPC_BillPrint == false || FunctionSet.ReadFileTxt(this, "是否绿盾禁用PC端小票", "", "") == "") { } else { return; }
                    // Reaching here means the guard above passed. It returns only when the device
                    // is a PDA, IsPC_BillPrint is set and the flag text file holds a non-empty
                    // value. On a non-PDA device the first condition is already true, so the flag
                    // file is not even read.
                    try
                    {
                        // Two login settings pick the mode. The 单据保存后PC端小票打印 key is checked first
                        // and its work is posted through RunOnUiThread; otherwise 保存后小票打印 runs the
                        // same kinds of print on the calling thread. Both keys are prefixed with
                        // BillName, so each bill type has its own settings, and only the exact
                        // value 打印 enables printing.
                        if (FunctionSet.ReadLoginSetValue(context, BillName + "单据保存后PC端小票打印", "").ToString() == "打印")
                        {
                            IsShowMessage = false;
                            // IsPC_BillPrint chooses between printing through a PC (socket or
                            // forwarding) and Bluetooth printing from this device.
                            if (IsPC_BillPrint)
                            {
                                // RunOnUiThread runs the action at once when called on the UI
                                // thread and otherwise queues it. When queued, exceptions inside
                                // it escape the surrounding try blocks, and this method returns
                                // before printing finishes.
                                RunOnUiThread(() =>
                                {
                                    // An empty SeedID means no saved bill ID is available. The
                                    // error is shown only when IsCheck_IsPDA is false; otherwise
                                    // nothing is printed and nothing is shown.
                                    if (SeedID == "")
                                    {
                                        if (IsCheck_IsPDA == false)
                                        {
                                            // When the outer action is already running on the UI
                                            // thread, this inner RunOnUiThread runs immediately.
                                            RunOnUiThread(() =>
                                            {
                                                FunctionSet.MessgeError(context, null, "", "未获取到单据ID", "保存后PC端小票打印失败！(001)");
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // On a PDA the rows are read here and sent by socket; on
                                        // other devices the job is handed to the PC-forwarding
                                        // routine instead.
                                        if (CommonVariable.System_IsPDA != false)
                                        {
                                            //从安卓端打印小票到PC端打印机打印（本机IP转换为小票打印机IP）或从PC端传入IP

                                            if (FunctionSet.ReadFileTxt(this, "是否绿盾禁用PC端小票", "", "") == "") { } else { return; }
                                            // The disable flag was read again just above; a
                                            // non-empty value returns from this UI-thread action
                                            // only, skipping the socket print.
                                            try
                                            {
                                                DataTable M_Table = new DataTable();
                                                DataTable D_Table = new DataTable();

                                                //本机打印
                                                if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                                                {
                                                    // SeedID is written as a quoted string literal with
                                                    // single quotes doubled, e.g. O'1 becomes 'O''1',
                                                    // whatever the ID column's type. Table names come
                                                    // from the SQLite表 column of the M_SqlRow and
                                                    // D_SqlRow configuration rows. The detail query
                                                    // filters its link column D_M_ID_ColumnName by the
                                                    // same master ID.
                                                    string M_SelectSqlStr = "select * from " + M_SqlRow["SQLite表"].ToString() + " where " + M_ID_ColumnName + "='" + SeedID.Replace("'", "''") + "'";
                                                    string D_SelectSqlStr = "select * from " + D_SqlRow["SQLite表"].ToString() + " where " + D_M_ID_ColumnName + "='" + SeedID.Replace("'", "''") + "'";
                                                    // Both queries run against the local SQLite store
                                                    // through ConnectionType.安卓.
                                                    M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                                    D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                                }
                                                else
                                                {
                                                    // The SQL Server variant uses the SQLServer表 table
                                                    // names with the same quoting of SeedID.
                                                    string M_SelectSqlStr = "select * from " + M_SqlRow["SQLServer表"].ToString() + " where " + M_ID_ColumnName + "='" + SeedID.Replace("'", "''") + "'";
                                                    string D_SelectSqlStr = "select * from " + D_SqlRow["SQLServer表"].ToString() + " where " + D_M_ID_ColumnName + "='" + SeedID.Replace("'", "''") + "'";
                                                    // These SQL Server reads pass true as the fourth
                                                    // argument, while the Bluetooth paths below pass
                                                    // false.
                                                    M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_SelectSqlStr, true, "", 60, false);
                                                    D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, true, "", 60, false);
                                                }

                                                // Socket_Print receives the master and detail tables
                                                // together with BillName and the action text 打印.
                                                FunctionSet.Socket_Print(context, BillName, M_Table, D_Table, "打印");
                                            }
                                            catch (System.Exception ex) { FunctionSet.MessgeError(context, ex, "", "", BillName + "保存后PC端打印处理异常", true); }
                                        }
                                        else
                                        {
                                            //先复制系统设置中IP，然后桌面安卓端打印功能——————>SetByPC——————>黏贴IP，如果此处没有设置本机IP则提示：Socket尚未绑定任何地址 

                                            bool IsDef = true;
                                            // The user-specific hook may set IsDef to false
                                            // through the ref argument to take over printing; the
                                            // default Andriod_To_PC_Print runs only while it stays
                                            // true. SeedID is passed twice, once for the master ID
                                            // column and once for the detail link column.
                                            User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                                            if (IsDef)
                                            { FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false); }
                                        }
                                    }
                                });
                            }
                            else
                            {
                                // Bluetooth printing from this device, with the same PDA/SQL
                                // Server split for reading rows as the other branches.
                                RunOnUiThread(() =>
                                {
                                    //蓝牙打印
                                    DataTable M_Table = new DataTable();
                                    DataTable D_Table = new DataTable();

                                    //如果是安卓端打印，则安卓端的单据ID，即该界面的搜索栏中的ID
                                    if (CommonVariable.System_IsPDA)
                                    {
                                        // On a PDA the local SQLite tables are read by M_Main_ID,
                                        // the ID of the bill on this screen, not by SeedID.
                                        string M_TableName = M_SqlRow["SQLite表"].ToString();
                                        string D_TableName = D_SqlRow["SQLite表"].ToString();

                                        // When no SQLite table name is configured, a placeholder
                                        // name is built from M_TableName_CE (or D_TableName_CE),
                                        // e.g. a value X gives 【X】表, and that name goes into the
                                        // query.
                                        if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                                        if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                                        // SetSqliteValue formats the ID according to
                                        // M_ID_ColumnType; the detail query formats the same ID
                                        // with the master column's type.
                                        string M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        string D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                        M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                        D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                    }
                                    else
                                    {
                                        //如果是电脑端打印，则根据单据保存后的ID来搜索SQLServer数据库
                                        if (SeedID != "")
                                        {
                                            // Off a PDA the saved SeedID is looked up in SQL
                                            // Server. With an empty SeedID no query runs, and
                                            // Bluetooth_Bill_Print receives the two empty tables
                                            // created above.
                                            string M_SelectSqlStr = "select * from " + M_SqlRow["SQLServer表"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            string D_SelectSqlStr = "select * from " + D_SqlRow["SQLServer表"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_SelectSqlStr, false, "", 60, false);
                                            D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, false, "", 60, false);
                                            //如果SQLServer数据库查询为空，则搜索SQlite数据库
                                            if (M_Table == null || D_Table == null)
                                            {
                                                // Reached when either SQL Server read returned null.
                                                // Both tables are then re-read from SQLite by
                                                // M_Main_ID, so master and detail rows come from the
                                                // same database.
                                                string M_TableName = M_SqlRow["SQLite表"].ToString();
                                                string D_TableName = D_SqlRow["SQLite表"].ToString();

                                                if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                                                if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                                                M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                                D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                                M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                                D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                            }
                                        }
                                    }

                                    // PC_Print_BtnText is passed as the last argument here, where
                                    // Print_Bill_PDA passes an empty string.
                                    FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Table, D_Table, D_GoodsID_ColumnName, PC_Print_BtnText);
                                });
                            }
                        }
                        else if (FunctionSet.ReadLoginSetValue(context, BillName + "保存后小票打印", "").ToString() == "打印")
                        {
                            // In this branch the flag file, not the device type, decides the
                            // route: an empty value prints by socket, and any other value forwards
                            // to the PC.
                            if (IsPC_BillPrint)
                            {
                                if (FunctionSet.ReadFileTxt(this, "是否绿盾禁用PC端小票", "", "") == "")
                                {
                                    try
                                    {
                                        DataTable M_Table = new DataTable();
                                        DataTable D_Table = new DataTable();

                                        //本机打印
                                        if (CommonVariable.System_IsPDA || IsCheck_IsPDA)
                                        {
                                            // Unlike the UI-thread branch above, SeedID is
                                            // formatted here by SetSqliteValue using
                                            // M_ID_ColumnType rather than always quoted as a
                                            // string.
                                            string M_SelectSqlStr = "select * from " + M_SqlRow["SQLite表"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            string D_SelectSqlStr = "select * from " + D_SqlRow["SQLite表"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                        }
                                        else
                                        {
                                            string M_SelectSqlStr = "select * from " + M_SqlRow["SQLServer表"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            string D_SelectSqlStr = "select * from " + D_SqlRow["SQLServer表"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                            M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_SelectSqlStr, true, "", 60, false);
                                            D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, true, "", 60, false);
                                        }

                                        // Any exception from reading or socket printing is
                                        // reported by the catch below with the BillName message.
                                        FunctionSet.Socket_Print(context, BillName, M_Table, D_Table, "打印");
                                    }
                                    catch (System.Exception ex) { FunctionSet.MessgeError(context, ex, "", "", BillName + "保存后PC端打印处理异常", true); }
                                }
                                else
                                {
                                    //先复制系统设置中IP，然后桌面安卓端打印功能——————>SetByPC——————>黏贴IP，如果此处没有设置本机IP则提示：Socket尚未绑定任何地址 

                                    bool IsDef = true;
                                    // Same override hook as above: only if IsDef is still true
                                    // afterwards does the default forwarding print run.
                                    User_ChangeClass.Andriod_To_PC_Print_IsDef(this, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, ref IsDef);
                                    if (IsDef)
                                    { FunctionSet.Andriod_To_PC_Print(context, BillName, M_ID_ColumnName, SeedID, D_M_ID_ColumnName, SeedID, Bill_XMLID, NewOrder, false); }
                                }
                            }
                            else
                            {
                                //蓝牙打印
                                DataTable M_Table = new DataTable();
                                // This Bluetooth branch matches the UI-thread one above, but it
                                // runs on the calling thread, so its exceptions reach the catch at
                                // the end of this method.
                                DataTable D_Table = new DataTable();

                                //如果是安卓端打印，则安卓端的单据ID，即该界面的搜索栏中的ID
                                if (CommonVariable.System_IsPDA)
                                {
                                    string M_TableName = M_SqlRow["SQLite表"].ToString();
                                    string D_TableName = D_SqlRow["SQLite表"].ToString();

                                    if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                                    if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                                    string M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    string D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                    M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                    D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                }
                                else
                                {
                                    //如果是电脑端打印，则根据单据保存后的ID来搜索SQLServer数据库
                                    if (SeedID != "")
                                    {
                                        string M_SelectSqlStr = "select * from " + M_SqlRow["SQLServer表"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                        string D_SelectSqlStr = "select * from " + D_SqlRow["SQLServer表"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(SeedID, M_ID_ColumnType);
                                        M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_SelectSqlStr, false, "", 60, false);
                                        D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, false, "", 60, false);
                                        //如果SQLServer数据库查询为空，则搜索SQlite数据库
                                        if (M_Table == null || D_Table == null)
                                        {
                                            // Both tables are replaced from SQLite using M_Main_ID
                                            // rather than SeedID, with the same placeholder-name
                                            // fallback.
                                            string M_TableName = M_SqlRow["SQLite表"].ToString();
                                            string D_TableName = D_SqlRow["SQLite表"].ToString();

                                            if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                                            if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                                            M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                            D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                                        }
                                    }
                                }

                                // If SeedID was empty on a non-PDA device, the two empty tables
                                // are printed.
                                FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Table, D_Table, D_GoodsID_ColumnName, PC_Print_BtnText);
                            }
                        }
                    }
                    catch (System.Exception ex) { FunctionSet.MessgeError(context, ex, "", "保存后PC端小票打印处理异常", BillName, true); }
                }
            }
            catch { }
        }

        /// <summary>
        /// 安卓端打印，传入用户级别，根据单据具体判断是否打印此单据
        /// </summary>
        public void Print_Bill_PDA(Android.Content.Context context, System.Boolean IsShowMessage, System.String PrintID, System.String NewOrder)
        {
            // Only the code inside the try below is guarded, so an exception raised while reading
            // User_Privilege reaches the caller. Failures inside the try are reported through
            // MessgeError.
            if (User_Privilege.IsPrint)
            {
                try
                {
                    // The 安卓端小票打印 setting only posts a warning message and prints nothing here.
                    // Rows are read and printed only when the 安卓端不打印 setting equals 打印. Both keys
                    // are prefixed with BillName.
                    if (FunctionSet.ReadLoginSetValue(context, BillName + "安卓端小票打印", "").ToString() == "打印")
                    {
                        IsShowMessage = false;
                        RunOnUiThread(() =>
                        {
                            //********安卓端设置，打印小票并且弹出提交、取消********
                            FunctionSet.MessgeError(context, null, "非常重要的提示：安卓端打印此单据会默认弹出提交、取消，如果你保存后不想打印，就删除此单据，切记", "", "", true); //删除此单据
                        });
                    }
                    else if (FunctionSet.ReadLoginSetValue(context, BillName + "安卓端不打印", "").ToString() == "打印")
                    {
                        // Unlike Print_Bill_PC, this work runs on the calling thread, not through
                        // RunOnUiThread.
                        DataTable M_Table = new DataTable();
                        DataTable D_Table = new DataTable();

                        if (CommonVariable.System_IsPDA)
                        {
                            // On a PDA the SQLite tables are read by M_Main_ID, with the same
                            // placeholder-name fallback as Print_Bill_PC; PrintID is not used on
                            // this path.
                            string M_TableName = M_SqlRow["SQLite表"].ToString();
                            string D_TableName = D_SqlRow["SQLite表"].ToString();

                            if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                            if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                            string M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            string D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                            M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                            D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                        }
                        else
                        {
                            // Off a PDA, PrintID is looked up in SQL Server, formatted by
                            // SetSqliteValue with the master ID column's type.
                            string M_SelectSqlStr = "select * from " + M_SqlRow["SQLServer表"].ToString() + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                            string D_SelectSqlStr = "select * from " + D_SqlRow["SQLServer表"].ToString() + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);

                            //特定用户重新设置查询工作流程明细【工序】
                            User_ChangeClass.Bluetooth_Bill_Print_SelectSqlStr(this, BillName, ref M_SelectSqlStr, ref D_SelectSqlStr, PrintID);

                            // The hook may have replaced either query through its ref arguments,
                            // so these reads run whatever text it left.
                            M_Table = FunctionSet.SqlServer_ExecuteFill(context, null, M_SelectSqlStr, false, "", 60, false);
                            D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, false, "", 60, false);

                            //如果SQLServer数据库查询为空，则搜索SQlite数据库
                            if (M_Table == null || D_Table == null)
                            {
                                // If either table came back null, both are re-read from SQLite by
                                // M_Main_ID.
                                string M_TableName = M_SqlRow["SQLite表"].ToString();
                                string D_TableName = D_SqlRow["SQLite表"].ToString();
                                if (string.IsNullOrWhiteSpace(M_TableName)) { M_TableName = "【" + M_TableName_CE + "】表"; }
                                if (string.IsNullOrWhiteSpace(D_TableName)) { D_TableName = "【" + D_TableName_CE + "】表"; }

                                M_SelectSqlStr = "select * from " + M_TableName + " where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                D_SelectSqlStr = "select * from " + D_TableName + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType);
                                M_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, M_SelectSqlStr);
                                D_Table = FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.安卓, D_SelectSqlStr);
                            }
                            else if (M_Table.Rows.Count > 0 && D_Table.Rows.Count == 0)
                            {
                                // When the master row exists but no detail rows came back, the
                                // detail rows are queried again from the table named in the
                                // SQLServer表_Rows column of D_SqlRow. For example, one master row
                                // and zero detail rows with a non-empty SQLServer表_Rows triggers
                                // this second read; an empty value leaves D_Table empty.
                                string ShowD_SelectSqlStrRows = D_SqlRow["SQLServer表_Rows"].ToString();
                                if (ShowD_SelectSqlStrRows != "")
                                {
                                    D_SelectSqlStr = "select * from " + ShowD_SelectSqlStrRows + " where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(PrintID, M_ID_ColumnType);
                                    D_Table = FunctionSet.SqlServer_ExecuteFill(context, null, D_SelectSqlStr, false, "", 60, false);
                                }
                            }
                        }

                        // The empty last argument takes the place where Print_Bill_PC passes
                        // PC_Print_BtnText.
                        FunctionSet.Bluetooth_Bill_Print(context, BillName, Bill_XMLID, M_Table, D_Table, D_GoodsID_ColumnName, "");
                    }
                }
                catch (System.Exception ex) { FunctionSet.MessgeError(context, ex, "", "保存后小票打印处理异常", BillName, true); }
            }
        }


        /// <summary>
        /// 提交完成或单据保存关闭
        /// </summary>
        protected virtual void SaveCancel(params object[] sender)
        {
            // IsSaveCancelRun is set before any work, and this method never clears it. Once it is
            // set, later calls return at once unless other code resets the flag.
            if (IsSaveCancelRun)
            {
                return;
            }
            IsSaveCancelRun = true;

            // Arguments are positional, and each is optional. An empty array leaves context null
            // and no exception, so the activity is simply closed. A null array, or an element of
            // the wrong type, throws inside the try and lands in the catch, possibly with context
            // still null.
            Context context = null;
            try
            {
                if (sender.Length > 0) { context = (Context)sender[0]; }
                //单号
                if (sender.Length > 1) { string newOrder = (string)sender[1]; }
                //提交完成后主键ID。如果是手机端，则值=""
                if (sender.Length > 2) { string SeedID = (string)sender[2]; }
                // PDA端异常。传入的错误——————经此保存方式提交的单据，保存到本机SQlite中，保存的时候异常了
                System.Exception SQlite_SaveException = null;
                if (sender.Length > 3) { SQlite_SaveException = (System.Exception)sender[3]; }

                // The progress indicator is closed with this activity as context before the save
                // exception is checked, so it is closed on both paths; the catch closes it again
                // with the passed context.
                RunOnUiThread(() =>
                {
                    FunctionSet.ClosedPrint(this);
                });

                //*************************经此保存方式提交的单据，保存到本机SQlite中，保存的时候异常了***************************************
                if (SQlite_SaveException != null) { throw new System.Exception(SQlite_SaveException.Message, SQlite_SaveException); }
                // A passed SQLite save exception is rethrown just above, wrapped with its own
                // message, so control moves to the catch. Finish is posted only when no such
                // exception was given.
                RunOnUiThread(() =>
                {
                    //返回上一页面
                    Finish();
                });
            }
            catch (System.Exception ex)
            {
                // Any error, including the rethrown SQLite failure, closes the progress indicator
                // and shows an error with BillName through MessgeError. Finish is not called, so
                // the bill screen stays open.
                RunOnUiThread(() =>
                {
                    //有异常则关闭保存进度条
                    FunctionSet.ClosedPrint(context);
                });
                RunOnUiThread(() =>
                {
                    FunctionSet.MessgeError(context, ex, "", "", BillName);
                });
            }
        }

        /// <summary>
        /// 设置库存Lable右侧点击事件【应 产：】，实时盘点用到
        /// </summary>
        public void GoodsNumber_LableOnClick(object sender, EventArgs e)
        {
            try
            {
                // The click does nothing when User_Change is null. Any exception from it is
                // swallowed.
                if (User_Change != null)
                {
                    // The handler receives this activity as its only argument.
                    User_Change.GoodsNumber_Lable_OnClick(this);
                }
            }
            catch { }
        }
    }
}
